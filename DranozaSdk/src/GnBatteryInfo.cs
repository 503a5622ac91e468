/*
 * Reports the battery type, charging state and charge level for one side of the hearing system.
 * Each value is read live from that side's instrument. Change notifications are raised when the
 * instrument reports new values.
 */
using System.ComponentModel;
using Model;
using SdkManager;

namespace Dranoza.Sdk
{
    public class GnBatteryInfo : BatteryInfo
    {
        private readonly bool IsLeft;
        private GnHearingSystem GnSystem => System as GnHearingSystem;
        private IHearingInstrument Instrument => IsLeft ? GnSystem.HearingSystem.HILeft : GnSystem.HearingSystem.HIRight;

        public GnBatteryInfo(bool isLeft)
        {
            IsLeft = isLeft;
            IsLevelAvailable = true;
        }

        public override BatteryType Type => Instrument.BatteryChargingSupported ? BatteryType.Rechargeable : BatteryType.Replaceable;

        public override ChargingState ChargingState => Instrument.BatteryChargingSupported ? Instrument.BatteryChargerState.ToChargingState() : ChargingState.NotCharging;

        public override int LevelPercentage
        {
            get
            {
                // The level is scaled by ten, then halved with integer division when the
                // instrument flags a low battery. For example, level 7 gives 70, and level 3 with
                // the low flag gives 30 / 2 = 15.
                int percentage = Instrument.BatteryLevel * 10;

                if (Instrument.IsBatteryLevelLow)
                {
                    percentage /= 2;
                }

                return percentage;
            }
        }

        /// <summary>
        /// Maps the instrument's BatteryChargerState and BatteryLevel changes to notifications for
        /// ChargingState and LevelPercentage. Any other property name is ignored.
        /// </summary>
        internal void OnPropertyChanged(HearingInstrument instrument, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(instrument.BatteryChargerState))
            {
                RaisePropertyChanged(nameof(ChargingState));
            }

            if (e.PropertyName == nameof(instrument.BatteryLevel))
            {
                this.SdkLog($"[Medical - FRS052] Side: {instrument.Side} BatteryLevel: {instrument.BatteryLevel * 10}");
                RaisePropertyChanged(nameof(LevelPercentage));
            }
        }
    }
}

/*
 * Holds the battery level of one side of the paired Taltalin system. InitAsync reads the current
 * status once through the information manager and passes it to UpdateFromSdk. UpdateFromSdk scales
 * the raw level to a percentage and logs it.
 */
namespace Taltalin.Sdk
{
    using System;
    using System.Threading.Tasks;
    using Taltalin.Core;
    using Taltalin.Core.Configuration;
    using Taltalin.Core.Devices;
    using Taltalin.Sdk.Shared;
    using SdkManager;

    public class TaltalinBatteryInfo : BatteryInfo
    {
        private readonly bool IsLeft;

        private TaltalinHearingSystem TaltalinSystem => this.System as TaltalinHearingSystem;

        /// <summary>
        /// Null when no system is attached or the chosen side has no aid.
        /// </summary>
        private HearingAid HearingAid => this.IsLeft ? this.TaltalinSystem?.HearingSystem?.LeftHearingAid : this.TaltalinSystem?.HearingSystem?.RightHearingAid;

        private ITelririaHearingSystemInformationManager InformationManager => this.TaltalinSystem.InformationManager;

        public TaltalinBatteryInfo(bool isLeft)
        {
            this.IsLeft = isLeft;
            this.IsLevelAvailable = true;
        }

        public async Task InitAsync()
        {
            // initial values
            try
            {
                Maybe<BatteryStatus> batteryStatus = await this.InformationManager.GetBatteryStatus(this.HearingAid);

                // A failed Maybe is turned into an exception so it takes the same logged path as
                // an SDK error. In both cases LevelPercentage keeps its previous value.
                if (!batteryStatus)
                {
                    throw new Exception("Cannot retrieve battery status");
                }

                this.UpdateFromSdk(batteryStatus.Object.Value);
            }
            catch (Exception ex)
            {
                LogUtils.SdkLog(this, $"Error while getting current battery status: {ex}");
            }
        }

        /// <summary>
        /// Both ranges are 0 to 100, so ratio is 100 / 100 = 1 and the level passes through
        /// unchanged. A native 73 gives offset 73 and returns 73.
        /// </summary>
        private static int ConvertBatteryLevelToPercentage(byte nativeLevel)
        {
            int nativeMin = 0;
            int nativeMax = 100;
            int nativeRange = nativeMax - nativeMin;

            int minManagedValue = 0;
            int maxManagedValue = 100;
            int managedRange = maxManagedValue - minManagedValue;

            decimal ratio = nativeRange / managedRange;

            int offset = nativeLevel - nativeMin;
            int scaledValue = (int)Math.Round(offset / ratio);

            return scaledValue;
        }

        internal void UpdateFromSdk(byte level)
        {
            this.LevelPercentage = ConvertBatteryLevelToPercentage(level);

            var side = this.IsLeft ? "Left" : "Right";
            // Logs the scaled percentage, not the raw byte.
            LogUtils.SdkLog(this, $"[Medical - FRS052] Side: {side} BatteryLevel: {this.LevelPercentage}");
        }
    }
}

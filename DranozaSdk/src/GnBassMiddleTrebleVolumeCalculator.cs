/*
 * Adapts one tone band (bass, middle or treble) of the main instrument's gain info to the base
 * calculator's native volume. Reads come from the main instrument only. A write changes the chosen
 * band on that gain info and then sends the whole gain info to each side the system reports, so
 * both sides receive the main instrument's values for every band. The bounds come from fixed band
 * constants when Info.IsD1 is true, and from the gain info otherwise.
 */
using System;
using SdkManager;

namespace Dranoza.Sdk
{
    public class GnBassMiddleTrebleVolumeCalculator : BaseBassMiddleTrebleVolumeCalculator
    {
        /// <summary>
        /// Chosen once at construction; it selects the band in every getter and setter and also
        /// becomes the Tag.
        /// </summary>
        readonly BassMiddleTrebleType Type;

        GnHearingSystem GnSystem => this.System as GnHearingSystem;
		Model.IHearingInstrument MainInstrument => GnSystem.MainInstrument;

        public GnBassMiddleTrebleVolumeCalculator(GnHearingSystem system, BassMiddleTrebleType type) : base(system)
        {
            Type = type;
            Tag = type.ToString();
        }

        protected override int NativeVolume
        {
            get
            {
                var gainInfo = MainInstrument.GainInfo;

                if (Type == BassMiddleTrebleType.Bass) 
                    return gainInfo.Bass;

                if (Type == BassMiddleTrebleType.Middle)
                    return gainInfo.Middle;

                if (Type == BassMiddleTrebleType.Treble) 
                    return gainInfo.Treble;

                // A type outside the three bands reads as 0.
                return 0;
            }

            set
            {
                var gainInfo = MainInstrument.GainInfo;

                // The sbyte cast keeps only the low 8 bits, so a value outside -128..127 wraps;
                // for example, 200 becomes -56.
                var gainValue = (sbyte)value;

                // For a type outside the three bands, the setter returns before anything is sent
                // to the instruments.
                if (Type == BassMiddleTrebleType.Bass)
                    gainInfo.Bass = gainValue;
                
                else if (Type == BassMiddleTrebleType.Middle)
                    gainInfo.Middle = gainValue;
                
                else if (Type == BassMiddleTrebleType.Treble)
                    gainInfo.Treble = gainValue;
                
                else
		            return;

                if (GnSystem.HearingSystem.HasLeft())
                {
                    this.SdkLog($"Setting {Type} - Left Program {GnSystem.HearingSystem.HILeft.SelectedProgramIndex} gain {gainInfo}");
                    GnSystem.HearingSystem.HILeft.SetGainInfo(gainInfo, true);
                }

                if (GnSystem.HearingSystem.HasRight())
                {
                    this.SdkLog($"Setting {Type} - Right Program {GnSystem.HearingSystem.HIRight.SelectedProgramIndex} gain {gainInfo}");
                    GnSystem.HearingSystem.HIRight.SetGainInfo(gainInfo, true);
                }
            }
        }

        protected override int NativeMinVolume
        {
			get
			{
                if (MainInstrument.Info.IsD1)
                    return Model.GainInfo.GainBandMinValue;

                return MainInstrument.GainInfo.MinValue;
			}
        }

        protected override int NativeMaxVolume
        {
			get
			{
                if (MainInstrument.Info.IsD1)
                    return Model.GainInfo.GainBandMaxValue;

                return MainInstrument.GainInfo.MaxValue;
			}
        }
    }
}

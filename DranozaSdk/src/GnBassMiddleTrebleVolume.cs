/*
 * Checks bass, middle and treble values against the UI range and converts them to SDK values, then
 * writes them as one gain record to each aid that is present. Middle is handled only when
 * HasMiddle is set. Otherwise the middle argument is not checked, and the record keeps its
 * existing middle gain.
 */
using Model;
using SdkManager;

namespace Dranoza.Sdk
{
    public enum BassMiddleTrebleType
    {
        /// <summary>
        ///     Default mode
        /// </summary>
        Default = 0,

        /// <summary>
        ///     Bass mode
        /// </summary>
        Bass = 1,

        /// <summary>
        ///     Middle mode
        /// </summary>
        Middle = 2,

        /// <summary>
        ///     Treble mode
        /// </summary>
        Treble = 3
    }

    public class GnBassMiddleTrebleVolume : SdkManager.BassMiddleTrebleVolume
    {
        /// <summary>
        /// This is null when the system passed to the base class is not a GnHearingSystem. Update
        /// then fails inside the try block and returns false.
        /// </summary>
        private GnHearingSystem GnSystem => System as GnHearingSystem;

        public GnBassMiddleTrebleVolume(SdkManager.BaseHearingSystem system) : base(system) { }

        /// <summary>
        /// Returns false when a UI value cannot be normalized, and nothing is written to any aid
        /// then, or when writing to an aid throws.
        /// </summary>
        public override bool Update(int bass, int middle, int treble)
        {
            try
            {
                // Receives the normalized middle value. When HasMiddle is false it stays 0 and is
                // never written.
                int uiMiddle = 0;

                if (!BassVolumeCalculator.NormalizeValueFromUiToSdk(bass, out int sdkBass))
                {
                    return false;
                }

                if (HasMiddle && !MiddleVolumeCalculator.NormalizeValueFromUiToSdk(middle, out uiMiddle))
                {
                    return false;
                }

                if (!TrebleVolumeCalculator.NormalizeValueFromUiToSdk(treble, out int sdkTreble))
                {
                    return false;
                }
                
                // The main instrument's gain record serves as the template. Its bass, treble and
                // optionally middle fields are overwritten, and the same record is then sent to
                // each side.
                GainInfo gainInfo = GnSystem.MainInstrument.GainInfo;
                gainInfo.Bass = (sbyte)sdkBass;

                if (HasMiddle)
                {
                    gainInfo.Middle = (sbyte)uiMiddle;
                }

                gainInfo.Treble = (sbyte)sdkTreble;

                // Left is written before right, so if the left write throws, the right aid is not
                // written.
                if (GnSystem.HearingSystem.HasLeft())
                {
                    this.SdkLog($"Setting Bass,Middle,Treble - Program Left {GnSystem.HearingSystem.HILeft.SelectedProgramIndex} {gainInfo}");
                    GnSystem.HearingSystem.HILeft.SetGainInfo(gainInfo);
                }

                if (GnSystem.HearingSystem.HasRight())
                {
                    this.SdkLog($"Setting Bass,Middle,Treble - Program Right {GnSystem.HearingSystem.HIRight.SelectedProgramIndex} {gainInfo}");
                    GnSystem.HearingSystem.HIRight.SetGainInfo(gainInfo);
                }
            }
            catch (global::System.Exception e)
            {
                this.SdkLog($"exception {e}");
                return false;
            }

            return true;
        }
    }
}

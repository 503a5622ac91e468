/*
 * Holds one snapshot of active-program state as ten optional child objects and offers two
 * operations over them. DeepCopy clones the holder, then replaces each child with that child's own
 * copy, so the copy and the source do not share child objects; every DeepCopy shown in this
 * document builds a new object. ToString walks the children in declaration order and writes a
 * labelled section for each one that is set, skipping any that are null. No property is required,
 * and a fresh instance has every child null.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    using System.Text;

    public class ActiveProgramInfo
    {
        /// <summary>
        /// Gets or sets the control of the user.
        /// </summary>
        /// <value>
        /// The user control.
        /// </value>
        public UserControl UserControl { get; set; }

        /// <summary>
        /// Gets or sets the power management.
        /// </summary>
        /// <value>
        /// The power management.
        /// </value>
        public PowerManagement PowerManagement { get; set; }

        /// <summary>
        /// Gets or sets the classifier.
        /// </summary>
        /// <value>
        /// The classifier.
        /// </value>
        public Classifier Classifier { get; set; }

        /// <summary>
        /// Gets or sets the audio streaming source.
        /// </summary>
        /// <value>
        /// The audio streaming source.
        /// </value>
        public AudioStreamingSource AudioStreamingSource { get; set; }

        /// <summary>
        /// Gets or sets the system sounds.
        /// </summary>
        /// <value>
        /// The system sounds.
        /// </value>
        public SystemSounds SystemSounds { get; set; }

        /// <summary>
        /// Gets or sets the fine tuning.
        /// </summary>
        /// <value>
        /// The fine tuning.
        /// </value>
        public FineTuning FineTuning { get; set; }

        /// <summary>
        /// Gets or sets the audio level.
        /// </summary>
        /// <value>
        /// The audio level.
        /// </value>
        public AudioLevels AudioLevel { get; set; }

        /// <summary>
        /// Gets or sets the operation time.
        /// </summary>
        /// <value>
        /// The operation time.
        /// </value>
        public OperationTime OperationTime { get; set; }

        /// <summary>
        /// Gets or sets the tele audiology.
        /// </summary>
        /// <value>
        /// The tele audiology.
        /// </value>
        public TeleAudiology TeleAudiology { get; set; }

        /// <summary>
        /// Gets or sets the arc.
        /// </summary>
        /// <value>
        /// The arc.
        /// </value>
        public Arc Arc { get; set; }

        /// <summary>
        /// Returns a new ActiveProgramInfo whose children can be changed without touching this
        /// instance, as long as each child's DeepCopy returns a fresh object.
        /// </summary>
        public ActiveProgramInfo DeepCopy()
        {
            // MemberwiseClone copies only the references, so right after this line the clone and
            // this instance point at the same child objects. The reassignments below are what end
            // that sharing.
            var aPI = (ActiveProgramInfo)this.MemberwiseClone();

            // The null-conditional call leaves a missing child missing: if UserControl is null,
            // the call is skipped and the clone's property stays null rather than throwing.
            aPI.UserControl = aPI.UserControl?.DeepCopy();
            aPI.PowerManagement = aPI.PowerManagement?.DeepCopy();
            aPI.Classifier = aPI.Classifier?.DeepCopy();
            aPI.AudioStreamingSource = aPI.AudioStreamingSource?.DeepCopy();
            aPI.SystemSounds = aPI.SystemSounds?.DeepCopy();
            aPI.FineTuning = aPI.FineTuning?.DeepCopy();
            aPI.AudioLevel = aPI.AudioLevel?.DeepCopy();
            aPI.OperationTime = aPI.OperationTime?.DeepCopy();
            aPI.TeleAudiology = aPI.TeleAudiology?.DeepCopy();
            aPI.Arc = aPI.Arc?.DeepCopy();

            return aPI;
        }

        /// <summary>
        /// Builds a multi-line dump in which each section starts and ends with a newline, so
        /// consecutive sections are separated by a blank line. Example: with only PowerManagement
        /// set, to BatteryStatus 3, LowBatteryInterval 2 and PowerOnDelay 1, the result is
        /// "\nBatteryStatus = 3\nLowBatteryInterval = 2\nPowerOnDelay = 1\n".
        /// </summary>
        public override string ToString()
        {
            // If every child is null, no section is appended and the method returns an empty
            // string.
            var tostr = new StringBuilder();
            // Each section is guarded by its own null check because the children are optional;
            // without it, reading a property of a missing child would throw
            // NullReferenceException.
            if (this.UserControl != null)
            {
                // Values are concatenated using their default string conversion, so bools print as
                // True or False and ints print in decimal.
                var uctring = "\nCurrentVcPosition = " + this.UserControl.CurrentVcPosition
                              + "\nCurrentProgram = " + this.UserControl.CurrentProgram
                              + "\nStandBy = " + this.UserControl.StandBy
                              + "\nSoundBalance = " + this.UserControl.SoundBalance
                              + "\nAudioShoeDetected = " + this.UserControl.AudioShoeDetected
                              + "\nTCoilDetected = " + this.UserControl.TCoilDetected
                              + "\nMixMode = " + this.UserControl.MixMode
                              + "\nTinnitusVc = " + this.UserControl.TinnitusVc
                              + "\nIntelliZoom = " + this.UserControl.IntelliZoom
                              + "\nReceiverMuted = " + this.UserControl.ReceiverMuted
                              + "\nMicMuted = " + this.UserControl.MicMuted
                              + "\nSlnf = " + this.UserControl.Slnf
                              + "\nNele = " + this.UserControl.Nele + "\n";

                tostr.Append(uctring);
            }

            if (this.PowerManagement != null)
            {
                var pmstring = "\nBatteryStatus = " + this.PowerManagement.BatteryStatus
                               + "\nLowBatteryInterval = " + this.PowerManagement.LowBatteryInterval
                               + "\nPowerOnDelay = " + this.PowerManagement.PowerOnDelay + "\n";

                tostr.Append(pmstring);
            }

            if (this.Classifier != null)
            {
                var cstring = "\nClassifierValue = " + this.Classifier.ClassifierValue
                              + "\nFb4hNewData = " + this.Classifier.Fb4HNewData + "\n";

                tostr.Append(cstring);
            }

            if (this.AudioStreamingSource != null)
            {
                // An enum value prints as its member name when it matches a defined member, and as
                // its number otherwise.
                var assstring = "\nAudioStreamingSource = "
                                + this.AudioStreamingSource.AudioStreamingSourceValue + "\n";

                tostr.Append(assstring);
            }

            if (this.SystemSounds != null)
            {
                // Unlike the other sections, the system-sound fields are joined with spaces, so
                // all eight appear on one line between the surrounding newlines.
                var ssstrin = "\nHpChange = " + this.SystemSounds.HpChange
                              + " VcScChange = " + this.SystemSounds.VcScChange
                              + " VcScUpDownLimit = " + this.SystemSounds.VcScUpDownLimit
                              + " VcScDefault = " + this.SystemSounds.VcScDefault
                              + " IZoomUpDownLimit = " + this.SystemSounds.IzoomUpDownLimit
                              + " PowerOnOff = " + this.SystemSounds.PowerOnOff
                              + " LowBattery = " + this.SystemSounds.LowBattery
                              + " Loundness = " + this.SystemSounds.Loudness + "\n";

                tostr.Append(ssstrin);
            }

            if (this.FineTuning != null)
            {
                var ftstring = "\nGain = " + this.FineTuning.Gain + "\nSoundBalance = "
                               + this.FineTuning.SoundBalance + "\n";

                tostr.Append(ftstring);
            }

            if (this.AudioLevel != null)
            {
                var alstring = "\nCrossLevel = " + this.AudioLevel.CrossLevel
                               + "\nMicrophoneAttenuation = " + this.AudioLevel.MicrophoneAttenuation + "\n";

                tostr.Append(alstring);
            }

            if (this.OperationTime != null)
            {
                var optstr = "\nOperationTime = " + this.OperationTime.OperationTimeValue + "\n";

                tostr.Append(optstr);
            }

            if (this.TeleAudiology != null)
            {
                var telstring = "\nGainBand1 = " + this.TeleAudiology.GainBand1
                                + "\nGainBand2 = " + this.TeleAudiology.GainBand2
                                + "\nGainBand3 = " + this.TeleAudiology.GainBand3
                                + "\nGainBand4 = " + this.TeleAudiology.GainBand4 + "\n";

                tostr.Append(telstring);
            }

            // Arc is printed last, matching its place as the last property declared.
            if (this.Arc != null)
            {
                var arcstring = "\nArcAddress = " + this.Arc.ArcAddress + "\n";
                tostr.Append(arcstring);
            }

            return tostr.ToString();
        }
    }
}

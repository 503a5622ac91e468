namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    using Foundation.Core.BusinessLayer.DataStructures;

    /// <summary>
    /// Class defines User control parameters
    /// </summary>
    public class UserControl
    {
        /// <summary>
        /// Get or set Current VC position
        /// </summary>
        public virtual int CurrentVcPosition { get; set; }

        /// <summary>
        /// Get or set Current Program
        /// </summary>
        public virtual int CurrentProgram { get; set; }

        /// <summary>
        /// Get or set StandBy state
        /// </summary>
        public virtual bool StandBy { get; set; }

        /// <summary>
        /// Get or set SoundBalance value
        /// </summary>
        public virtual int SoundBalance { get; set; }

        /// <summary>
        /// Get or set Audio Shoe detected state
        /// </summary>
        public virtual bool AudioShoeDetected { get; set; }

        /// <summary>
        /// Get or set TCoil Detected state
        /// </summary>
        public virtual bool TCoilDetected { get; set; }

        /// <summary>
        /// Get or set Mix mode
        /// </summary>
        public virtual int MixMode { get; set; }

        /// <summary>
        /// Get or set Tinitus Vc value
        /// </summary>
        public virtual int TinnitusVc { get; set; }

        /// <summary>
        /// Gets or sets IntelliZoom Respective Vc
        /// </summary>
        public virtual int IntelliZoom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether receiver muted or unmuted
        /// </summary>
        public virtual bool ReceiverMuted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether microphone muted or unmuted
        /// </summary>
        public virtual bool MicMuted { get; set; }

        /// <summary>
        /// Gets or sets myOptiVol2 status of HI (0= off, 1= on)
        /// </summary>
        public int Slnf { get; set; }

        /// <summary>
        /// Gets or sets my No Echo LE status of HI (0= off, 1= on)
        /// </summary>
        public bool Nele { get; set; }

        /// <summary>
        /// Method to deep copy an object
        /// </summary>
        /// <returns>Object of this class</returns>
        internal UserControl DeepCopy()
        {
            // Every property is a value type, so this member-wise copy shares no state with the
            // source. Changing one copy never changes the other, which the coupled averaging
            // relies on when it edits copies. Slnf and Nele are not virtual, so a subclass cannot
            // intercept them here.
            UserControl copy = new UserControl
            {
                CurrentVcPosition = CurrentVcPosition,
                CurrentProgram = CurrentProgram,
                StandBy = StandBy,
                SoundBalance = SoundBalance,
                AudioShoeDetected = AudioShoeDetected,
                TCoilDetected = TCoilDetected,
                MixMode = MixMode,
                TinnitusVc = TinnitusVc,
                IntelliZoom = IntelliZoom,
                ReceiverMuted = ReceiverMuted,
                MicMuted = MicMuted,
                Slnf = Slnf,
                Nele = Nele
            };
            // A property added to this class must also be listed above, or the copy silently
            // resets it to its default value.
            return copy;
        }
    }
}

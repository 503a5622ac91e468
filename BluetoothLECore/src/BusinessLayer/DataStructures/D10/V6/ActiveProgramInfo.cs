namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    /// <summary>
    /// V6 view of the current program state. Each member is a decoded value object, and any member
    /// may be null.
    /// </summary>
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
        /// Holds the value decoded from the V6 ArcBlock.
        /// </summary>
        public Arc Arc { get; set; }
    }
}

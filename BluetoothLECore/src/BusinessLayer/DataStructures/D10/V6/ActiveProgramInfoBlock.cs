namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V6
{
    /// <summary>
    /// V6 block map. Each part's start index and length locate it in the received payload, with
    /// parts laid out from index 19 down to index 3.
    /// </summary>
    public class ActiveProgramInfoBlock : BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5.ActiveProgramInfoBlock
    {
        /// <summary>
        /// The ranges do not overlap. UserControl covers 16 to 19, SystemSounds covers 11 to 12,
        /// OperationTime covers 7 to 9, TeleAudiology covers 4 to 6, and ArcBlock covers 3.
        /// </summary>
        public ActiveProgramInfoBlock()
        {
            this.UserControl = new UserControlBlock(16, 4);
            this.PowerManagement = new PowerManagementBlock(15, 1);
            this.Classifier = new ClassifierBlock(14, 1);
            this.AudioStreamingSources = new AudioStreamingSourcesBlock(13, 1);
            this.SystemSounds = new SystemSoundsBlock(11, 2);
            this.AudioLevel = new AudioLevelsBlock(10, 1);
            this.OperationTime = new OperationTimeBlock(7, 3);
            this.TeleAudiology = new TeleAudiologyBlock(4, 3);
            this.ArcBlock = new ArcBlock(3, 1);
        }

        /// <summary>
        /// Gets or sets the control of the user.
        /// </summary>
        /// <value>
        /// The user control.
        /// </value>
        public new UserControlBlock UserControl { get; set; }

        /// <summary>
        /// Gets or sets the power management.
        /// </summary>
        /// <value>
        /// The power management.
        /// </value>
        public new PowerManagementBlock PowerManagement { get; set; }

        /// <summary>
        /// Gets or sets the classifier.
        /// </summary>
        /// <value>
        /// The classifier.
        /// </value>
        public new ClassifierBlock Classifier { get; set; }

        
        /// <summary>
        /// Gets or sets the audio streaming source.
        /// </summary>
        /// <value>
        /// The audio streaming source.
        /// </value>
        public new AudioStreamingSourcesBlock AudioStreamingSources { get; set; }

        /// <summary>
        /// Gets or sets the system sounds.
        /// </summary>
        /// <value>
        /// The system sounds.
        /// </value>
        public new SystemSoundsBlock SystemSounds { get; set; }

        /// <summary>
        /// Gets or sets the operation time.
        /// </summary>
        /// <value>
        /// The operation time.
        /// </value>
        public new OperationTimeBlock OperationTime { get; set; }

        /// <summary>
        /// Gets or sets the audio level.
        /// </summary>
        /// <value>
        /// The audio level.
        /// </value>
        public new AudioLevelsBlock AudioLevel { get; set; }

        /// <summary>
        /// Gets or sets the tele audiology.
        /// </summary>
        /// <value>
        /// The tele audiology.
        /// </value>
        public new TeleAudiologyBlock TeleAudiology { get; set; }

        /// <summary>
        /// ArcBlock has no counterpart in V5, so it is declared here without "new".
        /// </summary>
        public ArcBlock ArcBlock { get; set; }
    }
}

using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.DataStructures.D10.V5
{
    /// <summary>
    /// Decoded per-ear active program state, grouped by section.
    /// </summary>
    public class ActiveProgramInfo
    {
        /// <summary>
        /// Gets or sets the user control.
        /// </summary>
        /// <value>The user control.</value>
        public UserControl UserControl { get; set; }

        /// <summary>
        /// Gets or sets the power management.
        /// </summary>
        /// <value>The power management.</value>
        public PowerManagement PowerManagement { get; set; }

        /// <summary>
        /// Gets or sets the classifier.
        /// </summary>
        /// <value>The classifier.</value>
        public Classifier Classifier { get; set; }

        /// <summary>
        /// Gets or sets the audio streaming source.
        /// </summary>
        /// <value>The audio streaming source.</value>
        public AudioStreamingSource AudioStreamingSource { get; set; }

        /// <summary>
        /// Gets or sets the system sounds.
        /// </summary>
        /// <value>The system sounds.</value>
        public SystemSounds SystemSounds { get; set; }

        /// <summary>
        /// Gets or sets the fine tuning.
        /// </summary>
        /// <value>The fine tuning.</value>
        public FineTuning FineTuning { get; set; }

        /// <summary>
        /// Gets or sets the audio level.
        /// </summary>
        /// <value>The audio level.</value>
        public AudioLevels AudioLevel { get; set; }

        /// <summary>
        /// Gets or sets the operation time.
        /// </summary>
        /// <value>The operation time.</value>
        public OperationTime OperationTime { get; set; }

        /// <summary>
        /// Gets or sets the tele audiology.
        /// </summary>
        /// <value>The tele audiology.</value>
        public TeleAudiology TeleAudiology { get; set; }
    }

    /// <summary>
    /// Byte layout of the active program info payload. Each section is given a start index and a
    /// length, and together they cover 17 bytes (0 to 16) contiguously. For example, OperationTime
    /// starts at 11 and spans 3 bytes.
    /// </summary>
    public class ActiveProgramInfoBlock
    {
        public ActiveProgramInfoBlock()
        {
            UserControl = new UserControlBlock(0, 4);
            PowerManagement = new PowerManagementBlock(4, 1);
            Classifier = new ClassifierBlock(5, 1);
            AudioStreamingSources = new AudioStreamingSourcesBlock(6, 1);
            SystemSounds = new SystemSoundsBlock(7, 2);
            Finetuning = new FineTuningBlock(9, 1);
            AudioLevel = new AudioLevelsBlock(10, 1);
            OperationTime = new OperationTimeBlock(11, 3);
            TeleAudiology = new TeleAudiologyBlock(14, 3);
        }

        /// <summary>
        /// Gets or sets the user control.
        /// </summary>
        /// <value>The user control.</value>
        public UserControlBlock UserControl { get; set; }

        /// <summary>
        /// Gets or sets the power management.
        /// </summary>
        /// <value>The power management.</value>
        public PowerManagementBlock PowerManagement { get; set; }

        /// <summary>
        /// Gets or sets the classifier.
        /// </summary>
        /// <value>The classifier.</value>
        public ClassifierBlock Classifier { get; set; }

        /// <summary>
        /// Gets or sets the audio streaming sources.
        /// </summary>
        /// <value>The audio streaming sources.</value>
        public AudioStreamingSourcesBlock AudioStreamingSources { get; set; }

        /// <summary>
        /// Gets or sets the system sounds.
        /// </summary>
        /// <value>The system sounds.</value>
        public SystemSoundsBlock SystemSounds { get; set; }

        /// <summary>
        /// Gets or sets the operation time.
        /// </summary>
        /// <value>The operation time.</value>
        public OperationTimeBlock OperationTime { get; set; }

        /// <summary>
        /// Gets or sets the finetuning.
        /// </summary>
        /// <value>The finetuning.</value>
        public FineTuningBlock Finetuning { get; set; }

        /// <summary>
        /// Gets or sets the audio level.
        /// </summary>
        /// <value>The audio level.</value>
        public AudioLevelsBlock AudioLevel { get; set; }

        /// <summary>
        /// Gets or sets the tele audiology.
        /// </summary>
        /// <value>The tele audiology.</value>
        public TeleAudiologyBlock TeleAudiology { get; set; }
    }

    /// <summary>
    /// Both fields share one byte: microphone attenuation starts at offset 0 and cross level at
    /// offset 4, each 4 wide.
    /// </summary>
    public class AudioLevelsBlock : BaseBlock
    {
        /// <summary>
        /// Gets or sets Cross Volume Control.
        /// </summary>
        /// <value>The cross level.</value>
        public virtual BlockInt CrossLevel { get; set; } = new BlockInt(4, 4);

        /// <summary>
        /// Gets or sets microphone attenuation.
        /// </summary>
        /// <value>The microphone attenuation.</value>
        public virtual BlockInt MicrophoneAttenuation { get; set; } = new BlockInt(0, 4);

        public AudioLevelsBlock(int startIndex, int length) : base(startIndex, length)
        {
        }
    }

    /// <summary>
    /// Source value starts at offset 3, 5 wide, within the block's single byte.
    /// </summary>
    public class AudioStreamingSourcesBlock : BaseBlock
    {
        /// <summary>
        /// Gets or sets the current audio streaming source.
        /// </summary>
        /// <value>The audio streaming source value.</value>
        public virtual BlockInt AudioStreamingSource { get; set; } = new BlockInt(3, 5);

        public AudioStreamingSourcesBlock(int startIndex, int length) : base(startIndex, length)
        {
        }
    }

    /// <summary>
    /// The Fb4H flag sits at offset 4, 1 wide, and the classifier at offset 5, 3 wide.
    /// </summary>
    public class ClassifierBlock : BaseBlock
    {
        /// <summary>
        /// Gets or sets the disable fb4h data.
        /// </summary>
        /// <value>The disable fb4h data.</value>
        public virtual BlockBool Fb4HData { get; set; } = new BlockBool(4, 1);

        /// <summary>
        /// Gets or sets the classifier value.
        /// </summary>
        /// <value>The classifier.</value>
        public virtual BlockInt Classifier { get; set; } = new BlockInt(5, 3);

        public ClassifierBlock(int startIndex, int length) : base(startIndex, length)
        {
        }
    }

    /// <summary>
    /// Sound balance starts at offset 0 and gain at offset 4, each 4 wide, sharing the block's
    /// byte.
    /// </summary>
    public class FineTuningBlock : BaseBlock
    {
        /// <summary>
        /// Gets or sets the Gain Value.
        /// </summary>
        /// <value>The gain.</value>
        public virtual BlockInt Gain { get; set; } = new BlockInt(4, 4);

        /// <summary>
        /// Gets or sets soundBalance value.
        /// </summary>
        /// <value>The sound balance.</value>
        public virtual BlockInt SoundBalance { get; set; } = new BlockInt(0, 4);

        public FineTuningBlock(int startIndex, int length) : base(startIndex, length)
        {
        }
    }

    /// <summary>
    /// A single 24-wide value spanning the block's 3 bytes.
    /// </summary>
    public class OperationTimeBlock : BaseBlock
    {
        /// <summary>
        /// Gets or sets the operation time.
        /// </summary>
        /// <value>The operation time.</value>
        public virtual BlockInt OperationTime { get; set; } = new BlockInt(0, 24);

        public OperationTimeBlock(int startIndex, int length) : base(startIndex, length)
        {
        }
    }

    /// <summary>
    /// The low battery interval sits at offset 0, 2 wide, and the battery status at offset 2, 6
    /// wide.
    /// </summary>
    public class PowerManagementBlock : BaseBlock
    {
        /// <summary>
        /// Gets or sets the battery status.
        /// </summary>
        /// <value>The battery status.</value>
        public virtual BlockInt BatteryStatus { get; set; } = new BlockInt(2, 6);

        /// <summary>
        /// Gets or sets the low battery interval.
        /// </summary>
        /// <value>The low battery interval.</value>
        public virtual BlockInt LowBatteryInterval { get; set; } = new BlockInt(0, 2);

        public PowerManagementBlock(int startIndex, int length) : base(startIndex, length)
        {
        }
    }
}

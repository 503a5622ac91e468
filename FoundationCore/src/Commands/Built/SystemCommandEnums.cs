namespace Foundation.Core.BusinessLayer.Commands.Built
{
    /// <summary>
    /// First byte of a system command; a configuration-frame request goes out as the RF op mode
    /// classifier.
    /// </summary>
    public enum EnumSystemCommand : byte
    {
        Read_ConfigFileFrame = EnumCommandClassifier.RfOpMode
    }
}

namespace Foundation.Core.BusinessLayer.CommandHandler
{
    /// <summary>
    /// Second byte of a system command: the handler (command id 8 reads a configuration frame).
    /// </summary>
    public enum EnumCommandHandler : byte
    {
        System = 8
    }
}


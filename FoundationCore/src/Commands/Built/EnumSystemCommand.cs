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

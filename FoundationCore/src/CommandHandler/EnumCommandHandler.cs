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


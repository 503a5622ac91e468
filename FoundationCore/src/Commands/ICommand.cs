using Foundation.Core.BusinessLayer.Configuration;

namespace Foundation.Core.BusinessLayer.Commands
{
    /// <summary>
    /// A command for the hearing instruments, addressed to one ear or both.
    /// </summary>
    public interface ICommand
    {
        EnumEarSide HiSide { get; set; }
    }
}

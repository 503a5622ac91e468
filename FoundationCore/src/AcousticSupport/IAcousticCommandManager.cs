using Foundation.Core.BusinessLayer.Commands;

namespace Foundation.Core.BusinessLayer.AcousticSupport
{
    /// <summary>
    /// Plays a command as control tones to the paired hearing instruments.
    /// </summary>
    public interface IAcousticCommandManager
    {
        void ExecuteCommand(ICommand command);
    }
}

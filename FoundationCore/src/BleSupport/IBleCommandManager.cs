using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.Commands;

namespace Foundation.Core.BusinessLayer.BleSupport
{
    /// <summary>
    /// Executes a command on the paired hearing instruments over Bluetooth LE; true when it was
    /// written.
    /// </summary>
    public interface IBleCommandManager
    {
        Task<bool> ExecuteCommand(ICommand command);
    }
}

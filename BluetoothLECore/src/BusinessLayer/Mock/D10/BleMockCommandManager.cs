/*
 * Command manager whose only method throws NotSupportedException, so no command runs through it.
 */
using System.Threading.Tasks;
using Foundation.Core.BusinessLayer.BleSupport;
using Foundation.Core.BusinessLayer.Commands;

namespace BluetoothLE.Core.BusinessLayer.Mock.D10
{
    public class BleMockCommandManager : IBleCommandManager
    {
        public Task<bool> ExecuteCommand(ICommand command)
        {
            throw new System.NotSupportedException();
        }
    }
}

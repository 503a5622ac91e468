/*
 * Single async entry point that starts Fb4H work; callers await it.
 */
using System.Threading.Tasks;

namespace BluetoothLE.Core.BusinessLayer.Fb4H
{
    public interface IFb4HManager
    {
        Task StartFb4HOperations();
    }
}

/*
 * Contract for bonding a Plugin.BLE device, checking whether it is bonded, and setting a bonding
 * timeout.
 */
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace Taltalin.Core.Bluetooth.Bonding
{
    public interface IBondingManager
    {
        void SetBondingTimeout(int time);
        Task<bool> Bond(IDevice device);
        bool IsDeviceBonded(IDevice device);
    }
}

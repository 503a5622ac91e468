/*
 * Pairs with a given list of devices, or with null when the caller passes none, and unpairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothLE.Core.BusinessLayer.Communication;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.PairingManager
{
    public interface IBlePairingManager
    {
        Task<EnumBlePairingStatus> Pair(IList<IDevice> hiList = null);
        Task Unpair();
    }
}

/*
 * Watches connection changes of Hi devices and reconnects them. Both register parameters are
 * optional, with null and false as defaults.
 */
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public interface IBleConnectionManager
    {
        void RegisterConnectionChanges(IList<IDevice> connectedHis = null, bool isRegistrationRequired = false);
        void UnRegisterConnectionChanges();
        void ReconnectHis();
    }
}

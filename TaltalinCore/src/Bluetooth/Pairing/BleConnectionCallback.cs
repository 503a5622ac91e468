using System;
using BluetoothLE.Core.BusinessLayer.Communication;

namespace Taltalin.Core.Bluetooth.Pairing
{
    /// <summary>
    /// Receives the connection state changes of the Bluetooth LE layer and passes them on to the
    /// subscribers of a lost hearing aid.
    /// </summary>
    internal class BleConnectionCallback : IBleConnectionCallback, IHearingAidLostCallback
    {
        private event Action<HearingAidLostArgs> HearingAidLost;

        public void ConnectionChanged(EnumBleConnectionState connectionState)
        {
            HearingAidLost?.Invoke(new HearingAidLostArgs { ConnectionState = connectionState });
        }

        public void RegisterHearingAidLost(Action<HearingAidLostArgs> action)
        {
            // Removing first keeps the same handler from being added twice.
            HearingAidLost -= action;
            HearingAidLost += action;
        }

        public void UnregisterHearingAidLost(Action<HearingAidLostArgs> action)
        {
            HearingAidLost -= action;
        }
    }
}

/*
 * Fixed connection-manager settings: BLE connection and scan-based discovery are on, and
 * paired-device discovery is off. The background-disconnect flag always reads false because its
 * setter discards the value, and both lifecycle hooks do nothing.
 */
using Model;

namespace Dranoza.Sdk
{
    public class ConnectionManagerConfiguration : IConnectionManagerConfiguration,
                                                  System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool DisconnectWhenGoingToBackground
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool BLEConnectionEnabled => true;

        public bool UseScanForDiscovery => true;

        public bool UsePairedDevicesForDiscovery => false;

        public void OnManagerSystemReady()
        {
        }

        public void OnManagerSystemShutdown()
        {
        }
    }
}

using System.ComponentModel;
using Common;

namespace Model
{
    /// <summary>
    /// Usage:
    /// Use the properties in this manager to set the connection behavior of the app's connection manager.
    /// Before initializing the app set the properties to the desired configuration.
    /// The configuration can be changed during runtime analogous to the configuration during initialization.
    /// Change the desired properties before setting (using) the ConnectionManager follow this logic:
    /// - Disconnect: if the app should not be connected while in the background.
    /// - Bluetooth Disconnected: Handling of connection to the Bluetooth peripheral
    ///   - Disable: if no BLE communication is wanted at all. If the hearing instrument is to be used only as an acoustic instrument.
    ///   - Scan for HIs: if BLE communication is preferred and BLE discovery is to be performed, e.g. during live fitting. Will look for nearby connectable HIs.
    ///   - Use paired HI: if BLE communication is preferred but only for HIs paired at OS level. Will only look for these HIs. No discovery is performed. This option will be picked rather than "Scan for HIs" in case of being available.
    /// </summary>
    public interface IConnectionManagerConfiguration : IManager, INotifyPropertyChanged
    {
        /// <summary>
        /// The only property with a setter; the other behaviours are read-only in this interface.
        /// </summary>
        bool DisconnectWhenGoingToBackground {get; set;}

        bool BLEConnectionEnabled { get; }

        bool UseScanForDiscovery { get; }

        bool UsePairedDevicesForDiscovery { get; }
    }
}

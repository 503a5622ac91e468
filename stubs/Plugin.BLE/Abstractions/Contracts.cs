// Stand-in for Plugin.BLE's contracts (Plugin.BLE.Abstractions.Contracts): only the members the
// project calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Abstractions.Contracts
{
    public enum BluetoothState
    {
        Unknown,
        Unavailable,
        Unauthorized,
        TurningOn,
        On,
        TurningOff,
        Off
    }

    public enum DeviceState
    {
        Disconnected,
        Connecting,
        Connected,
        Limited
    }

    [Flags]
    public enum CharacteristicPropertyType
    {
        /// <summary>
        /// Plugin.BLE also defines NotifyEncryptionRequired and IndicateEncryptionRequired flags,
        /// which this stub leaves out.
        /// </summary>
        Broadcast = 1,
        Read = 2,
        WriteWithoutResponse = 4,
        Write = 8,
        Notify = 16,
        Indicate = 32,
        AuthenticatedSignedWrites = 64,
        ExtendedProperties = 128
    }

    public enum CharacteristicWriteType
    {
        Default,
        WithResponse,
        WithoutResponse
    }

    /// <summary>
    /// Plugin.BLE's IBluetoothLE also offers IsAvailable and IsOn, while this stub exposes only
    /// State.
    /// </summary>
    public interface IBluetoothLE
    {
        event EventHandler<BluetoothStateChangedArgs> StateChanged;
        BluetoothState State { get; }
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        event EventHandler<DeviceEventArgs> DeviceConnected;
        event EventHandler<DeviceEventArgs> DeviceDisconnected;
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        event EventHandler ScanTimeoutElapsed;

        bool IsScanning { get; }
        /// <summary>Milliseconds a scan runs before ScanTimeoutElapsed.</summary>
        int ScanTimeout { get; set; }
        IList<IDevice> DiscoveredDevices { get; }
        IList<IDevice> ConnectedDevices { get; }

        Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default(CancellationToken));
        Task StopScanningForDevicesAsync();
        Task ConnectToDeviceAsync(IDevice device, IConnectParameters connectParameters = null, CancellationToken cancellationToken = default(CancellationToken));
        Task DisconnectDeviceAsync(IDevice device);
        Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, IConnectParameters connectParameters = null, CancellationToken cancellationToken = default(CancellationToken));
        List<IDevice> GetSystemConnectedOrPairedDevices(Guid[] services = null);
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        /// <summary>The platform's device: an Android.Bluetooth.BluetoothDevice.</summary>
        object NativeDevice { get; }
        DeviceState State { get; }
        IList<AdvertisementRecord> AdvertisementRecords { get; }

        Task<IList<IService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IService
    {
        Guid Id { get; }
        IDevice Device { get; }

        Task<IList<ICharacteristic>> GetCharacteristicsAsync();
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    /// <summary>
    /// Plugin.BLE's ICharacteristic also exposes Properties, WriteType, CanRead, CanWrite and
    /// CanUpdate. Here those checks stay private to the Android Characteristic.
    /// </summary>
    public interface ICharacteristic
    {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        Guid Id { get; }
        byte[] Value { get; }
        string StringValue { get; }
        IService Service { get; }

        Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken));
        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken));
        Task StartUpdatesAsync();
        Task StopUpdatesAsync();
    }

    /// <summary>Named by the project's mock characteristics only; no descriptor is used.</summary>
    public interface IDescriptor
    {
    }
}

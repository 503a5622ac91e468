using BLE.HI;
using Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace BLE.Remote
{
    /// <summary>
    /// Implementation of the Bluetooth Low Energy manager.
    /// </summary>
    internal class RemoteBLEManager : IBLEManager, IManager
    {
        /// <summary>
        /// Transmission manager.
        /// </summary>
        private IBLEProxyConnection manager;
        /// <summary>
        /// Change state of BLE manager.
        /// </summary>
        public event BLEStateChanged OnStateChanged;

        /// <summary>
        /// Delegate to notify of scanned nearby peripheral devices.
        /// </summary>
        private FoundScannedDevice foundScannedDeviceDelegate;

        /// <summary>
        /// Platform that this code is running on.
        /// </summary>
        public PlatformOS Platform => PlatformOS.Remote;

        /// <summary>
        /// Command handles.
        /// </summary>
        private Dictionary<string, CommandHandle> handles = new Dictionary<string, CommandHandle>();

        /// <summary>
        /// Handle used to wait for device retrieval.
        /// </summary>
        private EventWaitHandle retrieveDevices = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Collection used to hold retrieved devices.
        /// </summary>
        private List<IBLEDevice> retrievedDevices = new List<IBLEDevice>();

        /// <summary>
        /// Manual-reset and only reset when information is null, so once host information is cached
        /// later calls skip the round trip.
        /// </summary>
        private EventWaitHandle hostInformationEvent = new EventWaitHandle(false, EventResetMode.ManualReset);
        private BLEHostInformation information;

        /// <summary>
        /// Local cache of all found devices.
        /// </summary>
        private Dictionary<Guid, RemoteBLEDevice> deviceCache = new Dictionary<Guid, RemoteBLEDevice>();
        /// <summary>
        /// Create a new remote BLE manager.
        /// </summary>
        /// <param name="manager"></param>
        public RemoteBLEManager(IBLEProxyConnection manager)
        {
            // Handlers are registered before subscribing to OnData so no incoming command finds an
            // empty table.
            SetupHandlers();

            this.manager = manager;
            this.manager.OnData += OnData;
            this.manager.OnManagerStateChanged += OnManagerStateChanged;
        }

        /// <summary>
        /// Construct command handles.
        /// </summary>
        private void SetupHandlers()
        {
            handles.Add("OnDeviceFound", OnDeviceFound);
            handles.Add("OnRSSI", OnRSSI);
            handles.Add("OnStateChanged", OnStateUpdate);
            handles.Add("OnRetrieveDevices", OnRetriveDevicesCompleted);
            handles.Add("OnServiceDiscoveryCompleted", OnDiscoverServices);
            handles.Add("OnCharacteristicsDiscoveryCompleted", OnDiscoverCharacteristics);
            handles.Add("OnDescriptorDiscoveryCompleted", OnDiscoverDescriptors);
            handles.Add("OnRead", OnReadCompleted);
            handles.Add("OnReadFailed", OnReadFailed);
            handles.Add("OnWrite", OnWriteCompleted);
            handles.Add("OnWriteFailed", OnWriteFailed);
            handles.Add("OnNotify", OnNotify);
            handles.Add("OnMTU", OnMTU);
            handles.Add("OnHostInfo", OnHostInformation);
            handles.Add("OnName", OnNameUpdated);
        }

        /// <summary>
        /// Called when the remote manager change state.
        /// </summary>
        /// <param name="state"></param>
        private void OnManagerStateChanged(ManagerState state)
        {
            // Reports the mapped BLEState from the proxy connection, not the raw ManagerState
            // argument.
            OnStateChanged?.Invoke(State);
        }

        /// <summary>
        /// Called when the manager system has completed a device retrieval.
        /// </summary>
        /// <param name="bytes"></param>
        private void OnRetriveDevicesCompleted(string command, byte[] bytes)
        {
            // Payload: a 4-byte count followed by device records. The shared list is cleared and
            // refilled, so a list returned from an earlier call changes too.
            retrievedDevices.Clear();
            int curPos = 0;
            Int32 numDevices = BitConverter.ToInt32(bytes, curPos);
            curPos += 4;
            for (int i = 0; i < numDevices; i++)
            {
                DeviceInfo info = MarshallingUtility.DeserializeDevice(bytes, ref curPos);

                RemoteBLEDevice device = Wrap(info.UUID);
                device.Name = info.Name;
                // Enum.Parse throws if the state text is not a BLEDeviceState name.
                device.UpdateState((BLEDeviceState)Enum.Parse(typeof(BLEDeviceState), info.State));
                retrievedDevices.Add(device);
            }
            retrieveDevices.Set();
        }

        /// <summary>
        /// Called when the manager system has completed a discover services operation.
        /// </summary>
        /// <param name="bytes"></param>
        private void OnDiscoverServices(string command, byte[] bytes)
        {
            int curPos = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(bytes, ref curPos);

            RemoteBLEDevice device;
            // Replies for devices not in the cache are ignored rather than creating new devices.
            if (deviceCache.TryGetValue(deviceUUID, out device))
            {
                device.OnServiceDiscoveryCompleted(bytes, ref curPos);
            }
        }

        /// <summary>
        /// Payload: device UUID, service UUID, then the characteristic list read by the service;
        /// unknown devices or services drop the reply.
        /// </summary>
        private void OnDiscoverCharacteristics(string command, byte[] bytes)
        {
            int curPos = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(bytes, ref curPos);
            RemoteBLEDevice device;
            if (deviceCache.TryGetValue(deviceUUID, out device))
            {
                Guid serviceUUID = MarshallingUtility.DeserializeUUID(bytes, ref curPos);
                RemoteBLEService service = device.Services.Find((e) => e.UUID.Equals(serviceUUID)) as RemoteBLEService;
                if (service != null)
                {
                    service.OnCharacteristicsDiscoveryCompleted(bytes, ref curPos);
                }
            }
        }

        private void OnDiscoverDescriptors(string command, byte[] bytes)
        {
        }

        /// <summary>
        /// Reads device, service and characteristic UUIDs in that order and leaves startIndex after
        /// them, where any value bytes begin; returns null if any of the three is not cached.
        /// </summary>
        private RemoteBLECharacteristics FindCharacteristicsFromBytes(byte[] bytes, ref int startIndex)
        {
            Guid nodeUUID = MarshallingUtility.DeserializeUUID(bytes, ref startIndex);
            RemoteBLEDevice device;
            if (deviceCache.TryGetValue(nodeUUID, out device))
            {
                Guid serviceUUID = MarshallingUtility.DeserializeUUID(bytes, ref startIndex);
                RemoteBLEService service = device.Services.Find((e) => e.UUID.Equals(serviceUUID)) as RemoteBLEService;

                if (service != null)
                {
                    Guid uuid = MarshallingUtility.DeserializeUUID(bytes, ref startIndex);
                    return service.Characteristics.Find((e) => e.UUID.Equals(uuid)) as RemoteBLECharacteristics;
                }
            }
            return null;
        }

        private void OnReadCompleted(string command, byte[] bytes)
        {
            int startIndex = 0;

            var characteristics = FindCharacteristicsFromBytes(bytes, ref startIndex);
            if (characteristics != null)
            {
                // Everything after the three UUIDs is the value; a reply with no value bytes gives
                // an empty array.
                byte[] data = new byte[bytes.Length - startIndex];
                Array.Copy(bytes, startIndex, data, 0, data.Length);
                characteristics.OnReadCompleted(true, data);
            }
        }

        private void OnReadFailed(string command, byte[] bytes)
        {
            int startIndex = 0;

            var characteristics = FindCharacteristicsFromBytes(bytes, ref startIndex);
            if (characteristics != null)
            {
                characteristics.OnReadCompleted(false, null);
            }
        }

        private void OnWriteCompleted(string command, byte[] bytes)
        {
            int startIndex = 0;

            var characteristics = FindCharacteristicsFromBytes(bytes, ref startIndex);
            if (characteristics != null)
            {
                characteristics.OnWriteCompleted(true);
            }
        }

        private void OnWriteFailed(string command, byte[] bytes)
        {
            int startIndex = 0;

            var characteristics = FindCharacteristicsFromBytes(bytes, ref startIndex);
            if (characteristics != null)
            {
                characteristics.OnWriteCompleted(false);
            }
        }

        private void OnNotify(string command, byte[] bytes)
        {
            int curPos = 0;

            var characteristics = FindCharacteristicsFromBytes(bytes, ref curPos);
            if (characteristics != null)
            {
                byte[] data = new byte[bytes.Length - curPos];
                Array.Copy(bytes, curPos, data, 0, data.Length);
                characteristics.OnNotify(data);
            }
        }

        private void OnMTU(string command, byte[] bytes)
        {
            int curPos = 0;
            Guid nodeUUID = MarshallingUtility.DeserializeUUID(bytes, ref curPos);
            RemoteBLEDevice device;
            if (deviceCache.TryGetValue(nodeUUID, out device))
            {
                // The 4-byte size follows the device UUID; unknown devices are ignored and their
                // RequestMTU waits out its timeout.
                device.OntMtu(BitConverter.ToInt32(bytes, curPos));
            }
        }

        /// <summary>
        /// Payload: device UUID then the requested size as 4 bytes in platform byte order.
        /// </summary>
        internal void RequestMTU(IBLEDevice device, int mtu)
        {
            MemoryStream stream = new MemoryStream();

            byte[] buffer = MarshallingUtility.SerializeUUID(device.UUID);
            stream.Write(buffer, 0, buffer.Length);

            buffer = BitConverter.GetBytes(mtu);
            stream.Write(buffer, 0, buffer.Length);

            manager.SendCommand("MTU", stream.ToArray());
        }

        /// <summary>
        /// Create a device if it doesn't exist for UUID.
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        public IBLEDevice CreateDevice(Guid uuid)
        {
            return Wrap(uuid);
        }

        /// <summary>
        /// Found a device
        /// </summary>
        /// <param name="bytes"></param>
        private void OnDeviceFound(string command, byte[] bytes)
        {
            // Creates the device if unknown, so scanning fills the cache that other replies look
            // up.
            int curPos = 0;
            FoundDeviceInfo deviceInfo = MarshallingUtility.DeserializeFoundDevice(bytes, ref curPos);
            RemoteBLEDevice device = Wrap(deviceInfo.UUID);
            device.Name = deviceInfo.Name;
            device.UpdateRSSI(deviceInfo.RSSI);
            device.UpdateState((BLEDeviceState)Enum.Parse(typeof(BLEDeviceState), deviceInfo.State));
            // Raised after name, RSSI and state are updated so the callback sees current values.
            foundScannedDeviceDelegate?.Invoke(device, deviceInfo.Advertisement, deviceInfo.RSSI);
        }

        /// <summary>
        /// Call to retrieve host information.
        /// </summary>
        /// <returns></returns>
        public async Task<BLEHostInformation> GetHostInformation()
        {
            if (information == null)
            {
                hostInformationEvent.Reset();
                manager.SendCommand("Host", null);
                // Waits with no timeout; if the remote never answers, the task never completes.
                await Task.Run(() => hostInformationEvent.WaitOne());
            }
            return information;
        }
        /// <summary>
        /// Callback on host information.
        /// </summary>
        /// <param name="date"></param>
        private void OnHostInformation(string command, byte[] date)
        {
            int curPos = 0;
            information = MarshallingUtility.DeserializeHostInformation(date, ref curPos);
            hostInformationEvent.Set();
        }

        /// <summary>
        /// Receive RSSI update for device.
        /// </summary>
        /// <param name="bytes"></param>
        private void OnRSSI(string command, byte[] bytes)
        {
            int curPos = 0;
            Guid peripheralId = MarshallingUtility.DeserializeUUID(bytes, ref curPos);
            var rssi = BitConverter.ToInt32(bytes, curPos);
            // Unlike other replies, RSSI and state updates create a device for an unknown UUID.
            RemoteBLEDevice device = Wrap(peripheralId);
            device.UpdateRSSI(rssi);
        }

        /// <summary>
        /// Receive new state for device.
        /// </summary>
        /// <param name="data"></param>
        private void OnStateUpdate(string command, byte[] data)
        {
            int curPos = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref curPos);
            string state = MarshallingUtility.DeserializeString(data, ref curPos);
            RemoteBLEDevice device = Wrap(deviceUUID);
            device.UpdateState((BLEDeviceState)Enum.Parse(typeof(BLEDeviceState), state));
        }

        /// <summary>
        /// Update device name.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="data"></param>
        private void OnNameUpdated(string command, byte[] data)
        {
            int curPos = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref curPos);
            string name = MarshallingUtility.DeserializeString(data, ref curPos);
            RemoteBLEDevice device = Wrap(deviceUUID);
            device.Name = name;
        }
        /// <summary>
        /// Received data from manager system.
        /// </summary>
        /// <param name="data"></param>
        private void OnData(string command, byte[] data)
        {
            // Unknown command names are ignored.
            if (handles.TryGetValue(command, out CommandHandle handle))
            {
                handle.Invoke(command, data);
            }
        }

        private delegate void CommandHandle(string command, byte[] payload);

        /// <summary>
        /// Retrieve all the devices flagged as nearby and with the correct UUIDs.
        /// </summary>
        /// <param name="serviceUUIDs"></param>
        /// <returns></returns>
        public async Task<List<IBLEDevice>> RetrieveDevices(List<Guid> serviceUUIDs)
        {
            // A null or empty filter returns an empty list without contacting the remote.
            if (serviceUUIDs != null && serviceUUIDs.Count > 0)
            {
                retrieveDevices.Reset();
                MemoryStream ms = new MemoryStream();
                byte[] uuidMap = MarshallingUtility.SerializeUUIDList(serviceUUIDs);
                ms.Write(uuidMap, 0, uuidMap.Length);

                manager.SendCommand("RetrieveDevices", ms.ToArray());

                return (await Task.Run(()=> {
                    // Waits with no timeout and returns the shared list, which a later retrieval
                    // clears and refills.
                    retrieveDevices.WaitOne();
                    return retrievedDevices;
                }));
            }
            return new List<IBLEDevice>();
        }
        /// <summary>
        /// Bond to the specified device.
        /// </summary>
        /// <param name="device"></param>
        internal void CreateBond(RemoteBLEDevice device)
        {
            MemoryStream ms = new MemoryStream();
            byte[] uuid = MarshallingUtility.SerializeUUID(device.UUID);
            ms.Write(uuid, 0, uuid.Length);
            manager.SendCommand("Bond", ms.ToArray());
        }
        /// <summary>
        /// Discover services for the specified device.
        /// </summary>
        /// <param name="device"></param>
        /// <param name="servicesUUID"></param>
        internal void DiscoverServices(RemoteBLEDevice device, List<Guid> servicesUUID)
        {
            MemoryStream ms = new MemoryStream();
            byte[] uuids = MarshallingUtility.SerializeUUID(device.UUID);
            ms.Write(uuids, 0, uuids.Length);
            uuids = MarshallingUtility.SerializeUUIDList(servicesUUID);
            ms.Write(uuids, 0, uuids.Length);
            manager.SendCommand("DiscoverServices", ms.ToArray());
        }
        /// <summary>
        /// Discover characteristics for the specified service.
        /// </summary>
        /// <param name="service"></param>
        /// <param name="characteristicsUUID"></param>
        internal void DiscoverCharacteristics(RemoteBLEService service, List<Guid> characteristicsUUID)
        {
            MemoryStream ms = new MemoryStream();

            var bytes = MarshallingUtility.SerializeUUID(service.Device.UUID);
            ms.Write(bytes, 0, bytes.Length);

            bytes = MarshallingUtility.SerializeUUID(service.UUID);
            ms.Write(bytes, 0, bytes.Length);

            bytes = MarshallingUtility.SerializeUUIDList(characteristicsUUID);
            ms.Write(bytes, 0, bytes.Length);

            manager.SendCommand("DiscoverCharacteristics", ms.ToArray());
        }

        /// <summary>
        /// Helper method to convert characteristics to uuid.
        /// </summary>
        /// <param name="characteristics"></param>
        /// <param name="ms"></param>
        internal void CharacteristicsToUUID(RemoteBLECharacteristics characteristics, MemoryStream ms)
        {
            var bytes = MarshallingUtility.SerializeUUID(characteristics.Service.Device.UUID);
            ms.Write(bytes, 0, bytes.Length);

            bytes = MarshallingUtility.SerializeUUID(characteristics.Service.UUID);
            ms.Write(bytes, 0, bytes.Length);

            bytes = MarshallingUtility.SerializeUUID(characteristics.UUID);
            ms.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Add a notify.
        /// </summary>
        /// <param name="characteristics"></param>
        internal void AddNotify(RemoteBLECharacteristics characteristics)
        {
            MemoryStream ms = new MemoryStream();

            CharacteristicsToUUID(characteristics, ms);

            manager.SendCommand("AddNotify", ms.ToArray());
        }
        /// <summary>
        /// Remove a notify.
        /// </summary>
        /// <param name="characteristics"></param>
        internal void RemoveNotify(RemoteBLECharacteristics characteristics)
        {
            MemoryStream ms = new MemoryStream();

            CharacteristicsToUUID(characteristics, ms);

            manager.SendCommand("RemoveNotify", ms.ToArray());
        }

        /// <summary>
        /// Read from characteristics.
        /// </summary>
        /// <param name="characteristics"></param>
        internal void Read(RemoteBLECharacteristics characteristics)
        {
            MemoryStream ms = new MemoryStream();

            CharacteristicsToUUID(characteristics, ms);

            manager.SendCommand("Read", ms.ToArray());
        }

        /// <summary>
        /// Write to characteristics.
        /// </summary>
        /// <param name="characteristics"></param>
        internal void Write(RemoteBLECharacteristics characteristics, byte[] value)
        {
            MemoryStream ms = new MemoryStream();

            CharacteristicsToUUID(characteristics, ms);

            // The value is appended raw after the three UUIDs with no length prefix; the receiver
            // reads to the end of the payload.
            ms.Write(value, 0, value.Length);

            manager.SendCommand("Write", ms.ToArray());
        }

        /// <summary>
        /// Start scan for devices.
        /// </summary>
        /// <param name="callback">Delegate to call when a device is found</param>
        /// <param name="serviceUUIDs">Filter for what services are supported on the nodes</param>
        public void StartScanning(FoundScannedDevice callback, List<Guid> serviceUUIDs)
        {
            this.foundScannedDeviceDelegate = callback;
            // A null filter is sent as an empty list. Setting the callback marks scanning as
            // active for IsScanning.
            manager.SendCommand("StartScanning", MarshallingUtility.SerializeUUIDList(serviceUUIDs ?? new List<Guid>()));
        }
        /// <summary>
        /// Stop scanning for Bluetooth Low Energy peripheral devices.
        /// </summary>
        public void StopScanning()
        {
            manager.SendCommand("StopScanning", null);
            // Clearing the callback drops any found-device reply that arrives after stopping.
            foundScannedDeviceDelegate = null;
        }
        /// <summary>
        /// Called when the manager system shuts down.
        /// </summary>
        public void OnManagerSystemShutdown()
        {
        }

        /// <summary>
        /// Called when the manager system is ready.
        /// </summary>
        public void OnManagerSystemReady()
        {
        }

        /// <summary>
        /// True if a scanning is in progress.
        /// </summary>
        public bool IsScanning => foundScannedDeviceDelegate != null;

        /// <summary>
        /// Remote manager state.
        /// </summary>
        public BLEState State
        {
            get
            {
                return (manager.State == ManagerState.CONNECTED ? BLEState.On : BLEState.Off);
            }
        }

        /// <summary>
        /// Connect to peripheral device.
        /// </summary>
        /// <param name="device"></param>
        internal void ConnectDevice(RemoteBLEDevice device)
        {
            manager.SendCommand("Connect", MarshallingUtility.SerializeUUID(device.UUID));
        }

        /// <summary>
        /// Disconnect from peripheral device.
        /// </summary>
        /// <param name="device"></param>
        internal void DisconnectDevice(RemoteBLEDevice device)
        {
            manager.SendCommand("Disconnect", MarshallingUtility.SerializeUUID(device.UUID));
        }

        /// <summary>
        /// Register for RSSI notifications.
        /// </summary>
        /// <param name="device"></param>
        internal void RegisterRSSI(RemoteBLEDevice device)
        {
            manager.SendCommand("RegisterRSSI", MarshallingUtility.SerializeUUID(device.UUID));
        }

        /// <summary>
        /// Unregister for RSSI notifications.
        /// </summary>
        /// <param name="device"></param>
        internal void UnregisterRSSI(RemoteBLEDevice device)
        {
            manager.SendCommand("UnregisterRSSI", MarshallingUtility.SerializeUUID(device.UUID));
        }

        /// <summary>
        /// Wrap a remote id with a BLE device.
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private RemoteBLEDevice Wrap(Guid uuid)
        {
            RemoteBLEDevice device;

            // One instance per UUID, so events and waits on a device always reach the object
            // callers hold.
            if (!deviceCache.TryGetValue(uuid, out device))
            {
                // Created with an empty name, which Name returns as is rather than the UUID.
                device = new RemoteBLEDevice(this, "", uuid, BLEDeviceState.Disconnected);
                deviceCache.Add(uuid, device);
            }
            return device;
        }
    }
}

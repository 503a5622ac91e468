/*
 * Bridges a remote connection to a local BLE manager. Named commands arriving through
 * remote.OnData are dispatched via a name-to-handler table. Each handler parses a binary payload,
 * calls the manager or a device, and answers with an "On…" command on the same connection. Devices
 * are cached by UUID from scans, retrievals or on-demand creation, and each cached device forwards
 * its state, bond and name changes to the remote. Payloads combine MarshallingUtility encodings
 * with BitConverter integers, so integer byte order follows the host's BitConverter.
 */
using BLE.Remote;
using System;
using System.Collections.Generic;
using System.IO;

namespace BLE.Remote
{
    /// <summary>
    /// The proxy object to a BLE library.
    /// </summary>
    public class BLEProxy
    {
        /// <summary>
        /// Source of incoming commands and sink for every reply.
        /// </summary>
        private IBLEProxyConnection remote;
        private IBLEManager manager;
        /// <summary>
        /// Filled once in the constructor; OnData ignores command names that are not in it.
        /// </summary>
        private Dictionary<string, CommandHandle> handles = new Dictionary<string, CommandHandle>();
        /// <summary>
        /// Keyed by device UUID; every handler that receives a device UUID resolves it here.
        /// </summary>
        private Dictionary<Guid, IBLEDevice> devices = new Dictionary<Guid, IBLEDevice>();
        /// <summary>
        /// Each handler gets the command name and the whole payload, and parses from position 0
        /// itself.
        /// </summary>
        private delegate void CommandHandle(string command, byte[] payload);

        /// <summary>
        /// The handler table is built before OnData is subscribed, so no command can arrive while
        /// the table is empty.
        /// </summary>
        public BLEProxy(IBLEProxyConnection remote, IBLEManager manager)
        {
            SetupHandlers();
            this.remote = remote;
            this.manager = manager;
            this.manager.OnStateChanged += OnStateChange;
            this.remote.OnData += OnData;
            this.remote.OnManagerStateChanged += OnManagerStateChanged;
        }

        private void SetupHandlers()
        {
            handles.Add("StartScanning", CommandStartScanning);
            handles.Add("StopScanning", CommandStopScanning);
            handles.Add("RetrieveDevices", CommandRetrieveDevices);
            handles.Add("Connect", CommandConnect);
            handles.Add("Disconnect", CommandDisconnect);
            handles.Add("RegisterRSSI", CommandRegisterForRSSI);
            handles.Add("UnregisterRSSI", CommandUnregisterForRSSI);
            handles.Add("DiscoverServices", CommandDiscoverServices);
            handles.Add("DiscoverCharacteristics", CommandDiscoverCharacteristics);
            handles.Add("DiscoverDescriptors", CommandDiscoverDescriptors);
            handles.Add("AddNotify", CommandAddNotify);
            handles.Add("RemoveNotify", CommandRemoveNotify);
            handles.Add("Write", CommandWrite);
            handles.Add("Read", CommandRead);
            handles.Add("Bond", CommandBond);
            handles.Add("MTU", CommandMTU);
            handles.Add("Host", CommandHost);
        }

        /// <summary>
        /// The manager and remote events are detached first so no new devices or commands arrive
        /// during the loop. An exception from one device is swallowed so the remaining devices are
        /// still disconnected.
        /// </summary>
        public void CloseAllDevices()
        {
            manager.OnStateChanged -= OnStateChange;
            manager.StopScanning();

            remote.OnData -= OnData;
            remote.OnManagerStateChanged -= OnManagerStateChanged;

            foreach (var dev in devices.Values)
            {
                try
                {
                    dev.OnDeviceStateChanged -= Device_OnDeviceStateChanged;
                    dev.OnDeviceBondStateChanged -= FoundDevice_OnDeviceBondStateChanged;
                    dev.OnDeviceNameChanged -= Device_OnDeviceNameChanged;
                    dev.Disconnect();
                }
                catch (Exception)
                {
                }
            }
            devices.Clear();
        }

        /// <summary>
        /// Reads three UUIDs in the order device, service, characteristic and leaves position just
        /// after them, so CommandWrite can treat the rest as the value. It searches only the
        /// already discovered Services and Characteristics lists and returns null when any level is
        /// missing.
        /// </summary>
        private IBLECharacteristics FindCharacteristics(byte[] data, ref int position)
        {
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            Guid serviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            Guid characteristicsUUID = MarshallingUtility.DeserializeUUID(data, ref position);

            IBLEDevice device;
            if (devices.TryGetValue(deviceUUID, out device))
            {
                IBLEService service = device.Services.Find(e => e.UUID.Equals(serviceUUID));
                if (service != null)
                {
                    return service.Characteristics.Find(e => e.UUID.Equals(characteristicsUUID));
                }
            }
            return null;
        }

        /// <summary>
        /// Attaching twice would add the handler twice, so each reading would be sent twice until
        /// it is unregistered once per registration.
        /// </summary>
        private void CommandRegisterForRSSI(string command, byte[] data)
        {
            var position = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            IBLEDevice device;
            if (devices.TryGetValue(deviceUUID, out device))
            {
                device.OnRSSIReceived += Device_OnRSSIReceived;
            }
        }

        /// <summary>
        /// The reply is the device UUID followed by the RSSI cast to a 32-bit int, which truncates
        /// toward zero: −67.8 is sent as −67.
        /// </summary>
        private void Device_OnRSSIReceived(IBLEDevice device, float rssi)
        {
            var ms = new MemoryStream();

            var buffer = MarshallingUtility.SerializeUUID(device.UUID);
            ms.Write(buffer, 0, buffer.Length);

            buffer = BitConverter.GetBytes((int)rssi);
            ms.Write(buffer, 0, buffer.Length);

            remote.SendCommand("OnRSSI", ms.ToArray());
        }

        private void CommandUnregisterForRSSI(string command, byte[] data)
        {
            var position = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            IBLEDevice device;
            if (devices.TryGetValue(deviceUUID, out device))
            {
                device.OnRSSIReceived -= Device_OnRSSIReceived;
            }
        }

        /// <summary>
        /// Payload: device UUID, then a UUID filter list. Reply: device UUID, an int32 count, then
        /// one UUID per found service. An unknown device or a BLEDeviceDisconnectedException
        /// produces no reply.
        /// </summary>
        private async void CommandDiscoverServices(string command, byte[] data)
        {
            var position = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            List<Guid> services = MarshallingUtility.DeserializeUUIDList(data, ref position);
            IBLEDevice device;

            if (devices.TryGetValue(deviceUUID, out device))
            {
                try
                {
                    var list = await device.DiscoverServices(services);

                    var ms = new MemoryStream();
                    var buffer = MarshallingUtility.SerializeUUID(deviceUUID);
                    ms.Write(buffer, 0, buffer.Length);

                    buffer = BitConverter.GetBytes(list.Count);
                    ms.Write(buffer, 0, buffer.Length);
                    foreach (var service in list)
                    {
                        buffer = MarshallingUtility.SerializeUUID(service.UUID);
                        ms.Write(buffer, 0, buffer.Length);
                    }

                    remote.SendCommand("OnServiceDiscoveryCompleted", ms.ToArray());
                }
                catch (BLEDeviceDisconnectedException)
                {

                }

            }
        }

        /// <summary>
        /// The service must already be in device.Services, which normally means a DiscoverServices
        /// command came first; otherwise nothing is sent. Each reply entry is a characteristic UUID
        /// followed by its properties flags as an int32.
        /// </summary>
        private async void CommandDiscoverCharacteristics(string command, byte[] data)
        {
            var position = 0;
            Guid deviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            Guid serviceUUID = MarshallingUtility.DeserializeUUID(data, ref position);
            List<Guid> characteristics = MarshallingUtility.DeserializeUUIDList(data, ref position);
            IBLEDevice device;

            if (devices.TryGetValue(deviceUUID, out device))
            {
                IBLEService service = device.Services.Find(e => e.UUID.Equals(serviceUUID));
                if (service != null)
                {
                    try
                    {
                        var list = await service.DiscoverCharacteristics(characteristics);
                        var ms = new MemoryStream();
                        var buffer = MarshallingUtility.SerializeUUID(deviceUUID);
                        ms.Write(buffer, 0, buffer.Length);

                        buffer = MarshallingUtility.SerializeUUID(serviceUUID);
                        ms.Write(buffer, 0, buffer.Length);

                        buffer = BitConverter.GetBytes(list.Count);
                        ms.Write(buffer, 0, buffer.Length);
                        foreach (var chars in list)
                        {
                            buffer = MarshallingUtility.SerializeUUID(chars.UUID);
                            ms.Write(buffer, 0, buffer.Length);

                            buffer = BitConverter.GetBytes(Convert.ToInt32(chars.Properties));
                            ms.Write(buffer, 0, buffer.Length);
                        }

                        remote.SendCommand("OnCharacteristicsDiscoveryCompleted", ms.ToArray());
                    }
                    catch (BLEDeviceDisconnectedException)
                    {
                    }
                }
            }
        }

        private void CommandDiscoverDescriptors(string command, byte[] data)
        {
        }

        /// <summary>
        /// Once attached, every change of the characteristic is forwarded as OnNotify.
        /// </summary>
        private void CommandAddNotify(string command, byte[] data)
        {
            var position = 0;
            var chars = FindCharacteristics(data, ref position);
            if (chars != null)
            {
                chars.OnCharacteristicChanged += OnNotify;
            }
        }

        /// <summary>
        /// The value follows the three UUIDs with no length prefix, so the receiver takes the rest
        /// of the message as the value.
        /// </summary>
        private void OnNotify(IBLECharacteristics c)
        {
            var ms = new MemoryStream();
            CharacteristicsToUUID(c, ms);
            ms.Write(c.Data, 0, c.Data.Length);
            remote.SendCommand("OnNotify", ms.ToArray());
        }

        private void CommandRemoveNotify(string command, byte[] data)
        {
            var position = 0;

            var chars = FindCharacteristics(data, ref position);
            if (chars != null)
            {
                chars.OnCharacteristicChanged -= OnNotify;
            }
        }

        /// <summary>
        /// The value is every byte after the three UUIDs: if they end at position p, toWrite holds
        /// data.Length − p bytes. An unknown characteristic sends nothing.
        /// </summary>
        private async void CommandWrite(string command, byte[] data)
        {
            var position = 0;
            var chars = FindCharacteristics(data, ref position);
            try
            {
                if (chars != null)
                {
                    var toWrite = new byte[data.Length - position];
                    Array.Copy(data, position, toWrite, 0, toWrite.Length);
                    await chars.Write(toWrite);
                    var ms = new MemoryStream();
                    CharacteristicsToUUID(chars, ms);
                    remote.SendCommand("OnWrite", ms.ToArray());
                }
            }
            catch (BLEDeviceException)
            {
                // Lookup happens outside the try and a null characteristic throws nothing inside
                // it, so chars is non-null here.
                var ms = new MemoryStream();
                CharacteristicsToUUID(chars, ms);
                remote.SendCommand("OnWriteFailed", ms.ToArray());
            }
        }

        /// <summary>
        /// Success sends the three UUIDs and the current Data; a BLEDeviceException sends
        /// OnReadFailed with the same three-UUID header.
        /// </summary>
        private async void CommandRead(string command, byte[] data)
        {
            var position = 0;
            var chars = FindCharacteristics(data, ref position);
            try
            {
                if (chars != null)
                {
                    await chars.Read();
                    var ms = new MemoryStream();
                    CharacteristicsToUUID(chars, ms);
                    ms.Write(chars.Data, 0, chars.Data.Length);
                    remote.SendCommand("OnRead", ms.ToArray());
                }
            }
            catch (BLEDeviceException)
            {
                var ms = new MemoryStream();
                CharacteristicsToUUID(chars, ms);
                remote.SendCommand("OnReadFailed", ms.ToArray());
            }
        }

        /// <summary>
        /// Each scan result goes to FoundScannedDevice.
        /// </summary>
        private void CommandStartScanning(string command, byte[] data)
        {
            var position = 0;
            MarshallingUtility.DeserializeUUIDList(data, ref position);
            manager.StartScanning(FoundScannedDevice, new List<Guid> { GNConstants.LeaService });
        }

        private void CommandStopScanning(string command, byte[] data)
        {
            manager.StopScanning();
        }

        /// <summary>
        /// Reply: an int32 count, then each serialized device. Devices already cached are still
        /// listed but are not subscribed again, so their handlers are not doubled.
        /// </summary>
        private async void CommandRetrieveDevices(string command, byte[] data)
        {

            var ms = new MemoryStream();
            var position = 0;
            var devicesToRetrieve = MarshallingUtility.DeserializeUUIDList(data, ref position);
            var devicesFound = await manager.RetrieveDevices(devicesToRetrieve);
            var buffer = BitConverter.GetBytes(devicesFound.Count);
            ms.Write(buffer, 0, buffer.Length);

            foreach (var dev in devicesFound)
            {
                if (!devices.ContainsKey(dev.UUID))
                {
                    devices.Add(dev.UUID, dev);
                    dev.OnDeviceStateChanged += Device_OnDeviceStateChanged;
                    dev.OnDeviceBondStateChanged += FoundDevice_OnDeviceBondStateChanged;
                    dev.OnDeviceNameChanged += Device_OnDeviceNameChanged;
                }
                buffer = MarshallingUtility.SerializeDevice(dev);
                ms.Write(buffer, 0, buffer.Length);
            }

            remote.SendCommand("OnRetrieveDevices",
                ms.ToArray());
        }

        private async void CommandHost(string command, byte[] data)
        {
            var hostInfo = await manager.GetHostInformation();
            remote.SendCommand("OnHostInfo",
                MarshallingUtility.SerializeHostInformation(hostInfo));
        }

        /// <summary>
        /// No reply is sent here; the remote learns the result through the OnStateChanged
        /// forwarding attached to the device, and a BLEDeviceException is swallowed.
        /// </summary>
        private async void CommandConnect(string command, byte[] data)
        {
            var position = 0;

            Guid uuid = MarshallingUtility.DeserializeUUID(data, ref position);
            try
            {
                await GetDevice(uuid).Connect();
            }
            catch (BLEDeviceException)
            {
            }

        }

        /// <summary>
        /// An unknown UUID creates and caches a device with the same three forwarders that scanning
        /// and retrieval attach, so commands can target a device that was never scanned.
        /// </summary>
        private IBLEDevice GetDevice(Guid uuid)
        {
            IBLEDevice dev;
            if (!devices.TryGetValue(uuid, out dev))
            {
                dev = manager.CreateDevice(uuid);
                dev.OnDeviceStateChanged += Device_OnDeviceStateChanged;
                dev.OnDeviceBondStateChanged += FoundDevice_OnDeviceBondStateChanged;
                dev.OnDeviceNameChanged += Device_OnDeviceNameChanged;

                devices.Add(uuid, dev);
            }
            return dev;
        }

        /// <summary>
        /// Goes through GetDevice, so a disconnect for an unknown UUID first creates and caches
        /// that device.
        /// </summary>
        private async void CommandDisconnect(string command, byte[] data)
        {
            var position = 0;
            Guid uuid = MarshallingUtility.DeserializeUUID(data, ref position);
            await GetDevice(uuid).Disconnect();
        }

        private async void CommandBond(string command, byte[] data)
        {
            var position = 0;
            Guid uuid = MarshallingUtility.DeserializeUUID(data, ref position);
            await GetDevice(uuid).CreateBond();
        }

        /// <summary>
        /// Payload: device UUID, then the requested MTU as an int32. A new MTU is requested only
        /// when the value differs from the current one. With current 100 and request 100, the reply
        /// is 100; otherwise the reply carries the value RequestMTU returns.
        /// </summary>
        private async void CommandMTU(string command, byte[] data)
        {
            var position = 0;
            Guid uuid = MarshallingUtility.DeserializeUUID(data, ref position);
            var dev = GetDevice(uuid);
            int mtu = BitConverter.ToInt32(data, position);
            if (mtu != dev.MTU)
            {
                mtu = (int)await dev.RequestMTU((uint)mtu);
            }

            var ms = new MemoryStream();
            var buffer = MarshallingUtility.SerializeUUID(uuid);
            ms.Write(buffer, 0, buffer.Length);
            buffer = BitConverter.GetBytes(mtu);
            ms.Write(buffer, 0, buffer.Length);
            remote.SendCommand("OnMTU", ms.ToArray());

        }

        private void OnManagerStateChanged(ManagerState state)
        {
        }

        /// <summary>
        /// Writes the same device, service, characteristic order that FindCharacteristics reads, so
        /// a reply carries the key its request used.
        /// </summary>
        internal void CharacteristicsToUUID(IBLECharacteristics characteristics, MemoryStream ms)
        {
            var buffer = MarshallingUtility.SerializeUUID(characteristics.Service.Device.UUID);
            ms.Write(buffer, 0, buffer.Length);

            buffer = MarshallingUtility.SerializeUUID(characteristics.Service.UUID);
            ms.Write(buffer, 0, buffer.Length);

            buffer = MarshallingUtility.SerializeUUID(characteristics.UUID);
            ms.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Async handlers return to this point at their first await, so dispatch does not wait for
        /// a command to finish.
        /// </summary>
        private void OnData(string command, byte[] data)
        {
            CommandHandle c;
            if (handles.TryGetValue(command, out c))
            {
                c(command, data);
            }
        }

        /// <summary>
        /// Every advertisement is forwarded, but forwarders are attached only the first time a UUID
        /// is seen.
        /// </summary>
        private void FoundScannedDevice(IBLEDevice foundDevice, BLEAdvertisementPackage advertisementData, int rssi)
        {
            if (!devices.ContainsKey(foundDevice.UUID))
            {
                devices.Add(foundDevice.UUID, foundDevice);
                foundDevice.OnDeviceStateChanged += Device_OnDeviceStateChanged;
                foundDevice.OnDeviceBondStateChanged += FoundDevice_OnDeviceBondStateChanged;
                foundDevice.OnDeviceNameChanged += Device_OnDeviceNameChanged;
            }

            remote.SendCommand("OnDeviceFound",
                MarshallingUtility.SerializeFoundDevice(foundDevice, advertisementData, rssi));
        }

        private void FoundDevice_OnDeviceNameChanged(IBLEDevice device)
        {

        }

        /// <summary>
        /// The bond state is sent as its enum name after the device UUID.
        /// </summary>
        private void FoundDevice_OnDeviceBondStateChanged(IBLEDevice device)
        {
            var ms = new MemoryStream();
            var buffer = MarshallingUtility.SerializeUUID(device.UUID);
            ms.Write(buffer, 0, buffer.Length);

            buffer = MarshallingUtility.SerializeString(device.BondedState.ToString());
            ms.Write(buffer, 0, buffer.Length);

            remote.SendCommand("OnBondStateChanged",
                ms.ToArray());
        }

        /// <summary>
        /// The connection state is sent as its enum name after the device UUID.
        /// </summary>
        private void Device_OnDeviceStateChanged(IBLEDevice device)
        {
            var ms = new MemoryStream();
            var buffer = MarshallingUtility.SerializeUUID(device.UUID);
            ms.Write(buffer, 0, buffer.Length);

            buffer = MarshallingUtility.SerializeString(device.State.ToString());
            ms.Write(buffer, 0, buffer.Length);

            remote.SendCommand("OnStateChanged",
                ms.ToArray());
        }

        private void Device_OnDeviceNameChanged(IBLEDevice device)
        {
            var ms = new MemoryStream();
            var buffer = MarshallingUtility.SerializeUUID(device.UUID);
            ms.Write(buffer, 0, buffer.Length);

            buffer = MarshallingUtility.SerializeString(device.Name);
            ms.Write(buffer, 0, buffer.Length);

            remote.SendCommand("OnName",
                ms.ToArray());
        }

        /// <summary>
        /// Forwards the adapter state as its enum name, with no device UUID.
        /// </summary>
        private void OnStateChange(BLEState state)
        {
            remote.SendCommand("OnHostStateChanged",
                MarshallingUtility.SerializeString(state.ToString()));
        }

    }

    /// <summary>
    /// Mutable static timeouts, each starting at 150000, which any code can change at runtime.
    /// </summary>
    public static class RemoteSettings
    {
        public static int READ_TIMEOUT = 150000;
        public static int WRITE_TIMEOUT = 150000;
        public static int DISCOVER_TIMEOUT = 150000;
        public static int DISCONNECT_TIMEOUT = 150000;
        public static int CREATE_BOND_TIMEOUT = 150000;
    }
}

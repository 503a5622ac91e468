// Stand-in for the vendor's Java SDK, package com.norlebex.mobilesdk.chiavenna.internal: the
// implementation behind SdkApi and RemoteControl, on the Android stand-in's Bluetooth. Discovery
// scans for advertisements carrying manufacturer data (with the whitelist, Norlebex's company id
// only); pairing bonds with the device and keeps it as a paired device (in a file of the app's data
// folder, so the app finds it after a restart); the remote control holds a
// GATT link per side (a lost link connected again once the aid is back) and reads and writes the
// hearing aid's characteristics. Callbacks reach the app on the handler it gave the SDK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Com.Norlebex.Mobilesdk.Chiavenna.Internal
{
    public class SdkApiImpl : SdkApi
    {
        const ushort NorlebexCompanyId = 642;
        const int PairingTimeoutMillis = 10000;
        const int PollMillis = 20;

        public static SdkApiImpl instance;

        readonly Context context;
        readonly Handler handler;
        readonly bool useWhiteList;
        readonly List<SdkApi.PairedDeviceInfo> paired = new List<SdkApi.PairedDeviceInfo>();
        readonly Dictionary<string, DiscoveryResultImpl> discovered = new Dictionary<string, DiscoveryResultImpl>();
        Scanner scanner;
        int pairingsRunning;
        bool abortRequested;

        SdkApiImpl(Context context, Handler handler, bool useWhiteList)
        {
            this.context = context;
            this.handler = handler;
            this.useWhiteList = useWhiteList;
            if (File.Exists(PairedFile))
                paired.AddRange(File.ReadAllLines(PairedFile).Select(line => (SdkApi.PairedDeviceInfo)new PairedDeviceInfoImpl(DiscoveryResultImpl.Parse(line))));
        }

        /// <summary>The paired devices, one a line, in the app's data folder.</summary>
        static string PairedFile => Path.Combine(HostEnvironment.DataDirectory, "norlebex_paired_devices");

        /// <summary>Called with the paired devices locked.</summary>
        void SavePaired()
        {
            Directory.CreateDirectory(HostEnvironment.DataDirectory);
            File.WriteAllLines(PairedFile, paired.Cast<PairedDeviceInfoImpl>().Select(p => p.Device.ToString()));
        }

        public static SdkApiImpl get(Context context, Handler handler, Java.Lang.Boolean useWhiteList)
        {
            lock (typeof(SdkApiImpl))
                return instance ?? (instance = new SdkApiImpl(context, handler, useWhiteList?.BooleanValue() ?? false));
        }

        internal Context Context => context;
        internal Handler Handler => handler;

        public bool isDiscoveryRunning() => scanner != null;

        public bool isPairingInProcess() => pairingsRunning > 0;

        public System.Collections.IList getPairedDevices()
        {
            lock (paired)
                return paired.ToList();
        }

        public void startDiscovery(SdkApi.DiscoveryCallback callback)
        {
            var le = BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner ?? throw new Java.Lang.IllegalStateException("Bluetooth is off");
            lock (discovered)
                discovered.Clear();
            scanner = new Scanner(this, callback);
            le.StartScan(scanner);
        }

        public void stopDiscovery()
        {
            if (scanner != null)
                BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner?.StopScan(scanner);
            scanner = null;
        }

        /// <summary>Reported once per device; a device without the manufacturer data is no hearing aid.</summary>
        void Seen(ScanResult result, SdkApi.DiscoveryCallback callback)
        {
            var found = DiscoveryResultImpl.Parse(result.Device, result.ScanRecord.GetBytes(), useWhiteList ? NorlebexCompanyId : (ushort?)null);
            if (found == null)
                return;
            lock (discovered)
            {
                if (discovered.ContainsKey(found.Address))
                    return;
                discovered[found.Address] = found;
            }
            handler.Post(() => callback.onDeviceDiscovered(found));
        }

        /// <summary>Two ears of one fitting: the same binaural network, one left and one right.</summary>
        public bool isBinauralSystem(SdkApi.DiscoveryResult resultA, SdkApi.DiscoveryResult resultB)
        {
            var a = (DiscoveryResultImpl)resultA;
            var b = (DiscoveryResultImpl)resultB;
            return a.hasContra() && a.NetworkId == b.NetworkId && a.getSide() != b.getSide();
        }

        /// <summary>Bonds with the device; once bonded it is the paired device of its side.</summary>
        public void startPairing(SdkApi.DiscoveryResult result, SdkApi.PairingCallback callback)
        {
            var found = (DiscoveryResultImpl)result;
            var device = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(found.Address);
            pairingsRunning++;
            abortRequested = false;
            if (device.BondState != Bond.Bonded && !device.CreateBond())
            {
                handler.Post(() => EndPairing(() => callback.onPairingFailed(PairingFailedReason.ConnectionFailed)));
                return;
            }
            long deadline = System.Environment.TickCount64 + PairingTimeoutMillis;
            Action poll = null;
            poll = () =>
            {
                if (abortRequested)
                    EndPairing(callback.onPairingAborted);
                else if (device.BondState == Bond.Bonded)
                {
                    var info = new PairedDeviceInfoImpl(found);
                    lock (paired)
                    {
                        paired.RemoveAll(p => p.getSide() == info.getSide());
                        paired.Add(info);
                        SavePaired();
                    }
                    EndPairing(() => callback.onPairingSuccess(info));
                }
                else if (device.BondState == Bond.None)
                    EndPairing(() => callback.onPairingFailed(PairingFailedReason.RemoteNotPairable));
                else if (System.Environment.TickCount64 > deadline)
                    EndPairing(() => callback.onPairingFailed(PairingFailedReason.OperationTimeout));
                else
                    handler.PostDelayed(poll, PollMillis);
            };
            handler.PostDelayed(poll, PollMillis);
        }

        void EndPairing(Action report)
        {
            pairingsRunning--;
            report();
        }

        public void abortPairing() => abortRequested = true;

        /// <summary>Forgets the paired devices and their bonds (through the hidden removeBond).</summary>
        public void removeAllPairings()
        {
            List<SdkApi.PairedDeviceInfo> removed;
            lock (paired)
            {
                removed = paired.ToList();
                paired.Clear();
                SavePaired();
            }
            foreach (PairedDeviceInfoImpl info in removed)
            {
                var device = BluetoothAdapter.DefaultAdapter?.GetRemoteDevice(info.Address);
                if (device?.BondState == Bond.Bonded)
                    device.Class.GetMethod("removeBond").Invoke(device);
            }
        }

        public RemoteControl createRemoteControl(RemoteControl.Listener listener, SdkApi.PairedDeviceInfo leftDevice, SdkApi.PairedDeviceInfo rightDevice)
            => new RemoteControlImpl(this, listener, (PairedDeviceInfoImpl)leftDevice, (PairedDeviceInfoImpl)rightDevice);

        sealed class Scanner : ScanCallback
        {
            readonly SdkApiImpl api;
            readonly SdkApi.DiscoveryCallback callback;

            public Scanner(SdkApiImpl api, SdkApi.DiscoveryCallback callback)
            {
                this.api = api;
                this.callback = callback;
            }

            public override void OnScanResult(ScanCallbackType callbackType, ScanResult result) => api.Seen(result, callback);
        }
    }

    /// <summary>
    /// A hearing aid as its advertisement tells it: the manufacturer data holds the platform, the
    /// serial number, the side, brand and private label, the product and the binaural network.
    /// </summary>
    public class DiscoveryResultImpl : SdkApi.DiscoveryResult
    {
        internal string Address { get; private set; }
        internal string Name { get; private set; }
        internal string Serial { get; private set; }
        internal HDSide Side { get; private set; }
        internal int Brand { get; private set; }
        internal uint ProductId { get; private set; }
        internal uint NetworkId { get; private set; }

        internal static DiscoveryResultImpl Parse(BluetoothDevice device, byte[] record, ushort? companyId)
        {
            string name = device.Name;
            byte[] data = null;
            for (int i = 0; i + 1 < record.Length && record[i] > 0; i += record[i] + 1)
            {
                var field = record.Skip(i + 2).Take(record[i] - 1).ToArray();
                if (record[i + 1] == 0x09)
                    name = System.Text.Encoding.UTF8.GetString(field);
                else if (record[i + 1] == 0xFF && field.Length >= 27)
                    data = field;
            }
            if (data == null || companyId != null && BitConverter.ToUInt16(data, 0) != companyId)
                return null;
            return new DiscoveryResultImpl
            {
                Address = device.Address,
                Name = name,
                Serial = string.Concat(data.Skip(3).Take(5).Select(b => b.ToString("X2"))),
                Side = (data[8] & 1) != 0 ? HDSide.Left : HDSide.Right,
                Brand = (data[8] >> 1) & 7,
                ProductId = BitConverter.ToUInt32(data, 15),
                NetworkId = BitConverter.ToUInt32(data, 19),
            };
        }

        /// <summary>One line of the paired devices' file: the fields tab-separated.</summary>
        public override string ToString() => string.Join("\t", Address, Serial, Side, Brand, ProductId, NetworkId, Name);

        internal static DiscoveryResultImpl Parse(string line)
        {
            var fields = line.Split('\t', 7);
            return new DiscoveryResultImpl { Address = fields[0], Serial = fields[1], Side = fields[2] == HDSide.Left.ToString() ? HDSide.Left : HDSide.Right, Brand = int.Parse(fields[3]), ProductId = uint.Parse(fields[4]), NetworkId = uint.Parse(fields[5]), Name = fields[6] };
        }

        public string getSerialNumber() => Serial;
        public HDSide getSide() => Side;
        public string getBluetoothName() => Name;
        /// <summary>Fitted in a binaural network: a contralateral aid belongs to it.</summary>
        public bool hasContra() => NetworkId != 0;
    }

    public class PairedDeviceInfoImpl : SdkApi.PairedDeviceInfo
    {
        readonly DiscoveryResultImpl device;

        internal PairedDeviceInfoImpl(DiscoveryResultImpl device) { this.device = device; }

        internal string Address => device.Address;
        internal DiscoveryResultImpl Device => device;

        public string getSerialNumber() => device.Serial;
        public HDSide getSide() => device.Side;
        public string getBluetoothName() => device.Name;
        public string getProductId() => device.ProductId.ToString();
        public int getPrivateLabel() => device.Brand;
        public string getDeviceLabel() => device.Name;
    }

    public class ProgramImpl : RemoteControl.Program
    {
        readonly int index, type;

        internal ProgramImpl(int index, int type)
        {
            this.index = index;
            this.type = type;
        }

        public int getIndex() => index;
        public int getProgramType() => type;
        public bool hasAmbientBalance() => false;
    }

    public class DataLoggingImpl : RemoteControl.DataLogging
    {
        readonly byte[] log;

        internal DataLoggingImpl(byte[] log) { this.log = log; }

        public bool isEnabled() => log != null;
        public int getSecondsOfOperationSinceLastLoggingReset() => log == null ? 0 : BitConverter.ToInt32(log, 0);
        public Java.Util.Date getLastLoggingResetTime() => log == null ? null : new Java.Util.Date(BitConverter.ToInt64(log, 4));
    }

    /// <summary>The remote control of a paired system: one GATT link per paired side.</summary>
    public class RemoteControlImpl : RemoteControl
    {
        const int VolumeMin = 0;
        const int VolumeMax = 8;

        readonly Link left, right;

        internal RemoteControlImpl(SdkApiImpl api, RemoteControl.Listener listener, PairedDeviceInfoImpl leftDevice, PairedDeviceInfoImpl rightDevice)
        {
            left = leftDevice == null ? null : new Link(api, listener, HDSide.Left, leftDevice.Address);
            right = rightDevice == null ? null : new Link(api, listener, HDSide.Right, rightDevice.Address);
        }

        Link On(HDSide side) => (side == HDSide.Left ? left : right) ?? throw new Java.Lang.IllegalArgumentException("No paired device on side " + side);

        IEnumerable<Link> Connected => new[] { left, right }.Where(l => l?.State == HdConnectionState.CONNECTED);

        public HdConnectionState getConnectionState(HDSide side) => (side == HDSide.Left ? left : right)?.State ?? HdConnectionState.DISCONNECTED;
        public void connect(HDSide side) => On(side).Connect();
        public void disconnect(HDSide side) => On(side).Disconnect();

        public void dispose()
        {
            left?.Close();
            right?.Close();
        }

        public int getVolumeMin() => VolumeMin;
        public int getVolumeMax() => VolumeMax;
        public int getVolume(HDSide side) => On(side).Value(SimulatedHearingAid.MicAttenuation);
        public void setVolumeOnSide(HDSide side, int volume) => On(side).Write(SimulatedHearingAid.MicAttenuation, Math.Clamp(volume, VolumeMin, VolumeMax));
        public bool getMicAttenuation(HDSide side) => On(side).Muted;
        public void setMicAttenuationOnSide(HDSide side, bool attenuated) => On(side).Muted = attenuated;
        public int getChargePercent(HDSide side) => On(side).Value(SimulatedHearingAid.BatteryLevel);
        public bool getIsCharging(HDSide side) => false;
        public bool isRechargeable(HDSide side) => false;

        /// <summary>The fitted programs as the (first connected) aid lists them: program types in toggle order.</summary>
        public System.Collections.IList getProgramsOnToggle()
            => (Connected.FirstOrDefault()?.Bytes(SimulatedHearingAid.AvailablePrograms) ?? new byte[0])
                .Select((type, index) => (object)new ProgramImpl(index, type)).ToList();

        public RemoteControl.Program getActiveProgram()
        {
            int index = Connected.FirstOrDefault()?.Value(SimulatedHearingAid.CurrentActiveProgram) ?? 0;
            return getProgramsOnToggle().Cast<ProgramImpl>().FirstOrDefault(p => p.getIndex() == index);
        }

        /// <summary>Both ears switch together.</summary>
        public void activateProgram(RemoteControl.Program program)
        {
            foreach (var link in Connected)
                link.Write(SimulatedHearingAid.CurrentActiveProgram, program.getIndex());
        }

        public RemoteControlReadoutResult readDataLogging(HDSide side, RemoteControl.DataLoggingCallback callback)
        {
            var link = On(side);
            if (link.State != HdConnectionState.CONNECTED)
                return RemoteControlReadoutResult.Error;
            link.Read(SimulatedHearingAid.DataLog, log => callback.onDataLoggingRead(side, new DataLoggingImpl(log)));
            return RemoteControlReadoutResult.Success;
        }
    }

    /// <summary>
    /// The GATT link to one aid. Connecting discovers the services and reads the values the
    /// remote control shows; requests go one at a time; callbacks are posted on the SDK's handler.
    /// </summary>
    sealed class Link : BluetoothGattCallback
    {
        static readonly Guid[] ReadOnConnect = { SimulatedHearingAid.BatteryLevel, SimulatedHearingAid.CurrentActiveProgram, SimulatedHearingAid.MicAttenuation, SimulatedHearingAid.AvailablePrograms };

        readonly SdkApiImpl api;
        readonly RemoteControl.Listener listener;
        readonly HDSide side;
        readonly string address;
        readonly Dictionary<Guid, byte[]> values = new Dictionary<Guid, byte[]>();
        readonly Queue<(Guid uuid, byte[] write, Action<byte[]> done)> requests = new Queue<(Guid, byte[], Action<byte[]>)>();
        BluetoothGatt gatt;
        bool requestRunning, closing;

        public Link(SdkApiImpl api, RemoteControl.Listener listener, HDSide side, string address)
        {
            this.api = api;
            this.listener = listener;
            this.side = side;
            this.address = address;
        }

        public HdConnectionState State { get; private set; } = HdConnectionState.DISCONNECTED;
        public bool Muted { get; set; }

        public void Connect()
        {
            if (State != HdConnectionState.DISCONNECTED)
                return;
            State = HdConnectionState.CONNECTING;
            closing = false;
            gatt?.Close();
            gatt = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(address).ConnectGatt(api.Context, false, this);
        }

        public void Disconnect()
        {
            closing = true;
            gatt?.Disconnect();
        }

        public void Close()
        {
            gatt?.Close();
            gatt = null;
            State = HdConnectionState.DISCONNECTED;
        }

        public byte[] Bytes(Guid uuid)
        {
            lock (values)
                return values.TryGetValue(uuid, out var value) ? value : null;
        }

        public int Value(Guid uuid) => Bytes(uuid) is byte[] v && v.Length > 0 ? v[0] : 0;

        public void Write(Guid uuid, int value)
        {
            var bytes = new[] { (byte)value };
            lock (values)
                values[uuid] = bytes;
            Enqueue(uuid, bytes, null);
        }

        public void Read(Guid uuid, Action<byte[]> done) => Enqueue(uuid, null, done);

        void Enqueue(Guid uuid, byte[] write, Action<byte[]> done)
        {
            lock (requests)
                requests.Enqueue((uuid, write, done));
            Next(false);
        }

        /// <summary>Starts the next request unless one runs; a characteristic the aid lacks reads as null.</summary>
        void Next(bool finished)
        {
            while (true)
            {
                (Guid uuid, byte[] write, Action<byte[]> done) request;
                lock (requests)
                {
                    if (finished)
                        requestRunning = false;
                    finished = false;
                    if (requestRunning || requests.Count == 0 || gatt == null)
                        return;
                    request = requests.Peek();
                    requestRunning = true;
                }
                var characteristic = gatt.Services.SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Uuid.ToString() == request.uuid.ToString());
                bool sent = characteristic != null && (request.write == null ? gatt.ReadCharacteristic(characteristic)
                    : characteristic.SetValue(request.write) && gatt.WriteCharacteristic(characteristic));
                if (sent)
                    return;
                lock (requests)
                    requests.Dequeue();
                if (request.done != null)
                    api.Handler.Post(() => request.done(null));
                finished = true;
            }
        }

        void Finish(byte[] value)
        {
            (Guid uuid, byte[] write, Action<byte[]> done) request;
            lock (requests)
                request = requests.Dequeue();
            if (value != null && request.write == null)
                lock (values)
                    values[request.uuid] = value;
            if (request.done != null)
                api.Handler.Post(() => request.done(value));
            Next(true);
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            if (newState == ProfileState.Connected)
            {
                gatt.DiscoverServices();
                return;
            }
            var was = State;
            State = HdConnectionState.DISCONNECTED;
            lock (requests)
            {
                requests.Clear();
                requestRunning = false;
            }
            if (was == HdConnectionState.CONNECTING)
                api.Handler.Post(() => listener.onConnectCompleted(side, ConnectionFailureReason.Failed));
            else if (was == HdConnectionState.CONNECTED)
            {
                var reason = closing ? DisconnectReason.LocalTerminated : DisconnectReason.RemoteTerminated;
                api.Handler.Post(() => listener.onConnectionClosed(side, reason));
                // A lost link is taken up again by an automatic connection, once the aid is back.
                if (!closing)
                {
                    gatt.Close();
                    this.gatt = gatt.Device.ConnectGatt(api.Context, true, this);
                }
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            if (status != GattStatus.Success)
            {
                gatt.Disconnect();
                return;
            }
            foreach (var uuid in ReadOnConnect)
                Enqueue(uuid, null, null);
            Enqueue(Guid.Empty, null, _ =>
            {
                State = HdConnectionState.CONNECTED;
                listener.onConnectCompleted(side, ConnectionFailureReason.NoFailure);
            });
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            => Finish(status == GattStatus.Success ? characteristic.GetValue() : null);

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            Finish(null);
            if (status == GattStatus.Success)
                api.Handler.Post(listener.onHearingSystemStateChanged);
        }
    }
}

// Stand-in for the GATT client of Android.Bluetooth (Mono.Android): BluetoothGatt talks to a
// simulated peripheral; each request is answered through BluetoothGattCallback on a binder thread,
// in order per connection. Like Android, one characteristic or descriptor request may be
// outstanding at a time (a second returns false).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Runtime;

namespace Android.Bluetooth
{
    public enum GattStatus
    {
        Success = 0,
        ReadNotPermitted = 2,
        WriteNotPermitted = 3,
        InsufficientAuthentication = 5,
        RequestNotSupported = 6,
        InvalidOffset = 7,
        InvalidAttributeLength = 13,
        InsufficientEncryption = 15,
        ConnectionCongested = 143,
        Failure = 257,
    }

    [Flags]
    public enum GattProperty
    {
        Broadcast = 1,
        Read = 2,
        WriteNoResponse = 4,
        Write = 8,
        Notify = 16,
        Indicate = 32,
        SignedWrite = 64,
        ExtendedProps = 128,
    }

    public enum GattWriteType
    {
        NoResponse = 1,
        Default = 2,
        Signed = 4,
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        protected BluetoothGattCallback() { }
        protected BluetoothGattCallback(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual void OnConnectionStateChange(BluetoothGatt gatt, [GeneratedEnum] GattStatus status, [GeneratedEnum] ProfileState newState) { }
        public virtual void OnServicesDiscovered(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, [GeneratedEnum] GattStatus status) { }
        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }
        public virtual void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, [GeneratedEnum] GattStatus status) { }
        public virtual void OnMtuChanged(BluetoothGatt gatt, int mtu, [GeneratedEnum] GattStatus status) { }
        public virtual void OnReadRemoteRssi(BluetoothGatt gatt, int rssi, [GeneratedEnum] GattStatus status) { }
        public virtual void OnReliableWriteCompleted(BluetoothGatt gatt, [GeneratedEnum] GattStatus status) { }
    }

    public sealed class BluetoothGatt : Java.Lang.Object
    {
        // The open clients of the phone.
        static readonly List<BluetoothGatt> clients = new List<BluetoothGatt>();

        readonly BluetoothGattCallback callback;
        readonly bool autoConnect;
        readonly List<BluetoothGattService> services = new List<BluetoothGattService>();
        readonly HashSet<Guid> notifying = new HashSet<Guid>();
        readonly object gate = new object();
        Task binder = Task.CompletedTask;
        ProfileState state = ProfileState.Disconnected;
        bool waiting, busy, closed;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback, bool autoConnect)
        {
            Device = device;
            this.callback = callback;
            this.autoConnect = autoConnect;
            lock (clients)
                clients.Add(this);
        }

        public BluetoothDevice Device { get; }

        public IList<BluetoothGattService> Services { get { lock (gate) return services.ToList(); } }

        SimulatedPeripheral Peripheral => Device.Peripheral;

        bool Reachable => SimulatedBluetooth.AdapterState == Android.Bluetooth.State.On && Peripheral != null && Peripheral.InRange;

        /// <summary>Runs a callback on this connection's binder thread, after the earlier ones.</summary>
        void Answer(Action<BluetoothGattCallback> call, int delayMillis = 0)
        {
            lock (gate)
            {
                binder = binder.ContinueWith(async _ =>
                {
                    if (delayMillis > 0)
                        await Task.Delay(delayMillis);
                    if (closed)
                        return;
                    try { call(callback); }
                    catch (Exception e) { Console.Error.WriteLine("Exception in GATT callback: " + e); }
                }, TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// Connects when the peripheral can be reached; otherwise a direct connection fails with 133
        /// and an automatic one waits for the peripheral to come in range.
        /// </summary>
        public bool Connect()
        {
            lock (gate)
            {
                if (closed)
                    return false;
                if (state == ProfileState.Connected)
                    return true;
                var peripheral = Peripheral;
                int? failure = peripheral?.NextConnectStatus;
                if (peripheral != null)
                    peripheral.NextConnectStatus = null;
                if (failure == null && !Reachable)
                {
                    if (autoConnect)
                    {
                        waiting = true;
                        return true;
                    }
                    // In this stub, a direct connection to a peripheral that cannot be reached
                    // fails after the 50 ms answer delay, while Android's attempt typically runs
                    // for about 30 seconds before it reports 133.
                    failure = 133;
                }
                waiting = false;
                state = failure == null ? ProfileState.Connected : ProfileState.Disconnected;
                var status = (GattStatus)(failure ?? 0);
                var newState = state;
                Answer(c => c.OnConnectionStateChange(this, status, newState), 50);
                return true;
            }
        }

        public void Disconnect()
        {
            lock (gate)
            {
                waiting = false;
                if (closed || state == ProfileState.Disconnected)
                    return;
                Drop(GattStatus.Success);
            }
        }

        void Drop(GattStatus status)
        {
            state = ProfileState.Disconnected;
            busy = false;
            Answer(c => c.OnConnectionStateChange(this, status, ProfileState.Disconnected));
        }

        public void Close()
        {
            lock (gate)
            {
                closed = true;
                state = ProfileState.Disconnected;
            }
            lock (clients)
                clients.Remove(this);
        }

        // Hidden framework method, called by reflection: forgets the discovered services.
        internal bool Refresh()
        {
            lock (gate)
                services.Clear();
            return true;
        }

        /// <summary>Sends a request; the peripheral answers with its next status or the given one.</summary>
        bool Request(Action<BluetoothGattCallback, GattStatus, SimulatedPeripheral> answer, GattStatus status = GattStatus.Success, bool exclusive = false)
        {
            lock (gate)
            {
                if (closed || state != ProfileState.Connected || (exclusive && busy))
                    return false;
                busy |= exclusive;
                // The peripheral the request reached answers it, also when a host's reset has taken
                // it off the radio before the answer runs.
                var peripheral = Peripheral;
                status = peripheral.TakeRequestStatus(status);
                Answer(c =>
                {
                    if (exclusive)
                        lock (gate) busy = false;
                    answer(c, status, peripheral);
                });
                return true;
            }
        }

        public bool DiscoverServices() => Request((c, status, peripheral) =>
        {
            if (status == GattStatus.Success)
            {
                var found = peripheral.Services.Select(s => new BluetoothGattService(s)).ToList();
                lock (gate)
                {
                    services.Clear();
                    services.AddRange(found);
                }
            }
            c.OnServicesDiscovered(this, status);
        });

        public BluetoothGattService GetService(Java.Util.UUID uuid) => Services.FirstOrDefault(s => s.Uuid.Equals(uuid));

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var remote = characteristic.Remote;
            // In this stub, a characteristic without the Read property still takes the request and
            // is answered with ReadNotPermitted, while Android's ReadCharacteristic returns false
            // at once and sends no callback.
            var status = (remote.Properties & GattProperty.Read) != 0 ? GattStatus.Success : GattStatus.ReadNotPermitted;
            return Request((c, s, _) =>
            {
                if (s == GattStatus.Success)
                    characteristic.SetValue((byte[])remote.Value.Clone());
                c.OnCharacteristicRead(this, characteristic, s);
            }, status, true);
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            var remote = characteristic.Remote;
            var value = (byte[])characteristic.GetValue()?.Clone() ?? new byte[0];
            // In this stub, a characteristic with neither write property is still accepted and
            // answered with WriteNotPermitted, while Android's WriteCharacteristic returns false
            // at once without a callback.
            var status = (remote.Properties & (GattProperty.Write | GattProperty.WriteNoResponse)) != 0 ? GattStatus.Success : GattStatus.WriteNotPermitted;
            return Request((c, s, peripheral) =>
            {
                if (s == GattStatus.Success)
                {
                    remote.Value = value;
                    peripheral.RaiseWritten(remote, value);
                }
                c.OnCharacteristicWrite(this, characteristic, s);
            }, status, true);
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            var remote = descriptor.Characteristic.Remote;
            var value = (byte[])descriptor.GetValue()?.Clone() ?? new byte[0];
            return Request((c, s, _) =>
            {
                if (s == GattStatus.Success)
                    remote.Descriptors[descriptor.Uuid.Guid] = value;
                c.OnDescriptorWrite(this, descriptor, s);
            }, GattStatus.Success, true);
        }

        /// <summary>Local routing only: the peripheral sends once its configuration descriptor says so.</summary>
        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable)
        {
            lock (gate)
            {
                if (closed || state != ProfileState.Connected)
                    return false;
                if (enable)
                    notifying.Add(characteristic.Uuid.Guid);
                else
                    notifying.Remove(characteristic.Uuid.Guid);
                return true;
            }
        }

        public bool ReadRemoteRssi() => Request((c, s, peripheral) => c.OnReadRemoteRssi(this, peripheral.Rssi, s));

        public bool RequestMtu(int mtu) => Request((c, s, peripheral) => c.OnMtuChanged(this, Math.Min(mtu, peripheral.MaxMtu), s));

        internal ProfileState State { get { lock (gate) return state; } }

        static List<BluetoothGatt> Clients() { lock (clients) return clients.ToList(); }

        internal static ProfileState StateOf(string address)
            => Clients().Where(g => g.Device.Address == address).Select(g => g.State).DefaultIfEmpty(ProfileState.Disconnected).Max();

        internal static IEnumerable<string> KnownAddresses() => Clients().Select(g => g.Device.Address).Distinct();

        /// <summary>The radio went off: every link drops.</summary>
        internal static void DropAll()
        {
            foreach (var g in Clients())
                lock (g.gate)
                    if (g.state != ProfileState.Disconnected)
                        g.Drop(GattStatus.Success);
        }

        /// <summary>A peripheral came in range (waiting auto-connects complete) or left it (links drop).</summary>
        internal static void RangeChanged(SimulatedPeripheral peripheral)
        {
            foreach (var g in Clients().Where(g => g.Device.Address == peripheral.Address))
            {
                lock (g.gate)
                {
                    if (peripheral.InRange && g.waiting)
                        g.Connect();
                    else if (!peripheral.InRange && g.state == ProfileState.Connected)
                    {
                        g.Drop((GattStatus)8);
                        g.waiting = g.autoConnect;
                    }
                }
            }
        }

        /// <summary>A notification from the peripheral reaches the clients routing it.</summary>
        internal static void Notified(SimulatedPeripheral peripheral, SimulatedCharacteristic remote)
        {
            var value = (byte[])remote.Value.Clone();
            foreach (var g in Clients().Where(g => g.Device.Address == peripheral.Address))
            {
                lock (g.gate)
                {
                    if (g.state != ProfileState.Connected || !g.notifying.Contains(remote.Uuid))
                        continue;
                    var local = g.services.SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Remote == remote);
                    if (local != null)
                        g.Answer(c =>
                        {
                            local.SetValue(value);
                            c.OnCharacteristicChanged(g, local);
                        });
                }
            }
        }
    }

    public sealed class BluetoothGattService : Java.Lang.Object
    {
        internal BluetoothGattService(SimulatedService remote)
        {
            Uuid = Java.Util.UUID.FromGuid(remote.Uuid);
            Characteristics = remote.Characteristics.Select(c => new BluetoothGattCharacteristic(this, c)).ToList();
        }

        public Java.Util.UUID Uuid { get; }
        public IList<BluetoothGattCharacteristic> Characteristics { get; }

        public BluetoothGattCharacteristic GetCharacteristic(Java.Util.UUID uuid) => Characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
    }

    /// <summary>The phone's copy of a characteristic: its value is what was last read, notified or set.</summary>
    public sealed class BluetoothGattCharacteristic : Java.Lang.Object
    {
        byte[] value;

        internal BluetoothGattCharacteristic(BluetoothGattService service, SimulatedCharacteristic remote)
        {
            Service = service;
            Remote = remote;
            Uuid = Java.Util.UUID.FromGuid(remote.Uuid);
            Properties = remote.Properties;
            WriteType = (remote.Properties & GattProperty.WriteNoResponse) != 0 ? GattWriteType.NoResponse : GattWriteType.Default;
            Descriptors = remote.Descriptors.Keys.Select(d => new BluetoothGattDescriptor(this, d)).ToList();
        }

        internal SimulatedCharacteristic Remote { get; }

        public BluetoothGattService Service { get; }
        public Java.Util.UUID Uuid { get; }
        public GattProperty Properties { get; }
        public GattWriteType WriteType { get; set; }
        public IList<BluetoothGattDescriptor> Descriptors { get; }

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }

    public sealed class BluetoothGattDescriptor : Java.Lang.Object
    {
        public static IList<byte> EnableNotificationValue { get; } = Array.AsReadOnly(new byte[] { 1, 0 });
        public static IList<byte> EnableIndicationValue { get; } = Array.AsReadOnly(new byte[] { 2, 0 });
        public static IList<byte> DisableNotificationValue { get; } = Array.AsReadOnly(new byte[] { 0, 0 });

        byte[] value;

        internal BluetoothGattDescriptor(BluetoothGattCharacteristic characteristic, Guid uuid)
        {
            Characteristic = characteristic;
            Uuid = Java.Util.UUID.FromGuid(uuid);
        }

        public BluetoothGattCharacteristic Characteristic { get; }
        public Java.Util.UUID Uuid { get; }

        public byte[] GetValue() => value;

        public bool SetValue(byte[] value)
        {
            this.value = value;
            return true;
        }
    }
}

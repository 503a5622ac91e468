// Part of the Android stand-in, not of Android: the radio world the Bluetooth stand-in talks to --
// the phone's adapter state and the peripherals in range, each holding its GATT services in memory.
// The host or a test switches the adapter and adds peripherals (SimulatedHearingAid makes a hearing
// aid); a peripheral answers reads and writes from its values and notifies its subscribers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;

namespace Android.Host
{
    public static class SimulatedBluetooth
    {
        static readonly List<SimulatedPeripheral> peripherals = new List<SimulatedPeripheral>();

        /// <summary>False for a phone without Bluetooth: there is no default adapter.</summary>
        public static bool Supported { get; set; } = true;

        public static State AdapterState { get; private set; } = State.On;

        public static IList<SimulatedPeripheral> Peripherals { get { lock (peripherals) return peripherals.ToList(); } }

        public static SimulatedPeripheral Add(SimulatedPeripheral peripheral)
        {
            lock (peripherals)
                peripherals.Add(peripheral);
            return peripheral;
        }

        internal static SimulatedPeripheral Find(string address)
        {
            lock (peripherals)
                return peripherals.FirstOrDefault(p => string.Equals(p.Address, address, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Turns the radio on or off through the intermediate state, broadcasting each change; going
        /// off drops every link and scan.
        /// </summary>
        public static void SetEnabled(bool on)
        {
            if ((AdapterState == State.On) == on)
                return;
            ChangeState(on ? State.TurningOn : State.TurningOff);
            if (!on)
            {
                BluetoothGatt.DropAll();
                Android.Bluetooth.LE.BluetoothLeScanner.StopAll();
            }
            ChangeState(on ? State.On : State.Off);
        }

        static void ChangeState(State state)
        {
            var previous = AdapterState;
            AdapterState = state;
            Android.App.Application.Context.SendBroadcast(new Intent(BluetoothAdapter.ActionStateChanged)
                .PutExtra(BluetoothAdapter.ExtraState, (int)state)
                .PutExtra(BluetoothAdapter.ExtraPreviousState, (int)previous));
        }

        /// <summary>Back to a radio that is on, with no peripherals and no links.</summary>
        public static void Reset()
        {
            BluetoothGatt.DropAll();
            Android.Bluetooth.LE.BluetoothLeScanner.StopAll();
            lock (peripherals)
                peripherals.Clear();
            Supported = true;
            AdapterState = State.On;
        }
    }

    public sealed class SimulatedCharacteristic
    {
        internal static readonly Guid ClientConfiguration = new Guid("00002902-0000-1000-8000-00805f9b34fb");

        internal SimulatedCharacteristic(SimulatedService service, Guid uuid, GattProperty properties, byte[] value)
        {
            Service = service;
            Uuid = uuid;
            Properties = properties;
            Value = value ?? new byte[0];
            // Notifying characteristics carry the client configuration descriptor, notifications off.
            if ((properties & (GattProperty.Notify | GattProperty.Indicate)) != 0)
                Descriptors[ClientConfiguration] = new byte[] { 0, 0 };
        }

        public SimulatedService Service { get; }
        public Guid Uuid { get; }
        public GattProperty Properties { get; }
        public byte[] Value { get; set; }
        public IDictionary<Guid, byte[]> Descriptors { get; } = new Dictionary<Guid, byte[]>();

        internal bool NotificationsOn => Descriptors.TryGetValue(ClientConfiguration, out var v) && v.Length > 0 && (v[0] & 3) != 0;
    }

    public sealed class SimulatedService
    {
        readonly List<SimulatedCharacteristic> characteristics = new List<SimulatedCharacteristic>();

        internal SimulatedService(Guid uuid) { Uuid = uuid; }

        public Guid Uuid { get; }
        public IList<SimulatedCharacteristic> Characteristics => characteristics;

        public SimulatedService Add(Guid uuid, GattProperty properties, byte[] value = null)
        {
            characteristics.Add(new SimulatedCharacteristic(this, uuid, properties, value));
            return this;
        }
    }

    public class SimulatedPeripheral
    {
        readonly List<SimulatedService> services = new List<SimulatedService>();
        bool inRange = true;

        public SimulatedPeripheral(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }
        public string Name { get; set; }
        public int Rssi { get; set; } = -60;
        public int MaxMtu { get; set; } = 185;

        /// <summary>Advertising data and scan response, as a scan record carries them.</summary>
        public byte[] ScanRecord { get; set; } = new byte[0];

        public Bond BondState { get; set; } = Android.Bluetooth.Bond.None;

        /// <summary>Whether the peripheral accepts a bond the phone starts.</summary>
        public bool AcceptsBond { get; set; } = true;

        /// <summary>Out of range it neither advertises nor connects; coming back completes waiting auto-connects.</summary>
        public bool InRange
        {
            get => inRange;
            set
            {
                inRange = value;
                BluetoothGatt.RangeChanged(this);
            }
        }

        /// <summary>The status the next connection attempt ends with (as 133, the stack's common error).</summary>
        public int? NextConnectStatus { get; set; }

        /// <summary>The status the next GATT request is answered with instead of success.</summary>
        public GattStatus? NextRequestStatus { get; set; }

        /// <summary>A write from the phone reached a characteristic (a protocol answers through Notify).</summary>
        public event Action<SimulatedCharacteristic, byte[]> Written;

        public IList<SimulatedService> Services => services;

        public SimulatedService AddService(Guid uuid)
        {
            var service = new SimulatedService(uuid);
            services.Add(service);
            return service;
        }

        public SimulatedCharacteristic Find(Guid characteristic)
            => services.SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Uuid == characteristic);

        /// <summary>Sets the value; phones that switched its notifications on hear of it.</summary>
        public void Notify(Guid characteristic, byte[] value)
        {
            var c = Find(characteristic);
            c.Value = value;
            if (c.NotificationsOn)
                BluetoothGatt.Notified(this, c);
        }

        internal void RaiseWritten(SimulatedCharacteristic c, byte[] value) => Written?.Invoke(c, value);

        internal GattStatus TakeRequestStatus(GattStatus otherwise)
        {
            var status = NextRequestStatus ?? otherwise;
            NextRequestStatus = null;
            return status;
        }

        /// <summary>Bonding as the peripheral answers it: Bonding, then Bonded or back to None.</summary>
        internal void StartBonding()
        {
            SetBond(Android.Bluetooth.Bond.Bonding);
            Task.Delay(50).ContinueWith(_ => SetBond(AcceptsBond ? Android.Bluetooth.Bond.Bonded : Android.Bluetooth.Bond.None));
        }

        internal void SetBond(Bond state)
        {
            var previous = BondState;
            BondState = state;
            Android.App.Application.Context.SendBroadcast(new Intent(BluetoothDevice.ActionBondStateChanged)
                .PutExtra(BluetoothDevice.ExtraDevice, new BluetoothDevice(Address))
                .PutExtra(BluetoothDevice.ExtraBondState, (int)state)
                .PutExtra(BluetoothDevice.ExtraPreviousBondState, (int)previous));
        }
    }
}

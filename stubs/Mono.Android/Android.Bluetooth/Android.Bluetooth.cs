// Stand-in for Android.Bluetooth (Mono.Android): the adapter, the Bluetooth service and remote
// devices, acting on the simulated radio of Android.Host.SimulatedBluetooth.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.OS;

namespace Android.Bluetooth
{
    public enum State
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13,
    }

    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12,
    }

    public enum ProfileType
    {
        Gatt = 7,
        GattServer = 8,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public enum BluetoothTransports
    {
        Auto = 0,
        Bredr = 1,
        Le = 2,
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionConnectionStateChanged = "android.bluetooth.adapter.action.CONNECTION_STATE_CHANGED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        public const string ExtraPreviousState = "android.bluetooth.adapter.extra.PREVIOUS_STATE";

        static readonly BluetoothAdapter adapter = new BluetoothAdapter();
        readonly Android.Bluetooth.LE.BluetoothLeScanner scanner = new Android.Bluetooth.LE.BluetoothLeScanner();

        BluetoothAdapter() { }

        /// <summary>Null on a phone without Bluetooth.</summary>
        public static BluetoothAdapter DefaultAdapter => Android.Host.SimulatedBluetooth.Supported ? adapter : null;

        public State State => Android.Host.SimulatedBluetooth.AdapterState;

        public bool IsEnabled => State == State.On;

        /// <summary>Null while the radio is off, as on Android.</summary>
        public Android.Bluetooth.LE.BluetoothLeScanner BluetoothLeScanner => IsEnabled ? scanner : null;

        /// <summary>The devices bonded with this phone.</summary>
        public ICollection<BluetoothDevice> BondedDevices
            => Android.Host.SimulatedBluetooth.Peripherals.Where(p => p.BondState == Bond.Bonded).Select(p => new BluetoothDevice(p.Address)).ToList();

        public bool Enable()
        {
            Android.Host.SimulatedBluetooth.SetEnabled(true);
            return true;
        }

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (address == null || !Regex.IsMatch(address, "^[0-9A-F]{2}(:[0-9A-F]{2}){5}$"))
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            return new BluetoothDevice(address);
        }
    }

    public sealed class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;

        /// <summary>
        /// The profile is ignored in this stub, while Android throws IllegalArgumentException for
        /// any profile other than Gatt or GattServer.
        /// </summary>
        public ProfileState GetConnectionState(BluetoothDevice device, ProfileType profile)
            => BluetoothGatt.StateOf(device.Address);

        /// <summary>The devices with a GATT client of this phone, in one of the asked states.</summary>
        public IList<BluetoothDevice> GetDevicesMatchingConnectionStates(ProfileType profile, int[] states)
            => BluetoothGatt.KnownAddresses()
                .Where(a => states.Contains((int)BluetoothGatt.StateOf(a)))
                .Select(a => new BluetoothDevice(a)).ToList();
    }

    /// <summary>A remote device by address; equal devices have equal addresses, as on Android.</summary>
    public sealed class BluetoothDevice : Java.Lang.Object, IParcelable
    {
        public const string ActionBondStateChanged = "android.bluetooth.device.action.BOND_STATE_CHANGED";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";
        public const string ExtraBondState = "android.bluetooth.device.extra.BOND_STATE";
        public const string ExtraPreviousBondState = "android.bluetooth.device.extra.PREVIOUS_BOND_STATE";

        // Hidden framework constant, read by reflection.
        internal const int TRANSPORT_LE = 2;

        internal BluetoothDevice(string address) { Address = address; }

        internal Android.Host.SimulatedPeripheral Peripheral => Android.Host.SimulatedBluetooth.Find(Address);

        public string Address { get; }
        public string Name => Peripheral?.Name;
        public Bond BondState => Peripheral?.BondState ?? Bond.None;

        /// <summary>False at once when the radio is off or a bond exists or is being made.</summary>
        public bool CreateBond()
        {
            var peripheral = Peripheral;
            if (Android.Host.SimulatedBluetooth.AdapterState != State.On || peripheral == null || peripheral.BondState != Bond.None)
                return false;
            peripheral.StartBonding();
            return true;
        }

        // Hidden framework method, called by reflection.
        internal bool RemoveBond()
        {
            var peripheral = Peripheral;
            if (peripheral == null || peripheral.BondState == Bond.None)
                return false;
            peripheral.SetBond(Bond.None);
            return true;
        }

        /// <summary>The service UUIDs the device is known to have.</summary>
        public ParcelUuid[] GetUuids()
            => Peripheral?.Services.Select(s => new ParcelUuid(Java.Util.UUID.FromGuid(s.Uuid))).ToArray();

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
            => ConnectGatt(context, autoConnect, callback, BluetoothTransports.Auto);

        /// <summary>
        /// The transport is ignored in this stub and every link goes to the simulated peripheral,
        /// while Android uses it to choose between an LE link and a classic BR/EDR link.
        /// </summary>
        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback, BluetoothTransports transport)
        {
            var gatt = new BluetoothGatt(this, callback, autoConnect);
            gatt.Connect();
            return gatt;
        }

        public override bool Equals(object obj) => obj is BluetoothDevice d && d.Address == Address;
        public override int GetHashCode() => Address.GetHashCode();
        public override string ToString() => Address;
    }
}

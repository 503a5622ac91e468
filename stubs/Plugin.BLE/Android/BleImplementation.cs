// Stand-in for Plugin.BLE's entry point and its Android implementation: CrossBluetoothLE.Current is
// the phone's Bluetooth LE, its state is the Android adapter's (changes come as its broadcasts), and its
// Adapter reaches the peripherals through the Android.Bluetooth stand-in (the simulated radio).
using System;
using Android.Bluetooth;
using Android.Content;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Android;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        static readonly Lazy<IBluetoothLE> implementation = new Lazy<IBluetoothLE>(() => new BleImplementation());

        public static IBluetoothLE Current => implementation.Value;
    }
}

namespace Plugin.BLE.Android
{
    public class BleImplementation : IBluetoothLE
    {
        public BleImplementation()
        {
            Adapter = new Adapter();
            global::Android.App.Application.Context.RegisterReceiver(new StateReceiver(this), new IntentFilter(BluetoothAdapter.ActionStateChanged));
        }

        public event EventHandler<BluetoothStateChangedArgs> StateChanged;

        public BluetoothState State => ToBluetoothState(BluetoothAdapter.DefaultAdapter);
        public IAdapter Adapter { get; }

        static BluetoothState ToBluetoothState(BluetoothAdapter adapter) => adapter == null ? BluetoothState.Unavailable : ToBluetoothState(adapter.State);

        static BluetoothState ToBluetoothState(State state)
        {
            switch (state)
            {
                case global::Android.Bluetooth.State.On: return BluetoothState.On;
                case global::Android.Bluetooth.State.Off: return BluetoothState.Off;
                case global::Android.Bluetooth.State.TurningOn: return BluetoothState.TurningOn;
                case global::Android.Bluetooth.State.TurningOff: return BluetoothState.TurningOff;
                default: return BluetoothState.Unknown;
            }
        }

        sealed class StateReceiver : BroadcastReceiver
        {
            readonly BleImplementation ble;

            public StateReceiver(BleImplementation ble) { this.ble = ble; }

            public override void OnReceive(Context context, Intent intent)
            {
                var now = ToBluetoothState((State)intent.GetIntExtra(BluetoothAdapter.ExtraState, (int)global::Android.Bluetooth.State.Off));
                ble.StateChanged?.Invoke(ble, new BluetoothStateChangedArgs(now));
            }
        }
    }
}

/*
 * Turns Android bond-state broadcasts into two C# events that carry the device's Bluetooth
 * address. OnReceive reads the current and previous bond state. It raises deviceUnpaired only for
 * a change from bonded to none, and devicePaired for any change that ends in bonded. Subscribers
 * attach to the events, and broadcasts arrive only once the receiver is registered with a context.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using System;

namespace SdkManager.Android.Receiver
{
    [BroadcastReceiver(Enabled = true), IntentFilter(new[] { BluetoothDevice.ActionBondStateChanged })]
    public class BluetoothBroadcastReceiver : BroadcastReceiver
    {
        public BluetoothBroadcastReceiver() { }

        public event Action<string> deviceUnpaired;
        public event Action<string> devicePaired;
        public override void OnReceive(Context context, Intent intent)
        {

            var action = intent.Action;

            if (BluetoothDevice.ActionBondStateChanged.Equals(action))
            {
                // int.MinValue is the fallback when an extra is absent, and it matches no Bond
                // value, so neither event fires.
                int state = intent.GetIntExtra(BluetoothDevice.ExtraBondState, int.MinValue);
                int prev = intent.GetIntExtra(BluetoothDevice.ExtraPreviousBondState, int.MinValue);
                var device = intent.GetParcelableExtra(BluetoothDevice.ExtraDevice) as BluetoothDevice;
                if (state == (int)Bond.None && prev == (int)Bond.Bonded)
                {
                    deviceUnpaired?.Invoke(device.Address);
                }
                else if (state == (int)Bond.Bonded)
                {
                    devicePaired?.Invoke(device.Address);
                }
            }
        }
    }
}

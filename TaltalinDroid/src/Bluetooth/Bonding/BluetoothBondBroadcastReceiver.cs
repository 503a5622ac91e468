/*
 * Completes a shared TaskCompletionSource with true once a bond-state broadcast reports the Bonded
 * state. Any other state leaves the task as it is, so whoever registers this receiver must supply
 * the timeout or failure result.
 */
using System.Threading.Tasks;

using Android.Bluetooth;
using Android.Content;

namespace Taltalin.Droid.Bluetooth.Bonding
{
    /// <summary>
    /// Broadcast receiver for the bonding process
    /// </summary>
    internal class BluetoothBondBroadcastReceiver : BroadcastReceiver
    {
        private readonly TaskCompletionSource<bool> _taskCompletionSource;

        public BluetoothBondBroadcastReceiver(TaskCompletionSource<bool> taskCompletionSource)
        {
            _taskCompletionSource = taskCompletionSource;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // -1 is used when the extra is absent, and it never equals Bonded.
            var status = intent.GetIntExtra(BluetoothDevice.ExtraBondState, -1);
            if (status == (int)Bond.Bonded)
            {
                _taskCompletionSource.TrySetResult(true);
            }
        }
    }
}

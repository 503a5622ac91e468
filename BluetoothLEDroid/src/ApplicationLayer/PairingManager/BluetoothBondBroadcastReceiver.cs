/*
 * Completes a caller-supplied TaskCompletionSource with true once a bond-state broadcast reports
 * Bonded, letting pairing code await the bond. Other states are ignored, so the task stays
 * pending.
 */
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Android.Content.Res;

namespace BluetoothLE.Droid.ApplicationLayer.PairingManager
{
    public class BluetoothBondBroadcastReceiver : BroadcastReceiver   // we need the BroadcastReceiver class to use the //ACTION_BOND_STATE_CHANGED to update as soon as bond is complete.
    {

        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        public BluetoothBondBroadcastReceiver(TaskCompletionSource<bool> taskCompletionSource)
        {
            _taskCompletionSource = taskCompletionSource;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            const Bond BOND_BONDED = Bond.Bonded;
            // A missing extra reads as -1, which never matches Bonded.
            int bondState = intent.GetIntExtra(BluetoothDevice.ExtraBondState, -1);

            if ((int)BOND_BONDED == bondState)
            {
                // TrySetResult does not throw when a later Bonded broadcast arrives after the task
                // has completed.
                _taskCompletionSource.TrySetResult(true);
            }
        }

    }
}

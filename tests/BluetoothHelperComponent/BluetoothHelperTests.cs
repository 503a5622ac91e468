/*
 * Checks that the helper's state follows the simulated adapter. A power-off broadcast gives
 * PoweredOff, a reset gives PoweredOn, and a radio without Bluetooth support gives Unsupported
 * once monitoring starts.
 */
using System.Threading.Tasks;
using Android.Host;
using BluetoothHelperComponent;
using Xunit;

namespace Tests.BluetoothHelperComponent
{
    [Collection("Android host")]
    public class BluetoothHelperTests
    {
        [Fact]
        public async Task AdapterStateBroadcastReachesHelperState()
        {
            SimulatedBluetooth.Reset();
            var helper = BluetoothHelper.Instance;
            var off = new TaskCompletionSource<bool>();
            // The handler ignores other states, so only PoweredOff completes the wait.
            System.Action<BluetoothHelperState> changed = s => { if (s == BluetoothHelperState.PoweredOff) off.TrySetResult(true); };
            helper.BluetoothHelperStateChanged += changed;
            try
            {
                SimulatedBluetooth.SetEnabled(false);
                Assert.Same(off.Task, await Task.WhenAny(off.Task, Task.Delay(5000)));
                Assert.Equal(BluetoothHelperState.PoweredOff, helper.CurrentState);
            }
            finally
            {
                helper.BluetoothHelperStateChanged -= changed;
                // Reset turns the adapter back on, which the assert after the finally block relies
                // on.
                SimulatedBluetooth.Reset();
            }
            Assert.Equal(BluetoothHelperState.PoweredOn, helper.CurrentState);
        }

        [Fact]
        public void PhoneWithoutBluetoothIsUnsupported()
        {
            SimulatedBluetooth.Supported = false;
            try
            {
                BluetoothHelper.Instance.StartMonitoringState();
                Assert.Equal(BluetoothHelperState.Unsupported, BluetoothHelper.Instance.CurrentState);
            }
            finally
            {
                SimulatedBluetooth.Reset();
                // Monitoring restarts after the reset, so the shared helper instance is left in a
                // supported state.
                BluetoothHelper.Instance.StartMonitoringState();
            }
        }
    }
}

using System;
using System.Threading.Tasks;
using System.Threading;

namespace BLE.HI
{
	/// <summary>
	/// Cancellable delay: Continue ends it early normally, Interrupt ends it early with a
	/// disconnect exception.
	/// </summary>
	internal class DelayWait
	{
		internal EventWaitHandle Handle { get; } = new EventWaitHandle(false, EventResetMode.AutoReset);

		public DelayWait(IBLEDevice device)
		{
			this.device = device;
		}

        internal async Task Delay(int delay)
        {
            // The flag is cleared first so an earlier Interrupt cannot fail this wait.
            interrupted = false;
            Handle.Reset();  // Make sure the event isn't already set
            await Task.Run(() => Handle.WaitOne(delay));  // Wait in another thread until Handle is set or the delay elapses
            if (interrupted)
            {
                throw new BLEDeviceDisconnectedException(device);
            }
        }

		internal void Continue()
		{
			Handle.Set();
		}

		internal void Interrupt()
		{
			interrupted = true;
			Handle.Set();
		}

		private bool interrupted;
		private IBLEDevice device;

	}
}

/*
 * Holds the auto-reset event, outcome flags, error code and result bytes for one pending
 * operation.
 */
using System.Threading;

namespace BLE.HI
{
	internal class OutstandingWait
	{
		internal EventWaitHandle Handle { get; } = new EventWaitHandle(false, EventResetMode.AutoReset);
		internal bool Success { get; set; }
		internal bool Disconnected { get; set; }
		internal byte[] Result { get; set; }
		internal byte ErrorCode;

		public OutstandingWait()
		{
			Result = new byte[]{};
		}
	}
}

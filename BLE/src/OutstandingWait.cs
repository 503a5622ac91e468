/*
 * Pairs a manual-reset wait handle with a success flag, error text and result bytes for one
 * pending request.
 */
using System.Threading;

namespace BLE
{
    public class OutstandingWait
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }

        public EventWaitHandle Handle { get; } = new EventWaitHandle(false, EventResetMode.ManualReset);
        public byte[] Result { get; set; } = new byte[0];

        public OutstandingWait()
        {

        }
    }
}

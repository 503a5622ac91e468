/*
 * Puts the device into DFU mode with three writes: 0x00, then 0x01, then 0x01 again. Before each
 * of the first two writes the event is reset, and the method then waits up to 12 seconds for a
 * property change to set it. The sequence continues even if a wait times out.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace BLE.HI
{
    public class GNStartDFU : PlatformProperty
    {
        private ManualResetEvent mre;

        public override string ToString()
        {
            return "Start DFU property";
        }

        public async Task StartDFUMode()
        {
            // The handler and event are created only on the first call, so repeated calls do not
            // attach FirstStep more than once.
            if (mre == null)
            {
                OnPropertyChanged += FirstStep;
                mre = new ManualResetEvent(false);
            }
            mre.Reset();
            await this.Write(new byte[1]);
            await Task.Run(() => mre.WaitOne(12000));

            mre.Reset();
            await this.Write(new byte[] { 0x01 });
            await Task.Run(() => mre.WaitOne(12000));

            await this.Write(new byte[] { 0x01 });
        }
        public override bool PreventNotification
        {
            get
            {
                return false;
            }
        }

        private void FirstStep(IHIProperty prop)
        {
            mre.Set();
        }
    }
}

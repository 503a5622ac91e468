/*
 * Wraps one queued device action so a caller can wait for it from another thread. Invoke resets
 * the state, runs the action and records the outcome through Succeeded or Failed, which signal the
 * ManualResetEvent. WaitForCompletion waits up to 20 seconds, then returns the result, rethrows
 * the recorded exception or throws TimeoutBLEException. Cancel is Failed with a cancellation
 * exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BLE.HI {
    public class SafeOperation<T> {
        private SafeAction<T> operation;
        private ManualResetEvent handle;
        private Exception failedException;
        private T result;
        private bool completed;
        private Guid uuid;

        private string name;

        public SafeOperation(IBLEDevice device, Guid uuid, string name, SafeAction<T> action, bool isWrite) {
            this.uuid = uuid;
            this.name = name;
            this.handle = new ManualResetEvent(false);
            this.Device = device;
            this.operation = action;
            this.IsWrite = isWrite;
        }

        public bool IsWrite { 
            get;
            set;
        }

        public IBLEDevice Device { 
            get;
            private set;
        }

        public Guid OperationUUID { 
            get {
                return this.uuid;
            }
        }

        internal async Task<T> WaitForCompletion() {
            await Task.Run(() => {
                // The wait runs on a pool thread so the caller's context isn't blocked; its bool
                // result is ignored and completed is checked instead.
                this.handle.WaitOne(20000);
            }
            );

            // An outcome recorded after the timeout is never seen by this caller.
            if (!this.completed) {
                throw new TimeoutBLEException(this.Device, string.Format("Could not complete {0} in time : {1}", this.name, this.uuid));
            }

            if (this.failedException != null) {
                throw this.failedException;
            }

            return result;
        }

        internal void Failed(Exception ex) {
            this.completed = true;
            this.failedException = ex;
            this.handle.Set();
        }

        internal void Succeeded(T res) {
            this.completed = true;
            this.result = res;
            this.handle.Set();
        }

        internal async Task Invoke() {
            try {
                // Reset before running because WaitForCompletion may already be waiting, having
                // been called while the operation was still pending.
                this.completed = false;
                this.failedException = null;
                this.handle.Reset();
                var result = await this.operation();
                this.Succeeded(result);
            } catch(Exception e) {
                this.Failed(e);
            }

        }

        internal void Cancel() {
            Failed(new BLEDeviceOperationCanceledException(this.Device, "Operation was cancelled"));
        }
    }

    /// <summary>
    /// Thrown by WaitForCompletion when no outcome arrives within 20 seconds.
    /// </summary>
    public class TimeoutBLEException : BLEDeviceException {
        public TimeoutBLEException(IBLEDevice device) : base(device) {}

        public TimeoutBLEException(IBLEDevice device, string message) : base(device, message) { }
        
        public TimeoutBLEException(IBLEDevice device, string message, Exception innerException) : base(device, message, innerException) {}
        
    }

    /// <summary>
    /// Delivered to waiters of operations removed through Cancel.
    /// </summary>
    public class BLEDeviceOperationCanceledException : BLEDeviceException {
        public BLEDeviceOperationCanceledException(IBLEDevice device) : base(device) {}

        public BLEDeviceOperationCanceledException(IBLEDevice device, string message) : base(device, message) { }
        
        public BLEDeviceOperationCanceledException(IBLEDevice device, string message, Exception innerException) : base(device, message, innerException) {}
    }
}

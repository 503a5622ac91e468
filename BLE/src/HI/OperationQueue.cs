/*
 * Runs device reads and writes one at a time in arrival order. The head of operations is the
 * running SafeOperation; each caller awaits its own operation, and the head's caller removes it
 * and starts the next one, even after a failure or timeout. A new write cancels pending operations
 * on the same UUID, and Disconnected fails everything queued.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.HI {

    public class OperationQueue<T> {
        private List<SafeOperation<T>> operations = new List<SafeOperation<T>>();
        private bool shouldQueueUp = true;
        
        /// <summary>
        /// While an operation on this property's UUID is running or pending, properties with
        /// PreventNotification get no notifications, so changes arriving during their own read or
        /// write are not reported.
        /// </summary>
        public bool ShouldNotify(IHIProperty p)
        {
            if (p.PreventNotification) {
                foreach (var operation in operations) {
                    if (operation.OperationUUID == p.UUID) {
                        return false;
                    }
                }   
            }

            return true;
        }

        public Task<T> InvokeRead(IBLEDevice device, Guid uuid, string name, SafeAction<T> action)
        {
            return Invoke(device, uuid, name, action, false);
        }

        public Task<T> InvokeWrite(IBLEDevice device, Guid uuid, string name, SafeAction<T> action) {
            return Invoke(device, uuid, name, action, true);
        }

        private async Task<T> Invoke(IBLEDevice device, Guid uuid, string name, SafeAction<T> action, bool isWrite) {
            T res;

            if (this.shouldQueueUp) {
                SafeOperation<T> operation = new SafeOperation<T>(device, uuid, name, action, isWrite);

                if (operations.Count == 0) {
                    operations.Add(operation);
                    operation.Invoke();
                } else {
                    if (isWrite) {
                        // Remove doubles
                        var removeOperation = new List<SafeOperation<T>>();
                        // Index 0 is skipped because it is already running; the match is on UUID
                        // alone, so pending reads of that UUID are cancelled too. Example: [R(A)
                        // running, W(B), R(A)] plus W(A) becomes [R(A), W(B), W(A)].
                        for (int ii = operations.Count - 1; ii >= 1; --ii) {
                            var op = operations[ii];
                            if (op.OperationUUID == uuid && isWrite) {
                                removeOperation.Add(op);
                            }
                        }

                        // Removed before cancelling, so the cancelled waiters' finally blocks find
                        // them gone and leave the head alone.
                        foreach (var op in removeOperation) {
                            operations.Remove(op);
                        }

                        // Notify
                        foreach (var op in removeOperation) {
                            op.Cancel();
                        }
                    }

                    operations.Add(operation);
                }

                try {
                    // The 20-second timeout in WaitForCompletion starts here, so it covers the
                    // time spent pending in the queue as well as the operation itself.
                    res = await operation.WaitForCompletion();
                }
                finally {
                    // Only the head's waiter advances the queue; cancelled or disconnected
                    // operations are no longer at index 0.
                    if (operations.Count > 0 && operation == operations[0]) {
                        operations.RemoveAt(0);

                        if (operations.Count > 0) {
                            operations[0].Invoke();
                        }
                    }
                }
            } else {
                res = await action();
            }
            return res;
        }

        public void Disconnected(IBLEDevice device)
        {
            // Copied and cleared first so that waiters woken by Failed find an empty queue and
            // start nothing.
            var failedOperations = new List<SafeOperation<T>>();
            failedOperations.AddRange(this.operations);
            this.operations.Clear();

            foreach (var operation in failedOperations) {
                operation.Failed(new BLEDeviceDisconnectedException(device));
            }

            this.operations.Clear();
        }
    }
}

/*
 * Wraps one Android GATT characteristic so callers can read it, write it and subscribe to changes
 * with awaitable calls. Read and Write reset a manual-reset wait handle and ask the owning device
 * to queue the GATT operation. They then block a thread-pool task until one of ReadCompleted,
 * ReadFailed, WriteCompleted, WriteFailed or Disconnected sets that handle. The ready flag is
 * cleared on disconnection, or on a failure while the device is no longer connected, and it
 * decides whether the awaiting call succeeds, throws a device error or throws a disconnection.
 * Adding the first change handler enables notifications through the device, and every set of Data
 * raises the change event.
 */
using Android.Bluetooth;
using Java.Lang.Reflect;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.Droid
{
     /// <summary>
     /// Pairs a manual-reset handle with the outcome of one pending operation; the completing
     /// callback writes Success before calling Set, so the woken waiter reads the outcome of this
     /// operation.
     /// </summary>
     class OutstandingWait
    {
        /// <summary>
        /// Manual reset keeps the handle signalled until the next operation resets it, so a
        /// completion that arrives before WaitOne starts is not lost.
        /// </summary>
        internal System.Threading.EventWaitHandle Handle { get; } = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);

        internal bool Success { get; set; }
        internal byte[] Result { get; set; } = new byte[0];
    }

    class BLEDroidCharacteristics : IBLECharacteristics
    {
        BLEDroidDevice owner;
        BLEDroidService service;
        internal BluetoothGattCharacteristic characteristics;
        List<BLEDroidDescriptor> descriptors = new List<BLEDroidDescriptor>();
        /// <summary>
        /// One record per direction, so a read and a write can be outstanding at once; concurrent
        /// calls in the same direction share the same record.
        /// </summary>
        OutstandingWait writeHandle = new OutstandingWait();
        OutstandingWait readHandle = new OutstandingWait();
        private event CharacteristicChanged onCharacteristicChanged;
        public event CharacteristicChanged OnCharacteristicChanged
        {
            add
            {

                onCharacteristicChanged += value;
                // Notifications are enabled on the device only when the handler list goes from
                // empty to one entry, so later subscribers cause no further descriptor write.
                if (onCharacteristicChanged.GetInvocationList().Length == 1)
                {
                    owner.RegisterForUpdates(this);
                }
            }
            remove
            {
                onCharacteristicChanged -= value;
                // Removing the last handler leaves the delegate null, and only then is the device
                // asked to turn notifications off.
                if (onCharacteristicChanged == null || onCharacteristicChanged.GetInvocationList().Length == 0)
                {
                    owner.UnregisterForUpdates(this);
                }
            }
        }
        /// <summary>
        /// True from construction until Disconnected, or until a failure callback arrives while the
        /// device is no longer connected.
        /// </summary>
        bool ready = false;
        /// <summary>
        /// Last known bytes; internal so the device's DataToWrite write path can record what it
        /// actually sent.
        /// </summary>
        internal byte[] value = null;

        public BLEDroidCharacteristics(BLEDroidDevice owner, BLEDroidService service, BluetoothGattCharacteristic characteristics)
        {
            this.owner = owner;
            this.ready = true;
            this.service = service;
            this.characteristics = characteristics;
            // Android may report a null or empty cached value; both become an empty array here.
            if (characteristics.GetValue() != null && characteristics.GetValue().Length > 0)
            {
                value = characteristics.GetValue();
            }
            else
            {
                value = new byte[0];
            }
            // Descriptor wrappers are built once here, and the list stays fixed for the life of
            // this object.
            foreach (var temp in characteristics.Descriptors)
            {
                descriptors.Add(new BLEDroidDescriptor(this, temp));
            }
        }
        /// <summary>
        /// The bytes come from dataSource only when the queued action runs on the device, not at
        /// call time; the cached value is recorded by that action rather than after success as in
        /// the byte[] overload.
        /// </summary>
        public async Task<BLEStatusCode> Write(DataToWrite dataSource, bool reliable = false)
        {
            if (ready)
            {
                // Reset must come before the request, because a disconnected device calls
                // WriteFailed synchronously inside RequestWrite and sets the handle before the
                // wait starts.
                writeHandle.Handle.Reset();
                owner.RequestWrite(this, dataSource, reliable);
                // The blocking wait runs on a thread-pool thread, so the caller's thread stays
                // free; it has no timeout and ends only when a callback or Disconnected sets the
                // handle.
                await Task.Run(() => writeHandle.Handle.WaitOne());
                // ready is checked again because Disconnected clears it and sets the handle; a
                // failed write on a dropped link then reports a disconnection instead of a device
                // error.
                if (ready)
                {
                    if (writeHandle.Success)
                    {
                        return BLEStatusCode.SUCCESS;
                    }
                    else
                    {
                        throw new BLEDeviceException(owner);
                    }
                }
                else
                {
                    throw new BLEDeviceDisconnectedException(owner);
                }
            }
            // Reached when the characteristic was already torn down before the call.
            throw new BLEDeviceDisconnectedException(owner);
        }

        public async Task<BLEStatusCode> Write(byte[] data, bool reliable = false)
        {
            if (ready)
            {
                writeHandle.Handle.Reset();
                owner.RequestWrite(this, data, reliable);
                await Task.Run(() => writeHandle.Handle.WaitOne());
                if (ready)
                {
                    if (writeHandle.Success)
                    {
                        // The field is set directly rather than through Data, so a successful
                        // write updates the cached bytes without raising the change event.
                        value = data;
                        return BLEStatusCode.SUCCESS;
                    }
                    else
                    {
                        throw new BLEDeviceException(owner);
                    }
                }
                else
                {
                    throw new BLEDeviceDisconnectedException(owner);
                }
            }
            throw new BLEDeviceDisconnectedException(owner);
        }

        /// <summary>
        /// On success the new bytes are already in Data, put there by ReadCompleted; the returned
        /// code only reports status.
        /// </summary>
        public async Task<BLEStatusCode> Read()
        {
            if (ready)
            {
                readHandle.Handle.Reset();
                owner.RequestRead(this);
                await Task.Run(() => readHandle.Handle.WaitOne());
                if (ready)
                {
                    if (readHandle.Success)
                    {
                        return BLEStatusCode.SUCCESS;
                    }
                    else
                    {
                        throw new BLEDeviceException(owner);
                    }
                }
                else
                {
                    throw new BLEDeviceDisconnectedException(owner);
                }
            }
            throw new BLEDeviceDisconnectedException(owner);
        }
        internal void ReadFailed()
        {
            // ready survives a failure only if the device is still connected, so the awaiting Read
            // throws a disconnection instead of a device error once the link has dropped.
            ready = ready && owner.State == BLEDeviceState.Connected;
            readHandle.Success = false;
            readHandle.Handle.Set();
        }
        /// <summary>
        /// Null or empty payloads become an empty array, and the Data setter raises the change
        /// event before the waiting Read is released.
        /// </summary>
        internal void ReadCompleted(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                Data = data;
            }
            else
            {
                Data = new byte[0];
            }
            readHandle.Success = true;
            readHandle.Handle.Set();
        }
        internal void WriteFailed()
        {
            ready = ready && owner.State == BLEDeviceState.Connected;
            writeHandle.Success = false;
            writeHandle.Handle.Set();
        }

        /// <summary>
        /// A success does not touch ready; the awaiting Write still rechecks it after waking.
        /// </summary>
        internal void WriteCompleted()
        {
            writeHandle.Success = true;
            writeHandle.Handle.Set();
        }
        /// <summary>
        /// Drops every change handler directly, without asking the device to disable notifications,
        /// and releases both waits so any pending Read or Write wakes and throws
        /// BLEDeviceDisconnectedException.
        /// </summary>
        internal void Disconnected()
        {
            this.onCharacteristicChanged = null;
            ready = false;
            writeHandle.Success = false;
            readHandle.Success = false;
            readHandle.Handle.Set();
            writeHandle.Handle.Set();
        }

        /// <summary>
        /// Descriptors were gathered in the constructor, so this completes synchronously with a
        /// fresh copy.
        /// </summary>
        public Task<List<IBLEDescriptor>> DiscoverDescriptors()
        {
            return Task.FromResult(this.Descriptors);
        }

        public IBLEService Service { get { return service; } }
        /// <summary>
        /// Converted through the Java UUID's string form, which Guid.Parse accepts.
        /// </summary>
        public Guid UUID { get { return Guid.Parse(characteristics.Uuid.ToString()); } }
        public string Name { get { return UUID.ToString(); } }
        public byte[] Data
        {
            // Callers get an empty array rather than null.
            get { return value != null ? value : new byte[0]; }
            internal set
            {
                this.value = value;
                // The event fires on every set, including empty values and bytes that equal the
                // previous ones.
                onCharacteristicChanged?.Invoke(this);
            }
        }
        /// <summary>
        /// Each Android property flag listed maps to the matching BLEProperty bit, and any other
        /// flag is dropped; for example Read|Notify yields BLEProperty.Read|BLEProperty.Notify.
        /// </summary>
        public BLEProperty Properties
        {
            get
            {
                BLEProperty prop = BLEProperty.None;
                if ((characteristics.Properties & GattProperty.Read) != 0) prop |= BLEProperty.Read;
                if ((characteristics.Properties & GattProperty.Write) != 0) prop |= BLEProperty.Write;
                if ((characteristics.Properties & GattProperty.WriteNoResponse) != 0) prop |= BLEProperty.WriteWithoutResponse;
                if ((characteristics.Properties & GattProperty.Broadcast) != 0) prop |= BLEProperty.Broadcast;
                if ((characteristics.Properties & GattProperty.Notify) != 0) prop |= BLEProperty.Notify;
                if ((characteristics.Properties & GattProperty.Indicate) != 0) prop |= BLEProperty.Indicate;
                return prop;
            }
        }
        /// <summary>
        /// A new list on each call keeps callers from changing the internal list, though the
        /// descriptor objects are shared.
        /// </summary>
        public List<IBLEDescriptor> Descriptors { get { return new List<IBLEDescriptor>(descriptors); } }
    }


}

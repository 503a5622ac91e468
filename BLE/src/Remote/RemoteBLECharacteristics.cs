/*
 * Stands in for a characteristic on a remote host. Read and Write pass the request to
 * RemoteBLEManager, then block on a wait handle until the manager calls back through
 * OnReadCompleted, OnWriteCompleted, OnNotify or Disconnected. Each direction owns one
 * OutstandingWait that is reset before the request is sent, so a reply arriving early still leaves
 * the handle set. Overlapping reads, or overlapping writes, on one object share that same handle.
 * Notifications are switched on at the manager with the first event subscriber and switched off
 * with the last.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.Remote
{
    class RemoteBLECharacteristics : IBLECharacteristics
    {
        public Byte[] Data { get; private set; }

        public List<IBLEDescriptor> Descriptors
        {
            get
            {
                // Returns a fresh empty list on every get; descriptors are never held here.
                return new List<IBLEDescriptor>();
            }
        }

        public string Name 
        {
            get
            {
                return UUID.ToString();
            }
        }

        public BLEProperty Properties { get; private set; }

        public IBLEService Service
        {
            get
            {
                return owner;
            }
        }

        public Guid UUID { get; private set; }

        private event CharacteristicChanged onCharacteristicChanged;

        public event CharacteristicChanged OnCharacteristicChanged
        {
            add
            {
                onCharacteristicChanged += value;
                // Only the first subscriber makes the manager enable notifications; later
                // subscribers reuse it.
                if (onCharacteristicChanged.GetInvocationList().Length == 1)
                {
                    manager.AddNotify(this);
                }
            }
            remove
            {
                onCharacteristicChanged -= value;
                // Removing the last handler leaves the field null, hence the null check before
                // GetInvocationList.
                if (onCharacteristicChanged == null || onCharacteristicChanged.GetInvocationList().Length == 0)
                {
                    manager.RemoveNotify(this);
                }
            }
        }

        public Task<List<IBLEDescriptor>> DiscoverDescriptors()
        {
            return null;
        }

        RemoteBLEManager manager;
        RemoteBLEService owner;
        RemoteBLEDevice device;

        private OutstandingWait writeHandle = new OutstandingWait();
        private OutstandingWait readHandle = new OutstandingWait();

        internal RemoteBLECharacteristics(RemoteBLEManager manager, RemoteBLEDevice device, RemoteBLEService owner, Guid uuid, BLEProperty properties)
        {
            this.manager = manager;
            this.device = device;
            this.owner = owner;
            UUID = uuid;
            Properties = properties;
        }

        public async Task<BLEStatusCode> Read()
        {
            readHandle.Success = false;
            readHandle.Handle.Reset();

            manager.Read(this);

            return await Task.Run(() =>
            {
                // The result of WaitOne is ignored: on timeout, Success is still false from the
                // reset above, so the task throws.
                readHandle.Handle.WaitOne(RemoteSettings.READ_TIMEOUT);
                if (!readHandle.Success)
                {
                    throw new BLEDeviceException(device);
                }
                return BLEStatusCode.SUCCESS;
            });
        }

        /// <summary>
        /// The delegate runs once, here, and its bytes go to the byte-array overload.
        /// </summary>
        public Task<BLEStatusCode> Write(DataToWrite dataSource, bool reliable = false)
        {
            return Write(dataSource.Invoke(), reliable);
        }

        public async Task<BLEStatusCode> Write(byte[] data, bool reliable = false)
        {
            writeHandle.Success = false;
            writeHandle.Handle.Reset();

            manager.Write(this, data);

            return await Task.Run(() =>
            {
                writeHandle.Handle.WaitOne(RemoteSettings.WRITE_TIMEOUT);
                if (!writeHandle.Success)
                {
                    throw new BLEDeviceException(device);
                }

                // Data takes the written bytes only after the manager reports success.
                Data = data;
                return BLEStatusCode.SUCCESS;
            });
        }

        internal void OnReadCompleted(Boolean success, Byte[] data)
        {
            if (success)
            {
                // A failed read keeps the previous Data.
                Data = data;
            }
            readHandle.Success = success;
            readHandle.Handle.Set();
        }

        internal void OnWriteCompleted(Boolean success)
        {
            writeHandle.Success = success;
            writeHandle.Handle.Set();
        }

        internal void OnNotify(Byte[] data)
        {
            Data = data;
            if (onCharacteristicChanged != null)
            {
                onCharacteristicChanged(this);
            }
            // A notification also completes any pending Read as a success, since its bytes are the
            // new value.
            readHandle.Success = true;
            readHandle.Handle.Set();
        }

        internal void Disconnected()
        {
            // Only the handles are set and Success stays false, so blocked Read and Write calls
            // wake at once and throw instead of waiting out the timeout.
            writeHandle.ErrorMessage = "Disconnected";
            writeHandle.Handle.Set();
            readHandle.ErrorMessage = "Disconnected";
            readHandle.Handle.Set();
        }
    }

    class RemoteBLEDescriptor
    {

    }
}

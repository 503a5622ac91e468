/*
 * Base implementation of a platform property bound to one characteristic UUID. Reads and writes go
 * through the BasePlatform's OperationQueue when UseQueue is on, and otherwise go straight to the
 * platform's GetData and SetData; Data keeps the last value as a private copy. Subscribers to
 * OnPropertyChanged share one platform listener, whose DataChanged callback updates Data and
 * raises the event unless the queue has an operation on this UUID in flight. An empty UUID makes
 * reads return null and writes do nothing, and subscriptions stay local.
 */
namespace BLE.HI {
    using System;
    using System.Threading.Tasks;
    using BLE.GATT;
    using Common;

    public class PlatformProperty : IHIProperty {
        /// <summary>
        /// Holds the same value as UUID; the members below use this field, and Guid.Empty means the
        /// property has no characteristic.
        /// </summary>
        private Guid uuid;
        protected byte[] internalData;
        protected IHIPlatform platform;
        protected event PropertyChanged onPropertyChanged;

        /// <summary>
        /// The UUID is the handle of the property
        /// </summary>
        public Guid UUID { get ; private set; }

        public virtual Task Initialize(IHIPlatform platform, string name, Guid uuid = default(Guid))
        {
            this.platform = platform;
            this.uuid = uuid;
            this.Name = name;
            this.UUID = uuid;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Platform Instance providing platform information
        /// </summary>
        public IHIPlatform Platform {
            get { return this.platform; }
        }
        
        /// <summary>
        /// Sets up a listener for property notifications.
        /// </summary>
        public event PropertyChanged OnPropertyChanged {
            add {
                AddListener(value);
            } remove {
                RemoveListener(value);
            }
        }

        /// <summary>
        /// The name of the HI-Platform Property
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Both directions clone, so callers and the stored buffer never share an array; every read
        /// of Data allocates a copy.
        /// </summary>
        public virtual Byte[] Data { 
            get {
                if (internalData == null) {
                    return null;
                }
                return (Byte[]) internalData.Clone();
            } internal set {
                internalData = value != null ? (byte[]) value.Clone() : null;
            }
        }

        /// <summary>
        /// Property Readable?
        /// </summary>
        public bool Readable { 
            get {
                // Looked up in the server description on each access, as in Notifying and
                // Writable; a UUID not described there reads as false.
                var descr = this.platform.ServerDescription.LookupCharacteristicsByUUID(uuid);
                return descr != null && descr.Readable; 
            }
        }

        /// <summary>
        /// Property Notifying
        /// </summary>
        public bool Notifying { 
            get {
                var descr = this.platform.ServerDescription.LookupCharacteristicsByUUID(uuid);
                return descr != null && descr.Notifying; 
            }
        }
        
        /// <summary>
        /// Reads the property
        /// </summary>
        /// <returns>The read operation as task</returns>
        public virtual async Task<Byte[]> Read() {
            var queue = this.platform as BasePlatform;
            byte[] result;

            // The operation name is the concrete type name, which appears in the queue's timeout
            // message.
            if (queue != null && queue.UseQueue) {
                result = (byte[]) await queue.Operations.InvokeRead(this.platform.Device, this.uuid, this.GetType().Name, async () => {
                    return await InternalRead();
                });
            } else {
                result = await InternalRead();
            }

            // A null result, e.g. from an empty UUID, leaves the previous Data in place; non-null
            // results go through the virtual Data setter, so overrides such as GNHiState see them.
            if (result != null) {
                this.Data = result;
            }

            return result;
        }

        public async virtual Task<byte[]> InternalRead() {
            if (this.uuid == new Guid()) {
                return null;
            }

            Byte[] bytes = await this.platform.GetData(this.uuid);
            /** Decode bytes */
            return DecodeData(bytes);
        }

        /// <summary>
        /// Hook for subclasses to transform raw bytes after a read; the base returns them
        /// unchanged.
        /// </summary>
        internal virtual byte[] DecodeData(byte[] bytes) {
            return bytes;
        }

        public bool Writable { 
            get {
                var descr = this.platform.ServerDescription.LookupCharacteristicsByUUID(uuid);
                return descr != null && descr.Writable; 
            }
        }

        public event PropertyChanged OnPropertyWritten;

        public virtual bool PreventNotification
        {
            get { return true; }
        }

        public virtual async Task Write(Byte[] data) {
            var platform = this.platform as BasePlatform;
            if (platform != null) {
                // Writing a GNCurrentActiveProgram turns queuing on for the platform, and the OR
                // keeps it on afterwards; this runs before the check below, so that same write is
                // already queued.
                platform.UseQueue = platform.UseQueue || this is GNCurrentActiveProgram;
            }

            if (platform != null && platform.UseQueue) {
                await platform.Operations.InvokeWrite(this.platform.Device, this.uuid, this.GetType().Name, async () => {
                    await InternalWrite(data);
                    return null;
                });
            } else {
                await InternalWrite(data);
            }
            
            // Raised only after the write completes without throwing; exceptions from handlers are
            // swallowed so they don't fail the write.
            try {
                if (OnPropertyWritten != null) {
                    OnPropertyWritten(this);
                }
            } catch(Exception) {
                /** Don't expose exceptions in Event Handler back to the Write operation */
            }
        }

        public virtual async Task InternalWrite(byte[] data) {
            if (this.uuid != new Guid()) {
                var oldData = Data;

                // Data takes the new value before the device write, so it shows the requested
                // bytes even if SetData then throws.
                Data = data;

                await this.platform.SetData(this.uuid, data);
            }
        }

        /// <summary>
        /// Notifies all listeners (if any) onPropertyChanged
        /// </summary>
        protected void NotifyListeners(IHIProperty property) {
            // For subclasses raising the event themselves; an exception in one handler skips the
            // remaining handlers and is then swallowed.
            try {
                if (this.onPropertyChanged != null) {
                    this.onPropertyChanged(property);
                }
            } catch(Exception) {
                /** Do not expose exceptions */
            }
        }

        /// <summary>
        /// Adds a notification listener
        /// </summary>
        private void AddListener(PropertyChanged changed) {
            this.onPropertyChanged += changed;
         
            /** Only one listener active to avoid double invoke from HandleBasePlatform */
            if (this.uuid != new Guid() && this.onPropertyChanged.GetInvocationList().Length == 1) {
                // Later subscribers only join the multicast delegate; with an empty UUID
                // subscribers are kept, but the platform never calls them.
                this.platform.AddListener(this.uuid, new DataChanged(this.DataChanged));
            }
        }

        /// <summary>
        /// Removes a notification listener
        /// </summary>
        private void RemoveListener(PropertyChanged changed) {
            this.onPropertyChanged -= changed;

            if (this.uuid != new Guid()) {
                /** Remove Handle notification internally */
                if ((this.onPropertyChanged == null) || (this.onPropertyChanged.GetInvocationList().Length == 0)) {
                    // A fresh delegate over the same method and instance compares equal to the one
                    // registered in AddListener.
                    this.platform.RemoveListener(this.uuid, new DataChanged(this.DataChanged));
                }
            }
        }

        /** Internal data changed in platform */
        protected virtual void DataChanged(Guid uuid, byte[] newValue) {
            // Data is updated even when the event is suppressed below.
            this.Data = newValue;

            if (this.onPropertyChanged != null) {
                var platform = this.platform as BasePlatform;
                if (platform != null) {
                    // False while this UUID has a queued operation and PreventNotification is
                    // true, which is the default, so changes arriving during the property's own
                    // read or write are not announced.
                    bool shouldNotify = platform.Operations.ShouldNotify(this);
                    if (shouldNotify) {
                        
                        this.onPropertyChanged(this);
                    }
                }
                else {
                    this.onPropertyChanged(this);
                }
            }
        }
        
        internal virtual void DeviceDisconnected() {}

        /// <summary>
        /// Clear all notofication listeners
        /// </summary>
        internal virtual void Disconnected() {
            // Subscribers are dropped, not kept for a reconnection; callers must subscribe again,
            // which registers a new platform listener.
            if ((this.onPropertyChanged != null) && (this.onPropertyChanged.GetInvocationList().Length > 0)) {
                this.platform.RemoveListener(this.uuid, new DataChanged(this.DataChanged));
            }
            this.onPropertyChanged = null;
        }
    }
}

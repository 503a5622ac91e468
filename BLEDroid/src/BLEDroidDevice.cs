/*
 * Represents one remote Android Bluetooth device and turns the callback-driven GATT API into
 * awaitable operations. Reads, writes, notification changes, MTU requests, bonding and RSSI reads
 * are wrapped as actions and handed to the manager's per-device queue. Each action rechecks the
 * connection before it touches the gatt object. When the matching callback arrives here, it sets a
 * manual-reset handle that an awaiting thread-pool task is blocked on. StateChanged handles every
 * connection change: on a drop it resets the MTU, empties the queue, invalidates the service
 * wrappers and releases every pending wait. The device UUID is built from the Bluetooth address,
 * and GuidToAddress reverses that mapping.
 */
using Android.Bluetooth;
using Java.Lang.Reflect;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Linq;
using Common;
using Nito.AsyncEx;

namespace BLE.Droid
{
    class BLEDroidDevice : IBLEDevice
    {
        public event DeviceNameChanged OnDeviceNameChanged;
        public event DeviceStateChanged OnDeviceStateChanged;

        /// <summary>
        /// Static, so it is shared by every device and only one bonding sequence runs at a time in
        /// the process.
        /// </summary>
        static AsyncLock al = new AsyncLock();

        /// <summary>
        /// While WillReconnect holds anything other than Normal, StateChanged ignores connection
        /// changes.
        /// </summary>
        public enum FailedReconnectState
        {
            Normal,
            WaitingForReconnect,
            InError
        }

        internal BluetoothDevice device;
        internal BluetoothGatt gattDevice;
        FailedReconnectState iWillReconnect = FailedReconnectState.Normal;
        internal FailedReconnectState WillReconnect { get { return iWillReconnect; } set { iWillReconnect = value; } }
        BLEDroidManager owner;
        /// <summary>
        /// True after an explicit Disconnect until the next Connect; on a drop it decides whether
        /// the gatt object is closed or kept for reconnection.
        /// </summary>
        internal bool disconnected = false;
        /// <summary>
        /// Set when this object asked for an MTU change, so OnMTUResponse can tell its caller
        /// whether a response answers a request made here.
        /// </summary>
        bool requestedMtu = false;

        /// <summary>
        /// Supplies the UUID bytes that follow the six address bytes in DeviceToUUID.
        /// </summary>
        static readonly byte[] BASE_UUID = { 0x0E, 0x02, 0xD9, 0xE6, 0x37, 0x1A, 0x4E, 0x25, 0x8B, 0x93, 0x6A, 0x9D, 0xA9, 0x77, 0x3E, 0xF9 };

        /// <summary>
        /// Every handle below is reset before its operation starts and set by the matching
        /// callback, or by StateChanged on disconnection, so no waiter stays blocked after a drop.
        /// </summary>
        System.Threading.EventWaitHandle connectionStateHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);
        System.Threading.EventWaitHandle bondStateHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);
        System.Threading.EventWaitHandle discoverServicesHandle = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);
        System.Threading.EventWaitHandle mtuSizeHandler = new System.Threading.EventWaitHandle(false, System.Threading.EventResetMode.ManualReset);
        /// <summary>
        /// 23 bytes is the default ATT MTU in the Bluetooth specification; StateChanged restores it
        /// whenever the device is seen disconnected.
        /// </summary>
        uint mtuSize = 23;
        /// <summary>
        /// Keyed by service UUID; empty means discovery has not run since the last disconnection.
        /// </summary>
        Dictionary<Guid, IBLEService> services = new Dictionary<Guid, IBLEService>();
        internal BLEDeviceState LastState;
        BLEBondState bondedState = BLEBondState.Unavailable;
        bool discoverSuccess = true;
        /// <summary>
        /// Serialises DiscoverServices, so only one caller starts discovery and the others reuse
        /// its result.
        /// </summary>
        AsyncLock discoverLock = new AsyncLock();

        internal BLEDroidDevice(BLEDroidManager owner, BluetoothDevice device)
        {
            this.owner = owner;
            this.device = device;
        }

        internal void RequestRead(BLEDroidCharacteristics c)
        {
            // State is checked now, to fail at once without queuing, and again inside the action,
            // because the link may drop while the action waits in the queue; both failure paths
            // release the awaiting Read through ReadFailed.
            if (this.State == BLEDeviceState.Connected)
            {
                owner.AddToQueue(this, () =>
                {
                    if (this.State == BLEDeviceState.Connected)
                    {
                        Tracer.Trace($"{this.UUID} RequestRead {c.UUID}");
                        // This only starts the read; the bytes arrive later through the
                        // characteristic's ReadCompleted.
                        gattDevice.ReadCharacteristic(c.characteristics);
                    }
                    else
                    {
                        c.ReadFailed();
                    }
                });
            }
            else
            {
                Tracer.Trace($"{this.UUID} ReadFailed {c.UUID}");
                c.ReadFailed();
            }
        }

        internal void RequestWrite(BLEDroidCharacteristics c, DataToWrite dataSource, bool reliable)
        {
            if (this.State == BLEDeviceState.Connected)
            {
                owner.AddToQueue(this, () =>
                {
                    if (this.State == BLEDeviceState.Connected)
                    {
                        // dataSource runs only here, once the device is known to be connected at
                        // send time.
                        byte[] value = dataSource();
                        c.characteristics.SetValue(value);
                        // The write type is changed only for reliable writes; otherwise the
                        // characteristic keeps whatever write type it already carries.
                        if (reliable)
                        {
                            c.characteristics.WriteType = GattWriteType.Default;
                        }
                        Tracer.Trace($"{this.UUID} RequestWrite {c.UUID}");
                        gattDevice.WriteCharacteristic(c.characteristics);
                        // The cached value is recorded as soon as the write is issued, before
                        // WriteCompleted confirms it.
                        c.value = value;
                    }
                    else
                    {
                        c.WriteFailed();
                    }
                });
            }
            else
            {
                Tracer.Trace($"{this.UUID} WriteFailed {c.UUID}");
                c.WriteFailed();
            }
        }
        internal void RequestWrite(BLEDroidCharacteristics c, byte [] data, bool reliable)
        {
            if (this.State == BLEDeviceState.Connected)
            {
                // As in the DataToWrite overload, the value is set when the queued action runs, so
                // an earlier queued write on the same characteristic still sends its own data.
                owner.AddToQueue(this, () =>
                {
                    if (this.State == BLEDeviceState.Connected)
                    {
                        c.characteristics.SetValue(data);
                        if (reliable)
                        {
                            c.characteristics.WriteType = GattWriteType.Default;
                        }
                        gattDevice.WriteCharacteristic(c.characteristics);
                    }
                    else
                    {
                        c.WriteFailed();
                    }
                });
            }
            else
            {
                c.WriteFailed();
            }
        }

        /// <summary>
        /// Copies in enumeration order; an empty list gives an empty array.
        /// </summary>
        internal byte[] IListToBytes(IList<byte> bts)
        {
            byte[] res = new byte[bts.Count];
            int i = 0;
            foreach (byte b in bts)
            {
                res[i++] = b;
            }
            return res;
        }
        /// <summary>
        /// Looks up the descriptor whose UUID equals GNConstants.CCDescriptor; if there is none, no
        /// gatt object exists or the device is not connected, nothing is queued and no error is
        /// reported.
        /// </summary>
        internal void SetNotificationValue(BLEDroidCharacteristics c, IList<byte> value, bool on)
        {
            if (this.State == BLEDeviceState.Connected)
            {
                var temp = c.Descriptors.Find(e =>
                {
                    return e.UUID.Equals(GNConstants.CCDescriptor);
                });
                var bde = temp as BLEDroidDescriptor;
                if (bde != null && gattDevice != null)
                {
                    owner.AddToQueue(this, () =>
                    {
                        if (this.State == BLEDeviceState.Connected)
                        {
                            // On Android SetCharacteristicNotification changes only local
                            // delivery, so the descriptor is written only when that call succeeds,
                            // and that write is what reaches the remote device.
                            if (gattDevice.SetCharacteristicNotification(c.characteristics, on))
                            {
                                bde.descriptor.SetValue(this.IListToBytes(value));
                                gattDevice.WriteDescriptor(bde.descriptor);
                            }
                        }
                    });
                }
            }
        }

        internal void RegisterForUpdates(BLEDroidCharacteristics c)
        {
            // EnableNotificationValue is Android's standard payload for turning notifications on,
            // paired here with on = true.
            SetNotificationValue(c, BluetoothGattDescriptor.EnableNotificationValue, true);
        }

        internal void UnregisterForUpdates(BLEDroidCharacteristics c)
        {
            SetNotificationValue(c, BluetoothGattDescriptor.DisableNotificationValue, false);
        }

        /// <summary>
        /// Replaces the gatt object through the manager unless the caller has explicitly
        /// disconnected.
        /// </summary>
        internal void RecreateGatt()
        {
            if (!disconnected)
            {
                gattDevice = owner.Connect(this);
            }
        }

        public async Task<BLEDeviceState> Connect(int timeout = -1, bool autoConnect = true)
        {
            // Clearing the flag first means a later drop is no longer treated as an explicit
            // disconnect.
            disconnected = false;
            if (this.State == BLEDeviceState.Connected)
            {
                return this.State;
            }
            connectionStateHandle.Reset();
            // An existing gatt object is reused and reconnected; the manager creates one only the
            // first time.
            if (gattDevice == null)
            {
                gattDevice = owner.Connect(this);
            }
            else
            {
                gattDevice.Connect();
            }
            // -1 waits until StateChanged sets the handle; otherwise the wait ends after timeout
            // milliseconds and the fresh State is returned, so a timeout yields Connecting or
            // Disconnected rather than an exception.
            if (timeout == -1)
            {
                await Task.Run(() => connectionStateHandle.WaitOne());
            }
            else
            {
                await Task.Run(() => connectionStateHandle.WaitOne(timeout));
            }
            return this.State;
        }

        public async Task<uint> RequestMTU(uint size)
        {
            // No request is queued when size already equals the current MTU.
            if (size != MTU)
            {
                requestedMtu = true;
                mtuSizeHandler.Reset();
                owner.AddToQueue(this, () =>
                {
                    if (this.State == BLEDeviceState.Connected)
                    {
                        // The queued action compares again because an earlier request may already
                        // have reached this size while it waited.
                        if (size != mtuSize)
                        {
                            gattDevice.RequestMtu((int)size);
                        }
                        else
                        {
                            // No MTU request is sent in this branch, so no callback will follow;
                            // the action removes itself from the queue and releases the wait.
                            owner.PopAction(this);
                            mtuSizeHandler.Set();
                        }
                    }
                    else
                    {
                        mtuSizeHandler.Set();
                    }
                });
                // Waits at most five seconds, then returns mtuSize; that is the negotiated value,
                // which may differ from size, or the old value on timeout. Example: from 23, a
                // request for 185 returns 185 if Android reports 185, or 23 if no response comes
                // in time.
                await Task.Run(() => mtuSizeHandler.WaitOne(5 * 1000));
            }
            return mtuSize;
        }

        internal bool OnMTUResponse(int size)
        {
            Tracer.Trace($"{this.UUID} OnMTUResponse {size} -> {requestedMtu}");
            // Any reported size is stored, requested or not; the return value says whether a
            // request was pending, and clearing the flag means only the first response counts as
            // its answer.
            bool ret = requestedMtu;
            requestedMtu = false;
            mtuSize = (uint)size;
            mtuSizeHandler.Set();
            return ret;
        }

        public uint MTU
        {
            get
            {
                return mtuSize;
            }
        }

        /// <summary>
        /// Completes synchronously with the cached size.
        /// </summary>
        public Task<int> GetMTU()
        {
            return Task.FromResult<int>((int)mtuSize);
        }

        public async Task<BLEDeviceState> Disconnect()
        {
            // Marking the explicit disconnect first makes StateChanged close the gatt object
            // instead of keeping it for reconnection.
            if (!disconnected)
            {
                disconnected = true;
                if (gattDevice != null)
                {
                    BluetoothGatt cacheGatt = gattDevice;
                    gattDevice = null;
                    if (this.State != BLEDeviceState.Disconnected)
                    {
                        connectionStateHandle.Reset();
                        gattDevice.Disconnect();
                        await Task.Run(() => connectionStateHandle.WaitOne());
                    }
                    // Forced so listeners get a state event even when LastState already matches
                    // the current state.
                    StateChanged(true);
                    cacheGatt?.Close();
                    cacheGatt = null;

                }
            }
            return this.State;
        }

        /// <summary>
        /// Wraps each discovered service and adds it only if its UUID is not already present, so
        /// the first wrapper for a UUID wins.
        /// </summary>
        internal void DiscoveryDone()
        {
            foreach (var temp in gattDevice.Services)
            {
                Tracer.Trace($"{this.UUID} Adding service {temp.Uuid}");
                var service = new BLEDroidService(this, temp);
                if (!services.ContainsKey(service.UUID))
                {
                    services.Add(service.UUID, service);
                }
            }
            discoverSuccess = true;
            discoverServicesHandle.Set();
        }

        /// <summary>
        /// Sets the handle so DiscoverServices stops waiting early and, if services are present,
        /// reports a device error.
        /// </summary>
        internal void DiscoveryFailed()
        {
            discoverSuccess = false;
            discoverServicesHandle.Set();
        }

        /// <summary>
        /// Bonding runs as a queued action under the static lock, and the returned task completes
        /// from inside that action through the TaskCompletionSource.
        /// </summary>
        public Task<BLEBondState> CreateBond()
        {
            TaskCompletionSource<BLEBondState> bondState = new TaskCompletionSource<BLEBondState>();
            owner.AddToQueue(this, async () =>
            {
                using (await al.LockAsync())
                {
                    Tracer.Trace("Starting bonding " + this.UUID);
                    bondStateHandle.Reset();
                    bool con = true;
                    // If Android refuses to start bonding, con is false, the handle is set and the
                    // loop below is skipped, so the result is the current bond state.
                    if (!device.CreateBond())
                    {
                        con = false;
                        bondStateHandle.Set();
                        BondedStateUpdated();
                        Tracer.Trace($"Bonding failed State {State} - {BondedState} - {con}");
                    }
                    else
                        Tracer.Trace($"Bonding started State {State} - {BondedState} - {con}");
                    await Task.Run(() =>
                    {
                        // Polls every 2.5 seconds, or sooner when BondedStateUpdated sets the
                        // handle, while connected and not yet bonded; it ends once bonded or when
                        // the connection is lost.
                        while (con && this.State == BLEDeviceState.Connected && this.BondedState != BLEBondState.Bonded)
                        {
                            bondStateHandle.WaitOne(2500);
                            Tracer.Trace($"Current State {State} - {BondedState} - {con}");
                            // A fall back to Unbounded restarts bonding with Android.
                            if (this.BondedState == BLEBondState.Unbounded)
                            {
                                device.CreateBond();
                            }
                            bondStateHandle.Reset();
                        }
                    });
                    Tracer.Trace($"End bonding {this.UUID} {this.BondedState}");
                    bondState.SetResult(this.BondedState);
                    // The action removes itself from the queue after the bond state is final.
                    owner.PopAction(this);
                }
            });
            return bondState.Task;
        }

        public BLEBondState BondedState
        {
            get
            {
                // Read live from Android on each access; any state other than the three mapped
                // below becomes Unavailable.
                var bondState = device.BondState;
                Tracer.Trace($"{this.UUID} BondedState {bondState}");
                switch (bondState)
                {
                    case Bond.None: return BLEBondState.Unbounded;
                    case Bond.Bonding: return BLEBondState.Bonding;
                    case Bond.Bonded: return BLEBondState.Bonded;
                    default: return BLEBondState.Unavailable;
                }
            }
        }

        internal void BondedStateUpdated()
        {
            // Compared with the last seen value, so the event fires and the bonding loop wakes
            // only when the state actually changes.
            if (bondedState != this.BondedState)
            {
                bondedState = this.BondedState;
                OnDeviceBondStateChanged?.Invoke(this);
                bondStateHandle.Set();
            }
        }

        public event DeviceBondStateChanged OnDeviceBondStateChanged;

        /// <summary>
        /// Calls the gatt object's non-public refresh method through Java reflection; any exception
        /// is swallowed, so where the method is absent nothing happens.
        /// </summary>
        private void RefreshDeviceCache(BluetoothGatt gatt)
        {
            // get the refresh method
            try
            {
                BluetoothGatt localGatt = gatt;
                Method mRefreshMethod = localGatt.Class.GetMethod("refresh");

                if (mRefreshMethod != null)
                {
                    // call the refresh method
                    mRefreshMethod.Invoke(localGatt);
                }
            }
            catch (Exception) { }
        }
        public async Task<List<IBLEService>> DiscoverServices(List<Guid> serviceUUIDs)
        {
            // Checked before the lock to skip locking once services exist, and again inside it so
            // callers queued behind the first discovery reuse its result.
            if (services.Count == 0)
            {
                Tracer.Trace($"{this.UUID} Will do service discovery");
                using (await discoverLock.LockAsync())
                {
                    if (services.Count == 0)
                    {
                        Tracer.Trace($"{this.UUID} Does service discovery");
                        discoverSuccess = true;
                        discoverServicesHandle.Reset();
                        owner.DiscoverServices(this);
                        await Task.Run(() =>
                        {
                            discoverServicesHandle.WaitOne(10000);
                        });
                        // An empty table after up to ten seconds, whether from timeout, failure or
                        // a device with no services, is treated as a broken link: the device is
                        // disconnected, a reconnect is started without being awaited, and the call
                        // throws.
                        if (Services.Count == 0)
                        {
                            // Lets force disconnect
                            Tracer.Trace($"{this.UUID} Reconnecting because service discovery failed");
                            await Disconnect();
                            Connect();
                            throw new BLEDeviceDisconnectedException(this);
                        }
                        else
                        {
                            Tracer.Trace($"{this.UUID} Done service discovery {disconnected} {discoverSuccess}");
                            // With services present, an explicit disconnect still throws a
                            // disconnection, and a failed discovery throws a device error.
                            if (disconnected)
                            {
                                throw new BLEDeviceDisconnectedException(this);
                            }
                            else if (!discoverSuccess)
                            {
                                throw new BLEDeviceException(this);
                            }
                        }
                    }
                }
            }
            // A null or empty filter returns every service; otherwise results follow the requested
            // order and unknown UUIDs are omitted.
            if (serviceUUIDs == null || serviceUUIDs.Count == 0)
            {
                return new List<IBLEService>(services.Values);
            }
            else
            {
                List<IBLEService> ret = new List<IBLEService>();
                foreach (var uuid in serviceUUIDs)
                {
                    if (services.TryGetValue(uuid, out IBLEService ser))
                    {
                        ret.Add(ser);
                    }
                }
                return ret;
            }
        }

        public string Name { get { return device.Name; } }
        public Guid UUID { get { return DeviceToUUID(device); } }
        public BLEDeviceState State
        {
            get
            {
                // Without a gatt object, or while the adapter is not on, the device is reported
                // Disconnected whatever the system says; GATT profile states other than Connected
                // and Connecting also map to Disconnected.
                if (gattDevice != null && owner.State == BLEState.On)
                {
                    var state = owner.bluetoothManager.GetConnectionState(device, ProfileType.Gatt);
                    switch (state)
                    {
                        case ProfileState.Connected: return BLEDeviceState.Connected;
                        case ProfileState.Connecting: return BLEDeviceState.Connecting;
                    }
                }
                return BLEDeviceState.Disconnected;
            }
        }
        public List<IBLEService> Services { get { return new List<IBLEService>(services.Values); } }

        internal async void StateChanged(bool force = false)
        {
            // The MTU reset runs on every call that sees Disconnected, even when the change is
            // ignored below.
            if (this.State == BLEDeviceState.Disconnected)
            {
                mtuSize = 23;
                requestedMtu = false;
            }
            if (this.WillReconnect == FailedReconnectState.Normal)
            {
                // Events are raised only when the state differs from LastState, unless force is
                // set.
                if (LastState != this.State || force)
                {
                    LastState = this.State;
                    switch (this.State)
                    {
                        case BLEDeviceState.Disconnected:
                            mtuSize = 23;
                            owner.EmptyQueue(this);
                            WillReconnect = FailedReconnectState.Normal;
                            
                            // Wrappers are invalidated and cleared so that the next
                            // DiscoverServices call builds fresh ones from the new connection.
                            // Under the lock: the waits they release can wake a Disconnect on
                            // another thread, whose StateChanged tears down the same services.
                            lock (services)
                            {
                                foreach (var ser in services.Values)
                                {
                                    ((BLEDroidService)ser).Disconnected();
                                }
                                services.Clear();
                            }
                            // After an explicit disconnect the field is cleared before the yield,
                            // so State reports Disconnected at once, and Close runs after the
                            // Task.Yield.
                            if (disconnected)
                            {
                                discoverServicesHandle.Set();
                                bondStateHandle.Set();
                                mtuSizeHandler.Set();
                                if (gattDevice != null)
                                {
                                    BluetoothGatt cacheGatt = gattDevice;

                                    gattDevice = null;
                                    await Task.Yield();
                                    cacheGatt.Close();
                                }
                            }
                            else
                            {
                                // After an unexpected drop the gatt object is kept for
                                // reconnection; once the Set at the end of this method releases
                                // waiters, the posted check resets connectionStateHandle if the
                                // link is still down, so a later wait blocks until the next
                                // change.
                                discoverServicesHandle.Set();
                                bondStateHandle.Set();
                                mtuSizeHandler.Set();
                                if (owner.State == BLEState.On)
                                {
                                    using (var handler = new Android.OS.Handler(Android.OS.Looper.MainLooper))
                                        handler.Post(async () =>
                                    {
                                        if (!disconnected)
                                        {
                                            if (this.State != BLEDeviceState.Connected)
                                                connectionStateHandle.Reset();
                                        }
                                    });
                                }
                                else
                                {
                                    connectionStateHandle.Set();
                                }
                            }
                            break;
                        case BLEDeviceState.Connected:
                            // RSSI polling stops while disconnected, so it is restarted here if
                            // anyone is subscribed.
                            if (onRSSIReceived != null && onRSSIReceived.GetInvocationList().Length > 0)
                            {
                                owner.AddToQueue(this, () =>
                                {
                                    gattDevice?.ReadRemoteRssi();
                                });
                            }
                            break;
                        default:
                            // Any other state, such as Connecting, also invalidates the wrappers
                            // and releases the discovery and bonding waits, but it neither empties
                            // the queue nor resets the MTU.
                            foreach (var ser in services.Values)
                            {
                                ((BLEDroidService)ser).Disconnected();
                            }
                            discoverServicesHandle.Set();
                            bondStateHandle.Set();
                            services.Clear();
                            break;
                    }
                    // Set for every reported change, releasing Connect and Disconnect waits.
                    connectionStateHandle.Set();
                    OnDeviceStateChanged?.Invoke(this);
                }
            }
            else
            {
                Tracer.Trace($"{device.Address} ignoring state change {this.State}");
            }
        }
        event RSSINotify onRSSIReceived;
        /// <summary>
        /// Adding the first subscriber while connected starts polling, and OnRSSI keeps it going;
        /// removing a handler only detaches it, and polling stops by itself once no subscribers
        /// remain.
        /// </summary>
        public event RSSINotify OnRSSIReceived
        {
            add { AddRSSINotificationListener(value); }
            remove { RemoveRSSINotificationListener(value); }
        }
        private void AddRSSINotificationListener(RSSINotify notify)
        {
            onRSSIReceived += notify;
            if (onRSSIReceived.GetInvocationList().Length == 1)
            {
                if (this.State == BLEDeviceState.Connected)
                {
                    owner.AddToQueue(this, () =>
                    {
                        gattDevice.ReadRemoteRssi();
                    });
                }
            }
        }
        private void RemoveRSSINotificationListener(RSSINotify notify)
        {
            onRSSIReceived -= notify;
        }
        internal async void OnRSSI(int rssi)
        {
            // Delivers the reading, then queues the next read after a one-second delay if the
            // device is still connected and still has subscribers, checked both before and after
            // the delay.
            onRSSIReceived?.Invoke(this, rssi);
            if (this.State == BLEDeviceState.Connected && onRSSIReceived != null && onRSSIReceived.GetInvocationList().Length > 0)
            {
                await Task.Delay(1000);
                if (this.State == BLEDeviceState.Connected && onRSSIReceived != null && onRSSIReceived.GetInvocationList().Length > 0)
                    owner.AddToQueue(this, () =>
                    {
                        gattDevice.ReadRemoteRssi();
                    });
            }
        }

        /// <summary>
        /// The six colon-separated hex octets of the address fill bytes 0 to 5, and bytes 6 to 15
        /// come from BASE_UUID. Example: "AA:BB:CC:DD:EE:FF" gives b[0..5] = AA BB CC DD EE FF and
        /// i = 6, then BASE_UUID[6..15] is copied into b[6..15].
        /// </summary>
        internal static Guid DeviceToUUID(BluetoothDevice device)
        {
            String uuid = device.Address;
            byte[] b = new byte[16];
            int i = 0;
            foreach (string s in uuid.Split(':'))
            {
                 b[i++] = byte.Parse(s, System.Globalization.NumberStyles.HexNumber);
            }
            // i is the number of octets parsed, so the copy fills exactly the bytes that follow
            // them.
            Array.Copy(BASE_UUID, i, b, i, b.Length - i);
            return new Guid(b);
        }
        /// <summary>
        /// Guid.ToByteArray returns the bytes passed to the Guid(byte[]) constructor, so the first
        /// six form the address again; the example above returns "AA:BB:CC:DD:EE:FF" in uppercase
        /// hex, and the remaining bytes are ignored.
        /// </summary>
        internal static string GuidToAddress(Guid identifier)
        {
            var data = identifier.ToByteArray();
            StringBuilder sb = new StringBuilder();
            for(int i=0;i<6;i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append(":");
                }
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}

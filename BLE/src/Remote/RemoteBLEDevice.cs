using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BLE.Remote
{
    /// <summary>
    /// Remote peripheral device.
    /// </summary>
    internal class RemoteBLEDevice : IBLEDevice
    {
        /// <summary>
        /// The same list instance is returned on every call and is cleared when the device
        /// disconnects, so callers holding it see it emptied.
        /// </summary>
        public List<IBLEService> Services
        {
            get
            {
                return services;
            }
        }

        public event DeviceBondStateChanged OnDeviceBondStateChanged;

        public event DeviceStateChanged OnDeviceStateChanged;

        public event DeviceNameChanged OnDeviceNameChanged;

        /// <summary>
        /// Backing delegate for OnRSSIReceived; its listener count decides when the manager is
        /// asked to start or stop RSSI reporting.
        /// </summary>
        private event RSSINotify rssiListerners;

        /// <summary>
        /// All handles are manual-reset, so each waiting method calls Reset before sending its
        /// command and the reply handler calls Set.
        /// </summary>
        private EventWaitHandle connectionStateHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle bondStateHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle serviceDiscoveryStateHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
        private EventWaitHandle mtuHandler = new EventWaitHandle(false, EventResetMode.ManualReset);

        private BLEBondState bondState = BLEBondState.Unavailable;
        private List<IBLEService> services = new List<IBLEService>();
        private RemoteBLEManager manager;
        private string name;
        /// <summary>
        /// Starts at 23 until an OnMTU reply reports the negotiated size.
        /// </summary>
        private int mtu = 23;

        /// <summary>
        /// Used to create a device.
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="name"></param>
        /// <param name="uuid"></param>
        /// <param name="state"></param>
        internal RemoteBLEDevice(RemoteBLEManager manager, string name, Guid uuid, BLEDeviceState state)
        {
            this.manager = manager;
            this.Name = name;
            this.UUID = uuid;
            this.State = state;
        }

        /// <summary>
        /// Update the device RSSI.
        /// </summary>
        /// <param name="rssi"></param>
        internal void UpdateRSSI(int rssi)
        {
            rssiListerners?.Invoke(this, rssi);
        }

        /// <summary>
        /// Update the device state.
        /// </summary>
        /// <param name="state"></param>
        internal void UpdateState(BLEDeviceState state)
        {
            if (State != state)
            {
                State = state;
                // Cached services are dropped before listeners run, so handlers of a disconnect
                // already see an empty Services list.
                if (state == BLEDeviceState.Disconnected)
                {
                    Disconnected();
                }
                OnDeviceStateChanged?.Invoke(this);
                // Wakes Connect, Disconnect and any waiter on a state change, whatever the new
                // state is.
                connectionStateHandle.Set();
            }
        }

        /// <summary>
        /// Name of the device.
        /// </summary>
        public string Name
        {
            get
            {
                // An empty name is returned as is; only a null name falls back to the UUID text.
                return name ?? UUID.ToString();
            }
            set
            {
                // The event fires only when the value actually changes, so repeated scan results
                // with the same name stay silent.
                if (name != value) {
                    name = value;
                    OnDeviceNameChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Device state.
        /// </summary>
        public BLEDeviceState State { get; private set; }

        /// <summary>
        /// Device unique identifier
        /// </summary>
        public Guid UUID { get; private set; }

        /// <summary>
        /// Connect to device.
        /// </summary>
        /// <param name="timeout">The timeout for the connection to connect. Milliseconds</param>
        /// <param name="autoConnect">Automatically try to re-connect if the connection is dropped</param>
        /// <returns></returns>
        public async Task<BLEDeviceState> Connect(int timeout = -1, bool autoConnect = true)
        {
            // An already connected device sends no command and returns at once.
            if (State == BLEDeviceState.Connected) {
                return State;
            }
            else
            {
                // Reset comes before the command so a reply that arrives quickly still sets the
                // handle and is not lost.
                connectionStateHandle.Reset();

                manager.ConnectDevice(this);

                return await Task.Run(() =>
                {
                    if (timeout == -1)
                    {
                        // With no timeout, the first wake may be a move into Connecting; the loop
                        // keeps waiting until the state leaves Connecting.
                        connectionStateHandle.WaitOne();
                        while (State == BLEDeviceState.Connecting)
                        {
                            connectionStateHandle.Reset();
                            if (State == BLEDeviceState.Connecting)
                            {
                                connectionStateHandle.WaitOne(timeout);
                            }
                        }
                    }
                    else
                    {
                        // With a timeout, a single wait is made, so the returned state may still
                        // be Connecting or Disconnected if the device did not answer in time.
                        connectionStateHandle.WaitOne(timeout);
                    }
                    return State;
                });
            }
        }

        /// <summary>
        /// Create bond to device. This method will also trigger the bond dialog window on some operating systems.
        /// </summary>
        /// <returns></returns>
        public async Task<BLEBondState> CreateBond()
        {
            if (bondState != BLEBondState.Bonded)
            {
                bondStateHandle.Reset();

                manager.CreateBond(this);

                return await Task.Run(() =>
                {
                    // Polls every 500 ms and stops once bonded or once the device is no longer
                    // connected; Disconnected sets the handle so a drop ends the loop.
                    while (State == BLEDeviceState.Connected && bondState != BLEBondState.Bonded)
                    {
                        bondStateHandle.WaitOne(500);
                    }
                    return BondedState;
                });
            }
            return BLEBondState.Bonded;
        }

        /// <summary>
        /// Request a new mtu size.
        /// </summary>
        /// <param name="mtu">The size to request. Note that the request might not be granted.</param>
        /// <returns></returns>
        public async Task<uint> RequestMTU(uint mtu)
        {
            // The handle is reset before sending so the OnMTU reply cannot slip in between.
            mtuHandler.Reset();
            manager.RequestMTU(this, (int)mtu);
            await Task.Run(()=> {
                // Waits with the bond timeout; if no reply arrives the method still returns.
                mtuHandler.WaitOne(RemoteSettings.CREATE_BOND_TIMEOUT);
            });
            // Returns the requested size, not the granted one; read MTU for the value the remote
            // reported.
            return mtu;
        }

        /// <summary>
        /// The current MTU size available for the connection.
        /// </summary>
        public UInt32 MTU => (UInt32)mtu;

        /// <summary>
        /// Update the MTU.
        /// </summary>
        /// <param name="size"></param>
        internal void OntMtu(int size)
        {
            mtu = size;
            mtuHandler.Set();
        }

        /// <summary>
        /// Device bonded state.
        /// </summary>
        public BLEBondState BondedState
        {
            get
            {
                return bondState;
            }
            internal set
            {
                bondState = value;
            }
        }

        /// <summary>
        /// Bond state changed.
        /// </summary>
        /// <param name="state"></param>
        internal void BondStateChanged(BLEBondState state)
        {
            if (bondState != state)
            {
                BondedState = state;
                // Set before raising the event so CreateBond wakes even if a listener throws.
                bondStateHandle.Set();
                OnDeviceBondStateChanged?.Invoke(this);
            }
        }

        /// <summary>
        /// Disconnect from device.
        /// </summary>
        /// <returns></returns>
        public async Task<BLEDeviceState> Disconnect()
        {
            if (State != BLEDeviceState.Disconnected)
            {
                connectionStateHandle.Reset();

                manager.DisconnectDevice(this);

                await Task.Run(() =>
                {
                    connectionStateHandle.WaitOne(RemoteSettings.DISCONNECT_TIMEOUT);
                });
            }
            else
            {
                // Sent even when already disconnected so the remote side can drop a pending
                // connection; no wait is made.
                manager.DisconnectDevice(this);
            }
            return State;
        }

        /// <summary>
        /// Used to find a service.
        /// </summary>
        /// <param name="serviceUUID"></param>
        /// <returns></returns>
        private IBLEService GetService(Guid serviceUUID)
        {
            foreach (IBLEService service in services)
            {
                if (service.UUID.Equals(serviceUUID))
                {
                    return service;
                }
            }
            return null;
        }

        /// <summary>
        /// Discover services on a device. This method will cache the found services.
        /// </summary>
        /// <param name="serviceUUIDs"></param>
        /// <returns></returns>
        public async Task<List<IBLEService>> DiscoverServices(List<Guid> serviceUUIDs = null)
        {
            // An empty filter means all services: nothing is counted missing and discovery runs
            // with an empty list.
            serviceUUIDs = serviceUUIDs ?? new List<Guid>();
            List<Guid> missingServices = new List<Guid>();
            if (services != null)
            {
                foreach (Guid serviceUUID in serviceUUIDs)
                {
                    if (GetService(serviceUUID) == null)
                    {
                        missingServices.Add(serviceUUID);
                    }
                }
            }

            // Only a non-empty filter that is fully cached skips the round trip; an empty filter
            // always asks the remote again.
            if (serviceUUIDs != null && serviceUUIDs.Count > 0 && missingServices.Count == 0)
            {
                return MapRequestedToFoundServices(serviceUUIDs);
            }

            serviceDiscoveryStateHandle.Reset();
            // Only services not yet cached are requested.
            manager.DiscoverServices(this, missingServices);
            await Task.Run(() =>
            {
                // On timeout the cache is mapped as it stands, so the result can be shorter than
                // the filter.
                serviceDiscoveryStateHandle.WaitOne(RemoteSettings.DISCOVER_TIMEOUT);
            });

            return MapRequestedToFoundServices(serviceUUIDs);
        }

        /// <summary>
        /// Internal method to map requested services to found services.
        /// </summary>
        /// <param name="serviceUUIDs">List of requested services.</param>
        /// <returns>List of found services that has been requested.</returns>
        private List<IBLEService> MapRequestedToFoundServices(List<Guid> serviceUUIDs)
        {
            List<IBLEService> foundServices = new List<IBLEService>();
            // An empty list returns every cached service.
            if (serviceUUIDs == null || serviceUUIDs.Count == 0)
            {
                foundServices.AddRange(services);
            }
            else
            {
                foreach (Guid serviceUUID in serviceUUIDs)
                {
                    IBLEService service = GetService(serviceUUID);
                    if (service != null)
                    {
                        foundServices.Add(service);
                    }
                }
            }
            return foundServices;
        }

        public event RSSINotify OnRSSIReceived
        {
            add
            {
                rssiListerners += value;

                // The first listener starts RSSI reporting on the remote side; later ones reuse
                // it.
                if(rssiListerners.GetInvocationList().Length == 1)
                {
                    manager.RegisterRSSI(this);
                }
            }
            remove
            {
                rssiListerners -= value;

                // After removing the last listener the delegate is null, which triggers the
                // unregister command.
                if (rssiListerners == null || rssiListerners.GetInvocationList().Length == 0)
                {
                    manager.UnregisterRSSI(this);
                }
            }
        }

        /// <summary>
        /// Payload at position: a 4-byte count, then that many UUIDs. Already cached services are
        /// skipped, so repeated discovery never duplicates entries.
        /// </summary>
        internal void OnServiceDiscoveryCompleted(byte[] bytes, ref int position)
        {
            Int32 numServices = BitConverter.ToInt32(bytes, position);
            position += 4;

            for (int n = 0; n < numServices; n++)
            {
                Guid serviceUUID = MarshallingUtility.DeserializeUUID(bytes, ref position);

                if (GetService(serviceUUID) == null)
                {
                    services.Add(new RemoteBLEService(manager, this, serviceUUID));
                }
            }
            serviceDiscoveryStateHandle.Set();
        }

        /// <summary>
        /// Reset all handles and caches.
        /// </summary>
        internal void Disconnected()
        {
            // Releases any CreateBond or Connect waiter so it rechecks the state instead of
            // waiting out its timeout.
            bondStateHandle.Set();

            connectionStateHandle.Set();

            foreach (IBLEService service in services)
            {
                (service as RemoteBLEService).Disconnected();
            }

            // Characteristics are told first so their own waiters are released before the services
            // are dropped.
            services.Clear();
        }
    }
}

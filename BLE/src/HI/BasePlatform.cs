/*
 * Shared base for hearing-instrument platforms on top of a BLE device. It tracks connection state,
 * caches property objects by type name, passes characteristic changes on to registered listeners,
 * and supplies default trusted-bond and readout behaviour that subclasses override.
 * InitializePlatform must be called once; after that, device state changes drive
 * DeviceConnectionChanged, which re-initialises the subclass after each reconnect and signals
 * connectedEvent. WaitForConnect blocks on that event, and Disconnect sets
 * disconnectedFromPlatform so that waiters wake and throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BLE.GATT;

namespace BLE.HI
{
	internal abstract class BasePlatform : IHIPlatform {
		#region Properties

		internal IBLEDevice device;

		internal Dictionary<string, IHIProperty> properties = new Dictionary<string, IHIProperty>();
		/// <summary>
		/// Maps a characteristic UUID to its callbacks. An entry exists only while it has at least
		/// one callback, and whether it exists decides if a device-level listener is registered.
		/// </summary>
		internal Dictionary<Guid, List<DataChanged>> listeners = new Dictionary<Guid, List<DataChanged>>();

		internal BLE.GATT.GATTServerDescription serverDescription;

		/// <summary>
		/// Set only by Disconnect; it tells WaitForConnect that the wake-up came from an explicit
		/// disconnect rather than a reconnect.
		/// </summary>
		internal bool disconnectedFromPlatform;
		/// <summary>
		/// Makes Disconnected run once per loss of connection, even when the device reports several
		/// non-connected states in a row. It is cleared again on reconnect.
		/// </summary>
		internal bool disconnectedWasCalled;

		internal HIPlatformConnectionState state;
		/// <summary>
		/// Set while connected, and briefly on disconnect to release waiters; WaitForConnect blocks
		/// on it.
		/// </summary>
		internal System.Threading.ManualResetEvent connectedEvent = new System.Threading.ManualResetEvent(false);

        internal IHIPlatformDebugHook debugHook;
		internal HIInterfaceType interfaceType;

        OperationQueue<object> operations = new OperationQueue<object>();

		#endregion

		#region HIPlatform API => Must be overridden in subclasses!

		public OperationQueue<object> Operations { get { return operations; } }
		public bool UseQueue { get; set; }

		public abstract Task<byte[]> GetData(Guid uuid);
		public abstract Task SetData(Guid uuid, byte[] data);

		public abstract Task Read(IHIProperty[] properties, HIProgressReading progress = null);
		public abstract Task AddChangeListeners(IHIProperty[] properties, PropertyChanged changeListeners);

        public virtual IHIPlatformDebugHook DebugHook { get { return debugHook; } set { debugHook = value; } }
        public HIInterfaceType InterfaceType { get { return interfaceType; } set { interfaceType = value; } }

		/// <summary>
		/// The state fields are reset before the already-initialised check, so a second call still
		/// switches State to Connecting before it throws.
		/// </summary>
		public virtual async Task InitializePlatform(IBLEDevice device, BLE.GATT.GATTServerDescription serverDescription) {
			
            State = HIPlatformConnectionState.Connecting;
			TrustedBondMethod = HIPlatformTrustedBondMethod.None;
            TrustedBondStarted = new DateTime();
			disconnectedFromPlatform = false;

			if (this.device != null)
				throw new PlatformAlreadyInitializedException();

            this.device = device;
			this.serverDescription = serverDescription;
			this.device.OnDeviceStateChanged += DeviceConnectionChanged;

			// If already connected, manually call ReInitializeAfterReconnect
			if (this.device.State == BLEDeviceState.Connected) {
				await device.RequestMTU(GNConstants.NormalMTU);
				// DeviceConnectionChanged will not be called, as the device.State
				// is already Connected, so ReInitializeAfterReconnect will not 
				// be called, nor set the ConnectedEvent. We therefore call
				// both manually...
				connectedEvent.Set();
				try {
					await ReInitializeAfterReconnect();

					// State is promoted only if ReInitializeAfterReconnect left it at Connecting.
					// A subclass that moved it elsewhere, for example to WaitingForBoot, keeps its
					// own value.
					if (State == HIPlatformConnectionState.Connecting)
						State = InitialConnectedState;
				}
				catch (BLEDeviceDisconnectedException) {

				}
			}
        }

        public IBLEDevice Device { get { return device; } }

		public BLE.GATT.GATTServerDescription ServerDescription { get { return serverDescription; } }

        #endregion

        #region Trusted Bond Support

        public virtual TrustedBondInformation? CurrentTrustedBondInformation { get { return null; } }
        public virtual bool InTrustedBondCreation { get { return false; } }

        /// <summary>
        /// Handles three cases: connected (re-initialise, then promote the state), disconnecting
        /// (state becomes Disconnected) and any other state (state becomes Connecting while a
        /// reconnect is awaited). No branch overwrites WaitingForBoot.
        /// </summary>
        async void DeviceConnectionChanged(IBLEDevice device) {

			if (device.State == BLEDeviceState.Connected) // Reconnected
            {
				disconnectedWasCalled = false;

				try {
					await this.device.RequestMTU(GNConstants.NormalMTU);
					// While waiting for boot, the state and re-initialisation are left alone; only
					// the MTU request and the event signal happen.
					if (State != HIPlatformConnectionState.WaitingForBoot) {
						State = HIPlatformConnectionState.Connecting;

						await ReInitializeAfterReconnect();

						if (State == HIPlatformConnectionState.Connecting) {
							if (InitialConnectedState == HIPlatformConnectionState.TrustedConnected) {
								// When the target state is TrustedConnected, a 2-second pause
								// comes before that state is announced.
								await Task.Delay(2000);
							}
							State = InitialConnectedState;
						}
					}

					// This line is skipped when a BLEDeviceException is caught, so WaitForConnect
					// keeps waiting until a later reconnect or disconnect sets the event.
					connectedEvent.Set();
				}
				catch (BLEDeviceException) {
					// Serverdescription may be invalid
					// Connection failed for some reason
				}
			}
            else if (device.State == BLEDeviceState.Disconnecting) {
                if (!disconnectedWasCalled) {
                    disconnectedWasCalled = true;
                    Disconnected();

                    // Disconnected() has just set the event to release waiters. Resetting it
                    // afterwards makes later WaitForConnect calls block until the next reconnect.
                    connectedEvent.Reset();
                    if (State != HIPlatformConnectionState.WaitingForBoot) {
                        State = HIPlatformConnectionState.Disconnected;
                    }
                }
            }
            else {
                if (!disconnectedWasCalled) {
                    disconnectedWasCalled = true;
                    Disconnected();

                    connectedEvent.Reset();
                    if (State != HIPlatformConnectionState.WaitingForBoot) {
                        // Unlike the Disconnecting branch, this leaves the state at Connecting,
                        // replacing the Disconnected value that Disconnected() just set.
                        State = HIPlatformConnectionState.Connecting;
                    }
                }
            }
		}

		internal async Task WaitForConnect() {

            // We use an Task here for awaiting the event, otherwise the below flag-check will use the UI-thread instead of a BackgroundThread
			await Task.Run(() => { connectedEvent.WaitOne(); });

			//When the device is disconnected from the HI Platform we exit the waiting-connection and throw an exception!
			if (disconnectedFromPlatform) {
				// disconnectedFromPlatform is true only after Disconnect, whose call to
				// Disconnected sets the event and wakes this wait.
				throw new BLEDeviceDisconnectedException(device);
			}
		}

		// Some properties are connected to a special device that we know how to communicate with
		// We want to support that by allowing some listners to be attached to the raw device, instead
		// of the services on the platform

		public bool HasSupport(Guid uuid) {
			return serverDescription.LookupCharacteristicsByUUID(uuid) != null;
		}

		// Attach a listener to a service
		public void AddListener(Guid uuid, DataChanged listener) {

			// The first listener for a UUID also registers the device-level listener; later ones
			// are only appended. Adding the same delegate twice stores it twice.
			if (HasSupport(uuid)) {
				
				if (!listeners.ContainsKey(uuid)) {
					listeners.Add(uuid, new List<DataChanged>());
					AddDeviceListener(uuid);
				}

				listeners[uuid].Add(listener);
			}
			else throw new HIUnsupportedException(device);
		}

		// Removes a listener from a service
		public void RemoveListener(Guid uuid, DataChanged listener) {
			// Unknown UUIDs and delegates are ignored. Each call removes one occurrence, and the
			// device-level listener is dropped when the last one goes.
			if (HasSupport(uuid) && listeners.ContainsKey(uuid)) {
				var list = listeners[uuid];

				if (list.Contains(listener)) {
					list.Remove(listener);

					if (list.Count == 0) {
						listeners.Remove(uuid);
						RemoveDeviceListener(uuid);
					}
				}
			}
		}

		internal abstract void AddDeviceListener(Guid uuid);
		internal abstract void RemoveDeviceListener(Guid uuid);

		internal abstract Task ReInitializeAfterReconnect();

		#region Trusted bond

		public virtual Task CreateTrustedBond() { return Task.FromResult<object>(null); }
		public virtual bool TrustedBond { get { return true; } }

		internal void CharacteristicChanged(IBLECharacteristics characteristics) {

			// Notify all listeners
			if (listeners.ContainsKey(characteristics.UUID)) {
				// Iterates over a copy, so a listener may add or remove listeners during its
				// callback.
				foreach (var listener in listeners[characteristics.UUID].ToArray()) {
					listener.Invoke(characteristics.UUID, characteristics.Data);
				}
			}
		}

		/// <summary>
		/// Properties are cached by the type's full name. On a miss, the subclass's
		/// InitializeProperty is expected to add the entry; if it does not, default(T) is returned.
		/// </summary>
		public async Task<T> Get<T>() where T : IHIProperty {
            var name = typeof(T).FullName;
			if (properties.ContainsKey(name))
				return (T) properties[name];
			await InitializeProperty(name);
			if (properties.ContainsKey(name))
				return (T) properties[name];
			return default(T);
		}

        public async Task<IHIProperty> GetProperty(Type property) {
            string name = property.FullName;
            if (properties.ContainsKey(name)) {
                return properties[name];
            }
            
            await InitializeProperty(name);

            if (properties.ContainsKey(name)) {
                return properties[name];
            }

            return null;
        }

		internal abstract Task InitializeProperty(string name, bool create = true, bool force = false);

		#endregion
		#endregion

		internal virtual IHIProperty CreateProperty(GATTCharacteristic gc) {

			// Type.GetType returns null for a name it cannot resolve, and then no property is
			// created.
			var t = Type.GetType(gc.AssemblyName);
			if (t != null)
				return (IHIProperty) Activator.CreateInstance(t);

			return null;
		}

		#region State Handling

		public event ConnectionStateChanged OnConnectionStateChanged;
		public event TustedConnectionLost OnLostTrustedConnection;

		internal void NotifyConnectionStateChanged() {
			OnConnectionStateChanged?.Invoke(this, State);
		}

		internal void NotifyLostTrustedConnection() {
			OnLostTrustedConnection?.Invoke(this);
		}

		public HIPlatformConnectionState State {
			get {
                return state;
			}
			internal set {
				var oldState = state;
				state = value;
				// Listeners are notified only on an actual change, so assigning the same state
				// again raises nothing.
				if (oldState != state) {
					NotifyConnectionStateChanged();
				}
			}
		}

		#endregion

		#region Control Methods

		/// <summary>
		/// Properties are told first, while still cached. The handler is removed before
		/// device.Disconnect so that no state callback re-enters the platform. The device field
		/// stays assigned, so InitializePlatform throws if called again on this instance.
		/// </summary>
		internal virtual void Disconnect() {
            foreach (IHIProperty p in properties.Values) {
                PlatformProperty pp = p as PlatformProperty;
                if (pp != null) pp.Disconnected();
            }

			disconnectedFromPlatform = true;
			device.OnDeviceStateChanged -= DeviceConnectionChanged;
			device.Disconnect();
			properties.Clear();
			listeners.Clear();
            UseQueue = false;
            State = HIPlatformConnectionState.Disconnected;
            Disconnected();
		}

		#endregion

		#region Information Access

		public HIPlatformTrustedBondMethod TrustedBondMethod { get; internal set; }

		public virtual Task<uint> GetPasscodeAttempsLeft() {
			return Task.FromResult<uint>(0);
		}

		public virtual Task<HIPlatformBatteryLevel> GetBatteryLevel() {
			return Task.FromResult<HIPlatformBatteryLevel>(HIPlatformBatteryLevel.Normal);
		}

		#endregion

		#region Trusted Bonds

		public virtual Task<TrustedBondInformation> CreateTrustedBondUsingBoot() {
			throw new CannotCreateTrustedBondException(device);
		}

		public virtual Task CreateTrustedBondForDFU() {
			throw new CannotCreateTrustedBondException(device);
		}

		public virtual Task<TrustedBondInformation> CreateTrustedBondUsingPasscode(string passcode) {
			throw new CannotCreateTrustedBondException(device);
		}

		/// <summary>
		/// Not virtual and completes at once, so subclasses cannot hook cancellation through it.
		/// </summary>
		public Task CancelCreateTrustedBond() {
			return Task.FromResult<object>(null);
		}

		public virtual Task EstablishTrustedBond(TrustedBondInformation information) {
			throw new CannotCreateTrustedBondException(device);
		}

		public DateTime TrustedBondStarted { get; internal set; }

		#endregion

		#region Direct Streaming

		internal virtual void Disconnected() {
			// Releases any WaitForConnect caller, which then checks disconnectedFromPlatform to
			// decide whether to throw.
			connectedEvent.Set();
			if (State != HIPlatformConnectionState.WaitingForBoot)
				State = HIPlatformConnectionState.Disconnected;
			foreach (var pp in properties.Values.OfType<BLE.HI.PlatformProperty>()) {
				pp.DeviceDisconnected();
			}
		}

		internal virtual HIPlatformConnectionState InitialConnectedState {
			get { return HIPlatformConnectionState.TrustedConnected; }
		}

		/// <summary>
		/// Resolves each characteristic's RefName to a property type. Characteristics with no
		/// resolvable type or property are skipped, readable ones are read first, and every service
		/// is added even if it ends up with no properties.
		/// </summary>
		public virtual async Task<BLE.Content.HIContent> ReadoutAllSettings()
        {
			GATTServerDescription bls = this.ServerDescription;
			var hic =  new BLE.Content.HIContent();
			foreach (GATTServiceDescription gsd in bls.Services) {
				BLE.Content.ServiceContent sic = new BLE.Content.ServiceContent();
				sic.Name = gsd.Name;
				sic.UUID = gsd.UUID;
				hic.Services.Add(sic);
				foreach (var chara in gsd.Characteristics) {

						var propertyType = Type.GetType(chara.RefName);
						IHIProperty hip = propertyType != null ? await GetProperty(propertyType) : null;
						if (hip != null) {

							if (hip.Readable)
								await hip.Read();

							var pic = new BLE.Content.PropertyContent();
							pic.Name = chara.Name;
							pic.Handle = chara.Handle;
							pic.UUID = chara.UUID;
							pic.Value = hip.Data;
							pic.Content = hip.ToString();
							sic.Properties.Add(pic);
						}
				}
			}

			return hic;
		}

		public async Task<IEnumerable<PlatformOS>> GetSupportedDirectStreamingPlatformOS() {
			// Only services whose UUIDs are mapper keys are requested, and a null result is
			// treated as no support.
			var services = await device.DiscoverServices(DirectStreamToPlatformMapper.Keys.ToList());
			if (services == null) return new List<PlatformOS>();

			return from x in services where DirectStreamToPlatformMapper.ContainsKey(x.UUID) select DirectStreamToPlatformMapper[x.UUID];
		}

		// Used for direct streaming
		internal readonly Dictionary<Guid, PlatformOS> DirectStreamToPlatformMapper = new Dictionary<Guid, PlatformOS>() {
			{ GNConstants.ASHAService, PlatformOS.Android },
			{ GNConstants.LeaService, PlatformOS.iOS }
		};

		#endregion
    }
}

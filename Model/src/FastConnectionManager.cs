/*
 * Manages the Bluetooth LE connections to the left and right hearing instruments. It finds devices
 * either by polling the system's connected-device list for a service or from seeded device ids. It
 * then connects each device, gets an HI platform for it, establishes or creates a trusted bond,
 * and attaches the platform to the matching live hearing instrument. Polling and discovery share
 * one AsyncLock and one CancellationTokenSource field, cancelPollSource; each new run replaces and
 * cancels that source, so only the latest run goes on. Results are reported through SetStates,
 * DiscoverProgress and TrustedBondPhase, and lock-in ids, entry-flow completion and bonds are kept
 * in the persistence manager and device storage. Initialize must run first, because it fetches
 * every collaborator and subscribes to BLE, pairing and model events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Threading;

using Common;
using BLE;
using BLE.HI;
using Nito.AsyncEx;
using Persistence;
using Newtonsoft.Json;
using CyveZo.XPlatform.BleIdentifier;

namespace Model
{
    class FastConnectionManager : IConnectionManager, IManager
	{
		/// <summary>
		/// Persisted model version. When the stored value differs, Initialize writes this one and
		/// may switch the user to lock-in mode.
		/// </summary>
		const int ModelVersion = 2;

		// State and variables
		HearingModel hearingModel;
		HearingSystem hearingSystemLive;

		/// <summary>
		/// Cleared by Reset. The list of devices that ConnectToDevice records is connectedDevice,
		/// further down.
		/// </summary>
		List<IBLEDevice> connectedDevices = new List<IBLEDevice> ();
		List<IBLEDevice> unavailableKnownDevices = new List<IBLEDevice> ();
		/// <summary>
		/// Platforms obtained by ConnectToDevice. HandlePlatformState checks all of their states
		/// before it sets the phase to TrustedConnected or leaves a platform waiting for boot.
		/// </summary>
		List<IHIPlatform> hiPlatformsToBeAttached = new List<IHIPlatform> ();
		/// <summary>
		/// One binding per attached platform. AttachPlatformToSystem adds it,
		/// CalculateDiscoveryProgress sums instrument progress over these, and
		/// GetHIPlatformBindingForHI looks one up by device UUID.
		/// </summary>
		List<IHIPlatformBinding> hiPlatformBindings = new List<IHIPlatformBinding> ();
		/// <summary>
		/// Exposed as HearingSystemDescriptor. Discovery writes the configuration, support status
		/// and bond requirements here.
		/// </summary>
		HearingSystemDescriptor hearingSystemDescriptor = new HearingSystemDescriptor();

		bool discoverySuspended = true;

		// Handle managers
		IBLEManager bleManager;
		IPairingProvider pairingProvider;
		IHIPlatformDeviceManager platformDeviceManager;
		DeviceStorage deviceStorage;
		Persistence.IPersistenceManager persistenceManager;
		IConnectionManagerConfiguration configurationManager;

		/// <summary>
		/// Bonds created by CreateTrustedBond in this session, keyed by device UUID.
		/// GetTrustedBondInformation checks this before device storage, and TriggerDiscoveryAttempt
		/// clears it.
		/// </summary>
		Dictionary<Guid, TrustedBondInformation> nonPersistentTrustedBondInformation = new Dictionary<Guid, TrustedBondInformation>();

        /// <summary>
        /// Last BLE state handled, so the state handler acts only on real changes unless forced.
        /// </summary>
        BLEState lastState;
		/// <summary>
		/// Demo mode as last seen, so model change events start or stop polling only when demo mode
		/// flips.
		/// </summary>
		bool lastDemoState;
		/// <summary>
		/// Devices to connect in the current run: stored lock-in ids from FillFoundDevicesList,
		/// seeded ids from TriggerDiscovery, or devices seen by PollForConnectedInstruments.
		/// </summary>
		List<IBLEDevice> foundDevices = new List<IBLEDevice>();
		/// <summary>
		/// Devices that ConnectToDevice has started on. PollForConnectedInstruments compares its
		/// count with devicesToFind, and CleanUpCurrentConnectionState disconnects every entry.
		/// </summary>
		List<IBLEDevice> connectedDevice = new List<IBLEDevice>();
		Stack<IBLEDevice> devicesToConnect = new Stack<IBLEDevice>();
		/// <summary>
		/// Platform per device, kept across reconnects so that ConnectToDevice reuses it instead of
		/// asking the platform manager again. Reset unsubscribes from each platform and disconnects
		/// it.
		/// </summary>
		Dictionary<IBLEDevice, IHIPlatform> cachedPlatforms = new Dictionary<IBLEDevice, IHIPlatform>();

		double discoverProgress = 0;

        ConnectionManagerDiscoverIdleStatus discoverIdleStatus;
		ConnectionManagerDiscoverState discoverState;
		ConnectionManagerTrustedBondPhase trustedBondPhase;

		/// <summary>
		/// True until the first StartPoll or TriggerDiscovery run gets the lock. While it is true,
		/// AppStateChanged acts on activation even when the configuration does not disconnect in
		/// background.
		/// </summary>
		bool firstLaunch = true;
		List<IBLEDevice> discoveredGNDevices = null;
        /// <summary>
        /// Set by AppStateChanged. It gates restarting the poll after BLE turns on and after a
        /// trusted connection is lost.
        /// </summary>
        public bool AppIsActive { get; private set; }

        /// <summary>
        /// Serialises StartPoll and TriggerDiscovery. Waiters pass their own run's token, so a run
        /// that has been replaced stops waiting once its token is cancelled.
        /// </summary>
        AsyncLock discoverLock = new AsyncLock();

        /// <summary>
        /// Set when a trusted connection is lost. If it is still set 10 seconds later, the poll
        /// restarts; AppStateChanged clears it on activation.
        /// </summary>
        bool establistWhenInForegroundNextTime = false;
        /// <summary>
        /// Service filter that DiscoverHearingSystem polls with; the single-device side lookup also
        /// reads a characteristic from this service.
        /// </summary>
        static readonly List<Guid> LeaServices = new List<Guid>() {
            GNConstants.LeaService
        };

        /// <summary>
        /// Fetches the collaborators, subscribes to pairing, model and BLE events, and then replays
        /// the current BLE state. The replay is forced when BLE is already On, so a fresh start
        /// with BLE on goes straight into polling. Every other member dereferences these fields, so
        /// this must finish before they are used.
        /// </summary>
        internal async Task Initialize(bool clearDeviceStorage)
		{
			deviceStorage = DeviceStorage.GetInstance();
			pairingProvider = await Singleton.Get<IPairingProvider>();
			configurationManager = await Singleton.Get<IConnectionManagerConfiguration>();
            persistenceManager = await Singleton.Get<Persistence.IPersistenceManager>();

			var m = await Singleton.Get<IHearingModel> ();

			hearingModel = m as HearingModel;
			hearingSystemLive = hearingModel.LiveHearingSystem as HearingSystem;

			bleManager = await Singleton.Get<IBLEManager> ();
			platformDeviceManager = await Singleton.Get<IHIPlatformDeviceManager> ();

			pairingProvider.OnPairingChanged += PairingProvider_OnPairingChanged;

			hearingModel.HearingSystemChanged += HearingModel_HearingSystemChanged;

			// On a model version change, a user with no OS-level pairing but with stored lock-in
			// ids is moved to lock-in mode. StartPoll then reconnects by stored id instead of
			// polling for OS-paired devices.
			if (persistenceManager.ModelVersion() != ModelVersion)
			{
				persistenceManager.ModelVersion(ModelVersion);

				if (pairingProvider.Configuration == PairingConfiguration.None && persistenceManager.AnyLockedInInstruments())
				{
					persistenceManager.UsesLockedInInstrument(true);
				}
			}

			bleManager.OnStateChanged += BleManager_OnStateChanged;
			BleManager_OnStateChanged(bleManager.State, bleManager.State == BLEState.On);

            lastDemoState = hearingModel.DemoMode;
		}

		/// <summary>
		/// Clears the per-run lists, starts disconnecting each recorded device, detaches each
		/// binding and disconnects each cached platform, ignoring failures in every step.
		/// descriptorState also resets the descriptor and the bimodal lock-in and flushes settings.
		/// discoverState sets Undecided/NotIdle and zero progress. The returned task completes when
		/// the device disconnects finish.
		/// </summary>
		public Task Reset(bool descriptorState, bool discoverState)
		{
			this.Log("Reset(" + descriptorState + ", " + discoverState + ")");

			var discover = Singleton.Get<IHIPlatformDeviceManager>().Result;
			// Snapshots are taken before clearing, so the loops below still reach every device,
			// binding and platform.
			var cd = this.connectedDevice.ToArray();
			var bindings = this.hiPlatformBindings.ToArray();
			var plts = this.cachedPlatforms.ToArray();

            this.TrustedBondPhase = ConnectionManagerTrustedBondPhase.None;
            hiPlatformsToBeAttached.Clear();
            hiPlatformBindings.Clear();
            connectedDevices.Clear();
			cachedPlatforms.Clear();
			unavailableKnownDevices.Clear();

			// Stopping all connection attempts
			var tasks = new List<Task>();
			foreach (var device in cd)
			{
				try { tasks.Add(device.Disconnect()); } catch { }
			}
			foreach (var bind in bindings)
			{
				try { bind.DetachHearingInstrumentFromHIPlatform(descriptorState); } catch { }
				// Unsubscribed outside the try, so the progress handler is removed even when
				// detaching throws.
				bind.HearingInstrument.ConnectionProgressChanged -= HearingInstrument_ConnectionProgressChanged;
			}
			foreach (var cachedPlatform in plts)
			{
				try
				{
					cachedPlatform.Value.OnConnectionStateChanged -= Platform_OnConnectionStateChanged;
					cachedPlatform.Value.OnLostTrustedConnection -= Platform_OnLostTrustedConnection;
					discover.Disconnect(cachedPlatform.Value);
				}
				catch { }
			}

			if (descriptorState)
			{
				this.hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.None;
                this.hearingSystemDescriptor.TrustedBondMethod = HIPlatformTrustedBondMethod.None;
                this.HearingSystemDescriptor.TrustedBondRequired = false;
				this.persistenceManager.BimodalLockedIn(BimodalSide.None);
				this.persistenceManager.FlushUserSettings();
            }

            if (discoverState)
            {
                this.SetStates(ConnectionManagerDiscoverState.Undecided, ConnectionManagerDiscoverIdleStatus.NotIdle);
                this.DiscoverProgress = 0;
            }
			return Task.WhenAll(tasks);
		}

        /// <summary>
        /// Reacts only when demo mode flips: entering demo mode ends the poll and leaving it starts
        /// one. Any other model change is ignored.
        /// </summary>
        void HearingModel_HearingSystemChanged(object sender, HearingSystemChangedEventArgs e)
		{
		    if (lastDemoState != hearingModel.DemoMode) {
		    	lastDemoState = hearingModel.DemoMode;

		    	if (hearingModel.DemoMode) {
		    	    EndPoll();
		    	    return;
		    	} else {
		    	    StartPoll();
		    	}
		    }
		}

        /// <summary>
        /// Does nothing in lock-in mode. Otherwise a change in OS pairing restarts the flow from
        /// scratch: the entry flow is marked incomplete, the poll ends, everything is reset,
        /// lock-in ids are cleared and every instrument is marked NotUsed. Discovery is then
        /// triggered again if anything is still paired.
        /// </summary>
        private async void PairingProvider_OnPairingChanged(object sender, EventArgs e)
        {
            if (!persistenceManager.UsesLockedInInstrument())
            {
                persistenceManager.EntryFlowCompleted(false);

                await EndPoll();
                Reset(true, true);

                persistenceManager.ClearLockInInstruments();

                foreach (var hi in this.hearingSystemLive.HearingInstruments)
                {
                    ((HearingInstrument)hi).State = HearingInstrumentState.NotUsed;
                }

                if (this.pairingProvider.Configuration != PairingConfiguration.None)
                {
                    TriggerDiscoveryAttempt();
                }
            }
        }

		/// <summary>
		/// Event-handler form. It never forces, so repeated events carrying the same state are
		/// ignored.
		/// </summary>
		void BleManager_OnStateChanged(BLEState state)
        {
		    BleManager_OnStateChanged(state, false);
		}

		/// <summary>
		/// With BLE On and the entry flow complete, it resets and restarts the poll, unless the app
		/// is in background and configured to disconnect there. With BLE On but the entry flow not
		/// complete, it only resets. Any other state resets and ends the poll.
		/// </summary>
		async void BleManager_OnStateChanged(BLEState state, bool forceAction)
		{
		    if (forceAction || state != lastState) {
		        lastState = state;

	            this.Log(string.Format("BLE State changed {0}", state));

	            if (state == BLEState.On) {
	                if (persistenceManager.EntryFlowCompleted())
	                {
						if (!configurationManager.DisconnectWhenGoingToBackground || AppIsActive)
						{
							await Reset(false, true);
							StartPoll();
						}
	                }
					else
					{
						Reset(false, true);
					}
				}
	            else
	            {
					haveTriggerAlreadyBeenTriggered = true;

					Reset(false, true);
					await EndPoll();
	            }
		    }
		}

		/// <summary>
		/// Rebuilds foundDevices from the stored lock-in ids and returns true when at least one
		/// side has an id. For example, a stored left id alone gives one device and marks the right
		/// instrument NotUsed.
		/// </summary>
		bool FillFoundDevicesList()
		{
    		foundDevices.Clear();
			this.AddBLEDeviceToFoundDevicesList(this.hearingSystemLive.HILeft);
			this.AddBLEDeviceToFoundDevicesList(this.hearingSystemLive.HIRight);
			return foundDevices.Count > 0;
		}
        void AddBLEDeviceToFoundDevicesList(IHearingInstrument instrument)
        {
            HearingInstrument hearingInstrument = instrument as HearingInstrument;
            // The instrument's side picks which stored id is read. A null or empty id means that
            // side is not used; Guid.Parse throws on an id that is not a GUID.
            string uuid = instrument.Side == HearingInstrumentSide.Left ? this.persistenceManager.LockInLeftInstrument() : this.persistenceManager.LockInRightInstrument();

            if (!string.IsNullOrEmpty(uuid))
            {
				var device = bleManager.CreateDevice(Guid.Parse(uuid));
				foundDevices.Add(device);

				// Progress starts just above zero, and the device's current state is mirrored onto
				// the instrument.
				hearingInstrument.ConnectingProgress = 0.01;
				hearingInstrument.State = device.State.HIState();
            } 
            else
			{
				hearingInstrument.State = HearingInstrumentState.NotUsed;
			}
        }

		/// <summary>
		/// Token source of the latest poll or discovery run. Each new run swaps in a fresh source
		/// and cancels the old one, and EndPoll sets it to null; Platform_OnConnectionStateChanged
		/// treats null as no active run.
		/// </summary>
		private CancellationTokenSource cancelPollSource;

        /// <summary>
        /// Runs only outside demo mode, with at least one stored lock-in id and with BLE supported.
        /// Outside lock-in mode it polls for OS-connected instruments and falls back to seeded
        /// discovery when an unknown device appears. In lock-in mode it connects straight to the
        /// stored ids. All exceptions, including cancellation while waiting for the lock, are
        /// swallowed.
        /// </summary>
        public async void StartPoll()
		{
			if (!hearingModel.DemoMode && persistenceManager.AnyLockedInInstruments() && (this.bleManager.State != BLEState.UNSUPPORTED))
			{
				try		
				{
					// The new source is stored before the old one is cancelled, so code woken by
					// the cancel already sees the new run as current.
					var source = cancelPollSource;
					cancelPollSource = new CancellationTokenSource();

					source?.Cancel();

					using (await discoverLock.LockAsync(cancelPollSource.Token))
					{
                        firstLaunch = false;

                        if (!persistenceManager.UsesLockedInInstrument())
                        {
                            this.AdjustSystemBasedOnPairingProvider();

                            try
                            {
                                // DiscoverNewHearingSystemException means a device without stored
                                // or session bond information was seen. Discovery is then
                                // triggered with the seeds kept from the last seeded run.
                                var t = PollForConnectedInstruments(this.cancelPollSource.Token);
                                await t;

                                // Successful discovery, no need to lookup
                            }
                            catch (DiscoverNewHearingSystemException)
                            {
                                // Unsuccessful discovery, lookup the paired HIs first
                                TriggerDiscovery(seedDeviceLeft, seedDeviceRight);
                            }
                            catch
                            {
                            }

                            // The direct connect by stored id below runs only in lock-in mode.
                            return;
                        }
      
						if (FillFoundDevicesList())
						{
							List<Task> tasks = new List<Task>();
							try
							{
								foreach (var device in foundDevices)
								{
									// runHandler true makes each connect also run the bond and
									// attach steps for its platform.
									tasks.Add(ConnectToDevice(device, cancelPollSource.Token, true));
								}
								await Task.WhenAll(tasks.ToArray());
							}
							catch
							{
							}
						}
						else
						{
                            // With no stored ids there is nothing to connect, and the run reports
                            // a complete system.
                            SetStates(ConnectionManagerDiscoverState.Undecided, ConnectionManagerDiscoverIdleStatus.OkCompleteSystem);
                        }
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Detaches and cancels the current run, then disconnects the devices it connected. The
		/// field is cleared before cancelling, so handlers that check cancelPollSource for null
		/// stop straight away.
		/// </summary>
		Task EndPoll()
		{
		    try
		    {
                var poll = cancelPollSource;
                cancelPollSource = null;
                poll?.Cancel();
                return CleanUpCurrentConnectionState();
		    }
		    catch
		    {
		        return Task.FromResult<object>(null);
		    }
		}

		/// <summary>
		/// Empties the per-run device lists and waits for every recorded device to disconnect
		/// before forgetting them.
		/// </summary>
		async Task CleanUpCurrentConnectionState()
		{
			devicesToConnect.Clear();
			foundDevices.Clear();
			await Task.WhenAll(connectedDevice.Select(d => d.Disconnect()));
			connectedDevice.Clear();
		}

		DateTime started;
		int devicesToFind;
        bool haveTriggerAlreadyBeenTriggered;
        Guid? seedDeviceLeft = null;
        Guid? seedDeviceRight = null;

		/// <summary>
		/// Starts from the device count of the OS pairing configuration and subtracts one when a
		/// bimodal side is stored. For example, a count of 2 with a bimodal side gives 1; a count
		/// of 0 stays 0.
		/// </summary>
		void CalculateDevicesToFind()
		{
			devicesToFind = pairingProvider.Configuration.DeviceCount();

			// When manual pairing one instrument it has already been found and connected
			// Therefore we only need to find the other one
			if (devicesToFind != 0 && persistenceManager.BimodalLockedIn() != BimodalSide.None)
			{
            	devicesToFind--;
			}
		}

        /// <summary>
        /// True while TriggerDiscovery runs, so that TriggerDiscoveryAttempt cancels and resets an
        /// earlier run before starting a new one.
        /// </summary>
        bool inDiscovery = false;

        /// <summary>
        /// Public entry point for discovery. It drops the session bonds, cancels and resets any
        /// discovery already in progress, and then runs TriggerDiscovery with the given seeds.
        /// </summary>
        public async void TriggerDiscoveryAttempt(bool retryIfNoPairedHIsFound = false, Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null)
        {
            nonPersistentTrustedBondInformation.Clear();

		    if (inDiscovery) {
		        var token = cancelPollSource;
		        cancelPollSource = null;

		        token?.Cancel();

		        await Reset(false, true);
            }

			await TriggerDiscovery(seededDeviceIdLeft, seededDeviceIdRight);
		}
		/// <summary>
		/// Restarts discovery from scratch under the lock: lock-ins are cleared, the entry flow is
		/// marked incomplete and everything is reset. Without seeds it polls for OS-connected
		/// instruments through DiscoverHearingSystem. With seeds it locks in those ids, derives the
		/// configuration from the seeded sides, then connects and bonds each device. The entry flow
		/// is marked complete only when the run was not cancelled.
		/// </summary>
		public async Task TriggerDiscovery(Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null)
		{
			if (this.hearingModel.DemoMode) {return;}

            var last = this.cancelPollSource;
            this.cancelPollSource = new CancellationTokenSource();

            var token = this.cancelPollSource;

			try
			{
                inDiscovery = true; {
    				if (last != null && !last.IsCancellationRequested) { last?.Cancel(); }

    				// Waiting on this run's own token means a later call that cancels this run
    				// also abandons this wait.
    				using (await this.discoverLock.LockAsync(token.Token))
    				{
    				    this.hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.Undecided;
                        this.firstLaunch = false;

                        this.persistenceManager.EntryFlowCompleted(false);

    				    this.persistenceManager.ClearLockInInstruments();

    				    await this.Reset(true, true);

    				    if (seededDeviceIdLeft == null && seededDeviceIdRight == null)
    				    {
    				        this.seedDeviceLeft = null;
    				        this.seedDeviceRight = null;

    				        this.persistenceManager.UsesLockedInInstrument(false);

    				        if (this.bleManager.State == BLEState.On)
    				        {
    				            if (this.pairingProvider != null)
    				            {
    				                if (this.pairingProvider.Configuration == PairingConfiguration.None)
    				                {
    				                    // With no OS pairing there is nothing to discover, so the
    				                    // run is reported as FailedNoPairedHIs.
    				                    this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedNoPairedHIs);
    				                    return;
                                    }
                                    else
    				                {
    				                    try
    				                    {
    				                        this.SetStates(ConnectionManagerDiscoverState.DiscoverUnknownHIs, this.DiscoverIdleStatus);

    				                        await this.DiscoverHearingSystem(token.Token);

                                            if (!token.IsCancellationRequested)
                                            {
                                                this.hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.Supported;
                                                this.persistenceManager.EntryFlowCompleted(true);
                                            }
                                        }
                                        catch (DiscoverNewHearingSystemException)
                                        {

                                        }
                                        catch (TerminateDiscoveryException)
                                        {
                                        }
                                        catch (Exception ex2)
                                        {
                                            // Any other failure goes to HandleTriggerException,
                                            // which cancels the run and reports Idle.
                                            this.HandleTriggerException(ex2, token);
                                        }
                                    }
                                }
                                else
                                {
				                // Caught by the outer handler below, so it ends as an Idle failure
				                // state instead of leaving this method.
				                throw new Exception("Cannot call TriggerDiscoveryAttempt with no seed and without pairing provider");
                                }
                            }
                            else
                            {
				            // BLE is not On, so no discovery is attempted.
				            this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedBluetoothOff);
                            }
                        }
                        else
                        {
    				        this.seedDeviceLeft = seededDeviceIdLeft;
    				        this.seedDeviceRight = seededDeviceIdRight;

    				        this.persistenceManager.UsesLockedInInstrument(true);

    				        this.foundDevices.Clear();

    				        if (seededDeviceIdLeft != null)
    				        {
    				            this.foundDevices.Add(this.bleManager.CreateDevice((Guid)seededDeviceIdLeft));
    				            this.persistenceManager.LockInLeftInstrument(seededDeviceIdLeft.Value.ToString());
    				        }
    				        if (seededDeviceIdRight != null)
    				        {
    				            this.foundDevices.Add(this.bleManager.CreateDevice((Guid)seededDeviceIdRight));
    				            this.persistenceManager.LockInRightInstrument(seededDeviceIdRight.Value.ToString());
    				        }

    				        // devicesToFind becomes the number of seeded ids, so progress reaches
    				        // 1.0 only when each seeded instrument is fully connected. Two seeds
    				        // give Binaural; one seed gives MonauralLeft or MonauralRight
    				        // depending on its side.
    				        this.devicesToFind = this.foundDevices.Count();
    				        this.HearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;

    				        if (this.devicesToFind == 2)
    				        {
                                this.HearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.Binaural;
    				        }
    				        else
    				        {
    				            if (seededDeviceIdLeft != null)
    				            {
                                    this.HearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralLeft;
                                }
                                else
    				            {
                                    this.HearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralRight;
                                }
    				        }
                            // The seeded devices connect in parallel with runHandler false, so
                            // ConnectToDevice only fetches platforms. The bond and attach steps
                            // then run for each platform once all of them are fetched.
                            var platforms = new List<Task<IHIPlatform>>();
    				        try
    				        {
    				            foreach (var device in this.foundDevices)
    				            {
    				                this.SetStates(ConnectionManagerDiscoverState.DiscoverUnknownHIs, this.DiscoverIdleStatus);

    				                platforms.Add(this.ConnectToDevice(device, token.Token, false));
    				            }

    				            var connectedPlatforms = await Task.WhenAll(platforms);

                                if (!token.IsCancellationRequested)
                                {
                                    await Task.WhenAll(connectedPlatforms.Select(platform => this.HandlePlatformState(platform, platform.State, true, this.cancelPollSource.Token)));
                                }

    				            if (!token.IsCancellationRequested)
    				            {
                                    this.hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.Supported;
                                    this.persistenceManager.EntryFlowCompleted(true);
                                }
                            }
    				        catch (TerminateDiscoveryException)
    				        {
                                // A terminated seeded run forgets the lock-in ids written above.
                                this.persistenceManager.ClearLockInInstruments();
                            }
    				        catch (Exception ex)
    				        {
                                this.persistenceManager.ClearLockInInstruments();

                                this.HandleTriggerException(ex, token);
                            }
                        }
                    }
                }
			}
			catch (Exception ex)
			{
                this.HandleTriggerException(ex, token);
			}
            inDiscovery = false;
		}

		/// <summary>
		/// Acts only on a run that is not already cancelled. It cancels the run, resets without
		/// touching the descriptor or the discover state, and reports Idle. An idle status already
		/// set by the code that threw is kept; NotIdle becomes FailedUnexpectedError.
		/// </summary>
		void HandleTriggerException(Exception ex, CancellationTokenSource token)
		{
		    if (!token.IsCancellationRequested)
		    {
		        token.Cancel();
		        this.Reset(false, false);
		        this.cancelPollSource = null;

		        if (this.DiscoverIdleStatus == ConnectionManagerDiscoverIdleStatus.NotIdle)
		        {
		            this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedUnexpectedError);
                }
                else
                {
		            this.SetStates(ConnectionManagerDiscoverState.Idle, this.DiscoverIdleStatus);
                }
		    }
		}

		/// <summary>
		/// Sums each bound instrument's progress divided by devicesToFind. For example,
		/// devicesToFind 2 with instruments at 1.0 and 0.5 gives 0.75. With devicesToFind 0 the
		/// division gives infinity or NaN, and the DiscoverProgress setter drops both.
		/// </summary>
		void CalculateDiscoveryProgress()
		{
			double progress = 0.0;

            foreach (var binding in this.hiPlatformBindings)
            {
                if (binding.HearingInstrument != null)
                {
                    progress+=binding.HearingInstrument.ConnectingProgress/devicesToFind;
                }
            }

            this.DiscoverProgress = progress;
		}

    	/// <summary>
    	/// Recomputes overall progress on every instrument update. Once it reaches 1.0, the
    	/// instrument that reported is marked Connected and discovery is reported complete.
    	/// </summary>
    	private void HearingInstrument_ConnectionProgressChanged(IHearingInstrument instrument)
		{
		    this.CalculateDiscoveryProgress();

            if (this.DiscoverProgress >= 1.0)
            {
                ((HearingInstrument)instrument).State = HearingInstrumentState.Connected;
                this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.OkCompleteSystem);
            }
		}

		/// <summary>
		/// Reads the device id property and asks the identifier built from it whether the battery
		/// size is a rechargeable one.
		/// </summary>
		private async Task<bool> GetIsRechargeable(IHIPlatform hiPlatform)
		{
			// Types below Palpatine6 are always treated as not rechargeable. A failed read also
			// gives false.
			if (hiPlatform.InterfaceType < HIInterfaceType.Palpatine6) { return false; }
			try
			{
				var devName = await hiPlatform.Get<GNDevInfoDeviceID>();
				await devName.Read();
				return new CyveZo.XPlatform.BleIdentifier.BleIdentifier((int)devName.GetDevInfoDeviceID()).BatterySize.IsRechargeableBattery();
			}
			catch (BLEDeviceException)
			{
				return false;
			}
		}

		/// <summary>
		/// Polls for devices that expose the LEA service until at least devicesToFind appear, then
		/// passes them to TiggerDiscoverPolledInstruments; a devicesToFind of 0 succeeds on the
		/// first poll. The delay grows fivefold, 10, 50, 250 and then 500 ms. The 15th unsuccessful
		/// poll, after about 5.8 seconds of waiting, reports FailedHIsDisconnected and throws
		/// TerminateDiscoveryException.
		/// </summary>
		async Task DiscoverHearingSystem(CancellationToken cancelToken)
		{
			int DelayBeforeNextPoll = 10;
			var pollCount = 0;

			CalculateDevicesToFind();

			do
			{
				if (cancelToken.IsCancellationRequested) { return; }
				var connectedInstruments = await bleManager.RetrieveDevices(LeaServices);

				pollCount++;

				if (connectedInstruments.Count >= devicesToFind)
				{
					await TiggerDiscoverPolledInstruments(connectedInstruments, cancelToken);
					break;
				}
				else
				{
					if (pollCount == 15)
					{
						this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected);
						throw new TerminateDiscoveryException();
					}
				}

				await Task.Delay(DelayBeforeNextPoll, cancelToken);
				DelayBeforeNextPoll = Math.Min(500, 5 * DelayBeforeNextPoll);

			} while (!cancelToken.IsCancellationRequested);
		}
		/// <summary>
		/// Maps OS pairing onto the configuration and instrument states. With None, it clears the
		/// configuration and marks both sides NotUsed, unless lock-in mode is on and scan discovery
		/// is enabled. With Both, the stored bimodal side is the unpaired one, so BimodalSide.Left
		/// gives MonauralRight. Left and Right map directly.
		/// </summary>
		void AdjustSystemBasedOnPairingProvider()
		{
			var leftHI = this.hearingSystemLive.HILeft as HearingInstrument;
            var rightHI = this.hearingSystemLive.HIRight as HearingInstrument;

            if (pairingProvider.Configuration == PairingConfiguration.None)
            {
                if (!persistenceManager.UsesLockedInInstrument() || !this.configurationManager.UseScanForDiscovery)
                {
					this.HearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
					hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.None;

	                leftHI.State = HearingInstrumentState.NotUsed;
	                rightHI.State = HearingInstrumentState.NotUsed;
                }
            }
            else if (pairingProvider.Configuration == PairingConfiguration.Both)
			{
				BimodalSide hiToBePaired = this.persistenceManager.BimodalLockedIn();

				if (hiToBePaired == BimodalSide.None)
				{
					hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.Binaural;
					leftHI.State = HearingInstrumentState.Paired;
					rightHI.State = HearingInstrumentState.Paired;
				}
				else if (hiToBePaired == BimodalSide.Left)
				{
					hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralRight;
					leftHI.State = HearingInstrumentState.NotUsed;
					rightHI.State = HearingInstrumentState.Paired;
				}
				else
				{
					hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralLeft;
					leftHI.State = HearingInstrumentState.Paired;
					rightHI.State = HearingInstrumentState.NotUsed;
				}
			}
			else if (pairingProvider.Configuration == PairingConfiguration.Left)
			{
				hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralLeft;
				leftHI.State = HearingInstrumentState.Paired;
				rightHI.State = HearingInstrumentState.NotUsed;
			}
			else if (pairingProvider.Configuration == PairingConfiguration.Right)
			{
				hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralRight;
				leftHI.State = HearingInstrumentState.NotUsed;
				rightHI.State = HearingInstrumentState.Paired;
			}
		}

        /// <summary>
        /// Does anything only when there is OS pairing. It polls for devices exposing the GN
        /// service with the same backoff as discovery, until cancelled or enough devices are found.
        /// On the first pass, a device with no bond information throws
        /// DiscoverNewHearingSystemException. Outside the pairing flow, each new device is
        /// connected at once without awaiting; inside it, devices are only collected.
        /// </summary>
        async Task PollForConnectedInstruments(CancellationToken cancellation)
        {
			this.Log("PollForConnectedInstruments");

			if (pairingProvider.Configuration != PairingConfiguration.None)
            {
                this.started = DateTime.Now;

                this.devicesToConnect.Clear();
                this.foundDevices.Clear();
                this.connectedDevice.Clear();
                var isInPairingFlow = !this.persistenceManager.EntryFlowCompleted();

                this.CalculateDevicesToFind();

				this.Log("Devices to find " + this.devicesToFind);
                int DelayBeforeNextPoll = 10;

                while (!cancellation.IsCancellationRequested)
                {
                    var devices = await this.bleManager.RetrieveDevices(new List<Guid>() { GNConstants.GNService });

                    if (cancellation.IsCancellationRequested) { return; }

                    if (DelayBeforeNextPoll == 10)
                    {
                        if (devices.Any(d => !this.GetTrustedBondInformation(d.UUID).HasValue))
                        {
                            throw new DiscoverNewHearingSystemException();
                        }
                    }

                    foreach (var device in devices)
                    {
                        if (!this.foundDevices.Contains(device))
                        {
							this.Log("Found Device " + device.UUID);

                            this.foundDevices.Add(device);

                            if (!isInPairingFlow)
                            {
                                this.ConnectToDevice(device, cancellation, true);
                            }
                        }
                    }

                    // connectedDevice grows as soon as ConnectToDevice starts, so outside the
                    // pairing flow the loop ends once enough connects have begun, not finished.
                    if ((isInPairingFlow && this.foundDevices.Count >= this.devicesToFind) || this.connectedDevice.Count >= this.devicesToFind)
                    {
                        break;
                    }

                    this.Log("Still polling for " + (this.devicesToFind - this.connectedDevice.Count) + " devices");

                    await Task.Delay(DelayBeforeNextPoll, cancellation);

                    DelayBeforeNextPoll = Math.Min(500, DelayBeforeNextPoll * 5);
                }

				this.Log("Poll completed");

                if (isInPairingFlow)
                {
                    // Connects every collected device with runHandler false, then runs the bond
                    // and attach steps on each platform, the same sequence as seeded discovery.
                    await Task.WhenAll((await Task.WhenAll(foundDevices.Select(d => ConnectToDevice(d, cancellation, false)))).Select((platform) => HandlePlatformState(platform, platform.State, true, cancellation)));
                }
            }
        }

        /// <summary>
        /// Skips a platform that already has a fast binding. Otherwise it reads which side the
        /// device is on, stores its id as that side's lock-in, binds it to the matching live
        /// instrument, and marks the system supported and the entry flow complete. The bond is then
        /// saved to device storage.
        /// </summary>
        async Task AttachPlatformToSystem(IHIPlatform platform, CancellationToken cancellationToken)
        {
            if (hiPlatformBindings.SingleOrDefault(e => e.HIPlatform == platform) is HIPlatformFastBinding)
            {
                // Already attached
            }
			else
			{
            	this.SetStates(ConnectionManagerDiscoverState.DiscoverKnownHIs, this.DiscoverIdleStatus);

            	GNLeftRight propleftright = await platform.Get<GNLeftRight>();
            	await propleftright.Read();

            	if (propleftright.IsLeftSide)
            	{
            	    this.persistenceManager.LockInLeftInstrument(platform.Device.UUID.ToString());
            	}
            	else
            	{
            	    this.persistenceManager.LockInRightInstrument(platform.Device.UUID.ToString());
            	}

                this.Log(string.Format("{0} attaching to system", platform.Device.UUID));

            	var hearingInstrument = (HearingInstrument)(propleftright.IsLeftSide ? this.hearingModel.LiveHearingSystem.HILeft : this.hearingModel.LiveHearingSystem.HIRight);
            	var binding = new HIPlatformFastBinding();

            	this.CalculateDiscoveryProgress();

            	hearingInstrument.ConnectionProgressChanged += HearingInstrument_ConnectionProgressChanged;

				// The previous entry-flow value is kept so it can be restored when the attach is
				// cancelled or the product is rejected.
				bool entryFlowCompleted = persistenceManager.EntryFlowCompleted();

            	try
            	{
                    this.hiPlatformBindings.Add(binding);

					hearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
					hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.Supported;
					persistenceManager.EntryFlowCompleted(true);

                    await binding.AttachHearingInstrumentToHIPlatform(hearingInstrument, platform, true, "", "", this.GetTrustedBondInformation(platform.Device.UUID));

                    if (cancellationToken.IsCancellationRequested) {
						persistenceManager.EntryFlowCompleted(entryFlowCompleted); return;
					}
            	}

                catch (DiscoveryAbortedProductInformationException)
                {
					persistenceManager.EntryFlowCompleted(entryFlowCompleted);
					hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.NotSupported;
                    // TerminateDiscovery always throws, so a rejected product never reaches the
                    // bond saving below.
                    TerminateDiscovery(platform.Device, ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedUnsupportedHIs);
                }

				// Interface types below Palpatine6 get an empty bond record saved. Newer types
				// save the platform's current bond when it has one.
				if (platform.InterfaceType < HIInterfaceType.Palpatine6)
				{
					deviceStorage.SaveTrustedBondInformation(platform.Device, new TrustedBondInformation(0, new byte[0]));
				}
				else
				{
					if (platform.CurrentTrustedBondInformation != null)
					{
						deviceStorage.SaveTrustedBondInformation(platform.Device, platform.CurrentTrustedBondInformation.Value);
					}
				}

                this.Log("Binding is attached");
			}
		}

		/// <summary>
		/// Builds product information from the bytes of the product-id property, read as a string.
		/// </summary>
		async Task<ProductInformation> GetProductInformationFromP4P5(IHIPlatform platform)
		{
			var deviceName = await platform.Get<GNDevInfoProductID>();
			await deviceName.Read();

			return new ProductInformation(StringProperty.GetStringFromBytes(deviceName.Data));
		}
        /// <summary>
        /// Reads the brand and device id in one call. Byte 0 of the brand property is the brand and
        /// byte 1 is the device configuration; a value not defined in its enum falls back to the
        /// enum default. The identifier built from these supplies the name given to
        /// ProductInformation.
        /// </summary>
        async Task<ProductInformation> GetProductInformationFromP6AndD(IHIPlatform platform)
        {
            var brandIdProperty = await platform.Get<GNDevInfoBrandID>();
            var deviceId = await platform.Get<GNDevInfoDeviceID>();

            await platform.Read(new IHIProperty[]{ brandIdProperty, deviceId}, null);
            
            byte brand = brandIdProperty.Data[0];
            byte deviceConfiguration = brandIdProperty.Data[1];
            Brand brandIdEnum = default(Brand);
            
            if(Enum.IsDefined(typeof(Brand), brand))
            {
                brandIdEnum = (Brand)Enum.ToObject(typeof(Brand), brand);
            }
            
            DeviceConfiguration deviceConfigurationBit = default(DeviceConfiguration);
            
            if (Enum.IsDefined(typeof(DeviceConfiguration), deviceConfiguration))
            {
                deviceConfigurationBit = (DeviceConfiguration)Enum.ToObject(typeof(DeviceConfiguration), deviceConfiguration);
            }
            
            var identifier = new BleIdentifier((int)deviceId.GetDevInfoDeviceID(), brandIdEnum)
            {
                CalibrationPowerlevel = deviceConfigurationBit
            };

            return new ProductInformation(identifier.ToDeviceNameWithBrandAndVersionInfo());
        }
        /// <summary>
        /// Palpatine6 and later interface types use the brand and device id; earlier types use the
        /// product id.
        /// </summary>
        Task<ProductInformation> GetProductInformation(IHIPlatform platform)
        {
            if (platform.InterfaceType >= HIInterfaceType.Palpatine6)
            {
                return GetProductInformationFromP6AndD(platform);
            }
            else
            {
                return GetProductInformationFromP4P5(platform);
            }
        }
        /// <summary>
        /// Sets the support status of a platform whose type is not on the supported list, then
        /// always ends discovery with FailedUnsupportedHIs. Native-brand support off gives
        /// NotSupported. Support on with no brand configured gives OnlySupportedByOtherApp. With a
        /// configured brand, OnlySupportedByOtherApp is given only when the device's brand matches.
        /// A failed BLE read keeps the previous status.
        /// </summary>
        async Task CheckBrand(IHIPlatform platform)
        {
            try
            {
                this.hearingSystemDescriptor.HearingSystemSupportedStatus = HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.IsNativeBrandHIsSupported ?
                                    (HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationBrand != default(ProductInformationBrand) ?
                                    (((await GetProductInformation(platform))).Brand == HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationBrand ? HearingSystemSupportedStatus.OnlySupportedByOtherApp : HearingSystemSupportedStatus.NotSupported) : 
                                    HearingSystemSupportedStatus.OnlySupportedByOtherApp) : HearingSystemSupportedStatus.NotSupported;
            }
            catch (BLEDeviceException)
            {
            }

            TerminateDiscovery(platform.Device, Model.ConnectionManagerDiscoverState.Idle, Model.ConnectionManagerDiscoverIdleStatus.FailedUnsupportedHIs);
        }
        
        /// <summary>
        /// Compares the interface type by name with the supported list. A Palpatine6 platform is
        /// checked only once it is TrustedConnected; other types are checked in any state.
        /// </summary>
        private async Task CheckIfInstrumentPlatformAreSupported(IHIPlatform platform)
		{
			var products = HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationPlatform;
            var pt = platform.InterfaceType.ToString();

			if (platform.State == HIPlatformConnectionState.TrustedConnected || platform.InterfaceType != HIInterfaceType.Palpatine6)
			{
				if (!products.Any(e => e.ToString() == pt))
				{
					await CheckBrand(platform);
				}
			}
		}
		/// <summary>
		/// Resets the descriptor but not the discover state, sets the given states, clears the
		/// entry flow, lock-ins and all stored bonds, and marks every instrument NotUsed. It always
		/// throws TerminateDiscoveryException, so nothing after a call to it runs.
		/// </summary>
		void TerminateDiscovery(IBLEDevice device, ConnectionManagerDiscoverState state, ConnectionManagerDiscoverIdleStatus idle)
		{
            this.Reset(true, false);
			this.SetStates(state, idle);
            persistenceManager.EntryFlowCompleted(false);
            this.persistenceManager.ClearLockInInstruments();

			this.deviceStorage.ClearTrustedBondInformation();
            foreach (var hi in this.hearingSystemLive.HearingInstruments) { ((HearingInstrument)hi).State = HearingInstrumentState.NotUsed; }
            throw new TerminateDiscoveryException("No instruments paired");
        }
        
        /// <summary>
        /// Applies only when configured to use OS-paired devices while nothing is OS-paired. A
        /// device exposing the LEA service then ends discovery as FailedNoPairedHIs.
        /// </summary>
        async Task CheckIfShouldBePairedInOS(IBLEDevice device)
        {
            if (this.configurationManager.UsePairedDevicesForDiscovery && this.pairingProvider.Configuration == PairingConfiguration.None)
            {
                var pairedservices = new List<Guid>() { GNConstants.LeaService };
                var services = await device.DiscoverServices(pairedservices);
                if (services.Count > 0)
				{
					hearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
					TerminateDiscovery(device, Model.ConnectionManagerDiscoverState.Idle, Model.ConnectionManagerDiscoverIdleStatus.FailedNoPairedHIs);
                }
			}
        }

        /// <summary>
        /// Retries Connect until the device is Connected or the token is cancelled, then reuses a
        /// cached platform or asks the platform manager for one. A new platform is cached and
        /// subscribed for state and lost-bond events. With runHandler, the bond and attach steps
        /// run here. Without it, the loop goes round once more, finds the cached platform and
        /// returns it. A null platform throws BLEDeviceDisconnectedException.
        /// </summary>
        private async Task<IHIPlatform> ConnectToDevice(IBLEDevice device, CancellationToken cancellation, bool runHandler)
        {
			// Recorded before any attempt, so EndPoll can disconnect a device that is still
			// connecting.
			this.connectedDevice.Add(device);

			while (!cancellation.IsCancellationRequested)
			{
				this.Log(string.Format("{0} Connecting", device.UUID));
				while (!cancellation.IsCancellationRequested && await device.Connect() != BLEDeviceState.Connected) ;

				this.Log(string.Format("{0} Connected", device.UUID));

				// Disconnect from HI does NOT remove cached Platform (so we don't have to create a new platform)
				if (this.cachedPlatforms.ContainsKey(device))
				{
					break;
				}

				if (!cancellation.IsCancellationRequested)
				{
					var platform = await platformDeviceManager.Connect(device);
					if (platform != null && !cancellation.IsCancellationRequested)
					{
						this.Log(string.Format("{0} Got platform {1}", device.UUID, platform.InterfaceType));

						this.hiPlatformsToBeAttached.Add(platform);

						platform.OnConnectionStateChanged += Platform_OnConnectionStateChanged;
						platform.OnLostTrustedConnection += Platform_OnLostTrustedConnection;

						cachedPlatforms.Add(device, platform);
						if (!runHandler)
						{
							continue;
						}
						await HandlePlatformState(platform, platform.State, false, cancellation);
						break;
					}
					if (!cancellation.IsCancellationRequested)
					{
						throw new BLEDeviceDisconnectedException(device); // throw to terminate connection
					}
				}
			}

			return this.cachedPlatforms[device];
		}

        /// <summary>
        /// Ends the poll, then waits 10 seconds. If no activation has cleared the flag by then,
        /// polling restarts when the app is active or not set to disconnect in background. An
        /// activation within those 10 seconds restarts polling through AppStateChanged instead.
        /// </summary>
        async void Platform_OnLostTrustedConnection(IHIPlatform platform)
        {
			await EndPoll();

			establistWhenInForegroundNextTime = true;
			await Task.Delay(TimeSpan.FromSeconds(10));

			if (establistWhenInForegroundNextTime)
			{
				establistWhenInForegroundNextTime = false;
				if (AppIsActive || !configurationManager.DisconnectWhenGoingToBackground)
				{
					StartPoll();
				}
            }
        }

		/// <summary>
		/// Ignored when no run is active. Otherwise the change goes to HandlePlatformState with the
		/// current run's token and the OS-pairing check off.
		/// </summary>
		void Platform_OnConnectionStateChanged(IHIPlatform platform, HIPlatformConnectionState state)
		{
			if (cancelPollSource == null) { return; }

			try
			{
				HandlePlatformState(platform, state, false, cancelPollSource.Token);
			}
			catch (Exception ex)
			{
                this.Log("Unhandled exception in connection state changed " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Returns true when a stored or in-session bond was used, and also when the token is
		/// cancelled, so a cancelled attempt never falls through to creating a new bond. Write
		/// failures retry with no limit; auth failures retry every 2 seconds, up to 10 attempts.
		/// Only SharedIndexNotSupported, an auth still rejected after that or having no bond
		/// information gives false.
		/// </summary>
		async Task<bool> EstablishTrustedBond(IHIPlatform platform, CancellationToken cancellationToken)
		{
			var info = GetTrustedBondInformation(platform.Device.UUID);
			if (info != null)
			{
				int authAttempts = 0;
				while (true)
				{
					try
					{
						if (cancellationToken.IsCancellationRequested) { return true; }

						await platform.EstablishTrustedBond((TrustedBondInformation)info);
						return true;
					}
					catch (SharedIndexNotSupported)
					{
						return false;
					}
					catch (AuthException)
					{
						if (++authAttempts >= 10) { return false; }
						// For example, ten auth failures in a row take about 18 seconds, nine
						// 2-second waits, before the method returns false.
						await Task.Delay(2000);
					}
					catch (BLEDeviceWriteException)
					{
						// A write failure retries at once with no count. It ends only on success,
						// on another exception type or on cancellation.
						continue;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Marks a Boot bond as required, records whether the device is rechargeable, sets the
		/// phase and raises TrustedBondRequired. It then asks the platform to create a bond by boot
		/// and keeps the result among the session bonds. The loop ends on success or when the run's
		/// source is cancelled.
		/// </summary>
		async Task CreateTrustedBond(IHIPlatform platform, CancellationToken cancellationToken)
		{
			// The run's source is captured on entry, so a later run replacing the field does not
			// change which cancellation ends this loop.
			var helper = cancelPollSource;

			hearingSystemDescriptor.TrustedBondRequired = true;
			this.HearingSystemDescriptor.IsRechargeableSupported = await GetIsRechargeable(platform);
			this.HearingSystemDescriptor.TrustedBondMethod = HIPlatformTrustedBondMethod.Boot;
			TrustedBondPhase = ConnectionManagerTrustedBondPhase.NotTrustedConnected;
			this.TrustedBondRequired?.Invoke();

			// A single budget of five attempts is shared by disconnects, rejected auths and other
			// BLE failures; the fifth failure rethrows.
			int retry = 5;
			while (!helper.IsCancellationRequested)
			{
				try
				{
					if (!cancellationToken.IsCancellationRequested)
					{
						nonPersistentTrustedBondInformation.Add(platform.Device.UUID, await platform.CreateTrustedBondUsingBoot());
					}
				}
				catch (BLEDeviceDisconnectedException) // Id device disconnect, we may be in background, lets try again
				{
					if (helper.IsCancellationRequested) { break; }
					if (--retry == 0) { throw; }
					continue;
				}
				catch (TrustedBondTimeoutException) // User did not answer
				{
					// A timeout on a live run cancels it, resets, reports FailedTimeout and
					// rethrows. On a cancelled run it loops, and the while condition then exits.
					if (!helper.IsCancellationRequested)
					{
						helper.Cancel();
						this.Reset(false, false);
						this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedTimeout);
						throw;
					}
					continue;
				}
				catch (AuthNotAccepted)
				{
					if (--retry == 0) { throw; }
					continue;
				}
				catch (BLEDeviceException)
				{
					if (--retry == 0) { throw; }
					continue;
				}
				break;
			}
		}

		/// <summary>
		/// Runs the OS-pairing check when check is set, then the supported-platform check. BLE
		/// failures are rethrown only for a live run and are ignored once the token is cancelled.
		/// </summary>
		async Task ValidateInstrument(IHIPlatform platform, CancellationToken cancelToken, bool check)
		{
			try
			{
				if (check) { await CheckIfShouldBePairedInOS(platform.Device); };
				await this.CheckIfInstrumentPlatformAreSupported(platform);
			}
			catch (BLEDeviceException)
			{
				if (!cancelToken.IsCancellationRequested)
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Routes one platform state change through the bond and attach steps, then maps the
		/// platform state onto TrustedBondPhase. A NotTrustedConnected platform first tries a stored
		/// bond; only when that fails is the instrument validated and a new bond created. A
		/// Disconnected platform that is not creating a bond throws, which ends the caller's
		/// connect loop.
		/// </summary>
		async Task HandlePlatformState(IHIPlatform platform, HIPlatformConnectionState state, bool check, CancellationToken cancellationToken)
		{
            this.Log(string.Format("{0} Start Platform State Change {1} in trusted bond {2} {3}", platform.Device.UUID, platform.State, platform.InTrustedBondCreation, this.TrustedBondPhase));

			// Handle PlatformState.
			if (state == HIPlatformConnectionState.NotTrustedConnected && !platform.InTrustedBondCreation)
			{
				if (!await EstablishTrustedBond(platform, cancellationToken))
				{
					await ValidateInstrument(platform, cancellationToken, check);
					await CreateTrustedBond(platform, cancellationToken);
				}
            }
            else if (state == HIPlatformConnectionState.TrustedConnected)
			{
				await ValidateInstrument(platform, cancellationToken, check);

				// The phase becomes TrustedConnected only when every pending platform is. With two
				// platforms, the first to connect leaves the phase unchanged here.
				if (!hiPlatformsToBeAttached.Any(e => !(e.State == HIPlatformConnectionState.TrustedConnected))) { this.TrustedBondPhase = ConnectionManagerTrustedBondPhase.TrustedConnected; }
           	    await AttachPlatformToSystem(platform, cancellationToken);
			}
			else if (state == HIPlatformConnectionState.Disconnected && !platform.InTrustedBondCreation)
			{
				this.SetStates(this.DiscoverState, ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected);
				throw new BLEDeviceDisconnectedException(platform.Device);
			}
			else
			{
				// Are any of the dependent platforms still waiting for boot while not all are waiting for boot or connected

				if (!hiPlatformsToBeAttached.All(p => p.State == HIPlatformConnectionState.WaitingForBoot || p.State == HIPlatformConnectionState.TrustedConnected))
				{
					if (hiPlatformsToBeAttached.Any(p => p.State == HIPlatformConnectionState.WaitingForBoot))
					{
						this.Log(string.Format("{0} Leaving in state {1} {2}", platform.Device.UUID, platform.State, this.TrustedBondPhase));
						return;
					}
				}
			}

			// Determine next step when doing trusted boot
			switch (platform.State)
			{
				case HIPlatformConnectionState.Disconnected:
					TrustedBondPhase = platform.InTrustedBondCreation ? ConnectionManagerTrustedBondPhase.BootingDisconnected : ConnectionManagerTrustedBondPhase.None;
					break;
				case HIPlatformConnectionState.NotTrustedConnected:
					TrustedBondPhase = platform.InTrustedBondCreation ? ConnectionManagerTrustedBondPhase.BootingNotTrustedConnected : ConnectionManagerTrustedBondPhase.StartingTrustedBond;
					break;
				case HIPlatformConnectionState.StartingTrustedBond:
					TrustedBondPhase = ConnectionManagerTrustedBondPhase.StartingTrustedBond;
					break;
				case HIPlatformConnectionState.WaitingForBoot:
					TrustedBondPhase = ConnectionManagerTrustedBondPhase.WaitingForBoot;
					break;
				case HIPlatformConnectionState.WaitingForPasscode:
					TrustedBondPhase = ConnectionManagerTrustedBondPhase.Connecting;
					break;
				case HIPlatformConnectionState.Connecting:
					TrustedBondPhase = ConnectionManagerTrustedBondPhase.Connecting;
					break;
				case HIPlatformConnectionState.TrustedConnected:
					// Are all of the dependent platforms in state connected
					if (!hiPlatformsToBeAttached.Any (p => p.State != HIPlatformConnectionState.TrustedConnected)) { TrustedBondPhase = ConnectionManagerTrustedBondPhase.TrustedConnected; }
					break;
			}
            this.Log(string.Format("{0} End Platform State Change {1} {2}", platform.Device.UUID, platform.State, this.TrustedBondPhase));
        }

		/// <summary>
		/// Creates platforms for all the given devices at once. If any device lacks bond
		/// information, the system is marked as needing a Boot bond. Otherwise each stored bond is
		/// established and the system is marked complete and binaural; an auth failure falls back
		/// to requiring a new bond.
		/// </summary>
		async Task DiscoverGNDevices(List<IBLEDevice> connectedInstruments, CancellationToken cancelToken)
		{
			var platforms = await Task.WhenAll(connectedInstruments.Select(e => CreatePlatform(e, cancelToken)));

			discoveredGNDevices = connectedInstruments;

			if (IsTrustedBondRequired(connectedInstruments))
			{
				hearingSystemDescriptor.TrustedBondRequired = true;
				hearingSystemDescriptor.TrustedBondMethod = HIPlatformTrustedBondMethod.Boot;

				TrustedBondPhase = ConnectionManagerTrustedBondPhase.NotTrustedConnected;
			}
			else
			{
				try
				{
					await Task.WhenAll(platforms.Select (p => p.EstablishTrustedBond(GetTrustedBondInformation(p.Device.UUID).Value)));

					hearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
					hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.Binaural;
					hearingSystemDescriptor.TrustedBondMethod = HIPlatformTrustedBondMethod.Boot;

					TrustedBondPhase = ConnectionManagerTrustedBondPhase.TrustedConnected;
				}
				catch (AuthException)
				{
					hearingSystemDescriptor.TrustedBondRequired = true;
					hearingSystemDescriptor.TrustedBondMethod = HIPlatformTrustedBondMethod.Boot;

					TrustedBondPhase = ConnectionManagerTrustedBondPhase.NotTrustedConnected;
				}
			}
		}

		/// <summary>
		/// Polls again for devices with the GN service and compares their count with the LEA
		/// devices found. With equal counts, it applies the pairing configuration and connects
		/// every device with the bond and attach steps. For example, 2 LEA devices and 1 GN device
		/// send that one device to the single-side lookup. With no GN device, discovery ends as
		/// FailedUnsupportedHIs.
		/// </summary>
		async Task TiggerDiscoverPolledInstruments(List<IBLEDevice> connectedInstruments, CancellationToken cancelToken)
		{
			var currentDevices = await this.bleManager.RetrieveDevices(new List<Guid>() { GNConstants.GNService });

			if (currentDevices.Count == connectedInstruments.Count)
			{
				this.AdjustSystemBasedOnPairingProvider();

				hearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;

				await Task.WhenAll(connectedInstruments.Select(e => ConnectToDevice(e, cancelToken, true)));
			}
			else
			{
				if (currentDevices.Count > 0)
				{
					await HandleCochlearPairedDevices(currentDevices[0], cancelToken);
				}
				else
				{
					hearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
					this.SetStates(ConnectionManagerDiscoverState.Idle, ConnectionManagerDiscoverIdleStatus.FailedUnsupportedHIs);
					throw new TerminateDiscoveryException();
				}
			}
		}

		/// <summary>
		/// Handles a single instrument. devicesToFind drops by one, so a count of 2 becomes 1 and
		/// progress can reach 1.0 with this device alone. A one-byte side value of 1 makes the
		/// right side the paired one and stores Left as the bimodal side; any other single byte
		/// does the opposite.
		/// </summary>
		async Task HandleCochlearPairedDevices(IBLEDevice gnDevice, CancellationToken cancelToken)
		{
			devicesToFind--;

			var hiLeft = this.hearingSystemLive.HILeft as HearingInstrument;
			var hiRight = this.hearingSystemLive.HIRight as HearingInstrument;

			if (await gnDevice.Connect(-1, true) == BLEDeviceState.Connected)
			{
				var service = (await gnDevice.DiscoverServices(LeaServices)).FirstOrDefault();
				if (service != null)
				{
					var sides = await service.DiscoverCharacteristics(new List<Guid>() { Guid.Parse("8D17AC2F-1D54-4742-A49A-EF4B20784EB3") });
					var side = sides.FirstOrDefault();
					await side.Read();
					var data = side.Data;

					if (data != null && data.Length == 1)
					{
						if (data[0] == 1)
						{
							this.hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralRight;
							hiLeft.State = HearingInstrumentState.NotUsed;
							hiRight.State = HearingInstrumentState.Paired;
							persistenceManager.BimodalLockedIn(BimodalSide.Left);
						}
						else
						{
							this.hearingSystemDescriptor.HearingSystemConfiguration = HearingSystemConfiguration.MonauralLeft;
							hiLeft.State = HearingInstrumentState.Paired;
							hiRight.State = HearingInstrumentState.NotUsed;
							persistenceManager.BimodalLockedIn(BimodalSide.Right);
						}
					}

					hearingSystemDescriptor.DiscoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
				}
			}
			// Disconnects whether or not the side was read, so ConnectToDevice starts from a new
			// connection and runs the bond and attach steps.
			await gnDevice.Disconnect();
			await ConnectToDevice(gnDevice, cancelToken, true);
		}

		/// <summary>
		/// Returns the platform manager's platform for a connected device and throws
		/// BLEDeviceDisconnectedException when the connect does not reach Connected.
		/// </summary>
		async Task<IHIPlatform> CreatePlatform(IBLEDevice device, CancellationToken concelToken)
		{
			if (await device.Connect(-1, true) == BLEDeviceState.Connected)
			{
				return await platformDeviceManager.Connect(device, concelToken);
			}
			throw new BLEDeviceDisconnectedException(device);
		}

		/// <summary>
		/// True when any device has neither a session bond nor a stored bond; false for an empty
		/// list.
		/// </summary>
		bool IsTrustedBondRequired(List<IBLEDevice> connectedInstruments)
		{
			foreach (var device in connectedInstruments)
			{
				if (!GetTrustedBondInformation(device.UUID).HasValue) { return true; }
			}
			return false;
		}

		public bool OngoingDiscovery() { return false; }

		/// <summary>
		/// Same as ending the poll; the task completes when the recorded devices have disconnected.
		/// </summary>
		public Task DisconnectAsync() { return this.EndPoll(); }

		public void ClearTrustedBondInformation() { deviceStorage.ClearTrustedBondInformation(); }

		/// <summary>
		/// Session bonds take precedence over stored ones, so a bond just created by
		/// CreateTrustedBond is used before anything in storage.
		/// </summary>
		public TrustedBondInformation? GetTrustedBondInformation(Guid uuid) 
		{
			if (nonPersistentTrustedBondInformation.ContainsKey(uuid)) {return nonPersistentTrustedBondInformation[uuid];}
			return deviceStorage.GetTrustedBondInformation(uuid);
		}

		/// <summary>
		/// Guid.Parse throws when the instrument's UUID is not a GUID, and SingleOrDefault throws
		/// when two bindings share a device.
		/// </summary>
		public IHIPlatformBinding GetHIPlatformBindingForHI(IHearingInstrument hearingInstrument)
		{
			var uuid = Guid.Parse(hearingInstrument.UUID);
			return hiPlatformBindings.SingleOrDefault(e => e.HIPlatform.Device.UUID == uuid);
		}
		public void OnManagerSystemShutdown() { }
        public void OnManagerSystemReady() { }

		public Task InitiateTrustedBondUsingBootAsync() { return Task.FromResult<object>(null); }
		public Task InitiateTrustedBondUsingPasscodeAsync(string passcode) { throw new NotSupportedException(); }
		public void AbortTrustedBond() {  }
		public bool DiscoverySuspended() { return discoverySuspended; }
		/// <summary>
		/// Ends the poll without awaiting its cleanup task.
		/// </summary>
		public void SuspendDiscovery() { EndPoll(); }
		/// <summary>
		/// Goes through the unforced state handler, which acts only when the BLE state differs from
		/// the last one handled.
		/// </summary>
		public void ResumeDiscovery() { BleManager_OnStateChanged(bleManager.State); }

		/// <summary>
		/// Changes of 0.01 or less and infinite values are dropped; NaN fails the difference check
		/// too. For example, 0.50 to 0.505 raises nothing, while 0.50 to 0.52 stores the value and
		/// raises DiscoverProgressChanged.
		/// </summary>
		public double DiscoverProgress
		{
			get
			{
				return this.discoverProgress;
			}
			private set
			{
				if (Math.Abs(value - this.discoverProgress) > 0.01 && !Double.IsInfinity(value))
				{
					this.discoverProgress = value;
					this.DiscoverProgressChanged?.Invoke(DiscoverProgress);
				}
			}
		}
		public HearingSystemDescriptor HearingSystemDescriptor { get { return hearingSystemDescriptor; } }
        public ConnectionManagerDiscoverState DiscoverState { get { return discoverState; } }
        public ConnectionManagerDiscoverIdleStatus DiscoverIdleStatus { get { return discoverIdleStatus; } }
        /// <summary>
        /// Raises TrustedBondPhaseChanged only when the value actually changes.
        /// </summary>
        public ConnectionManagerTrustedBondPhase TrustedBondPhase
		{
			get { return trustedBondPhase; }
			internal set
			{
				if (value != trustedBondPhase)
				{
					trustedBondPhase = value;
					this.TrustedBondPhaseChanged?.Invoke(TrustedBondPhase);
				}
			}
		}

		/// <summary>
		/// True only when a pairing provider exists and reports any configuration other than None.
		/// </summary>
		public bool AnyHearingInstrumentsPairedAtOSLevel() { return pairingProvider != null && pairingProvider.Configuration != PairingConfiguration.None; }

        public event DiscoverStateChanged DiscoverStateChanged;
        public event DiscoverProgressChanged DiscoverProgressChanged;
        public event TrustedBondPhaseChanged TrustedBondPhaseChanged;
        public event TrustedBondRequired TrustedBondRequired;

        /// <summary>
        /// While BLE is not On, any idle status passed in is replaced with FailedBluetoothOff.
        /// DiscoverStateChanged is raised on every call, even when neither value changed.
        /// </summary>
        internal void SetStates(ConnectionManagerDiscoverState ds, ConnectionManagerDiscoverIdleStatus dis)
        {
            var i = this.bleManager.State == BLEState.On ? dis : Model.ConnectionManagerDiscoverIdleStatus.FailedBluetoothOff;

			if (ds != this.discoverState || i != this.discoverIdleStatus)
			{
				this.discoverState = ds;
				this.discoverIdleStatus = i;
			}

			this.DiscoverStateChanged?.Invoke(DiscoverState, DiscoverIdleStatus);
        }

        /// <summary>
        /// OnStart and OnResume report activation only when the app is inactive; OnActivate reports
        /// it every time.
        /// </summary>
        public void OnStart()
		{
			if (!this.AppIsActive) { this.AppStateChanged(true); }
		}

		/// <summary>
		/// Reports going to background only when the app was active.
		/// </summary>
		public void OnSleep()
		{
			if (this.AppIsActive) { this.AppStateChanged(false); }
		}

		public void OnResume()
		{
			if (!this.AppIsActive) { this.AppStateChanged(true); }
		}

		public void OnActivate()
		{
			this.AppStateChanged(true);
		}

        /// <summary>
        /// Records whether the app is active, then acts only when configured to disconnect in
        /// background, on first launch, or after a lost trusted connection. Activation restarts
        /// polling when the entry flow is complete and clears the lost-connection flag. Going to
        /// background ends the poll only under the disconnect setting.
        /// </summary>
        private async void AppStateChanged(bool isActive)
		{
			this.AppIsActive = isActive;
			if(this.configurationManager.DisconnectWhenGoingToBackground || this.firstLaunch || establistWhenInForegroundNextTime)
			{
				if (isActive)
				{
					if (persistenceManager.EntryFlowCompleted())
                    {
						StartPoll();
                    }

					establistWhenInForegroundNextTime = false;
                }
				else if (this.configurationManager.DisconnectWhenGoingToBackground)
				{
					await EndPoll();
                }
			}
		}
	}
}

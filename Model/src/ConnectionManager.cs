/*
 * Runs Bluetooth LE discovery and connection of hearing instruments, and keeps the live hearing
 * system and its trusted-bond storage in step with what is found. BLE state changes, hearing model
 * changes, configuration changes and app lifecycle calls feed into PerformDiscoveryIfNeededAsync.
 * That method retrieves or builds the devices, connects them, wraps each in a platform, builds a
 * HearingSystemDescriptor, and then replays each platform's state through
 * HIPlatformOnConnectionStateChangedDuringDiscovery. That handler drives the trusted-bond phases
 * and finally binds instruments to platforms. Counters and lists shared across these steps are
 * reset at the start of each attempt and emptied by
 * AbortDiscoveryAndDisconnectDevicesIfNeededAsync. Initialize must complete first, because nearly
 * every member dereferences hearingModel, hearingSystemLive or bleManager.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Common;
using Common.ErrorHandling;

using BLE;
using BLE.HI;

#endregion

namespace Model
{
   #region ConnectionManager

   /// <summary>
   /// Serves both as the discovery and connection API and as an IManager. The app lifecycle hooks
   /// near the end feed AppIsActive, which gates the discovery poller.
   /// </summary>
   internal class ConnectionManager : IConnectionManager, IManager
   {
      #region Private fields

      private HearingModel hearingModel;
      private HearingSystem hearingSystemLive;
      private IBLEManager bleManager;
      /// <summary>
      /// Stays false until the first BLE state change has been handled. It is passed as the retry
      /// flag, so only later Bluetooth-on events make discovery wait and retry for missing devices.
      /// </summary>
      private bool bleManagerStateInitialised;
      private IHIPlatformDeviceManager platformDeviceManager;
      private DeviceStorage deviceStorage;
      private LogManager logManager;
      /// <summary>
      /// Incremented once per discovery attempt. The retry loop compares its saved copy against
      /// this field to notice that a newer attempt has started and stop quietly.
      /// </summary>
      private int discoveryAttemptId;
      /// <summary>
      /// Derived from the seeded left and right device ids, and None when no ids were seeded. It is
      /// reset at the start of each attempt and may be narrowed while the descriptor is built.
      /// </summary>
      private HearingSystemConfiguration seededHearingSystemConfiguration;
      /// <summary>
      /// Number of devices that survived the connect step of the current attempt. The trusted-bond
      /// bookkeeping compares against it to know when every side has reached a phase.
      /// </summary>
      private int nbOfConnectedDevices;
      /// <summary>
      /// Starts equal to nbOfConnectedDevices and is decremented when a stored bond is reused or a
      /// platform reports WaitingForBoot; reaching zero moves the phase to WaitingForBoot.
      /// </summary>
      private int nbOfDevicesNeedingTrustedBond;
      /// <summary>
      /// Counts platforms that reported TrustedConnected during discovery. Attachment starts when
      /// this equals nbOfConnectedDevices.
      /// </summary>
      private int nbOfConnectedPlatforms;
      /// <summary>
      /// Number of EstablishTrustedBond calls still running. The abort procedure can wait for it to
      /// drop to zero.
      /// </summary>
      private int devicesWithOngoingEstablishTrustedBond;
      /// <summary>
      /// Created only off Android, so on Android every start and stop of the poller below does
      /// nothing.
      /// </summary>
      private DiscoveryPoller discoveryPoller;
      /// <summary>
      /// True only while a descriptor is being built. It makes a Disconnected abort during
      /// Initialising count as a failure.
      /// </summary>
      private bool ongoingCreateHearingSystemDescriptor;
      /// <summary>
      /// Re-entrancy guard for the abort procedure. While it is set, DiscoverIdleStatus ignores
      /// writes, so the first failure reason recorded is kept.
      /// </summary>
      private bool ongoingAbortDiscovery;
      private List<IHIPlatformBinding> hiPlatformBindings = new List<IHIPlatformBinding>();
      private List<IBLEDevice> connectedDevices = new List<IBLEDevice>();
      /// <summary>
      /// Known instruments from the locked-in configuration that were not reachable during
      /// discovery; they are connected in the background once discovery ends.
      /// </summary>
      private List<IBLEDevice> unavailableKnownDevices = new List<IBLEDevice>();
      /// <summary>
      /// Platforms that are connected but not yet bound to an instrument. Each platform leaves this
      /// list when its binding is created.
      /// </summary>
      private List<IHIPlatform> hiPlatformsToBeAttached = new List<IHIPlatform>();
      /// <summary>
      /// UUIDs of platforms that have no stored bond information. When the count equals
      /// nbOfConnectedDevices, the phase becomes NotTrustedConnected and a new bond is requested.
      /// </summary>
      private List<Guid> devicesWithOngoingTrustedBondCreation = new List<Guid>();

      #endregion

      #region Constructors

      /// <summary>
      /// Other collaborators are resolved later, in Initialize, because they come from asynchronous
      /// singletons.
      /// </summary>
      public ConnectionManager()
      {
         // Load device storage now, reduces risk for concurrency related issues later (when accessing through a task)
         deviceStorage = DeviceStorage.GetInstance();
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Must run before any other member is used. It fills hearingModel and hearingSystemLive
      /// always, and bleManager only when running in a device; outside a device no handlers are
      /// wired and no discovery ever starts.
      /// </summary>
      async internal System.Threading.Tasks.Task Initialize(bool clearDeviceStorage)
      {
         // Clearing happens before any discovery is triggered below, so the first attempt finds no
         // stored bond information.
         if (clearDeviceStorage)
         {
            ClearTrustedBondInformation();
         }
         // Resolved synchronously through Result, unlike the awaited singletons next to it.
         logManager = Singleton.Get<LogManager>().Result;
         hearingModel = await Singleton.Get<IHearingModel>() as HearingModel;
         hearingSystemLive = hearingModel.LiveHearingSystem as HearingSystem;

         if (hearingModel.RunningInDevice)
         {
            bleManager = await Singleton.Get<IBLEManager>();
            // The handler reads bleManager.State rather than the state argument, so it acts on the
            // state current when it runs.
            bleManager.OnStateChanged += (BLEState state) =>
            {
               if (bleManager.State == BLEState.On)
               {
                  StartDiscoveryPollerIfNeeded();
                  // In demo mode with no discovery running, no discovery is started when Bluetooth
                  // comes on.
                  if (DiscoverState == ConnectionManagerDiscoverState.Idle && hearingModel.DemoMode)
                  {
                     if (hearingSystemLive.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
                     {
                        DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                     }
                     DiscoverState = ConnectionManagerDiscoverState.Idle;
                  }
                  else
                  {
                     // Passing bleManagerStateInitialised means the very first state event runs
                     // discovery without the retry loop, while later Bluetooth-on events retry for
                     // missing devices.
                     PerformDiscoveryIfNeededAsync(bleManagerStateInitialised, false);
                  }
               }
               else if (bleManager.State == BLEState.Off)
               {
                  StopDiscoveryPollerIfNeeded();
                  if (DiscoverState == ConnectionManagerDiscoverState.Idle)
                  {
                     if (hearingSystemLive.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
                     {
                        DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedBluetoothOff;
                     }
                     DiscoverState = ConnectionManagerDiscoverState.Idle;
                  }
                  else
                  {
                     // Only a running discovery that is not a known-instrument reconnection gets
                     // the Bluetooth-off failure status before the teardown.
                     if (OngoingDiscovery() && DiscoverState != ConnectionManagerDiscoverState.DiscoverKnownHIs)
                     {
                        DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedBluetoothOff;
                     }
                     // Started without awaiting. The handler returns while cleanup continues, and
                     // the abort's own guard stops overlapping runs.
                     AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
                  }
               }

               // Set after the handling above, so the first event still sees false.
               bleManagerStateInitialised = true;
            };

            // Switching to a non-demo hearing system starts discovery. Switching to demo mode
            // stops polling and tears down whatever is connected.
            hearingModel.CurrentHearingSystemChanged += (IHearingSystem oldHS, IHearingSystem newHS) =>
            {
               if (!hearingModel.DemoMode)
               {
                  StartDiscoveryPollerIfNeeded();
                  PerformDiscoveryIfNeededAsync(false, false);
               }
               else
               {
                  StopDiscoveryPollerIfNeeded();
                  if (OngoingDiscovery() && DiscoverState != ConnectionManagerDiscoverState.DiscoverKnownHIs)
                  {
                     DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                  }
                  AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
               }
            };

            // Polling for instruments runs only while no configuration is locked in. Once a
            // configuration exists the poller is stopped.
            hearingSystemLive.HearingSystemConfigurationChanged += (HearingSystemConfiguration hearingSystemConfiguration) =>
            {
               if (hearingSystemConfiguration == HearingSystemConfiguration.None)
               {
                  StartDiscoveryPollerIfNeeded();
               }
               else
               {
                  StopDiscoveryPollerIfNeeded();
               }
            };

            if (!hearingModel.RunningOnDroid)
            {
               // Off Android the poller repeatedly asks for discovery while the conditions in
               // StartDiscoveryPollerIfNeeded hold.
               discoveryPoller = new DiscoveryPoller(bleManager, hearingModel, this);
            }

            // Initial kick after wiring. Because discoverySuspended starts true and this call does
            // not force, discovery only proceeds here once ResumeDiscovery has been called.
            StartDiscoveryPollerIfNeeded();
            PerformDiscoveryIfNeededAsync(false, false);
         }
      }


      #endregion

      #region Public events

      public event DiscoverStateChanged DiscoverStateChanged;
      public event DiscoverProgressChanged DiscoverProgressChanged;

      public event TrustedBondPhaseChanged TrustedBondPhaseChanged;

      public event TrustedBondRequired TrustedBondRequired;

      #endregion

      #region Public properties

      private ConnectionManagerDiscoverState discoverState;
      private ConnectionManagerDiscoverIdleStatus discoverIdleStatus;

      /// <summary>
      /// Central state of the discovery flow. Its setter also derives the idle status and raises
      /// the state, progress and trusted-bond phase events.
      /// </summary>
      public ConnectionManagerDiscoverState DiscoverState
      {
         get
         {
            return discoverState;
         }
         internal set
         {
            // Assigning the current value is a no-op and raises no events.
            if (value != discoverState)
            {
               discoverState = value;

               // Worked example: going from Initialising to DiscoverUnknownHIs forces status
               // NotIdle. Going to Idle while the status is still NotIdle turns it into
               // OkCompleteSystem, but a failure status set just before is kept.
               if (discoverState != ConnectionManagerDiscoverState.Idle)
               {
                  discoverIdleStatus = ConnectionManagerDiscoverIdleStatus.NotIdle;
               }
               else if (DiscoverIdleStatus == ConnectionManagerDiscoverIdleStatus.NotIdle)
               {
                  discoverIdleStatus = ConnectionManagerDiscoverIdleStatus.OkCompleteSystem;
               }

               // Writes the backing field directly, because the DiscoverProgress setter never lets
               // progress go down.
               if (discoverState == ConnectionManagerDiscoverState.Initialising)
               {
                  discoverProgress = 0.0;
               }

               // All three events are raised on every state change. Progress and phase are
               // reported through their getters, and both of those depend on DiscoverState.
               if (DiscoverStateChanged != null)
               {
                  DiscoverStateChanged(DiscoverState, DiscoverIdleStatus);
               }
               if (DiscoverProgressChanged != null)
               {
                  DiscoverProgressChanged(DiscoverProgress);
               }
               if (TrustedBondPhaseChanged != null)
               {
                  TrustedBondPhaseChanged(TrustedBondPhase);
               }
            }
         }
      }

      public ConnectionManagerDiscoverIdleStatus DiscoverIdleStatus
      {
         get
         {
            return discoverIdleStatus;
         }
         internal set
         {
            // Writes are accepted only while discovery is not Idle and no abort is running.
            // Callers therefore set the status first and then move DiscoverState to Idle; the
            // reverse order would lose the status.
            if (DiscoverState != ConnectionManagerDiscoverState.Idle && !ongoingAbortDiscovery)
            {
               discoverIdleStatus = value;
            }
         }
      }

      private double discoverProgress;

      public double DiscoverProgress
      {
         get
         {
            // Outside a running discovery the getter ignores the stored value: 0.0 for Idle, and
            // 1.0 for any other state such as DiscoverCompleted.
            if (OngoingDiscovery())
            {
               return discoverProgress;
            }
            return (DiscoverState == ConnectionManagerDiscoverState.Idle) ? 0.0 : 1.0;
         }
         private set
         {
            // Worked example: 1.3 is clamped to 1.0, -0.2 to 0.0, and 0.2 becomes 0.5 when 0.5 is
            // already stored, so progress never moves backwards.
            if (value < 0.0)
            {
               value = 0.0;
            }
            if (value > 1.0)
            {
               value = 1.0;
            }
            if (value < discoverProgress)
            {
               value = discoverProgress;
            }

            // Outside a running discovery the new value is dropped and no event is raised.
            if (OngoingDiscovery())
            {
               discoverProgress = value;

               if (DiscoverProgressChanged != null)
               {
                  DiscoverProgressChanged(DiscoverProgress);
               }
            }
         }
      }

      private HearingSystemDescriptor hearingSystemDescriptor;

      public HearingSystemDescriptor HearingSystemDescriptor
      {
         get
         {
            // While no descriptor has been stored, a placeholder is built on each call and is not
            // cached in the field.
            if (hearingSystemDescriptor == null)
            {
               // Seeded case: the placeholder names the sides still to be found. A Binaural seed
               // gives IncompleteBothSidesMissing, and a MonauralLeft seed gives
               // IncompleteLeftSideMissing.
               if (seededHearingSystemConfiguration != HearingSystemConfiguration.None)
               {
                  DiscoveredHearingSystemStatus discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
                  if (seededHearingSystemConfiguration == HearingSystemConfiguration.Binaural)
                  {
                     discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
                  }
                  else if (seededHearingSystemConfiguration == HearingSystemConfiguration.MonauralLeft)
                  {
                     discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteLeftSideMissing;
                  }
                  else if (seededHearingSystemConfiguration == HearingSystemConfiguration.MonauralRight)
                  {
                     discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteRightSideMissing;
                  }
                  return new HearingSystemDescriptor(seededHearingSystemConfiguration, null, null, HIPlatformTrustedBondMethod.Passcode, false, discoveredHearingSystemStatus, default(HIPlatformBatteryLevel), false, HearingSystemSupportedStatus.Undecided);
               }
               else if (hearingSystemLive.GetHearingSystemConfiguration() != HearingSystemConfiguration.None)
               {
                  // With a locked-in configuration the descriptor is rebuilt from the live hearing
                  // system.
                  return CreateHearingSystemDescriptorForKnownHIs();
               }
               else
               {
                  // With nothing seeded or locked in, the placeholder assumes a binaural system
                  // with both sides missing.
                  return new HearingSystemDescriptor(HearingSystemConfiguration.Binaural, null, null, HIPlatformTrustedBondMethod.Passcode, false, DiscoveredHearingSystemStatus.IncompleteBothSidesMissing, default(HIPlatformBatteryLevel), false, HearingSystemSupportedStatus.Undecided);
               }
            }
            return hearingSystemDescriptor;
         }
      }

      private ConnectionManagerTrustedBondPhase trustedBondPhase;

      public ConnectionManagerTrustedBondPhase TrustedBondPhase
      {
         get
         {
            // The stored phase is exposed only during DiscoverUnknownHIs and reads as None in
            // every other state, while the stored value itself is kept.
            return (DiscoverState == ConnectionManagerDiscoverState.DiscoverUnknownHIs) ? trustedBondPhase : ConnectionManagerTrustedBondPhase.None;
         }
         internal set
         {
            if (value != trustedBondPhase)
            {
               trustedBondPhase = value;
               if (TrustedBondPhaseChanged != null)
               {
                  // The event carries the getter value, so a phase change outside
                  // DiscoverUnknownHIs is reported as None.
                  TrustedBondPhaseChanged(TrustedBondPhase);
               }
            }
         }
      }

      /// <summary>
      /// Returns true if any hearing instrument(s) are paired to the device (discovery) or to the app (reconnect).
      /// Note: OS level pairing is only required on iOS. Must not be used on Android.
      /// </summary>
      public bool AnyHearingInstrumentsPairedAtOSLevel()
      {
         // Guarded at run time so that Android callers fail immediately with
         // InvalidOperationException.
         if(hearingModel.RunningOnDroid)
         {
            throw new InvalidOperationException("This method should not be used on Android");
         }

         BLE.IBLEManager bleManager = this.bleManager;
         // Blocks on the retrieval through Result. It returns true when at least one device
         // exposing GNService is retrieved.
         return (bleManager.RetrieveDevices(new List<System.Guid>() { GNConstants.GNService }).Result.Count > 0);
      }

      #endregion

      #region Public

      #region State

      /// <summary>
      /// Starts suspended. Unforced discovery requests, including the poller and the Initialize
      /// kick, do nothing until ResumeDiscovery clears this.
      /// </summary>
      private bool discoverySuspended = true;

      public bool DiscoverySuspended()
      {
         return discoverySuspended;
      }

      /// <summary>
      /// Stops only the poller. A discovery already in progress runs on.
      /// </summary>
      public void SuspendDiscovery()
      {
         StopDiscoveryPollerIfNeeded();

         discoverySuspended = true;
      }

      public void ResumeDiscovery()
      {
         // Cleared before the poller check, because StartDiscoveryPollerIfNeeded refuses to start
         // while suspended.
         discoverySuspended = false;
         StartDiscoveryPollerIfNeeded();

         TriggerDiscoveryAttempt();
      }

      /// <summary>
      /// Always forces past suspension. Passing seeded ids switches discovery to the seeded path,
      /// which builds devices from those ids instead of retrieving them.
      /// </summary>
      public void TriggerDiscoveryAttempt(bool retryIfNoPairedHIsFound = false, Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null)
      {
         PerformDiscoveryIfNeededAsync(retryIfNoPairedHIsFound, true, seededDeviceIdLeft, seededDeviceIdRight);
      }

      public System.Threading.Tasks.Task Reset(bool hearingDescriptor, bool discoverState)
      {
         return System.Threading.Tasks.Task.FromResult<object>(null);
      }

      public void StartPoll()
      {
      }

      /// <remarks>Result may be outdated, but consuming object will eventually get updated state</remarks>
      public bool OngoingDiscovery()
      {
         // Idle and DiscoverCompleted count as not ongoing.
         return discoverState == ConnectionManagerDiscoverState.Initialising ||
            discoverState == ConnectionManagerDiscoverState.DiscoverKnownHIs ||
            discoverState == ConnectionManagerDiscoverState.DiscoverUnknownHIs;
      }

      public async System.Threading.Tasks.Task DisconnectAsync()
      {
         // Returns as soon as any already running abort is detected, without waiting for it to
         // finish.
         await AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
      }

      #endregion

      #region TrustedBondStorage

      public void ClearTrustedBondInformation()
      {
         deviceStorage.ClearTrustedBondInformation();
      }

      public TrustedBondInformation? GetTrustedBondInformation(Guid uuid)
      {
         return deviceStorage.GetTrustedBondInformation(uuid);
      }

      public IHIPlatformBinding GetHIPlatformBindingForHI(IHearingInstrument hearingInstrument)
      {
         // Matches bindings by instrument UUID and returns null when no binding matches.
         return hiPlatformBindings.FirstOrDefault(pl => pl.HearingInstrument.UUID == hearingInstrument.UUID);
      }

      #endregion

      #endregion

      #region Private methods

      private void StartDiscoveryPollerIfNeeded()
      {
         // Every condition must hold. For example, a backgrounded app, Bluetooth off, demo mode or
         // a locked-in configuration each keeps the poller stopped.
         if (discoveryPoller != null &&
            AppIsActive &&
            bleManager.State == BLEState.On &&
            !hearingModel.DemoMode &&
            discoverySuspended == false &&
            hearingSystemLive.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
         {
            discoveryPoller.StartPolling();
         }
      }

      private void StopDiscoveryPollerIfNeeded()
      {
         // Safe to call repeatedly: it stops only a poller that exists and is started.
         if (discoveryPoller != null && discoveryPoller.IsStarted)
         {
            discoveryPoller.StopPolling();
         }
      }

      /// <summary>
      /// With no locked-in configuration the answer is false. Otherwise every device must match a
      /// paired instrument's UUID or its BimodallyPairedDeviceUUID, and an empty list passes.
      /// </summary>
      private bool DevicesComplyWithKnownHIs(List<IBLEDevice> devices)
      {
         if (hearingSystemLive.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
         {
            return false;
         }

         foreach (IBLEDevice device in devices)
         {
            bool found = false;
            foreach (HearingInstrument hearingInstrument in hearingSystemLive.GetPairedHearingInstruments())
            {
               // Example: with a locked-in left instrument, a device whose UUID equals the left
               // instrument's UUID passes, while any one unrelated device makes the whole list
               // fail.
               string uuidString = device.UUID.ToString();
               if (uuidString == hearingInstrument.UUID || uuidString == hearingInstrument.BimodallyPairedDeviceUUID)
               {
                  found = true;
                  break;
               }
            }
            if (!found)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// True only when a configuration is locked in and stored bond information exists for every
      /// paired instrument. One missing entry returns false.
      /// </summary>
      private bool HasTrustedBondInformationForLockedInHIs()
      {
         if (hearingSystemLive.GetHearingSystemConfiguration() == HearingSystemConfiguration.None)
         {
            return false;
         }

         foreach (IHearingInstrument hearingInstrument in hearingSystemLive.GetPairedHearingInstruments())
         {
            if (!deviceStorage.GetTrustedBondInformation(new Guid(hearingInstrument.UUID)).HasValue)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Returns null when the platform lacks the property. A read is issued only when forceRead is
      /// set and the property is readable; otherwise the cached value is returned.
      /// </summary>
      private static async System.Threading.Tasks.Task<T> GetProperty<T>(IHIPlatform hiPlatform, bool forceRead) where T : IHIProperty
      {
         T property = await hiPlatform.Get<T>();
         if (property != null && property.Readable && forceRead)
         {
            await property.Read();
         }
         return property;
      }

      private void HearingInstrumentPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         HearingInstrument hearingInstrument = sender as HearingInstrument;
         // Progress follows the slowest binding. For example, bindings at 0.4 and 0.7 yield 0.4,
         // which is applied only if it exceeds the current progress.
         if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument.ConnectingProgress))
         {
            if (OngoingDiscovery())
            {
               double lowestProgress = 1.0;
               // Iterates over a copy, because bindings can be added while attaches are still
               // running.
               foreach (IHIPlatformBinding platformBinding in hiPlatformBindings.ToArray())
               {
                  double progress = platformBinding.HearingInstrument.ConnectingProgress;
                  if (progress < lowestProgress)
                  {
                     lowestProgress = progress;
                  }
               }

               if (lowestProgress > DiscoverProgress)
               {
                  DiscoverProgress = lowestProgress;
               }
            }
         }
         else if (e.PropertyName == PropertyUtility.GetPropertyName(() => hearingInstrument.State))
         {
            // During a known-instrument reconnection, discovery goes Idle as soon as no binding's
            // instrument is still Connecting.
            if (discoverState == ConnectionManagerDiscoverState.DiscoverKnownHIs)
            {
               bool HIIsConnecting = false;
               foreach (IHIPlatformBinding platformBinding in hiPlatformBindings)
               {
                  if(platformBinding.HearingInstrument.State == HearingInstrumentState.Connecting)
                  {
                     HIIsConnecting = true;
                  }
               }

               if (!HIIsConnecting)
               {
                  DiscoverState = ConnectionManagerDiscoverState.Idle;
               }     
            }
         }
      }

      /// <summary>
      /// Clears bond information for each paired instrument of the live system, looked up by its
      /// UUID.
      /// </summary>
      private void ClearTrustedBondInformationForPairedHIs()
      {
         foreach (IHearingInstrument hearingInstrument in hearingSystemLive.GetPairedHearingInstruments())
         {
            deviceStorage.ClearTrustedBondInformation(new Guid(hearingInstrument.UUID));
         }
      }

      private void ClearTrustedBondInformationForHIPlatform(IHIPlatform hiPlatform)
      {
         // Clears only this platform's device entry and leaves the other side's information in
         // place.
         deviceStorage.ClearTrustedBondInformation(hiPlatform.Device.UUID);
      }

      private HearingInstrumentCheckerBase CreateHearingInstrumentChecker()
      {
         // Blocks on the factory through Result.
         return hearingModel.HearingInstrumentCheckerFactory.CreateInstance().Result;
      }

      /// <summary>
      /// Maps an abort reason to an idle status and usually starts the teardown. The status is
      /// written before the teardown because the teardown ends in Idle, after which status writes
      /// are ignored.
      /// </summary>
      private void HandleDiscoveryAbortedException(DiscoveryAbortReason abortReason, HearingInstrumentInfo? hearingInstrumentInfo = null)
      {
         if (abortReason == DiscoveryAbortReason.TrustedBond)
         {
            // A bond failure also clears the stored bonds for the paired instruments and forgets
            // the configuration, so the next attempt starts unbonded.
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTrustedBondEstablishment;
            ClearTrustedBondInformationForPairedHIs();
            hearingSystemLive.ForgetHearingSystemConfiguration();
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
         else if (abortReason == DiscoveryAbortReason.SecurityStatus)
         {
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedNoPairedHIs;
            hearingSystemLive.ForgetHearingSystemConfiguration();
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
         else if (abortReason == DiscoveryAbortReason.ProductInformation)
         {
            // This reason requires instrument info; without it an ArgumentException is thrown.
            if (!hearingInstrumentInfo.HasValue)
            {
               throw new ArgumentException("Hearing instrument info must be provided when discovery is aborted due to product information");
            }

            HearingInstrumentCheckerBase checker = CreateHearingInstrumentChecker();
            checker.HearingInstrumentInfo = hearingInstrumentInfo.Value;
            // The checker decides whether the instrument is supported by some app. If so the
            // descriptor records OnlySupportedByOtherApp, otherwise NotSupported.
            if (checker.IsHearingInstrumentSupported())
            {
               hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.OnlySupportedByOtherApp;
            }
            else
            {
               hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.NotSupported;
            }

            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedUnsupportedHIs;
            hearingSystemLive.ForgetHearingSystemConfiguration();
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
         else if (abortReason == DiscoveryAbortReason.Firmware || abortReason == DiscoveryAbortReason.HearingSystemConfiguration)
         {
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedNoPairedHIs;
            hearingSystemLive.ForgetHearingSystemConfiguration();
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
         else if (abortReason == DiscoveryAbortReason.Timeout)
         {
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTimeout;
            hearingSystemLive.ForgetHearingSystemConfiguration();
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
         else if (abortReason == DiscoveryAbortReason.Disconnected)
         {
            // A disconnect counts as a failure only while the descriptor is being built in
            // Initialising, or during DiscoverUnknownHIs. In any other state it is ignored here.
            if ((DiscoverState == ConnectionManagerDiscoverState.Initialising && ongoingCreateHearingSystemDescriptor) ||
                 DiscoverState == ConnectionManagerDiscoverState.DiscoverUnknownHIs)
             {
               DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
               AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
            }
         }
         else
         {
            // Any reason not handled above reports FailedUnexpectedError and tears down, but keeps
            // the configuration.
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedUnexpectedError;
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
      }

      private void HiPlatformBindingDiscoveryAbortedDuringReconnect(DiscoveryAbortReason abortReason)
      {
         // Reaches the shared handler without instrument info.
         HandleDiscoveryAbortedException(abortReason);
      }

      /// <summary>
      /// Binds one platform to the live instrument for its side. Side-read failures surface as
      /// DiscoveryAbortedException with reason Disconnected, for the callers to map.
      /// </summary>
      async private System.Threading.Tasks.Task AttachHearingInstrumentToHIPlatform(IHIPlatform hiPlatform)
      {
         GNLeftRight leftRightProperty = null;
         try
         {
            leftRightProperty = await GetProperty<GNLeftRight>(hiPlatform, true);
         }
         catch (BLEDeviceException)
         {
            throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
         }
         if (leftRightProperty == null)
         {
            throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
         }

         // The side read from the device picks HILeft or HIRight of the live hearing system.
         HearingInstrument hearingInstrument = ((HearingInstrumentSide)leftRightProperty.GetSide() == HearingInstrumentSide.Left) ? hearingSystemLive.HILeft as HearingInstrument : hearingSystemLive.HIRight as HearingInstrument;
         HIPlatformBinding platformBinding = new HIPlatformBinding();
         // The binding is registered and the platform dropped from the pending list before the
         // attach is awaited, so cleanup already sees the binding while the attach runs.
         hiPlatformBindings.Add(platformBinding);
         hiPlatformsToBeAttached.Remove(hiPlatform);

         // These subscriptions are removed again in CleanupHIPlatformBindings.
         hearingInstrument.PropertyChanged += new PropertyChangedEventHandler(HearingInstrumentPropertyChanged);
         platformBinding.DiscoveryAbortedDuringReconnect += new DiscoveryAbortedDuringReconnect(HiPlatformBindingDiscoveryAbortedDuringReconnect);

         // Attaching counts as seeded when running on Android, when a seeded configuration exists,
         // or when the instrument itself is flagged seeded.
         bool seeded = hearingModel.RunningOnDroid ||
            this.seededHearingSystemConfiguration != HearingSystemConfiguration.None ||
            hearingInstrument.IsSeeded;
         // Uses the current descriptor's bimodal values and this device's stored bond information.
         await platformBinding.AttachHearingInstrumentToHIPlatform(hearingInstrument, hiPlatform, seeded,
            hearingSystemDescriptor.BimodallyPairedDeviceUUID, hearingSystemDescriptor.BimodallyPairedDeviceOwnId, deviceStorage.GetTrustedBondInformation(hiPlatform.Device));
      }

      /// <summary>
      /// Builds a descriptor from the locked-in live system without touching any device. The status
      /// is always Complete and the result Supported.
      /// </summary>
      private HearingSystemDescriptor CreateHearingSystemDescriptorForKnownHIs()
      {
         HearingSystemConfiguration hearingSystemConfiguration = hearingSystemLive.GetHearingSystemConfiguration();
         HearingInstrument anyHearingInstrument = hearingSystemLive.GetHearingInstrumentWithBestAvailableState() as HearingInstrument;

         string bimodallyPairedDeviceUUID = null;
         string bimodallyPairedDeviceOwnId = null;
         // Bimodal values are taken only for monaural configurations; binaural ones leave them
         // null.
         if (hearingSystemConfiguration == HearingSystemConfiguration.MonauralLeft ||
             hearingSystemConfiguration == HearingSystemConfiguration.MonauralRight)
         {
            bimodallyPairedDeviceUUID = anyHearingInstrument.BimodallyPairedDeviceUUID;
            bimodallyPairedDeviceOwnId = anyHearingInstrument.BimodallyPairedDeviceOwnId;
         }

         // Only instruments whose info reports IsP6 or IsD1 get Passcode; all others get None.
         HIPlatformTrustedBondMethod trustedBondMethod = (!anyHearingInstrument.Info.IsP6 && !anyHearingInstrument.Info.IsD1) ? HIPlatformTrustedBondMethod.None : HIPlatformTrustedBondMethod.Passcode;

         return new HearingSystemDescriptor(hearingSystemConfiguration, bimodallyPairedDeviceUUID, bimodallyPairedDeviceOwnId, trustedBondMethod, false, DiscoveredHearingSystemStatus.Complete, default(HIPlatformBatteryLevel), anyHearingInstrument.BatteryChargingSupported, HearingSystemSupportedStatus.Supported);
      }

      /// <summary>
      /// Example: only a left id gives MonauralLeft, both ids give Binaural, and no ids give None.
      /// </summary>
      private HearingSystemConfiguration DeriveSeededHearingSystemConfiguration(Guid? seededDeviceIdLeft, Guid? seededDeviceIdRight)
      {
         if (seededDeviceIdLeft.HasValue && seededDeviceIdRight.HasValue)
         {
            return HearingSystemConfiguration.Binaural;
         }
         else if (seededDeviceIdLeft.HasValue)
         {
            return HearingSystemConfiguration.MonauralLeft;
         }
         else if (seededDeviceIdRight.HasValue)
         {
            return HearingSystemConfiguration.MonauralRight;
         }

         return HearingSystemConfiguration.None;
      }

      /// <summary>
      /// Builds a descriptor by reading properties from freshly connected platforms. It may remove
      /// entries from the list it is given, and it reports read failures as aborts with reason
      /// Disconnected.
      /// </summary>
      async private System.Threading.Tasks.Task<HearingSystemDescriptor> CreateHearingSystemDescriptorForUnknownHIs(List<IHIPlatform> hiPlatforms, Guid? seededDeviceIdLeft, Guid? seededDeviceIdRight)
      {
         // Defaults used when no platform remains and nothing is seeded: configuration None,
         // method None, both sides missing.
         HIPlatformTrustedBondMethod trustedBondMethod = HIPlatformTrustedBondMethod.None;
         HearingSystemConfiguration hearingSystemConfiguration = HearingSystemConfiguration.None;
         DiscoveredHearingSystemStatus discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
         HIPlatformBatteryLevel batteryLevel = default(HIPlatformBatteryLevel);
         bool isRechargeable = false;

         int nbOfHIPlatformsFromBimodalVendors = 0;
         IBLEDevice bimodallyPairedDevice = null;
         IHIPlatform hiPlatform;

         // Handle hiPlatforms from bimodally paired vendors
         foreach (IHIPlatform currentHiPlatform in hiPlatforms.ToArray())
         {
            hiPlatform = currentHiPlatform;
            DevInfoPnPID pnpIDProperty = null;
            try
            {
               pnpIDProperty = await GetProperty<DevInfoPnPID>(hiPlatform, true);
            }
            catch (BLEDeviceException)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }


            // A platform whose device info is not IsGN is dropped: it is counted if IsCochlear or
            // IsCBAS, disconnected, removed from the device counters, and its seed is discarded.
            if (!pnpIDProperty.IsGN)
            {
               if (pnpIDProperty.IsCochlear || pnpIDProperty.IsCBAS)
               {
                  nbOfHIPlatformsFromBimodalVendors++;
                  bimodallyPairedDevice = hiPlatform.Device;
               }

               hiPlatformsToBeAttached.Remove(hiPlatform);
               nbOfConnectedDevices--;
               nbOfDevicesNeedingTrustedBond--;

               try
               {
                  // Disconnect failures are ignored, because the platform is already out of every
                  // list.
                  platformDeviceManager.Disconnect(hiPlatform);
               }
               catch (Exception)
               {
               }

               // Dropping a seeded id re-derives the seeded configuration. Example: seeds for both
               // sides, with the right device dropped, give MonauralLeft.
               if (hiPlatform.Device.UUID == seededDeviceIdLeft)
               {
                  seededDeviceIdLeft = null;
               }

               if (hiPlatform.Device.UUID == seededDeviceIdRight)
               {
                  seededDeviceIdRight = null;
               }

               seededHearingSystemConfiguration = DeriveSeededHearingSystemConfiguration(seededDeviceIdLeft, seededDeviceIdRight);
            }
         }

         string bimodallyPairedDeviceUUID = null;
         string bimodallyPairedDeviceOwnId = null;

         // Handle the case where only the Cochlear or CBAS side is found in the persisted data, when the Cochlear or CBAS device has been replaced
         if (hiPlatforms.Count == 1)
         {
            IHIPlatform foundHiPlatform = hiPlatforms[0];
            GNOtherID otherIDProperty = null;
            try
            {
               otherIDProperty = await GetProperty<GNOtherID>(foundHiPlatform, true);
            }
            catch (BLEDeviceException)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }
            if (otherIDProperty == null)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }

            // With exactly one vendor device dropped above, that device becomes the bimodal
            // partner, identified by its UUID and the other ID read from the remaining platform.
            if (nbOfHIPlatformsFromBimodalVendors == 1)
            {
               bimodallyPairedDeviceUUID = bimodallyPairedDevice.UUID.ToString();
               bimodallyPairedDeviceOwnId = otherIDProperty.GetOtherID();
            }
            // Compare against the seeded device id's derived hearing system configuration, to decide whether we should proceed or not, since the Cochlear or CBAS device has been replaced
            else if (seededHearingSystemConfiguration == HearingSystemConfiguration.MonauralLeft ||
                     seededHearingSystemConfiguration == HearingSystemConfiguration.MonauralRight)
            {
               if (otherIDProperty.IsCochlear)
               {
                  // We don't differentiate between Cochlear and Cochlear OH when forming the fake id
                  bimodallyPairedDeviceUUID = "12345678-1234-1234-1234-555555555555";
                  bimodallyPairedDeviceOwnId = otherIDProperty.GetOtherID();
               }
            }
         }

         // Two platforms make a complete binaural system. The trusted-bond method is taken from
         // the first platform.
         if (hiPlatforms.Count == 2)
         {
            trustedBondMethod = hiPlatforms[0].TrustedBondMethod;
            hearingSystemConfiguration = HearingSystemConfiguration.Binaural;
            discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
            foreach (IHIPlatform currentHiPlatform in hiPlatforms.ToArray())
            {
               hiPlatform = currentHiPlatform;
               GNOtherID otherIDProperty = null;
               try
               {
                  otherIDProperty = await GetProperty<GNOtherID>(hiPlatform, true);
               }
               catch (BLEDeviceException)
               {
                  throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
               }
               if (otherIDProperty == null)
               {
                  throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
               }
               // Each side must report its partner through a set other ID, or discovery aborts
               // with reason HearingSystemConfiguration.
               if (!otherIDProperty.IsSet)
               {
                  throw new DiscoveryAbortedException(DiscoveryAbortReason.HearingSystemConfiguration);
               }

               HIPlatformBatteryLevel platformBatteryLevel;
               try
               {
                  platformBatteryLevel = await hiPlatform.GetBatteryLevel();
                  isRechargeable = await GetIsRechargeable(hiPlatform);
               }
               catch (BLEDeviceException)
               {
                  throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
               }
               // The larger battery level by CompareTo is kept. isRechargeable ends up with the
               // value read from the last platform.
               if (batteryLevel.CompareTo(platformBatteryLevel) < 0)
               {
                  batteryLevel = platformBatteryLevel;
               }
            }
         }
         else if (hiPlatforms.Count == 1)
         {
            hiPlatform = hiPlatforms[0];
            trustedBondMethod = hiPlatform.TrustedBondMethod;

            GNLeftRight leftRightProperty;
            GNOtherID otherIDProperty;
            try
            {
               leftRightProperty = await GetProperty<GNLeftRight>(hiPlatform, true);
               otherIDProperty = await GetProperty<GNOtherID>(hiPlatform, true);
            }
            catch (BLEDeviceException)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }
            if (leftRightProperty == null)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }
            if (otherIDProperty == null)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }

            // True when no bimodal partner was recorded and the device reports a partner. The
            // single device is then one side of a binaural pair whose other side is missing.
            bool isHI = (bimodallyPairedDeviceUUID == null && otherIDProperty.IsSet);

            // Compare against the seeded device id's derived hearing system configuration, to decide whether we should proceed or not
            if (seededHearingSystemConfiguration != HearingSystemConfiguration.None)
            {
               hearingSystemConfiguration = seededHearingSystemConfiguration;
               if (hearingSystemConfiguration == HearingSystemConfiguration.Binaural)
               {
                  // The missing side is the opposite of the side found. For example, a left device
                  // under a Binaural seed gives IncompleteRightSideMissing.
                  discoveredHearingSystemStatus = leftRightProperty.IsLeftSide ? DiscoveredHearingSystemStatus.IncompleteRightSideMissing : DiscoveredHearingSystemStatus.IncompleteLeftSideMissing;
               }
               else if (isHI)
               {
                  // case: HI and BTE UUID's are not persisted
                  hearingSystemConfiguration = HearingSystemConfiguration.Binaural;
                  discoveredHearingSystemStatus = leftRightProperty.IsLeftSide ? DiscoveredHearingSystemStatus.IncompleteRightSideMissing : DiscoveredHearingSystemStatus.IncompleteLeftSideMissing;
               }
               else
               {
                  // A monaural seed without a partner reported keeps the seeded configuration and
                  // is complete.
                  discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
               }
            }
            else
            {
               if (isHI)
               {
                  hearingSystemConfiguration = HearingSystemConfiguration.Binaural;
                  discoveredHearingSystemStatus = leftRightProperty.IsLeftSide ? DiscoveredHearingSystemStatus.IncompleteRightSideMissing : DiscoveredHearingSystemStatus.IncompleteLeftSideMissing;
               }
               else
               {
                  // Unseeded and without a partner, the device's side decides the monaural
                  // configuration, and the system is complete.
                  hearingSystemConfiguration = leftRightProperty.IsLeftSide ? HearingSystemConfiguration.MonauralLeft : HearingSystemConfiguration.MonauralRight;
                  discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.Complete;
               }
            }

            try
            {
               batteryLevel = await hiPlatform.GetBatteryLevel();
               isRechargeable = await GetIsRechargeable(hiPlatform);
            }
            catch (BLEDeviceException)
            {
               throw new DiscoveryAbortedException(DiscoveryAbortReason.Disconnected);
            }
         }
         else if (hiPlatforms.Count == 0 && seededHearingSystemConfiguration != HearingSystemConfiguration.None)
         {
            trustedBondMethod = HIPlatformTrustedBondMethod.Passcode;
            hearingSystemConfiguration = seededHearingSystemConfiguration;
            if (hearingSystemConfiguration == HearingSystemConfiguration.Binaural)
            {
               discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteBothSidesMissing;
            }
            else if (hearingSystemConfiguration == HearingSystemConfiguration.MonauralLeft)
            {
               discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteLeftSideMissing;
            }
            else if (hearingSystemConfiguration == HearingSystemConfiguration.MonauralRight)
            {
               discoveredHearingSystemStatus = DiscoveredHearingSystemStatus.IncompleteRightSideMissing;
            }
            batteryLevel = default(HIPlatformBatteryLevel);
         }

         bool shouldHandleTrustedBond = false;
         // When any platform lacks stored bond information, the stored information of all
         // platforms is cleared, so both sides bond again together. Example: left stored, right
         // missing gives left cleared and shouldHandleTrustedBond true.
         if (trustedBondMethod != HIPlatformTrustedBondMethod.None)
         {
            foreach (IHIPlatform curPlatform in hiPlatforms)
            {
               if (!deviceStorage.GetTrustedBondInformation(curPlatform.Device.UUID).HasValue)
               {
                  shouldHandleTrustedBond = true;
               }
            }
            if (shouldHandleTrustedBond)
            {
               foreach (IHIPlatform curPlatform in hiPlatforms)
               {
                  if (deviceStorage.GetTrustedBondInformation(curPlatform.Device.UUID).HasValue)
                  {
                     deviceStorage.ClearTrustedBondInformation(curPlatform.Device.UUID);
                  }
               }
            }
         }
         // Support stays Undecided here; it becomes Supported only after every instrument has
         // attached.
         return(new HearingSystemDescriptor(hearingSystemConfiguration, bimodallyPairedDeviceUUID, bimodallyPairedDeviceOwnId, trustedBondMethod, shouldHandleTrustedBond, discoveredHearingSystemStatus, batteryLevel, isRechargeable, HearingSystemSupportedStatus.Undecided));
      }

      async public System.Threading.Tasks.Task<bool> GetIsRechargeable(IHIPlatform hiPlatform)
      {
         // Interface types below Palpatine6 are never reported as rechargeable. The comparison relies
         // on the numeric order of the HIInterfaceType values.
         if (hiPlatform.InterfaceType < HIInterfaceType.Palpatine6)
         {
            return false;
         }

         // A platform without the device-ID property is reported as not rechargeable.
         GNDevInfoDeviceID devName = await hiPlatform.Get<GNDevInfoDeviceID>();
         if (devName == null)
         {
            return false;
         }
         await devName.Read();

         // The numeric device ID read from the platform is converted into an identifier whose
         // battery size decides the result.
         CyveZo.XPlatform.BleIdentifier.BleIdentifier deviceIdentifier = new CyveZo.XPlatform.BleIdentifier.BleIdentifier((int)devName.GetDevInfoDeviceID());
         return (deviceIdentifier.BatterySize == CyveZo.XPlatform.BleIdentifier.BatterySize.Rechargeable);
      }

      /// <summary>
      /// Binds every pending platform concurrently. After all succeed, and discovery is not already
      /// Idle, the system is marked Supported and set Idle, which turns the status into
      /// OkCompleteSystem.
      /// </summary>
      async private System.Threading.Tasks.Task AttachHearingInstrumentsToHIPlatforms()
      {
         // create and attach instruments
         List<System.Threading.Tasks.Task> attachHITasks = new List<System.Threading.Tasks.Task>();
         // Takes a copy, because each attach removes its platform from the pending list.
         foreach (IHIPlatform currentHiPlatform in hiPlatformsToBeAttached.ToArray())
         {
            attachHITasks.Add(AttachHearingInstrumentToHIPlatform(currentHiPlatform));
         }

         try
         {
            await System.Threading.Tasks.Task.WhenAll(attachHITasks.ToArray());
            if (DiscoverState != ConnectionManagerDiscoverState.Idle)
            {
               hearingSystemDescriptor.HearingSystemSupportedStatus = HearingSystemSupportedStatus.Supported;
               DiscoverState = ConnectionManagerDiscoverState.Idle;
            }
         }
         catch (DiscoveryAbortedProductInformationException e)
         {
            HandleDiscoveryAbortedException(e.AbortReason, e.HearingInstrumentInfo);
         }
         catch (DiscoveryAbortedException e)
         {
            HandleDiscoveryAbortedException(e.AbortReason);
         }
      }

      /// <summary>
      /// Reuses stored bond information on one platform. Recoverable failures are retried every
      /// 2000 ms up to ten times; the next recoverable failure aborts with FailedHIsDisconnected.
      /// </summary>
      async private System.Threading.Tasks.Task EstablishTrustedBond(IHIPlatform hiPlatform, TrustedBondInformation information)
      {
         // Counted for the whole call, including retries, so that the abort procedure can wait for
         // it.
         devicesWithOngoingEstablishTrustedBond++;

         bool recoverableExceptionDuringTrustedBondEstablishment = false;
         int nbOfRetryAttempts = 0;
         do
         {
            try
            {
               bool aborted = false;
               if (recoverableExceptionDuringTrustedBondEstablishment)
               {
                  recoverableExceptionDuringTrustedBondEstablishment = false;
                  // Trace: the first failure sets the flag; the next pass waits and counts retry
                  // 1. After retry 10 fails, the following pass finds the count at 10, aborts, and
                  // skips the call.
                  if (nbOfRetryAttempts < 10)
                  {
                     nbOfRetryAttempts ++;
                     await System.Threading.Tasks.Task.Delay(2000);
                  }
                  else
                  {
                     DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                     AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
                     aborted = true;
                  }
               }
               if (!aborted)
               {
                  // When the platform is neither untrusted-connected nor trusted-connected,
                  // nothing is attempted and the loop ends without an error.
                  if (hiPlatform.State == HIPlatformConnectionState.NotTrustedConnected || hiPlatform.State == HIPlatformConnectionState.TrustedConnected)
                  {
                     await hiPlatform.EstablishTrustedBond(information);
                  }
               }
            }
            catch (AuthException e)
            {
               // SharedIndexNotSupported is treated as final. That platform's information is
               // cleared and, unless an abort is already running, the failure is handled like a
               // bond failure.
               if (e is SharedIndexNotSupported)
               {
                  ClearTrustedBondInformationForHIPlatform(hiPlatform);

                  if (!ongoingAbortDiscovery)
                  {
                     DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTrustedBondEstablishment;
                     ClearTrustedBondInformationForPairedHIs();
                     hearingSystemLive.ForgetHearingSystemConfiguration();
                     AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
                  }
               }
               else
               {
                  // Any other authentication error is retried.
                  recoverableExceptionDuringTrustedBondEstablishment = true;
               }
            }
            catch (BLEDeviceException e)
            {
               // Read and write failures are retried. Other BLE errors end discovery as
               // disconnected.
               if (e is BLEDeviceWriteException || e is BLEDeviceReadException)
               {
                  recoverableExceptionDuringTrustedBondEstablishment = true;
               }
               else
               {
                  DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                  AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
               }
            }
         }
         while (recoverableExceptionDuringTrustedBondEstablishment);

         // Guarded because an abort may have reset the counter to zero while this call was
         // running.
         if (devicesWithOngoingEstablishTrustedBond > 0)
         {
            devicesWithOngoingEstablishTrustedBond -= 1;
         }
      }

      /// <summary>
      /// Used both as the platforms' state event handler and, at the end of discovery, called
      /// directly with each platform's current state. It advances the trusted-bond phase and starts
      /// attachment once every side is trusted.
      /// </summary>
      async private void HIPlatformOnConnectionStateChangedDuringDiscovery(IHIPlatform hiPlatform, HIPlatformConnectionState state)
      {
         // Trusted bond phase possibility to determine hearing system configuration (held until boot)
         if (hiPlatform.State == HIPlatformConnectionState.Disconnected)
         {
            // Outside a running abort and with Bluetooth on, the phase moves to
            // BootingDisconnected once no pending platform is WaitingForBoot any more after a
            // disconnect.
            if (TrustedBondPhase == ConnectionManagerTrustedBondPhase.WaitingForBoot)
            {
               if (hiPlatformsToBeAttached.All(p => p.State != HIPlatformConnectionState.WaitingForBoot) &&
                  !ongoingAbortDiscovery && bleManager.State == BLEState.On)
               {
                  TrustedBondPhase = ConnectionManagerTrustedBondPhase.BootingDisconnected;
               }
            }
         }
         else if (hiPlatform.State == HIPlatformConnectionState.NotTrustedConnected)
         {
            if (TrustedBondPhase == ConnectionManagerTrustedBondPhase.BootingDisconnected)
            {
               // Once no pending platform is still Disconnected or Connecting, the phase moves on
               // to BootingNotTrustedConnected.
               if (hiPlatformsToBeAttached.All(p => p.State != HIPlatformConnectionState.Disconnected &&
                  p.State != HIPlatformConnectionState.Connecting))
               {
                  TrustedBondPhase = ConnectionManagerTrustedBondPhase.BootingNotTrustedConnected;
               }
            }
         }

         if (hiPlatform.State == HIPlatformConnectionState.NotTrustedConnected)
         {
            // A platform is handled once per creation round. Removing the handler before adding it
            // keeps exactly one subscription, even after the direct replay call.
            if (!devicesWithOngoingTrustedBondCreation.Contains(hiPlatform.Device.UUID))
            {
               hiPlatform.OnConnectionStateChanged -= HIPlatformOnConnectionStateChangedDuringDiscovery;
               hiPlatform.OnConnectionStateChanged += HIPlatformOnConnectionStateChangedDuringDiscovery;

               TrustedBondInformation? information = deviceStorage.GetTrustedBondInformation(hiPlatform.Device);
               // With stored information, the platform no longer needs a new bond and its existing
               // bond is re-established.
               if (information.HasValue)
               {
                  nbOfDevicesNeedingTrustedBond--;
                  await EstablishTrustedBond(hiPlatform, information.Value);
               }
               else
               {
                  devicesWithOngoingTrustedBondCreation.Add(hiPlatform.Device.UUID);
                  // Example: with two connected devices and no stored information, the first
                  // platform makes the count 1 of 2. The second makes it 2, which sets the phase
                  // and requests a new bond.
                  if (devicesWithOngoingTrustedBondCreation.Count == nbOfConnectedDevices)
                  {
                     TrustedBondPhase = ConnectionManagerTrustedBondPhase.NotTrustedConnected;

                     // A subscriber decides when to start bonding. Without one, boot-based bonding
                     // starts right away.
                     if(this.TrustedBondRequired != null)
                     {
                        this.TrustedBondRequired();
                     } 
                     else
                     {
                        InitiateTrustedBondUsingBootAsync();
                     }
                  }
               }
            }
         }
         else if (state == HIPlatformConnectionState.WaitingForBoot)
         {
            // Each platform reaching WaitingForBoot lowers the count. At zero the phase becomes
            // WaitingForBoot, and a log message is presented when no subscriber handles bonding.
            nbOfDevicesNeedingTrustedBond--;
            if (nbOfDevicesNeedingTrustedBond == 0)
            {
               TrustedBondPhase = ConnectionManagerTrustedBondPhase.WaitingForBoot;
               if (TrustedBondRequired == null)
               {
                  logManager.PresentMessage(MessageLevel.Info, LogSource.ConnectionManager, "Reboot Hearing Instrument(s)", "Please flip the battery on the hearing instrument(s) to complete the trusted bond.", null, null);
               }
            }
         }
         else if (state == HIPlatformConnectionState.TrustedConnected)
         {
            // A trusted platform no longer needs this handler.
            hiPlatform.OnConnectionStateChanged -= HIPlatformOnConnectionStateChangedDuringDiscovery;

            // During unknown discovery, a trusted connection without a bond method has bond
            // information saved for it, so later known-instrument checks find information for that
            // device.
            if (discoverState == ConnectionManagerDiscoverState.DiscoverUnknownHIs && hiPlatform.TrustedBondMethod == HIPlatformTrustedBondMethod.None)
            {
               // Handle the case where we have skipped trusted bond due to single side bypass
               TrustedBondInformation information = new TrustedBondInformation(0x00);
               deviceStorage.SaveTrustedBondInformation(hiPlatform.Device, information);
            }

            // Only when every connected device is trusted are the instruments attached. After
            // that, the unreachable known devices are connected in the background.
            nbOfConnectedPlatforms++;
            if (nbOfConnectedPlatforms == nbOfConnectedDevices)
            {
               TrustedBondPhase = ConnectionManagerTrustedBondPhase.TrustedConnected;

               await AttachHearingInstrumentsToHIPlatforms();

               foreach (IBLEDevice device in unavailableKnownDevices.ToArray())
               {
                  ConnectDeviceAndAttachHIPlatformWhenAvailable(device);
               }
            }
         }
      }

      /// <summary>
      /// Handles platforms connected after discovery. An untrusted connection re-establishes a
      /// stored bond when information exists, otherwise it waits; a trusted connection binds that
      /// one platform.
      /// </summary>
      async private void HIPlatformOnConnectionStateChangedAfterDiscovery(IHIPlatform hiPlatform, HIPlatformConnectionState state)
      {
         if (state == HIPlatformConnectionState.NotTrustedConnected)
         {
            // Removing before adding keeps exactly one subscription across repeated events.
            hiPlatform.OnConnectionStateChanged -= HIPlatformOnConnectionStateChangedAfterDiscovery;
            hiPlatform.OnConnectionStateChanged += HIPlatformOnConnectionStateChangedAfterDiscovery;

            TrustedBondInformation? information = deviceStorage.GetTrustedBondInformation(hiPlatform.Device);
            if (information.HasValue)
            {
               await EstablishTrustedBond(hiPlatform, information.Value);
            }
         }
         else if (state == HIPlatformConnectionState.TrustedConnected)
         {
            hiPlatform.OnConnectionStateChanged -= HIPlatformOnConnectionStateChangedAfterDiscovery;
            try
            {
               await AttachHearingInstrumentToHIPlatform(hiPlatform);
            }
            catch (DiscoveryAbortedProductInformationException e)
            {
               HandleDiscoveryAbortedException(e.AbortReason, e.HearingInstrumentInfo);
            }
            catch (DiscoveryAbortedException e)
            {
               HandleDiscoveryAbortedException(e.AbortReason);
            }
         }
      }

      /// <summary>
      /// Background connection of one known device. If the device connect fails, nothing more is
      /// done; if only the platform step fails, the device is disconnected and the method starts
      /// again on itself without awaiting.
      /// </summary>
      async private System.Threading.Tasks.Task ConnectDeviceAndAttachHIPlatformWhenAvailable(IBLEDevice device)
      {
         BLEDeviceState deviceState = BLEDeviceState.Disconnected;
         try
         {
            // Any connect error is swallowed and leaves the state Disconnected, which skips the
            // rest.
            deviceState = await device.Connect();
         }
         catch (Exception)
         {
         }

         if (deviceState == BLEDeviceState.Connected)
         {
            IHIPlatform hiPlatform = null;
            try
            {
               hiPlatform = await platformDeviceManager.Connect(device);
            }
            catch (Exception)
            {
            }

            if (hiPlatform != null)
            {
               hiPlatformsToBeAttached.Add(hiPlatform);
               unavailableKnownDevices.Remove(device);

               // An already connected platform is processed at once. Otherwise processing waits
               // for its next state change.
               if (hiPlatform.State == HIPlatformConnectionState.NotTrustedConnected || hiPlatform.State == HIPlatformConnectionState.TrustedConnected)
               {
              HIPlatformOnConnectionStateChangedAfterDiscovery(hiPlatform, hiPlatform.State);
               }
               else
               {
                  hiPlatform.OnConnectionStateChanged += HIPlatformOnConnectionStateChangedAfterDiscovery;
               }
            }
            else
            {
               try
               {
                  await device.Disconnect();
               }
               catch (Exception)
               {
               }
               ConnectDeviceAndAttachHIPlatformWhenAvailable(device);
            }
         }
      }

      /// <summary>
      /// Builds devices from the seeded ids, left before right, and skips absent ids. With no ids
      /// the list is empty.
      /// </summary>
      private List<IBLEDevice> CreateDevicesFromSeededDeviceIds(Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null)
      {
         List<Guid> seededDeviceIds = new List<Guid>();
         if(seededDeviceIdLeft.HasValue)
         {
            seededDeviceIds.Add(seededDeviceIdLeft.Value);
         }
         if(seededDeviceIdRight.HasValue)
         {
            seededDeviceIds.Add(seededDeviceIdRight.Value);
         }

         List<IBLEDevice> devices = new List<IBLEDevice>();
         foreach(Guid seededDeviceId in seededDeviceIds)
         {
            IBLEDevice device = bleManager.CreateDevice(seededDeviceId);
            devices.Add(device);
         }

         return devices;
      }

      /// <summary>
      /// Decides whether existing bindings still match the devices on hand, and clears all of them
      /// if not. An empty device list keeps the bindings.
      /// </summary>
      async private System.Threading.Tasks.Task DisconnectAndDisposeExistingHIPlatformBindingsIfNeeded(Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null)
      {
         List <IBLEDevice> connectedDevices;
         // Off Android and without seeds, the devices are retrieved by GNService. Otherwise they
         // are built from the seeds, which gives an empty list on Android without seeds.
         if (!hearingModel.RunningOnDroid && !seededDeviceIdLeft.HasValue && !seededDeviceIdRight.HasValue)
         {
            connectedDevices = await bleManager.RetrieveDevices(new List<System.Guid>() { GNConstants.GNService });
         }
         else
         {
            // On Andriod, you need to pair the device beforehand to be able to connect to it
            connectedDevices = CreateDevicesFromSeededDeviceIds(seededDeviceIdLeft, seededDeviceIdRight);
         }

         if (connectedDevices.Count() > 0)
         {
            // Determine if current hiPlatformBindings match connectedDevices
            bool shouldMatchingPlatformBindingsBeRemoved = false;
            foreach (IBLEDevice device in connectedDevices)
            {
               // Any device without a binding for its UUID makes all bindings be cleared. The one
               // exception is a single binding whose instrument names that device as its bimodal
               // partner.
               if (!hiPlatformBindings.Any(binding => binding.HIPlatform.Device.UUID.ToString() == device.UUID.ToString()))
               {
                  // we may have a system which have only one side and does not have ownID on other side, for example with ONE
                  if (hiPlatformBindings.Count == 1 &&
                     (hiPlatformBindings[0].HearingInstrument as HearingInstrument).BimodallyPairedDeviceUUID == device.UUID.ToString())
                  {
                  }
                  else
                  {
                     shouldMatchingPlatformBindingsBeRemoved = true;
                     break;
                  }
               }
            }
            if (shouldMatchingPlatformBindingsBeRemoved)
            {
               CleanupHIPlatformBindings();
            }
         }
      }


      /// <summary>
      /// Single entry point for a discovery attempt. It runs only in a device, when not suspended
      /// or when forced, with no discovery or abort in progress, with Bluetooth on, and outside
      /// demo mode.
      /// </summary>
      async private System.Threading.Tasks.Task PerformDiscoveryIfNeededAsync(bool retryIfNoPairedHIsFound, bool forceIfSuspended, Guid? seededDeviceIdLeft = null, Guid? seededDeviceIdRight = null)
      {
         if ((hearingModel.RunningInDevice && (!discoverySuspended || forceIfSuspended)) &&
             !OngoingDiscovery() &&
             !ongoingAbortDiscovery &&
             bleManager.State == BLEState.On &&
             !hearingModel.DemoMode)
         {
            // Existing bindings are kept when they still match. If any remain, the instruments are
            // already bound and no new attempt starts.
            if (hiPlatformBindings.Count > 0)
            {
               await DisconnectAndDisposeExistingHIPlatformBindingsIfNeeded(seededDeviceIdLeft, seededDeviceIdRight);
            }

            if (hiPlatformBindings.Count == 0)
            {
               if (unavailableKnownDevices.Count > 0)
               {
                  await CleanupUnavailableKnownDevices();
               }

               // Per-attempt state is reset before Initialising is announced, so listeners see
               // placeholders rather than the previous attempt's descriptor.
               seededHearingSystemConfiguration = HearingSystemConfiguration.None;
               hearingSystemDescriptor = null;

               DiscoverState = ConnectionManagerDiscoverState.Initialising;
               // The attempt id is captured so that the retry loop can detect being superseded.
               discoveryAttemptId++;
               int currDiscoveryAttemptId = discoveryAttemptId;
               bool isLockedIn = hearingSystemLive.GetHearingSystemConfiguration() != HearingSystemConfiguration.None;
               // On Android or with seeds, devices come from the seeds only. On Android without
               // seeds the list is empty, so only a locked-in configuration can continue below.
               if (hearingModel.RunningOnDroid || seededDeviceIdLeft.HasValue || seededDeviceIdRight.HasValue)
               {
                  if (seededDeviceIdLeft.HasValue || seededDeviceIdRight.HasValue)
                  {
                     seededHearingSystemConfiguration = DeriveSeededHearingSystemConfiguration(seededDeviceIdLeft, seededDeviceIdRight);

                     connectedDevices = CreateDevicesFromSeededDeviceIds(seededDeviceIdLeft, seededDeviceIdRight);

                     // Seeded devices that do not belong to the locked-in configuration make the
                     // configuration be forgotten; discovery then treats them as unknown.
                     if (isLockedIn && !DevicesComplyWithKnownHIs(connectedDevices))
                     {
                        hearingSystemLive.ForgetHearingSystemConfiguration();
                        isLockedIn = false;
                     }
                  }
                  else
                  {
                     connectedDevices = new List<IBLEDevice>();
                  }
               }
               else
               {
                  // Otherwise, devices exposing LeaService are retrieved from the system.
                  connectedDevices = await bleManager.RetrieveDevices(new List<System.Guid>() { GNConstants.LeaService });

                  if (isLockedIn && !DevicesComplyWithKnownHIs(connectedDevices))
                  {
                     hearingSystemLive.ForgetHearingSystemConfiguration();
                     isLockedIn = false;
                  }
               }

               // Waits and retries when devices are missing, but only when requested and without
               // seeds. Trace: unlocked with one device found, the count starts at 1, and three
               // more single-device results end the loop. Otherwise, at most ten retrievals one
               // second apart are made.
               if (retryIfNoPairedHIsFound && !seededDeviceIdLeft.HasValue && !seededDeviceIdRight.HasValue)
               {
                  int nbOfTimesOnlyOneDeviceWasFound = (connectedDevices.Count == 1) ? 1 : 0;
                  int retryAttemptCounter = 1;
                  // While locked in, the loop retries only as long as fewer devices than paired
                  // instruments are found and those found still comply.
                  while (((!isLockedIn && connectedDevices.Count < 2 && nbOfTimesOnlyOneDeviceWasFound < 4) ||
                     (isLockedIn && connectedDevices.Count < hearingSystemLive.GetPairedHearingInstruments().Count && DevicesComplyWithKnownHIs(connectedDevices))) &&
                     retryAttemptCounter <= 10 && bleManager.State == BLEState.On)
                  {
                     await System.Threading.Tasks.Task.Delay(1000);

                     // A state change or a newer attempt during the wait ends this attempt without
                     // touching any state.
                     if (DiscoverState != ConnectionManagerDiscoverState.Initialising || discoveryAttemptId != currDiscoveryAttemptId)
                     {
                        return;
                     }

                     if (bleManager.State != BLEState.On)
                     {
                        // The status is set before Idle, because the status setter ignores writes
                        // once Idle.
                        DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedBluetoothOff;
                        DiscoverState = ConnectionManagerDiscoverState.Idle;
                        return;
                     }

                     connectedDevices = await bleManager.RetrieveDevices(new List<System.Guid>() { GNConstants.LeaService });

                     if (isLockedIn && !DevicesComplyWithKnownHIs(connectedDevices))
                     {
                        hearingSystemLive.ForgetHearingSystemConfiguration();
                        isLockedIn = false;
                     }

                     retryAttemptCounter++;
                     if (connectedDevices.Count == 1)
                     {
                        nbOfTimesOnlyOneDeviceWasFound++;
                     }
                  }
               }

               // Rebuilt below from the locked-in configuration, so no entries carry over between
               // attempts.
               unavailableKnownDevices.Clear();
               // Continues when devices were found or a configuration is locked in. Otherwise the
               // attempt ends with FailedNoPairedHIs.
               if (connectedDevices.Count > 0 || isLockedIn)
               {
                  if (isLockedIn && DevicesComplyWithKnownHIs(connectedDevices))
                  {
                     // Known instruments need stored bond information for every side. Otherwise
                     // the stored information and the configuration are dropped and the attempt is
                     // aborted.
                     if (HasTrustedBondInformationForLockedInHIs())
                     {
                        ongoingCreateHearingSystemDescriptor = true;
                        hearingSystemDescriptor = CreateHearingSystemDescriptorForKnownHIs();
                        ongoingCreateHearingSystemDescriptor = false;

                        // Remove the bimodally paired device from connectedDevices, so not to trigger a new Platform to be created for that device
                        if(hearingSystemDescriptor.BimodallyPairedDeviceUUID != null)
                        {
                           foreach (IBLEDevice device in connectedDevices.ToArray())
                           {
                              if (device.UUID.ToString() == hearingSystemDescriptor.BimodallyPairedDeviceUUID)
                              {
                                 connectedDevices.Remove(device);
                              }
                           }
                        }

                        // Entering DiscoverKnownHIs means the descriptor-building step below is
                        // skipped, since it runs only in Initialising.
                        DiscoverState = ConnectionManagerDiscoverState.DiscoverKnownHIs;
                        // The locked-in UUIDs minus those found become the unavailable devices.
                        // Example: left and right configured, only left found, so right is
                        // connected later in the background.
                        List<string> connectedDeviceUUIDs = hearingSystemLive.GetHearingSystemConfigurationUUIDs();
                        foreach (IBLEDevice connectedDevice in connectedDevices.ToArray())
                        {
                           connectedDeviceUUIDs.Remove(connectedDevice.UUID.ToString());
                        }
                        foreach (string unavailableDeviceUUID in connectedDeviceUUIDs)
                        {
                           IBLEDevice unavailableDevice = bleManager.CreateDevice(System.Guid.Parse(unavailableDeviceUUID));
                           if (unavailableDevice != null)
                           {
                              unavailableKnownDevices.Add(unavailableDevice);
                           }
                        }
                     }
                     else
                     {
                        DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedNoTrustedBondInformation;
                        ClearTrustedBondInformationForPairedHIs();
                        hearingSystemLive.ForgetHearingSystemConfiguration();

                        AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
                        return;
                     }
                  }

                  // Resolved on first use.
                  if (platformDeviceManager == null)
                  {
                     platformDeviceManager = await Singleton.Get<IHIPlatformDeviceManager>();
                  }

                  // Possible only when locked in: nothing is reachable now, so discovery goes Idle
                  // and each known device is connected in the background.
                  if (connectedDevices.Count == 0)
                  {
                     DiscoverState = ConnectionManagerDiscoverState.Idle;

                     foreach (IBLEDevice device in unavailableKnownDevices.ToArray())
                     {
                        ConnectDeviceAndAttachHIPlatformWhenAvailable(device);
                     }
                  }
                  else
                  {
                     // Set while the state may still be Initialising, so the getter reports None
                     // until DiscoverUnknownHIs is entered.
                     TrustedBondPhase = ConnectionManagerTrustedBondPhase.Connecting;

                     // connect the devices
                     foreach (IBLEDevice connectedDevice in connectedDevices.ToArray())
                     {
                        BLEDeviceState deviceState = BLEDeviceState.Disconnected;
                        try
                        {
                           // The connect timeout differs between Android and other platforms.
                           int timeout = hearingModel.RunningOnDroid ? 10000 : 5000;
                           deviceState = await connectedDevice.Connect(timeout);
                        }
                        catch (Exception)
                        {
                        }
                        // Without seeds, one unreachable device aborts the whole attempt. With
                        // seeds, the device is dropped (disconnected first on Android) and the
                        // attempt continues with the rest.
                        if (deviceState != BLEDeviceState.Connected)
                        {
                           if (seededHearingSystemConfiguration == HearingSystemConfiguration.None)
                           {
                              DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                              AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
                              return;
                           }
                           else
                           {
                              if (hearingModel.RunningOnDroid)
                              {
                                 try
                                 {
                                    await connectedDevice.Disconnect();
                                 }
                                 catch (Exception)
                                 {
                                 }
                              }
                              connectedDevices.Remove(connectedDevice);
                           }
                        }
                     }

                     // The counters are set from the surviving devices before any platform state
                     // is replayed, since the handler compares against them.
                     nbOfConnectedDevices = connectedDevices.Count;
                     nbOfDevicesNeedingTrustedBond = nbOfConnectedDevices;
                     devicesWithOngoingTrustedBondCreation.Clear();
                     devicesWithOngoingEstablishTrustedBond = 0;
                     nbOfConnectedPlatforms = 0;
                     hiPlatformsToBeAttached.Clear();

                     // connect the platforms
                     foreach (IBLEDevice connectedDevice in connectedDevices.ToArray())
                     {
                        IHIPlatform hiPlatform = null;
                        try
                        {
                           hiPlatform = await platformDeviceManager.Connect(connectedDevice);
                        }
                        catch (Exception)
                        {
                        }
                        // A platform that is neither NotTrustedConnected nor TrustedConnected right
                        // after connecting fails the whole attempt.
                        if (hiPlatform == null ||
                            !(hiPlatform.State == HIPlatformConnectionState.NotTrustedConnected || hiPlatform.State == HIPlatformConnectionState.TrustedConnected))
                        {
                           DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                           AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
                           return;
                        }
                        else
                        {
                           hiPlatformsToBeAttached.Add(hiPlatform);
                        }
                     }

                     // From here on the devices are tracked only through their platforms.
                     connectedDevices.Clear();

                     // discover system
                     if (DiscoverState == ConnectionManagerDiscoverState.Initialising)
                     {
                        try
                        {
                           ongoingCreateHearingSystemDescriptor = true;
                           // The pending list itself is passed, and it may lose platforms that are
                           // not IsGN.
                           hearingSystemDescriptor = await CreateHearingSystemDescriptorForUnknownHIs(hiPlatformsToBeAttached, seededDeviceIdLeft, seededDeviceIdRight);
                        }
                        catch (DiscoveryAbortedProductInformationException exception)
                        {
                           HandleDiscoveryAbortedException(exception.AbortReason, exception.HearingInstrumentInfo);
                           return;
                        }
                        catch (DiscoveryAbortedException exception)
                        {
                           HandleDiscoveryAbortedException(exception.AbortReason);
                           return;
                        }
                        finally
                        {
                           ongoingCreateHearingSystemDescriptor = false;
                        }

                        // An incomplete system ends the attempt. The status is set first, then
                        // Idle.
                        if (hearingSystemDescriptor.DiscoveredHearingSystemStatus != DiscoveredHearingSystemStatus.Complete)
                        {
                           DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedIncompleteSystem;
                           DiscoverState = ConnectionManagerDiscoverState.Idle;
                           return;
                        }
                        else
                        {
                           DiscoverState = ConnectionManagerDiscoverState.DiscoverUnknownHIs;
                        }
                     }

                     // attach the instruments to the platforms if the HI config has already been locked in
                     foreach (IHIPlatform currentHiPlatform in hiPlatformsToBeAttached.ToArray())
                     {
                        HIPlatformOnConnectionStateChangedDuringDiscovery(currentHiPlatform, currentHiPlatform.State);
                     }
                  }
               }
               else
               {
                  DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedNoPairedHIs;
                  DiscoverState = ConnectionManagerDiscoverState.Idle;
               }
            }
         }
      }

      #region Cleanup

      /// <summary>
      /// Removes the handlers before detaching, so the detached instruments no longer reach this
      /// manager. Disconnect errors are ignored and the list is emptied.
      /// </summary>
      private void CleanupHIPlatformBindings()
      {
         if (hiPlatformBindings.Count > 0)
         {
            foreach (HIPlatformBinding platformBinding in hiPlatformBindings.ToArray())
            {
               platformBinding.HearingInstrument.PropertyChanged -= HearingInstrumentPropertyChanged;
               platformBinding.DiscoveryAbortedDuringReconnect -= HiPlatformBindingDiscoveryAbortedDuringReconnect;
               platformBinding.DetachHearingInstrumentFromHIPlatform(true);

               try
               {
                  platformDeviceManager.Disconnect(platformBinding.HIPlatform);
               }
               catch (Exception)
               {
               }
            }
            hiPlatformBindings.Clear();
         }
      }

      /// <summary>
      /// Disconnects only devices still reported as Connected and ignores errors. The list is
      /// emptied either way.
      /// </summary>
      async private System.Threading.Tasks.Task CleanupConnectedDevices()
      {
         if (connectedDevices.Count > 0)
         {
            foreach (IBLEDevice connectedDevice in connectedDevices.ToArray())
            {
               if (connectedDevice.State == BLEDeviceState.Connected)
               {
                  try
                  {
                     await connectedDevice.Disconnect();
                  }
                  catch (Exception)
                  {
                  }
               }
            }
            connectedDevices.Clear();
         }
      }

      /// <summary>
      /// Disconnects every pending platform, ignoring errors, then empties the list.
      /// </summary>
      private void CleanupHIPlatformsToBeAttached()
      {
         if (hiPlatformsToBeAttached.Count > 0)
         {
            foreach (IHIPlatform hiPlatformToBeAttached in hiPlatformsToBeAttached.ToArray())
            {
               try
               {
                  platformDeviceManager.Disconnect(hiPlatformToBeAttached);
               }
               catch (Exception)
               {
               }
            }
            hiPlatformsToBeAttached.Clear();
         }
      }

      /// <summary>
      /// Disconnects every unavailable known device, ignoring errors, then empties the list.
      /// </summary>
      async private System.Threading.Tasks.Task CleanupUnavailableKnownDevices()
      {
         if (unavailableKnownDevices.Count > 0)
         {
            foreach (IBLEDevice unavailableKnownDevice in unavailableKnownDevices.ToArray())
            {
               try
               {
                  await unavailableKnownDevice.Disconnect();
               }
               catch (Exception)
               {
               }
            }
            unavailableKnownDevices.Clear();
         }
      }

      /// <summary>
      /// Tears down everything from the current attempt and returns discovery to Idle. Many callers
      /// start it without awaiting, so the guard turns overlapping calls into no-ops.
      /// </summary>
      async private System.Threading.Tasks.Task AbortDiscoveryAndDisconnectDevicesIfNeededAsync()
      {
         if (ongoingAbortDiscovery)
         {
            return;
         }
         ongoingAbortDiscovery = true;

         // With nothing to clean up, the counters are reset and the state becomes
         // DiscoverCompleted or Idle. The choice follows the descriptor's IsComplete, which may be
         // a freshly built placeholder.
         if (hiPlatformBindings.Count == 0 && connectedDevices.Count == 0 && hiPlatformsToBeAttached.Count == 0 && unavailableKnownDevices.Count == 0)
         {
            devicesWithOngoingTrustedBondCreation.Clear();
            devicesWithOngoingEstablishTrustedBond = 0;
            DiscoverState = HearingSystemDescriptor.IsComplete ? ConnectionManagerDiscoverState.DiscoverCompleted : ConnectionManagerDiscoverState.Idle;

            ongoingAbortDiscovery = false;
         }
         else
         {
            // Bindings are cleared first, then devices, pending platforms and unavailable devices.
            CleanupHIPlatformBindings();

            await CleanupConnectedDevices();

            CleanupHIPlatformsToBeAttached();

            await CleanupUnavailableKnownDevices();

            OngoingDiscovery();
            devicesWithOngoingTrustedBondCreation.Clear();
         
            // Hold abort procedure until all devices with ongoing trusted bond are out of that operation. Necessary to properly reset state on next connection attempt, i.e otherwise will prevent switching like OS+ to OC, OH+ to OC
            if (bleManager.State == BLEState.On && discoverIdleStatus == ConnectionManagerDiscoverIdleStatus.FailedTrustedBondEstablishment)
            {
               // Polls every 100 ms, and stops early if Bluetooth goes off.
               while (bleManager.State == BLEState.On && devicesWithOngoingEstablishTrustedBond > 0)
               {
                  await System.Threading.Tasks.Task.Delay(100);
               }
            }
            // Reset even when the wait was skipped or cut short.
            devicesWithOngoingEstablishTrustedBond = 0;

            ongoingAbortDiscovery = false;
            // The guard is released before Idle is set. A failure status recorded earlier
            // survives, because the state setter replaces only NotIdle.
            DiscoverState = ConnectionManagerDiscoverState.Idle;
         }
      }

      #endregion

      /// <summary>
      /// Creates a new bond by having the instrument reboot. Decrypt, read and write errors are
      /// retried after 2000 ms; other errors abort with a status that names the cause.
      /// </summary>
      async private System.Threading.Tasks.Task CreateTrustedBondUsingBoot(IHIPlatform hiPlatform)
      {
         bool recoverableExceptionDuringTrustedBondCreation = false;
         int nbOfRetries = 0;
         do
         {
            try
            {
               if (recoverableExceptionDuringTrustedBondCreation)
               {
                  recoverableExceptionDuringTrustedBondCreation = false;
                  await System.Threading.Tasks.Task.Delay(2000);
               }

               if (hiPlatform.State == HIPlatformConnectionState.NotTrustedConnected || hiPlatform.State == HIPlatformConnectionState.TrustedConnected)
               {
                  // Counts real creation attempts only. A platform that is not connected ends the
                  // loop without counting or failing.
                  nbOfRetries ++;
                  TrustedBondInformation information = await hiPlatform.CreateTrustedBondUsingBoot();
                  // Leaving the creation list marks this platform as bonded for the phase logic.
                  devicesWithOngoingTrustedBondCreation.Remove(hiPlatform.Device.UUID);

                  // Only a non-empty shared secret is stored. An empty or missing one leaves no
                  // bond information for the device.
                  if(information.SharedAppSecret != null && information.SharedAppSecret.Length != 0)
                  {
                     deviceStorage.SaveTrustedBondInformation(hiPlatform.Device, information);
                  }
               }
            }
            catch (AuthException e)
            {
               if (e is DecryptError)
               {
                  recoverableExceptionDuringTrustedBondCreation = true;
                  // In a do-while loop, continue jumps to the condition, so the retry limit is
                  // still checked.
                  continue;
               }
               else
               {
                  if (e is TrustedBondTimeoutException)
                  {
                     DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTimeout;
                  }
                  else
                  {
                     DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTrustedBondCreation;
                  }
                  AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
               }
            }
            catch (BLEDeviceException e)
            {
               if (e is BLEDeviceWriteException || e is BLEDeviceReadException)
               {
                  recoverableExceptionDuringTrustedBondCreation = true;
                  continue;
               }
               else
               {
                  DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedHIsDisconnected;
                  AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
               }
            }
         }
         while (recoverableExceptionDuringTrustedBondCreation && nbOfRetries < 10);
         // Still failing after the tenth attempt ends discovery with FailedTrustedBondCreation.
         if(recoverableExceptionDuringTrustedBondCreation)
         {
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTrustedBondCreation;
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
      }

      /// <summary>
      /// Acts only in the NotTrustedConnected phase. Moving to StartingTrustedBond at once makes a
      /// second call a no-op while bonding runs on all pending platforms in parallel.
      /// </summary>
      public async System.Threading.Tasks.Task InitiateTrustedBondUsingBootAsync()
      {
         if (TrustedBondPhase == ConnectionManagerTrustedBondPhase.NotTrustedConnected)
         {
            TrustedBondPhase = ConnectionManagerTrustedBondPhase.StartingTrustedBond;

            // Create trusted bond using boot when not done already
            List<System.Threading.Tasks.Task> createTrustedBondUsingBootTasks = new List<System.Threading.Tasks.Task>();
            foreach (IHIPlatform currentHiPlatform in hiPlatformsToBeAttached.ToArray())
            {
               createTrustedBondUsingBootTasks.Add(CreateTrustedBondUsingBoot(currentHiPlatform));
            }

            try
            {
               await System.Threading.Tasks.Task.WhenAll(createTrustedBondUsingBootTasks.ToArray());
            }
            catch (DiscoveryAbortedProductInformationException e)
            {
               HandleDiscoveryAbortedException(e.AbortReason, e.HearingInstrumentInfo);
            }
            catch (DiscoveryAbortedException e)
            {
               HandleDiscoveryAbortedException(e.AbortReason);
            }
         }
      }

      async public System.Threading.Tasks.Task InitiateTrustedBondUsingPasscodeAsync(string passcode)
      {
      }

      public void AbortTrustedBond()
      {
         // Effective only in the NotTrustedConnected phase, which the getter reports only during
         // DiscoverUnknownHIs.
         if (TrustedBondPhase == ConnectionManagerTrustedBondPhase.NotTrustedConnected)
         {
            DiscoverIdleStatus = ConnectionManagerDiscoverIdleStatus.FailedTrustedBondAborted;
            AbortDiscoveryAndDisconnectDevicesIfNeededAsync();
         }
      }

      #region Xamarin.Forms application lifecycle event handlers

      /// <summary>
      /// Starts false, so the poller cannot start before OnStart or OnResume.
      /// </summary>
      public bool AppIsActive { get; private set; }

      public void OnStart()
      {
         OnAppStateChanged(true);
      }

      public void OnSleep()
      {
         OnAppStateChanged(false);
      }

      public void OnResume()
      {
         OnAppStateChanged(true);
      }

      public void OnActivate()
      {
      }

      /// <summary>
      /// A repeated state is ignored. Only device builds off Android react: becoming active starts
      /// polling and discovery, and going to sleep stops polling.
      /// </summary>
      private void OnAppStateChanged(bool isActive)
      {
         if (AppIsActive == isActive)
         {
            return;
         }
         AppIsActive = isActive;

         if (hearingModel.RunningInDevice && !hearingModel.RunningOnDroid)
         {
            if (isActive)
            {
               StartDiscoveryPollerIfNeeded();
               PerformDiscoveryIfNeededAsync(false, false);
            }
            else
            {
               StopDiscoveryPollerIfNeeded();
            }
         }
      }

      #endregion


      #endregion



      public void OnManagerSystemShutdown()
      {
      }

      public void OnManagerSystemReady()
      {
      }
   }

   #endregion
}

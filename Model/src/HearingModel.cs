/*
 * Holds two hearing systems, a demo one built from a JSON configuration and a live one, and
 * exposes the one the demo-mode setting selects as CurrentHearingSystem, raising events when the
 * selection changes. The constructor blocks until the log and persistence managers are available.
 * It then starts an asynchronous routine that keeps stored hearing-instrument JSON in step with
 * the model and demo configuration versions, and picks the current system. Instruments are stored
 * in user settings under a prefix plus their UUID, and the demo instruments use fixed UUIDs so
 * they can be regenerated when their stored JSON is empty. Two static fields share the
 * constructor's delegate and factory across all instances.
 */
using BLE.HI;
using Common;
using Common.ErrorHandling;
using Newtonsoft.Json;
using Persistence;
using System;
using System.Threading.Tasks;

namespace Model
{
	public class HearingModel : NotifyPropertyChangedBase, IHearingModel
    {
        /// <summary>
        /// Written under HearingModelVersionKey at start-up. When the stored number is neither -1
        /// nor this value, the stored demo and locked-in instrument JSON is cleared, so changing
        /// this constant forces that reset on the next start.
        /// </summary>
        internal const int HearingModelVersion = 30;
        internal const string HearingModelVersionKey = "model.hearing.model.version";
        internal const string DemoModeConfigurationVersionKey = "model.demo.mode.configuration.version";
        /// <summary>
        /// These settings hold instrument UUIDs. On a model version change the JSON stored for each
        /// such UUID is cleared, unless the UUID is empty or NotUsedHIUUID.
        /// </summary>
        internal const string LockedInHILeftKey = "model.locked.in.hi.left";
        internal const string LockedInHIRightKey = "model.locked.in.hi.right";

        /// <summary>
        /// Prefix of the settings key that holds each instrument's serialized JSON, built by
        /// HearingInstrumentSettingName.
        /// </summary>
        internal const string HearingInstrumentKeyPrefix = "model.hearinginstrument-";
        internal const string NotUsedHIUUID = "12345678-1234-1234-1234-FFFFFFFFFFFF";  // magic value (also used in HIAttachmentManager)
        internal const string LeftHIDemoModeUUID = "12345678-1234-1234-1234-000000000000"; // magic value (also used in HIAttachmentManager)
        internal const string RightHIDemoModeUUID = "12345678-1234-1234-1234-111111111111"; // magic value (also used in HIAttachmentManager)
        internal const string UnknownBimodalUUID = "12345678-1234-1234-1234-555555555555"; // magic value (also used in HIAttachmentManager)

        private LogManager logManager;
        private IPersistenceManager persistenceManager;

        public HearingModel(bool runningInDevice, bool runningOnDroid, string demoModeConfigurationJSON,
            GetDemoModeProgramName getDemoModeProgramName, ICreator<HearingInstrumentCheckerBase> hearingInstrumentCheckerFactory)
        {
            this.RunningInDevice = runningInDevice;
            this.RunningOnDroid = runningOnDroid;

            DemoModeConfigurationJSON = demoModeConfigurationJSON;  // demomode

            GetDemoModeProgramName = getDemoModeProgramName;

            // Both static fields are assigned here, so the values from the most recently
            // constructed HearingModel are the ones every instance and the static accessors
            // return.
            HearingModel.hearingInstrumentCheckerFactory = hearingInstrumentCheckerFactory;

            // Wait blocks the calling thread until the singleton is available, since a constructor
            // cannot await.
            Task<LogManager> logManagerTask = Singleton.Get<LogManager>();
            logManagerTask.Wait();
            this.logManager = logManagerTask.Result;

            // The persistence manager is also fetched blocking, so DemoMode below can read it.
            Task<IPersistenceManager> persistenceManagerTask = Singleton.Get<IPersistenceManager>();
            persistenceManagerTask.Wait();
            this.persistenceManager = persistenceManagerTask.Result;

            // Started without being awaited, so its settings reads and writes may still be running
            // while the hearing systems below are built and after the constructor returns.
            InitialisePersistenceManager();  // async

            // The demo system gets the demo configuration and the live system an empty string, and
            // each is given this model as owner.
            demoHearingSystem = new HearingSystem(true, DemoModeConfigurationJSON);  // demomode
            (demoHearingSystem as HearingSystem).OwnerHM = this;

            liveHearingSystem = new HearingSystem(false, "");
            (liveHearingSystem as HearingSystem).OwnerHM = this;

            // Assigned through the private setter, so both change events fire, with the system not
            // chosen passed as the old one.
            CurrentHearingSystem = (this.DemoMode ? demoHearingSystem : liveHearingSystem);
        }

        public bool RunningInDevice { get; }

        public bool RunningOnDroid { get; }

        internal string DemoModeConfigurationJSON { get; }  // demomode

        //This delegate makes hearing system be able to call platform specific code in addDemoHearingInstrumet and attachHearingInstrument
        static GetDemoModeProgramName GetDemoModeProgramName;
        /// <summary>
        /// Returns the delegate passed to the most recent constructor, or null if no HearingModel
        /// has been constructed yet.
        /// </summary>
        internal static GetDemoModeProgramName GetDemoModeProgramNameDeleg()
        {
            return GetDemoModeProgramName;
        }

        static ICreator<HearingInstrumentCheckerBase> hearingInstrumentCheckerFactory;
        internal static ICreator<HearingInstrumentCheckerBase> GetHearingInstrumentCheckerFactory()
        {
            return hearingInstrumentCheckerFactory;
        }
        public ICreator<HearingInstrumentCheckerBase> HearingInstrumentCheckerFactory
        {
            get
            {
                return GetHearingInstrumentCheckerFactory();
            }
        }
        #region Hearing Systems

        IHearingSystem demoHearingSystem;  // demomode
        internal IHearingSystem DemoHearingSystem  // demomode
        {
            get
            {
                return this.demoHearingSystem;
            }
        }

        IHearingSystem liveHearingSystem;
        public IHearingSystem LiveHearingSystem
        {
            get
            {
                return this.liveHearingSystem;
            }
        }

        IHearingSystem currentHearingSystem;
        public IHearingSystem CurrentHearingSystem
        {
            get
            {
                return currentHearingSystem;
            }
            private set
            {
                // The old system is derived from DemoMode rather than read from the field: with
                // DemoMode true it is the live system. Both callers in this file assign the system
                // DemoMode selects, so old and new differ.
                var oldHearingSystem = this.DemoMode ? liveHearingSystem : demoHearingSystem;  // demomode
                currentHearingSystem = value;

                // CurrentHearingSystemChanged receives the pair directly, while
                // HearingSystemChanged receives this model as sender and the pair wrapped in event
                // args.
                CurrentHearingSystemChanged?.Invoke(oldHearingSystem, this.currentHearingSystem);
                this.HearingSystemChanged?.Invoke(this, new HearingSystemChangedEventArgs(oldHearingSystem, this.currentHearingSystem));
            }
        }

        public event CurrentHearingSystemChanged CurrentHearingSystemChanged;
        public event System.EventHandler<HearingSystemChangedEventArgs> HearingSystemChanged;

        public bool DemoMode
        {
            //True when not running on device or app in debug mode and setting demo mode = true
            get
            {
                // Off device this is always true whatever is stored; on a device it follows the
                // boolean user setting.
                return !RunningInDevice || persistenceManager.GetUserSettingAsBool("settings.demo.mode");
            }
            set
            {
                // Compared with the effective value. Off device, setting false still writes the
                // setting and raises the events, but DemoMode stays true and the demo system stays
                // current.
                if (value != this.DemoMode)
                {
                    persistenceManager.SetUserSetting("settings.demo.mode", value);

                    // The field is updated from the value just written. It is then reassigned
                    // through the property so the setter raises the system-changed events after
                    // the DemoMode property-change notification.
                    this.currentHearingSystem = this.DemoMode ? demoHearingSystem : liveHearingSystem;

                    RaisePropertyChanged(() => this.DemoMode);
                    this.CurrentHearingSystem = this.currentHearingSystem;
                }
            }
        }

        #endregion

        internal void TriggerSystemCompleted()
        {
            // Raises only CurrentHearingSystemChanged, with the current system as both old and
            // new; HearingSystemChanged is not raised.
            CurrentHearingSystemChanged?.Invoke(this.currentHearingSystem, this.currentHearingSystem);
        }

        internal void LogMessage(string title, string message)
        {
            logManager.PresentMessage(MessageLevel.Info, LogSource.HearingModel, title, message, null, null);
        }

		/// <summary>
		/// For example, LeftHIDemoModeUUID gives
		/// "model.hearinginstrument-12345678-1234-1234-1234-000000000000".
		/// </summary>
		internal static string HearingInstrumentSettingName(string uuid)
		{
			return HearingInstrumentKeyPrefix + uuid;
		}

        /// <summary>
        /// As async void it hands the constructor nothing to await, and its exceptions do not reach
        /// the constructor. Every step after the first await runs once the persistence manager task
        /// has completed.
        /// </summary>
        private async void InitialisePersistenceManager()
        {
            persistenceManager = await Singleton.Get<IPersistenceManager>();
            DeviceStorage.GetInstance();
			int hearingModelVersionInSettingsFile = persistenceManager.GetUserSettingAsInt(HearingModelVersionKey);
			// A stored version of -1 skips the reset. Any other mismatch, for example 29 against
			// 30, clears the JSON of both demo instruments and of the UUIDs read in the next
			// lines, unless a UUID is empty or NotUsedHIUUID.
			if ((hearingModelVersionInSettingsFile != -1) && (hearingModelVersionInSettingsFile != HearingModelVersion))
			{
				// An empty string is what the check at the end of this method looks for, so
				// clearing here makes the demo instruments get regenerated.
				persistenceManager.SetUserSetting(HearingInstrumentSettingName(LeftHIDemoModeUUID), "");
				persistenceManager.SetUserSetting(HearingInstrumentSettingName(RightHIDemoModeUUID), "");

				string lastLockedInLeftUUID = persistenceManager.GetUserSettingAsString(LockedInHILeftKey);
				if (!string.IsNullOrEmpty(lastLockedInLeftUUID) && lastLockedInLeftUUID != NotUsedHIUUID) { persistenceManager.SetUserSetting(HearingInstrumentSettingName(lastLockedInLeftUUID), ""); }
				string lastLockedInRightUUID = persistenceManager.LockInRightInstrument();
				if (!string.IsNullOrEmpty(lastLockedInRightUUID) && lastLockedInRightUUID != NotUsedHIUUID) { persistenceManager.SetUserSetting(HearingInstrumentSettingName(lastLockedInRightUUID), ""); }

				persistenceManager.FlushUserSettings();  // needed before setting new value of HearingModelVersionKey
			}
			// Written on every run, so the reset above happens once per version change.
			persistenceManager.SetUserSetting(HearingModelVersionKey, HearingModelVersion);

			// If demo mode configuration has changed...
			int demoModeConfigurationVersionInSettingsFile = persistenceManager.GetUserSettingAsInt(DemoModeConfigurationVersionKey);
			DemoModeConfiguration demoModeConfiguration = DemoModeConfiguration.LoadDemoModeConfiguration(DemoModeConfigurationJSON);
			// Same pattern for the demo configuration. A mismatch, for example 3 stored against 4
			// loaded from the JSON, clears only the two demo instruments.
			if ((demoModeConfigurationVersionInSettingsFile != -1) && (demoModeConfigurationVersionInSettingsFile != demoModeConfiguration.Version))
			{
				// Demo HIs should be reloaded
				persistenceManager.SetUserSetting(HearingInstrumentSettingName(LeftHIDemoModeUUID), "");
				persistenceManager.SetUserSetting(HearingInstrumentSettingName(RightHIDemoModeUUID), "");
			}
			persistenceManager.SetUserSetting(DemoModeConfigurationVersionKey, demoModeConfiguration.Version);

            // If either demo instrument's stored JSON is empty, both sides are rebuilt and stored
            // again.
            if (persistenceManager.GetUserSettingAsString(HearingInstrumentSettingName(LeftHIDemoModeUUID)) == "" ||
                persistenceManager.GetUserSettingAsString(HearingInstrumentSettingName(RightHIDemoModeUUID)) == "")
            {
                foreach (HearingInstrumentSide side in Enum.GetValues(typeof (HearingInstrumentSide)))
                {
                    HearingInstrument demoModeHI = new HearingInstrument(side);
                    // Attachment to a demo platform binding built from the configuration JSON is
                    // awaited before the UUID is set, so the stored JSON holds the attached state
                    // with the fixed demo UUID.
                    await new HIPlatformBindingDemo(DemoModeConfigurationJSON).AttachHearingInstrumentToHIPlatform(demoModeHI, null, false, null, null, null);  // demomode

                    // Any side other than Left gets the right-hand demo UUID.
                    demoModeHI.UUID = (side == HearingInstrumentSide.Left) ? LeftHIDemoModeUUID : RightHIDemoModeUUID;  // we are inside HearingModel
                    string json = JsonConvert.SerializeObject(demoModeHI);
                    persistenceManager.SetUserSetting(HearingInstrumentSettingName(demoModeHI.UUID), json);  // HearingModel manages HIs as persistent resources (HIUUIDManager handles mapping between UUID's and HIs)
                }
            }
        }

        #region IManager

        /// <summary>
        /// Both manager lifecycle callbacks do nothing here.
        /// </summary>
        public void OnManagerSystemShutdown()
        {
        }

        public void OnManagerSystemReady()
        {
        }
		#endregion

	}
}

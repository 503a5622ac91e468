/*
 * Coordinates the selected manufacturer and the paired hearing system, and saves the selected
 * manufacturer's name key in KeyValueStorageHandler so that Init can restore it. Init selects and
 * initializes the saved manufacturer, falls back to that manufacturer's old paired device, and
 * then starts platform setup. Setting a non-null PairedDevice saves the current manufacturer.
 * ForgetPairedDeviceAsync clears the saved key, personal programs and the device, strips event
 * handlers by reflection, and chooses which tutorial to show. The constructor stores the newest
 * instance in a static field that other types read.
 */
namespace SdkManager
{
    using Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    /// <summary>
    /// SDK Manager to control HA devices
    /// </summary>
    public abstract class BaseSDKManager
    {
        /// <summary>
        /// Key under which the manufacturer's NameKey, taken from its ToString, is saved.
        /// </summary>
        private const string ManufacturerKey = "SDK_MANAGER_SAVED_MANUFACTURER_DATA";

        /// <summary>
        /// Each constructor call overwrites this, so it refers to the most recently created
        /// manager. HearingSystemUsage, Info and Manufacturer reach the manager through it.
        /// </summary>
        internal static BaseSDKManager Instance;

        /// <summary>
        /// Manufacturer currently selected
        /// </summary>
        private Manufacturer _Manufacturer;

        /// <summary>
        /// Hearing device (HA) device currently selected
        /// </summary>
        private IHearingSystem _PairedDevice;

        protected abstract Task PlatformInit();

        protected abstract Robotics.Mobile.Core.Bluetooth.LE.IAdapter BleAdapter { get; }

        protected internal abstract Task<bool> RemoveHaFromSettings(List<string> BTaddress);

        public abstract ManufacturerScanner ManufacturerScanner { get; }

        protected BaseSDKManager()
        {
            Instance = this;
        }

        public async Task Init()
        {
            // LastManufacturer is null when nothing is saved or the saved key is not registered.
            // In that case SelectManufacturer returns without changing anything.
            await SelectManufacturer(LastManufacturer);

            if (PairedDevice == null)
            {
                // Used only when no device is set yet. Assigning a non-null device saves this
                // manufacturer again, which does nothing when the stored key already matches.
                PairedDevice = Manufacturer?.OldPairedDevice;
            }

            PlatformInit();
        }

        public Manufacturer Manufacturer
        {
            // Falls back to the saved manufacturer. While that lookup gives null, the field stays
            // null and every get reads storage again.
            get => _Manufacturer ?? (_Manufacturer = LastManufacturer);
            private set => _Manufacturer = value;
        }

        public async Task SelectManufacturer(Manufacturer manufaturer)
        {
            if (manufaturer == null)
                return;

            Manufacturer = manufaturer;

            // Each manufacturer instance is initialized once. HasInited is set only after Init
            // completes, so an exception from Init leaves it false and a later selection tries
            // again.
            if (!manufaturer.HasInited)
            {
                await manufaturer.Init();
                manufaturer.HasInited = true;

                // let's try to init the FirmwareUpdateManager while we can use it before having paired a device
                try
                {
                    // Exceptions from the firmware manager's Init are logged and swallowed, so the
                    // selection still succeeds.
                    await manufaturer.FirmwareUpdateManager?.Init();
                }
                catch (Exception ex)
                {
                    this.SdkLog(ex);
                }
            }
        }

        public IKeyValueStorageHandler KeyValueStorageHandler { get; set; }

        private Manufacturer LastManufacturer
        {
            get
            {
                // Returns null when there is no storage handler, nothing is saved, or the saved
                // name was never passed to Manufacturer.Register.
                var saved = KeyValueStorageHandler?.Load(ManufacturerKey);
                if (string.IsNullOrWhiteSpace(saved))
                    return null;

                return Manufacturer.GetManufacturer(saved);
            }
            set
            {
                if (value == null)
                    return;

                var saved = KeyValueStorageHandler?.Load(ManufacturerKey);

                // Skips the write when storage already holds the same name key. A null value is
                // never written here.
                if (value.ToString() == saved)
                    return;

                var save = value.ToString();

                KeyValueStorageHandler?.Save(ManufacturerKey, save);
            }
        }

        public IHearingSystem PairedDevice
        {
            get { return _PairedDevice; }
            internal set
            {
                // Interface == compares references, so assigning the same object again does
                // nothing.
                if (_PairedDevice == value)
                    return;

                _PairedDevice = value;
                // Only a non-null device records the manufacturer; clearing the device leaves
                // storage as it is.
                if (_PairedDevice != null)
                    LastManufacturer = Manufacturer;
            }
        }

        public event Action OnPairedDeviceForgotten;

        /// <summary>
        /// Forget the paired device
        /// </summary>
        /// <returns>
        /// The tutorial to show after the forget
        /// </returns>
        public async Task<TutorialForget> ForgetPairedDeviceAsync()
        {
            // UUIDs are read here because PairedDevice is set to null a few steps later.
            var uuids = PopulateUUIDS();

            // Captured before the device is cleared, because it decides the tutorial at the end.
            var isMfi = PairedDevice?.IsMfi ?? false;

            KeyValueStorageHandler?.Save(ManufacturerKey, null);
            PersonalProgramsStorage.ClearAll();
            // Handlers are removed before Disconnect and Forget, so handlers on the device's
            // field-like events are not invoked by the teardown that follows.
            DetachEvents(PairedDevice);
            PairedDevice?.Disconnect();
            PairedDevice?.Forget();
            // Emptied before the wait below, so a reconnect arriving in it finds nothing to connect.
            PairedDevice = null;

            // This call needs Manufacturer, so it runs before Manufacturer is set to null below.
            var result = await ManageRemoveHaFromSettingsAsync(uuids);

            DetachEvents(Manufacturer);
            DetachEvents(Manufacturer?.DevicePairer);
            DetachEvents(Manufacturer?.DeviceScanner);
            Manufacturer = null;

            // The scanner itself is kept, but it loses every subscriber, including
            // OnDeviceDiscovered handlers.
            DetachEvents(ManufacturerScanner);


            // Raise the event after the forget, so that the PairedDevice is already null
            OnPairedDeviceForgotten?.Invoke();

            // An MFi device always gets the MFi tutorial. Otherwise a true result from settings
            // removal picks the settings tutorial. For example, a non-MFi device with a removal
            // result of false gives CloseAppTutorial.
            return isMfi
                ? TutorialForget.MfiTutorial
                : result
                    ? TutorialForget.HaFromSettingsTutorial
                    : TutorialForget.CloseAppTutorial;
        }

        private async Task<bool> ManageRemoveHaFromSettingsAsync(List<string> uuids)
        {
            // With no manufacturer there is no settings removal, and the result is false.
            if (Manufacturer == null)
                return await Task.FromResult(false);

            return await Manufacturer.ForgetPairedDeviceFromSdkAsync(uuids);
        }

        /// <summary>
        /// Populates the UUIDs.
        /// </summary>
        private List<string> PopulateUUIDS()
        {
            var uuids = new List<string>();
            try
            {
                uuids.Add(PairedDevice?.Info?.UUIDLeft);
                uuids.Add(PairedDevice?.Info?.UUIDRight);

                // Drops null or empty sides, so a device with only a left UUID yields a one-item
                // list.
                uuids = uuids.Where(x => !string.IsNullOrEmpty(x)).ToList();
            }
            catch (Exception ex)
            {
                this.SdkLog(ex);
            }

            return uuids;
        }

        /// <summary>
        /// Control the HA stuff when the app goes foreground
        /// </summary>
        public void OnGoingForeground()
        {
            Manufacturer?.OnGoingForeground();
        }

        public void OnGoingBackground()
        {
            Manufacturer?.OnGoingBackground();

            if (PairedDevice?.ConnectionState != ConnectionState.Connected)
                return;

            // Update on the personal active program runs only while the device is connected.
            if (PairedDevice?.ActiveProgram != null && PairedDevice.ActiveProgram.IsPersonalProgram)
                (PairedDevice.ActiveProgram as PersonalProgram).Update();
        }

        /// <summary>
        /// Detaches the events.
        /// </summary>
        /// <param name="obj">The object.</param>
        private static void DetachEvents(object obj)
        {
            DetachEvents(obj, obj?.GetType());
        }

        /// <summary>
        /// Walks the type and then each base type, stopping after System.Object. For every runtime
        /// event it sets the declared field of the same name to null; for a field-like event that
        /// field is the delegate holding its subscribers. Events with custom accessors have no such
        /// field and are left alone.
        /// </summary>
        private static void DetachEvents(object obj, Type type)
        {
            if (obj == null || type == null)
                return;

            foreach (EventInfo e in type.GetRuntimeEvents())
                type.GetTypeInfo().GetDeclaredField(e.Name)?.SetValue(obj, null);

            DetachEvents(obj, type.GetTypeInfo().BaseType);
        }
    }
}

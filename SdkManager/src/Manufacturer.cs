/*
 * Base for a hearing device manufacturer, with a static registry keyed by name key. Register adds
 * each manufacturer once and collects its BLE service UUIDs for scanning. Lookups find a
 * manufacturer by its saved name, or by asking each registered one whether it owns a discovered
 * device. Instances also decide a device's MFi state and handle forgetting a paired device,
 * optionally removing it from Bluetooth settings through the manager.
 */
namespace SdkManager
{
    using FirmwareUpdate;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// A hearing device manufacturer. Allows access to perform actions over the paired hearing device
    /// </summary>
    public abstract class Manufacturer
    {
        /// <summary>
        /// Shared by all subclasses. GetManufacturer(BleDevice) walks its values in dictionary
        /// order, which is not specified.
        /// </summary>
        protected static readonly Dictionary<string, Manufacturer> MANUFACTURER = new Dictionary<string, Manufacturer>();
        /// <summary>
        /// Collects UUIDs from every registered manufacturer; duplicates across manufacturers are
        /// kept.
        /// </summary>
        protected static readonly List<Guid> MANUFACTURER_SERVICEUUIDS = new List<Guid>();

        internal Manufacturer(string name)
        {
            NameKey = name;
        }

        public string NameKey { get; private set; }

        public abstract ManufacturerNameType Name { get; }

        internal bool HasInited { get; set; }

        public abstract FirmwareUpdateManager FirmwareUpdateManager { get; }

        public abstract MfiType MfiSupportType { get; }

        internal abstract bool OwnDevice(BleDevice device);

        public abstract IDevicePairer DevicePairer { get; }
        public abstract IHearingDeviceScanner DeviceScanner { get; }

        /// <summary>
        /// Brand-specific device control, such as IElrotoDeviceControl; none by default.
        /// </summary>
        public virtual object DeviceControl => null;
        /// <summary>
        /// Read by BaseSDKManager.Init when no paired device is set.
        /// </summary>
        internal abstract IHearingSystem OldPairedDevice { get; }

        protected abstract List<Guid> ServiceUuids { get; }

        internal virtual Task Init()
        {
            return Task.FromResult(true);
        }

        internal async Task<bool> ForgetPairedDeviceFromSdkAsync(List<string> uuids)
        {
            var shouldForgetFromSettings = false;
            // Subclass cleanup runs first, even when no UUIDs are given.
            InternalForgetPairedDeviceFromSdk();

            // Settings removal needs at least one UUID and support from this manufacturer;
            // otherwise the result is false. It calls through BaseSDKManager.Instance.
            if (uuids?.Any() == true && IsHAFromBTSettingsRemovalSupported)
                shouldForgetFromSettings = await BaseSDKManager.Instance.RemoveHaFromSettings(uuids);

            return shouldForgetFromSettings;
        }

        internal abstract void InternalForgetPairedDeviceFromSdk();

        public virtual bool IsHAFromBTSettingsRemovalSupported => false;

        /// <summary>
        /// If the bluetooth is active this method is called
        /// </summary>
        protected internal virtual void OnGoingBackground()
        {
        }

        /// <summary>
        /// If we go back to the app and bluetooth is active, this method is called
        /// </summary>
        protected internal virtual void OnGoingForeground()
        {
        }

        public override string ToString()
        {
            return NameKey;
        }

        internal virtual MfiState GetMfiState(BleDevice bleDevice)
        {
            // A peripheral that is already connected is MfiPaired whatever the support type.
            if (bleDevice.IsConnectedPeripheral)
                return MfiState.MfiPaired;

            // For example, OnlyMfi with no connected peripheral gives MfiNotPaired. Any type other
            // than OnlyMfi and MixedMfi gives NoMfi.
            switch (MfiSupportType)
            {
                default:
                    return MfiState.NoMfi;

                case MfiType.OnlyMfi:
                    return MfiState.MfiNotPaired;

                case MfiType.MixedMfi:
                    return MfiState.MFiUndecided;
            }
        }

        /// <summary>
        /// Returns the first manufacturer that owns the device, or null.
        /// </summary>
        internal static Manufacturer GetManufacturer(BleDevice device)
        {
            foreach (var manufacturer in MANUFACTURER.Values)
            {
                if (manufacturer.OwnDevice(device))
                    return manufacturer;
            }


            return null;
        }

        public static void Register(Manufacturer manufacturer)
        {
            // A null key, or one already registered, is ignored. The first registration for a name
            // wins, and its UUIDs are added only once.
            if (manufacturer.NameKey == null || MANUFACTURER.ContainsKey(manufacturer.NameKey))
                return;

            MANUFACTURER.Add(manufacturer.NameKey, manufacturer);

            var serviceUuids = manufacturer.ServiceUuids;
            if (serviceUuids != null)
                MANUFACTURER_SERVICEUUIDS.AddRange(serviceUuids);
        }


        /// <summary>
        /// Returns the list itself rather than a copy, so callers see later registrations.
        /// </summary>
        internal static List<Guid> GetRegisteredServiceUuids()
        {
            return MANUFACTURER_SERVICEUUIDS;
        }


        /// <summary>
        /// Returns null for an unknown name. A null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        internal static Manufacturer GetManufacturer(string name)
        {
            if (!MANUFACTURER.ContainsKey(name))
                return null;

            return MANUFACTURER[name];
        }
    }
}

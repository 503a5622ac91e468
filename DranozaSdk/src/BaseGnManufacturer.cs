/*
 * Sets up the GN manufacturer. Init registers connection, GATT-naming, platform-device and log
 * factories in the Singleton container and loads an embedded checker configuration. It then runs
 * the subclass's abstract Init, resolves the hearing model and connection manager, and initializes
 * GnConnectionManager. OwnDevice decides which BLE devices this manufacturer claims. The scanner
 * and firmware-update manager are built on first access. OldPairedDevice and
 * InternalForgetPairedDeviceFromSdk read and clear the stored hearing-system configuration through
 * HearingModel, which stays null until Init has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Common.ErrorHandling;
using SdkManager;
using BLE;
using BLE.GATT;
using BLE.HI;
using Model;
using Newtonsoft.Json;
using IHearingSystem = SdkManager.IHearingSystem;


namespace Dranoza.Sdk
{
    public abstract class BaseGnManufacturer : Manufacturer
    {
        /// <summary>
        /// NAME goes to the base constructor and is also matched against a device's local name in
        /// OwnDevice.
        /// </summary>
        internal static string NAME = "GN";
        public override ManufacturerNameType Name => ManufacturerNameType.Gn;

        private List<Guid> _ServiceUuids = null;
        internal IHearingModel HearingModel;
        internal IConnectionManager ConnectionManager;
        IHearingDeviceScanner _DeviceScanner = null;

        protected BaseGnManufacturer() : base(NAME) { }


        /// <summary>
        /// Init deserializes this into a Connectivity object, so each key must match a property of
        /// that type for Newtonsoft to fill it.
        /// </summary>
        const string HearingCheckerJson = @"
        {
        ""ProductInformationPlatform"": [ ""None"", ""Palpatine6"", ""Dooku1"", ""Palpatine4"", ""Palpatine5"" ],
          ""ProductInformationPricePoint"": [
            ""TopSegment"",
            ""PlusSegment"",
            ""BasicSegment"",
            ""BasicTop"",
            ""BasicPlus"",
            ""BasicLow"",
            ""BasicBudget"",
            ""BudgetSegment"",
            ""BudgetTop"",
            ""BudgetPlus"",
            ""BudgetBasic"",
            ""BudgetBudgetLow"",
            ""None""
          ],
          ""AllowedPrivateLabelId"": [ 15 ],
          ""ProductInformationBrand"": ""None"",
          ""ProductInformationPricePointFamily"": ""KeyAccountRegular"",
          ""IsPrivateLabelHIsSupported"": true,
          ""IsNativeBrandHIsSupported"": true,
          ""CloudDisabled"": false
        }
        ";

        /// <summary>
        /// Init calls this after all its factory registrations, so an override can resolve those
        /// singletons; it receives GetDemoModeProgramName as its delegate.
        /// </summary>
        protected abstract void Init(bool runningInDevice, GetDemoModeProgramName action);

        internal override async Task Init()
        {
            // The base initialization finishes before any registration or configuration load here.
            await base.Init();
            var hearingChecker = JsonConvert.DeserializeObject<Connectivity>(HearingCheckerJson);
            HearingInstrumentCheckerJSON.LoadHearingInstrumentCheckerJson(hearingChecker);

            // The lambda defers building the configuration until the factory invokes it.
            Singleton.Set<IConnectionManagerConfiguration>(new LazySingletonFactory(() =>
            {
                return new ConnectionManagerConfiguration();
            }));

            Singleton.Set<IConnectionManager>(new ConnectionManagerFactory());
            Singleton.Set<IGATTDescriptionManager>(new BLENameManagerFactory());
            Singleton.Set<IHIPlatformDeviceManager>(new HIPlatformDeviceManagerFactory());
            Singleton.Set<LogManager>(new LazySingletonFactory(() =>
            {
                return new LogManager(null);
            }));

            // This must follow the registrations above and precede the Get calls below, which read
            // what it sets up.
            Init(runningInDevice: true, action: GetDemoModeProgramName);
            // IHearingModel is not registered in this method, so its factory must already be in
            // the container by this point.
            this.HearingModel = await Singleton.Get<IHearingModel>();
            this.ConnectionManager = await Singleton.Get<IConnectionManager>();
            await GnConnectionManager.Instance.Init();
        }

        /// <summary>
        /// Returns null for every environment id and accessory type.
        /// </summary>
        string GetDemoModeProgramName(int unifiedEnvId, ProgramAccessoryType accessoryType)
        {
            return null;
        }


        /// <summary>
        /// Three tests run in order, and any match claims the device: a connected peripheral whose
        /// advertised service UUID is in ServiceUuids, a local name matching NAME, or manufacturer
        /// id 137. For example, an unconnected device with a listed UUID but another name and
        /// manufacturer returns false.
        /// </summary>
        internal override bool OwnDevice(BleDevice device)
        {
            if (device.IsConnectedPeripheral)
            {
                if (device.ServiceUuid.HasValue)
                {
                    // The `== true` comparison turns the null from `?.` on a missing list into
                    // false.
                    if (this.ServiceUuids?.Contains(device.ServiceUuid.Value) == true) return true;
                }
            }
            if (device.IsLocalName(NAME)) return true;
            if (device.IsManufacturer(137)) return true;
            return false;
        }
        protected override List<Guid> ServiceUuids
        {
            get
            {
                return _ServiceUuids;
            }
        }

        public override IHearingDeviceScanner DeviceScanner
        {
            get
            {
                // Created on the first read and reused afterwards.
                if (_DeviceScanner == null) _DeviceScanner = new GnHearingDeviceScanner();
                return _DeviceScanner;
            }
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the manager once, on the first read of
        /// FirmwareUpdateManager.
        /// </summary>
        readonly Lazy<SdkManager.FirmwareUpdate.FirmwareUpdateManager> LazyFirmwareUpdateManager = new Lazy<SdkManager.FirmwareUpdate.FirmwareUpdateManager>(() =>
        {
            return new GnFirmwareUpdateManager();
        });

        public override SdkManager.FirmwareUpdate.FirmwareUpdateManager FirmwareUpdateManager
        {
            get
            {
                return LazyFirmwareUpdateManager.Value;
            }
        }

        internal override IHearingSystem OldPairedDevice
        {
            get
            {
                // A null HearingModel, a null current system or a None configuration all lead to
                // null. Any other configuration yields a new GnHearingSystem with Storage pairing
                // on every read.
                if ((this.HearingModel?.CurrentHearingSystem?.GetHearingSystemConfiguration() ?? HearingSystemConfiguration.None) == HearingSystemConfiguration.None)
                {
                    return null;
                }
                else
                {
                    return new GnHearingSystem(PairingType.Storage);
                }
            }
        }

        internal override void InternalForgetPairedDeviceFromSdk()
        {
            // Does nothing if Init has not set HearingModel or no current system exists.
            this.HearingModel?.CurrentHearingSystem?.ForgetHearingSystemConfiguration();
        }
    }
}

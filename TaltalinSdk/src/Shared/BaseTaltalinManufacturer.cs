/*
 * Plugs Taltalin hearing aids into the SDK's manufacturer model. The constructor records the
 * selected SDK brand, sets the two hearing-instrument service UUIDs, and prepares the pairer,
 * scanner and firmware-update manager so each is built on first access. Init runs the base setup,
 * then the subclass's InternalInit, then passes the mapped brand to the core API. OwnDevice claims
 * BLE devices by service UUID or manufacturer ID. The stored hearing system is read and cleared
 * through the core repository.
 */
using Nito.AsyncEx;
using SdkManager;
using Taltalin.Core.Common;
using Taltalin.Core.Data;
using Taltalin.Core.Devices;
using Taltalin.Droid;
using Taltalin.Sdk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreApi = Taltalin.Core.Common.Taltalin;

namespace Taltalin.Sdk.Shared
{
    public abstract class BaseTaltalinManufacturer : Manufacturer
    {
        /// <summary>
        /// Set once in the constructor and returned by ServiceUuids, which OwnDevice checks.
        /// </summary>
        private List<Guid> _ServiceUuids;

        /// <summary>
        /// Passed to the base constructor as this manufacturer's name.
        /// </summary>
        internal static string NAME = "TALTALIN";

        private readonly SdkManager.Brand SelectedBrand;

        /// <summary>
        /// Any selected brand other than SYLEDOR maps to BRIVIVIA, so a new brand silently falls
        /// back to BRIVIVIA here.
        /// </summary>
        private Core.Devices.Brand TaltalinBrand
        {
            get
            {
                switch (SelectedBrand)
                {
                    case SdkManager.Brand.SYLEDOR:
                        return Core.Devices.Brand.SYLEDOR;
                    default:
                        return Core.Devices.Brand.BRIVIVIA;
                }
            }
        }

        /// <summary>
        /// One lock per manufacturer instance, internal so other classes in the assembly can await
        /// it.
        /// </summary>
        internal readonly AsyncLock ScanMutex;

        internal BaseTaltalinManufacturer(SdkManager.Brand selectedBrand) : base(NAME)
        {
            SelectedBrand = selectedBrand;
            ScanMutex = new AsyncLock();
            // Lazy<T> here is thread-safe by default, so concurrent first reads of DevicePairer
            // still share a single pairer.
            LazyPairer = new Lazy<TaltalinPairer>(() => new TaltalinPairer());
            LazyDeviceScanner = new Lazy<TaltalinHearingDeviceScanner>(() => new TaltalinHearingDeviceScanner());
            // The firmware-update manager is always an EmptyFirmwareUpdateManager.
            LazyFirmwareUpdateManager = new Lazy<SdkManager.FirmwareUpdate.FirmwareUpdateManager>(() => new SdkManager.FirmwareUpdate.EmptyFirmwareUpdateManager());
            // The hearing instrument service of firmware 5 and of firmware 6.
            _ServiceUuids = new List<Guid>
            {
                Guid.Parse(BluetoothLE.Core.BusinessLayer.Configuration.HiInformation.TaltalinHiServiceV5),
                Guid.Parse(BluetoothLE.Core.BusinessLayer.Configuration.HiInformation.TaltalinHiServiceV6)
            };
        }

        private Lazy<TaltalinPairer> LazyPairer;
        private Lazy<TaltalinHearingDeviceScanner> LazyDeviceScanner;
        private Lazy<SdkManager.FirmwareUpdate.FirmwareUpdateManager> LazyFirmwareUpdateManager;

        public override ManufacturerNameType Name 
        {

            get
            {
                return ManufacturerNameType.TALTALIN;
            }
        }

        internal override async Task Init()
        {
            await base.Init();
            InternalInit();
            // The brand is set only after the base and subclass setup have finished.
            CoreApi.SetBrand(TaltalinBrand);
        }

        internal abstract void InternalInit();

        internal override bool OwnDevice(BleDevice device)
        {
            if (device.IsConnectedPeripheral) { //se il peripheral è già connesso (Android) controlli che sia del tuo tipo e poi lo gestisci
                // ServiceUuid is nullable. A connected peripheral with no UUID, or one not in the
                // list, falls through to the manufacturer check below.
                if (device.ServiceUuid != null) {
                    if (ServiceUuids.Contains(device.ServiceUuid.Value))
                    {
                        return true;
                    }
                }
            }

            // Checked whether or not the device is connected, so an advertising device with this
            // manufacturer ID is claimed too.
            if (device.IsManufacturer(661))
            {
                return true;
            }
            return false;
        }

        protected override List<Guid> ServiceUuids
        {
            get
            {
                return _ServiceUuids;
            }
        }

        public override IDevicePairer DevicePairer {
            get { return LazyPairer.Value; }
        }

        public override IHearingDeviceScanner DeviceScanner {
            get { return LazyDeviceScanner.Value; }
        }

        internal override IHearingSystem OldPairedDevice
        {
            get
            {
                var hearingSystemRepository = CoreApi.GetHearingSystemRepository();
                var hItem = hearingSystemRepository.GetStoredHearingSystem();
                // hItem's truthiness signals whether a hearing system was stored; if none was, no
                // old paired device is reported.
                if (!hItem)
                {
                    return null;
                }
                var hs = hItem.Object;
                // Each read of this property wraps the stored system in a new
                // TaltalinHearingSystem.
                return new TaltalinHearingSystem(hs);
            }
        }

        public override SdkManager.FirmwareUpdate.FirmwareUpdateManager FirmwareUpdateManager
        {
            get { return LazyFirmwareUpdateManager.Value; }
        }

        internal override void InternalForgetPairedDeviceFromSdk()
        {
            // Any exception from the repository is logged and swallowed, so forgetting the device
            // never throws to the caller.
            try
            {
                ITelririaHearingSystemRepository hearingSystemRepository = CoreApi.GetHearingSystemRepository();
                hearingSystemRepository.ClearStoredHearingSystemInStorage();
            } catch (Exception e)
            {
                SdkManager.LogUtils.SdkLog(this, "Error while saving the hearing system: " + e.ToString());
            }
        }
    }

    /// <summary>
    /// Maps core brands to SDK brands; unlike TaltalinBrand, an unlisted value becomes UNKNOWN
    /// instead of BRIVIVIA.
    /// </summary>
    static class TaltalinExtensions
    {
        public static HearingAidBrand ToHearingAidBrand(this Core.Devices.Brand brand)
        {
            switch (brand)
            {
                case Core.Devices.Brand.SYLEDOR:
                    return HearingAidBrand.SYLEDOR;
                case Core.Devices.Brand.BRIVIVIA:
                    return HearingAidBrand.BRIVIVIA;
                default:
                    return HearingAidBrand.UNKNOWN;
            }
        }
    }
}

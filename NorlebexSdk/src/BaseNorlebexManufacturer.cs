/*
 * Manufacturer base registered under "NORLEBEX". It hands out the scanner, pairer and firmware
 * manager through Lazy fields, so each is created on first use and shared afterward by that
 * instance.
 */
using System;
using System.Collections.Generic;
using SdkManager;
using SdkManager.FirmwareUpdate;

namespace Norlebex.Sdk
{
    public abstract class BaseNorlebexManufacturer : Manufacturer
    {
        protected BaseNorlebexManufacturer() : base("NORLEBEX") {
        }

        public override IHearingDeviceScanner DeviceScanner => LazyScanner.Value;
        public override IDevicePairer DevicePairer => LazyPairer.Value;
        internal override IHearingSystem OldPairedDevice => _OldPairedDevice;
        public override FirmwareUpdateManager FirmwareUpdateManager => LazyFirmwareUpdateManager.Value;

        protected IHearingSystem _OldPairedDevice;
    
        Lazy<IHearingDeviceScanner> LazyScanner = new Lazy<IHearingDeviceScanner>(() => new NorlebexHearingDeviceScanner());
        Lazy<IDevicePairer> LazyPairer = new Lazy<IDevicePairer>(() => new NorlebexPairer());
        Lazy<FirmwareUpdateManager> LazyFirmwareUpdateManager = new Lazy<FirmwareUpdateManager>(() => new EmptyFirmwareUpdateManager());

        #region IHearingSystemProvider
        public override ManufacturerNameType Name => ManufacturerNameType.Norlebex;
        internal override bool OwnDevice(BleDevice device) {
            // Ownership is decided only by this IsManufacturer check. No service UUID filter is
            // offered, because ServiceUuids returns null.
            return device.IsManufacturer(642);
        }
        protected override List<Guid> ServiceUuids => null;
        public override MfiType MfiSupportType => MfiType.None;
        #endregion
    }
}

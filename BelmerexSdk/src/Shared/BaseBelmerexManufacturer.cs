/*
 * Base manufacturer that registers under a fixed name, decides which BLE devices it claims, and
 * exposes a pairer and a firmware update manager. Init finishes the base initialisation before
 * running the subclass's InternalInit, then logs the activation state it returns. The pairer and
 * update manager are each built once, on first access.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SdkManager;
using SdkManager.FirmwareUpdate;

namespace Belmerex.Sdk.Shared
{
    public abstract class BaseBelmerexManufacturer : Manufacturer
    {
        internal static string NAME = "BELMEREX";

        private List<Guid> _ServiceUuids;

        /// <summary>
        /// Lazy with its default thread-safe mode, so concurrent first reads of DevicePairer still
        /// share one pairer.
        /// </summary>
        private Lazy<BelmerexPairer> LazyPairer = new Lazy<BelmerexPairer>(() => new BelmerexPairer());

        private Lazy<FirmwareUpdateManager> LazyFirmwareUpdateManager = new Lazy<FirmwareUpdateManager>(() =>
            new EmptyFirmwareUpdateManager());

        /// <summary>
        /// Registered under NAME; the alternative service UUID is the one the SDK names.
        /// </summary>
        protected BaseBelmerexManufacturer() : base(NAME)
        {
            // The list holds exactly one UUID; the Guid constructor throws if the SDK string is
            // malformed.
            _ServiceUuids = new List<Guid> { new Guid(Com.Belmerex.Sdk.SDK.ServiceUuid) };
        }

        public override ManufacturerNameType Name => ManufacturerNameType.BELMEREX;

        internal override async Task Init()
        {
            await base.Init();
            
            LogUtils.SdkLog(this, "Starting belmerex init", nameof(Init));
            
            var activationState = await InternalInit();
            LogUtils.SdkLog(this, $"Activation state: {activationState}", nameof(Init));
        }

        /// <summary>
        /// The returned state is only logged by Init, not stored.
        /// </summary>
        internal abstract Task<ActivationState> InternalInit();

        /// <summary>
        /// A device is claimed if it is a connected peripheral advertising a listed UUID, or if it
        /// matches manufacturer 263 whatever its connection state; HasValue is tested before Value
        /// so a missing UUID cannot throw.
        /// </summary>
        internal override bool OwnDevice(BleDevice device)
        {
            //alternative serviceUUids used by some devices 
            if (device.IsConnectedPeripheral && (device.ServiceUuid.HasValue && ServiceUuids.Contains(device.ServiceUuid.Value)))
                return true;
            if (device.IsManufacturer(263))
                return true;
            return false;
        }

        public override IDevicePairer DevicePairer => LazyPairer.Value;

        public override FirmwareUpdateManager FirmwareUpdateManager => LazyFirmwareUpdateManager.Value;

        protected override List<Guid> ServiceUuids => _ServiceUuids;
    }

    internal enum ActivationState
    {
        Default,
        Activating,
        Activated,
        Deactivated,
        Failed
    }
}

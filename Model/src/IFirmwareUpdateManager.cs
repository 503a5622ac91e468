/*
 * Contract for updating hearing instrument firmware and recovering from interrupted updates.
 * State, progress and idle status can be read as properties, and matching events announce changes
 * to state and progress and when recovery is required. Instruments are addressed by a raw hiid
 * byte array, and ApplyFirmwareUpdateAsync accepts an optional progress observer that defaults to
 * null.
 */
namespace Model
{
    using System;
    using System.Threading.Tasks;
    using Common;
    using CyveZo.XPlatform.CommonDataFormatAPI.Models;

    public interface IFirmwareUpdateManager : IManager
    {
        event FirmwareUpdateManagerStateChanged FirmwareUpdateManagerStateChanged;

        event FirmwareUpdateRecoveryRequired FirmwareUpdateRecoveryRequired;

        event FirmwareUpdateProgressChanged FirmwareUpdateProgressChanged;

        FirmwareUpdateManagerState FirmwareUpdateManagerState { get; }

        FirmwareUpdateProgress FirmwareUpdateProgress { get; }

        FirmwareUpdateManagerFirmwareUpdateIdleStatus FirmwareUpdateIdleStatus { get; }

        /// <summary>
        /// The nullable return type lets callers see that no recovery info exists.
        /// </summary>
        FirmwareUpdateRecoveryInfo? GetFirmwareUpdateRecoveryInfo();

        Task<FirmwareUpdateManagerHIMode> GetFirmwareUpdateRecoveryHIModeAsync(bool awaitConnectedStateInNormalMode = true);

        Task<FirmwareUpdateManagerHIMode> GetFirmwareUpdateHIModeAsync(byte[] hiid, bool awaitConnectedStateInNormalMode = true);

        void CancelFirmwareUpdateRecovery();

        Task ApplyFirmwareUpdateAsync(byte[] hiid, FirmwareUpdateData firmwareUpdateData, IProgress<FirmwareUpdateProgress> progressObserver = null);

        bool OngoingFirmwareUpdate();
    }
}

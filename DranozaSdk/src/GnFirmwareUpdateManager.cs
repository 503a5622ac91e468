/*
 * Adapts a firmware update manager, created through a factory, to the SDK's update API. It
 * resolves hearing-aid sides to instruments, forwards update, recovery and mode calls, and
 * converts the results to SDK models. Init must complete first, because it creates the underlying
 * manager, subscribes to its progress, state and recovery events and to connection-state changes,
 * and takes a first copy of its properties. Each event handler logs, refreshes the copied
 * properties, and passes the event on only while an update is ongoing. The side being updated is
 * held only while ApplyFirmwareUpdate runs, and it appears in the handlers' log lines.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Model;
using Newtonsoft.Json;
using SdkManager;
using SdkManager.FirmwareUpdate;
using FirmwareUpdateManager = SdkManager.FirmwareUpdate.FirmwareUpdateManager;

namespace Dranoza.Sdk
{
    public class GnFirmwareUpdateManager : FirmwareUpdateManager
    {
        private IHearingModel HearingModel => (BaseSDKManager.Instance.Manufacturer as GnManufacturer).HearingModel;
        /// <summary>
        /// Set by Init. Any member that uses it before Init has succeeded dereferences null.
        /// </summary>
        private IFirmwareUpdateManager FirmwareUpdateManager;

        internal GnFirmwareUpdateManager()
        {
        }

        /// <summary>
        /// Any side other than Left, including None, maps to the right instrument.
        /// </summary>
        private IHearingInstrument GetHearingInstrument(HearingAidSide side)
        {
            var hearingInstrumentSide = side == HearingAidSide.Left ? HearingInstrumentSide.Left : HearingInstrumentSide.Right;
            return HearingModel.LiveHearingSystem.GetHearingInstrumentForSide(hearingInstrumentSide);
        }

        /// <summary>
        /// Copies the manager's current ongoing flag, state and idle status into the base class
        /// properties, converted to SDK models.
        /// </summary>
        private void RefreshProperties()
        {
            OngoingFirmwareUpdate = FirmwareUpdateManager.OngoingFirmwareUpdate();
            FirmwareUpdateManagerState = FirmwareUpdateManager.FirmwareUpdateManagerState.ToSdkManagerModel();
            FirmwareUpdateIdleStatus = FirmwareUpdateManager.FirmwareUpdateIdleStatus.ToSdkManagerModel();
        }

        internal override async Task Init()
        {
            try
            {
                // If creation or any subscription throws, the error is only logged and Init
                // returns normally. The subscriptions after the failing step are then never made.
                FirmwareUpdateManager = await FirmwareUpdateManagerFactory.CreateInstance();
                FirmwareUpdateManager.FirmwareUpdateProgressChanged += FirmwareUpdateManager_FirmwareUpdateProgressChanged;
                FirmwareUpdateManager.FirmwareUpdateManagerStateChanged += FirmwareUpdateManager_FirmwareUpdateManagerStateChanged;
                FirmwareUpdateManager.FirmwareUpdateRecoveryRequired += FirmwareUpdateManager_FirmwareUpdateRecoveryRequired;
                GnConnectionManager.Instance.PropertyChanged += Instance_PropertyChanged;
                RefreshProperties();
            }
            catch (Exception e)
            {
                this.SdkLog($"Error while initializing firmware update manager: \n {e}");
            }
        }

        /// <summary>
        /// Returns null for null input. Otherwise it deserializes the JSON and keeps the
        /// deserialized object next to its firmware version, so ApplyFirmwareUpdate can cast it
        /// back.
        /// </summary>
        public override SdkManager.FirmwareUpdate.FirmwareUpdatePackageData ParsePackageData(string firmwareUpdatePackageDataRaw)
        {
            if (firmwareUpdatePackageDataRaw == null)
            {
                return null;
            }

            CyveZo.XPlatform.CommonDataFormatAPI.Models.FirmwareUpdatePackageData firmwareUpdatePackageData = JsonConvert.DeserializeObject<CyveZo.XPlatform.CommonDataFormatAPI.Models.FirmwareUpdatePackageData>(firmwareUpdatePackageDataRaw);
            return new SdkManager.FirmwareUpdate.FirmwareUpdatePackageData(firmwareUpdatePackageData.FirmwareData.FirmwareVersion, firmwareUpdatePackageData);
        }

        /// <summary>
        /// Uses the same side mapping as GetHearingInstrument, so any side other than Left reads
        /// from the right instrument.
        /// </summary>
        public override async Task<byte[]> GetDeviceHistoryRecordAsync(HearingAidSide side, byte[] challenge)
        {
            var hearingInstrumentSide = side == HearingAidSide.Left ? HearingInstrumentSide.Left : HearingInstrumentSide.Right;
            IHearingInstrument hearingInstrument = HearingModel.LiveHearingSystem.GetHearingInstrumentForSide(hearingInstrumentSide);
            return await hearingInstrument.GetDeviceHistoryRecordAsync(challenge);
        }

        /// <summary>
        /// Returns true only after the underlying update completes. A disabled remote update,
        /// package data of an unexpected type, or any other failure is logged and reported as
        /// false.
        /// </summary>
        public override async Task<bool> ApplyFirmwareUpdate(HearingAidSide side, SdkManager.FirmwareUpdate.FirmwareUpdatePackageData packageData)
        {
            try
            {
                IHearingInstrument hearingInstrument = GetHearingInstrument(side);

                // This check runs before SideBeingUpdated is set, so the throw goes straight to
                // the catch block.
                if (!hearingInstrument.IsRFUEnabled)
                {
                    throw new InvalidOperationException($"RFU not enabled on {side} side");
                }
                
                SideBeingUpdated = side;
                var firmwareUpdatePackageData = packageData.PackageData as CyveZo.XPlatform.CommonDataFormatAPI.Models.FirmwareUpdatePackageData;
                CyveZo.XPlatform.CommonDataFormatAPI.Models.FirmwareUpdateData firmwareData = firmwareUpdatePackageData.FirmwareData;
                await FirmwareUpdateManager.ApplyFirmwareUpdateAsync(hearingInstrument.Info.HIID, firmwareData);
                this.SdkLog($"[Medical] Side: {side} - Remote Firmware Update completed successfully");
                return true;
            }
            catch (Exception exception)
            {
                this.SdkLog($"Error while applying new firmware: {exception}");
                return false;
            }
            finally
            {
                // Runs on success and on every failure, so events that arrive after the call has
                // finished log None.
                SideBeingUpdated = HearingAidSide.None;
            }
        }

        private HearingAidSide SideBeingUpdated { get; set; }

        public override SdkManager.FirmwareUpdate.FirmwareUpdateRecoveryInfo? GetFirmwareUpdateRecoveryInfo()
        {
            return FirmwareUpdateManager.GetFirmwareUpdateRecoveryInfo().ToSdkManagerModel();
        }

        public override async Task<SdkManager.FirmwareUpdate.FirmwareUpdateManagerHIMode> GetFirmwareUpdateHIModeAsync(HearingAidSide side, bool awaitConnectedStateInNormalMode = true)
        {
            IHearingInstrument hearingInstrument = GetHearingInstrument(side);
            Model.FirmwareUpdateManagerHIMode stubHiMode = await FirmwareUpdateManager.GetFirmwareUpdateHIModeAsync(hearingInstrument.Info.HIID, awaitConnectedStateInNormalMode);
            return stubHiMode.ToSdkManagerModel();
        }

        public override void CancelFirmwareUpdateRecovery()
        {
            FirmwareUpdateManager.CancelFirmwareUpdateRecovery();
        }

        /// <summary>
        /// Properties are refreshed on every event, but progress is published only while the
        /// manager reports an ongoing update.
        /// </summary>
        private void FirmwareUpdateManager_FirmwareUpdateProgressChanged(Model.FirmwareUpdateProgress firmwareUpdateProgress)
        {
            this.SdkLog($"SideBeingUpdated: {SideBeingUpdated} EstimatedTime: {firmwareUpdateProgress.EstimatedTimeToComplete} PercentageCompleted: {firmwareUpdateProgress.PercentageCompleted} Phase: {firmwareUpdateProgress.Phase}");
            RefreshProperties();

            if (!FirmwareUpdateManager.OngoingFirmwareUpdate())
            {
                return;
            }

            FirmwareUpdateProgress = firmwareUpdateProgress.ToSdkManagerModel();
        }

        private void FirmwareUpdateManager_FirmwareUpdateManagerStateChanged(Model.FirmwareUpdateManagerState firmwareUpdateManagerState)
        {
            this.SdkLog($"SideBeingUpdated: {SideBeingUpdated} State: {firmwareUpdateManagerState}");
            RefreshProperties();

            if (!FirmwareUpdateManager.OngoingFirmwareUpdate())
            {
                return;
            }

            // Overwrites the state that RefreshProperties just copied with the value carried by
            // the event.
            FirmwareUpdateManagerState = firmwareUpdateManagerState.ToSdkManagerModel();
        }

        /// <summary>
        /// Recovery is forwarded through SendFirmwareUpdateRecoveryRequired only during an ongoing
        /// update. Otherwise the event is just logged and the properties refreshed.
        /// </summary>
        private void FirmwareUpdateManager_FirmwareUpdateRecoveryRequired(Model.FirmwareUpdateRecoveryInfo firmwareUpdateRecoveryInfo)
        {
            this.SdkLog($"SideBeingUpdated: {SideBeingUpdated} Side: {firmwareUpdateRecoveryInfo.Side} IsInDFUMode: {firmwareUpdateRecoveryInfo.IsInDFUMode} CriticalChangesMade: {firmwareUpdateRecoveryInfo.CriticalChangesMade}");
            RefreshProperties();

            if (!FirmwareUpdateManager.OngoingFirmwareUpdate())
            {
                return;
            }

            SdkManager.FirmwareUpdate.FirmwareUpdateRecoveryInfo fwuInfo = firmwareUpdateRecoveryInfo.ToSdkManagerModel();
            SendFirmwareUpdateRecoveryRequired(fwuInfo);
        }

        /// <summary>
        /// Mirrors the connection manager's ConnectionState into this manager. Other property
        /// changes are ignored.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GnConnectionManager.ConnectionState))
            {
                ConnectionState = GnConnectionManager.Instance.ConnectionState;
            }
        }
    }
}

/*
 * Runs a remote firmware update flow against a cloud service through CloudManager.Instance and
 * reports progress as the observable State property. Init hands over the hearing-instrument list,
 * subscribes to CloudManager events, reads the stored device id and the cloud URL, and then runs
 * Start. Start initializes the cloud, registers the mobile device where needed, checks consent and
 * service availability, and ends at ReleaseNotes once the update check and the release notes
 * download succeed. DownloadFirmware then moves to a ready or failed state depending on the
 * returned packages. After install, LogUpdateStatus reports the results and stores the steps that
 * returned false, and RetryLogUpdate replays that list and trims it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelriLin;
using static WelriLin.CloudException;
using WelriLin.Model;
using Telriria.Connect.Requests;
using Telriria.Models;
using GalaSoft.MvvmLight;
using CloudTelriria.Helper;
using System.Threading.Tasks;
using Xamarin.Essentials;
using SdkManager;
using SdkManager.FirmwareUpdate;
using static SdkManager.SDKManager;
using Newtonsoft.Json;
using UrlFactoryLib.Models;
using System.Net.Http.Headers;
using Telriria.Connect;
using static WelriLin.CloudException;

using CloudHelperHIDataModel = SdkManager.FirmwareUpdate.CloudHelperHIDataModel;

namespace Telriria.Helpers
{
	/// <summary>
	/// manager for the 'remote upgrade' cloud log, check status and download of latest firmware
	/// </summary>
	public class CloudHelper : ObservableObject
    {
        const string DEVICE_KEY = "DEVICE_KEY";
        /// <summary>
        /// Null until it is read from storage in Init or RetryLogUpdate or set by
        /// RegisterMobileDevice; Start uses null to decide whether to register, and every
        /// per-device cloud call here passes it.
        /// </summary>
        string DeviceID;
        /// <summary>
        /// Taken from the environment's "GNCloud" entry; it must be set before InitCloudAsync runs
        /// in Start or RetryLogUpdate.
        /// </summary>
        string URLCloudGN;

        public static CloudHelper Instance { get { return lazy.Value; } }
        /// <summary>
        /// The instance is created on the first read of Instance; Lazy&lt;T&gt; in its default mode
        /// makes that creation thread-safe.
        /// </summary>
        private static readonly Lazy<CloudHelper> lazy = new Lazy<CloudHelper>(() => new CloudHelper());

        /// <summary>
        /// Start sets CheckingNewFirmware and normally stops at Consent or ReleaseNotes, and
        /// DownloadFirmware ends at RemoteFirmwareReadyForInstall or RemoteFirmwareDownloadFailed.
        /// </summary>
        public enum CloudHelperState
        {
            Idle, Consent, DeviceNotSupported, ServiceUnavailable, GenericError, CheckingNewFirmware, NoUpdateAvailable, ReleaseNotes, DownloadingFirmware, LicenseRevoked, RemoteFirmwareReadyForInstall, RemoteFirmwareDownloadFailed
        };

        CloudHelperState _State;
        /// <summary>
        /// Relays each RFUStatusDetailed that CloudManager raises through
        /// RFUStatusDetailedManagerTrigger, via TriggerRFUStatusDetailed.
        /// </summary>
        public event Action<RFUStatusDetailed> RFUStatusDetailedTrigger;
        /// <summary>
        /// The setter goes through SetProperty with the name "State", so bindings on this
        /// observable object are told of each change of flow step.
        /// </summary>
        public CloudHelperState State {
            get { return _State; }
            set {
                SetProperty(ref _State, value, "State");
            }
        }
        /// <summary>
        /// True when storage already holds an installation id; Start registers with the cloud only
        /// while this is false.
        /// </summary>
        bool RegisteredDeviceInTelririaCloud;

        /// <summary>
        /// Filled by ManageConsentState and later sent to SetConsent in AcceptPatientConsent, so
        /// the consent text must be loaded before the patient accepts.
        /// </summary>
        public TelririaConsentTextModel consentText;
        /// <summary>
        /// Set just before State becomes ReleaseNotes, so observers reacting to that state can
        /// already read the text.
        /// </summary>
        public string TextRelaseNotes;

        RemoteFirmwarePackages _Packages;
        /// <summary>
        /// While the field is null, the getter loads pending packages from MyStorageManager and
        /// caches them; if storage also returns null, the field stays null and the next read asks
        /// storage again.
        /// </summary>
        public RemoteFirmwarePackages Packages
        {
            get
            {
                if (_Packages == null)
                {
                    _Packages = MyStorageManager.GetPendingRemoteFirmwarePackages();
                }
                return _Packages;
            }
            private set => _Packages = value;
        }

		/// <summary>
		/// Declared async void, so callers cannot await it. DeviceID and URLCloudGN are set before
		/// Start runs, because Start reads both.
		/// </summary>
		public async void Init(List<CloudHelperHIDataModel> his)
		{
            State = CloudHelperState.Idle;
            // Each model is converted with ToCommon before CloudManager builds the mobile device
            // from the list.
            var newHis = his.Select(x => x.ToCommon()).ToList();
            CloudManager.Instance.CreateMobileDeviceWithHearingInstruments(newHis);
            //Managing Trigger
			CloudManager.Instance.ServiceExceptionTriggered -= ManageServiceException;
            CloudManager.Instance.ServiceExceptionTriggered += ManageServiceException;
            CloudManager.Instance.RFUStatusDetailedManagerTrigger -= TriggerRFUStatusDetailed;
            CloudManager.Instance.RFUStatusDetailedManagerTrigger += TriggerRFUStatusDetailed;

            DeviceID = MyStorageManager.GetGNDeviceId();
            RegisteredDeviceInTelririaCloud = MyStorageManager.GetinstallationId() != null;

            var env = App.UrlFactory.GetEnvironment();
            URLCloudGN = env["GNCloud"];

            // Start is not awaited, so Init returns at Start's first await; Start catches its own
            // exceptions.
            Start();
        }

        private void TriggerRFUStatusDetailed(RFUStatusDetailed obj)
        {
            RFUStatusDetailedTrigger?.Invoke(obj);
        }

        /// <summary>
        /// The four consent-related codes reload the latest consent and move to Consent, or to
        /// GenericError if that fails. The other listed codes map straight to a state, and codes
        /// not listed leave State unchanged.
        /// </summary>
        async void ManageServiceException(CloudExceptionType cloudException)
        {
            switch (cloudException) {
                case CloudExceptionType.GN_MANDATORY_FIELD:
            case CloudExceptionType.HA_NOT_IMPLEMENTED_HI:
case CloudExceptionType.SERIALNUMBER_DIFFERENT_SIDE:
case CloudExceptionType.LICENSE_REVOKED:
                await ManageConsentState();
                break;
            case CloudExceptionType.REQUEST_SERVICE_UNAVAILABLE:
                State = CloudHelperState.ServiceUnavailable;
                break;
            case CloudExceptionType.NO_UPDATE_SERVICE:
                State = CloudHelperState.NoUpdateAvailable;
                break;
                case CloudExceptionType.BLE_NOT_COMPATIBLE:
                State = CloudHelperState.DeviceNotSupported;
                break;
            case CloudExceptionType.GENERIC_ERROR:
                State = CloudHelperState.GenericError;
                break;
            }
            
        }

        /// <summary>
        /// The latest consent is downloaded first because GetlatestConsentID reads its id from
        /// CloudManager; its text is fetched next. Any failure ends in GenericError and is not
        /// rethrown.
        /// </summary>
        async Task ManageConsentState()
        {
            try
            {
                await CloudManager.Instance.DownloadLatestConsent(DeviceID);
                var c = GetlatestConsentID();

                consentText = await App.ConnectionHandler.GetConsentText(c);
                State = CloudHelperState.Consent;
            }
            catch(Exception)
            {
                State = CloudHelperState.GenericError;
            }
        }


        /// <summary>
        /// Each step gates the next: cloud registration (only without an installation id), mobile
        /// device registration (only while DeviceID is null), the consent check, the service
        /// checks, then CheckUpdate. If DeviceID is still null after registration, only the cloud
        /// init has run and State is unchanged. Exceptions from any step go to ManageException.
        /// </summary>
        public async Task Start()
        {

            try
            {
                await CloudManager.Instance.InitCloudAsync(URLCloudGN);

                //0. RegisterMobileDevice
                if (!RegisteredDeviceInTelririaCloud)
                {
                    //1. Register mobile device Cloud Telriria
                    await RegisterMobileDeviceCloudTelriria();
                }
                if (DeviceID == null)
                {
                    //2. Register mobile device
                    await RegisterMobileDevice();
                }

                if (DeviceID != null)
                {
                    // Set before the consent check, so the checking state is shown while consent
                    // and service availability are queried.
                    State = CloudHelperState.CheckingNewFirmware;

                    //4. ConsentList
                    if (!await CloudManager.Instance.CheckAcceptedConsent(DeviceID))
                    {
                        await ManageConsentState();
                        // The flow stops here until AcceptPatientConsent calls Start again.
                        return;
                    }

                    //6. RemoteUpdateStateManagerCloudGN

                    if (await GetRfuStatus())
                    {
                        // Reached only when GetRfuStatus has confirmed both the service and the
                        // instruments.
                        await CheckUpdate();

                    }
                }
            }
            catch (Exception e)
            {
                ManageException(e);
            }
        }

        /// <summary>
        /// Accepts the consent in the cloud, stores consentText through ConnectionHandler, then
        /// reruns Start, which should now pass the consent check. The default empty string is
        /// passed on unchanged.
        /// </summary>
        public async void AcceptPatientConsent(string optionalConsent= "")

        {
            try
            {
                await CloudManager.Instance.AcceptPatientConsent(DeviceID, optionalConsent);

                await App.ConnectionHandler.SetConsent(SdkManager.SDKManager.Instance.PairedDevice.CloudHelperHIDataModel, consentText);

                // Not awaited; Start handles its own exceptions and state.
                Start();

            }
            catch (Exception e)
            {
                State = CloudHelperState.GenericError;
                ManageException(e);
            }
            
            
        }

        /// <summary>
        /// Downloads the latest consent before withdrawing, the same order ManageConsentState uses.
        /// State is not changed on either success or failure.
        /// </summary>
        public async void WithdrawnPatientConsent()
        {
            try
            {
                await CloudManager.Instance.DownloadLatestConsent(DeviceID);
                await CloudManager.Instance.WithdrawnPatientConsent(DeviceID);
            }
            catch (Exception e)
            {
                ManageException(e);
            }
        }

        public string GetlatestConsentID()
        {
            return CloudManager.Instance.GetlatestConsentID();
        }

        /// <summary>
        /// Returns true only when the service is available and the paired instruments can be
        /// updated. The first failed check sets ServiceUnavailable or GenericError and returns
        /// false without making the second call.
        /// </summary>
        public async Task<bool> GetRfuStatus() {
            
            State = CloudHelperState.CheckingNewFirmware;


            if (!await CloudManager.Instance.IsRemoteFirmwareUpdateServiceAvailableAsync())
            {
                State = CloudHelperState.ServiceUnavailable;
                return false;
            }

            if (!await CloudManager.Instance.CanPerformRemoteFirmwareUpdateOnGivenHIAsync())
            {
                State = CloudHelperState.GenericError;
                return false;
            }
            return true;



        }



        /// <summary>
        /// An exception from either call propagates to Start's catch, and the release notes are
        /// then never downloaded.
        /// </summary>
        private async Task CheckUpdate()
        {

            await CloudManager.Instance.CheckUpdate(DeviceID);
                await DownlaodRelaseNotes();
         
        }
        

        private async Task DownlaodRelaseNotes()
        {
            TextRelaseNotes = await CloudManager.Instance.DownloadRelaseNotes(DeviceID);
            State = CloudHelperState.ReleaseNotes;
        }


        /// <summary>
        /// A null package result from DownloadNewFirmware means failure. Because the setter stores
        /// that null, a later read of Packages falls back to storage. An exception leaves State at
        /// DownloadingFirmware and reaches the caller.
        /// </summary>
        public async Task DownloadFirmware()
        {
            State = CloudHelperState.DownloadingFirmware;

            Packages = await CloudManager.Instance.DownloadNewFirmware();

            if (Packages == null)
            {
                State = CloudHelperState.RemoteFirmwareDownloadFailed;
            }
            else
            {
                State = CloudHelperState.RemoteFirmwareReadyForInstall;
            }
        }

        private async Task RegisterMobileDevice()
        {
            DeviceID = await CloudManager.Instance.RegisterMobileDeviceAsync();
            // Saved so that later calls to Init and RetryLogUpdate can read the id from storage
            // instead of registering again.
            MyStorageManager.SaveGNDeviceID(DeviceID);
        }

        /// <summary>
        /// A false result from RegisterDevice is turned into an exception, so Start stops before
        /// mobile device registration. Both paths set GenericError first.
        /// </summary>
        private async Task RegisterMobileDeviceCloudTelriria()
        {
            try
            {
                RegisteredDeviceInTelririaCloud = await RegisterDevice();
                if (!RegisteredDeviceInTelririaCloud)
                {
                    State = CloudHelperState.GenericError;
                    throw (new Exception());
                }
            }
            catch (Exception e)
            {
                State = CloudHelperState.GenericError;
                throw (e);
            }
        }

        /// <summary>
        /// Replays each step still in retryList and removes every step that returns true, then
        /// saves the remaining list, or null when nothing is left. Example: the list {Downloading,
        /// Complete, DHR} with Downloading succeeding, Complete failing and DHR succeeding is saved
        /// as {Complete}.
        /// </summary>
        public async Task RetryLogUpdate(RFUStatusRetry retryLogStatus, List<CloudHelperHIDataModel> his)
        {
            // The device id and instruments are reloaded here because this runs independently of
            // Init.
            DeviceID = MyStorageManager.GetGNDeviceId();
            var newHis = his.Select(x => x.ToCommon()).ToList();
            CloudManager.Instance.CreateMobileDeviceWithHearingInstruments(newHis);
            try
            {
                var env = App.UrlFactory.GetEnvironment();
                URLCloudGN = env["GNCloud"];
                await CloudManager.Instance.InitCloudAsync(URLCloudGN);
                if (retryLogStatus.retryList.Contains(UpdateStatus.UpdateRFUHIStatusDownloadingGNCloud))
                {
                    var result = await UpdateRFUHIStatusDownloadingGNCloud();
                    if (result == true)
                    {
                        retryLogStatus.retryList.Remove(UpdateStatus.UpdateRFUHIStatusDownloadingGNCloud);
                    }
                }
                // Complete is tried only once Downloading is no longer pending, keeping the cloud
                // status order Downloading then Success.
                if (retryLogStatus.retryList.Contains(UpdateStatus.UpdateRFUHIStatusCompleteGNCloud) && !retryLogStatus.retryList.Contains(UpdateStatus.UpdateRFUHIStatusDownloadingGNCloud))
                {
                    var result = await UpdateRFUHIStatusCompleteGNCloud();
                    if (result == true)
                    {
                        retryLogStatus.retryList.Remove(UpdateStatus.UpdateRFUHIStatusCompleteGNCloud);
                    }
                }
                if (retryLogStatus.retryList.Contains(UpdateStatus.DHR))
                {
                    var result  = await SubmitDhrData();
                    if (result == true)
                    {
                        retryLogStatus.retryList.Remove(UpdateStatus.DHR);
                    }
                }
                if (retryLogStatus.retryList.Contains(UpdateStatus.LogUpdateTelririaCloud))
                {
                    // Replayed as a success with an empty message, whatever the original call
                    // passed.
                    var result = await LogUpdateTelririaCloud(true, "");
                    if (result == true)
                    {
                        retryLogStatus.retryList.Remove(UpdateStatus.LogUpdateTelririaCloud);
                    }
                }
            }
            catch (Exception e)
            {
                ManageException(e);
            }
            // After an exception, the steps that were not reached are still in the list and are
            // saved for the next retry.
            if (retryLogStatus.retryList.Count >= 1)
            {
                MyStorageManager.RFURetryLogUpdateList(retryLogStatus);
            }
            else
            {
                MyStorageManager.RFURetryLogUpdateList(null);
            }
        }

        /// <summary>
        /// On success, the Downloading then Success statuses are reported; if Downloading fails,
        /// both are queued, since RetryLogUpdate needs Downloading done before Complete. The device
        /// history records are submitted either way, and the log call runs for both outcomes.
        /// Example: Downloading fails, DHR and the log succeed, so {Downloading, Complete} is
        /// saved. An empty list leaves storage untouched.
        /// </summary>
        public async Task LogUpdateStatus(Boolean successfull, String optionalErrorMessage = null)
        {
            var retryLogStatus = new RFUStatusRetry();
            try
            {
                if (successfull)
                {
                    var result = await UpdateRFUHIStatusDownloadingGNCloud();
                    if (result)
                    {
                        var result2 = await UpdateRFUHIStatusCompleteGNCloud();
                        if (!result2)
                        {
                            retryLogStatus.retryList.Add(UpdateStatus.UpdateRFUHIStatusCompleteGNCloud);
                        }
                    }
                    else
                    {
                        retryLogStatus.retryList.Add(UpdateStatus.UpdateRFUHIStatusDownloadingGNCloud);
                        retryLogStatus.retryList.Add(UpdateStatus.UpdateRFUHIStatusCompleteGNCloud);
                    }
                    var result3 = await SubmitDhrData();
                    if (!result3)
                    {
                        retryLogStatus.retryList.Add(UpdateStatus.DHR);
                    }
                    //Register with new serial number.
                    App.ConnectionHandler.UpdateDeviceRegistration(SDKManager.Instance.PairedDevice.CloudHelperHIDataModel);
                    
                }
                var result4 = await LogUpdateTelririaCloud(successfull, optionalErrorMessage);
                if (!result4)
                {
                    retryLogStatus.retryList.Add(UpdateStatus.LogUpdateTelririaCloud);
                }
            }
            catch (Exception e)
            {
                ManageException(e);
            }
            if (retryLogStatus.retryList.Count >= 1)
            {
                MyStorageManager.RFURetryLogUpdateList(retryLogStatus);
            }
        }

        /// <summary>
        /// Logs the outcome for the paired device's instrument data through ConnectionHandler; the
        /// boolean it returns decides whether LogUpdateTelririaCloud is queued for retry.
        /// </summary>
        private static async Task<bool> LogUpdateTelririaCloud(Boolean successfull, string optionalErrorMessage)
        {
            return await App.ConnectionHandler.LogUpdateStatus(SDKManager.Instance.PairedDevice.CloudHelperHIDataModel, successfull, optionalErrorMessage);
        }

        /// <summary>
        /// Gets a base64 challenge from the cloud, asks each present side for its device history
        /// record using the decoded bytes, and submits the non-empty records in parallel. It
        /// returns true once the challenge is non-empty and all submissions finish without
        /// throwing, whatever booleans they return and even when no side produced a record. An
        /// empty challenge or any exception gives false.
        /// </summary>
        private async Task<bool> SubmitDhrData()
        {
            var result = false;
            try
            {
                var firmware = await CloudManager.Instance.GetHearingInstrumentsChallenge();
                if (!string.IsNullOrEmpty(firmware))
                {
                    var response = new List<Task<Boolean>>();
                    var challengeToSend = CyveZo.XPlatform.Helpers.ConversionHelpers.GetBytesFromBase64EncodedString(firmware);
                    if (SDKManager.Instance.PairedDevice.HasLeft)
                    {
                        var dhrLeft = await SdkManager.SDKManager.Instance.Manufacturer.FirmwareUpdateManager.GetDeviceHistoryRecordAsync(HearingAidSide.Left, challengeToSend);
                        // Null or zero-length records are not submitted for that side.
                        if (dhrLeft != null && dhrLeft.Length >= 1)
                        {
                            response.Add(CloudManager.Instance.SubmitDhrData(DeviceID,dhrLeft, WelriLin.Model.EarSide.Left));
                        }
                    }
                    if (SDKManager.Instance.PairedDevice.HasRight)
                    {

                        var dhrRight = await SdkManager.SDKManager.Instance.Manufacturer.FirmwareUpdateManager.GetDeviceHistoryRecordAsync(HearingAidSide.Right, challengeToSend);
                        if (dhrRight != null && dhrRight.Length >= 1)
                        {
                            response.Add(CloudManager.Instance.SubmitDhrData(DeviceID, dhrRight, WelriLin.Model.EarSide.Right));
                        }
                    }
                    // Waits for both sides' submissions, so any exception from them reaches the
                    // catch and the result stays false.
                    await Task.WhenAll(response);
                    result = true;
                }
            }
            catch (Exception e)
            {
                
            }
            return result;
        }

        private async Task<Boolean> UpdateRFUHIStatusDownloadingGNCloud(List<String> SerialNumberRetry = null)
        {
            // Reports the Downloading status for DeviceID through CloudManager.
            return await CloudManager.Instance.UpdateRFUHIStatus(DeviceID, CloudTelriria.RFUProgressStatus.RFUInstallationProgress.Downloading);
        }

        private async Task<Boolean> UpdateRFUHIStatusCompleteGNCloud()
        {
            // The instrument list is rebuilt from the currently paired device before the Success
            // status is sent, so the status uses the current instrument data.
            var his = SDKManager.Instance.PairedDevice.CloudHelperHIDataModel;
            var newHis = his.Select(x => x.ToCommon()).ToList();
            CloudManager.Instance.CreateMobileDeviceWithHearingInstruments(newHis);
            return await CloudManager.Instance.UpdateRFUHIStatus(DeviceID, CloudTelriria.RFUProgressStatus.RFUInstallationProgress.Success);
        }


        private async void ManageException(Exception exception)
        {
        }

        /// <summary>
        /// Any failure is reported as false instead of thrown, so RegisterMobileDeviceCloudTelriria
        /// decides how to handle it.
        /// </summary>
        public async Task<bool> RegisterDevice()
        {
            try
            {
                var responseUpdateDevice = await App.ConnectionHandler.UpdateDeviceRegistration(SDKManager.Instance.PairedDevice.CloudHelperHIDataModel);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }


        public void StartWithSTUBdevice()
        {

        }
    }
}

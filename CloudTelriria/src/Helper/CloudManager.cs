/*
 * Wraps a cloud agent for a hearing-instrument app in one shared instance that caches the mobile
 * device and its instruments, holds a client license, manages patient consent and runs remote
 * firmware update checks and downloads. Most cloud calls go through HandleCloudCall, which turns
 * service error codes into ServiceExceptionTriggered events and retries once after re-initializing
 * the agent or renewing the license. Per-ear firmware availability is reported through
 * RFUStatusDetailedManagerTrigger. The cached device must be set before initialization or any call
 * that reads its instruments. CheckUpdate must run before release notes or firmware are
 * downloaded, and DownloadLatestConsent must run before consent is submitted, withdrawn or
 * updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using CyveZo.XPlatform.CloudAgentMobile;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CommonDataFormatAPI;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CommonDataFormatAPI.Models;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;
using CyveZo.XPlatform.Common;
using CloudTelriria.Helper;
using WelriLin;

namespace CloudTelriria.Helper
{
    public class CloudManager
    {
        /// <summary>
        /// Built on the first read of Instance; Lazy's default mode makes that first construction
        /// thread-safe.
        /// </summary>
        private static readonly Lazy<CloudManager> lazy =
            new Lazy<CloudManager>(() => new CloudManager());

        public static CloudManager Instance => lazy.Value;

        /// <summary>
        /// Volatile so a thread reading the flag sees writes made on another thread. It is set
        /// inside InitCloudAgentAsync and stops later calls from repeating setup unless reload is
        /// passed.
        /// </summary>
        private volatile bool cloudAgentInitialized = false;

        /// <summary>
        /// Filled once by DownloadLatestConsent. Its ConsentID is read by the submit, withdraw and
        /// update methods, so those throw NullReferenceException while it is still null.
        /// </summary>
        private ConsentModel latestConsentModel;

        private FirmwareUpdateData firmwareUpdateData;
        private FirmwareUpdateData firmwareRestoreData;

        /// <summary>
        /// Holds the list from the last CheckUpdate and stays null until then. UpdateRFUHIStatus,
        /// DownloadRelaseNotes and DownloadNewFirmware read it.
        /// </summary>
        private List<RemoteFirmwareUpdateDataModel> remoteFirmwares;

        /// <summary>
        /// Fetched during initialization when empty. HandleCloudCall replaces it with the renewed
        /// value after a SEC_06 error.
        /// </summary>
        public string LicenseString;

        /// <summary>
        /// Supplies the right and left instruments to almost every call, so it must be set before
        /// those calls are made.
        /// </summary>
        private MobileDeviceWithHearingInstruments DeviceCached = null;

        /// <summary>
        /// Starts at TIMEOUT, which AcceptPatientConsent treats as no consent submitted yet.
        /// CheckAcceptedConsent sets TIMEOUT when there are no records and STOP when any record is
        /// not accepted.
        /// </summary>
        public ConsentStatus ConsentState = ConsentStatus.TIMEOUT;

        public event Action<WelriLin.CloudException.CloudExceptionType> ServiceExceptionTriggered;
        public event Action<RFUStatusDetailed> RFUStatusDetailedManagerTrigger;

        /// <summary>
        /// InitCloudAgentAsync already raises UNKNOWN before it throws, so a failure there reaches
        /// subscribers twice: once from that method and once from this catch.
        /// </summary>
        public async Task InitCloudAsync(string url)
        {
            try
            {

                await InitCloudAgentAsync(url, false);

            }
            catch (Exception)
            {
                ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.UNKNOWN);
                throw;
            }
        }


        /// <summary>
        /// Sets the base URI and app headers, gets a license if none is held, and then initializes
        /// the agent with that license. Any failure raises UNKNOWN and is wrapped in a
        /// CloudException. The TaskCanceledException handler must stay before the general one,
        /// because the first matching catch wins.
        /// </summary>
        public async Task InitCloudAgentAsync(string url, bool reload)
        {
            try
            {
                if (!cloudAgentInitialized || reload)
                {
                    CloudAgent.SetBaseURI(Guid.NewGuid().ToString());
                    CloudAgent.SetBaseURI(url, new Dictionary<string, string>
                    {
                        { "App_Version", "1.0.0" },
                        { "App_Instance", "com.telriria.mdapp" },
                        { "App_Manufacturer", "Apple" }
                    });

                    // A reload keeps any license already held and only rebuilds the URI and the
                    // agent. A license request needs DeviceCached, because it reads the cached
                    // instruments.
                    if (string.IsNullOrEmpty(LicenseString))
                    {
                        var requestModel = new AppLicenseRequestModel()
                        {
                            HearingInstruments = this.DeviceCached.HearingInstruments
                        };

                        LicenseString = await HandleCloudCall(() => GetClientLicenseAsync(requestModel));
                    }
                    // The flag is set before the agent call below. If that call throws, a later
                    // call without reload skips the whole block.
                    cloudAgentInitialized = true;

                    // Need a license string to initialize RFU agent so can't do this in GetClientLicenseAsync
                    await HandleCloudCall(() => InitializeAgentAsync(LicenseString));
                }
            }
            catch (TaskCanceledException timeoutEx)
            {
                ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.UNKNOWN);
                throw new CloudException("Failed to initialize cloud agent: The operation timed out.", timeoutEx);
            }
            catch (Exception ex)
            {
                ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.UNKNOWN);
                throw new CloudException("Failed to initialize cloud agent", ex);
            }
        }

        public async Task<ConsentModel> GetLatestPatientConsent(string DeviceID)
        {
            // Always asks in EN-US for both cached instruments.
            return await HandleCloudCall(() => this.GetLatestConsentAsync("EN-US", this.DeviceCached.RightHA(), this.DeviceCached.LeftHA(), DeviceID));
        }

        public async Task SubmitPatientConsent(string optionalConsent = "")
        {
            // Uses an empty patient name and device ID and sends ACCEPT for the stored consent ID.
            await this.SubmitPatientConsent("", this.latestConsentModel.ConsentID, ConsentStatus.ACCEPT, this.DeviceCached.RightHA(), this.DeviceCached.LeftHA(), "", "EN-US", optionalConsent);
        }

        public async Task WithdrawnPatientConsent(string DeviceID)
        {
            // Sends STOP for the stored consent ID; UpdatePatientConsent below sends ACCEPT for
            // the same ID.
            await this.UpdatePatientConsentAsync(this.latestConsentModel.ConsentID, ConsentStatus.STOP, DeviceID, this.DeviceCached.RightHA(), this.DeviceCached.LeftHA());
        }

        public async Task UpdatePatientConsent(string deviceID)
        {
            await this.UpdatePatientConsentAsync(this.latestConsentModel.ConsentID, ConsentStatus.ACCEPT, deviceID, this.DeviceCached.RightHA(), this.DeviceCached.LeftHA());
        }

        public async Task<List<RFUReleaseNotesDataModel>> GetReleaseNotes(List<HearingInstrumentDataModel> his, string firmwareVersion)
        {
            // Asks for notes on the given version for both cached instruments.
            return await HandleCloudCall(() => CloudAgent.GetRFUReleaseNotesAsync("EN-US", firmwareVersion, DeviceCached.RightHA(), DeviceCached.LeftHA()));
        }

        private static void LogRequest(MethodCallExpression expression)
        {
        }

        private static void LogResult<T>(MethodCallExpression expression, T result)
        {
            if (expression?.Method != null)
            {
            }
        }

        public static void LogException(MethodCallExpression expression, Exception exception)
        {
            if (expression?.Method != null)
            {
                var serviceException = exception as ServiceException;
                // For a ServiceException with errors this builds text such as "(SEC_05: message),
                // (RFU_1604: message)"; otherwise it falls back to the exception's ToString.
                var errors = (exception as ServiceException)?.Errors?.Select(e => "(" + e.Key + ": " + e.Value + ")");
                var errorsStr = (errors != null && errors.Any()) ? string.Join(", ", errors) : exception.ToString();
            }
        }

        public async Task<string> GetClientLicenseAsync(AppLicenseRequestModel request)
        {
            return await HandleCloudCall(() => CloudAgent.GetClientLicenseAsync(request));
        }

        public async Task<bool> InitializeAgentAsync(string licenseString)
        {
            return await HandleCloudCall(() => CloudAgent.InitializeAgentAsync(licenseString));
        }

        public async Task<string> RenewClientLicenseAsync(string licenseString)
        {
            // The license is UTF-8 encoded and then Base64 encoded before it is sent, so "abc"
            // goes out as "YWJj".
            return await HandleCloudCall(() => CloudAgent.RenewClientLicenseAsync(Convert.ToBase64String(Encoding.UTF8.GetBytes(licenseString))));
        }

        /// <summary>
        /// Registers the cached device and writes the returned ID back onto it. That ID is the one
        /// DeviceCached keeps from then on.
        /// </summary>
        public async Task<string> RegisterMobileDeviceAsync()
        {
            var DeviceID = await HandleCloudCall(() => CloudAgent.RegisterMobileDeviceAsync(DeviceCached));
            if (DeviceCached != null)
            {
                DeviceCached.DeviceID = DeviceID;
            }
            return DeviceID;
        }

        public async Task<ConsentModel> GetLatestConsentAsync(string language, HearingInstrumentDataModel hiRight, HearingInstrumentDataModel hiLeft, string deviceId)
        {
            return await HandleCloudCall(() => CloudAgent.GetLatestConsentAsync(language, hiRight, hiLeft, deviceId));
        }

        public async Task<bool> SubmitPatientConsent(string patientName, string consentId, ConsentStatus status, HearingInstrumentDataModel hiRight, HearingInstrumentDataModel hiLeft, string deviceId, string language, string optionalConsent)
        {
            // rethrow is true, so a failed submission reaches the caller instead of coming back as
            // false.
            return await HandleCloudCall(() => CloudAgent.SubmitPatientConsent(patientName, consentId, status, hiRight, hiLeft, deviceId, language, optionalConsent), true);
        }

        /// <summary>
        /// Makes one call per instrument, in sequence, and keeps the results in instrument order.
        /// Each call is wrapped, so a failure on any instrument stops the loop.
        /// </summary>
        public async Task<List<ConsentModel>> GetPatientConsentAsync(string deviceId, List<HearingInstrumentDataModel> HearingInstruments)
        {
            List<ConsentModel> consentModel = new List<ConsentModel>();
            foreach (HearingInstrumentDataModel hearingInstrument in HearingInstruments)
            {
                consentModel.Add(await HandleCloudCall(() => CloudAgent.GetPatientConsentedInfoAsync(deviceId, hearingInstrument)));
            }
            return consentModel;
        }

        public async Task<bool> UpdatePatientConsentAsync(string consentId, ConsentStatus status, string deviceId, HearingInstrumentDataModel hiRight, HearingInstrumentDataModel hiLeft)
        {
            return await HandleCloudCall(() => CloudAgent.UpdatePatientConsent(consentId, status, deviceId, hiRight, hiLeft), true);
        }

        public async Task<bool> IsRemoteFirmwareUpdateServiceAvailableAsync()
        {
            return await HandleCloudCall(() => CloudAgent.IsRemoteFirmwareUpdateServiceAvailableAsync());
        }

        /// <summary>
        /// Runs CheckUpdate first if no list is cached. It then marks every listed update as
        /// finished when the progress is Installed, and as started otherwise. These agent calls
        /// skip HandleCloudCall, so they raise no events, and any exception makes the result false.
        /// An empty list gives true, because All holds for no elements: with entries answered true
        /// and false the result is false, and with true and true it is true.
        /// </summary>
        public async Task<bool> UpdateRFUHIStatus(string deviceID, RFUProgressStatus.RFUInstallationProgress rFUInstallationProgress)
        {
            bool succesfull = false;
            try
            {
                if (remoteFirmwares == null)
                {
                    await CheckUpdate(deviceID);
                }
                var responseUpdates = new List<bool>();
                foreach (var firmwareUpdateDataModel in remoteFirmwares)
                {
                    firmwareUpdateDataModel.Status = rFUInstallationProgress == RFUProgressStatus.RFUInstallationProgress.Installed ?
                        RFUStatus.PatientFinishedUpdate : RFUStatus.PatientStartUpdate;
                    // Points each entry at the cached instrument on the same ear. This is null if
                    // no cached instrument has that ear.
                    firmwareUpdateDataModel.HearingInstrument = DeviceCached.HearingInstruments.FirstOrDefault(x => x.EarSide == firmwareUpdateDataModel.HearingInstrument.EarSide);
                    responseUpdates.Add(await CloudAgent.UpdateRFUHIStatusAsync(firmwareUpdateDataModel));
                }
                succesfull = responseUpdates.All(p => p == true);
            }
            catch (Exception)
            {
            }
            return succesfull;
        }

        /// <summary>
        /// Sends only the instrument for the requested ear and passes null for the other; any side
        /// that is not Left counts as right. The call skips HandleCloudCall, so errors go straight
        /// to the caller.
        /// </summary>
        public async Task<RemoteFirmwareUpdateDataModel> DownloadRFU(string rfuID, EarSide earSide)
        {
            if (earSide == EarSide.Left)
            {
                return await CloudAgent.DownloadRFUAsync(rfuID: rfuID,
                                                        hiRight: null,
                                                        hiLeft: DeviceCached.LeftHA());



            }
            return await CloudAgent.DownloadRFUAsync(rfuID: rfuID,
                                                        hiRight: DeviceCached.RightHA(),
                                                        hiLeft: null);


        }

        public async Task<string> GetHearingInstrumentsChallenge()
        {
            return await HandleCloudCall(() => CloudAgent.GetHearingInstrumentsChallengeAsync());
        }

        /// <summary>
        /// Picks the instrument by side, with anything but Left meaning right. It wraps the Base64
        /// DHR bytes in a one-item content package and submits the serialized package directly.
        /// </summary>
        public async Task<bool> SubmitDhrData(string MobileDeviceID, byte[] dhrFromInstrument, WelriLin.Model.EarSide earSide)
        {
            var pkg = new RemoteContentPackage();

            HearingInstrumentDataModel model;
            if (earSide == WelriLin.Model.EarSide.Left)
            {
                model = DeviceCached.LeftHA();
            }
            else
            {
                model = DeviceCached.RightHA();
            }

            pkg.AddRemoteContentData(CreateRemoteContentPackageData(model, MobileDeviceID, RemotePackageDataTypeContent.DHR, Convert.ToBase64String(dhrFromInstrument)));

            var serializedContent = pkg.SerializeData();

            return await CloudAgent.SubmitDhrDataAsync(serializedContent);
        }

        public static RemoteContentPackageData CreateRemoteContentPackageData(HearingInstrumentDataModel hi, string mobileDeviceId, RemotePackageDataTypeContent contentType, string payload)
        {
            // Copies the identifiers of the given instrument into the package entry.
            return new RemoteContentPackageData
            {
                HearingInstrumentID = hi.HIID,
                BleAddress = hi.BTAddress,
                Description = "App Generated", //'PAT must use this string to scan for updates on PU HIs' according to FW dev.
                FittingSessionID = hi.LastFittedID,
                RemoteContentType = contentType,
                PayLoadContent = payload,
                MobileDeviceID = mobileDeviceId,
                Side = hi.EarSide
            };
        }

        public static RemoteServiceRequestPackageData CreateRemoteServiceRequestPackageData(HearingInstrumentDataModel hi, string mobileDeviceId, RemotePackageDataTypeRSR contentType, string payload)
        {
            // Same fields as the content package entry, but typed as a service request.
            return new RemoteServiceRequestPackageData
            {
                HearingInstrumentID = hi.HIID,
                BleAddress = hi.BTAddress,
                Description = "App Generated", //'PAT must use this string to scan for updates on PU HIs' according to FW dev.
                FittingSessionID = hi.LastFittedID,
                RsrType = contentType,
                MobileDeviceID = mobileDeviceId,
                Side = hi.EarSide,
                PayLoadContent = payload
            };
        }

        /// <summary>
        /// Right is checked before left, so if the right call throws, the left one is never made.
        /// Both sides must allow the update for the result to be true.
        /// </summary>
        public async Task<bool> CanPerformRemoteFirmwareUpdateOnGivenHIAsync()
        {
            var canPerformRight = await HandleCloudCall(() => CloudAgent.CanPerformRemoteFirmwareUpdateOnGivenHIAsync(DeviceCached.RightHA()));
            var canPerformLeft = await HandleCloudCall(() => CloudAgent.CanPerformRemoteFirmwareUpdateOnGivenHIAsync(DeviceCached.LeftHA()));
            return canPerformLeft && canPerformRight;
        }

        public async Task<List<RemoteFirmwareUpdateDataModel>> GetRfuStatusAsync(List<HearingInstrumentDataModel> his, string deviceId)
        {
            // Status is requested for both cached instruments and the given device ID.
            return await HandleCloudCall(() => CloudAgent.GetRFUHIStatusAsync(DeviceCached.RightHA(), DeviceCached.LeftHA(), deviceId));
        }

        /// <summary>
        /// Returns true only when every per-instrument record is ACCEPT, and leaves ConsentState
        /// unchanged in that case. An empty or null result loads the latest consent and sets
        /// TIMEOUT. The first record that is not accepted loads it and sets STOP.
        /// </summary>
        public async Task<bool> CheckAcceptedConsent(string DeviceID)
        {
            List<ConsentModel> consentModel = await HandleCloudCall(() => GetPatientConsentAsync(DeviceID, this.DeviceCached.HearingInstruments));
            if (consentModel == null || consentModel.Count == 0)
            {
                await DownloadLatestConsent(DeviceID);
                ConsentState = ConsentStatus.TIMEOUT;
                return false;
            }
            foreach (ConsentModel consent in consentModel)
            {
                if (consent.Status != ConsentStatus.ACCEPT)
                {
                    await DownloadLatestConsent(DeviceID);
                    ConsentState = ConsentStatus.STOP;
                    return false;
                }
            }
            return true;
        }

        public async Task DownloadLatestConsent(string DeviceID)
        {
            // Fetches once only; later calls keep the first model even if the server has a newer
            // one.
            if (this.latestConsentModel == null)
            {
                this.latestConsentModel = await Instance.GetLatestPatientConsent(DeviceID);
            }
        }

        /// <summary>
        /// Builds the device with fixed app and platform fields and instruments converted from the
        /// helper models, then caches it. DeviceID stays empty until RegisterMobileDeviceAsync
        /// fills it.
        /// </summary>
        public void CreateMobileDeviceWithHearingInstruments(List<WelriLin.Model.CloudHelperHIDataModel> his)
        {
            var MobileDevice = new MobileDeviceWithHearingInstruments()
            {
                PackageId = "com.telriria.mdapp",
                DeviceID = string.Empty,
                Language = "en-US",
                DeviceType = "Phone",
                AppVersion = "1.0.0",
                Manufacturer = "Apple",
                Model = "iPhone 6",
                OSVersion = "12.1.3",
                Platform = CyveZo.XPlatform.CloudCommonData.Platform.iPhoneOS,
                PNSHandle = "PNS_HANDLE_PLACEHOLDER",
                HearingInstruments = his.ToHearingInstrumentDataModels()
            };

            SetDeviceCached(MobileDevice);
        }

        public void SetDeviceCached(MobileDeviceWithHearingInstruments mobileDevice)
        {
            this.DeviceCached = mobileDevice;
        }

        /// <summary>
        /// Each cached instrument is reported AVAILABLE when any NewFirmware entry matches its ear,
        /// and UNAVAILABLE otherwise. For a list with one NewFirmware entry for Left, Left gets
        /// AVAILABLE and Right gets UNAVAILABLE.
        /// </summary>
        private void ThrowAvailableUpdateStatus(List<RemoteFirmwareUpdateDataModel> remoteFirmwares)
        {
            foreach (var hearingInstrument in DeviceCached.HearingInstruments)
            {
                var update = false;
                foreach (var remoteFirmware in remoteFirmwares)
                {
                    if (remoteFirmware.RFUType == RemotePackageDataTypeRFU.NewFirmware & hearingInstrument.EarSide == remoteFirmware.HearingInstrument.EarSide)
                    {
                        update = true;
                    }
                }
                ThrowAvailableUpdateStatus(update, hearingInstrument.EarSide, RFUStatusDetailed.LogType.AVAILABILITY_CHECK);
            }
        }

        private void ThrowNoUpdateAvailableStatus()
        {
            // Reports UNAVAILABLE for every cached instrument, one event per instrument.
            foreach (var hearingInstrument in DeviceCached.HearingInstruments)
            {
                ThrowAvailableUpdateStatus(false, hearingInstrument.EarSide, RFUStatusDetailed.LogType.AVAILABILITY_CHECK);
            }
        }

        /// <summary>
        /// Raises one detailed status event. Any side that is not Left is reported as RIGHT.
        /// </summary>
        private void ThrowAvailableUpdateStatus(bool success, EarSide side, RFUStatusDetailed.LogType type)
        {
            var model = new RFUStatusDetailed()
            {
                FirmwareAvailability = success ? RFUStatusDetailed.Availability.AVAILABLE : RFUStatusDetailed.Availability.UNAVAILABLE,
                Side = side == EarSide.Left ? RFUStatusDetailed.HASide.LEFT : RFUStatusDetailed.HASide.RIGHT,
                Type = type
            };
            RFUStatusDetailedManagerTrigger?.Invoke(model);
        }


        public string GetlatestConsentID()
        {
            return latestConsentModel?.ConsentID;
        }
        /// <summary>
        /// Compiles the expression each time and runs it. A ServiceException is matched against
        /// error keys in the order written, and only the first matching key acts: errors holding
        /// both RFU_1613 and 2 raise only NEWFIRMWARENOTAVAILABLE. Any other exception raises
        /// UNKNOWN and is always rethrown, whatever rethrow says.
        /// </summary>
        public async Task<T> HandleCloudCall<T>(Expression<Func<Task<T>>> action, bool rethrow = false)
        {
            LogRequest(action.Body as MethodCallExpression);

            var func = action.Compile();

            T result = default(T);

            try
            {
                result = await func();
                LogResult(action.Body as MethodCallExpression, result);
            }
            catch (ServiceException e)
            {
                LogException(action.Body as MethodCallExpression, e);
                if (e.Errors?.ContainsKey("SEC_05") ?? false) // Missing license string
                {
                    // InitializeAgentAsync also goes through HandleCloudCall, so its own errors
                    // are handled by this same method. If it returns false, the original exception
                    // is rethrown.
                    var initSuccessfull = await InitializeAgentAsync(LicenseString);
                    if (!initSuccessfull)
                    {
                        throw;
                    }
                    LogRequest(action.Body as MethodCallExpression);
                    // One retry only. An exception thrown here leaves the catch block and is not
                    // caught by the general handler below.
                    var result2 = await func();
                    LogResult(action.Body as MethodCallExpression, result2);

                    return result2;
                }
                else if (e.Errors?.ContainsKey("SEC_06") ?? false) // License string invalid and unable to decode with private key
                {
                    // Renewal also goes through HandleCloudCall. If it returns an empty string, no
                    // retry happens and control falls through to the result check.
                    var renewedLicenseString = await RenewClientLicenseAsync(LicenseString);
                    if (!string.IsNullOrEmpty(renewedLicenseString))
                    {
                        LicenseString = renewedLicenseString;
                        LogRequest(action.Body as MethodCallExpression);
                        var result2 = await func();
                        LogResult(action.Body as MethodCallExpression, result2);
                        return result2;
                    }
                }
                else if (e.Errors?.ContainsKey("RFU_1613") ?? false) // New Firmware Not Available
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_NEWFIRMWARENOTAVAILABLE);
                }
                else if (e.Errors?.ContainsKey("SEC_07") ?? false) // Too many attempts to get a new license 
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_RENEWLICENSEATTEMPTERROR);
                }
                //    RFU RESPONSE error codes
                else if (e.Errors?.ContainsKey("RFU_1604") ?? false) // You have already run the same firmware
                {
                    // Both firmware codes report every cached instrument as having no update and
                    // raise the same event type.
                    ThrowNoUpdateAvailableStatus();

                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_VERSIONEQUALS);
                }
                else if (e.Errors?.ContainsKey("RFU_1603") ?? false) // The system has prepared newer firmware
                {
                    ThrowNoUpdateAvailableStatus();
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_VERSIONEQUALS);
                }
                //    RFU RESPONSE error codes
                else if (e.Errors?.ContainsKey("3") ?? false) // Firmware verification error
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_LICENSEEXPIRED);
                }
                //    RFU PROGRESS RESPONSE CODES
                else if (e.Errors?.ContainsKey("2") ?? false) // User denied the firmware upgrade operation
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_PATIENTDENIEDFIRMWARE);
                }
                else if (e.Errors?.ContainsKey("1") ?? false) // Hearing instruments preconditions not fullfilled, such as in ear
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_HIPRECONDITIONS);
                }
                else if (e.Errors?.ContainsKey("4") ?? false) // FW Update PAT has timed out, see FW lifecycle for details
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDHELPER_FWUPDATETIMEOUT);
                }
                else if (e.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable) // Service unavailable; possible because of disconnected server due to planned maintenance of cloud servers
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.CLOUDOPERATIONSDOWN);
                }
                else
                {
                    ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.UNKNOWN);
                }
                // result still holds default(T) here, because the exception came from the first
                // await. For reference types it is null, so the exception is rethrown after the
                // event. For value types it is never null, so a bool call returns false and the
                // exception does not reach the caller, unless rethrow is set (the consent calls).
                if(result == null || rethrow){

                    throw;
                }

            }
            catch (Exception e)
            {
                // Raises UNKNOWN for a failure that is not a ServiceException, including a failure
                // in the compiled call itself.
                ServiceExceptionTriggered?.Invoke(WelriLin.CloudException.CloudExceptionType.UNKNOWN);
                throw;
            }

            // Reached only after success or a swallowed value-type failure, in which case the
            // default value is returned.
            return result;
        }


        /// <summary>
        /// TIMEOUT, either initially or after CheckAcceptedConsent found no records, submits a new
        /// consent. Any other state updates the stored consent to ACCEPT. Both paths need the
        /// latest consent model to be loaded.
        /// </summary>
        public async Task AcceptPatientConsent(string DeviceID, string optionalConsent = "")
        {
            if (ConsentState == ConsentStatus.TIMEOUT)//first time
            {
                await Instance.SubmitPatientConsent(optionalConsent);
            }
            else 
            {
                await Instance.UpdatePatientConsent(DeviceID);
            }                  
        }

        public async Task CheckUpdate(string DeviceID)
        {
            // If the status call fails, the list type is a reference, so HandleCloudCall rethrows;
            // the stored list and the status events are then left unchanged.
            this.remoteFirmwares = await Instance.GetRfuStatusAsync(this.DeviceCached.HearingInstruments, DeviceID);
            ThrowAvailableUpdateStatus(remoteFirmwares);
        }

        /// <summary>
        /// Requests notes once per distinct firmware version among the cached instruments. Both
        /// branches ask about the version of the first stored remote entry, and that version is
        /// null if the list is empty. The marketing texts go into a set, so duplicates are dropped,
        /// and they are joined with commas: two instruments on different versions that get the same
        /// notes produce a single text.
        /// </summary>
        public async Task<string> DownloadRelaseNotes(string DeviceID)
        {
            var firmwareVersions = new List<string>();
            var releaseNote = new HashSet<string>();
            foreach (var hiTemp in this.DeviceCached.HearingInstruments)
            {
                if (!firmwareVersions.Contains(hiTemp.FirmwareVersion))
                {
                    firmwareVersions.Add(hiTemp.FirmwareVersion);

                    List<RFUReleaseNotesDataModel> result;
                    if (hiTemp.EarSide == EarSide.Left)
                    {
                        result = await Instance.GetReleaseNotes(this.DeviceCached.HearingInstruments, this.remoteFirmwares.FirstOrDefault()?.FirmwareVersion);
                    }
                    else
                    {
                        result = await Instance.GetReleaseNotes(this.DeviceCached.HearingInstruments, this.remoteFirmwares.FirstOrDefault()?.FirmwareVersion);
                    }
                    foreach (var notes in result)
                    {
                        releaseNote.Add(notes.MarketingInfo);
                    }
                }
            }
            return string.Join(",", releaseNote);
        }

        /// <summary>
        /// Downloads each NewFirmware entry for its ear and fills the left and right slots from the
        /// package contents. A failed download reports DOWNLOAD_CHECK as unavailable for that ear
        /// and returns null, dropping whatever was gathered. A successful download reports it as
        /// available.
        /// </summary>
        public async Task<RemoteFirmwarePackages> DownloadNewFirmware()
        {
            RemoteFirmwarePackages packages = new RemoteFirmwarePackages();

            foreach (var remoteFirmware in remoteFirmwares)
            {
                if (remoteFirmware.RFUType == RemotePackageDataTypeRFU.NewFirmware)
                {
                    string rfuId = remoteFirmware.RFUID;

                    EarSide earSide = remoteFirmware.HearingInstrument.EarSide;

                    RemoteFirmwareUpdateDataModel rfuDataModel;
                    try
                    {
                        //Download available Remote Firmware update package for the hearing instrument
                        rfuDataModel = await Instance.DownloadRFU(rfuId,
                                                 earSide);
                    }
                    catch (Exception e)
                    {
                        ThrowAvailableUpdateStatus(false, earSide, RFUStatusDetailed.LogType.DOWNLOAD_CHECK);
                        return null;
                    }
                    ThrowAvailableUpdateStatus(true, earSide, RFUStatusDetailed.LogType.DOWNLOAD_CHECK);

                    var rfuPackage = new RemoteFirmwareUpdatePackage();
                    rfuPackage.DeSerializeData(rfuDataModel.PackageData);

                    foreach (var rfuPackageData in rfuPackage.PackageContents)
                    {
                        // Each payload is deserialized and validated before use; invalid payloads
                        // are skipped.
                        var fuPackageData = Serializer.Deserialize<FirmwareUpdatePackageData>(rfuPackageData.PayLoadContent);

                        if (fuPackageData.IsRFUPackageDataValid())
                        {
                            // The content type decides whether the payload becomes the new or the
                            // old firmware for that ear. A later item of the same type overwrites
                            // an earlier one.
                            if (rfuPackageData.RfuType == RemotePackageDataTypeRFU.NewFirmware)
                            {
                                if (earSide == EarSide.Left)
                                {
                                    packages.Left.NewFirmware = new Package()
                                    {
                                        PackageData = rfuPackageData.PayLoadContent,
                                        Version = remoteFirmware.FirmwareVersion
                                    };
                                }
                                else
                                {
                                    packages.Right.NewFirmware = new Package()
                                    {
                                        PackageData = rfuPackageData.PayLoadContent,
                                        Version = remoteFirmware.FirmwareVersion
                                    };
                                }


                            }
                            else if (rfuPackageData.RfuType == RemotePackageDataTypeRFU.OldFirmware)
                            {

                                if (earSide == EarSide.Left)
                                {
                                    // The version recorded here is the remote entry's firmware
                                    // version, the same value the new-firmware slot uses.
                                    packages.Left.OldFirmware = new Package()
                                    {
                                        PackageData = rfuPackageData.PayLoadContent,
                                        Version = remoteFirmware.FirmwareVersion
                                    };
                                }
                                else
                                {
                                    packages.Right.OldFirmware = new Package
                                    {
                                        PackageData = rfuPackageData.PayLoadContent,
                                        Version = remoteFirmware.FirmwareVersion
                                    };
                                }


                            }
                        }
                    }


                }
            }
            return packages;

        }
    }
}

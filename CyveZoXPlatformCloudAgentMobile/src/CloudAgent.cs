using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    /// <summary>
    /// Static facade over CloudAgentMobile. Every call creates a new agent, points it at the stored
    /// base address and headers, awaits one request and disposes the agent when the call finishes,
    /// so no connection state carries over between calls. Because the base address and headers live
    /// in static fields, SetBaseURI affects every later call from any thread, including calls that
    /// have already started but have not yet reached SetBaseAddress.
    /// </summary>
    public static class CloudAgent
    {
        #region HttpRequester
        /// <summary>
        /// Holds the caller's handler. HttpHelperMethods never calls this field directly; it calls
        /// CloudAgent_OnErrorOccurred, which then invokes this field.
        /// </summary>
        private static Action<ServiceException> _OnErrorCallback;
        /// <summary>
        /// Optional headers sent with every request. They are only used when non-null and
        /// non-empty. Otherwise the agent is configured with the plain base address overload.
        /// </summary>
        private static IDictionary<string, string> _headers;
        /// <summary>
        /// Setting this property also installs CloudAgent_OnErrorOccurred as
        /// HttpHelperMethods.ErrorHandler. Until the property has been assigned at least once, this
        /// class never routes errors from HttpHelperMethods anywhere.
        /// </summary>
        public static Action<ServiceException> OnErrorCallback
        {
            get
            {
                return _OnErrorCallback;
            }
            set
            {
                _OnErrorCallback = value;
                // This line runs on every assignment, including an assignment of null. A null
                // value leaves the handler installed, and the wrapper then does nothing because it
                // checks for null before invoking.
                HttpHelperMethods.ErrorHandler = CloudAgent_OnErrorOccurred;
            }
        }
        /// <summary>
        /// Null until SetBaseURI is called. SetBaseAddress treats null, empty and whitespace-only
        /// values the same and throws before any request is sent.
        /// </summary>
        private static string _BaseURI = null;
        /// <summary>
        /// This overload only replaces the address. Headers stored by an earlier call to the
        /// two-argument overload remain in place and are still sent.
        /// </summary>
        public static void SetBaseURI(string baseAddress)
        {               
            _BaseURI = baseAddress;
        }

        /// <summary>
        /// Replaces both the address and the headers. Passing null or an empty dictionary here
        /// clears header use for later calls.
        /// </summary>
        public static void SetBaseURI(string baseAddress, IDictionary<string, string> headers)
        {
            _BaseURI = baseAddress;
            _headers = headers;
        }

        /// <summary>
        /// Must run before every agent call. It fails fast with a ServiceException whose status is
        /// BadRequest when no base address is set, so callers see a ServiceException rather than an
        /// HTTP failure. A null agent is skipped without an error once the address check has
        /// passed.
        /// </summary>
        private static void SetBaseAddress(CloudAgentMobile agent)
        {
            if (string.IsNullOrWhiteSpace(_BaseURI))
            {
                throw new ServiceException(System.Net.HttpStatusCode.BadRequest, "SetBaseURI method should be called by passing Cloud Service URL before performing any operations");
            }
            if (agent != null)
            {
                // Any() returns true for a dictionary with at least one entry. A dictionary that
                // is present but empty falls through to the single-argument overload.
                if (_headers != null && _headers.Any())
                {
                    agent.SetBaseURI(_BaseURI, _headers);
                }
                else
                {
                    agent.SetBaseURI(_BaseURI);
                }
            }
        }

        /// <summary>
        /// Bridges HttpHelperMethods errors to the caller's callback. The callback runs on a
        /// thread-pool task, so this call does not block and neither waits for the handler nor sees
        /// its exceptions.
        /// </summary>
        private static void CloudAgent_OnErrorOccurred(ServiceException exception)
        {
            try
            {
                // The property is read twice, here and again inside the lambda. If the callback is
                // set to null between the check and the task running, Invoke throws inside the
                // task, where this try/catch cannot catch it.
                if (OnErrorCallback != null)
                {
                    // The try/catch here only covers scheduling the task. Exceptions thrown by the
                    // handler itself end up on the unobserved task.
                    Task.Run(() => { OnErrorCallback.Invoke(exception); });
                }
            }
            catch
            {
                // suppress any errors
            }
        }
        #endregion

        #region Authenticate Endpoints

        /// <summary>
        /// Will Initialize Headers for HTTP Agent
        /// </summary>
        /// <param name="licenseXml"></param>
        /// <returns></returns>
        public static async Task<bool> InitializeAgentAsync(string licenseXml)
        {
            bool isInitialized;
            // The using block disposes the agent even when SetBaseAddress or the awaited call
            // throws. The exception still reaches the caller, because nothing here catches it.
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                // The address check runs inside the using block, so an agent is created and then
                // disposed even when no base URI is set.
                SetBaseAddress(agent);
                isInitialized = await agent.InitializeAgentAsync(licenseXml);
            }
            return isInitialized;
        }
        #endregion

        #region Common Endpoints

        /// <summary>
        /// Will Register Mobile Device with Cloud Service if it's not registred already.
        /// It will return response as a string which will contains unique Mobile Device ID which can be stored in persistent device storage
        /// and passed during future requests.
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public static async Task<string> RegisterMobileDeviceAsync(MobileDeviceWithHearingInstruments deviceInfo)
        {
            // This null default is only returned if the agent's call completes without assigning a
            // value. Any exception propagates instead of producing null.
            string deviceID = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                deviceID = await agent.RegisterMobileDeviceAsync(deviceInfo);
            }
            return deviceID;
        }

        /// <summary>
        /// Will Register Mobile Device along with HI Information with Cloud Service
        /// </summary>
        /// <param name="deviceInfoWithHI"></param>
        /// <returns></returns>
        public static async Task<bool> RegisterMobileDeviceWithHIAsync(MobileDeviceWithHearingInstruments deviceInfoWithHI)
        {
            bool isRegistered = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isRegistered = await agent.RegisterMobileDeviceWithHIAsync(deviceInfoWithHI);
            }
            return isRegistered;
        }

        /// <summary>
        /// Will Update PNS handle for given device
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public static async Task<bool> UpdatePNSHandleAsync(MobileDevice deviceInfo)
        {
            bool isUpdated = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUpdated = await agent.UpdatePNSHandleAsync(deviceInfo);
            }
            return isUpdated;
        }

        /// <summary>
        /// Will Update Mobile Device Information to Cloud Service
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateMobileDeviceInfoAsync(MobileDevice deviceInfo)
        {
            bool isUpdated = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUpdated = await agent.UpdateMobileDeviceInfoAsync(deviceInfo);
            }
            return isUpdated;
        }

        /// <summary>
        /// Will update the language configuration given by End User.
        /// This will be used to determine in which language Service Request has to be sent.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateLanguageAsync(string deviceID, string language)
        {
            bool isUpdated = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUpdated = await agent.UpdateLanguageAsync(deviceID, language);
            }
            return isUpdated;
        }
        #endregion

        #region RSR capabilities Endpoints

        /// <summary>
        /// Will create remote service requests on Cloud (Partner Messages Database)
        /// which will be processed by Dispenser's software.
        /// </summary>
        /// <param name="packageData"></param>
        /// <returns></returns>
        public static async Task<string> SubmitRemoteServiceRequestAsync(string packageData)
        {
            // Despite its name, this holds whatever string the agent returns for the submission.
            // This method passes it through unchanged.
            string errorResponse = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                errorResponse = await agent.SubmitRemoteServiceRequestAsync(packageData);
            }
            return errorResponse;
        }

        /// <summary>
        /// Will Get remote service requests of user.
        /// </summary>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelLeft"></param>
        /// <returns></returns>
        public static async Task<List<RemoteServiceRequestDataModel>> GetRemoteServiceRequestsAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            // This and the other lists are returned exactly as the agent gives them. This wrapper
            // neither converts a null list to an empty one nor copies the result.
            List<RemoteServiceRequestDataModel> rsrData = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                rsrData = await agent.GetRemoteServiceRequestsAsync(hiModelright, hiModelLeft);
            }
            return rsrData;
        }

        /// <summary>
        /// Will Get current status of RSR created by End User.
        /// </summary>
        /// <param name="remoteServiceRequestId"></param>
        /// <param name="hiID"></param>
        /// <param name="bleAddress"></param>
        /// <param name="includeRSRPackage"></param>
        /// <param name="payloadType"></param>
        /// <returns></returns>
        public static async Task<RemoteServiceRequestMobileStatusModel> GetRemoteServiceRequestCurrentStatusAsync(string remoteServiceRequestId, string hiID, string bleAddress, bool includeRSRPackage = false, RemotePackageDataTypeRSR? payloadType = null)
        {
            // includeRSRPackage and payloadType keep their defaults of false and null unless the
            // caller supplies them. Both are forwarded unchanged.
            RemoteServiceRequestMobileStatusModel rsrCurrentStatus = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                rsrCurrentStatus = await agent.GetRemoteServiceRequestCurrentStatusAsync(remoteServiceRequestId, hiID, bleAddress, includeRSRPackage, payloadType);
            }
            return rsrCurrentStatus;
        }
        #endregion

        #region Submit Data Endpoints

        /// <summary>
        /// Will Submit ADL data captured from hearing instrument to the cloud.
        /// </summary>
        /// <param name="adlPackageData"></param>
        /// <returns></returns>
        public static async Task<bool> SubmitAdlDataAsync(string adlPackageData)
        {
            bool isUploaded = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUploaded = await agent.SubmitAdlDataAsync(adlPackageData);
            }
            return isUploaded;
        }

        /// <summary>
        /// Will Submit DHR data captured from hearing instrument to the cloud.(Sharing Hearing Aid Log with Dispenser)
        /// </summary>
        /// <param name="dhrContentData"></param>
        /// <returns></returns>
        public static async Task<bool> SubmitDhrDataAsync(string dhrContentData)
        {
            bool isUploaded = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUploaded = await agent.SubmitDhrDataAsync(dhrContentData);
            }
            return isUploaded;
        }

        /// <summary>
        /// Will Submit MyUsage data captured from hearing instrument to the cloud.
        /// </summary>
        /// <param name="myUsageDataPackage"></param>
        /// <returns></returns>
        public static async Task<bool> SubmitMyUsageAsync(string myUsageDataPackage)
        {
            bool isUploaded = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUploaded = await agent.SubmitMyUsageAsync(myUsageDataPackage);
            }
            return isUploaded;
        }
        #endregion

        #region MyUsage endpoints
        /// <summary>
        /// Will Get MyUsage list for all the myUsage stored in cloud
        /// </summary>
        /// <param name="hiModelRight"></param>
        /// <param name="hiModelLeft"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public static async Task<MyUsageCollection> GetMyUsageAsync(HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft,
            DateTimeOffset from, DateTimeOffset to, string deviceID)
        {
            // The from and to values are forwarded without checking their order or range.
            MyUsageCollection currentCollection = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                currentCollection = await agent.GetMyUsageAsync(hiModelRight, hiModelLeft, from, to, deviceID);
            }
            return currentCollection;
        }

        /// <summary>
        /// Will Get MyUsage details for particular myUsage data
        /// </summary>
        /// <param name="myUsageID"></param>
        /// <param name="hiModel"></param>
        /// <returns></returns>
        public static async Task<string> GetMyUsageDetailsAsync(string myUsageID, HearingInstrumentDataModel hiModel)
        {
            string myUsageDetails = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                myUsageDetails = await agent.GetMyUsageDetailsAsync(myUsageID, hiModel);
            }
            return myUsageDetails;
        }
        #endregion

        #region RO Capability Endpoints
        /// <summary>
        /// Will determine whether 'Remote Optimization' Service is currently available or not.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsRemoteOptimizationServiceAvailableAsync()
        {
            bool isAvailable = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isAvailable = await agent.IsRemoteOptimizationServiceAvailableAsync();
            }
            return isAvailable;
        }

        /// <summary>
        /// Will determine whether 'Remote Optimization' Service can be performed on given Hearing Instrument or not.
        /// This could be because
        /// 1.Hearing Instrument is not configured for performing Remote Optimization Service or
        /// 2.Hello Sync Noah's Module is not properly updated or conected.
        /// </summary>
        /// <param name="hiData"></param>
        /// <returns></returns>
        public static async Task<bool> CanPerformRemoteOptimizationServiceOnGivenHIAsync(HearingInstrumentDataModel hiData)
        {
            bool isServiceAllowed = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isServiceAllowed = await agent.CanPerformRemoteOptimizationServiceOnGivenHIAsync(hiData);
            }
            return isServiceAllowed;
        }

        /// <summary>
        /// Will update RFT Status
        /// This method will be used for updating RFT status while canceling the RFT.
        /// </summary>
        /// <param name="rftID"></param>
        /// <param name="status"></param>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelleft"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateRemoteFineTuningStatusAsync(string rftID, RFTStatus status, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            bool response = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                response = await agent.UpdateRemoteFineTuningStatusAsync(rftID, status, hiModelright, hiModelleft);
            }
            return response;
        }

        /// <summary>
        /// Will update RFT details in device database.
        /// This will be currently used for updating RFT message in device database.
        /// </summary>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelleft"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateCurrentRFTDetailsAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            bool response = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                response = await agent.UpdateCurrentRFTDetailsAsync(hiModelright, hiModelleft);
            }
            return response;
        }

        /// <summary>
        /// Will return dispenser message send while sending RFT package.
        /// </summary>
        /// <param name="rftID"></param> 
        /// <param name="hiModel"></param>      
        /// <returns></returns>
        public static async Task<string> GetRemoteFineTuningDispenserMessageAsync(string rftID, HearingInstrumentDataModel hiModel)
        {
            string response = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                response = await agent.GetRemoteFineTuningDispenserMessageAsync(rftID, hiModel);
            }
            return response;
        }

        /// <summary>
        /// Will return RFT package to be uploaded on hearing instruments
        /// </summary>
        /// <param name="rftID"></param>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelleft"></param>
        /// <returns></returns>
        public static async Task<string> GetRemoteFineTuningPackageAsync(string rftID, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            string response = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                response = await agent.GetRemoteFineTuningPackageAsync(rftID, hiModelright, hiModelleft);
            }
            return response;
        }

        /// <summary>
        /// Will get RFT Data to validate existing RFT's on Hearing Instruments
        /// </summary>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelLeft"></param>
        /// <returns></returns>
        public static async Task<List<RemoteFineTuningDataModel>> GetLatestRemoteFineTuningDataAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            List<RemoteFineTuningDataModel> rftData = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                rftData = await agent.GetLatestRemoteFineTuningDataAsync(hiModelright, hiModelLeft);
            }
            return rftData;
        }
        #endregion

        #region HI Informtion Endpoints
        /// <summary>
        /// Will return challenge to be send to Hearing Instruments
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetHearingInstrumentsChallengeAsync()
        {
            string challenge = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                challenge = await agent.GetHearingInstrumentsChallengeAsync();
            }
            return challenge;
        }

        /// <summary>
        /// Will validate response received from Hearing Instrument against previously sent challenge
        /// </summary>
        /// <param name="challengeResponse"></param>
        /// <returns></returns>
        public static async Task<bool> ValidateHIChallengeAsync(HiChallengeModel challengeResponse)
        {
            bool isValid = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isValid = await agent.ValidateHIChallengeAsync(challengeResponse);
            }
            return isValid;
        }
        #endregion

        #region Patient Consent endpoints
        /// <summary>
        /// Will get latest consent to be shown to End User
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public static async Task<ConsentModel> GetLatestConsentAsync(string language, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, string deviceID)
        {
            ConsentModel latestConsent = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                latestConsent = await agent.GetLatestConsentAsync(language, hiModelRight, hiModelLeft, deviceID);
            }
            return latestConsent;
        }

        /// <summary>
        /// Will Get Patient Consent Information besides language of consent
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="hiModel"></param>
        /// <returns></returns>        
        public static async Task<ConsentModel> GetPatientConsentedInfoAsync(string deviceID, HearingInstrumentDataModel hiModel)
        {
            ConsentModel patientConsentedInfo = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                patientConsentedInfo = await agent.GetPatientConsentedInfoAsync(deviceID, hiModel);
            }
            return patientConsentedInfo;
        }

        /// <summary>
        /// Will get patient consent status.
        /// This can be used while re-validating consent for particular hearing instrument.
        /// </summary>
        /// <param name="deviceID"></param>
        /// <param name="hiModel"></param>
        /// <returns></returns>
        public static async Task<ConsentModel> GetPatientConsentStatusAsync(string deviceID, HearingInstrumentDataModel hiModel)
        {
            ConsentModel patientConsentInfo = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                patientConsentInfo = await agent.GetPatientConsentStatusAsync(deviceID, hiModel);
            }
            return patientConsentInfo;
        }

        /// <summary>
        /// Will submit Patient Consent data
        /// </summary>
        /// <param name="patientName"></param>
        /// <param name="consentID"></param>
        /// <param name="status"></param>
        /// <param name="hiModelRight"></param>
        /// <param name="hiModelLeft"></param>
        /// <param name="deviceID"></param>
        /// <param name="language"></param>
        /// <param name="optionalConsent"></param>
        /// <returns></returns>
        public static async Task<bool> SubmitPatientConsent(string patientName, string consentID, ConsentStatus status, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, string deviceID, string language, string optionalConsent)
        {
            bool isUpdated = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUpdated = await agent.SubmitPatientConsent(patientName, consentID, status, hiModelRight, hiModelLeft, deviceID, language, optionalConsent);
            }
            return isUpdated;
        }

        /// <summary>
        /// Will update Patient Consent
        /// This can be used if already user has gone thru the consent flow.
        /// Possibly while re-validating consent for particular hearing instrument.
        /// </summary>
        /// <param name="consentID"></param>
        /// <param name="status"></param>
        /// <param name="deviceID"></param>
        /// <param name="hiModelRight"></param>
        /// <param name="hiModelLeft"></param>
        /// <returns></returns>
        public static async Task<bool> UpdatePatientConsent(string consentID, ConsentStatus status, string deviceID, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            bool consentStatus = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                consentStatus = await agent.UpdatePatientConsent(consentID, status, deviceID, hiModelRight, hiModelLeft);
            }
            return consentStatus;
        }

        /// <summary>
        /// Will Update Optional Consents given by Patient.
        /// Currntly this will be only upat for PAP consent which is under optional.
        /// The values which are going to be set will be available under OptionalConsentType Class
        /// </summary>
        /// <param name="consentID"></param>
        /// <param name="optionalConsents"></param>
        /// <param name="deviceID"></param>
        /// <param name="hiModelRight"></param>
        /// <param name="hiModelLeft"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateOptionalConsentsAsync(string consentID, string optionalConsents, string deviceID, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            // The public name ends in Async, but the agent method it calls is
            // UpdateOptionalConsents. The argument order is kept the same.
            bool consentStatus = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                consentStatus = await agent.UpdateOptionalConsents(consentID, optionalConsents, deviceID, hiModelRight, hiModelLeft);
            }
            return consentStatus;
        }
        #endregion

        #region Cochlear Pairing

        /// <summary>
        /// NOTE: The Cochlear pairing information is passed from cloud agent via Platforms to CoreBluetooth for over the air LE pairing.
        /// The method that is used in Core Bluetooth class is <see cref="CBPeripheral"/> "Connect".
        /// API Information can be referred in the link given below.
        /// https://developer.apple.com/library/content/documentation/NetworkingInternetWeb/Conceptual/CoreBluetooth_concepts/AboutCoreBluetooth/Introduction.html
        /// 
        /// The pairing information between hearing aid and phone is maintained in Cloud dB.
        /// This Asynchronous method will update the Pairing Information in the Cloud dB only.
        /// Pairing must be updated under the following conditions
        /// 1. First Successful Pairing. (Each Hearing aid has a 'hiid'. A single key record exists in cloud database for each 'hiid').
        /// 2. After successful RiC, the Consignment module needs to send this information.
        /// 3. After successful RiW, the Consignment module reads the TF4 from the Dispenser side GET call. This will be passed via Cloud.
        /// 
        /// Since pairing information uses only Consignment module's key information in the cloud dB only, It is not dependent on a "User".
        /// So even if the currrent user is anonymous, it would still be updating only the Pairing key information of the device.
        /// </summary>
        /// <param name="pairingInformation"></param>
        /// <returns></returns> 
        public static async Task<bool> UpdateCochlearPairingInformation(CochlearPairingInfoModel pairingInformation)
        {
            bool pairingResult = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                pairingResult = await agent.UpdateCochlearPairingInformation(pairingInformation);
            }
            return pairingResult;
        }
        #endregion

        #region Remote Firmware Update API

        /// <summary>
        /// Will Get RFU Release Notes for active releases.
        /// Active releases can be identified using Config values which are stored in Mobile Devices.
        /// Based on the selected language code, latest release notes will be updated.
        /// </summary>
        /// <param name="languageCode"></param>
        /// <returns></returns>
        public static async Task<List<RFUReleaseNotesDataModel>> GetRFUReleaseNotesAsync(string languageCode, string firmwareVersion, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            List<RFUReleaseNotesDataModel> releaseNotes = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                releaseNotes = await agent.GetRFUReleaseNotesAsync(languageCode, firmwareVersion, hiModelright, hiModelleft);
            }
            return releaseNotes;
        }

        /// <summary>
        /// Will Update RFU Status for given Hearing Instrument
        /// </summary>
        /// <param name="rfuDataModel"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateRFUHIStatusAsync(RemoteFirmwareUpdateDataModel rfuDataModel)
        {
            bool isUpdated = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isUpdated = await agent.UpdateRFUHIStatusAsync(rfuDataModel);
            }
            return isUpdated;
        }

        /// <summary>
        /// Will return binary for particular Firmware update to be uploaded on Hearing Instrument (HI)
        /// </summary>
        /// <param name="rfuID"></param>
        /// <param name="hiRight"></param>
        /// <param name="hiLeft"></param>
        /// <returns></returns>
        public static async Task<RemoteFirmwareUpdateDataModel> DownloadRFUAsync(string rfuID, HearingInstrumentDataModel hiRight, HearingInstrumentDataModel hiLeft)
        {
            RemoteFirmwareUpdateDataModel binaryFileResponse = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                binaryFileResponse = await agent.DownloadRFUAsync(rfuID, hiRight, hiLeft);
            }
            return binaryFileResponse;
        }

        /// <summary>
        /// Will return list of Firmware updates which are applicable for given combination of hearing Instruments
        /// </summary>
        /// <param name="rightHI"></param>
        /// <param name="leftHI"></param>
        /// <param name="DeviceID">This parameter is added to determine field trial devices</param>
        /// <returns></returns>
        public static async Task<List<RemoteFirmwareUpdateDataModel>> GetRFUHIStatusAsync(HearingInstrumentDataModel rightHI, HearingInstrumentDataModel leftHI, string DeviceID = null)
        {
            // The empty list assigned here is always replaced by the agent's result, so a null
            // from the agent reaches the caller as null.
            List<RemoteFirmwareUpdateDataModel> rfuHIModelResponse = new List<RemoteFirmwareUpdateDataModel>();
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                // DeviceID defaults to null and is forwarded as given.
                rfuHIModelResponse = await agent.GetRFUHIStatusAsync(rightHI, leftHI, DeviceID);
            }
            return rfuHIModelResponse;
        }

        /// <summary>
        /// Will determine whether 'Remote Firmware Updates' Service is currently available or not.
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> IsRemoteFirmwareUpdateServiceAvailableAsync()
        {
            bool isAvailable = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isAvailable = await agent.IsRemoteFirmwareUpdateServiceAvailableAsync();
            }
            return isAvailable;
        }

        /// <summary>
        /// Will determine whether 'Remote Firmware Updates' Service can be performed on given Hearing Instrument or not.
        /// This could be because
        /// 1.Hearing Instrument is not configured for performing Remote Firmware Updates Service or
        /// 2.Hello Sync Noah's Module is not properly updated or conected.
        /// </summary>
        /// <param name="hiData"></param>
        /// <returns></returns>
        public static async Task<bool> CanPerformRemoteFirmwareUpdateOnGivenHIAsync(HearingInstrumentDataModel hiData)
        {
            bool isServiceAllowed = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isServiceAllowed = await agent.CanPerformRemoteFirmwareUpdateOnGivenHIAsync(hiData);
            }
            return isServiceAllowed;
        }


        #endregion

        #region Dispenser Details

        /// <summary>
        /// Will get Dispenser details such as Contact Number, EMail, CountryCode etc.
        /// Based on the given Dealer (header) and given HI's client license service.
        /// </summary>
        /// <param name="hiModel"></param>
        /// <returns></returns>
        public static async Task<DispenserModel> GetDispenserContactDetailsAsync(HearingInstrumentDataModel hiModel)
        {
            DispenserModel dispenserModel = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                // The agent method called here is GetDispenserContactDetails, without the Async
                // suffix.
                dispenserModel = await agent.GetDispenserContactDetails(hiModel);
            }
            return dispenserModel;
        }

        /// <summary>
        /// Will Get Fitting ratings information from cloud
        /// </summary>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelLeft"></param>
        /// <returns></returns>
        public static async Task<RemoteFineTuningRatingsModel> GetFittingRatingAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            RemoteFineTuningRatingsModel ratingData = null;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                ratingData = await agent.GetFittingRatingAsync(hiModelright, hiModelLeft);
            }
            return ratingData;
        }

        /// <summary>
        /// Will update/create Fitting rating information from respective hearing instrument.
        /// </summary>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelLeft"></param>
        /// <param name="updateData"></param>
        /// <returns></returns>
        public static async Task<bool> UpdateFittingRatingAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft, RemoteFineTuningRatingsModel updateData)
        {
            bool result = false;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                result = await agent.UpdateFittingRatingAsync(hiModelright, hiModelLeft, updateData);
            }
            return result;
        }
        #endregion

        #region Telekey API

        /// <summary>
        /// Will return Client License for TELEKEY App
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static async Task<string> GetClientLicenseAsync(AppLicenseRequestModel request)
        {
            // Left unassigned at declaration. It is definitely assigned by the await inside the
            // using block, because an exception thrown there leaves the method before the return.
            string license;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                license = await agent.GetClientLicenseAsync(request);
            }
            return license;
        }

        /// <summary>
        /// Will Renew license for given Expired Client License for TELEKEY App
        /// </summary>
        /// <param name="expiredLicense"></param>
        /// <returns></returns>
        public static async Task<string> RenewClientLicenseAsync(string expiredLicense)
        {
            // Same as above: if renewal fails, the exception propagates and no old or partial
            // license is returned.
            string newLicense;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                newLicense = await agent.RenewClientLicenseAsync(expiredLicense);
            }
            return newLicense;
        }

        /// <summary>
        /// Will return whether Telekey is enabled for given CustomerID or not.
        /// </summary>
        /// <param name="hiModel"></param>
        /// <returns></returns>
        public static async Task<bool> IsTelekeyEnabledAsync(HearingInstrumentDataModel hiModel)
        {
            // Definitely assigned inside the using block. There is no fallback value, so a failure
            // surfaces as an exception rather than as false.
            bool isEnabled;
            using (CloudAgentMobile agent = new CloudAgentMobile())
            {
                SetBaseAddress(agent);
                isEnabled = await agent.IsTelekeyEnabledAsync(hiModel);
            }
            return isEnabled;
        }
        #endregion
    }
}

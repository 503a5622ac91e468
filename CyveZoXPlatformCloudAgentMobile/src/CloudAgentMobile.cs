using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Globalization;
using CyveZo.XPlatform.Helpers;
using System.Runtime.Serialization.Json;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    /// <summary>
    /// This is the class used for communicating with the cloud agent
    /// </summary>
    partial class CloudAgentMobile : IDisposable
    {
        #region public
        // <summary>
        /// The date/time format that the server expects
        /// </summary>
        private const string _DateFormat = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// Once we receive a token we will store it here (since the service is basically stateless).
        /// </summary>
        private static Token _Token = null;

        // Static constructor will run once (at app startup) when the cloud agent is first used.
        static CloudAgentMobile()
        {
            // The callback is installed once per app domain, the first time this type is used, so
            // every instance shares one token-renewal path through the helper.
            CyveZo.XPlatform.Helpers.HttpHelperMethods.ValidateToken =
                    async () =>
                    {
                        return await HttpHelperMethods_ValidateToken();
                    };
        }

        /// <summary>
        /// The constructor sets up a channel to communicate with the cloud service
        /// </summary>
        public CloudAgentMobile()
        {
            // Each new agent starts with the helper's last service response cleared. The base URI
            // and token remain shared static state.
            HttpHelperMethods.ClearLastServiceResponse();
        }

        /// <summary>
        /// The constructor sets up a channel to communicate with the cloud service using a custom base URI
        /// </summary>
        /// <param name="baseUrl">The URL to communicate with</param>
        public CloudAgentMobile(string baseUrl)
        {
            HttpHelperMethods.ClearLastServiceResponse();
            // The token check must come before the base URI changes, for the same reason as in
            // ValidateAndResetToken.
            ValidateAndResetToken(baseUrl);
            HttpHelperMethods.SetBaseURI(baseUrl);
        }

        #endregion

        #region internal
        /// <summary>
        /// Sets the Base URI and resets the timer if it's different that the existing one
        /// </summary>
        /// <param name="baseURI"></param>
        internal void SetBaseURI(string baseURI)
        {
            // The comparison needs the previous base URI, so validation comes first.
            ValidateAndResetToken(baseURI);
            HttpHelperMethods.SetBaseURI(baseURI);
        }

        /// <summary>
        /// Sets the Base URI and resets the timer if it's different that the existing one
        /// </summary>
        /// <param name="baseURI"></param>
        /// <param name="headers"></param>
        internal void SetBaseURI(string baseURI, IDictionary<string, string> headers)
        {
            // The same ordering applies here. The headers only go to the helper and have no effect
            // on token reset.
            ValidateAndResetToken(baseURI);
            HttpHelperMethods.SetBaseURI(baseURI, headers);
        }

        /// <summary>
        /// Resets the token if the base URI is different to the existing one
        /// </summary>
        /// <param name="baseURI"></param>
        internal void ValidateAndResetToken(string baseURI)
        {
            // This has to run before HttpHelperMethods.SetBaseURI, because it compares the
            // incoming address against the old base URI. If the order is swapped, the check always
            // matches and a token issued by another server would be kept.
            if (string.IsNullOrWhiteSpace(HttpHelperMethods.BaseURI) || !HttpHelperMethods.BaseURI.Equals(baseURI, StringComparison.OrdinalIgnoreCase))
            {
                _Token = null;
            }
        }

        /// <Summary>
        /// This is a callback to renew the token in case it expires. 
        /// <returns>A valid token</returns>
        internal static async Task<string> HttpHelperMethods_ValidateToken()
        {
            try
            {
                if (string.IsNullOrEmpty(HttpHelperMethods.BaseURI))
                {
                    throw new InvalidOperationException(CloudAgentStrings.CantValidateGivenFlowNotHttpTokenNoBaseURIException);
                }

                // Renewal happens when there is no token or the stored token id no longer matches
                // the auth token the helper is sending. When none of these hold, the method falls
                // through and returns null, meaning the current token stays in use.
                if (_Token == null
                    || await IsTokenExpired()
                    || _Token.Id != HttpHelperMethods.HttpAuthToken)
                {
                    // A fresh instance is used so its constructor clears the last service response
                    // before login. Login reuses the license the helper holds, so a license must
                    // have been set earlier.
                    var token = await new CloudAgentMobile().LoginAsync(HttpHelperMethods.License);
                    return token?.Id;
                }
            }
            catch (HttpHelpersRestException ex)
            {
                LogHelper.Error(ex);
                // A REST failure gives this fixed string instead of a token id, so callers must
                // not treat every non-null result as a valid token.
                return CloudAgentStrings.InternalErrorUnableToValidateToken; // sending default string instead of throwing exception
            }
            catch (Exception ex)
            {
                // Any other exception is logged and swallowed, and null is returned.
                LogHelper.Error(ex);
            }

            return null;
        }

        // Left out: repeat of IsTokenExpired; the fuller copy in CloudAgentMobile_Implementation.cs (server clock) is built.
#if false
        /// <summary>
        /// Check to see if the token is expired
        /// </summary>
        /// <returns>True if the token is expired. If there is no token it also means expired - if not false</returns>
        internal static async Task<bool> IsTokenExpired()
        {
            // True if we have no token (means it's expired)
            if (_Token == null)
            {
                // Expiry is decided only by whether a token exists. The token's own lifetime is
                // never checked here, so a stored token counts as not expired.
                return true;
            }

            return false;
        }
#endif
        #endregion

        #region private
        // Left out: repeat of LoginAsync; the copy in CloudAgentMobile_Implementation.cs, on which GetTokenAsync and its refresh token rest, is built.
#if false
        /// <Summary>
        /// Logs into the cloud service and extracts a token
        /// </Summary>
        /// <param name="license">The current license key - to be encrypted by the server</param>
        /// <returns>Nothing. Throws exceptions on errors</returns>
        internal async Task<Token> LoginAsync(string license)
        {
            // Validate input parameters
            if (String.IsNullOrWhiteSpace(license))
            {
                // Whitespace-only licenses are rejected as well as null and empty ones.
                throw new ArgumentNullException("license can't be null or empty.");
            }

            // A provisional token holding only the license and its type is stored before the
            // request. This means _Token is non-null during the login call, and it stays that way
            // if the call throws.
            _Token = new Token() { License = license, LicenseType = EncryptDecryptHelper.GetLicenseType(license) } ;
        
            // Go get a token
            var responseJsonString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.LoginAuthService, null, null, true, false, false, HttpMethod.POST, true);
            // An empty or whitespace reply counts as a failed login and is raised as a REST
            // exception. The renewal callback turns that into its error string.
            if (String.IsNullOrWhiteSpace(responseJsonString))
            {
                throw new HttpHelpersRestException(CloudAgentStrings.LoginAuthenticationTokenNotRecievedException);
            }

            // The parsed token replaces the provisional one entirely, so the license and license
            // type are copied onto it again to keep them available for later renewals.
            _Token = Token.FromJson(responseJsonString);
            _Token.License = license;
            _Token.LicenseType = EncryptDecryptHelper.GetLicenseType(license);
            LogHelper.Log("LoginAsync : Got Authorized");

            return _Token;

        }
#endif

        /// <summary>
        /// Registers the device Initially when application is installed, launched first time also resistration is updated here if the HI is different
        /// </summary>
        /// <param name="license">The current license key - to be encrypted by the server</param>
        /// <returns>returns its Async type as task right now,  actual return will be a boolean that will be of cloudagentversion </returns>
        internal async Task<bool> InitializeAgentAsync(string license)
        {
            // This always reports success without contacting the service. The licence is handed
            // to the helper, from which token renewals log in.
            HttpHelperMethods.License = license;
            return true;
        }
        /// <summary>
        /// Register Mobile Device with no HIs
        /// </summary>      
        /// <returns>returns mobiledevice id of newly registered device, else empty string</returns>
        internal async Task<string> RegisterMobileDeviceAsync(MobileDeviceWithHearingInstruments model)
        {
            var result = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.RegisterMobileDeviceAuthService, null, model.ToJson());

            var mobileDevice = result == null ? null : MobileDevice.FromJson(result);
            // An empty string, not null, signals that no device id came back, either because there
            // was no reply or the reply had no MobileDeviceID.
            return (mobileDevice == null || mobileDevice.DeviceID == null) ? string.Empty : mobileDevice.DeviceID;
        }
        
        /// <summary>
        /// Registers the device Initially when application is installed, launched first time also resistration is updated here if the HI is different and GenericID changed
        /// </summary>      
        /// <returns>returns Boolean  </returns>
        internal async Task<bool> RegisterMobileDeviceWithHIAsync(MobileDeviceWithHearingInstruments model)
        {
            var result = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.RegisterMobileDeviceWithHIAuthService, null, model.ToJson());

            var mobileDevice = result == null ? null : MobileDevice.FromJson(result);
            // Success means the reply parsed to a device with a non-null MobileDeviceID.
            return (mobileDevice == null || mobileDevice.DeviceID == null) ? false : true;
        }

        /// <summary>
        /// Updates the device Initially when application is installed, launched first time also registration / installation ID is updated here if no new hi is being sent .
        /// </summary>
        /// <param name="license">The current license key - to be encrypted by the server</param>
        /// <returns>returns its boolean  </returns>
        internal async Task<bool> UpdatePNSHandleAsync(MobileDevice mobiledevice)
        {
            var result = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.UpdateMobileDevicePNSHandleAuthService, null, mobiledevice.ToJson());
            // A null reply from the helper is treated as failure. A reply that parses to any
            // device object counts as success.
            if (result == null)
            {
                return false;
            }
            var mobileDevice = MobileDevice.FromJson(result);
            return mobileDevice != null;
        }

        /// <Summary>
        /// Updates the device in case there is any change in OSName, OSVersion, AppVersion 
        /// </Summary>
        /// <param name="license">The current license key - to be encrypted by the server</param>
        /// <returns>returns its Async type as task right now,  actual return will be a boolean that will be of cloudagentversion </returns>
        internal async Task<bool> UpdateMobileDeviceInfoAsync(MobileDevice mobiledevice)
        {
            var result = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.UpdateMobileDeviceAuthService, null, mobiledevice.ToJson());
            if (result == null)
            {
                return false;
            }
            var mobileDevice = MobileDevice.FromJson(result);
            return mobileDevice != null;
        }

        /// <summary>
        /// Updates the language information for device when app language is changed.
        /// </summary>
        /// <param name="license">The current license key - to be encrypted by the server</param>
        /// <returns>returns its Async type as task right now,  actual return will be a boolean that will be of cloudagentversion </returns>
        internal async Task<bool> UpdateLanguageAsync(string deviceID, string language)
        {
            // Device id and language become path segments as given, with no escaping, so each must
            // be valid inside a URL segment.
            string url = CloudAgentConstStrings.UpdateMobileDeviceLanguageAuthService + $"/{deviceID}/{language}";
            var response = await HttpHelperMethods.InvokeHTTPServiceAsync(url, null,null, true, false, false, HttpMethod.POST, true);
            return response == null ? false : true;
        }

        /// <Summary>
        /// Submit acknolegement that RSR / Generic optimized and accepted RSR Request
        /// </Summary>
        /// <param name="packageData">The current license key - to be encrypted by the server</param>
        /// <returns>returns its Async type as task right now,  actual return will be a string </returns>
        internal async Task<string> SubmitRemoteServiceRequestAsync(string packageData)
        {          
            // The package text is posted as it is, and the raw reply is returned unparsed, or
            // null.
            return await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.SubmitRemoteServiceRequestAuthService, null, packageData);
        }

        /// <Summary>
        /// Get Remote service request based on HI details
        /// </Summary>
        /// <param name="hiModel with device id and hi Id>"></param>
        /// <returns>returns the generic fetch service request or specific rsr request </returns>
        internal async Task<List<RemoteServiceRequestDataModel>> GetRemoteServiceRequestsAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            // A missing side is replaced by an empty model so the request always carries both
            // Right and Left.
            var request = new
                                {
                                    Right = hiModelright == null ? new HearingInstrumentDataModel() : hiModelright,
                                    Left = hiModelLeft == null ? new HearingInstrumentDataModel() : hiModelLeft
                                 };
            string serviceURL = CloudAgentConstStrings.GetRemoteServiceRequestsAuthService;
            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(serviceURL, null, request == null ? null : request.ToJson());
            var response = responseString == null ? null : RemoteServiceRequestResponseModel.FromJson(responseString);
            // A missing reply gives an empty list. A parsed reply gives its Items as they are.
            return response == null ? new List<RemoteServiceRequestDataModel>(): response.Items;
        }

        /// <Summary>
        /// Get remote service request current status
        /// </Summary>
        /// <param name="remoteServiceRequestId"></param>
        /// <param name="hiID"></param>
        /// <param name="bleAddress"></param>
        /// <param name="includeRSRPackage"></param>
        /// <param name="payloadType"></param>
        /// <returns></returns>
        internal async Task<RemoteServiceRequestMobileStatusModel> GetRemoteServiceRequestCurrentStatusAsync(string remoteServiceRequestId, string hiID, string bleAddress, bool includeRSRPackage = false, RemotePackageDataTypeRSR? payloadType = null)
        {
            // The format string receives the request id, HI id and BLE address as placeholders
            // {0}, {1} and {2}, in that order. The last two parameters are not sent.
            var status = await HttpHelperMethods.InvokeHTTPServiceAsync(string.Format(CloudAgentConstStrings.GetRemoteServiceRequestCurrentStatusAuthService, remoteServiceRequestId, hiID, bleAddress));
            return status == null ? null : RemoteServiceRequestMobileStatusModel.FromJson(status);
        }

        /// <summary>
        /// Submit the ADL data accumulated for a HI
        /// </summary>       
        /// <returns></returns>
        internal async Task<bool> SubmitAdlDataAsync(string adlData)
        {
            var  responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.SubmitAdlDataAuthService, null, adlData);                      
            // For these submissions, any non-null reply counts as accepted. The reply content is
            // ignored.
            return responseString == null ? false : true;
        }

        /// <summary>
        /// Submit the DHR content to the server from Device Handling Service result
        /// </summary>
        /// <param name="dhrData">The dhr content to submit to the server</param>
        /// <returns>A boolean indicating the success of submitting dhr data</returns>
        internal async Task<bool> SubmitDhrDataAsync(string dhrContentData)
        {
            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.SubmitDhrDataAuthService, null, dhrContentData);                      
            return responseString == null ? false : true;
        }

        /// <summary>
        /// Submit the MyUsageDataPackage to the server
        /// </summary>
        /// <param name="myUsageDataPackage">he MyUsageDataPackage to submit to the server</param>
        /// <returns>A boolean indicating the success of submitting MyUsageDataPackage</returns>
        internal async Task<bool> SubmitMyUsageAsync(string myUsageDataPackage)
        {
            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.SubmitMyUsageAuthService, null, myUsageDataPackage);            
            return responseString == null ? false : true;
        }

        /// <summary>
        /// Get MyUsage object from CloudAgent
        /// </summary>
        /// <param name="hiModelData">HearingInstrumentData is required</param>
        /// <param name="from">FromDate</param>
        /// <param name="to">ToDate</param>
        /// <param name="deviceID">DeviceID</param>
        /// <returns>Returns MyUsage Collection</returns>
        internal async Task<MyUsageCollection> GetMyUsageAsync(HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, DateTimeOffset from, DateTimeOffset to, string deviceID)
        {
            // The dates are sent as UTC in _DateFormat with the invariant culture, so the text
            // does not depend on the phone's regional settings.
            var request = new
            {
                deviceID = deviceID,
                from = from.UtcDateTime.ToString(_DateFormat, CultureInfo.InvariantCulture),
                to = to.UtcDateTime.ToString(_DateFormat, CultureInfo.InvariantCulture),
                right = hiModelRight == null ? new HearingInstrumentDataModel() : hiModelRight,
                left = hiModelLeft == null ? new HearingInstrumentDataModel() : hiModelLeft
            };

            string serviceUrl = CloudAgentConstStrings.GetMyUsageAuthService;
            var result = await HttpHelperMethods.InvokeHTTPServiceAsync(serviceUrl, null, request.ToJson());
            return result == null ? null : MyUsageCollection.FromJson(result);
        }

        /// <summary>
        /// Gets the MyUsage Details json
        /// </summary>
        /// <param name="MyUsageJson">The Complete MyUsageJson object stored offline</param>
        /// <param name="id">The ID of the MyUsageDetails to be returned</param>
        /// <param name="hiModelData">The HearingInstrumentData is required</param>
        /// <returns>MyUsageDetailsJson which need to be parsed using MyUsageDetailsJson.FromJson()</returns>
        internal async Task<string> GetMyUsageDetailsAsync(string id, HearingInstrumentDataModel hiModel)
        {
            var request = new
            {
                id = id,
                hi = hiModel == null ? new HearingInstrumentDataModel() : hiModel
            };

            string serviceUrl = CloudAgentConstStrings.GetMyUsageDetailsAuthService;

            // The raw JSON is returned for the caller to parse.
            return await HttpHelperMethods.InvokeHTTPServiceAsync(serviceUrl, null, request.ToJson());
        }

        /// <summary>
        /// Check whether RSR service is availble or not
        /// </summary>
        /// <param name="hiModelData"></param>
        /// <returns></returns>
        internal async Task<bool> IsRemoteOptimizationServiceAvailableAsync()
        {
            var status = await HttpHelperMethods.InvokeHTTPServiceAsync(string.Format(CloudAgentConstStrings.GetIsRSRAvailableAuthService));
            var responseModel = status == null ? null : RSRAvailableResponseModel.FromJson(status);

            // A missing or unparsable reply is reported as "service not available".
            return responseModel == null ? false : responseModel.IsServiceAvailable;
        }


        internal async Task<bool> CanPerformRemoteOptimizationServiceOnGivenHIAsync(HearingInstrumentDataModel hiModelData)
        {
            // A missing HI is sent as an empty model rather than omitted.
            var request = hiModelData == null ? new HearingInstrumentDataModel() : hiModelData;
            var status = await HttpHelperMethods.InvokeHTTPServiceAsync(string.Format(CloudAgentConstStrings.CanPerformRemoteOptimizationServiceAuthService), null, request.ToJson());
            var responseModel = status == null ? null : RemoteOptimizeResponse.FromJson(status);

            return responseModel == null ? false : responseModel.ShowStatus;
        }

        /// <summary>
        /// Get Hearing Instrument Challenge
        /// </summary>
        /// <returns></returns>
        internal async Task<string> GetHearingInstrumentsChallengeAsync()
        {
            return await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.GetHearingInstrumentsChallengeAuthService);
        }

        /// <summary>
        ///  Validates Hearing Instrument Challenge
        /// </summary>
        /// <param name="challengeResponse"></param>
        /// <returns></returns>
        internal async Task<bool> ValidateHIChallengeAsync(HiChallengeModel challengeResponse)
        {
            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.ValidateHearingInstrumentsChallengeResponseAuthService, null, challengeResponse.ToJson());
            var response = responseString == null ? null: ChallengeValidationResponseModel.FromJson(responseString);
            // A challenge counts as validated only when the server reply says so. No reply means
            // not validated.
            return response == null ? false : response.Validated;
        }

        /// <summary>
        /// Submit Updated RFT details
        /// </summary>
        /// <param name="rftId"></param>
        /// <param name="currentRFTIndex"></param>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelleft"></param>
        /// <returns></returns>
        internal async Task<bool> UpdateRemoteFineTuningStatusAsync(string rftID, RFTStatus status, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            var request = new SendRFTStatusRequestModel()
            {
                rftID = rftID,
                rftStatus = status,
                right = hiModelright == null ? new HearingInstrumentDataModel() : hiModelright,
                left = hiModelleft == null ? new HearingInstrumentDataModel() : hiModelleft
            };

            // Only a non-null reply is checked; its content is not inspected.
            return (await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.SendRFTStatusAuthService, null, request.ToJson())) == null ? false : true;
        }

        /// <Summary>
        /// Update current RFT details
        /// </Summary>
        /// <param name="hi id with device id"></param>
        /// <returns></returns>
        internal async Task<bool> UpdateCurrentRFTDetailsAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            var request = new
            {
                right = hiModelright == null ? new HearingInstrumentDataModel() : hiModelright,
                left = hiModelleft == null ? new HearingInstrumentDataModel() : hiModelleft
            };
                            
            var result = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.GetCurrentRFTDetailsAuthService, null, request.ToJson());

            var responseModel = result == null ? null : CurrentRFTDetailsResponseModel.FromJson(result);
            return responseModel == null ? false : responseModel.ShowStatus;
        }

        /// <summary>
        /// Get Remote Fine Tuning Dispenser message
        /// </summary>
        /// <param name="rftID"></param>
        /// <param name="hiModel"></param>
        /// <returns></returns>
        internal async Task<string> GetRemoteFineTuningDispenserMessageAsync(string rftID, HearingInstrumentDataModel hiModel)
        {
            string serviceUrl = string.Format(CloudAgentConstStrings.GetRFTDispenserMessageService, rftID);
            var request = hiModel == null ? new HearingInstrumentDataModel() : hiModel;

            var status = await HttpHelperMethods.InvokeHTTPServiceAsync(serviceUrl, null, request.ToJson());
            // A non-null reply is parsed and read directly, so a reply that parses to null throws
            // instead of returning null.
            return status == null ? null : RFTDispenserMessageResponseModel.FromJson(status).DispenserMessage;
        }

        /// <summary>
        /// Get Latest RFT package
        /// </summary>
        /// <param name="rftID"></param>
        /// <param name="currentIndex"></param>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelleft"></param>
        /// <returns></returns>
        internal async Task<string> GetRemoteFineTuningPackageAsync(string rftID, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            // The URL is the service prefix followed by the rftID and "/right", and only the
            // right-side model is posted.
            string serviceUrl = CloudAgentConstStrings.GetRFTPackageService + rftID + "/right";
            var request = hiModelright == null ? new HearingInstrumentDataModel() : hiModelright;
            var status = await HttpHelperMethods.InvokeHTTPServiceAsync(serviceUrl, null, request.ToJson(), true, false, false, HttpMethod.POST, true);
            return status == null ? null : RFTPackageResponseModel.FromJson(status).Package;
        }

        /// <summary>
        /// Get Remote Fine Tuning Data
        /// </summary>
        /// <param name="hiModelright"></param>
        /// <param name="hiModelLeft"></param>
        /// <returns></returns>
        internal async Task<List<RemoteFineTuningDataModel>> GetLatestRemoteFineTuningDataAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            var request = new
            {
                right = hiModelright == null ? new HearingInstrumentDataModel() : hiModelright,
                left = hiModelLeft == null ? new HearingInstrumentDataModel() : hiModelLeft
            };

            string serviceUrl = CloudAgentConstStrings.GetRemoteFineTuningDataService;
            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(serviceUrl, null, request.ToJson());
          
            var response = responseString == null ? null : RemoteFineTuningDataResponseModel.FromJson(responseString);
            return response == null ? new List<RemoteFineTuningDataModel>() : response.Items;
        }

        internal async Task<DispenserModel> GetDispenserContactDetails(HearingInstrumentDataModel hiModel)
        {
            var request = hiModel == null ? new HearingInstrumentDataModel() : hiModel;
            string serviceUrl = CloudAgentConstStrings.GetDispenserContactDetailsService;
            var response = await HttpHelperMethods.InvokeHTTPServiceAsync(serviceUrl, null, request.ToJson());
            // With no reply, an empty DispenserModel is returned instead of null, so callers
            // always get an object.
            return response == null ? new DispenserModel() : DispenserModel.FromJson(response);
        }

        /// <summary>
        /// Get the latest consent based on HI, language and deviceid
        /// </summary>
        /// <param name="language">Language is required</param>
        /// <param name="hiModel">Perfomance object</param>
        /// <param name="deviceID">DeviceId is required</param>
        /// <returns></returns>
        internal async Task<ConsentModel> GetLatestConsentAsync(string language , HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, string deviceID)
        {
            // Both sides are wrapped in a performance model and sent as perfData next to the
            // device id and language.
            var performanceModel = new UpdatePerformanceModel()
            {
                Right = hiModelRight == null ? new HearingInstrumentDataModel() : hiModelRight,
                Left = hiModelLeft == null ? new HearingInstrumentDataModel() : hiModelLeft
            };

            var request = new
            {
                deviceid = deviceID,
                language = language,
                perfData = performanceModel
            };

            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.GetLatestConsentService, null, request.ToJson());
            return responseString == null ? null : ConsentModel.FromJson(responseString);
        }

        /// <summary>
        /// Get the patient consent info
        /// </summary>
        /// <param name="deviceID">DeviceID</param>
        /// <param name="hiModel">Required Hearing Instrument Object</param>
        /// <returns></returns>
        internal async Task<ConsentModel> GetPatientConsentedInfoAsync(string deviceID, HearingInstrumentDataModel hiModel)
        {
            // Unlike the other calls, a null HI is passed through as is, not replaced by an empty
            // model.
            var request = new
            {
                deviceid = deviceID,
                hi = hiModel
            };

            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.GetPatientConsentedInfoService, null, request.ToJson());
            var response = responseString == null ? null : responseString.Split('|');
            // The reply is expected as "consent|optional" text. It needs at least one '|', or
            // reading the second element throws IndexOutOfRangeException.
            return response == null ? null : new ConsentModel() { ConsentMessage = response[0], OptionalConsentMessage = response[1] };
        }

        /// <summary>
        /// Get the patient consent status
        /// </summary>
        /// <param name="deviceID">DeviceID</param>
        /// <param name="hiModel">Required Hearing Instrument Object</param>
        /// <returns></returns>
        internal async Task<ConsentModel> GetPatientConsentStatusAsync(string deviceID, HearingInstrumentDataModel hiModel)
        {
            var request = new
            {
                deviceid = deviceID,
                hi = hiModel
            };

            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.GetPatientConsentStatusService, null, request.ToJson());
            var response = responseString == null ? null : responseString.Split('|');
            // This follows the same "a|b" rule: the first part is ConsentedTo, the second is
            // OptionalConsentStatus.
            return response == null ? null : new ConsentModel() { ConsentedTo = response[0], OptionalConsentStatus = response[1] };
        }

        /// <summary>
        /// Saves the patient consent status
        /// </summary>
        /// <param name="patientName">NPI in the pereferred name format</param>
        /// <param name="consentID">ConsentID</param>
        /// <param name="status">ConsentStatus</param>
        /// <param name="hiModelRight">HI Model right</param>
        /// <param name="hiModelLeft">HI model left</param>
        /// <param name="deviceID">DeviceID</param>
        /// <param name="language">Selected language</param>
        /// <param name="optionalConsent">Optional Consent</param>
        /// <returns></returns>
        internal async Task<bool> SubmitPatientConsent(string patientName, string consentID, ConsentStatus status, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, string deviceID, string language, string optionalConsent)
        {
            // Submit carries the patient name, language and optional consent choice. The update
            // call further down sends only id, status, device and HIs.
            var request = new UpdateConsentModel()
            {
                consentID = consentID,
                patientName = patientName,
                status = status,
                hiModRight = hiModelRight == null ? new HearingInstrumentDataModel() : hiModelRight,
                hiModLeft = hiModelLeft == null ? new HearingInstrumentDataModel() : hiModelLeft,
                deviceID = deviceID,
                language = language,
                optionalConsentChosen = optionalConsent
            };

            var responseString = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.SubmitPationConsentService, null, request.ToJson());
            return responseString == null ? false : true;
        }

        /// <summary>
        /// Update the patient consent status
        /// </summary>
        /// <param name="consentID"></param>
        /// <param name="status"></param>
        /// <param name="deviceID"></param>
        /// <param name="hiModelRight">HI Model right</param>
        /// <param name="hiModelLeft">HI model left</param>
        /// <returns></returns>
        internal async Task<bool> UpdatePatientConsent(string consentID, ConsentStatus status, string deviceID, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            var request = new UpdateConsentModel()
            {
                consentID = consentID,
                status = status,
                hiModRight = hiModelRight == null ? new HearingInstrumentDataModel() : hiModelRight,
                hiModLeft = hiModelLeft == null ? new HearingInstrumentDataModel() : hiModelLeft,
                deviceID = deviceID
            };

            var response = await HttpHelperMethods.InvokeHTTPServiceAsync(CloudAgentConstStrings.UpdatePatientConsentService, null, request.ToJson());
            return response == null ? false : true;
        }

        // Left out: repeat of the dispose pattern; the fuller copy in CloudAgentMobile_DeviceDataAndServiceRequests.cs is built.
#if false
        /// <summary>
        /// No resources are held, so this only records that disposal happened. Repeated calls do
        /// nothing more.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
    
                disposedValue = true;
            }
        }
#endif



        // Left out: repeat of the dispose pattern; the fuller copy in CloudAgentMobile_DeviceDataAndServiceRequests.cs is built.
#if false
        #region IDisposable Support
        /// <summary>
        /// This is set once by Dispose(bool) and never reset.
        /// </summary>
        private bool disposedValue = false; // To detect redundant calls /


        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion
#endif
    }
    #endregion
}

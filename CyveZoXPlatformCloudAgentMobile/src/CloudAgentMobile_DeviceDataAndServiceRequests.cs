/*
 * Sends mobile-device and hearing-instrument data to a REST service and reads results back,
 * authenticating every call with the user access token held in _Token. Each method builds either a
 * request body or a dictionary of named values and makes one call to an HttpHelperMethods Put,
 * Post or Get helper. Most results, or a success flag, then pass through
 * HttpHelperMethods.ValidateAndThrow before being returned. The right and left hearing-instrument
 * arguments are each optional, and only the sides given add their keys. Because every call reads
 * _Token.AccessToken, _Token must be set before any of these methods runs. A disposed flag lets
 * the dispose logic run its body only once.
 */
using CyveZo.XPlatform.CloudAgentMobile;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    partial class CloudAgentMobile : IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) so that later calls, from Dispose or the finalizer, skip its body.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Registers a mobile device for push notifications (APNs and GCM) service
        /// </summary>
        /// <param name="deviceID">unique id of the device obtained from the APNs or GCM service or RegistrationClient.CreateRegistrationDataPackageUiid()</param>
        /// <param name="language">language of the mobile device</param>
        public async Task<bool> RegisterDevice(string deviceID, String language)
        {
            // Builds the request body from just the two arguments; the overload below sends a
            // MobileDevice the caller has already filled in to the same endpoint.
            MobileDevice mobiledevice = new MobileDevice() { DeviceID = deviceID, Language = language};
            ServiceResponse response = await HttpHelperMethods.PutDataAsync<MobileDevice, ServiceResponse>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/device/register", mobiledevice);
            // A null response counts as failure, so ValidateAndThrow receives false both when
            // nothing comes back and when IsSuccess reports failure.
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        public async Task<Boolean> RegisterDevice(MobileDevice mobiledevice)
        {
            ServiceResponse response = await HttpHelperMethods.PutDataAsync<MobileDevice, ServiceResponse>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/device/register", mobiledevice);
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        public async Task<string> GetAutoReplyMessage(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {                   
            // If both models are null, the dictionary stays empty and the request goes out with no
            // instrument values. Keys are prefixed Right or Left, so Add never meets a duplicate.
            Dictionary<string, string> requestData = new Dictionary<string, string>();

            if (hiModelright != null)
            {
                requestData.Add("RightHIID", hiModelright.HIID);
                requestData.Add("RightBTAddress", hiModelright.BTAddress);
                requestData.Add("RightFittingID", hiModelright.LastFittedID.ToString());
            }

            if (hiModelLeft != null)
            {
                requestData.Add("LeftHIID", hiModelLeft.HIID);
                requestData.Add("LeftBTAddress", hiModelLeft.BTAddress);
                requestData.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());
            }

            // The null-conditional means a null response passes null, not an exception, to
            // ValidateAndThrow.
            ServiceResponse response = await HttpHelperMethods.GetDataAsync<ServiceResponse>(_Token.AccessToken, AuthenticationType.UserAccessToken, RestEndPoints.REMOTE_FITTING_MSG, requestData);                    
            return HttpHelperMethods.ValidateAndThrow(response?.Message);
        }

        public async Task<bool> SendAdl(string adlData)
        {
            // The ADL text is posted as the raw string body; SendDhr and SubmitApplicationUsage
            // follow the same pattern on their own paths.
            ServiceResponse response = await HttpHelperMethods.PostDataAsync<String, ServiceResponse>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/adl", adlData);
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        public async Task<bool> SendDhr(string dhrContentData)
        {
            ServiceResponse response = await HttpHelperMethods.PostDataAsync<String, ServiceResponse>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/dhr", dhrContentData);
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        public async Task<bool> SubmitApplicationUsage(String myUsageDataPackage)
        {
            ServiceResponse response = await HttpHelperMethods.PostDataAsync<string, ServiceResponse>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/myusage", myUsageDataPackage);
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        public async Task<MyUsageCollection> GetApplicationUsage(HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, DateTimeOffset from , DateTimeOffset to, string deviceID)
        {
            // Unlike the other hearing-instrument requests, this one sends no BTAddress, only each
            // side's HIID and fitting ID.
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (hiModelRight != null)
            {
                data.Add("RightHIID", hiModelRight.HIID);
                data.Add("RightFittingID", hiModelRight.LastFittedID.ToString());
            }

            if (hiModelLeft != null)
            {
                data.Add("LeftHIID", hiModelLeft.HIID);
                data.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());
            }

            // "from" and "to" are sent as UTC in _DateFormat with the invariant culture, so the
            // text does not depend on the phone's regional settings.
            data.Add("from", from.UtcDateTime.ToString(_DateFormat, CultureInfo.InvariantCulture));
            // For example, 10:00 at offset +02:00 becomes 08:00 UTC before formatting, so both
            // bounds are expressed on the same clock.
            data.Add("to", to.UtcDateTime.ToString(_DateFormat, CultureInfo.InvariantCulture));
            // The udid key is left out only for null; an empty string is still sent.
            if (deviceID != null)
                data.Add("udid", deviceID);

            // The collection is returned without passing through ValidateAndThrow, unlike the
            // other methods here.
            return await HttpHelperMethods.GetDataAsync<MyUsageCollection>(_Token.AccessToken, AuthenticationType.UserAccessToken, RestEndPoints.MY_USAGE, data);
            
        }

        public async Task<List<RemoteServiceRequestDataModel>> GetRemoteServiceRequestStatus(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            Dictionary<string, string> requestData = new Dictionary<string, string>();

            if (hiModelright != null)
            {
                requestData.Add("RightHIID", hiModelright.HIID);
                requestData.Add("RightBTAddress", hiModelright.BTAddress);
                requestData.Add("RightFittingID", hiModelright.LastFittedID.ToString());
            }

            if (hiModelLeft != null)
            {
                requestData.Add("LeftHIID", hiModelLeft.HIID);
                requestData.Add("LeftBTAddress", hiModelLeft.BTAddress);
                requestData.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());
            }

            RemoteServiceRequestDataModelCollection response = await HttpHelperMethods.GetDataAsync<RemoteServiceRequestDataModelCollection>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/hi/rsr", requestData);
            // Only the RSRs list is handed back; a null response becomes null before validation.
            return HttpHelperMethods.ValidateAndThrow(response?.RSRs);
        }

        public async Task<RemoteServiceRequestMobileStatusModel> GetRemoteServiceRequestStatusFile(String remoteServiceRequestId, String hiID , String bleAddress, bool includeRSRPackage, RemotePackageDataTypeRSR? payloadType = null)
        {         
            RemoteServiceRequestMobileStatusModel response = null;

            Dictionary<string, string> requestData = new Dictionary<string, string>();
            // All four keys are always added, even when a value is null, because Dictionary
            // accepts null values.
            requestData.Add("id", remoteServiceRequestId);
            requestData.Add("HIID", hiID);
            requestData.Add("BTAddress", bleAddress);
            // bool.ToString produces "True" or "False", which is the text the service receives.
            requestData.Add("includeRSRPackage", includeRSRPackage.ToString());
            if (payloadType.HasValue)
            {
                // An enum's ToString gives its member name, so the service receives the name
                // rather than a number.
                requestData.Add("payloadType", payloadType.Value.ToString());
            }
            response = await HttpHelperMethods.GetDataAsync<RemoteServiceRequestMobileStatusModel>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/rsr", requestData);
            return HttpHelperMethods.ValidateAndThrow(response);
        }

        public async Task<string> SendRemoteServiceRequest(String packageData)
        {
            // Posts to the same "api/rsr" path that GetRemoteServiceRequestStatusFile reads with
            // GET, and returns only the auto-reply message from the created request.
            RemoteServiceRequestDataModel rsr = await HttpHelperMethods.PostDataAsync<String, RemoteServiceRequestDataModel>(_Token.AccessToken, AuthenticationType.UserAccessToken, "api/rsr", packageData);
            return HttpHelperMethods.ValidateAndThrow(rsr?.AutoReplyMsg);
        }

        #region IDisposable Support
        ~CloudAgentMobile()
        {
            // Passing false tells Dispose(bool) that it is running from the finalizer and must not
            // take the disposing branch.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            // Called after disposal so the garbage collector does not also run the finalizer for
            // this object.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // This check turns repeated Dispose calls into no-ops once the flag is set.
            if (!disposed)
            {
                if (disposing)
                {
                }
                disposed = true;
            }
        }
        #endregion

    }
}

/*
 * These partial class methods wrap the cloud service calls for Telekey status, remote fine-tuning
 * ratings, pairing information and app licenses. Each one builds query parameters from hearing
 * instrument models or a request body, then calls HttpHelperMethods with a token, an
 * authentication type and a relative endpoint path. Every result goes through ValidateAndThrow
 * before it is returned. The user-level calls read _Token.AccessToken, so _Token must be set
 * first. The license calls pass a null token with ClientOnly authentication, so they do not depend
 * on _Token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;
using CyveZo.XPlatform.CloudAgentMobile.Models;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    partial class CloudAgentMobile : IDisposable
    {
        #region API Call methods

        /// <summary>
        /// Gets a yes/no (bool) indicating whether or not the feature is enabled for a particular hearing instrument pair.
        /// </summary>
        public async Task<bool> GetTelekeyStatusAsync(HearingInstrumentDataModel hiModel)
        {
            bool status = false;

            Dictionary<string, string> parameters = new Dictionary<string, string>();

            // With a null model the request is still sent, just with no query parameters.
            if (hiModel != null)
            {
                parameters.Add("HIID", hiModel.HIID);
                parameters.Add("BTAddress", hiModel.BTAddress);
                parameters.Add("LastFittedID", hiModel.LastFittedID.ToString());
            }

            // The service reply is read directly as a bool, not wrapped in a ServiceResponse.
            status = await HttpHelperMethods.GetDataAsync<bool>(_Token.AccessToken, AuthenticationType.UserWithHIBeta,RestEndPoints.Telekey, parameters);

            return HttpHelperMethods.ValidateAndThrow(status);
        }


        /// <summary>
        /// Gets the list of FineTuningRatings from service.
        /// </summary>
        /// <returns>List of FineTuningRatings</returns>
        public async Task<RemoteFineTuningRatingsModel> GetRFTRatingsAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            // Right and Left key prefixes let one request carry both instruments. A null side is
            // simply left out, and if both are null the request has no parameters.
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            if (hiModelright != null)
            {
                parameters.Add("RightHIID", hiModelright.HIID);
                parameters.Add("RightBTAddress", hiModelright.BTAddress);
                parameters.Add("RightFittingID", hiModelright.LastFittedID.ToString());
            }

            if (hiModelLeft != null)
            {
                parameters.Add("LeftHIID", hiModelLeft.HIID);
                parameters.Add("LeftBTAddress", hiModelLeft.BTAddress);
                parameters.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());
            }

            RemoteFineTuningRatingsModel RftModel = await HttpHelperMethods.GetDataAsync<RemoteFineTuningRatingsModel>(_Token.AccessToken, AuthenticationType.UserWithHIBeta, RestEndPoints.RFTRatings, parameters);

            return HttpHelperMethods.ValidateAndThrow(RftModel);
        }


        /// <summary>
        /// Writes ratings back with a PUT to the same RFTRatings path that GetRFTRatingsAsync reads
        /// with a GET.
        /// </summary>
        public async Task<bool> UpdateRftRatingAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft,
                                                            RemoteFineTuningRatingsModel updateModel)
        {
            // Replaces any list the caller already set on updateModel, so only the instruments
            // passed here are sent. A null updateModel throws here, before any network call.
            updateModel.HearingInstruments = new List<HearingInstrumentDataModel>();

            if (hiModelright != null)
            {
                // The list order is right then left. A single instrument still produces a one-item
                // list.
                updateModel.HearingInstruments.Add(hiModelright);
            }

            if (hiModelLeft != null)
            {
                updateModel.HearingInstruments.Add(hiModelLeft);
            }

            ServiceResponse response = await HttpHelperMethods.PutDataAsync<RemoteFineTuningRatingsModel, ServiceResponse>(_Token.AccessToken, AuthenticationType.UserWithHIBeta, RestEndPoints.RFTRatings, updateModel);

            // Reports false when there is no response or IsSuccess fails, and the result still
            // goes through ValidateAndThrow.
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        public async Task<bool> SendCochlearPairingInformationAsync(CochlearPairingInfoModel pairingInformation)
        {
            // The body is typed as object for serialization, and success is judged the same way as
            // in UpdateRftRatingAsync.
            ServiceResponse response = await HttpHelperMethods.PutDataAsync<object,ServiceResponse>(_Token.AccessToken, AuthenticationType.UserWithHIBeta, RestEndPoints.CohlearPairing, pairingInformation);

            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }


        /// <summary>
        /// this method will retrieve the license key for the current user. It takes the expired license key as input.
        /// </summary>
        public async Task<string> RenewLicenseAsync(string expiredLicense)
        {
            // A renewal sends the expired key back with IsRenewal set and the client fixed to
            // MobileApp.
            var renewLicenseRequest = new ClientLicense()
            {
                License = expiredLicense,
                IsRenewal = true,
                ClientID = CloudCommonData.ClientID.MobileApp,
            };

            // The literal path is the same one RequestLicenseAsync uses. Renewal uses PUT, while a
            // new request uses POST.
            var response = await HttpHelperMethods.PutDataAsync<ClientLicense, ClientLicense>(null,
               AuthenticationType.ClientOnly, "api/license", renewLicenseRequest);

            // A null response becomes a null license, which is then handed to ValidateAndThrow.
            return HttpHelperMethods.ValidateAndThrow(response != null ? response.License : null);
        }

        /// <summary>
        /// This method retrieves teh license key for the Mobile Application.
        /// </summary>
        public async Task<string> RequestLicenseAsync(AppLicenseRequestModel licenseRequest)
        {
            // AppLicenseRequestModel always reports MobileApp as its ClientID, so the caller
            // cannot send a different client here.
            var response = await HttpHelperMethods.PostDataAsync<AppLicenseRequestModel, ClientLicense>(null,
                AuthenticationType.ClientOnly, "api/license", licenseRequest);
            return HttpHelperMethods.ValidateAndThrow(response != null ? response.License : null);
        }
        #endregion
    }
}

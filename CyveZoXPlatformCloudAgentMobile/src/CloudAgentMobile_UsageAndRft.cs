/*
 * Wraps the cloud service's usage, ROS, device challenge and RFT endpoints as async calls. Each
 * method builds either a query-parameter dictionary or a request model from the hearing instrument
 * data it is given, sends it through HttpHelperMethods with the OAuth access token from _Token,
 * and returns whatever HttpHelperMethods.ValidateAndThrow gives back for the result. _Token is the
 * only shared state, so it must hold a token before any call is made. Because GetMyUsages is
 * static, _Token must be a static member shared by every instance. Where both sides are taken, the
 * right instrument's data is added before the left's.
 */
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
    internal partial class CloudAgentMobile : IDisposable
    {
        public static async Task<MyUsageCollection<MyUsageSummaries>> GetMyUsages(HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, DateTimeOffset from, DateTimeOffset to, string deviceID)
        {
            // The keys below are all distinct, so Dictionary.Add never meets a duplicate key here.
            var parameters = new Dictionary<string, string>();

            // A null side is skipped, so its three keys are absent rather than empty. Either or
            // both sides may be null.
            if (hiModelRight != null)
            {
                parameters.Add("RightHIID", hiModelRight.HIID);
                parameters.Add("RightBTAddress", hiModelRight.BTAddress);
                parameters.Add("RightFittingID", hiModelRight.LastFittedID.ToString());
            }

            if (hiModelLeft != null)
            {
                parameters.Add("LeftHIID", hiModelLeft.HIID);
                parameters.Add("LeftBTAddress", hiModelLeft.BTAddress);
                parameters.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());

            }
            // UtcDateTime shifts the value to UTC before formatting, so 10:00 at offset +02:00 is
            // sent as 08:00. InvariantCulture keeps the text the same whatever the device's
            // locale.
            parameters.Add("from", from.UtcDateTime.ToString(_DateFormat, CultureInfo.InvariantCulture));
            parameters.Add("to", to.UtcDateTime.ToString(_DateFormat, CultureInfo.InvariantCulture));

            // A null, empty or blank ID leaves out the DeviceID key entirely.
            if (!String.IsNullOrWhiteSpace(deviceID))
            {
                parameters.Add("DeviceID", deviceID);
            }

            // The generic collection is filled with MyUsageSummaries, which the server's Setups
            // field carries.
            MyUsageCollection<MyUsageSummaries> Response = await Helpers.HttpHelperMethods.GetDataAsync<MyUsageCollection<MyUsageSummaries>>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/hi/myusage", parameters);
            return HttpHelperMethods.ValidateAndThrow(Response);

        }

        public async Task<string> GetSingleMyUsagePackage(String id, HearingInstrumentDataModel hiModel)
        {
            var parameters = new Dictionary<string, string>();
            if (hiModel != null)
            {
                parameters.Add("HIID", hiModel.HIID);
                parameters.Add("BTAddress", hiModel.BTAddress);
            }
            parameters.Add("id", id);

            MyUsage Response = await Helpers.HttpHelperMethods.GetDataAsync<MyUsage>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/myusage", parameters);
            // A missing response passes null on instead of being dereferenced. Only the
            // MyUsagePackage string reaches the caller.
            return HttpHelperMethods.ValidateAndThrow(Response != null ? Response.MyUsagePackage : null);
        }

        /// <summary>
        /// This overload passes null as the parameters. The overload below passes a dictionary,
        /// which is empty when hiModelData is null.
        /// </summary>
        public async Task<bool> EnableROS()
        {
            bool response = await Helpers.HttpHelperMethods.GetDataAsync<bool>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/ros", null);
            return HttpHelperMethods.ValidateAndThrow(response);
        }
        public async Task<bool> EnableROS(HearingInstrumentDataModel hiModelData)
        {
            var parameters = new Dictionary<string, string>();
            if(hiModelData != null)
            {
                parameters.Add("HIID", hiModelData.HIID);
                parameters.Add("BTAddress", hiModelData.BTAddress);
            }
            bool response = await Helpers.HttpHelperMethods.GetDataAsync<bool>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/ros", parameters);
            return HttpHelperMethods.ValidateAndThrow(response);
        }
        public async Task<string> GetChallenge()
        {
            var response = await Helpers.HttpHelperMethods.GetDataAsync<HiChallengeModel>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/device/challenge", null);

            // Only the Challenge string is returned. A null response passes null on.
            return HttpHelperMethods.ValidateAndThrow(response != null ? response.Challenge : null);
        }
        public async Task<bool> SaveChallengeResponse(HiChallengeModel challengeResponse)
        {
            var response = await Helpers.HttpHelperMethods.PostDataAsync<HiChallengeModel, ServiceResponse>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/device/challenge/validate", challengeResponse);
            // Success means a non-null response whose IsSuccess() is true. Anything else passes
            // false on.
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));
        }
        public async Task<bool> SaveRFT(String rftID, RFTStatus status, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            RemoteFineTuningDataModel rq;
            rq = new RemoteFineTuningDataModel();

            rq.RFTID = rftID;
            rq.RFTStatus = status;
            // The list is created even when both instruments are null, so an empty list is sent,
            // not null. The right instrument precedes the left.
            rq.HearingInstruments = new List<HearingInstrumentDataModel>();
            if (hiModelright != null)
                rq.HearingInstruments.Add(hiModelright);

            if (hiModelleft != null)
                rq.HearingInstruments.Add(hiModelleft);

            var response = await Helpers.HttpHelperMethods.PutDataAsync<RemoteFineTuningDataModel, ServiceResponse>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/rft", rq);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));
        }

        /// <summary>
        /// Builds the same instrument list as the overload above, but without an RFT ID or status.
        /// It is sent with PUT to api/hi/rft instead of api/rft.
        /// </summary>
        public async Task<bool> SaveRFT(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            HearingInstrumentDataModelCollection rq;
            rq = new HearingInstrumentDataModelCollection();
            rq.HearingInstruments = new List<HearingInstrumentDataModel>();
            if (hiModelright != null)
                rq.HearingInstruments.Add(hiModelright);

            if (hiModelleft != null)
                rq.HearingInstruments.Add(hiModelleft);

            var response = await Helpers.HttpHelperMethods.PutDataAsync<HearingInstrumentDataModelCollection, ServiceResponse>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/hi/rft", rq);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));

        }

        public async Task<string> GetRFT(String rftID, HearingInstrumentDataModel hiModel)
        {
            var parameters = new Dictionary<string, string>();
            // RFTID is always sent, even when rftID is null. The instrument keys are added only
            // when hiModel is given.
            parameters.Add("RFTID", rftID);
            if (hiModel != null)
            {
                parameters.Add("HIID", hiModel.HIID);
                parameters.Add("BTAddress", hiModel.BTAddress);
            }

            var response = await Helpers.HttpHelperMethods.GetDataAsync<RemoteFineTuningDataModel>(_Token.AccessToken, Helpers.AuthenticationType.OAuth, "api/rft", parameters);
            // The caller gets only the model's Description, or null when no model came back.
            return HttpHelperMethods.ValidateAndThrow(response != null ? response.Description : null);

        }

    }
}

/*
 * Wraps the cloud service's remote fine-tuning, dispenser, consent and patient endpoints for the
 * mobile agent. Each method turns up to two hearing instrument models (right and left) and
 * optional identifiers into a string dictionary of URL parameters, or into a request body, and
 * sends it through HttpHelperMethods with bearer authentication. The result is taken out of the
 * response model and passed through ValidateAndThrow before it is returned. The only shared state
 * is _Token, which must be set before any call because every method reads _Token.AccessToken. The
 * calls have no required order.
 */
using System;
using System.Collections.Generic;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    using CyveZo.XPlatform.CloudCommonData;
    using CyveZo.XPlatform.CloudCommonData.Models;
    using CyveZo.XPlatform.Helpers;
    using System.Threading.Tasks;

    internal partial class CloudAgentMobile : IDisposable
    {
        /// <summary>
        /// Fetches the package data for one remote fine-tuning ID. RFTID and includeRFTPackage are
        /// always sent. The three keys for each side are added only when that model is non-null, so
        /// passing just the right model sends five keys. The Right and Left prefixes keep the keys
        /// distinct, which matters because Dictionary.Add throws on a repeated key.
        /// </summary>
        public async Task<string> GetFineTuningPackageDataKBAsync(string rftID, HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelleft)
        {
            var urlParameters = new Dictionary<string, string>();
            urlParameters.Add("RFTID", rftID);
            urlParameters.Add("includeRFTPackage", "true");
            if (hiModelright != null)
            {
                urlParameters.Add("RightHIID", hiModelright.HIID);
                urlParameters.Add("RightBTAddress", hiModelright.BTAddress);
                urlParameters.Add("RightFittingID", hiModelright.LastFittedID.ToString());

            }

            if (hiModelleft != null)
            {
                urlParameters.Add("LeftHIID", hiModelleft.HIID);
                urlParameters.Add("LeftBTAddress", hiModelleft.BTAddress);
                urlParameters.Add("LeftFittingID", hiModelleft.LastFittedID.ToString());
            }

            // If the call yields no model, the null-conditional turns PackageData into null. That
            // null is handed to ValidateAndThrow instead of being dereferenced here.
            var model = await HttpHelperMethods.GetDataAsync<RemoteFineTuningDataModel>(_Token.AccessToken, AuthenticationType.BearerToken, "api/rft", urlParameters);

            var res = model?.PackageData;
            return HttpHelperMethods.ValidateAndThrow(res);
        }

     
        /// <summary>
        /// Lists the fine-tuning entries for the given instruments from api/hi/rft. The keys match
        /// GetFineTuningPackageDataKBAsync but there is no RFTID. With both models null the
        /// dictionary stays empty, so the request carries no instrument parameters.
        /// </summary>
        public async Task<List<RemoteFineTuningDataModel>> GetFineTuningListForAllHearingInstrumentsAsync(
            HearingInstrumentDataModel hiModelright,
            HearingInstrumentDataModel hiModelLeft)
        {
            var urlParameters = new Dictionary<string, string>();
            if (hiModelright != null)
            {
                urlParameters.Add("RightHIID", hiModelright.HIID);
                urlParameters.Add("RightBTAddress", hiModelright.BTAddress);
                urlParameters.Add("RightFittingID", hiModelright.LastFittedID.ToString());

            }

            if (hiModelLeft != null)
            {
                urlParameters.Add("LeftHIID", hiModelLeft.HIID);
                urlParameters.Add("LeftBTAddress", hiModelLeft.BTAddress);
                urlParameters.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());
            }

            var model = await HttpHelperMethods.GetDataAsync<RemoteFineTuningDataModelCollection>(_Token.AccessToken, AuthenticationType.BearerToken, "api/hi/rft", urlParameters);

            // Takes the RFTs list out of the collection wrapper. A missing wrapper gives null.
            var res = model?.RFTs;
            return HttpHelperMethods.ValidateAndThrow(res);
        }

        /// <summary>
        /// Uses a single instrument with unprefixed keys. The third key here is LastFittedID, while
        /// the fine-tuning calls send FittingID.
        /// </summary>
        public async Task<DispenserModel> GetDispenserAsync(HearingInstrumentDataModel hiModel)
        {
            var urlParameters = new Dictionary<string, string>();
            if (hiModel != null)
            {
                urlParameters.Add("HIID", hiModel.HIID);
                urlParameters.Add("BTAddress", hiModel.BTAddress);
                urlParameters.Add("LastFittedID", hiModel.LastFittedID.ToString());

            }
            var model = await HttpHelperMethods.GetDataAsync<DispenserModel>(_Token.AccessToken, AuthenticationType.BearerToken, "api/dispenser", urlParameters);

            var res = model;
            return HttpHelperMethods.ValidateAndThrow(res);
        }

        /// <summary>
        /// Language is added unconditionally, even when null. DeviceID is added only when it has
        /// non-whitespace text. The per-side keys end in LastFittedID, unlike the FittingID keys of
        /// the fine-tuning calls.
        /// </summary>
        public async Task<ConsentModel> GetConsentAsync(string language, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, string deviceID)
        {
            var urlParameters = new Dictionary<string, string>();
            urlParameters.Add("Language", language);
            if(!string.IsNullOrWhiteSpace(deviceID))
            {
                urlParameters.Add("DeviceID", deviceID);
            }

            if (hiModelRight != null)
            {
                urlParameters.Add("RightHIID", hiModelRight.HIID);
                urlParameters.Add("RightBTAddress", hiModelRight.BTAddress);
                urlParameters.Add("RightLastFittedID", hiModelRight.LastFittedID.ToString());
            }

            if (hiModelLeft != null)
            {
                urlParameters.Add("LeftHIID", hiModelLeft.HIID);
                urlParameters.Add("LeftBTAddress", hiModelLeft.BTAddress);
                urlParameters.Add("LeftLastFittedID", hiModelLeft.LastFittedID.ToString());
            }
          
            var model = await HttpHelperMethods.GetDataAsync<ConsentModel>(_Token.AccessToken, AuthenticationType.BearerToken, "api/consent", urlParameters);

            var res = model;
            // The conditional expression evaluates to res either way, so a null model reaches
            // ValidateAndThrow unchanged.
            return HttpHelperMethods.ValidateAndThrow(res != null ? res : null);
        }

        /// <summary>
        /// This single-instrument overload queries api/patient, not api/consent. Unlike the other
        /// overload, it adds DeviceID even when it is null or empty.
        /// </summary>
        public async Task<ConsentModel> GetConsentAsync(string deviceID, HearingInstrumentDataModel hiModel)
        {
            var urlParameters = new Dictionary<string, string>();

        
            urlParameters.Add("DeviceID", deviceID);

            if (hiModel != null)
            {
                urlParameters.Add("HIID", hiModel.HIID);
                urlParameters.Add("BTAddress", hiModel.BTAddress);
                urlParameters.Add("LastFittedID", hiModel.LastFittedID.ToString());
            }

            var model = await HttpHelperMethods.GetDataAsync<ConsentModel>(_Token.AccessToken, AuthenticationType.BearerToken, "api/patient", urlParameters);

            var res = model;
            return HttpHelperMethods.ValidateAndThrow(res != null ? res : null);
        }

        /// <summary>
        /// Sends the same request as GetConsentAsync(deviceID, hiModel) plus includeConsent=false,
        /// and that flag is the only difference. The response is still read as a ConsentModel.
        /// </summary>
        public async Task<ConsentModel> GetPatientAsync(string deviceID, HearingInstrumentDataModel hiModel)
        {
            var urlParameters = new Dictionary<string, string>();
            urlParameters.Add("DeviceID", deviceID);

            if (hiModel != null)
            {
                urlParameters.Add("HIID", hiModel.HIID);
                urlParameters.Add("BTAddress", hiModel.BTAddress);
                urlParameters.Add("LastFittedID", hiModel.LastFittedID.ToString());
            }

            urlParameters.Add("includeConsent", "false");

            var model = await HttpHelperMethods.GetDataAsync<ConsentModel>(_Token.AccessToken, AuthenticationType.BearerToken, "api/patient", urlParameters);

            var res = model;
            return HttpHelperMethods.ValidateAndThrow(res != null ? res : null);
        }

        /// <summary>
        /// Posts the patient's name, device, language and consent to api/patient. Instead of query
        /// parameters, the instruments go in the body as HIModels. The method returns true only
        /// when a response arrives and IsSuccess reports success, and that boolean is routed
        /// through ValidateAndThrow.
        /// </summary>
        public async Task<bool> UpdatePatientAsync(string patientName, string consentID, ConsentStatus status, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft, string deviceID, string language, string optionalConsent)
        {
            // Holds the non-null models in right-then-left order. When both are null, an empty
            // list is sent rather than null.
            var listHIModelAssociatedWithDispenser = new List<HearingInstrumentDataModel>();

            if (hiModelRight != null)
                listHIModelAssociatedWithDispenser.Add(hiModelRight);

            if (hiModelLeft != null)
                listHIModelAssociatedWithDispenser.Add(hiModelLeft);

            var objectToSend =
                new
                {
                    DeviceID = deviceID,
                    DispenserName = patientName,
                    HIModels = listHIModelAssociatedWithDispenser,
                    Language = language,
                    Consent = new ConsentModel
                    {
                        ConsentID = consentID,
                        Status = status,
                        OptionalConsents = optionalConsent,
                    },
                };

            // The request type argument is object, so the anonymous type above can be passed and
            // its property names are what the helper serializes.
            var response = await HttpHelperMethods.PostDataAsync<object, ServiceResponse>(_Token.AccessToken, AuthenticationType.BearerToken, "api/patient", objectToSend);


            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }
    }
}

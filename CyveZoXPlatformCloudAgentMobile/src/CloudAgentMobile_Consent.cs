/*
 * Pushes a user's consent change to the cloud patient endpoint by HTTP PUT, authorized with the
 * bearer access token. Both overloads build the same request body: the device ID, the list of
 * paired hearing instruments and a consent model. One overload sets the consent status. The other
 * sets the optional consents string and adds an UpdateType marker. Each overload reduces the reply
 * to a success flag.
 */
using System;
using System.Threading.Tasks;
using CyveZo.XPlatform.Helpers;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using System.Collections.Generic;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    partial class CloudAgentMobile : IDisposable
    {
        /// <summary>
        /// Updates consent information to cloud
        /// </summary>
        /// <param name="consentID">Selected consent ID</param>
        /// <param name="status">Consent status</param>
        /// <param name="deviceID">device ID</param>
        /// <param name="hiModelRight">RH HI object</param>
        /// <param name="hiModelLeft">LH HI object</param>
        /// <returns>true/false if successfully stored on cloud</returns>
        public async Task<bool> UpdateUserConsent(string consentID, ConsentStatus status, string deviceID, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            const string urlStr = "api/patient";
            // The right instrument is added before the left, and a null side is skipped, so the
            // list holds zero, one or two entries. If both are null, an empty list is sent.
            List<HearingInstrumentDataModel> hearingInstrumentList = new List<HearingInstrumentDataModel>();
            if (hiModelRight != null)
                hearingInstrumentList.Add(hiModelRight);
            if (hiModelLeft != null)
                hearingInstrumentList.Add(hiModelLeft);

            // The body is an anonymous type, so its property names are the names the serializer
            // sees. Renaming them changes the request.
            var updateConsent = new
            {
                DeviceID = deviceID,
                HearingInstruments = hearingInstrumentList,
                ConsentModel = new ConsentModel
                {
                    ConsentID = consentID,
                    Status = status,
                },
            };
            // The generic argument is object because an anonymous type cannot be named.
            ServiceResponse response = await HttpHelperMethods.PutDataAsync<object, ServiceResponse>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, updateConsent);
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        /// <summary>
        /// Updates consent information to cloud
        /// </summary>
        /// <param name="consentID">Selected consent ID</param>
        /// <param name="optionalConsents">Selected consent IDs</param>
        /// <param name="deviceID">device ID</param>
        /// <param name="hiModelRight">RH HI object</param>
        /// <param name="hiModelLeft">LH HI object</param>
        /// <returns>true/false if successfully stored on cloud</returns>
        public async Task<bool> UpdateUserConsent(string consentID, string optionalConsents, string deviceID, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            const string urlStr = "api/patient";
            List<HearingInstrumentDataModel> hearingInstrumentList = new List<HearingInstrumentDataModel>();
            if (hiModelRight != null)
                hearingInstrumentList.Add(hiModelRight);
            if (hiModelLeft != null)
                hearingInstrumentList.Add(hiModelLeft);

            // Status is not set here, so it keeps whatever value ConsentModel gives it by default.
            // UpdateType is what tells this request apart from the status overload, which uses the
            // same URL.
            var updateConsent = new
            {
                DeviceID = deviceID,
                HearingInstruments = hearingInstrumentList,
                ConsentModel = new ConsentModel
                {
                    ConsentID = consentID,
                    OptionalConsents = optionalConsents,
                },
                UpdateType = "OptionalConsents",
            };
            ServiceResponse response = await HttpHelperMethods.PutDataAsync<object, ServiceResponse>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, updateConsent);
            // As in the status overload, a null reply or one failing IsSuccess passes false to
            // ValidateAndThrow.
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }
    }
}

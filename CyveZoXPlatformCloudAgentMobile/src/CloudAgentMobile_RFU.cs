using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyveZo.XPlatform.Helpers;
using CyveZo.XPlatform.CloudCommonData.Models;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    partial class CloudAgentMobile : IDisposable
    {
        /// <summary>
        /// Is RFU feature available on cloud
        /// </summary>
        /// <returns></returns>
        public async Task<bool> IsRFUFeatureAvailable()
        {
            // Same endpoint as the overload that takes hearing instrument data, but sent with no
            // query parameters, so the answer cannot depend on a particular paired instrument.
            const string urlStr = "api/rfu/feature";
            bool bRFUFeatureAvailable = false;
            // The bool is passed through ValidateAndThrow, so a false result goes through the same
            // check as any other response value.
            bRFUFeatureAvailable = await HttpHelperMethods.GetDataAsync<bool>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, null);
            return HttpHelperMethods.ValidateAndThrow(bRFUFeatureAvailable);
        }

        /// <summary>
        /// Remote Firmware Update related APIs
        /// </summary>
        public async Task<bool> IsRFUFeatureAvailable(HearingInstrumentDataModel hiData)
        {
            const string urlStr = "api/rfu/feature";
            bool bRFUFeatureAvailable = false;
            
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // With a null hiData the dictionary stays empty and the call is sent as a query with
            // no parameters, not as an error.
            if (hiData != null)
            {
                // Dictionary.Add throws on a duplicate key, so each key may be added only once per
                // request.
                dictionary.Add("HIID", hiData.HIID);
                dictionary.Add("BTAddress", hiData.BTAddress);
            }
            bRFUFeatureAvailable = await HttpHelperMethods.GetDataAsync<bool>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, dictionary);
            return HttpHelperMethods.ValidateAndThrow(bRFUFeatureAvailable);
        }

        /// <summary>
        /// Gets RFU cumulative release notes for multiple firmware from FUID to final one
        /// </summary>
        /// <param name="languageCode">User language</param>
        /// <param name="firmwareVersion">HA Firmware version</param>
        /// <param name="hiModelRight">Right paired HI data model</param>
        /// <param name="hiModelLeft">Left paired HI data model</param>
        /// <returns>List of RFU release notes</returns>
        public async Task<List<RFUReleaseNotesDataModel>> GetRFUReleaseNotes(string languageCode, string firmwareVersion, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            const string urlStr = "api/rfu";
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // languageCode and firmwareVersion are always added, even when null, so they are sent
            // on every request whichever instruments are paired.
            dictionary.Add("languageCode", languageCode);
            dictionary.Add("firmwareVersion", firmwareVersion);
            // The right and left keys are added independently, so a single paired instrument sends
            // only its own side.
            if (hiModelRight != null)
            {
                dictionary.Add("RightHIID", hiModelRight.HIID);
                dictionary.Add("RightBTAddress", hiModelRight.BTAddress);
                // LastFittedID is read through ToString, so a null LastFittedID here would throw
                // before any request is made.
                dictionary.Add("RightFittingID", hiModelRight.LastFittedID.ToString());
            }
            if (hiModelLeft != null)
            {
                dictionary.Add("LeftHIID", hiModelLeft.HIID);
                dictionary.Add("LeftBTAddress", hiModelLeft.BTAddress);
                dictionary.Add("LeftFittingID", hiModelLeft.LastFittedID.ToString());
            }

            RFUReleaseNotesDataModelCollection rfuReleaseNotes = await HttpHelperMethods.GetDataAsync<RFUReleaseNotesDataModelCollection>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, dictionary);
            // The null-conditional passes null to the check when the collection itself is missing,
            // so an empty body and a missing list are handled the same way.
            return HttpHelperMethods.ValidateAndThrow(rfuReleaseNotes?.ReleaseNotesList);
        }

        /// <summary>
        /// Gets package info details for RFU to the next one
        /// </summary>
        /// <param name="rfuID">Last successful RFUID, for 1st time Hi fitting we pass NULL</param>
        /// <param name="hiRight">Right paired HI data model</param>
        /// <param name="hiLeft">Left paired HI data model</param>
        /// <returns>Returns corresponding RFU package if available</returns>
        public async Task<RemoteFirmwareUpdateDataModel> GetRFUPackageData(string rfuID, HearingInstrumentDataModel hiRight, HearingInstrumentDataModel hiLeft)
        {
            const string urlStr = "api/rfu/package";
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // RFUID is always sent; for a first-time fitting it is null.
            dictionary.Add("RFUID", rfuID);
            if (hiRight != null)
            {
                // The right instrument is sent with suffix _1 and the left with _2; a lone left
                // instrument still uses _2.
                dictionary.Add("HIID_1", hiRight.HIID);
                dictionary.Add("BTAddress_1", hiRight.BTAddress);
                dictionary.Add("FittingID_1", hiRight.LastFittedID.ToString());
            }
            if (hiLeft != null)
            {
                dictionary.Add("HIID_2", hiLeft.HIID);
                dictionary.Add("BTAddress_2", hiLeft.BTAddress);
                dictionary.Add("FittingID_2", hiLeft.LastFittedID.ToString());
            }

            RemoteFirmwareUpdateDataModel rfuModel = await HttpHelperMethods.GetDataAsync<RemoteFirmwareUpdateDataModel>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, dictionary);
            // The null coalescing to null has no effect, so the check receives the model
            // unchanged.
            return HttpHelperMethods.ValidateAndThrow(rfuModel ?? null);
        }

        /// <summary>
        /// Called to update HI status during RFU, where this call stores the status
        /// </summary>
        /// <param name="rfuHIStatus">HIstatus</param>
        /// <returns></returns>
        public async Task<bool> UpdateRFUStatus(RemoteFirmwareUpdateDataModel rfuHIStatus)
        {
            const string urlStr = "api/hi/rfu";
            
            // The status model is posted as given, with no changes made to it here.
            ServiceResponse response = await HttpHelperMethods.PostDataAsync<RemoteFirmwareUpdateDataModel, ServiceResponse>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, rfuHIStatus);
            // A missing response and a response that is not a success both become false before
            // validation.
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }

        /// <summary>
        /// Gets the RFU statuses stored for the paired HIs
        /// </summary>
        /// <param name="rightHI">Paired RH HI</param>
        /// <param name="leftHI">Paired LH HI</param>
        /// <param name="DeviceID">Device ID</param>
        /// <returns>List of RFUs and corresponding statuses</returns>
        public async Task<List<RemoteFirmwareUpdateDataModel>> GetRFUStatus(HearingInstrumentDataModel rightHI, HearingInstrumentDataModel leftHI, string DeviceID)
        {
            const string urlStr = "api/hi/rfu";
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // DeviceID is always sent, even when null, together with the same _1 and _2 instrument
            // keys that the package request uses.
            dictionary.Add("DeviceID", DeviceID);
            if (rightHI != null)
            {
                dictionary.Add("HIID_1", rightHI.HIID);
                dictionary.Add("BTAddress_1", rightHI.BTAddress);
                dictionary.Add("FittingID_1", rightHI.LastFittedID.ToString());
            }
            if (leftHI != null)
            {
                dictionary.Add("HIID_2", leftHI.HIID);
                dictionary.Add("BTAddress_2", leftHI.BTAddress);
                dictionary.Add("FittingID_2", leftHI.LastFittedID.ToString());
            }
            
            RemoteFirmwareUpdateDataModelCollection RFUs = await HttpHelperMethods.GetDataAsync<RemoteFirmwareUpdateDataModelCollection>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, dictionary);
            // The null coalescing to null has no effect; a missing collection or a missing list
            // both reach the check as null.
            return HttpHelperMethods.ValidateAndThrow(RFUs?.RFUs ?? null);
        }
    }
}

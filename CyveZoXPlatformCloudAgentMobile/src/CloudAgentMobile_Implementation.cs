using System;
using System.Collections.Generic;
using System.Text;
using CyveZo.XPlatform.Helpers;
using System.Net.Http;
using System.Net.Http.Headers;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using System.Threading.Tasks;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    #region CloudAgentMobile Implementation

    internal partial class CloudAgentMobile : IDisposable
    {
        #region Token

        private static async Task<string> GetTokenAsync()
        {
            // With no token held yet, the agent logs in first with the licence the helper holds
            // (none before a licence is issued); the refresh below reads _Token.RefreshToken.
            if (_Token == null && await new CloudAgentMobile().LoginAsync(HttpHelperMethods.License ?? string.Empty) == null)
                throw new ServiceException(System.Net.HttpStatusCode.Unauthorized, "UnAuthorized"); // The login gave no token.
            if (await IsTokenExpired())
            {
                var parameters = new Dictionary<string, string> { { "RefreshToken", _Token.RefreshToken } };
                // The refreshed token replaces _Token before validation, so a failed refresh
                // leaves _Token holding the failed result for every later call.
                _Token = await HttpHelperMethods.GetDataAsync<Token>(null, AuthenticationType.RefreshToken, "api/device/token", parameters);

                // ValidateAndThrow passes its argument through here; a null token from the refresh
                // is turned into an Unauthorized ServiceException.
                if (HttpHelperMethods.ValidateAndThrow(_Token) == null)
                    throw new ServiceException(System.Net.HttpStatusCode.Unauthorized, "UnAuthorized"); // Unable to refresh the token.
            }

            return _Token.AccessToken;
        }

        private static async Task<bool> IsTokenExpired()
        {
            // The locally computed expiry is only a first check; when it says expired, the
            // server's clock gets the final say, which covers a phone whose clock runs ahead.
            var isExpired = _Token.IsExpired;
            if (isExpired)
            {
                // Any failure reaching the time service is swallowed and the local verdict stands,
                // so an unreachable server still leads to a refresh attempt.
                try
                {
                    // The time service is called unauthenticated, since the token being checked
                    // may no longer be valid.
                    var date = await HttpHelperMethods.GetDataAsync<DateTimeOffset>(null, AuthenticationType.Unauthenticated, "api/dtsvc");
                    isExpired = _Token.IsTokenExpired(date.UtcDateTime);
                }
                catch { }
            }
            return isExpired;
        }

        private async Task<Token> LoginAsync(string license)
        {
            // The licence is sent as Base64 of its UTF-8 bytes; for example "ab" becomes "YWI=".
            _Token = await HttpHelperMethods.GetDataAsync<Token>(Convert.ToBase64String(Encoding.UTF8.GetBytes(license)),
                        AuthenticationType.License, "api/device/token");
            return _Token;
        }

        public async Task<bool> Login(string license)
        {
            _Token = await LoginAsync(license);
            // Only a null token counts as a failed login; the token's contents are not checked
            // here.
            return HttpHelperMethods.ValidateAndThrow((_Token != null));
        }

        #endregion

        #region Device

        public async Task<string> RegisterDeviceAsync(MobileDeviceWithHearingInstruments model)
        {
            // Registration uses the stored access token directly without the expiry check in
            // GetTokenAsync, so it relies on a recent login.
            var result = await HttpHelperMethods.PostDataAsync<MobileDeviceWithHearingInstruments, MobileDeviceWithHearingInstruments>(_Token.AccessToken, AuthenticationType.Bearer, "api/device/register", model);
            // The DeviceID returned by the service is the result; a null response or null DeviceID
            // goes to ValidateAndThrow.
            return HttpHelperMethods.ValidateAndThrow(result?.DeviceID);
        }

        /// <summary>
        /// Like RegisterDeviceAsync, this sends _Token.AccessToken without refreshing it first.
        /// </summary>
        public async Task<bool> RegisterHIDeviceAsync(MobileDeviceWithHearingInstruments model)
        {
            var result = await HttpHelperMethods.PostDataAsync<MobileDeviceWithHearingInstruments, ServiceResponse>(_Token.AccessToken, AuthenticationType.Bearer, "api/device/hi", model);
            return HttpHelperMethods.ValidateAndThrow((result != null && result.IsSuccess()));
        }
        #endregion

        #region -- User Consent --
        /// <summary>
        /// Either hearing aid may be null; its serial number is then sent as null. The request
        /// always has five serial slots, and the unused ones are sent as empty strings.
        /// </summary>
        internal async Task<bool> UpdateOptionalConsents(string consentID, string optionalConsents, string deviceID, HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            var consentDetail = new ConsentDetail
            {
                ConsentID = consentID,
                DeviceID = deviceID,
                UserReply = optionalConsents,
                UserModifiedDateTime = DateTime.Now,
                SerialNumber1 = hiModelRight?.HISerialNumber,
                SerialNumber2 = hiModelLeft?.HISerialNumber,
                SerialNumber3 = "",
                SerialNumber4 = "",
                SerialNumber5 = ""
            };

            var response = await HttpHelperMethods.PostDataAsync<ConsentDetail, ServiceResponse>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/consent/update",
                        consentDetail);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));
        }
        #endregion

        #region --RFU--
        /// <summary>
        /// hiModelRight fills product slot 1 and hiModelLeft slot 2; slots 3 to 5 are always empty.
        /// </summary>
        internal async Task<List<RFUReleaseNotesDataModel>> GetRFUReleaseNotesAsync(string languageCode, string firmwareVersion,
                        HearingInstrumentDataModel hiModelRight, HearingInstrumentDataModel hiModelLeft)
        {
            var releaseNotesDetails = new ReleaseNotesDetails
            {
                LanguageCode = languageCode,
                FirmwareVersion = firmwareVersion,
                ProductCodeHI1 = hiModelRight?.HIProductCode,
                ProductCodeHI2 = hiModelLeft?.HIProductCode,
                ProductCodeHI3 = "",
                ProductCodeHI4 = "",
                ProductCodeHI5 = ""
            };

            var response = await HttpHelperMethods.PostDataAsync<ReleaseNotesDetails, List<RFUReleaseNotesDataModel>>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/RFU/getreleasenotes",
                        releaseNotesDetails);

            HttpHelperMethods.ValidateAndThrow(response);
            return response;
        }

        internal async Task<bool> UpdateRFUHIStatusAsync(RemoteFirmwareUpdateDataModel rfuHIStatus)
        {
            var response = await HttpHelperMethods.PostDataAsync<RemoteFirmwareUpdateDataModel, ServiceResponse>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/RFU/hieventupdate",
                        rfuHIStatus);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));
        }

        internal async Task<RemoteFirmwareUpdateDataModel> DownloadRFUAsync(string rfuID, HearingInstrumentDataModel hiRight, HearingInstrumentDataModel hiLeft)
        {
            // Serial numbers are zero-based here (SerialNumber0 is the right aid), unlike
            // ConsentDetail, which starts at 1.
            var rfu = new RFUDetail
            {
                RFUID = rfuID,
                SerialNumber0 = hiRight?.HISerialNumber,
                SerialNumber1 = hiLeft?.HISerialNumber,
                SerialNumber2 = "",
                SerialNumber3 = "",
                SerialNumber4 = "",
                ImageReqestIndex = hiRight?.HIImageRequestIndex ?? 0,
            };

            var response = await HttpHelperMethods.PostDataAsync<RFUDetail, RemoteFirmwareUpdateDataModel>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/RFU/download",
                        rfu);

            HttpHelperMethods.ValidateAndThrow(response);
            return response;
        }
        #endregion

        #region RFU Extn

        /// <summary>
        /// Both aids are required: a null rightHI or leftHI throws when its URL is built. DeviceID
        /// goes into the query string as given, without escaping.
        /// </summary>
        internal async Task<List<RemoteFirmwareUpdateDataModel>> GetRFUHIStatusAsync(HearingInstrumentDataModel rightHI, HearingInstrumentDataModel leftHI, string DeviceID)
        {
            var responseData = new List<RemoteFirmwareUpdateDataModel>();
            #region DeviceID
            const AuthenticationType authType = AuthenticationType.Bearer;
            var rightHIurl = $"api/RFU/getrfustatus?deviceID={DeviceID}&HIID={rightHI.HIID.ToString()}";
            var leftHIurl = $"api/RFU/getrfustatus?deviceID={DeviceID}&HIID={leftHI.HIID.ToString()}";
            #endregion

            // One token is fetched and reused for both requests, so no refresh happens between
            // them.
            var accessToken = await GetTokenAsync();

            var RightHIstatusObj = await HttpHelperMethods.GetDataAsync<RemoteFirmwareUpdateDataModel>(accessToken, authType, rightHIurl);
            // A null status for either side is skipped, so the list holds zero, one or two
            // entries, right before left.
            if (RightHIstatusObj != null)
                responseData.Add(RightHIstatusObj);

            var LeftHIstatusObj = await HttpHelperMethods.GetDataAsync<RemoteFirmwareUpdateDataModel>(accessToken, authType, leftHIurl);
            if (LeftHIstatusObj != null)
                responseData.Add(LeftHIstatusObj);

            return responseData;
        }

        internal async Task<bool> IsRemoteFirmwareUpdateServiceAvailableAsync()
        {
            var rfuStatus = await GetRFUStatusAsync();
            // Only status codes 1 and 6 count as available; a null status result gives false.
            return await Task.Run(() => rfuStatus?.RFUStatus == 1 || rfuStatus?.RFUStatus == 6);
        }

        internal async Task<bool> CanPerformRemoteFirmwareUpdateOnGivenHIAsync(HearingInstrumentDataModel hiData)
        {
            var header = new Dictionary<string, string>()
            {
                { "Accept-Language", string.Format("{0}-{1}", System.Globalization.CultureInfo.CurrentCulture.Name, System.Globalization.CultureInfo.CurrentCulture.Name) }
            };
            var response = await HttpHelperMethods.PostDataAsync<HearingInstrumentDataModel, ServiceResponse>(await GetTokenAsync(),
                                                          AuthenticationType.Bearer, "api/device/rfuallowed", hiData, header);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));

        }
        #endregion RFU Extn

        #region Coclear Pairing

        internal async Task<bool> UpdateCochlearPairingInformation(CochlearPairingInfoModel pairingInformation)
        {
            var response = await HttpHelperMethods.PostDataAsync<CochlearPairingInfoModel, ServiceResponse>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/cochlearpairing/update",
                        pairingInformation);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));
        }

        #endregion Coclear Pairing

        #region "Telekey"

        internal async Task<RemoteFineTuningRatingsModel> GetFittingRatingAsync(HearingInstrumentDataModel hiModelright, HearingInstrumentDataModel hiModelLeft)
        {
            var response = await HttpHelperMethods.GetDataAsync<RemoteFineTuningRatingsModel>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/telekey/rating/" + hiModelright.HIID.ToString() + "/" + hiModelLeft.HIID.ToString());

            HttpHelperMethods.ValidateAndThrow(response);
            return response;
        }

        internal async Task<bool> UpdateFittingRatingAsync(HearingInstrumentDataModel hiModelright,
                                                                    HearingInstrumentDataModel hiModelLeft,
                                                                    RemoteFineTuningRatingsModel updateModel)
        {
            var response = await HttpHelperMethods.PostDataAsync<RemoteFineTuningRatingsModel, ServiceResponse>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/telekey/rating/" + hiModelright.HIID.ToString() + "/" + hiModelLeft.HIID.ToString(),
                        updateModel);
            return HttpHelperMethods.ValidateAndThrow((response != null && response.IsSuccess()));
        }

        internal async Task<string> GetClientLicenseAsync(AppLicenseRequestModel licenseRequest)
        {
            var response = await HttpHelperMethods.PostDataAsync<AppLicenseRequestModel, string>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/telekey/getclientlicense",
                        licenseRequest);

            HttpHelperMethods.ValidateAndThrow(response);
            return response;
        }

        internal async Task<string> RenewClientLicenseAsync(string expiredLicense)
        {
            var response = await HttpHelperMethods.PostDataAsync<string, string>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        "api/telekey/renew",
                        expiredLicense);

            HttpHelperMethods.ValidateAndThrow(response);
            return response;
        }

        internal async Task<bool> IsTelekeyEnabledAsync(HearingInstrumentDataModel hiModel)
        {
            var response = await HttpHelperMethods.GetDataAsync<bool>(
                                await GetTokenAsync(),
                                AuthenticationType.Bearer,
                                $"api/telekey/isenabled/?HIId={hiModel.HIID.ToString()}");

            // The response is a non-nullable bool, so the result of validation does not decide the
            // return value here.
            HttpHelperMethods.ValidateAndThrow(response);
            return response;
        }

        #endregion

        // Left out: repeat of the dispose pattern; the fuller copy in CloudAgentMobile_DeviceDataAndServiceRequests.cs is built.
#if false
        #region IDisposable Support
        /// <summary>
        /// Disposing only sets the flag; no resources are released, and repeated calls have no
        /// further effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
#endif

    }
    #endregion
}

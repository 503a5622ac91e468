/*
 * Queries the cloud for the state of its remote firmware update service, which
 * IsRemoteFirmwareUpdateServiceAvailableAsync turns into a yes or no.
 */
using System;
using System.Threading.Tasks;
using CyveZo.XPlatform.CloudAgentMobile.Models;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    partial class CloudAgentMobile : IDisposable
    {
        /// <summary>
        /// Asks the cloud for the state of its remote firmware update service.
        /// </summary>
        internal async Task<RFUServiceStatusResponseModel> GetRFUStatusAsync()
        {
            // GetTokenAsync may log in or refresh the token before this request, unlike the
            // methods that read _Token.AccessToken directly.
            var response = await HttpHelperMethods.GetDataAsync<RFUServiceStatusResponseModel>(
                        await GetTokenAsync(),
                        AuthenticationType.Bearer,
                        CloudAgentConstStrings.GetRFUServiceStatusService);
            return HttpHelperMethods.ValidateAndThrow(response);
        }
    }
}

/*
 * Sends the cochlear pairing model to the cloud patient endpoint by HTTP PUT, authorized with the
 * current bearer access token, and reduces the service reply to a success flag.
 */
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using CyveZo.XPlatform.Helpers;
using System;
using System.Threading.Tasks;

namespace CyveZo.XPlatform.CloudAgentMobile
{
    partial class CloudAgentMobile : IDisposable
    {
        /// <summary>
        /// Sets cochlear awareness notification data.
        /// </summary>
        /// <param name="pairingInformation">Cochlear pairing data model</param>
        /// <returns>true/false based on error response</returns>
        public async Task<bool> SetCochlearAwarenessNotificationData(CochlearPairingInfoModel pairingInformation)
        {
            const string urlStr = "api/patient";
            ServiceResponse response = await HttpHelperMethods.PutDataAsync<CochlearPairingInfoModel, ServiceResponse>(_Token.AccessToken, AuthenticationType.Bearer, urlStr, pairingInformation);

            // A null reply and a reply whose IsSuccess is false both pass false to
            // ValidateAndThrow, so only a present, successful response counts as success.
            return HttpHelperMethods.ValidateAndThrow(response != null && response.IsSuccess());
        }
    }
}

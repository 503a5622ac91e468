/*
 * License request body for the mobile app, sent by RequestLicenseAsync. It overrides ClientID to
 * always return MobileApp and adds the hearing instruments to the request.
 */
using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.CloudCommonData.Models;
using System.Collections.Generic;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    public class AppLicenseRequestModel : ClientLicenseRequestModel
    {
        public override ClientID ClientID
        {
            get
            {
                return ClientID.MobileApp;
            }
        }
        
        public List<HearingInstrumentDataModel> HearingInstruments { get; set; }
    }
}

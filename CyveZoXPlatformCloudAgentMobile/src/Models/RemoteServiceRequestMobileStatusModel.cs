using CyveZo.XPlatform.CloudCommonData;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    /// <summary>
    /// Defines the status information created/updated by the end user.... this is apart of the request information.
    /// </summary>
    public class RemoteServiceRequestMobileStatusModel
    {
        #region Public Properties

        /// <summary>
        /// The remote service request ID... Linked to the remote service request
        /// </summary>
        /// <value>The RSRID.</value>
        public string RSRID { get; set; }

        /// <summary>
        /// The status of the remote service request
        /// </summary>
        public RSRStatus RSRStatus { get; set; }//for end user, there are some status defined in API spec.           

        /// <summary>
        /// Gets or sets the RSR package.
        /// </summary>
        /// <value>The RSR package.</value>
        public string RSRPackage { get; set; }//package remote support requested.

        /// <summary>
        /// Gets or sets the Dispenser message.
        /// </summary>
        /// <value>The Dispenser message.</value>
        public string DispenserMsg { get; set; }//message sent by dispenser for the RSR.

        public static RemoteServiceRequestMobileStatusModel FromJson(string json) => Serializer.Deserialize<RemoteServiceRequestMobileStatusModel>(json);

        #endregion
    }
}

using System;
using Newtonsoft.Json;

namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// The cloud's access token with its refresh token and expiry, and the licence it was issued
    /// for. Id is the older name of the access token.
    /// </summary>
    public class Token
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTimeOffset ExpiresOn { get; set; }

        [JsonIgnore]
        public string Id
        {
            get { return AccessToken; }
            set { AccessToken = value; }
        }

        [JsonIgnore]
        public string License { get; set; }

        [JsonIgnore]
        public bool IsExpired => IsTokenExpired(DateTime.UtcNow);

        /// <summary>
        /// True from the expiry instant on, as seen at the given UTC time.
        /// </summary>
        public bool IsTokenExpired(DateTime utcNow)
        {
            return utcNow >= ExpiresOn.UtcDateTime;
        }
    }
}

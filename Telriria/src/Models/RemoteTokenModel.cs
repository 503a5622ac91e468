/*
 * Carries a device token and a release status as strings under the JSON keys "deviceToken" and
 * "releaseStatus"; the empty constructor leaves both null.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Telriria.Models
{
    [Serializable]
	public class RemoteTokenModel
	{
		public RemoteTokenModel ()
		{
            
        }

        [JsonProperty(PropertyName="deviceToken")]
        public string DeviceToken { get; set; }
        [JsonProperty(PropertyName = "releaseStatus")]
    	public string ReleaseStatus { get; set; }
    }
}

/*
 * A JSON-mapped holder for a single string read from or written to the key "target".
 */
using System;
using Newtonsoft.Json;

namespace Telriria.Models
{
	[Serializable]
	public class LastTargetUsageModel
	{
		[JsonProperty("target")]
		public string Target { get; set; }
    }
}

/*
 * Shared base for stored log records: an indexed log timestamp, which the uploader uses both to
 * order and to match rows, and an upload flag that is kept out of JSON.
 */
using System;
using Newtonsoft.Json;
using SQLite;
using LogTracker;

namespace Telriria.LogTracker.Entities
{
    public abstract class BaseLogItem : LogItem
    {
		internal static int Version
		{
			get
			{
				return 5;
			}
		}
		
        [JsonProperty("log_timestamp"), Column("log_timestamp"), Indexed]
        public DateTime LogTimestamp { get; set; }

        [JsonIgnore]
        [Column("uploaded")]
        public bool Uploaded { get; set; }
    }
}

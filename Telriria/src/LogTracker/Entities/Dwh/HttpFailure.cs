/*
 * Records a failed or timed-out HTTP call as a row in HTTP_FAILURE, uploaded to the httpFailures
 * endpoint under the http_failures array key. The static constructor registers the type with
 * LogItemsTracker the first time the class is used. Each factory returns without logging when the
 * HttpFailureLog configuration item is hidden; otherwise it creates a populated item, sets
 * endpoint and status, and calls Log.
 */
using Telriria.Helpers;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.Providers;
using LogTracker;
using Newtonsoft.Json;
using SQLite;

namespace Telriria.LogTracker.Entities.Dwh
{
	[UploadEndPoint("httpFailures")]
	[JsonArrayKey("http_failures")]
	[Table("HTTP_FAILURE")]
	public class HttpFailure : DwhLogItem
	{
		/// <summary>
		/// Runs once, before the first static call such as LogFailure, so the type is registered
		/// before its first Log.
		/// </summary>
		static HttpFailure()
		{
			LogItemsTracker.Register<HttpFailure>();
		}

		[JsonProperty("endpoint")]
		[Column("endpoint")]
		public string Endpoint { get; set; }

		[JsonProperty("http_status_code")]
		[Column("http_status_code")]
		public int StatusCode { get; set; }

		public override int Log()
		{
			return base.Log();
		}

		public static void LogFailure(string endpoint, int statusCode)
		{

			// A hidden configuration item only writes a diagnostic note; no record is created.
			if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.HttpFailureLog))
			{
				AppConfigurationProvider.Instance.Log("LogFailure() Disabled", nameof(LogFailure));
				return;
			}
			var item = CreateItem<HttpFailure>();
			item.Endpoint = endpoint;
			item.StatusCode = statusCode;
			item.Log();
		}

		public static void LogTimeout(string endpoint)
		{
			if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.HttpFailureLog))
			{
				AppConfigurationProvider.Instance.Log("LogTimeout() Disabled", nameof(LogTimeout));
				return;
			}
			var item = CreateItem<HttpFailure>();
			item.Endpoint = endpoint;
			// -1 marks a timeout, since no HTTP status was received.
			item.StatusCode = -1;

			item.Log();
		}
	}
}

/*
 * A usage-statistics log record stored in the USAGEITEM table and sent as JSON. CreateItem stamps
 * the side and time. Log fills in the device serial and app version just before saving.
 * GetTodayUsageItems reads back today's rows for the serials of the currently paired device.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SdkManager;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using UsageStatistics.Models;

namespace Telriria.LogTracker.Entities.Stats
{
	[Table("USAGEITEM")]
	public class UsageItem : BaseLogItem
	{

		/// <summary>
		/// Each construction registers the type with the tracker, including the instances SQLite
		/// builds when reading rows.
		/// </summary>
		public UsageItem() : base()
		{
			global::LogTracker.LogItemsTracker.Register<UsageItem>();
		}

		[PrimaryKey, AutoIncrement, NotNull]
		[JsonIgnore]
		public override int ID_key { get; set; }

		[JsonProperty("day"), Column("day")]
		[JsonConverter(typeof(UsageDateTimeConverter))]
		public DateTime Day { get; set; }

		[JsonProperty("hour"), Column("hour")]
		public int Hour { get; set; }

		[JsonProperty("haSerial"), Column("haSerial")]
		public string HaSerial { get; set; }

		[JsonProperty("haSide"), Column("haSide")]
		[JsonConverter(typeof(StringEnumConverter))]
		public SideType HaSide { get; set; }

		[JsonProperty("usage"), Column("usage")]
		public decimal Usage { get; set; }

		[JsonProperty("distributionId"), Column("distributionId")]
		public string DistributionId { get; set; }

		[JsonProperty("oem"), Column("oem")]
		public string Oem { get; set; }

		[JsonProperty("appVersion"), Column("appVersion")]
		public string AppVersion { get; set; }

		/// <summary>
		/// LogTimestamp is set here, once, so every save of the same instance keeps that first
		/// timestamp.
		/// </summary>
		public static UsageItem CreateItem(SideType side)
		{
			UsageItem retVal = new UsageItem()
			{
				HaSide = side,
				LogTimestamp = DateTime.Now,
			};
			return retVal;
		}

		/// <summary>
		/// The serial is read for the item's side, so HaSide must be set before this runs.
		/// </summary>
		protected void Populate()
		{
			var device = SDKManager.Instance.PairedDevice;
			this.HaSerial = this.HaSide == SideType.left ? device.Info?.SerialNumberLeft : device.Info?.SerialNumberRight;
			this.AppVersion = App.AppVersion;
		}

		/// <summary>
		/// Populates first so the serial and version reflect the device paired at save time, not
		/// when the item was created.
		/// </summary>
		public override int Log() {
			this.Populate();
			return base.Log();
		}

		/// <summary>
		/// If the query throws, the exception is swallowed and the list stays empty, because
		/// AddRange only runs after ToList succeeds.
		/// </summary>
		public static List<UsageItem> GetTodayUsageItems()
		{

			var retVal = new List<UsageItem>();

			var HASerials = HaSerials();
			var now = DateTime.Now;
			using (var conn = global::LogTracker.LogItemsTracker.CreateConnection())
			{
				try
				{
					conn.RunInTransaction(() =>
					{
						// IsTodayUsageItem compares the Day column, not LogTimestamp, with today's
						// local date.
						var items = conn.Table<UsageItem>().Where(IsTodayUsageItem);
						retVal.AddRange(items.ToList());
					});
				}
				catch (Exception ex)
				{ }
			}

			// Clean up un-paired HA Usage items
			retVal.RemoveAll(item => !HASerials.Contains(item?.HaSerial));

			return retVal;
		}

		/// <summary>
		/// Null serials are removed, so with no paired device the list is empty and every loaded
		/// item is filtered out.
		/// </summary>
		private static List<String> HaSerials() {
			var serials = new List<String>();
			serials.Add(SDKManager.Instance.PairedDevice?.Info?.SerialNumberLeft);
			serials.Add(SDKManager.Instance.PairedDevice?.Info?.SerialNumberRight);
			serials.RemoveAll(item => item == null);
			return serials;
		}

		private static Boolean IsTodayUsageItem(UsageItem usageItem)
		{
			var now = DateTime.Now;
			return usageItem?.Day.Date == now.Date;
		}
	}

	/// <summary>
	/// Writes Day as date only, for example "2021-03-04", dropping the time of day.
	/// </summary>
	public class UsageDateTimeConverter : IsoDateTimeConverter
	{

		public UsageDateTimeConverter() : base()
		{
			this.DateTimeFormat = "yyyy-MM-dd";
		}
	}
}

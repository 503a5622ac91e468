/*
 * Logs booked store appointments to the STORE table, uploaded to storeEvents under the
 * store_events array key. LogBookAppointment honours the BookAppointmentLog configuration switch
 * and splits the appointment time into separate local date and time strings.
 */
using System;
using Telriria.Helpers;
using Telriria.Providers;
using LogTracker;
using Newtonsoft.Json;
using SQLite;

namespace Telriria.LogTracker.Entities.Dwh
{
	[UploadEndPoint("storeEvents")]
	[JsonArrayKey("store_events")]
	[Table("STORE")]
	public class Store : DwhLogItem
	{
		static Store()
		{
			LogItemsTracker.Register<Store>();
		}

		[JsonProperty("appointment_date")]
		[Column("appointment_date")]
		public string AppointmentDate { get; set; }

		[JsonProperty("appointment_time")]
		[Column("appointment_time")]
		public string AppointmentTime { get; set; }

		[JsonProperty("store_id")]
		[Column("store_id")]
		public string StoreId { get; set; }

		/// <summary>
		/// Always serialized as "Id" with value 1 and never stored as a column.
		/// </summary>
		[JsonProperty("Id")]
		[Ignore]
		public int FakeId { get { return 1; } }

		public static void LogBookAppointment(DateTime date, string storeId)
		{
			if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.BookAppointmentLog))
			{
				AppConfigurationProvider.Instance.Log("Store.Log() BookAppointment Disabled", nameof(LogBookAppointment));
				return;
			}
			var item = CreateItem<Store>();
			// Both strings use local time; a local 2:05 PM becomes "14:05" through the 24-hour
			// "HH:mm" pattern.
			item.AppointmentDate = date.ToLocalTime().ToString("yyyy-MM-dd");
			item.AppointmentTime = date.ToLocalTime().ToString("HH:mm");
			item.StoreId = storeId;
			item.Log();
		}
	}
}

/*
 * JSON model for a store entry with its ids, online-booking flag, status, employee choice and
 * slots.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Telriria.Models
{
	public class StoreUS
	{
		[JsonProperty("storeId")]
		public string StoreId { get; set; }
		[JsonProperty("clinicId")]
		public string ClinicId { get; set; }
		[JsonProperty("parentcoId")]
		public string ParentcoId { get; set; }
		[JsonProperty("OLBenabled")]
		public bool OlBenabled { get; set; }
		[JsonProperty("status")]
		public string status { get; set; }
		private Employee _EmployeeInfo;
		public Employee EmployeeInfo
		{
			get
			{
				// The first read stores Employee.NoPreference in the backing field, and later
				// reads return that same object unless the field was already filled.
				return _EmployeeInfo ?? (_EmployeeInfo = Employee.NoPreference);
			}
		}
		[JsonProperty("slots")]
		public List<BaseSlot> Slots { get; set; }
	}
}

/*
 * Base for log records that are stored as SQLite rows and also serialized to JSON under the
 * snake_case names in the attributes. Populate fills the context every record shares: country and
 * language, tracking id, app version, local timestamp, the paired device's serial and manufacturer
 * when known, and OS version, model and platform. Subclasses build instances through CreateItem,
 * which runs Populate first. Callers then set their own fields and call Log.
 */
using LogTracker;
using Newtonsoft.Json;
using SQLite;
using System;
using Xamarin.Essentials;

namespace Telriria.LogTracker.Entities.Dwh
{
	public class DwhLogItem : BaseLogItem
	{
		/// <summary>
		/// Auto-incremented SQLite primary key. It is kept out of the uploaded JSON.
		/// </summary>
		[JsonIgnore]
		[AutoIncrement]
		[NotNull]
		[PrimaryKey]
		public override int ID_key { get; set; }

		/// <summary>
		/// Overridden only to attach Ignore and JsonIgnore, so message is neither a column nor a
		/// JSON field; the value still lives in the base class.
		/// </summary>
		[JsonIgnore]
		[Ignore]
		public override string message
		{
			get { return base.message; }
			set { base.message = value; }
		}

		[JsonProperty("country")]
		[Column("country")]
		public virtual string Country { get; set; }

		[JsonProperty("language")]
		[Column("language")]
		public virtual string Language { get; set; }

		[JsonProperty("device_token")]
		[Column("device_token")]
		public string DeviceToken { get; set; }

		[JsonProperty("installation_number")]
		[Column("installation_number")]
		public string InstallationNumber { get; set; }

		[JsonProperty("app_version")]
		[Column("app_version")]
		public string AppVersion { get; set; }

		[JsonProperty("user_id")]
		[Column("user_id")]
		public string UserId { get; set; }

		[JsonProperty("os_version")]
		[Column("os_version")]
		public string OsVersion { get; set; }

		[JsonProperty("device_type")]
		[Column("device_type")]
		public string DeviceType { get; set; }

		[JsonProperty("ID_HearingAids")]
		[Column("ID_HearingAids")]
		public string IdHearingAids { get; set; }

		[JsonProperty("manufacturer")]
		[Column("manufacturer")]
		public string HAManufacturer { get; set; }

		[JsonProperty("platform")]
		[Column("platform")]
		public string PlatformString { get; set; }

		public override int Log()
		{
			return base.Log();
		}

		protected virtual void Populate()
		{
			Country = App.LanguageCodeProvider.LanguageDescriptor.CountryCode;
			Language = App.LanguageCodeProvider.LanguageDescriptor.LanguageCode;
			InstallationNumber = MyStorageManager.RetrieveTrackingId();
			AppVersion = App.AppVersion;
			LogTimestamp = DateTime.Now;
			// Serial and manufacturer are set only when the SDK has them; otherwise they stay null
			// and go out as null fields.
			if (SdkManager.SDKManager.Instance.PairedDevice != null && SdkManager.SDKManager.Instance.PairedDevice.Info != null)
			{
				IdHearingAids = SdkManager.SDKManager.Instance.PairedDevice.Info.SerialNumber;
			}
			if (SdkManager.SDKManager.Instance.Manufacturer != null)
			{
				HAManufacturer = SdkManager.SDKManager.Instance.Manufacturer.NameKey;
			}
			OsVersion = DeviceInfo.VersionString;
			DeviceType = DeviceInfo.Model;
			PlatformString = DwhLogItemEnumConverters.ToPlatformString(DeviceInfo.Platform);
		}

		/// <summary>
		/// Subclasses call this instead of new so Populate runs before any caller-set field; T
		/// needs a parameterless constructor.
		/// </summary>
		protected static T CreateItem<T>() where T : DwhLogItem, new()
		{
			var item = new T();
			item.Populate();
			return item;
		}
	}

	public static class DwhLogItemEnumConverters
	{
		/// <summary>
		/// iOS and Android map to the name of the matching Platform member; any other platform
		/// yields "none".
		/// </summary>
		public static string ToPlatformString(this DevicePlatform platform)
		{
			if (platform == DevicePlatform.iOS)
				return Enum.GetName(typeof(Platform), Platform.iOS);
			else if (platform == DevicePlatform.Android)
				return Enum.GetName(typeof(Platform), Platform.Android);
			return "none";
		}
	}
}

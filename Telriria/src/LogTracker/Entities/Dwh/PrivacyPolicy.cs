/*
 * Logs privacy consent decisions to PRIVACY_POLICY, uploaded to uploadPrivacy under the
 * privacy_policy array key. LogAcceptance writes one granted or denied record for a single consent
 * type. LogDenyAll writes a denied record for each of three consent types. Both return early when
 * the PrivacyPolicyAcceptanceLog configuration item is hidden. The country and language arguments
 * only fill values that Populate left null.
 */
using System;
using Telriria.Helpers;
using Telriria.Providers;
using LogTracker;
using Newtonsoft.Json;
using SQLite;

namespace Telriria.LogTracker.Entities.Dwh
{
	[UploadEndPoint("uploadPrivacy")]
	[JsonArrayKey("privacy_policy")]
	[Table("PRIVACY_POLICY")]
	public class PrivacyPolicy : DwhLogItem
	{
		static PrivacyPolicy()
		{
			LogItemsTracker.Register<PrivacyPolicy>();
		}

		[JsonProperty("acceptance")]
		[Column("acceptance")]
		public string AcceptanceString { get; set; }

		[JsonProperty("consent_type")]
		[Column("consent_type")]
		public string ConsentTypeString { get; set; }

		[JsonProperty("consent_version")]
		[Column("consent_version")]
		public string ConsentVersion { get; set; }

		public override int Log()
		{
			return base.Log();
		}

		public static void LogDenyAll(string version = null, string country = null, string language = null)
		{
			if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PrivacyPolicyAcceptanceLog))
			{
				AppConfigurationProvider.Instance.Log("PrivacyPolicy.LogAcceptance() LogAcceptance Disabled", nameof(LogDenyAll));
				return;
			}
			// One populated instance is reused for all three Log calls, so they share timestamp,
			// version and locale; only ConsentTypeString changes between calls.
			var item = CreateItem<PrivacyPolicy>();
			item.AcceptanceString = "denied";
			item.ConsentVersion = version;
			item.ConsentTypeString = GetConsentTypeString(ConsentType.sensitive_data);
			PopulateItemWithCountryAndLanguage(item, country, language);
			item.Log();
			item.ConsentTypeString = GetConsentTypeString(ConsentType.promotional_information);
			item.Log();
			item.ConsentTypeString = GetConsentTypeString(ConsentType.commercial_profiling);
			item.Log();
		}

		public static void LogAcceptance(bool policyGranted, ConsentType consentType = ConsentType.BeforeGDPR, string version = null, string country = null, string language = null)
		{
			if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PrivacyPolicyAcceptanceLog))
			{
				AppConfigurationProvider.Instance.Log("PrivacyPolicy.LogAcceptance() LogAcceptance Disabled", nameof(LogAcceptance));
				return;
			}
			var item = CreateItem<PrivacyPolicy>();
			item.AcceptanceString = policyGranted ? "granted" : "denied";
			item.ConsentVersion = version;
			item.ConsentTypeString = GetConsentTypeString(consentType);
			PopulateItemWithCountryAndLanguage(item, country, language);
			item.Log();
		}

		private static void PopulateItemWithCountryAndLanguage(PrivacyPolicy item, string country, string language)
		{
			// Caller values are only a fallback. If Populate set Country to "IT" and the caller
			// passes "DE", the record keeps "IT"; "DE" is used only when the provider gave null.
			item.Country = item.Country ?? country;
			item.Language = item.Language ?? language;
		}

		private static string GetConsentTypeString(ConsentType consent)
		{
			// BeforeGDPR leaves consent_type null. Any other value becomes its member name, e.g.
			// sensitive_data gives "sensitive_data". If GetName throws, the result is also null.
			if (consent == ConsentType.BeforeGDPR)
				return null;
			try
			{
				return Enum.GetName(typeof(ConsentType), consent);
			}
			catch
			{
				return null;
			}
		}
	}
}

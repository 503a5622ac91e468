/*
 * Reads and writes the app's persisted settings, identifiers and usage records through the shared
 * TelririaStorageManager instance. Most methods are a getter, setter and remover around one key.
 * Several getters create a default value and store it on first read, so later callers see the same
 * stored entry. Appointment writes, fitting-date writes and the installation-id map add extra
 * steps: they update the shared TelririaRuleRequest, filter by country, or key entries by region
 * code and migrate an older single-value key into that map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Telriria.LogTracker.Entities.Stats;
using Telriria.Models;
using Telriria.RuleEngine;
using Telriria.ViewModels;
using WelriLin;
using SdkManager;
using UsageStatistics.Models;
using StorageManager;
using Telriria.Helpers;

namespace Telriria
{
    /// <summary>
    /// Static facade over TelririaStorageManager.Instance: each pair of methods reads and writes
    /// one fixed key, so renaming a key string orphans whatever is already stored under the old
    /// name.
    /// </summary>
    public class MyStorageManager
    {
        public static Version GetAppVersion()
        {
            var versionString = TelririaStorageManager.Instance.ObjectForKey<string>("APPLICATION_VERSION_KEY");
            // A missing or empty string falls back to "1.0", so a first run reads as version 1.0;
            // a stored string that Version cannot parse makes the constructor throw.
            if (versionString == null || versionString.Length == 0)
            {
                versionString = "1.0";
            }
            return new Version(versionString);
        }

        public static void SaveAppVersion(Version version)
        {
            TelririaStorageManager.Instance.SetObjectForKey(version.ToString(), "APPLICATION_VERSION_KEY");
        }

        public static Version GetAppLastVersion()
        {
            var versionString = TelririaStorageManager.Instance.ObjectForKey<string>("APPLICATION_LAST_VERSION_KEY");
            // Same fallback as GetAppVersion: with no stored last version the result is 1.0.
            if (versionString == null || versionString.Length == 0)
            {
                versionString = "1.0";
            }
            return new Version(versionString);
        }

        internal static void SaveBatteryType(BatteryType? batteryType)
        {
            TelririaStorageManager.Instance.SetObjectForKey(batteryType, "BATTERY_TYPE");
        }

        public static BatteryType? GetBatteryType()
        {
            return TelririaStorageManager.Instance.ObjectForKey<BatteryType?>("BATTERY_TYPE");
        }

        public static void SaveAppLastVersion(Version version)
        {
            TelririaStorageManager.Instance.SetObjectForKey(version.ToString(), "APPLICATION_LAST_VERSION_KEY");
        }

        public static WhatsNew GetVisibilityWhatsNew()
        {
            return TelririaStorageManager.Instance.ObjectForKey<WhatsNew>("WHATS_NEW_VISIBILITY");
        }

        public static void SaveVisibilityWhatsNew(WhatsNew whatsNew)
        {
            TelririaStorageManager.Instance.SetObjectForKey(whatsNew, "WHATS_NEW_VISIBILITY");
        }

        public static HearingAidLocation GetHearingAidLocation()
        {
            return TelririaStorageManager.Instance.ObjectForKey<HearingAidLocation>("HEARING_AID_LOCATION");
        }

        public static void SaveHearingAidLocation(HearingAidLocation location)
        {
            TelririaStorageManager.Instance.SetObjectForKey(location, "HEARING_AID_LOCATION");
        }


        /// <summary>
        /// The onboarding and popup flags are only ever set to true by this class; none of its
        /// methods clears them.
        /// </summary>
        public static bool GetOnboardingPairingFlowStarted()
        {
            return TelririaStorageManager.Instance.BoolForKey("PAIRING_FLOW_STARTED");
        }

        public static void OnboardingPairingFlowStarted()
        {
            TelririaStorageManager.Instance.SetBoolForKey(true, "PAIRING_FLOW_STARTED");
        }

        public static bool GetPairingFlowEnded()
        {
            return TelririaStorageManager.Instance.BoolForKey("PAIRING_FLOW_ENDED");
        }

        public static void PairingFlowEnded()
        {
            TelririaStorageManager.Instance.SetBoolForKey(true, "PAIRING_FLOW_ENDED");
        }

        public static bool AreShowedPopupFirstTime()
        {
            return TelririaStorageManager.Instance.BoolForKey("POPUP_FIRST_TIME");
        }

        public static void SetShowedPopupFirstTime()
        {
            TelririaStorageManager.Instance.SetBoolForKey(true, "POPUP_FIRST_TIME");
        }


        /// <summary>
        /// The caller's key is used as is, so SDK entries share one key space with the fixed keys
        /// in this class.
        /// </summary>
        public static string GetSdkManagerData(string key)
        {
            return TelririaStorageManager.Instance.ObjectForKey<string>(key);
        }

        public static void SaveSdkManagerData(string key, string value)
        {
            TelririaStorageManager.Instance.SetObjectForKey(value, key);
        }

        public static Account RetrieveAccount()
        {
            // The account is stored encrypted; reading passes the same secret string that
            // SaveAccount writes with.
            return TelririaStorageManager.Instance.DecryptedObjectForKey<Account>("ACCOUNT_KEY", "ENCRYPTION_SECRET_PLACEHOLDER");
        }

        public static void SaveAccount(Account account)
        {
            TelririaStorageManager.Instance.SetEncryptedObjectForKey(account, "ACCOUNT_KEY", "ENCRYPTION_SECRET_PLACEHOLDER");
        }

        public static void RemoveSavedAccount()
        {
            // Deletes the encrypted account entry entirely, so RetrieveAccount has nothing stored
            // to decrypt afterwards.
            TelririaStorageManager.Instance.RemoveObjectForKey("ACCOUNT_KEY");
        }

        public static IReadOnlyDictionary<InfoKey, string> RetrieveSavedHearingAidInfo()
        {
            return TelririaStorageManager.Instance.ObjectForKey<IReadOnlyDictionary<InfoKey, string>>("HAINFO_KEY");
        }

        public static void SaveHearingAidInfo(IReadOnlyDictionary<InfoKey, string> informations)
        {
            TelririaStorageManager.Instance.SetObjectForKey(informations, "HAINFO_KEY");
        }

        public static void RemoveHearingAidInfo()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("HAINFO_KEY");
        }

        public static TelririaRuleRequest RetrieveSavedRuleRequest()
        {
            // On the first read with nothing stored, an empty request is created and saved, so
            // later reads load the stored one instead of building a fresh default.
            var request = TelririaStorageManager.Instance.ObjectForKey<TelririaRuleRequest>("RULEREQUEST_KEY");
            if (request == null)
            {
                request = new TelririaRuleRequest();
                TelririaStorageManager.Instance.SetObjectForKey(request, "RULEREQUEST_KEY");
            }
            return request;
        }

        public static void UpdateSavedRuleRequest(TelririaRuleRequest req)
        {
        }



        static string GetHourlyUsageItemKeyBySide(SideType side)
        {
            // Any side other than left maps to the right key, e.g. SideType.right gives
            // HOURLYUSAGE_RIGHT_KEY.
            return side == SideType.left ? "HOURLYUSAGE_LEFT_KEY" : "HOURLYUSAGE_RIGHT_KEY";
        }

        public static DailyUsageItem RetrieveSavedHourlyUsageItem(SideType side)
        {
            var key = GetHourlyUsageItemKeyBySide(side);
            return TelririaStorageManager.Instance.ObjectForKey<DailyUsageItem>(key);
        }

        public static void UpdateSavedHourlyUsageItem(SideType side, DailyUsageItem usageItem)
        {
            // Each side has its own entry, so updating one side leaves the other side's stored
            // item untouched.
            var key = GetHourlyUsageItemKeyBySide(side);

            TelririaStorageManager.Instance.SetObjectForKey(usageItem, key);
        }

        public static void ResetSavedHourlyUsageItems()
        {
            // Both sides are cleared; these two keys are the only ones the hourly getters and
            // setters use.
            TelririaStorageManager.Instance.RemoveObjectForKey(GetHourlyUsageItemKeyBySide(SideType.left));
            TelririaStorageManager.Instance.RemoveObjectForKey(GetHourlyUsageItemKeyBySide(SideType.right));
        }

        static string GetPartialUsageForSlotKeyBySide(SideType side)
        {
            return side == SideType.left ? "PARTIALUSAGE_LEFT_KEY" : "PARTIALUSAGE_RIGHT_KEY";
        }

        public static IPartialEstimatedUsageForSlot RetrievePartialUsageForSlot(SideType side)
        {
            var key = GetPartialUsageForSlotKeyBySide(side);
            // The stored value is read as the concrete PartialEstimatedUsageForSlot type, although
            // the method returns the interface and UpdatePartialUsageForSlot accepts the
            // interface.
            return TelririaStorageManager.Instance.ObjectForKey<PartialEstimatedUsageForSlot>(key);
        }

        public static void UpdatePartialUsageForSlot(SideType side, IPartialEstimatedUsageForSlot usageItem)
        {
            var key = GetPartialUsageForSlotKeyBySide(side);

            TelririaStorageManager.Instance.SetObjectForKey(usageItem, key);
        }

        public static void ResetPartialUsageForSlot()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey(GetPartialUsageForSlotKeyBySide(SideType.left));
            TelririaStorageManager.Instance.RemoveObjectForKey(GetPartialUsageForSlotKeyBySide(SideType.right));
        }

        public static void SaveRemoteFirmwarePackages(RemoteFirmwarePackages remoteFirmwarePackages)
        {
            // Packages saved here are what GetPendingRemoteFirmwarePackages returns; no method in
            // this class clears the key.
            TelririaStorageManager.Instance.SetObjectForKey(remoteFirmwarePackages, "REMOTEFIRMWAREPACKAGE_KEY");
        }

        public static RemoteFirmwarePackages GetPendingRemoteFirmwarePackages()
        {
            return TelririaStorageManager.Instance.ObjectForKey<RemoteFirmwarePackages>("REMOTEFIRMWAREPACKAGE_KEY");
        }

        internal static void SetShowedAppRatingPopup(RatingAppStore ratingAppStore)
        {
            TelririaStorageManager.Instance.SetObjectForKey(ratingAppStore, "RATING_APP_STORE");
        }

        internal static RatingAppStore GetShowedAppRatingPopup()
        {
            return TelririaStorageManager.Instance.ObjectForKey<RatingAppStore>("RATING_APP_STORE");
        }

        public static string RetrieveTrackingId()
        {
            var devId = TelririaStorageManager.Instance.ObjectForKey<string>("DEVICE_ID");
            // Only a null value triggers a new GUID. It is saved at once, so the id stays the same
            // across calls until the DEVICE_ID entry is removed. It is separate from DEVICE_KEY,
            // which the GN device id methods use.
            if(devId == null)
            {
                devId = Guid.NewGuid().ToString();
                TelririaStorageManager.Instance.SetObjectForKey(devId, "DEVICE_ID");
            }


            return devId;
        }

        public static Dictionary<string, WatchedTeaser> RetrieveWatchedTeasers()
        {
            var teasers = TelririaStorageManager.Instance.ObjectForKey<Dictionary<string, WatchedTeaser>>("TEASER_KEY");
            // A missing dictionary is created empty and saved immediately, in the same way as the
            // rule request.
            if (teasers == null)
            {
                teasers = new Dictionary<string, WatchedTeaser>();
                TelririaStorageManager.Instance.SetObjectForKey(teasers, "TEASER_KEY");
            }
            return teasers;
        }

        public static void ResetTeasers()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("TEASER_KEY");
        }

        public static void SaveTeaser(string ruleId, bool recurrent, TeaserModel teaser, DateTime now) 
        {
            // Works on the dictionary from RetrieveWatchedTeasers and writes the whole map back
            // under TEASER_KEY at the end.
            var teasers = MyStorageManager.RetrieveWatchedTeasers();

            // An existing rule keeps its original RuleId, Recurrent and AppliedTime; the new
            // teaser is only appended to that entry's child list, so recurrent and now are ignored
            // on this path.
            if (teasers.ContainsKey(ruleId))
            {
                // A null child list is replaced with an empty one first, because Enumerable.Append
                // throws on a null source.
                if (teasers[ruleId].Teaser.WatchedChildTeasers == null)
                {
                    teasers[ruleId].Teaser.WatchedChildTeasers = new List<TeaserModel>();
                }
                // Append returns a new sequence instead of changing the list in place, so the
                // result is turned into a list and assigned back.
                teasers[ruleId].Teaser.WatchedChildTeasers = teasers[ruleId].Teaser.WatchedChildTeasers.Append(teaser).ToList();
            }
            else
            {
                var t = new WatchedTeaser();
                t.RuleId = ruleId;
                t.Recurrent = recurrent;
                t.Teaser = teaser;
                t.AppliedTime = now;
                teasers.Add(ruleId, t);
            }

            TelririaStorageManager.Instance.SetObjectForKey(teasers, "TEASER_KEY");
        }

        public static List<AppointmentFlow> RetrieveSavedAppointments(bool filterForCountry = true)
        {
            var appointments = TelririaStorageManager.Instance.ObjectForKey<List<AppointmentFlow>>("APPOINTMENTS_KEY");
            if (appointments == null)
            {
                appointments = new List<AppointmentFlow>();
                TelririaStorageManager.Instance.SetObjectForKey(appointments, "APPOINTMENTS_KEY");
            }

            // Filtering keeps entries whose Country equals the current country code; entries with
            // no Country are kept only when that code is "IT". Example: code "DE" keeps only "DE"
            // entries, while code "IT" keeps both "IT" and null ones.
            if (filterForCountry)
            {
                appointments = appointments.Where(x => x.Country == App.LanguageCodeProvider.LanguageDescriptor.CountryCode ||
                    (x.Country == null && App.LanguageCodeProvider.LanguageDescriptor.CountryCode == "IT"))
                    .ToList();
            }

            return appointments;
        }

        public static void SaveAppointment(AppointmentFlow appointment)
        {
            // The unfiltered list is loaded so that rewriting APPOINTMENTS_KEY keeps the
            // appointments saved under other countries.
            var saved = RetrieveSavedAppointments(false);

            // Stamping the current country makes the new entry pass the country filter in
            // RetrieveSavedAppointments.
            appointment.Country = App.LanguageCodeProvider.LanguageDescriptor.CountryCode;

            saved.Add(appointment);
            TelririaStorageManager.Instance.SetObjectForKey(saved, "APPOINTMENTS_KEY");

            // Every appointment add, update and delete ends by resetting
            // DateOfNextUpcomingAppointmentDate on the shared rule request to its default.
            TelririaRuleRequest.Instance.DateOfNextUpcomingAppointmentDate = default;
        }

        public static void UpdateSavedAppointment(AppointmentFlow appointment)
        {
            appointment.Country = App.LanguageCodeProvider.LanguageDescriptor.CountryCode;

            var saved = RetrieveSavedAppointments(false);

            // Matching is by ConfirmationHash, and First throws InvalidOperationException when no
            // stored appointment matches, unlike DeleteAppointment. The replacement is added at
            // the end, so the list order changes on each update.
            var old = saved.First(r => r.ConfirmationHash == appointment.ConfirmationHash);
            saved.Remove(old);
            saved.Add(appointment);
            TelririaStorageManager.Instance.SetObjectForKey(saved, "APPOINTMENTS_KEY");

            TelririaRuleRequest.Instance.DateOfNextUpcomingAppointmentDate = default;
        }

        public static void DeleteAppointment(AppointmentFlow appointment)
        {
            var saved = RetrieveSavedAppointments(false);

            var old = saved.FirstOrDefault(r => r.ConfirmationHash == appointment.ConfirmationHash);
            // With no match nothing is written, yet the upcoming date is still reset below.
            if (old != null)
            {
                saved.Remove(old);
                TelririaStorageManager.Instance.SetObjectForKey(saved, "APPOINTMENTS_KEY");
            }
            TelririaRuleRequest.Instance.DateOfNextUpcomingAppointmentDate = default;
        }

        internal static void RFURetryLogUpdateList(RFUStatusRetry retryList)
        {
            TelririaStorageManager.Instance.SetObjectForKey(retryList, "RFU_LOG_UPDATE_LIST");
        }

        public static RFUStatusRetry GetRFURetryLogUpdateList()
        {
            return TelririaStorageManager.Instance.ObjectForKey<RFUStatusRetry>("RFU_LOG_UPDATE_LIST");
        }

        /// <summary>
        /// Form factor, fit time and fitting date each have save, get and remove methods on
        /// separate keys, so clearing one leaves the others in place.
        /// </summary>
        public static SdkManager.HearingAidType RetrieveHearingFormFactor()
        {
            return TelririaStorageManager.Instance.ObjectForKey<SdkManager.HearingAidType>("SAVED_HEARING_AID_TYPE");
        }

        public static void SaveHearingAidFormFactor(SdkManager.HearingAidType formFactor)
        {
            TelririaStorageManager.Instance.SetObjectForKey(formFactor, "SAVED_HEARING_AID_TYPE");
        }

        public static void RemoveHearingAidFormFactor()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("SAVED_HEARING_AID_TYPE");
        }

        public static OnboardingViewModel.FitTime GetFitTime()
        {
            return TelririaStorageManager.Instance.ObjectForKey<OnboardingViewModel.FitTime>("SAVED_FIT_TIME");
        }

        public static void SaveFitTime(OnboardingViewModel.FitTime data)
        {
            TelririaStorageManager.Instance.SetObjectForKey(data, "SAVED_FIT_TIME");
        }

        public static void RemoveFitTime()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("SAVED_FIT_TIME");
        }

        public static DateTime GetFittingDate()
        {
            return TelririaStorageManager.Instance.ObjectForKey<DateTime>("SAVED_FITTING_DATE");
        }

        public static void SaveFittingDate(DateTime date)
        {
            // The date is also copied onto the shared rule request, and RemoveFittingDate resets
            // it to default, which keeps the store and the request in step.
            TelririaStorageManager.Instance.SetObjectForKey(date, "SAVED_FITTING_DATE");
            TelririaRuleRequest.Instance.FittingDate = date;
        }

        public static string GetinstallationId()
        {
            var dict = GetInstallationIdsDictionary();
            if (dict == null)
                return null;

            // Ids are looked up by the current region code; a region with no saved id yields null.
            return dict.GetValueOrDefault(App.LanguageCodeProvider.LanguageDescriptor.RegionCode);
        }

        public static void SaveinstallationId(string installationId)
        {
            var dict = GetInstallationIdsDictionary();
            // Only the current region's entry is replaced; ids saved for other regions stay in the
            // map.
            dict[App.LanguageCodeProvider.LanguageDescriptor.RegionCode] = installationId;

            TelririaStorageManager.Instance.SetObjectForKey(dict, "INSTALLATION_IDS_DICTIONARY");
        }



        static Dictionary<string, string> GetInstallationIdsDictionary()
        {
            var dict = TelririaStorageManager.Instance.ObjectForKey<Dictionary<string, string>>("INSTALLATION_IDS_DICTIONARY");

            // When no map exists yet, a single id stored under INSTALLATION_ID is moved into a new
            // map under the current region code and the old key is deleted. In either case the map
            // is saved, so this runs only once. Example: an id X with region R becomes {R: X}.
            if (dict == null) // migrate one
            {
                var savedInstallationId = TelririaStorageManager.Instance.ObjectForKey<string>("INSTALLATION_ID");

                if (string.IsNullOrEmpty(savedInstallationId))
                {
                    dict = new Dictionary<string, string>();
                }
                else
                {
                    dict = new Dictionary<string, string>()
                    {
                        [App.LanguageCodeProvider.LanguageDescriptor.RegionCode] = savedInstallationId
                    };

                    TelririaStorageManager.Instance.RemoveObjectForKey("INSTALLATION_ID");
                }
                TelririaStorageManager.Instance.SetObjectForKey(dict, "INSTALLATION_IDS_DICTIONARY");
            }

            return dict;
        }

        public static void RemoveFittingDate()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("SAVED_FITTING_DATE");
            TelririaRuleRequest.Instance.FittingDate = default;
        }

        public static void SavePrivacyPolicyGroup(PrivacyPolicyGroup privacyPolicyGroup)
		{
            TelririaStorageManager.Instance.SetObjectForKey(privacyPolicyGroup, "PRIVACY_POLICY_GROUP");
        }

        public static PrivacyPolicyGroup GetPrivacyPolicyGroup()
		{
            return TelririaStorageManager.Instance.ObjectForKey<PrivacyPolicyGroup>("PRIVACY_POLICY_GROUP");
        }

        public static void RemovePrivacyPolicyGroup()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("PRIVACY_POLICY_GROUP");
        }

        internal static void RemoveGNDeviceID()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("DEVICE_KEY");
        }

        internal static void SaveGNDeviceID(string DeviceID)
        {
            TelririaStorageManager.Instance.SetObjectForKey(DeviceID, "DEVICE_KEY");
        }

        public static string GetGNDeviceId()
        {
            return TelririaStorageManager.Instance.ObjectForKey<string>("DEVICE_KEY");
        }

        public static void SetVisibilityAppTour(bool value)
        {
            // Stored through SetObjectForKey rather than the bool helpers used by the onboarding
            // flags, and read back the same way by ShouldSeeAppTour.
            TelririaStorageManager.Instance.SetObjectForKey(value, "SHOULD_SEE_APP_TOUR");
        }

        public static bool ShouldSeeAppTour()
        {
            return TelririaStorageManager.Instance.ObjectForKey<bool>("SHOULD_SEE_APP_TOUR");
        }

        public static void SaveLanguageCode(Providers.LanguageCodeDescriptor languageCodeDescriptor)
        {
            TelririaStorageManager.Instance.SetObjectForKey(languageCodeDescriptor, "LANGUAGE_CODE_DESCRIPTOR");
        }

        public static Providers.LanguageCodeDescriptor GetLanguageCode()
        {
            return TelririaStorageManager.Instance.ObjectForKey<Providers.LanguageCodeDescriptor>("LANGUAGE_CODE_DESCRIPTOR");
       }

        public static void RemoveLanguageCode()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("LANGUAGE_CODE_DESCRIPTOR");
        }

        
        public static DateTime GetDistributionMatrixSavedDate()
        {
            return TelririaStorageManager.Instance.ObjectForKey<DateTime>("SAVED_DISTRIBUTION_MATRIX_DATE");
        }

        public static void SetDistributionMatrixSavedDate(DateTime date)
        {
            TelririaStorageManager.Instance.SetObjectForKey(date, "SAVED_DISTRIBUTION_MATRIX_DATE");
        }


        public static void ResetDistributionMatrixSavedDate()
        {
            // Reset writes DateTime.MinValue instead of removing the key, so the entry still
            // exists afterwards.
            TelririaStorageManager.Instance.SetObjectForKey(DateTime.MinValue, "SAVED_DISTRIBUTION_MATRIX_DATE");
        }


		public static void SaveLastTargetUsage(string target)
		{
			// Any invariant-culture number is accepted and truncated toward zero, e.g. "7.9" saves
			// "7"; text that does not parse is ignored and the earlier value stays.
			if (double.TryParse(target, NumberStyles.Any, CultureInfo.InvariantCulture, out double doubleTarget))
			{
                // Stored as encrypted text under the same secret string as the account, so
                // GetLastTargetUsage decrypts before parsing.
                TelririaStorageManager.Instance.SetEncryptedObjectForKey(((int)doubleTarget).ToString(), "LAST_TARGET_USAGE", "ENCRYPTION_SECRET_PLACEHOLDER");
                
			}
        }

        public static int GetLastTargetUsage()
        {
            // When nothing is stored or the stored text is not an integer, the usage falls back to
            // 8.
            if(!int.TryParse(TelririaStorageManager.Instance.DecryptedObjectForKey<string>("LAST_TARGET_USAGE", "ENCRYPTION_SECRET_PLACEHOLDER"), NumberStyles.Any, CultureInfo.InvariantCulture, out int usage))
			{
                usage = 8;
			}

            return usage;
        }

        public static void RemoveLastTargetUsage()
        {
            TelririaStorageManager.Instance.RemoveObjectForKey("LAST_TARGET_USAGE");
        }
    }
}

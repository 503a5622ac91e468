/*
 * Keeps the user's answers for three privacy consents (sensitive data, promotional information and
 * commercial profiling), each paired with a policy version. A group is read from storage; when
 * nothing is stored, an empty group is built at the configured version. Save stores the group and
 * then logs the answers to both the Dwh and Cloud trackers. ShouldManagePrivacyPolicy compares the
 * stored sensitive-data version with the configured one to decide whether the user must be asked
 * again, and resets storage when the configured version is newer.
 */
using System;
using Newtonsoft.Json;
using Telriria.Providers;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.LogTracker.Entities.Cloud;
using ConsentType = Telriria.LogTracker.Entities.Dwh.ConsentType;
using PrivacyPolicyConsentType = Telriria.LogTracker.Entities.Cloud.PrivacyPolicyConsentType;
using Telriria.Helpers;

namespace Telriria.Models
{
    public class PrivacyPolicyGroup
    {
        /// <summary>
        /// While true, ShouldManagePrivacyPolicy returns false for a stored answer that is not
        /// accepted, unless the stored version is older than the configured one.
        /// </summary>
        public static bool PrivacyPolicyIsShowing { get; set; }

        public PrivacyPolicy SensitiveData { get; set; }
        public PrivacyPolicy PromotionalInformation{ get; set; }
        public PrivacyPolicy CommercialProfiling { get; set; }

        public void Save()
        {
            string countryCode = App.LanguageCodeProvider.LanguageDescriptor.CountryCode;
            string languageCode = App.LanguageCodeProvider.LanguageDescriptor.LanguageCode;
            // The group is stored before any logging, so the answers are saved even if a log call
            // throws.
            MyStorageManager.SavePrivacyPolicyGroup(this);
            // A declined sensitive-data consent logs a single deny-all with its version and
            // returns, so the other two answers are not logged.
            if (SensitiveData.Answer == AnswerType.Declined)
            {
                Telriria.LogTracker.Entities.Dwh.PrivacyPolicy.LogDenyAll(SensitiveData.Version.ToString(), countryCode, languageCode);
                Telriria.LogTracker.Entities.Cloud.PrivacyPolicy.LogDenyAll(SensitiveData.Version.ToString(), countryCode, languageCode);
                return;
            }
            // Only reached when SensitiveData is not Declined, so it is logged as accepted unless
            // the answer is NotSet.
            if (SensitiveData.Answer != AnswerType.NotSet)
            {
                Telriria.LogTracker.Entities.Dwh.PrivacyPolicy.LogAcceptance(true, ConsentType.sensitive_data, SensitiveData.Version.ToString(), countryCode, languageCode);
                Telriria.LogTracker.Entities.Cloud.PrivacyPolicy.LogAcceptance(true, PrivacyPolicyConsentType.sensitive_data, SensitiveData.Version.ToString(), countryCode, languageCode);
            }
            // For the other two consents the logged flag is true only for Accepted; any other
            // answer that is set logs false.
            if (PromotionalInformation.Answer != AnswerType.NotSet)
            {
                Telriria.LogTracker.Entities.Dwh.PrivacyPolicy.LogAcceptance(PromotionalInformation.Answer == AnswerType.Accepted, ConsentType.promotional_information, PromotionalInformation.Version.ToString(), countryCode, languageCode);
                Telriria.LogTracker.Entities.Cloud.PrivacyPolicy.LogAcceptance(PromotionalInformation.Answer == AnswerType.Accepted, PrivacyPolicyConsentType.promotional_information, PromotionalInformation.Version.ToString(), countryCode, languageCode);
            }
            if (CommercialProfiling.Answer != AnswerType.NotSet)
            {
                Telriria.LogTracker.Entities.Dwh.PrivacyPolicy.LogAcceptance(CommercialProfiling.Answer == AnswerType.Accepted, ConsentType.commercial_profiling, CommercialProfiling.Version.ToString(), countryCode, languageCode);
                Telriria.LogTracker.Entities.Cloud.PrivacyPolicy.LogAcceptance(CommercialProfiling.Answer == AnswerType.Accepted, PrivacyPolicyConsentType.commercial_profiling, CommercialProfiling.Version.ToString(), countryCode, languageCode);
            }
        }


        public static PrivacyPolicyGroup GetFromStorage()
        {
            PrivacyPolicyGroup value = MyStorageManager.GetPrivacyPolicyGroup();
            if(value != null)
            {
                return value;
            }
            return PrivacyPolicyGroup.GetFromConfig();
        }

        public static PrivacyPolicyGroup GetFromConfig()
        {
            var versionString = AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.PrivacyPolicyVersion);
            // A missing or non-numeric version leaves version at 0, so the empty group is built at
            // version 0.
            int.TryParse(versionString, out var version);
            return CreateEmpty(version);
        }

        public static bool IsPrivacyPolicyAccepted {
            get {
                var value = GetFromStorage();
                // Reads storage on every access; when nothing is stored, the configured group has
                // only NotSet answers, so the result is false.
                return value?.SensitiveData?.Answer == AnswerType.Accepted;
            }
        }

        /// <summary>
        /// All three consents start as NotSet with the same version.
        /// </summary>
        public static PrivacyPolicyGroup CreateEmpty(int version)
        {
            PrivacyPolicyGroup emptyGroup = new PrivacyPolicyGroup();
            emptyGroup.SensitiveData = new PrivacyPolicy() { Version = version, Answer = AnswerType.NotSet };
            emptyGroup.PromotionalInformation = new PrivacyPolicy() { Version = version, Answer = AnswerType.NotSet };
            emptyGroup.CommercialProfiling = new PrivacyPolicy() { Version = version, Answer = AnswerType.NotSet };
            return emptyGroup;
        }


        public static bool ShouldManagePrivacyPolicy()
        {
            // No prompt is needed before the onboarding pairing flow has started, or after a
            // country change.
            if (!MyStorageManager.GetOnboardingPairingFlowStarted() || MultiCountryManager.Instance.HasCountryChanged)
            {
                return false;
            }
            var storedGroup = PrivacyPolicyGroup.GetFromStorage();
            var configurationGroup = PrivacyPolicyGroup.GetFromConfig();
            // Only the sensitive-data version is compared. For example, stored version 2 and
            // configured version 3 replace storage with an empty version-3 group, dropping all
            // earlier answers, and return true.
            if (storedGroup.SensitiveData.Version < configurationGroup.SensitiveData.Version)
            {
                //reset with the onfigured one
                storedGroup = configurationGroup;
                MyStorageManager.SavePrivacyPolicyGroup(storedGroup);
                return true;
            }
            else if (storedGroup.SensitiveData.Answer != AnswerType.Accepted && !PrivacyPolicyIsShowing)
            {
                // At the same or a newer version, an answer of NotSet or Declined asks again
                // unless a policy screen is already marked as showing.
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// One consent: the policy version that was answered, and the answer given.
    /// </summary>
    public class PrivacyPolicy
    {
        public int Version { get; set; }
        public AnswerType Answer { get; set; }
    }
    
}

/*
 * Walks the app's onboarding and launch gates on the Android host with the backend fixture: the
 * language choice and privacy consent before pairing, the personal, form factor and date steps
 * after pairing, consent on its own screen, the minimum-version warning and the courtesy page.
 * Kept snapshots stored values under the given keys and puts them back on disposal. Configured
 * writes the shipped configuration with some parameters replaced and clears it on disposal.
 * Settled waits for leftover asset downloads so they do not overwrite what a test sets. Each test
 * opens with these using declarations, so its changes to storage and configuration end with the
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Host;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StorageManager;
using Telriria;
using Telriria.Droid.Activities;
using Telriria.Droid.Activities.PrivacyPolicy;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Providers;
using Tests.App;
using Xunit;
using static Tests.Screens.AppScreens;

namespace Tests.Screens
{
    [Collection("Android host")]
    public class OnboardingTests : IClassFixture<AppBackendFixture>
    {
        [Fact]
        public void TheOnboardingTakesTheChosenLanguageAndTheConsentToPairing()
        {
            // Settled runs before the language code is removed, so an earlier download cannot
            // store it back.
            using var kept = Kept("LANGUAGE_CODE_DESCRIPTOR", "PRIVACY_POLICY_GROUP");
            Settled();
            MyStorageManager.RemoveLanguageCode();
            try
            {
                // Starting with onboarding not yet begun shows the get-started screen.
                AppScreens.Launch(onboardingStarted: false, pairingEnded: false);
                Shows("onboarding_get_started_btn: Button");
                Lifecycle.Tap("onboarding_get_started_btn");
                Shows("ContinueButton: Button");
                Lifecycle.Tap("SecondButton");
                // The Cymraeg entry chosen here is checked at the end as language code cy.
                Shows("\"Cymraeg\"");
                Lifecycle.Tap("country_label");
                Shows("descr: TextView \"Cymraeg\"");
                Lifecycle.Tap("ContinueButton");
                Lifecycle.Tap("UpdateMyDataButton");

                // Without the mandatory consent the button stays off.
                Shows("AcceptButton1: Button \"SET_69\" disabled");
                // Ticking and then unticking must leave the button disabled again, so the button
                // follows the checkbox state and not only the first tap.
                Lifecycle.Tap("Checkbox1");
                Lifecycle.Tap("Checkbox1");
                Assert.False(Lifecycle.Find("AcceptButton1").Enabled);
                Lifecycle.Tap("Checkbox1");
                Lifecycle.Tap("AcceptButton1");

                // Accepting moves on to pairing; by that point the language and consent must
                // already be stored.
                AppScreens.Until(() => Lifecycle.Current is PairingActivity);
                Assert.Equal("cy", MyStorageManager.GetLanguageCode().LanguageCode);
                Assert.True(PrivacyPolicyGroup.IsPrivacyPolicyAccepted);
            }
            finally
            {
                // Runs whether or not the asserts pass, and puts the provider back to GB English,
                // so later tests do not run in the chosen language.
                var gb = Telriria.App.LanguageCodeProvider.Countries.First(c => c.Id == "GB");
                Telriria.App.LanguageCodeProvider.SetLanguagePreference(gb, gb.Languages.First(l => l.Id == "en"));
                // As the app does, the choice is committed once its download is complete.
                AppScreens.Until(() => AssetDownloadHelper.Instance.DownloadState == AssetDownloadHelper.AssetDownloadState.AssetComplete);
                Telriria.App.LanguageCodeProvider.CommitLanguagePreference();
                // The previous selections are cleared as well, so this test's choice is not
                // carried into later ones.
                MultiCountryManager.Instance.PreviousCountrySelected = null;
                MultiCountryManager.Instance.PreviousLanguageSelected = null;
            }
        }

        [Fact]
        public void TheOnboardingStepsAfterPairingKeepWhatWasEntered()
        {
            using var kept = Kept("ACCOUNT_KEY", "SAVED_HEARING_AID_TYPE", "SAVED_FITTING_DATE", "SAVED_FIT_TIME", "SHOULD_SEE_APP_TOUR");
            MyStorageManager.RemoveHearingAidFormFactor();
            // The location step is asked only while the permission is not granted.
            var location = Android.Manifest.Permission.AccessFineLocation;
            // Remove reports whether the permission was granted. After onboarding it is removed
            // again only when it was not granted before, and it is left granted otherwise.
            var hadLocation = HostEnvironment.GrantedPermissions.Remove(location);
            AppScreens.Launch(onboardingStarted: true, pairingEnded: false);
            // Skip passes over the first screen after pairing. The first type row tapped is the
            // one stored as behind-the-ear below.
            Shows("skip: AppCompatTextView");
            Lifecycle.Tap("skip");
            Shows("item_on_boarding_typeName_textView");
            Lifecycle.Tap("item_on_boarding_typeName_textView");

            // No name, or a name without a surname, keeps the user on the step.
            Assert.False(Lifecycle.Find("onboarding_personaldetails_continue_btn").Enabled);
            Lifecycle.Type("onboarding_personaldetails_firstname_edittext", "Ada");
            // A surname of only a space still leaves the button disabled, so a blank name counts
            // as missing.
            Lifecycle.Type("onboarding_personaldetails_lastname_edittext", " ");
            Assert.False(Lifecycle.Find("onboarding_personaldetails_continue_btn").Enabled);
            Lifecycle.Type("onboarding_personaldetails_lastname_edittext", "Lovelace");
            Lifecycle.Tap("onboarding_personaldetails_continue_btn");

            // The date step is asked only when no paired hearing aid reports its fitting date.
            var dateAsked = !SDKManagerPairingHelper.IsFittingDateCurrentlyAvailable();
            if (dateAsked)
            {
                Shows("item_onboarding_fitting_type");
                Lifecycle.Tap("item_onboarding_fitting_type");
            }
            Shows("enable_btn");
            Lifecycle.Tap("enable_btn");
            Shows("launch_app_btn");
            Lifecycle.Tap("launch_app_btn");

            AppScreens.Until(() => Lifecycle.Current is HomeActivity);
            if (!hadLocation)
                HostEnvironment.GrantedPermissions.Remove(location);
            Assert.Equal("Lovelace", MyStorageManager.RetrieveAccount().LastName);
            Assert.Equal(global::SdkManager.HearingAidType.Behind_The_Ear, MyStorageManager.RetrieveHearingFormFactor());
            // When the date step was shown, the fitting type chosen there must store a date more
            // than a year ago; when it was skipped, nothing is checked.
            Assert.True(!dateAsked || MyStorageManager.GetFittingDate() < DateTime.Now.AddDays(-365));
        }

        [Fact]
        public void ConsentGivenOnItsOwnScreenOpensHome()
        {
            using var kept = Kept("PRIVACY_POLICY_GROUP");
            // The consent is removed and the showing flag reset, so launching past onboarding and
            // pairing opens the privacy policy screen instead of home.
            MyStorageManager.RemovePrivacyPolicyGroup();
            PrivacyPolicyGroup.PrivacyPolicyIsShowing = false;
            Assert.IsType<PrivacyPolicyActivity>(AppScreens.Launch(onboardingStarted: true, pairingEnded: true));
            // The label text comes from LabelProvider, so the match holds in whatever language is
            // set.
            Shows("AcceptButton1: Button \"" + Telriria.App.LabelProvider.Get("SET_69") + "\" disabled");
            Lifecycle.Tap("Checkbox1");
            Lifecycle.Tap("AcceptButton1");
            AppScreens.Until(() => Lifecycle.Current is HomeActivity);
            Assert.True(PrivacyPolicyGroup.IsPrivacyPolicyAccepted);
        }

        [Fact]
        public void AnAppBelowTheMinimumVersionSendsTheUserToTheStore()
        {
            // A minimum version well above the app's own forces the warning at launch.
            using var config = Configured(("MIN_APP_VERSION_ANDROID", "99.0.0"));
            Assert.IsType<WarningActivity>(AppScreens.Launch(onboardingStarted: true, pairingEnded: true));
            Shows("WarningTitle: TextView \"" + Telriria.App.LabelProvider.Get("FU_03") + "\"");
            // Other apps are cleared, so Single sees only the store link that the warning button
            // opens.
            Lifecycle.OtherApps.Clear();
            Lifecycle.Tap("WarningButton");
            Assert.Equal("market://details?id=com.telriria.app", Lifecycle.OtherApps.Single().Data.ToString());
        }

        [Fact]
        public void TheCourtesyPageShowsWhileConfigured()
        {
            using var config = Configured(("COURTESY_PAGE", "visible"));
            Assert.IsType<WarningActivity>(AppScreens.Launch(onboardingStarted: true, pairingEnded: true));
            Shows("WarningTitle: TextView \"" + Telriria.App.LabelProvider.Get("CP_01") + "\"");
            // The courtesy page has no button, so Find throws.
            Assert.Throws<InvalidOperationException>(() => Lifecycle.Find("WarningButton"));
        }

        /// <summary>Waits for the downloads the app still runs from before, which would write over what a test sets.</summary>
        static void Settled() => AppScreens.Until(() => AssetDownloadHelper.Instance.DownloadState != AssetDownloadHelper.AssetDownloadState.AssetDownloading);

        /// <summary>The app's stored values under the keys come back as they were.</summary>
        static IDisposable Kept(params string[] keys)
        {
            // A key that is missing reads as null and is removed again on undo instead of being
            // written back, so keys absent before stay absent.
            var values = keys.ToDictionary(k => k, k => TelririaStorageManager.Instance.ObjectForKey<JToken>(k));
            return new Undo(() =>
            {
                foreach (var pair in values)
                    if (pair.Value == null)
                        TelririaStorageManager.Instance.RemoveObjectForKey(pair.Key);
                    else
                        TelririaStorageManager.Instance.SetObjectForKey(pair.Value, pair.Key);
            });
        }

        /// <summary>The app's configuration holds the values, as a download gives them, until disposed.</summary>
        static IDisposable Configured(params (string Name, string Value)[] values)
        {
            Settled();
            // Starts from the configuration shipped for GB, drops the parameters being overridden
            // and appends the new values, so each name appears once.
            var shipped = File.ReadAllText(Path.Combine(HostEnvironment.AssetsDirectory, "region-emea/country-GB/appConfig/appConfig.json"));
            var changed = JsonConvert.DeserializeObject<List<ConfigurationParameter>>(shipped).Where(p => !values.Any(v => v.Name == p.Name))
                .Concat(values.Select(v => new ConfigurationParameter { Name = v.Name, Value = v.Value }));
            AppConfigurationProvider.Instance.Save(JsonConvert.SerializeObject(changed), true);
            // The model is cleared after saving, so what the app reads next comes from the saved
            // text.
            AppConfigurationProvider.Instance.ClearModel();
            // Disposal clears the stored configuration instead of restoring the one that was there
            // before.
            return new Undo(AppConfigurationProvider.Instance.ClearInternalStorage);
        }

        /// <summary>
        /// Runs the given action on each Dispose; the using declarations in the tests call it when
        /// a test ends.
        /// </summary>
        sealed class Undo : IDisposable
        {
            readonly Action undo;
            public Undo(Action undo) => this.undo = undo;
            public void Dispose() => undo();
        }
    }
}

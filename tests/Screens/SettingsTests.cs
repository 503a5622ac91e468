/*
 * Holds Tabs, the helper every screen test uses to reach a tab of the home and to find, tap and
 * read rows and texts, together with the Settings tests. Tabs.Open forgets any pairing, accepts
 * the sensitive-data consent, marks what's new completed, sets the rating prompt's last showing
 * and relaunches the app onto the home before tapping the tab. TapRow, Text and Shows wait through
 * AppScreens.Until, and a text matches when it equals the given text or the label of that key. The
 * Settings tests cover the personal information, consents, the hearing aid type, the country and
 * language, and the About pages, and clear what they stored in finally blocks.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;
using Telriria;
using Telriria.Helpers;
using Telriria.Models;
using Tests.App;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The home's tabs as the user reaches them: the app opened with the privacy policy accepted,
    /// no hearing aid paired, no what's-new slider or rating prompt over the home.
    /// </summary>
    internal static class Tabs
    {
        public static void Open(string tab, bool ratingDue = false)
        {
            // A pairing left by another test is forgotten on the main thread before the relaunch,
            // so the home always opens unpaired.
            if (global::SdkManager.SDKManager.Instance.PairedDevice != null)
                AppScreens.OnMainThread(SDKManagerPairingHelper.Instance.ForgetPairingAsync).GetAwaiter().GetResult();
            var consent = PrivacyPolicyGroup.GetFromStorage();
            // The consent is saved only when it is not already accepted.
            if (consent.SensitiveData.Answer != AnswerType.Accepted)
            {
                consent.SensitiveData.Answer = AnswerType.Accepted;
                consent.Save();
            }
            // The null-conditional skips this when no what's-new state is saved.
            WhatsNew.SavedWhatsNew?.SetCompleted();
            // The rating prompt comes two weeks after it was last shown.
            var rating = new RatingAppStore(false) { lastShowedTime = DateTime.Now.AddDays(ratingDue ? -15 : 0) };
            StorageManager.TelririaStorageManager.Instance.SetObjectForKey(rating, "RATING_APP_STORE");
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            // The spacing matches how Describe prints the home fragment; the wait ends only once
            // home is shown, before the tab is tapped.
            AppScreens.Shows("fragment   Home");
            Lifecycle.Tap(tab);
        }

        /// <summary>
        /// Whether the text is the text given or, that being a label key, its label (the key itself
        /// where the labels downloaded lack it: the app's fallback).
        /// </summary>
        public static bool IsLabel(string text, string key) => text == key || text == Telriria.App.LabelProvider.Get(key);

        /// <summary>The user taps the shown list row that reads the text (or the label of that key).</summary>
        public static void TapRow(string text)
        {
            // row is set inside the polled lambda, so once Until returns it holds the first row
            // with a matching text view.
            View row = null;
            // When several rows match, the first one found wins.
            AppScreens.Until(() => (row = Rows().FirstOrDefault(r => r.Descendants().Any(v => v is TextView t && IsLabel(t.Text, text)))) != null);
            // The click runs through Lifecycle.Run rather than directly on the test thread.
            Lifecycle.Run(() => row.PerformClick());
        }

        static View[] Rows()
        {
            // Climbing from the bottom navigation bar to the top of the view tree lets the search
            // cover every fragment in the window, modals included.
            View root = Lifecycle.Find("bottom_navigation_bar");
            while (root.Parent is View up)
                root = up;
            // Only visible RecyclerViews count, and only their current children, so a row that is
            // not laid out cannot be found until it is on screen.
            return root.Descendants().OfType<Android.Support.V7.Widget.RecyclerView>().Where(r => r.IsShown)
                .SelectMany(r => Enumerable.Range(0, r.ChildCount).Select(r.GetChildAt)).ToArray();
        }

        /// <summary>The text of the shown view, or null while none is shown.</summary>
        public static string Text(string idName)
        {
            // Find throws InvalidOperationException while no such view exists, which is turned
            // into null so the caller can keep polling.
            try { return ((TextView)Lifecycle.Find(idName)).Text; }
            catch (System.InvalidOperationException) { return null; }
        }

        /// <summary>
        /// Polls until the view's text is the given text or its label.
        /// </summary>
        public static void Shows(string idName, string text) => AppScreens.Until(() => IsLabel(Text(idName), text));
    }

    [Collection("Android host")]
    public class SettingsTests : IClassFixture<AppBackendFixture>
    {
        [Fact]
        public void PersonalInformationAddedAndEditedIsKept()
        {
            // Account and fitting date are cleared so the settings open the account-creation form
            // rather than a saved account.
            MyStorageManager.RemoveSavedAccount();
            MyStorageManager.RemoveFittingDate();
            try
            {
                Tabs.Open("menu_settings");
                Tabs.TapRow("SET_01");
                Lifecycle.Tap("button_confirm");
                Lifecycle.Type("editText_lastname", "Ann");
                Lifecycle.Type("editText_firstname", "Lee");
                Lifecycle.Type("edt_email", "ann@example.com");
                Lifecycle.Type("edt_confirm_email", "ann@example.com");
                Lifecycle.Type("default_phone", "0123456789");
                Lifecycle.Tap("radioButton_thisMonth");
                Lifecycle.Tap("btn_create_account");
                Tabs.Shows("settings_personal_firstnameTextView", "Ann");

                Tabs.Open("menu_settings");
                Tabs.TapRow("SET_01");
                Tabs.Shows("settings_personal_emailTextView", "ann@example.com");
                Lifecycle.Tap("settings_personal_editInformation");
                // The edit form must reopen with the saved choice, this month, selected.
                Assert.True(((RadioButton)Lifecycle.Find("radioButton_thisMonth")).Checked);
                Lifecycle.Type("editText_lastname", "Anna");
                Lifecycle.Tap("btn_create_account");
                Tabs.Shows("settings_personal_firstnameTextView", "Anna");
                Assert.Equal("Anna", MyStorageManager.RetrieveAccount().FirstName);
                Assert.Equal(new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), MyStorageManager.GetFittingDate().Date);
            }
            finally
            {
                // Everything the test stored is removed, even on failure, so later tests start
                // with no account or fitting data.
                MyStorageManager.RemoveSavedAccount();
                MyStorageManager.RemoveFittingDate();
                MyStorageManager.RemoveFitTime();
            }
        }

        [Fact]
        public void AnOptionalConsentIsGivenAndAfterConfirmingWithdrawn()
        {
            var consent = PrivacyPolicyGroup.GetFromStorage();
            // Commercial profiling starts declined so that the first tap below gives it.
            consent.CommercialProfiling.Answer = AnswerType.Declined;
            consent.Save();
            Tabs.Open("menu_settings");
            Tabs.TapRow("SET_20");

            Lifecycle.Tap("AcceptButton3");
            Assert.Equal(AnswerType.Accepted, PrivacyPolicyGroup.GetFromStorage().CommercialProfiling.Answer);

            // A second tap on the same button withdraws the consent, which only happens after the
            // dialog's positive button confirms it.
            Lifecycle.Tap("AcceptButton3");
            Lifecycle.Press(DialogButtonType.Positive);
            Assert.Equal(AnswerType.Declined, PrivacyPolicyGroup.GetFromStorage().CommercialProfiling.Answer);
        }

        [Fact]
        public void TheHearingAidTypeChosenIsShownAndKept()
        {
            // Removing the stored form factor means no type is selected until the row is tapped.
            MyStorageManager.RemoveHearingAidFormFactor();
            try
            {
                Tabs.Open("menu_settings");
                Tabs.TapRow("SET_21");
                Tabs.TapRow("SET_13");
                Tabs.Shows("item_type", "SET_13");
                // The choice must reach the provider's selected type, not only the screen.
                Assert.Equal("SET_13", Telriria.Providers.HearingAidTypeProvider.SelectedHearingAidType.NameKey);
            }
            finally
            {
                MyStorageManager.RemoveHearingAidFormFactor();
            }
        }

        [Fact]
        public void TheCountryAndLanguageOpenOnTheCurrentChoice()
        {
            Tabs.Open("menu_settings");
            Tabs.TapRow("SET_23");
            AppScreens.Shows("\"United Kingdom\"");
            AppScreens.Shows("\"English\"");
        }

        [Fact]
        public void AboutOpensTheImprintAndTheManufacturerInformation()
        {
            Tabs.Open("menu_settings");
            Tabs.TapRow("SET_24");
            Tabs.TapRow("SET_25");
            Tabs.Shows("text_body_uno", "SET_45");

            Lifecycle.Back();
            Tabs.TapRow("SET_56");
            // Polls until the manufacturer version text ends with the host's version name.
            AppScreens.Until(() => Tabs.Text("text_settings_manufacturer_version")?.EndsWith(Android.Host.HostEnvironment.VersionName) == true);
        }
    }
}

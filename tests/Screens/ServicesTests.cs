/*
 * Drives the Services tab end to end through the simulated Android host: the store locator and
 * search, appointment booking and call-back requests, the contact page, the FAQ, articles, tips
 * and tutorial videos, and the pop-ups the home shows after an update, on first use or when a
 * rating is due. Each test reaches its screen through Tabs, which relaunches the app onto the home
 * first, and acts through Lifecycle taps and typing. Results are checked on screen with polling
 * waits and, for bookings, call-backs and contact requests, in the state the backend fixture
 * recorded. Tests that change shared state, such as the URL config, a pairing or the what's-new
 * flag, restore it in a finally block.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using CloudServer;
using Telriria;
using Telriria.Droid.Activities;
using Telriria.Droid.Fragments;
using Telriria.Helpers;
using Tests.App;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The collection keeps these tests from running in parallel with the other tests that share
    /// the Android host.
    /// </summary>
    [Collection("Android host")]
    public class ServicesTests : IClassFixture<AppBackendFixture>
    {
        /// <summary>
        /// One fixture instance serves the whole class; its Server exposes the bookings, call-backs
        /// and contact requests the app sent, and its Port is rewritten in the URL config by the
        /// unreachable-backend test.
        /// </summary>
        private readonly AppBackendFixture backend;

        public ServicesTests(AppBackendFixture backend)
        {
            this.backend = backend;
        }

        /// <summary>The store locator, the phone in Camden with location allowed as the pairing and the onboarding ask (fine location alone).</summary>
        private static void OpenStoreLocator()
        {
            // Reset comes before MoveTo so the simulated position starts from a known state before
            // it is set.
            SimulatedLocation.Reset();
            SimulatedLocation.MoveTo(51.5390, -0.1426);
            HostEnvironment.GrantedPermissions.Remove(Android.Manifest.Permission.AccessCoarseLocation);
            HostEnvironment.GrantedPermissions.Add(Android.Manifest.Permission.AccessFineLocation);
            // Tabs.Open relaunches the app onto the home each time, so calling this twice in one
            // test starts both times from the same screen; the row texts are label keys, matched
            // through Tabs.IsLabel.
            Tabs.Open("menu_services");
            Tabs.TapRow("SER_04");
            Tabs.TapRow("SL_00");
        }

        [Fact]
        public void TheStoreSearchListsTheStoresNearThePlaceAndOpensOne()
        {
            // Without the location permission the stores come from the place searched alone.
            HostEnvironment.GrantedPermissions.Remove(Android.Manifest.Permission.AccessCoarseLocation);
            // Both location permissions are removed, unlike OpenStoreLocator, which grants fine
            // location.
            HostEnvironment.GrantedPermissions.Remove(Android.Manifest.Permission.AccessFineLocation);
            Tabs.Open("menu_services");
            Tabs.TapRow("SER_04");
            Tabs.TapRow("SL_00");

            Lifecycle.Tap("searchLocationText");
            // Only a prefix is typed, so the city has to come from the autocomplete suggestion
            // tapped next.
            Lifecycle.Type("page_autocomplete_search_input", "Oxf");
            Tabs.TapRow("Oxford, UK");
            // The quotes match a whole text as Lifecycle.Describe prints a text view, not a
            // fragment of a longer text.
            AppScreens.Shows("\"Telriria Oxford\"");

            Tabs.TapRow("Telriria Oxford");
            Tabs.Shows("StoreLocatorStoreName", "Telriria Oxford");
        }

        [Fact]
        public void AppointmentsAreBookedOnlyWithEveryDetailGivenAndAllListed()
        {
            // With no saved account the booking form starts empty, so every field below has to be
            // typed.
            MyStorageManager.RemoveSavedAccount();
            OpenStoreLocator();
            Tabs.TapRow("Telriria Westminster");
            Lifecycle.Tap("buttonMakeAnAppointment");
            Tabs.TapRow("11:00");

            Lifecycle.Type("FirstName", "Ann");
            Lifecycle.Type("LastName", "Lee");
            Lifecycle.Type("Email", "ann@example.com");
            Lifecycle.Type("ConfirmEmail", "ann@example.com");
            // Every field but the phone number is filled here, so the send button must still be
            // disabled.
            Assert.False(Lifecycle.Find("SendInterestToCentre").Enabled);
            Lifecycle.Type("PhoneNumber", "0123456789");
            Lifecycle.Tap("SendInterestToCentre");
            Lifecycle.Tap("btn_confirm_book_appointment_summary");

            Tabs.Shows("StoreName", "Telriria Westminster");
            // The booking is checked in the backend's stored appointments as well as on screen;
            // StartTime is compared by its "T11:00" part only, which ignores the date.
            Assert.Contains(AppBackend.StateOf(backend.Server).Appointments.Values, a => a.ShopNumber == "1001" && a.StartTime.Contains("T11:00"));

            // A second booking, by another person: both are listed.
            OpenStoreLocator();
            Tabs.TapRow("Telriria Westminster");
            Lifecycle.Tap("buttonMakeAnAppointment");
            Tabs.TapRow("10:00");
            foreach (var (id, text) in new[] { ("FirstName", "Bob"), ("LastName", "Hart"), ("Email", "bob@example.com"), ("ConfirmEmail", "bob@example.com"), ("PhoneNumber", "0123456780") })
                Lifecycle.Type(id, text);
            Lifecycle.Tap("SendInterestToCentre");
            Lifecycle.Tap("btn_confirm_book_appointment_summary");
            Tabs.Shows("StoreName", "Telriria Westminster");

            Tabs.Open("menu_services");
            Tabs.TapRow("SER_04");
            Tabs.TapRow("SER_02");
            Tabs.Shows("cell_appointment_shop_locator", "Telriria Westminster");
            // Polls until both hours appear as appointment cells, in any order, because All checks
            // each time against the whole description.
            AppScreens.Until(() => new[] { "11:00", "10:00" }.All(time => Lifecycle.Describe().Contains("cell_appointment_hour: TextView \"" + time + "\"")));
        }

        [Fact]
        public void AStoreWithoutOnlineBookingIsAskedToCallBack()
        {
            MyStorageManager.RemoveSavedAccount();
            OpenStoreLocator();
            // This store has no online booking, so unlike the other tests no time slot is tapped
            // before the form.
            Tabs.TapRow("Telriria Camden");
            Lifecycle.Tap("buttonMakeAnAppointment");
            Lifecycle.Type("FirstName", "Ann");
            Lifecycle.Type("LastName", "Lee");
            Lifecycle.Type("Email", "ann@example.com");
            Lifecycle.Type("ConfirmEmail", "ann@example.com");
            Lifecycle.Type("PhoneNumber", "0123456789");
            Lifecycle.Tap("SendInterestToCentre");

            Tabs.Shows("StoreName", "Telriria Camden");
            Assert.DoesNotContain("AppointmentDate", Lifecycle.Describe());
            Assert.Contains(AppBackend.StateOf(backend.Server).Callbacks, c => c.ToJsonString().Contains("1002"));
        }

        [Fact]
        public void WithTheBackendUnreachableTheBookingCalendarReportsANetworkError()
        {
            OpenStoreLocator();
            Tabs.TapRow("Telriria Westminster");
            // Port 0 lets the OS pick a free port; starting and then stopping the server leaves
            // that port with nothing listening.
            var unreachable = CloudServerApp.Create(new[] { "--CloudServer:Port=0" });
            unreachable.StartAsync().GetAwaiter().GetResult();
            var port = new Uri(unreachable.Urls.First()).Port;
            unreachable.StopAsync().GetAwaiter().GetResult();
            // The app's URL config is reloaded with the backend fixture's port replaced by the
            // dead port, so only the booking calls made after this point fail.
            Telriria.App.UrlFactory.SetConfig(new global::FileProviderLib.FileProvider().Load("region-emea/country-cross/urls/config.urls.json").Replace(":" + backend.Port, ":" + port));
            try
            {
                Lifecycle.Tap("buttonMakeAnAppointment");
                // Polls the most recent dialog until it contains the AL_16 label's text.
                AppScreens.Until(() => Lifecycle.Dialogs.LastOrDefault()?.ToString().Contains(Telriria.App.LabelProvider.Get("AL_16")) == true);
            }
            finally
            {
                // Reloads the normal URLs even when the tap or the wait fails, so later tests
                // reach the backend fixture again.
                Telriria.App.RefreshUrlFactory();
            }
        }

        [Fact]
        public async Task TheServiceIsCalledOrTheContactFormSentWithTheAidsDetailsAndThanked()
        {
            // Clearing the saved account keeps the contact form from being prefilled.
            MyStorageManager.RemoveSavedAccount();
            await ControlCenterTests.ConnectedHome();
            var info = global::SdkManager.SDKManager.Instance.PairedDevice.Info;
            // A JSON fragment with the left aid's serial, firmware and model name, in the order
            // and format the contact request must carry them.
            var aid = $"\"serial\":\"{info.SerialNumberLeft}\",\"firmware\":\"{info.FirmwareRevisionLeft}\",\"modelName\":\"{info.ModelNumber}\"";
            try
            {
                Lifecycle.Tap("menu_services");
                Tabs.TapRow("SER_04");
                Tabs.TapRow("SER_22");
                Lifecycle.Tap("number");
                // Tapping the number has to launch another app with the dial action; the number
                // shown must match that intent's tel: data.
                AppScreens.Until(() => Lifecycle.OtherApps.LastOrDefault()?.Action == Android.Content.Intent.ActionDial);
                Assert.Equal("tel:" + Tabs.Text("number"), Lifecycle.OtherApps.Last().Data.ToString());
                Lifecycle.Tap("send_mail_button");

                Lifecycle.Type("FirstName", "Ann");
                Lifecycle.Type("LastName", "Lee");
                Lifecycle.Type("PhoneNumber", "0123456789");
                Lifecycle.Type("Email", "ann@example.com");
                Lifecycle.Type("contact_postal_code", "SW1A 1AA");
                Lifecycle.Type("etConfirmationComments", "Please call me back.");
                Lifecycle.Tap("contact_submit");

                AppScreens.Shows("ContactUsThankYouFragment");
                // The request is found by its message and must also contain the aid's details
                // built above.
                Assert.Contains(AppBackend.StateOf(backend.Server).ContactRequests, c => (string)c["message"] == "Please call me back." && c.ToJsonString().Contains(aid));
            }
            finally
            {
                // Forgetting the pairing, even after a failure, lets the following tests start
                // with no hearing aid paired.
                await ControlCenterTests.Forget();
            }
        }

        [Fact]
        public void TheFaqTheArticlesAndTheTipsOpen()
        {
            Tabs.Open("menu_services");
            Tabs.TapRow("SER_07");
            Tabs.TapRow("SER_05");
            Tabs.Shows("txt_title", "How do I pair my hearing aids?");

            Lifecycle.Back();
            Tabs.TapRow("SER_08");
            Lifecycle.Tap("articles_tv");
            // Tapping articles_tv must move the pager to its second page, index 1.
            Assert.Equal(1, ((Android.Support.V4.View.ViewPager)Lifecycle.Find("viewpager")).CurrentItem);
            Tabs.TapRow("Why hearing matters");
            Tabs.Shows("article_title", "Why hearing matters");

            // The tips open from the control center, which needs a connected hearing aid; they
            // come fresh from the backend (a copy downloaded by an earlier run may be older).
            Telriria.App.ConnectionHandler.GetTips().GetAwaiter().GetResult();
            // The modal is opened on the UI thread through Lifecycle.Run, and the cast requires
            // the current activity to be HomeActivity.
            Lifecycle.Run(() => ((HomeActivity)Lifecycle.Current).OpenModal(TipsFragment.NewInstance("group_1")));
            AppScreens.Shows("\"Keep them dry\"");
        }

        [Fact]
        public void ATutorialVideoPlaysInTheVideoPlayer()
        {
            Tabs.Open("menu_services");
            Tabs.TapRow("SER_07");
            Tabs.TapRow("SER_08");
            Tabs.TapRow("Pair your hearing aids");
            // The trailing colon and space match the view id as Describe prints it, so this waits
            // for the play image itself.
            AppScreens.Shows("play_rectangle_image: ");

            Lifecycle.Tap("play_rectangle_image");
            // Both the activity and its player view must be present before the wait ends.
            AppScreens.Until(() => Lifecycle.Current is YoutubeActivity && Lifecycle.Describe().Contains("youtube_player: YouTubePlayerView"));
        }

        [Fact]
        public void AfterAnUpdateWhatsNewOpensOverHomeUntilClosed()
        {
            Tabs.Open("menu_home");
            // The flag is stored after Tabs.Open, because Open marks what's new completed; the
            // relaunch below then reads it and opens the slider over home.
            StorageManager.TelririaStorageManager.Instance.SetObjectForKey(new Newtonsoft.Json.Linq.JObject { ["_AppWasUpdated"] = true }, "WHATS_NEW_VISIBILITY");
            try
            {
                AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
                AppScreens.Shows("\"Find a store near you and book an appointment.\"");
                Lifecycle.Tap("CloseImageView");
                AppScreens.Until(() => !Lifecycle.Describe().Contains("WhatsNewFragment"));
                // Home presents its pop-ups again once a modal closes: what's new stays closed.
                for (var i = 0; i < 40; i++)
                {
                    System.Threading.Thread.Sleep(50);
                    Lifecycle.Idle();
                }
                Assert.DoesNotContain("WhatsNewFragment", Lifecycle.Describe());
            }
            finally
            {
                // Marking what's new completed, even on failure, keeps it from opening over home
                // in later tests.
                Telriria.Models.WhatsNew.SavedWhatsNew.SetCompleted();
            }
        }

        [Fact]
        public void TheWelcomeTeaserOpensOverHomeAndIsListedInTheCompanion()
        {
            Tabs.Open("menu_home");
            // Teasers are reset after Tabs.Open and before the relaunch, so the welcome teaser is
            // shown again.
            MyStorageManager.ResetTeasers();
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            AppScreens.Shows("content: TextView \"Your hearing aids in your pocket.\"");
            Lifecycle.Tap("imageCloseCard");
            AppScreens.Until(() => !Lifecycle.Describe().Contains("TeaserType1Fragment"));

            Tabs.Open("menu_services");
            Tabs.TapRow("SER_07");
            Tabs.TapRow("SER_12");
            AppScreens.Shows("\"Welcome\"");
        }

        [Fact]
        public void RatingTheAppOpensItsStorePage()
        {
            // ratingDue puts the prompt's last showing fifteen days back, past the two-week gap.
            Tabs.Open("menu_home", ratingDue: true);
            AppScreens.Until(() => Tabs.Text("yes") != null);

            Lifecycle.Tap("yes");
            // The store page is opened as a market: URI for the host's package name and recorded
            // by the browser double.
            Assert.Contains(new Uri("market://details?id=" + HostEnvironment.PackageName), Xamarin.Essentials.Browser.Opened);
        }
    }
}

/*
 * Drives the app's view models and its connection handler against the local backend that the class
 * fixture starts and points the app at. The tests cover labels and configuration, store search,
 * booking and cancelling, teasers, consent, the contact form, and log and usage uploads. The
 * providers, AppointmentFlow.Instance, storage and the simulated location are static and outlive a
 * test, so tests reset what they read. A test that points the URL factory at another port rebuilds
 * it with RefreshUrlFactory in a finally block. Work that a view model starts without returning a
 * task is awaited by polling with Until, and results on the server side are read through
 * AppBackend.StateOf on the fixture's server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using CloudServer;
using LocationManager;
using RuleEngine;
using Telriria;
using Telriria.Helpers;
using Telriria.LogTracker;
using Telriria.Models;
using Telriria.Providers;
using Telriria.ViewModels;
using Xunit;

namespace Tests.App
{
    /// <summary>
    /// The app's jobs through its view models against the local backend. The app's providers and
    /// the simulated location are static, so these tests run one after another with the host's.
    /// </summary>
    [Collection("Android host")]
    public class AppTests : IClassFixture<AppBackendFixture>
    {
        /// <summary>
        /// Its Port is the port named in the URL configuration the app loads, so tests that need
        /// another server replace that port in the configuration text.
        /// </summary>
        private readonly AppBackendFixture backend;

        public AppTests(AppBackendFixture backend)
        {
            this.backend = backend;
        }

        /// <summary>
        /// Checks the condition up to 200 times, 50 ms apart, so it waits about ten seconds at
        /// most. The final Assert checks the condition once more after the loop, so a condition
        /// that turns true during the last delay still passes; otherwise the test fails here.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        [Fact]
        public async Task TheLabelsAndTheConfigurationComeFromTheBackend()
        {
            // The download is started but not awaited; it is seen to end only when DownloadState
            // leaves AssetDownloading, which Until waits for.
            AssetDownloadHelper.Instance.DownloadCountryRelatedAsync();
            await Until(() => AssetDownloadHelper.Instance.DownloadState != AssetDownloadHelper.AssetDownloadState.AssetDownloading);

            // Both values must come from what the local backend served during the download above.
            Assert.Equal("Contact us today", Telriria.App.LabelProvider.Get(LabelKeys.SER_22));
            Assert.Equal("50", AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.GetStoreSearchRadius));
        }

        /// <summary>
        /// The store locator opened with the phone at the location, location allowed.
        /// </summary>
        private static async Task<StoreLocatorHomeViewModel> StoreLocatorAt(double latitude, double longitude, Action<string> networkError = null)
        {
            // Reset before moving, so a position or state left by an earlier test does not carry
            // into this search.
            SimulatedLocation.Reset();
            SimulatedLocation.MoveTo(latitude, longitude);
            // Both location permissions are granted before the location manager asks, so the store
            // locator sees location allowed.
            HostEnvironment.GrantedPermissions.Add(Android.Manifest.Permission.AccessCoarseLocation);
            HostEnvironment.GrantedPermissions.Add(Android.Manifest.Permission.AccessFineLocation);
            TelririaLocationManager.Instance.Activity = new Android.App.Activity();
            // Awaited so the simulated position is known before Initialize starts the search.
            await TelririaLocationManager.Instance.GetLocationAsync();
            var vm = new StoreLocatorHomeViewModel();
            // Both handlers are attached before Initialize, since the search it starts may raise
            // these events.
            vm.MustShowResults += shown => { };
            // Only the alert's title is passed on; with no callback the alert is dropped.
            vm.ShouldPresentNetworkErrorAlert += (title, text) => networkError?.Invoke(title);
            vm.Initialize();
            return vm;
        }

        [Fact]
        public async Task TheStoresNearTheLocationAreListedNearestFirst()
        {
            // Expects 1002 and then 1001 for this point, so the list order is checked as well as
            // its contents.
            var vm = await StoreLocatorAt(51.5390, -0.1426);

            await Until(() => vm.ListOfStores.Count > 0);
            Assert.Equal(new[] { "1002", "1001" }, vm.ListOfStores.Select(s => s.ShopNumber));
        }

        [Fact]
        public void AStoresDistanceIsMeasuredFromThePlaceSearchedNotFromAnEarlierOne()
        {
            // The earlier selected place is set to 0,0, far from the store, so a distance taken
            // from it would be thousands of kilometres and would not start with 0.00.
            Telriria.Models.AppointmentFlow.Instance.SelectedLocation = new TelririaCoordinate(0, 0);
            // A store the backend does not know, so no refresh replaces it.
            var store = new Telriria.Models.Store { Type = "store", ShopNumber = "9999", Latitude = 51.5390, Longitude = -0.1426 };
            var navigation = new Telriria.NavigationModel.NavigationViewModel();
            // The second navigation parameter is the searched place, here the store's own
            // position.
            navigation.NavigationStack.Add(new Telriria.NavigationModel.NavigationDescriptor { Parameters = new object[] { store, new TelririaCoordinate(51.5390, -0.1426) } });
            var vm = new StoreLocatorDetailViewModel { NavigationViewModel = navigation };

            // Init must measure from the searched coordinate in the navigation stack; that is the
            // store's own position, so the text starts with 0.00.
            vm.Init(store);

            Assert.StartsWith("0.00", vm.DistanceFromHere);
        }

        [Fact]
        public async Task WithTheBackendUnreachableTheStoreSearchReportsANetworkError()
        {
            // This server is started only to get a free port and is stopped at once. The port is
            // then very likely closed when the app calls it.
            var unreachable = CloudServerApp.Create(new[] { "--CloudServer:Port=0" });
            await unreachable.StartAsync();
            var port = new Uri(unreachable.Urls.First()).Port;
            await unreachable.StopAsync();
            // Only the URL factory gets the changed configuration, with the fixture's port
            // replaced by the closed one. The finally block rebuilds the factory from the saved
            // configuration.
            Telriria.App.UrlFactory.SetConfig(new global::FileProviderLib.FileProvider().Load("region-emea/country-cross/urls/config.urls.json").Replace(":" + backend.Port, ":" + port));
            try
            {
                string alert = null;
                await StoreLocatorAt(51.5, -0.12, title => alert = title);

                await Until(() => alert != null);
                // The expected title is read from the label provider under AL_15 rather than
                // written out, so it matches whatever labels are loaded.
                Assert.Equal(Telriria.App.LabelProvider.Get("AL_15"), alert);
            }
            finally
            {
                Telriria.App.RefreshUrlFactory();
            }
        }

        [Fact]
        public async Task AnAppointmentIsBookedItsSlotTakenAndOnCancellingFreedAgain()
        {
            // The shared flow is filled here as the booking screens would fill it, because the
            // summary and confirmation view models read it.
            var flow = AppointmentFlow.Instance;
            flow.Store = await Telriria.App.ConnectionHandler.GetStoreDetails("store", "2001");
            var day = DateTime.Today.AddDays(1);
            var slots = await Telriria.App.ConnectionHandler.GetSlots(flow, day, "2001");
            // Any employee except the no-preference entry is taken, then that employee's first
            // slot on the first date that has slots.
            flow.Employee = slots.Availability.Keys.First(e => !e.Equals(Employee.NoPreference));
            flow.Slot = slots.Availability[flow.Employee].SlotsByDate.Values.First(d => d.Slots.Any()).Slots.First();
            flow.Account = new Account { FirstName = "Ann", LastName = "Lee", Email = "ann@example.com", PhoneNumber = "0123456789" };
            // The hash is cleared so the wait below sees this booking's hash and not one left on
            // the shared flow.
            flow.ConfirmationHash = null;
            // Counts the no-preference slots on all dates that start when the booked slot starts;
            // it blocks on .Result. The test expects 0 while the slot is booked and 1 once it is
            // freed.
            int FreeAt() => Telriria.App.ConnectionHandler.GetSlots(flow, day, "2001").Result
                .Availability[Employee.NoPreference].SlotsByDate.Values.Sum(d => d.Slots.Count(s => s.ServerStartTime == flow.Slot.ServerStartTime));

            // The confirm press returns nothing to await; the confirmation hash set on the flow
            // shows that the booking went through.
            new MyAppointmentSummaryViewModel().ConfirmButtonPressed();
            await Until(() => flow.ConfirmationHash != null);
            Assert.Equal(0, FreeAt());

            var cancelled = false;
            var confirmation = new MyAppointmentConfirmationViewModel();
            confirmation.AppointmentCanceledSuccessful += choice => cancelled = true;
            // Cancelling cannot be awaited either; the AppointmentCanceledSuccessful event marks
            // its end.
            confirmation.CancelButtonPressed(CancelConfirmationChoice.Cancel);
            await Until(() => cancelled);
            Assert.Equal(1, FreeAt());
        }

        [Fact]
        public async Task BackToNoPreferenceAfterAClinicianWithFewerDaysTheWholeCalendarIsShown()
        {
            var flow = AppointmentFlow.Instance;
            flow.Store = await Telriria.App.ConnectionHandler.GetStoreDetails("store", "2001");
            var day = DateTime.Today.AddDays(1);
            var vm = new BookAppointmentCalendarViewModel();
            vm.Initialize();
            // Free is set directly instead of being loaded by the view model, so the test decides
            // what each calendar holds.
            vm.Free = await Telriria.App.ConnectionHandler.GetSlots(flow, day, "2001");
            // No preference also over the next week's days; the clinician over the first days only.
            var noPreference = vm.Free.Availability[Employee.NoPreference];
            // Copies the next week's no-preference dates into the no-preference entry only, so it
            // covers more days than the clinician.
            foreach (var date in (await Telriria.App.ConnectionHandler.GetSlots(flow, day.AddDays(7), "2001")).Availability[Employee.NoPreference].SlotsByDate)
                noPreference.SlotsByDate[date.Key] = date.Value;

            // Selecting the clinician first narrows the calendar. Switching back must rebuild it
            // from all of no preference's dates and not keep the clinician's shorter range.
            vm.SelectEmployee(vm.Free.Availability.Keys.First(e => !e.Equals(Employee.NoPreference)));
            vm.SelectEmployee(Employee.NoPreference);

            // The expected count comes from the view model's own calendar builder, so the check is
            // on which employee's dates are shown, not on the item layout.
            Assert.Equal(vm.CalendarItemsForEmployee(noPreference).Count, vm.CurrentCalendarItems.Count);
        }

        [Fact]
        public void TheRuleEngineChoosesTheTeaserForTheDailyUsage()
        {
            // No teaser shown yet, as after a change of country (home shows the welcome teaser once).
            MyStorageManager.ResetTeasers();
            // LoadTeaser runs before GetTeaser is asked to choose.
            var vm = new TeaserViewModel();
            vm.LoadTeaser();

            // A mean daily usage of 6 must select T-usage; 1 must select T-welcome, since the
            // reset left the welcome teaser unshown.
            Assert.Equal("T-usage", vm.GetTeaser(new RuleRequest { MeanDailyUsage = 6m }).TeaserCode);
            Assert.Equal("T-welcome", vm.GetTeaser(new RuleRequest { MeanDailyUsage = 1m }).TeaserCode);
        }

        [Fact]
        public void ATeasersButtonsWithoutAStyleArePlainButtons()
        {
            // Each button is a new one with only a title and no style.
            CtaTeaser Button() => new CtaTeaser { Title = "Open" };
            var one = new TeaserViewProperties(new TeaserModel { Type = "type3", cta = new System.Collections.Generic.List<CtaTeaser> { Button() } });
            var two = new TeaserViewProperties(new TeaserModel { Type = "type3", cta = new System.Collections.Generic.List<CtaTeaser> { Button(), Button() } });

            // A type3 teaser with one unstyled button centres it; with two it uses the two-button
            // layout.
            Assert.Equal(NumberOfButtons.OneButtonCenter, one.ButtonNumber);
            Assert.Equal(NumberOfButtons.TwoButtons, two.ButtonNumber);
        }

        [Fact]
        public void TheConsentGivenIsKept()
        {
            var vm = new PrivacyPolicyViewModel();
            vm.Init();
            // Only the first field is accepted before the second optional button is pressed.
            vm.FirstFieldAccepted = true;

            vm.optionalButtonPressed(ButtonPressed.Second);

            // Read back from storage, so the test checks what was kept and not the view model's
            // fields.
            var kept = PrivacyPolicyGroup.GetFromStorage();
            Assert.Equal(AnswerType.Accepted, kept.SensitiveData.Answer);
            Assert.Equal(AnswerType.Accepted, kept.PromotionalInformation.Answer);
            Assert.Equal(AnswerType.Declined, kept.CommercialProfiling.Answer);
        }

        [Fact]
        public async Task TheContactFormIsSentOnlyWithEveryFieldFilled()
        {
            // No hearing aid paired (another test's pairing may have left its information).
            MyStorageManager.RemoveHearingAidInfo();
            // Every field except the message is set, so the button must stay disabled.
            var vm = new ContactUsEmailViewModel { FirstName = "Ann", LastName = "Lee", Email = "ann@example.com", PhoneNumber = "0123456789", PostalCode = "SW1A 1AA" };
            Assert.False(vm.ButtonEnabled);

            vm.Message = "Please call me back.";
            Assert.True(vm.ButtonEnabled);
            // Awaited, so the backend's state can be read right after.
            await vm.SendContactAsync(null);
            // The message must appear among the contact requests the local backend recorded.
            Assert.Contains(AppBackend.StateOf(backend.Server).ContactRequests, c => (string)c["message"] == "Please call me back.");
        }

        [Fact]
        public async Task TheLogItemsAreUploadedToTheConsole()
        {
            await Telriria.App.ConnectionHandler.RegisterAppStart();
            // A booking two days ahead at store 2001; the store id is what the upload is searched
            // for below.
            Telriria.LogTracker.Entities.Dwh.Store.LogBookAppointment(DateTime.Today.AddDays(2), "2001");

            // The flush is awaited, so the upload is done before the checks.
            await Uploader.FlushAsync();

            // The item must be among those the backend received under dwh.
            Assert.Contains(AppBackend.StateOf(backend.Server).Received["dwh"], item => item.ToJsonString().Contains("2001"));
            // Marked uploaded and so deleted: the next start's flush does not send it again.
            Assert.DoesNotContain(global::LogTracker.LogItemsTracker.Instance.AllLogItems<Telriria.LogTracker.Entities.Dwh.Store>(), item => item.StoreId == "2001");
        }

        [Fact]
        public async Task TheBackendStartedAgainKnowsTheInstallationRegistered()
        {
            // Registers this installation with the fixture's server, which keeps what it is told
            // in StateFile.
            await Telriria.App.ConnectionHandler.RegisterAppStart();
            // A second server on a new port reads the same state file, so it starts knowing the
            // registration.
            var again = CloudServerApp.Create(new[] { "--CloudServer:Port=0", "--CloudServer:StateFile=" + backend.StateFile });
            await again.StartAsync();
            // The app is pointed at the second server. The finally block rebuilds the URL factory
            // and stops that server even if the check fails.
            Telriria.App.UrlFactory.SetConfig(new global::FileProviderLib.FileProvider().Load("region-emea/country-cross/urls/config.urls.json").Replace(":" + backend.Port, ":" + new Uri(again.Urls.First()).Port));
            try
            {
                var answer = await Telriria.App.ConnectionHandler.UpdateDeviceRegistration(null);

                // An OK answer from the restarted server shows that the earlier registration is
                // still known.
                Assert.Equal(System.Net.HttpStatusCode.OK, answer.StatusCode);
            }
            finally
            {
                Telriria.App.RefreshUrlFactory();
                await again.StopAsync();
            }
        }

        [Fact]
        public async Task TheUsageOfTheConnectedAidIsSentAsHourlySlots()
        {
            var aids = await Tests.NorlebexSdk.NorlebexSdkTests.Connected(await Tests.NorlebexSdk.NorlebexSdkTests.Maker(), 3600);
            // Usage is read only once the aid's usage feature reports enabled after connecting.
            await Until(() => aids.Usage.IsEnabled);
            // The reading the app kept a day ago, when the aid had logged nothing yet.
            DailyUsageHelper.Instance.Forget();
            // A left-side reading of 0 from a day ago, so all usage logged since then counts.
            MyStorageManager.UpdateSavedHourlyUsageItem(Telriria.LogTracker.Entities.Stats.SideType.left, new DailyUsageItem { timestamp = DateTime.Now.AddDays(-1), usageValue = 0 });
            await Telriria.App.ConnectionHandler.RegisterAppStart();

            // Reading the daily usage is expected to queue the hourly slots; FlushStatsAsync then
            // sends them.
            DailyUsageHelper.Instance.DailyUsageInSeconds();
            await Uploader.FlushStatsAsync();

            var sent = AppBackend.StateOf(backend.Server).Received["usage"];
            // Every slot sent must carry the left side's default distribution id.
            Assert.All(sent, item => Assert.Equal("default-left", (string)item["distributionId"]));
            // The 7200 s logged since that reading, spread over the hours by the distribution.
            Assert.InRange(Math.Round(sent.Sum(item => (decimal)item["usage"])), 1m, 7200m);
        }

        [Fact]
        public async Task TodaysWearingTimeOfABinauralPairIsTheMeanOfItsEars()
        {
            var aids = await Tests.NorlebexSdk.NorlebexSdkTests.Connected(await Tests.NorlebexSdk.NorlebexSdkTests.Maker(), 3600);
            await Until(() => aids.Usage.IsEnabled);
            DailyUsageHelper.Instance.Forget();
            // The current figure is the baseline, so anything the aid had already logged cancels
            // out.
            var before = DailyUsageHelper.Instance.DailyUsageInSeconds();

            // An hour worn on both ears, its slots already sent.
            foreach (var side in new[] { Telriria.LogTracker.Entities.Stats.SideType.left, Telriria.LogTracker.Entities.Stats.SideType.right })
                new Telriria.LogTracker.Entities.Stats.UsageItem { HaSide = side, Day = DateTime.Today, Usage = 3600, Uploaded = true }.Log();

            // Each ear logs 3600 s and the mean of the two is 3600, which is added once to the
            // baseline rather than 7200.
            Assert.Equal(before + 3600, DailyUsageHelper.Instance.DailyUsageInSeconds());
        }
    }
}

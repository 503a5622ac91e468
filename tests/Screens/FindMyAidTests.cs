/*
 * Drives the find-my-aid screens of the app on the Android host: the signal page, the map with
 * directions, the courtesy page shown when no position is known, and reconnection of a lost aid
 * from its services row. FindMyAid opens the control center of a connected aid and pushes a page
 * through its view model. GnAidOnHome pairs an aid through the screens and waits until it is
 * connected and done reading. DisposeAsync forgets the aid and its last position, takes back the
 * location permissions and resets the simulated location, so each test starts without them.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Support.V4.App;
using Android.Widget;
using Telriria.Droid;
using Telriria.Droid.Base;
using Telriria.Helpers;
using Xunit;

namespace Tests.Screens
{
    [Collection("Android host")]
    public class FindMyAidTests : IAsyncLifetime
    {
        /// <summary>
        /// Both location permissions are granted together where a test needs them, and both are
        /// removed on disposal.
        /// </summary>
        static readonly string[] Location = { "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION" };

        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>The hearing aid forgotten with its last position, the phone's location as it was.</summary>
        public async Task DisposeAsync()
        {
            await ControlCenterTests.Forget();
            HearingAidPositionTracker.Instance.Forget();
            foreach (var permission in Location)
                HostEnvironment.GrantedPermissions.Remove(permission);
            SimulatedLocation.Reset();
        }

        /// <summary>
        /// The control center of the connected hearing aid goes to a page of find my hearing aid
        /// through its navigation.
        /// </summary>
        static async Task FindMyAid(string page)
        {
            await ControlCenterTests.ConnectedHome();
            Lifecycle.Tap("menu_dynamic");
            // Waiting for the control center's program name row makes sure the modal fragment
            // exists before it is looked up below.
            AppScreens.Until(() => Lifecycle.Describe().Contains("ControlCenterViewHolder_ProgramName"));
            // Navigation runs on the UI thread through the view model of the fragment in the modal
            // container, pushing the named page.
            Lifecycle.Run(() => ((BaseMainFragment)((FragmentActivity)Lifecycle.Current).SupportFragmentManager.FindFragmentById(Resource.Id.modal_fragment_container))
                .Vm.GoTo(page, Telriria.NavigationModel.NavigationType.Push));
        }

        [Fact]
        public async Task TheSignalPageShowsTheStrengthOfTheConnectedAid()
        {
            await ControlCenterTests.ConnectedHome();
            Lifecycle.Tap("menu_services");
            // This is the same row that the later tests show leading to FindMyAidSignalFragment.
            Tabs.TapRow("CC_31");

            // A rating above 0 means a signal is shown for the left aid, and the right rating view
            // must be absent from the screen description.
            AppScreens.Until(() => ((RatingBar)Lifecycle.Find("fragment_find_my_aid_signal_rsb_heap_left_tue")).Rating > 0);
            Assert.DoesNotContain("fragment_find_my_aid_signal_rsb_heap_right_tue", Lifecycle.Describe());
        }

        [Fact]
        public async Task TheMapShowsWhereTheAidWasLastConnectedAndLeadsThere()
        {
            foreach (var permission in Location)
                HostEnvironment.GrantedPermissions.Add(permission);
            // The simulated phone position set here is the one the later directions request must
            // end with.
            SimulatedLocation.MoveTo(51.5074, -0.1278);

            await FindMyAid("FindHearingAidControlCenter");
            AppScreens.Until(() => Lifecycle.Describe().Contains("fragment_find_my_aid_map_GetDirection_Button"));
            Lifecycle.Tap("fragment_find_my_aid_map_GetDirection_Button");

            // The directions open another app, and its data URI must end with the simulated
            // coordinates.
            AppScreens.Until(() => Lifecycle.OtherApps.LastOrDefault()?.Data?.ToString().EndsWith("loc:51.5074,-0.1278") == true);
        }

        [Fact]
        public async Task WithoutAKnownPositionTheMapGivesWayToTheCourtesyPage()
        {
            // The position is forgotten first, so the map has nothing to show.
            HearingAidPositionTracker.Instance.Forget();

            await FindMyAid("FindHearingAidControlCenter");

            AppScreens.Until(() => Lifecycle.Describe().Contains("FindMyAidCoutesyPageNoPosition") && Lifecycle.Find("EnableLocation").IsShown);
        }

        /// <summary>
        /// A GN aid paired through the screens, connected on home once the pairing has read all of it
        /// (carried away during that read, the GN connection manager gives it up and does not look for it again).
        /// </summary>
        static async Task<SimulatedPeripheral> GnAidOnHome()
        {
            PairingTests.PairedThroughTheScreens("GN");
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            AppScreens.Shows("HomeControlCenterWidgetFragment", 30);
            var left = (await global::Common.Singleton.Get<global::Model.IHearingModel>()).LiveHearingSystem.HILeft;
            // IsBatchUpdating turning false marks the end of the pairing's read, and only then is
            // the aid taken away by the tests.
            AppScreens.Until(() => left.State == global::Model.HearingInstrumentState.Connected && !left.IsBatchUpdating);
            // The aid paired here is the first simulated peripheral.
            return SimulatedBluetooth.Peripherals[0];
        }

        [Fact]
        public async Task TheLostAidIsReconnectedFromItsRowAndItsSignalShown()
        {
            var aid = await GnAidOnHome();
            // The aid stays out of range until the SDK no longer reports the paired device
            // connected, so the row leads to the reconnecting page instead of the signal page.
            aid.InRange = false;
            AppScreens.Until(() => global::SdkManager.SDKManager.Instance.PairedDevice.ConnectionState != global::SdkManager.ConnectionState.Connected);
            Lifecycle.Tap("menu_services");
            Tabs.TapRow("CC_31");
            AppScreens.Shows("fragment   PairingFragmentReconnectingFMA");

            aid.InRange = true;
            // Back in range, the reconnecting page gives way to the signal page.
            AppScreens.Shows("fragment   FindMyAidSignalFragment", 30);
        }

        /// <summary>The reconnecting page between the two signal pages is popped with them, not shown again.</summary>
        [Fact]
        public async Task BackFromTheSignalPageAfterAReconnectionReachesTheServices()
        {
            var aid = await GnAidOnHome();
            Lifecycle.Tap("menu_services");
            Tabs.TapRow("CC_31");
            AppScreens.Shows("fragment   FindMyAidSignalFragment");
            aid.InRange = false;
            AppScreens.Shows("fragment   PairingFragmentReconnectingFMA", 30);
            aid.InRange = true;
            AppScreens.Shows("fragment   FindMyAidSignalFragment", 30);

            // One Back from the second signal page lands on the services grid, which shows that
            // the reconnecting page and the first signal page were removed from the back stack as
            // well.
            Lifecycle.Back();

            AppScreens.Shows("fragment   StaticNavigationBottomGridFragment");
        }
    }
}

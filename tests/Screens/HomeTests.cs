/*
 * Drives the app's home and control center screens against a simulated pair that was paired
 * beforehand. It covers connection on launch, the volume widget, the program carousel, the spatial
 * zoom, mute and unmute, unpairing from the device settings, and recovery after Bluetooth or range
 * loss. Each test typically calls Aids.Paired, launches the app with onboarding and pairing marked
 * done, taps views, and then polls with AppScreens.Until or Shows against the text of
 * Lifecycle.Describe. The pair is forgotten both before and after every test, so no test depends
 * on what an earlier one left behind. The number-wheel test needs no hearing aids and only builds
 * views on the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Widget;
using Autofac;
using BluetoothLE.Core.BusinessLayer.Communication;
using Foundation.Core.BusinessLayer.Configuration;
using SdkManager;
using Telriria.Droid.Activities;
using Telriria.Droid.Adapters;
using Telriria.Droid.Fragments.Main;
using Telriria.Droid.Views;
using Telriria.Helpers;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// Home with the pair paired earlier and in range: its connection, the volume widget and the
    /// program carousel, today's wearing time, and unpairing from the device settings.
    /// </summary>
    [Collection("Android host")]
    public class HomeTests : IAsyncLifetime
    {
        /// <summary>Whatever an earlier test left paired or in range goes first.</summary>
        public Task InitializeAsync() => Aids.Forget();

        /// <summary>
        /// Forgetting again afterwards leaves the shared host unpaired for whichever test class
        /// runs next in the collection.
        /// </summary>
        public Task DisposeAsync() => Aids.Forget();

        /// <summary>The pair paired, the app open on its control center and the master slider taking touches.</summary>
        static async Task<(IHearingSystem system, SeekBar master)> ControlCenterMasterSlider()
        {
            var system = await Aids.Paired();
            // With both flags true, the launcher skips onboarding and pairing and goes to home.
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            Aids.Tap("menu_dynamic");
            // The master slider the user sees and drags (the streamer's shows only with a streamer).
            AppScreens.Until(() => Lifecycle.Find("SeekbarMaster") is SeekBar slider && slider.Enabled && slider.Max > 0);
            // The slider is fetched only after it is enabled and has a nonzero Max, meaning the
            // hearing aids' range has arrived, so a drag is not lost or clamped to 0.
            return (system, (SeekBar)Lifecycle.Find("SeekbarMaster"));
        }

        /// <summary>Home opened on the paired pair: Bluetooth switched off shows the reconnect page, switched on again the pair reconnects.</summary>
        internal static void HomeReconnectsOverBluetoothOffAndOn()
        {
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            // The 30 s allow for the pair's first connection after launch.
            AppScreens.Shows("HomeControlCenterWidgetFragment", 30);

            // Switching the radio off and then on checks both directions: the reconnect page
            // appears, then the control center widget returns once the pair reconnects.
            SimulatedBluetooth.SetEnabled(false);
            AppScreens.Shows("HomeReconnectFragment");

            SimulatedBluetooth.SetEnabled(true);
            AppScreens.Shows("HomeControlCenterWidgetFragment", 30);
        }

        [Fact]
        public async Task AStartWithPairingDoneOpensHomeWithThePairConnected()
        {
            await Aids.Paired();

            // The splash screen hands over to HomeActivity when both flags are set.
            Assert.IsType<HomeActivity>(AppScreens.Launch(onboardingStarted: true, pairingEnded: true));

            // The text must match Describe's layout, including the spaces between "fragment" and
            // the name.
            AppScreens.Shows("fragment     HomeControlCenterWidgetFragment");
            Assert.Equal(ConnectionState.Connected, SDKManager.Instance.PairedDevice.ConnectionState);
            // Today's wearing time against the target.
            AppScreens.Shows("fragment     HearingAidUsageFragment");
            AppScreens.Shows("hoursProgressDescription: TextView");
        }

        [Fact]
        public async Task TheVolumeWidgetAndTheProgramCarouselReachTheAids()
        {
            var system = await Aids.Paired();
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            // The home title shows the active program's display name; the same display name is
            // checked again after the switch.
            AppScreens.Shows("home_program_title: TextView \"" + system.ActiveProgram.GetDisplayName() + "\"");
            var first = system.ActiveProgram;

            // The user drags the master slider, showing the aids' volume, down to 2.
            var master = Lifecycle.Find("container_hearingaid_volume").Descendants().OfType<MySeekBar>().Last();
            // Waiting until the slider shows Max 10 and the left volume keeps the first sync from
            // overwriting the value set below.
            AppScreens.Until(() => master.Max == 10 && master.Progress == system.LeftVolume);
            // Wrapping the Progress change in a down and an up touch event makes it arrive as a
            // user drag rather than a plain assignment.
            Lifecycle.Run(() =>
            {
                master.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, 0, 0, 0));
                master.Progress = 2;
                master.DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 100, Android.Views.MotionEventActions.Up, 0, 0, 0));
            });
            // One slider drives both sides, so both volumes must reach 2.
            AppScreens.Until(() => system.LeftVolume == 2 && system.RightVolume == 2);

            Aids.Tap("programList_next");
            // The carousel's next button changes the pair's active program, and the title follows
            // it.
            AppScreens.Until(() => system.ActiveProgram != first);
            AppScreens.Shows("home_program_title: TextView \"" + system.ActiveProgram.GetDisplayName() + "\"");
        }

        /// <summary>A wheel of tenths turns to 0.9, which its list holds as 0.90000004, and to its end, 1.</summary>
        [Fact]
        public void AWheelOfTenthsTurnsToAValueItsListDriftedFromAndToItsEnd()
        {
            Lifecycle.Run(() =>
            {
                var context = Android.App.Application.Context;
                var list = new Android.Support.V7.Widget.RecyclerView(context).InitWhitNumbersWheelAdapter(Telriria.Droid.Resource.Xml.numbers_wheel, 0, 1, 0.1f);
                var pager = new Telriria.Droid.Adapters.VerticalViewPager(context).InitWhitNumbersWheelAdapter(Telriria.Droid.Resource.Xml.numbers_wheel, 0, 1, 0.1f);

                // Each value is set and then read back for exact equality. 0.9 must come back as
                // 0.9 even though the list holds 0.90000004, and 1 must reach the last entry of
                // the 0 to 1 range in steps of 0.1.
                foreach (var value in new[] { 0.9f, 1f })
                {
                    list.Position = value;
                    pager.Position = value;

                    Assert.Equal(value, list.Position);
                    Assert.Equal(value, pager.Position);
                }
            });
        }

        [Fact]
        public async Task TheControlCenterCardsShowOnlyTheControlsOfTheirPrograms()
        {
            await Aids.Paired();
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            Lifecycle.Tap("menu_dynamic");
            AppScreens.Until(() => Lifecycle.Describe().Contains("ControlCenterViewHolder_LowMidHighFrequency_Button"));

            // The pair's programs have bass and treble but no balance, speech focus or wind and noise reduction.
            AppScreens.Until(() => !new[] { "_Balance_Button", "_Speechfocus_Button", "_WindNoiseFrequency_Button" }.Any(Lifecycle.Describe().Contains));
        }

        [Fact]
        public async Task TheControlCenterVolumeSliderSetsTheAidsVolume()
        {
            var (system, master) = await ControlCenterMasterSlider();
            // Choosing 4 when the volume is already 3 (and 3 otherwise) makes sure the drag always
            // changes the value.
            var value = system.LeftVolume == 3 ? 4 : 3;

            Lifecycle.Run(() => master.Drag(value));

            AppScreens.Until(() => system.LeftVolume == value && system.RightVolume == value);
        }

        [Fact]
        public async Task UnmutingInTheControlCenterBringsBackTheVolumeSetBefore()
        {
            var (system, master) = await ControlCenterMasterSlider();
            Lifecycle.Run(() => master.Drag(3));
            AppScreens.Until(() => system.LeftVolume == 3 && system.RightVolume == 3);
            // The same mute toggle first mutes both sides, then unmutes them.
            void TapMute() => Lifecycle.Run(() => ((CompoundButton)Lifecycle.Find("muteMaster")).PerformClick());
            TapMute();
            AppScreens.Until(() => system.IsLeftMute && system.IsRightMute);

            TapMute();

            AppScreens.Until(() => !system.IsLeftMute && !system.IsRightMute);
            // The core gathers the aids' reports of a command for 2 s.
            await Task.Delay(2500);
            // After unmuting, both the aid and the slider must be back at the 3 set before muting.
            AppScreens.Until(() => system.LeftVolume == 3 && ((SeekBar)Lifecycle.Find("SeekbarMaster")).Progress == 3);
        }

        [Fact]
        public async Task TheSpatialCards360ButtonAndZoomSliderReachTheAids()
        {
            await Aids.Paired();
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            Aids.Tap("menu_dynamic");
            Aids.Tap("ControlCenterViewHolder_Spatial_Button");
            // Reads the left side's IntelliZoom from the active program info resolved through
            // Autofac, blocking on the result.
            int AidsZoom() => AutofacContainer.IoCContainer.Resolve<IActiveProgramInfoManager>().ReadActiveProgramInfo().Result[EnumEarSide.Left].UserControl.IntelliZoom;

            Aids.Tap("spatial360Btn");

            // The 360 button sets the aids' zoom to 9.
            AppScreens.Until(() => AidsZoom() == 9);
            // The slider runs over the zoom's 10 steps, counted down from the aids' zoom.
            var zoom = (SeekBar)Lifecycle.Find("SeekBarSpatial");
            Assert.Equal(10, zoom.Max);
            Lifecycle.Run(() => zoom.Drag(3));
            // Dragging to 3 on a 10-step slider gives a zoom of 10 − 3 = 7.
            AppScreens.Until(() => AidsZoom() == 7);
        }

        [Fact]
        public async Task UnpairingFromMyDevicesForgetsThePairAndShowsTheTutorial()
        {
            await Aids.Paired();
            var home = (HomeActivity)AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            // Opens the My Devices settings page directly, without going through the menus.
            Lifecycle.Run(() => home.OpenPage(SettingsMainFragment.NewInstance("settings_mydevices")));

            Aids.Tap("btn_update");
            // The dialog asks whether to forget them, with Forget / Cancel.
            Assert.Matches("^dialog \"[^\"]+\\?\": .* \\[Positive: Forget\\] \\[Negative: Cancel\\]$", Lifecycle.Dialogs.Last().ToString());
            // The positive button is Forget, as the dialog text checked above shows.
            Lifecycle.Press(Android.Content.DialogButtonType.Positive);

            AppScreens.Shows("UnpairingTutorialFragment");
            AppScreens.Shows(Telriria.App.LabelProvider.Get("IN_04"));
            // After forgetting, the tutorial shows the IN_04 label, no device stays paired, and
            // the device's name leaves the screen.
            Assert.Null(SDKManager.Instance.PairedDevice);
            AppScreens.Until(() => !Lifecycle.Describe().Contains("first_device_name"));
        }

        [Fact]
        public async Task BluetoothSwitchedOffShowsTheReconnectPageAndSwitchedOnReconnects()
        {
            await Aids.Paired();
            HomeReconnectsOverBluetoothOffAndOn();
        }

        [Fact]
        public async Task TheConnectionIssuePageGivesWayToTheControlCenterOnceTheAidsReconnect()
        {
            await Aids.Paired();
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            AppScreens.Shows("HomeControlCenterWidgetFragment", 30);
            // Taking every simulated aid out of range makes home show the reconnect page.
            foreach (var aid in SimulatedBluetooth.Peripherals)
                aid.InRange = false;
            AppScreens.Shows("HomeReconnectFragment");
            Aids.Tap("menu_dynamic");
            Aids.Tap("ReconnectButton");
            // The reconnection's 20 s timer fires.
            AppScreens.Until(() => SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState == ReconnectionHelperState.Failed, 30);

            foreach (var aid in SimulatedBluetooth.Peripherals)
                aid.InRange = true;
            // With the aids in range again, a second tap on reconnect brings up the control
            // center.
            Aids.Tap("ReconnectButton");

            AppScreens.Shows("fragment   ControlCenterFragment", 30);
        }
    }
}

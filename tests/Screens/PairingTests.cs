using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Foundation.Core.BusinessLayer.Configuration;
using SdkManager;
using Telriria.Droid.Activities;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The pairing screens (PairingActivity) with a binaural pair of the app's brand in range or
    /// none, from a start with onboarding begun and pairing not done.
    /// </summary>
    [Collection("Android host")]
    public class PairingTests : IAsyncLifetime
    {
        /// <summary>Whatever an earlier test left paired or in range goes first.</summary>
        public Task InitializeAsync() => Aids.Forget();

        public Task DisposeAsync() => Aids.Forget();

        [Fact]
        public void APairInRangeIsFoundChosenAndConnectedThroughTheScreens()
        {
            Aids.InRange();
            Assert.IsType<PairingActivity>(AppScreens.Launch(onboardingStarted: true, pairingEnded: false));

            Aids.Tap("button");
            // The battery type is asked first; without a choice Continue stays on the step.
            Aids.Tap("ButtonAction");
            Assert.Contains("PairingSelectBatteryTypePage", Lifecycle.Describe());
            Aids.Choose(BatteryType.Interchargeable);
            Aids.Tap("pairingTurnHearingAidsOnPage_BottomButton");
            AppScreens.Shows("controlcenter_hcp_hearingtype: TextView \"Left HI Left / Right HI Right\"");
            Lifecycle.Tap("controlcenter_hcp_hearingtype");
            Aids.Tap("ContinueButton");
            AppScreens.Shows("fragment   PairingEndingPage");

            Assert.Equal(ConnectionState.Connected, SDKManager.Instance.PairedDevice.ConnectionState);
            Assert.Equal(BatteryType.Interchargeable, Telriria.MyStorageManager.GetBatteryType());
            Aids.Tap("LaunchAppButton");
            AppScreens.Shows("OnboardingTypesFragment");
        }

        /// <summary>The other brands the app registers: their aids are found by company id (none asks for a service), chosen and connected.</summary>
        [Theory]
        [InlineData("GN")]
        [InlineData("NORLEBEX")]
        [InlineData("BELMEREX")]
        public async Task AnotherBrandsAidsAreFoundChosenAndConnectedThroughTheScreens(string brand)
        {
            PairedThroughTheScreens(brand);

            Assert.Equal(brand, SDKManager.Instance.Manufacturer.NameKey);
            Assert.Equal(ConnectionState.Connected, SDKManager.Instance.PairedDevice.ConnectionState);
            if (brand == "GN")
                await ControlCenterTests.Forget();
        }

        /// <summary>The pairing screens from their start to the pair found and chosen (a rechargeable pair).</summary>
        static void LaunchAndChooseThePairFound()
        {
            AppScreens.Launch(onboardingStarted: true, pairingEnded: false);
            Aids.Tap("button");
            Aids.Choose(BatteryType.Rechargeable);
            Aids.Tap("pairingTurnHearingAidsOnPage_BottomButton");
            Aids.Tap("controlcenter_hcp_hearingtype");
        }

        /// <summary>The brand's aids in range, found, chosen and paired through the pairing screens.</summary>
        internal static void PairedThroughTheScreens(string brand)
        {
            Aids.InRange(pair: false);
            Aids.OfBrand(brand);
            LaunchAndChooseThePairFound();
            Aids.Tap("ContinueButton");
            AppScreens.Shows("fragment   PairingEndingPage", 30);
        }

        /// <summary>The Belmerex SDK restores its pair only once it is activated, after the launcher has resumed.</summary>
        [Fact]
        public void ABelmerexPairPairedBeforeARestartIsConnectedOnHome()
        {
            PairedThroughTheScreens("BELMEREX");
            var system = SDKManager.Instance.PairedDevice;
            system.Disconnect();
            AppScreens.Until(() => !system.IsLeftConnected && !system.IsRightConnected);
            // The app starts afresh: nothing paired in memory, the SDK not yet activated.
            SDKManager.Instance.PairedDevice = null;
            SDKManager.Instance.Manufacturer.HasInited = false;

            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);

            AppScreens.Shows("fragment   HomeConnectedFragment");
            AppScreens.Until(() => SDKManager.Instance.PairedDevice?.ConnectionState == ConnectionState.Connected);
        }

        /// <summary>The other brands' SDKs report the lost link as NotConnected (Norlebex) and BluetoothPairing (Belmerex).</summary>
        [Theory]
        [InlineData("NORLEBEX")]
        [InlineData("BELMEREX")]
        public void AnotherBrandsPairOnHomeShowsTheReconnectPageWithBluetoothSwitchedOff(string brand)
        {
            PairedThroughTheScreens(brand);
            HomeTests.HomeReconnectsOverBluetoothOffAndOn();
        }

        [Fact]
        public void TheRetrievingInformationPagePlaysItsAnimationInItsImage()
        {
            Aids.InRange();
            AppScreens.Launch(onboardingStarted: true, pairingEnded: false);
            AppScreens.Shows("fragment   PairingBenefitsFragment");

            Lifecycle.Run(() => ((Android.Support.V4.App.FragmentActivity)Lifecycle.Current).SupportFragmentManager.Fragments
                .OfType<Telriria.Droid.Fragments.Main.PairingMainFragment>().Single().GoTo(Telriria.Droid.Fragments.PairingRetrievingInformationPage.NewInstance()));

            AppScreens.Shows("fragment   PairingRetrievingInformationPage");
            Assert.NotNull(((Android.Widget.ImageView)Lifecycle.Find("animatedImage")).Drawable);
        }

        [Fact]
        public void WithBluetoothOffThePairingAsksToSwitchItOnAndGoesOn()
        {
            Aids.InRange();
            SimulatedBluetooth.SetEnabled(false);
            AppScreens.Launch(onboardingStarted: true, pairingEnded: false);

            Aids.Tap("button");
            AppScreens.Shows("fragment   PairingFragment");
            Aids.Tap("pairing_button");
            Lifecycle.Press(Android.Content.DialogButtonType.Positive);

            AppScreens.Shows("PairingSelectBatteryTypePage");
            Assert.Equal(Android.Bluetooth.State.On, SimulatedBluetooth.AdapterState);
        }

        [Fact]
        public void WithNoHearingAidInRangeTheSearchEndsOnTheNotFoundPage()
        {
            Aids.InRange(pair: false);
            AppScreens.Launch(onboardingStarted: true, pairingEnded: false);

            Aids.Tap("button");
            Aids.Choose(BatteryType.Rechargeable);
            Aids.Tap("pairingTurnHearingAidsOnPage_BottomButton");

            // The search gives up after its 30 s.
            AppScreens.Shows("PairingFragmentHearingNotFoundPage", 45);
            Assert.Null(SDKManager.Instance.PairedDevice);
        }

        [Fact]
        public async Task APairOutOfRangeShowsTheConnectionProblemAndReconnectsOnRequest()
        {
            await Aids.Paired();
            foreach (var aid in SimulatedBluetooth.Peripherals)
                aid.InRange = false;
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            Aids.Tap("menu_dynamic");
            // The app's reconnection gives up after its 20 s.
            AppScreens.Shows("PairingFragmentConnectionIssue", 30);

            foreach (var aid in SimulatedBluetooth.Peripherals)
                aid.InRange = true;
            Aids.Tap("ReconnectButton");
            AppScreens.Until(() => SDKManager.Instance.PairedDevice.ConnectionState == ConnectionState.Connected);
            AppScreens.Shows("ControlCenterFragment");
        }

        [Fact]
        public void APairWithAFirmwareTooOldShowsTheUnsupportedFirmwarePage()
        {
            Aids.InRange(firmware: "4.0");
            LaunchAndChooseThePairFound();
            Aids.Tap("ContinueButton");

            AppScreens.Shows("TitleTextView: TextView \"" + Telriria.App.LabelProvider.Get("PF_26") + "\"", 30);
            Assert.Null(SDKManager.Instance.PairedDevice);
        }

        [Fact]
        public void AConnectionLostWhilePairingShowsTheConnectionProblemAndItsRetryPairsAgain()
        {
            Aids.InRange();
            LaunchAndChooseThePairFound();
            foreach (var aid in SimulatedBluetooth.Peripherals)
                aid.InRange = false;
            Aids.Tap("ContinueButton");

            AppScreens.Shows("TryAgainButton: Button \"" + Telriria.App.LabelProvider.Get("PF_23") + "\"", 30);
            Assert.Contains("PairingFragmentHearingNotFoundPage", Lifecycle.Describe());
            foreach (var aid in SimulatedBluetooth.Peripherals)
                aid.InRange = true;
            Lifecycle.Tap("TryAgainButton");
            Aids.Choose(BatteryType.Rechargeable);
            Aids.Tap("pairingTurnHearingAidsOnPage_BottomButton");
            Aids.Tap("controlcenter_hcp_hearingtype");
            Aids.Tap("ContinueButton");
            AppScreens.Shows("fragment   PairingEndingPage", 30);
            Assert.Equal(ConnectionState.Connected, SDKManager.Instance.PairedDevice.ConnectionState);
        }
    }

    /// <summary>The simulated hearing aids of the app's brand, the radio and the user's consent, as the screens' tests need them.</summary>
    internal static class Aids
    {
        /// <summary>The user taps the view once the screen shows it.</summary>
        public static void Tap(string idName)
        {
            AppScreens.Shows("  " + idName + ": ");
            Lifecycle.Tap(idName);
        }

        /// <summary>The user picks the battery type (Rechargeable or Interchargeable) and goes on.</summary>
        public static void Choose(BatteryType type)
        {
            Tap("ha_" + type.ToString().ToLower());
            AppScreens.Shows("ha_" + type.ToString().ToLower() + "_selected");
            Lifecycle.Tap("ButtonAction");
        }

        /// <summary>The radio on, the consent given, and a binaural pair of the app's brand in range (or none), with the firmware given.</summary>
        public static void InRange(bool pair = true, string firmware = null)
        {
            _ = Telriria.App.LabelProvider;
            var consent = Telriria.Models.PrivacyPolicyGroup.GetFromConfig();
            consent.SensitiveData.Answer = Telriria.Models.AnswerType.Accepted;
            Telriria.MyStorageManager.SavePrivacyPolicyGroup(consent);
            if (pair)
            {
                AndroidHost.Program.PairInRange(firmware);
                return;
            }
            SimulatedBluetooth.Reset();
            // Reset sets the radio on without its broadcast; Bluetooth's listeners follow the broadcasts.
            SimulatedBluetooth.SetEnabled(false);
            SimulatedBluetooth.SetEnabled(true);
        }

        /// <summary>Another brand's aids in range (the first returned): GN one fitted P5 aid, Norlebex or Belmerex a binaural pair with their company id.</summary>
        public static SimulatedPeripheral OfBrand(string brand, bool remoteFirmwareUpdate = false)
        {
            if (brand == "GN")
            {
                var aid = SimulatedHearingAid.Add(new HearingAidSettings { RemoteFirmwareUpdate = remoteFirmwareUpdate });
                aid.Find(new Guid("00002a50-0000-1000-8000-00805f9b34fb")).Value = new byte[] { 1, 0x89, 0, 0, 0, 0, 0 };
                aid.Find(new Guid("df21400b-2515-4fdb-8886-f12c4d67927c")).Value = new byte[2];
                aid.Find(new Guid("df21100c-2515-4fdb-8886-f12c4d67927c")).Value = new byte[28];
                return aid;
            }
            var (company, series) = brand == "NORLEBEX" ? ((ushort)642, (byte)1) : ((ushort)263, (byte)2);
            foreach (var left in new[] { true, false })
                SimulatedHearingAid.Add(new HearingAidSettings { Address = $"00:1A:7D:00:0{series}:0{(left ? 1 : 2)}", Name = left ? "Left aid" : "Right aid", CompanyId = company, IsLeft = left, Serial = new byte[] { series, 2, 3, 4, (byte)(left ? 5 : 6) }, AvailablePrograms = new byte[] { 1, 8 } });
            return SimulatedBluetooth.Peripherals[0];
        }

        /// <summary>The pair in range, paired and connected through the brand's SDK, as an earlier pairing left it.</summary>
        public static async Task<IHearingSystem> Paired()
        {
            AppScreens.Launch(onboardingStarted: true, pairingEnded: true);
            InRange();
            var maker = Manufacturer.GetManufacturer("TALTALIN");
            await SDKManager.Instance.SelectManufacturer(maker);
            var found = new TaskCompletionSource<IHearingSystem>();
            Action<IHearingSystem> onFound = s => found.TrySetResult(s);
            maker.DeviceScanner.OnHearingSystemDiscovered += onFound;
            maker.DeviceScanner.Start();
            var system = await found.Task.WaitAsync(TimeSpan.FromSeconds(20));
            maker.DeviceScanner.Stop();
            maker.DeviceScanner.OnHearingSystemDiscovered -= onFound;
            var paired = new TaskCompletionSource<PairingState>();
            Action<PairingState> onState = s => { if (s != PairingState.Pairing) paired.TrySetResult(s); };
            maker.DevicePairer.OnPairingStateChanged += onState;
            maker.DevicePairer.Pair(system);
            Assert.Equal(PairingState.PairingCompleted, await paired.Task.WaitAsync(TimeSpan.FromSeconds(20)));
            maker.DevicePairer.OnPairingStateChanged -= onState;
            system.Connect();
            for (var i = 0; i < 100 && system.ConnectionState != ConnectionState.Connected; i++)
                await Task.Delay(100);
            return system;
        }

        /// <summary>Nothing paired and nothing in range, Bluetooth on.</summary>
        public static async Task Forget()
        {
            foreach (var open in Lifecycle.Activities.Reverse())
                Lifecycle.Run(() => Lifecycle.Destroy(open));
            // The brand's tests tear its core down after them; the app's brand (once the app registered it) starts it again.
            var maker = Manufacturer.GetManufacturer("TALTALIN");
            try { Taltalin.Core.Common.Taltalin.GetConnectionFacade(); }
            catch (ArgumentNullException) when (maker != null)
            {
                maker.HasInited = false;
                await SDKManager.Instance.SelectManufacturer(maker);
            }
            catch (ArgumentNullException)
            {
            }
            var system = SDKManager.Instance.PairedDevice;
            if (system != null || SDKManager.Instance.Manufacturer?.OldPairedDevice != null)
                await AppScreens.OnMainThread(SDKManager.Instance.ForgetPairedDeviceAsync);
            // The app's storage forgets the maker too, so the next start restores no pair.
            Telriria.MyStorageManager.SaveSdkManagerData("SDK_MANAGER_SAVED_MANUFACTURER_DATA", null);
            SimulatedBluetooth.Reset();
            // A scan an earlier test left running would keep the app's search from starting.
            Robotics.Mobile.Core.Bluetooth.LE.Adapter.Current.StopScanningForDevices();
            // The pair's link goes down late; the pairing helper hears of it before it is reset.
            for (var i = 0; i < 50 && system?.IsConnected == true; i++)
                await Task.Delay(100);
            await Task.Delay(500);
            Telriria.Helpers.SDKManagerPairingHelper.Instance.StopPairingProcess(false);
            // A battery type chosen in a pairing that found nothing goes with the app's process.
            Telriria.Helpers.BatteryTypeConnectionHelper.Instance.batteryType = default;
        }
    }
}

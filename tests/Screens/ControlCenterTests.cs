using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using SdkManager;
using Telriria.Droid;
using Xunit;

namespace Tests.Screens
{
    [Collection("Android host")]
    public class ControlCenterTests : IClassFixture<Tests.App.AppBackendFixture>, IAsyncLifetime
    {
        static readonly Guid GainData = new Guid("df212102-2515-4fdb-8886-f12c4d67927c");

        public Task InitializeAsync() => Task.CompletedTask;

        public Task DisposeAsync() => Forget();

        /// <summary>The app's screens closed and the hearing aid forgotten as the app's unpairing does, the GN connection manager lets go of the hearing aid and does not look for it again.</summary>
        internal static async Task Forget()
        {
            AppScreens.Launch(false, false);
            await AppScreens.OnMainThread(Telriria.Helpers.SDKManagerPairingHelper.Instance.ForgetPairingAsync);
            global::Model.ModelPersistenceSettingsExtension.EntryFlowCompleted(await global::Common.Singleton.Get<global::Persistence.IPersistenceManager>(), false);
            await (await global::Common.Singleton.Get<global::Model.IConnectionManager>()).DisconnectAsync();
        }

        /// <summary>
        /// The app started with a GN hearing aid (a fitted P5 instrument) paired through the app's
        /// registered GN manufacturer and connected, as the pairing screens leave it; its home open.
        /// With rfu the hearing aid allows the remote firmware update.
        /// </summary>
        internal static async Task<SimulatedPeripheral> ConnectedHome(bool rfu = false)
        {
            AppScreens.Launch(false, false);
            if (SDKManager.Instance.PairedDevice != null)
                await AppScreens.OnMainThread(Telriria.Helpers.SDKManagerPairingHelper.Instance.ForgetPairingAsync);
            var consent = Telriria.Models.PrivacyPolicyGroup.GetFromConfig();
            consent.SensitiveData.Answer = Telriria.Models.AnswerType.Accepted;
            Telriria.MyStorageManager.SavePrivacyPolicyGroup(consent);
            SimulatedBluetooth.Reset();
            var aid = Aids.OfBrand("GN", rfu);
            var gn = Manufacturer.GetManufacturer("GN");
            await SDKManager.Instance.SelectManufacturer(gn);
            var found = new TaskCompletionSource<IHearingSystem>();
            Action<IHearingSystem> onFound = s => found.TrySetResult(s);
            gn.DeviceScanner.OnHearingSystemDiscovered += onFound;
            gn.DeviceScanner.Start();
            var system = await found.Task.WaitAsync(TimeSpan.FromSeconds(10));
            gn.DeviceScanner.Stop();
            gn.DeviceScanner.OnHearingSystemDiscovered -= onFound;
            var paired = new TaskCompletionSource<PairingState>();
            Action<PairingState> onState = s => { if (s == PairingState.PairingCompleted || s == PairingState.PairingFailed) paired.TrySetResult(s); };
            gn.DevicePairer.OnPairingStateChanged += onState;
            gn.DevicePairer.Pair(system);
            Assert.Equal(PairingState.PairingCompleted, await paired.Task.WaitAsync(TimeSpan.FromSeconds(30)));
            gn.DevicePairer.OnPairingStateChanged -= onState;
            // The app connects the paired hearing aid when it starts; a loaded machine takes a while.
            AppScreens.Launch(true, true);
            Func<bool> connected = () => SDKManager.Instance.PairedDevice?.ConnectionState == ConnectionState.Connected
                && Telriria.Helpers.SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState == Telriria.Helpers.ReconnectionHelperState.Connected;
            for (var i = 0; i < 400 && !connected(); i++)
                await Task.Delay(50);
            AppScreens.Until(connected);
            return aid;
        }

        /// <summary>The connected home, its connection tab tapped: the control center, its controls enabled.</summary>
        static async Task<SimulatedPeripheral> ControlCenter()
        {
            var aid = await ConnectedHome();
            Lifecycle.Tap("menu_dynamic");
            AppScreens.Until(() => Lifecycle.Describe().Contains("ControlCenterViewHolder_ProgramName") && Lifecycle.Find("SeekbarMaster").Enabled);
            return aid;
        }

        /// <summary>A view of the control center's sheet (the volume and sound controls).</summary>
        static T Control<T>(int id) where T : View => (T)((ViewPager)Lifecycle.Find("bottomSheetViewPager")).CurrentPage.FindViewById(id);

        /// <summary>The user drags a slider of the sheet, once it takes touches and shows the hearing aid's range, to a value.</summary>
        static void Drag(int id, int value)
        {
            AppScreens.Until(() => Control<SeekBar>(id) is SeekBar slider && slider.Enabled && slider.Max > 0 && slider.Progress != value);
            Lifecycle.Run(() => Control<SeekBar>(id).Drag(value));
        }

        /// <summary>The bass slider dragged to the end it is farther from (the hearing aid may keep the last test's gain): true for the top.</summary>
        static bool DragBassToFarEnd()
        {
            AppScreens.Until(() => Control<SeekBar>(Resource.Id.seekbar_rotate_left) is SeekBar slider && slider.Enabled && slider.Max > 0);
            var bass = Control<SeekBar>(Resource.Id.seekbar_rotate_left);
            var top = bass.Progress <= bass.Max / 2;
            Drag(Resource.Id.seekbar_rotate_left, top ? bass.Max : 0);
            return top;
        }

        /// <summary>The user taps a view of the program card on show.</summary>
        static void TapOnCard(int id) => Lifecycle.Run(() => ((ViewPager)Lifecycle.Find("programs_pager")).CurrentPage.FindViewById(id).PerformClick());

        /// <summary>
        /// The user taps a control's button on the card of the current program (only that card
        /// takes taps; the carousel may still be settling on it) and the sheet shows the control.
        /// </summary>
        static void TapOnCard(int id, int shows) => AppScreens.Until(() =>
        {
            Lifecycle.Run(() =>
            {
                foreach (var button in ((ViewGroup)Lifecycle.Find("programs_pager")).Descendants().Where(v => v.Id == id).ToList())
                    button.PerformClick();
            });
            return Control<View>(shows)?.IsShown == true;
        });

        /// <summary>What the app writes next to the hearing aid's characteristic while the action runs.</summary>
        static async Task<byte[]> Written(SimulatedPeripheral aid, Guid characteristic, Action action)
        {
            var written = new TaskCompletionSource<byte[]>();
            Action<SimulatedCharacteristic, byte[]> onWrite = (c, value) => { if (c.Uuid == characteristic) written.TrySetResult(value); };
            aid.Written += onWrite;
            try
            {
                action();
                return await written.Task.WaitAsync(TimeSpan.FromSeconds(10));
            }
            finally
            {
                aid.Written -= onWrite;
            }
        }

        [Fact]
        public async Task SwipingTheProgramCarouselSwitchesTheHearingAidsProgram()
        {
            var aid = await ControlCenter();

            var program = await Written(aid, SimulatedHearingAid.CurrentActiveProgram, () => Lifecycle.Run(() => ((ViewPager)Lifecycle.Find("programs_pager")).Swipe(1)));

            Assert.Equal(new byte[] { 1 }, program);
        }

        [Fact]
        public async Task TheCarouselsBuiltOverALaterProgramLeaveTheAidsOnTheProgramChosen()
        {
            var aid = await ControlCenter();
            ViewPager Carousel() => (ViewPager)Lifecycle.Find("programs_pager");
            await Written(aid, SimulatedHearingAid.CurrentActiveProgram, () => Lifecycle.Run(() => Carousel().Swipe(1)));
            // The app opened again: home and the control center built over the second program.
            AppScreens.Launch(true, true);
            Lifecycle.Tap("menu_dynamic");
            AppScreens.Until(() => Lifecycle.Describe().Contains("ControlCenterViewHolder_ProgramName") && Lifecycle.Find("SeekbarMaster").Enabled);

            await Written(aid, SimulatedHearingAid.CurrentActiveProgram, () => Lifecycle.Run(() => Carousel().Swipe(-1)));
            await Written(aid, SimulatedHearingAid.CurrentActiveProgram, () => Lifecycle.Run(() => Carousel().Swipe(1)));
            for (var i = 0; i < 100; i++)
            {
                await Task.Delay(50);
                Lifecycle.Idle();
            }

            Assert.Equal(new byte[] { 1 }, aid.Find(SimulatedHearingAid.CurrentActiveProgram).Value);
        }

        [Fact]
        public async Task TheBassSliderWritesTheHearingAidsGain()
        {
            var aid = await ControlCenter();
            TapOnCard(Resource.Id.ControlCenterViewHolder_LowMidHighFrequency_Button, Resource.Id.seekbar_rotate_left);
            Assert.False(Control<View>(Resource.Id.SeekbarMaster).IsShown);

            var top = false;

            var gain = await Written(aid, GainData, () => top = DragBassToFarEnd());

            Assert.Equal(top ? 24 : -24, (sbyte)gain[0]);
            Assert.Equal(top ? 5 : -5, SDKManager.Instance.PairedDevice.ActiveProgram.BassMiddleTrebleVolume.Bass);
        }

        /// <summary>The name on the program card on show.</summary>
        static string CardName() => ((TextView)((ViewPager)Lifecycle.Find("programs_pager")).CurrentPage.FindViewById(Resource.Id.ControlCenterViewHolder_ProgramName)).Text;

        [Fact]
        public async Task APersonalProgramIsSavedRenamedAndDeleted()
        {
            var aid = await ControlCenter();
            var programs = SDKManager.Instance.PairedDevice.Programs.Count;
            TapOnCard(Resource.Id.ControlCenterViewHolder_LowMidHighFrequency_Button, Resource.Id.seekbar_rotate_left);
            await Written(aid, GainData, () => DragBassToFarEnd());
            AppScreens.Until(() => ((ViewPager)Lifecycle.Find("programs_pager")).CurrentPage.FindViewById(Resource.Id.ControlCenterViewHolder_PersisonalProgram_FrameLayout).IsShown);

            TapOnCard(Resource.Id.ControlCenterViewHolder_PersisonalProgram_FrameLayout);
            AppScreens.Until(() => Lifecycle.Describe().Contains("button_save"));
            Lifecycle.Type("edit_text", " ");
            Assert.False(Lifecycle.Find("button_save").Enabled);
            Lifecycle.Type("edit_text", "Quiet room");
            Lifecycle.Tap("button_save");
            AppScreens.Until(() => CardName() == "Quiet room");
            Assert.Equal(programs + 1, SDKManager.Instance.PairedDevice.Programs.Count);

            // The card's button takes a tap once in 1.5 s.
            await Task.Delay(1500);
            TapOnCard(Resource.Id.ControlCenterViewHolder_PersisonalProgram_FrameLayout);
            AppScreens.Until(() => Lifecycle.Describe().Contains("button_save"));
            Lifecycle.Type("edit_text", "Garden");
            Lifecycle.Tap("button_save");
            AppScreens.Until(() => CardName() == "Garden");

            await Task.Delay(1500);
            TapOnCard(Resource.Id.ControlCenterViewHolder_PersisonalProgram_FrameLayout);
            AppScreens.Until(() => Lifecycle.Describe().Contains("button_save"));
            Lifecycle.Run(() => Lifecycle.Find("modal_fragment_container").FindViewById(Resource.Id.imagebutton_toolbar).PerformClick());
            Lifecycle.Press(Android.Content.DialogButtonType.Positive);
            AppScreens.Until(() => SDKManager.Instance.PairedDevice.Programs.Count == programs && !Lifecycle.Describe().Contains("button_save"));
        }

        [Fact]
        public async Task AReconnectWhileTheAidsAreForgottenConnectsNothing()
        {
            await ConnectedHome();
            AppScreens.Launch(false, false);
            var forgotten = SDKManager.Instance.PairedDevice;
            await AppScreens.OnMainThread(() =>
            {
                var forgetting = Telriria.Helpers.SDKManagerPairingHelper.Instance.ForgetPairingAsync();
                // A reconnect (such as the configuration refresh's) arrives while the forget waits for the phone's bonds.
                Telriria.Helpers.SDKManagerPairingHelper.Instance.ConnectToPairedHearingSystem();
                return forgetting;
            });
            Assert.Equal(ConnectionState.Disconnected, forgotten.ConnectionState);
        }

        [Fact]
        public async Task WithBluetoothOffTheControlCenterAsksToTurnItOnAndDoes()
        {
            await ConnectedHome();
            SimulatedBluetooth.SetEnabled(false);
            Lifecycle.Tap("menu_dynamic");
            // The page shows at once; its button acts once the app's Bluetooth helper has heard the radio is off.
            AppScreens.Until(() => Lifecycle.Describe().Contains("enablebluethoot_button")
                && global::BluetoothHelperComponent.BluetoothHelper.Instance.CurrentState == global::BluetoothHelperComponent.BluetoothHelperState.BluetoothHelperStateNotPoweredOn);

            Lifecycle.Tap("enablebluethoot_button");

            AppScreens.Until(() => SimulatedBluetooth.AdapterState == Android.Bluetooth.State.On && !Lifecycle.Describe().Contains("enablebluethoot_button"));
        }

        /// <summary>The current program's standard features, each slot a feature value's command id.</summary>
        static readonly Guid StandardFeatures = new Guid("df212104-2515-4fdb-8886-f12c4d67927c");

        [Fact]
        public async Task TheNoiseReductionSliderWritesTheHearingAidsFeatures()
        {
            var aid = await ControlCenter();
            TapOnCard(Resource.Id.ControlCenterViewHolder_WindNoiseFrequency_Button, Resource.Id.seekbar_noise);

            var features = await Written(aid, StandardFeatures, () => Drag(Resource.Id.seekbar_noise, 4));

            // The aid's noise reduction goes from Moderate to Very Strong (command id 32); its wind reduction stays Mild.
            Assert.Equal(new byte[] { 32, 66 }, features.Take(2));
        }

        [Fact]
        public async Task ChoosingANarrowHearingDirectionWritesTheHearingAidsSpeechFocus()
        {
            var aid = await ControlCenter();
            TapOnCard(Resource.Id.ControlCenterViewHolder_Speechfocus_Button, Resource.Id.image_directivity_narrow);

            var features = await Written(aid, StandardFeatures, () => Lifecycle.Touch("image_directivity_narrow"));

            // Speech focus narrow is the beam width ABWA Narrow (command id 12) with the band split High (4).
            Assert.Equal(new byte[] { 12, 4 }, features.Skip(2).Take(2));
        }
    }
}

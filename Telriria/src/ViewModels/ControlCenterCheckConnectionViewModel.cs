/*
 * Drives a control center screen shown while the hearing system is not connected. It picks one of
 * three layouts (Bluetooth off, connection failed, reconnecting) from the reconnection helper's
 * state. Initialize reads that state, fills the labels and subscribes to state changes. The first
 * change to a different state leaves the page, either by asking the owner to dismiss it or by
 * pushing the control center. The two buttons act according to the current layout, sending
 * analytics actions and starting a reconnect, the system settings or the find-hearing-aid flow.
 * OnDestroy and navigation away detach the state handler so the shared helper stops calling into
 * this instance.
 */
using System;
using System.Linq;
using Telriria;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using BluetoothHelperComponent;
using GalaSoft.MvvmLight.Command;
using Telriria.ViewModels.ControlCenter;

using Xamarin.Essentials;

namespace Telriria.ViewModels
{
    public class ControlCenterCheckConnectionViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Animation frame prefix, duration and count or mode chosen with the layout, for the view
        /// to play.
        /// </summary>
        public AnimatorDescriptor Animation;

        public string PageTitle { get; set; }
        public string TopText { get; set; }
        public string TopButtonText { get; set; }
        public string BottomText { get; set; }
        public string BottomButtonText { get; set; }

        /// <summary>
        /// The last state acted on, seeded by Initialize so that a notification repeating the shown
        /// state does nothing.
        /// </summary>
        ReconnectionHelperState lastState;

        /// <summary>
        /// Set by the view. It is invoked instead of navigating when this screen sits on the
        /// Bluetooth check page, and cleared in OnDestroy.
        /// </summary>
        public System.Action DismissRequest;

        private ConnectionCheckScreen _CurrentConnectionCheckScreen;
        public ConnectionCheckScreen CurrentConnectionCheckScreen
        {
            get
            {
                return this._CurrentConnectionCheckScreen;
            }
            set
            {
                Set(() => CurrentConnectionCheckScreen, ref _CurrentConnectionCheckScreen, value);
            }
        }

        public ControlCenterCheckConnectionViewModel() : base()
        {
            this.Title = LabelProvider.Get("CC_00");
            BluetoothHelper helper = BluetoothHelper.Instance;
            this.TopButtonCommand = new RelayCommand(TopButtonCommandAction);
            this.BottomButtonCommand = new RelayCommand(BottomButtonCommandAction);
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription when Initialize
        /// runs more than once. Removing a handler that was never added does nothing.
        /// </summary>
        public void Initialize()
        {
            lastState = SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState;
            populatelabelCurrentView(lastState);
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= ShowNextPage;
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged += ShowNextPage;
        }
        /// <summary>
        /// Fills the title, texts, button labels and animation for a state. Empty strings mark a
        /// button or text the layout does not use. Connected, NoPairedHearingSystem, Forbidden and
        /// any other state hit default and leave earlier values unchanged.
        /// </summary>
        void populatelabelCurrentView(ReconnectionHelperState state)
        {
            switch (state)
            {
                case ReconnectionHelperState.BluetoothNotEnabled:
                    this.CurrentConnectionCheckScreen = ConnectionCheckScreen.Bluetooth;
                    this.Animation = new AnimatorDescriptor("animation_bluetooth_", 2.5, 0);
                    this.TopText = LabelProvider.Get("CC_32");
                    this.PageTitle = LabelProvider.Get("CC_22");
                    this.TopButtonText = "";
                    this.BottomText = "";
                    this.BottomButtonText = LabelProvider.Get("CC_24");
                    break;
                case ReconnectionHelperState.NotConnected:
                case ReconnectionHelperState.Failed:
                    this.CurrentConnectionCheckScreen = ConnectionCheckScreen.Failed;
                    this.Animation = new AnimatorDescriptor("ha_no_connection_", 0.0, 1);
                    this.PageTitle = LabelProvider.Get("CC_27");
                    this.TopText = LabelProvider.Get("CC_28");
                    this.TopButtonText = LabelProvider.Get("CC_29");
                    this.BottomText = LabelProvider.Get("CC_30");
                    this.BottomButtonText = LabelProvider.Get("CC_31");
                    break;
                case ReconnectionHelperState.Connecting:
                    this.CurrentConnectionCheckScreen = ConnectionCheckScreen.Reconnecting;
                    this.Animation = new AnimatorDescriptor("animation_connecting_hi_", 1.8, 0);
                    this.PageTitle = LabelProvider.Get("CC_25");
                    this.TopText = LabelProvider.Get("CC_26");
                    this.TopButtonText = "";
                    this.BottomText = "";
                    this.BottomButtonText = "";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Leaves this screen on the first state change that leads to another page; the
        /// subscription is dropped in both branches (directly or through GoTo) once it does.
        /// </summary>
        public void ShowNextPage(ReconnectionHelperState state)
        {
            // lastState is updated before navigating, so a repeat of the same new state arriving
            // during navigation is ignored.
            if (state == lastState) return;
            lastState = state;

            // Compares the destination of the page on top of the stack. If it is the Bluetooth
            // check page, the owner closes the screen; otherwise the control center is pushed.
            if (this.NavigationViewModel?.NavigationStack?.LastOrDefault()?.Destination == "HomeCheckBluetoothPage")
            {
                DismissRequest?.Invoke();
                SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= ShowNextPage;

            }
            else
            {
                GoTo("control_center", NavigationType.Push, "");
            }
        }

        public RelayCommand TopButtonCommand { get; set; }
        /// <summary>
        /// Only the failed layout reacts: it asks the helper to reconnect and then tracks a retry
        /// action for the current top page with no extra parameters.
        /// </summary>
        void TopButtonCommandAction()
        {
            switch (CurrentConnectionCheckScreen)
            {
                case ConnectionCheckScreen.Bluetooth:

                
                    break;
                case ConnectionCheckScreen.Reconnecting:
                    break;
                case ConnectionCheckScreen.Failed:

                    this.Reconnect();

                    AdobeAnalytics.Action.Controlcenter_ConnectionIssueRetry.Track(this.NavigationViewModel?.NavigationStack?.LastOrDefault(), null);

                    break;
                default:
                    break;
            }
        }

     

        public RelayCommand BottomButtonCommand { get; set; }
        /// <summary>
        /// In the Bluetooth layout this opens the app's system settings page and tracks the action.
        /// In the failed layout it tracks the find action and pushes the find-hearing-aid page with
        /// entry "ControlCenter" and the parameter true.
        /// </summary>
        void BottomButtonCommandAction()
        {
            switch (CurrentConnectionCheckScreen)
            {
                case ConnectionCheckScreen.Bluetooth:
                    Xamarin.Essentials.AppInfo.ShowSettingsUI();

                    AdobeAnalytics.Action.Controlcenter_ConnectionIssueEnableBluetooth.Track(this.NavigationViewModel?.NavigationStack?.LastOrDefault());


                    break;
                case ConnectionCheckScreen.Reconnecting:
                    break;
                case ConnectionCheckScreen.Failed:
                    //find a hearing aid
                    var currentNavigationDescriptor = this.NavigationViewModel?.NavigationStack?.LastOrDefault();

                    AdobeAnalytics.Action.Controlcenter_ConnectionIssueFMA.Track(currentNavigationDescriptor);
                    GoTo("FindHearingAidControlCenter", NavigationType.Push, "ControlCenter", true);
                    break;
                default:
                    break;
            }
        }

        public String SettingButtonTitle { get { return LabelProvider.Get("CC_24"); } }


        public void Reconnect()
        {
            SDKManagerReconnectionHelper.Instance.Reconnect(true);
        }

        public string TextBluetoothAlert { get { return LabelProvider.Get("AL_01"); } }
        public string TexDenyAlert { get { return LabelProvider.Get("AL_02"); } }
        public string TextAllowAlert { get { return LabelProvider.Get("AL_03"); } }



        /// <summary>
        /// Tracks closing with a one-element array holding the analytics state name for the top
        /// page. The array is null when the stack is empty, and its element is null when no state
        /// matches TrackStateName.
        /// </summary>
        public void SetTrackActionClosePage()
        {
            var currentPageDestination = this.NavigationViewModel?.NavigationStack?.LastOrDefault();

            Telriria.AdobeAnalytics.Action.Controlcenter_Close.Track(currentPageDestination, parameters: GetStateAction(currentPageDestination));
        }

        /// <summary>
        /// Detaches from the long-lived reconnection helper and drops the dismiss callback, so
        /// later state changes no longer reach this view model.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= ShowNextPage;
            this.DismissRequest = null;
        }

        // prendi l'azione di AdobeAnalitics a partire dalla stato di navigazione
        private string[] GetStateAction(NavigationDescriptor navigationDescriptor)
        {
            // Looks up the state by the page's TrackStateName; an unknown name yields a null entry
            // rather than an exception.
            if (navigationDescriptor != null)
                return new string[] { AdobeAnalytics.State.StateByName(navigationDescriptor.TrackStateName)?.Name };
            return null;
        }

        /// <summary>
        /// A navigation away stops listening for state changes, so a later change cannot trigger
        /// a second push; one dropped (this page already on top) keeps listening.
        /// </summary>
        public override void GoTo(string destId, NavigationType navigationType = NavigationType.Push, string pageEntryPoint = "", params object[] parameters)
        {
            // Captures the top entry before navigating; any change to the top after base.GoTo,
            // whether a push or a pop, counts as leaving.
            var top = this.NavigationViewModel?.NavigationStack?.LastOrDefault();
            base.GoTo(destId, navigationType, pageEntryPoint, parameters);
            if (this.NavigationViewModel?.NavigationStack?.LastOrDefault() != top)
                SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= ShowNextPage;
        }
    }
}

/*
 * Drives the find-my-hearing-aid screens from the state of the reconnection helper singleton. Init
 * stores the page, may start a reconnection attempt and attaches a handler to the helper's state
 * event. Each event then passes through the State setter, which picks a reaction from CurrentPage
 * and usually leaves through Go; Go detaches the handler before navigating. The text, button,
 * image and animation members all switch on CurrentPage. On the reconnecting page a failure
 * counter chooses between a courtesy page, the map and a no-position page, and on the signal page
 * one-way bindings scale raw readings to a count of ovals.
 */
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using BluetoothHelperComponent;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;
using System;
using System.Linq;
using Xamarin.Essentials;

namespace Telriria.ViewModels
{
    using Action = Telriria.AdobeAnalytics.Action;

    /// <summary>
    /// Find-my-hearing-aid flow. Each FMAPage reacts differently to reconnection state changes and
    /// navigates away from the page through Go.
    /// </summary>
    public class FindMyAidViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Written only through CurrentPage, so that Set can raise the change notification; the
        /// State setter reads it to choose each reaction.
        /// </summary>
        private FMAPage _CurrentPage;
        private float _RightSignalStrength;
        private float _LeftSignalStrength;

        public RelayCommand ReconnectCommand { get; set; }

        public FMAPage CurrentPage
        {
            get
            {
                return _CurrentPage;
            }

            set
            {
                // Logs every assignment, including one that repeats the current page.
                this.Log($"CURRENT PAGE SETTER {value}");
                // MvvmLight Set stores the value and raises PropertyChanged only when it differs.
                // TitleText, Subtitle and the other page-dependent members raise no notification
                // of their own, so the view sees their new values only when it reads them again.
                Set(() => CurrentPage, ref _CurrentPage, value);
            }
        }

        /// <summary>
        /// Fed by the one-way binding in InitForSignalStrenght with whole-number values from
        /// NormalizeStrengthValue; it stays 0 when no binding was made.
        /// </summary>
        public float RightSignalStrength
        {
            get => _RightSignalStrength;

            set
            {
                Set(() => RightSignalStrength, ref _RightSignalStrength, value);
            }
        }

        public float LeftSignalStrength
        {
            get => _LeftSignalStrength;

            set
            {
                Set(() => LeftSignalStrength, ref _LeftSignalStrength, value);
            }
        }

        /// <summary>
        /// Signal bars are shown as NumberOfOval ovals, and strengths are scaled to 0..8 in steps
        /// of 1.
        /// </summary>
        public float StepSize { get => 1; }
        /// <summary>
        /// Also the scale factor in NormalizeStrengthValue, so changing it changes both how many
        /// ovals exist and how readings map onto them.
        /// </summary>
        public float NumberOfOval { get => 8; }

        /// <summary>
        /// Chooses a label key per page; a page without a case gets an empty title.
        /// </summary>
        public string TitleText
        {
            get
            {
                switch (CurrentPage)
                {
                    case FMAPage.Signal:
                        return LabelProvider.Get("FMA_01");
                    case FMAPage.Bluetooth:
                        return LabelProvider.Get("PF_00");
                    case FMAPage.Reconnecting:
                        return LabelProvider.Get("CC_25");
                    case FMAPage.ConnectionError:
                        return LabelProvider.Get("FMA_13");
                    case FMAPage.MapError:
                        return LabelProvider.Get("FMA_10");
                }
                return "";
            }
        }

        /// <summary>
        /// Bluetooth and ConnectionError share one subtitle key, so changing that label changes
        /// both pages.
        /// </summary>
        public string Subtitle
        {
            get
            {
                switch (CurrentPage)
                {
                    case FMAPage.Signal:
                        return LabelProvider.Get("FMA_02");
                    case FMAPage.Bluetooth:
                    case FMAPage.ConnectionError:
                        return LabelProvider.Get("FMA_14");
                    case FMAPage.Reconnecting:
                        return LabelProvider.Get("CC_26");
                    case FMAPage.MapError:
                        return LabelProvider.Get("FMA_11");
                }
                return "";
            }
        }

        public string TitleBottom
        {
            get
            {
                // The only arm is the discard, so the result is empty on every page.
                return CurrentPage switch
                {
                    _ => "",
                };
            }
        }

        public string TextBottom
        {
            get
            {
                // Only the signal and connection-error pages have bottom text; every other page
                // gets an empty string.
                return CurrentPage switch
                {
                    FMAPage.Signal => LabelProvider.Get("FMA_05"),
                    FMAPage.ConnectionError => LabelProvider.Get("FMA_16"),
                    _ => "",
                };
            }
        }

        public string ButtonTitleTop
        {
            get
            {
                // Empty on every page except Bluetooth and ConnectionError.
                return CurrentPage switch
                {
                    FMAPage.Bluetooth => LabelProvider.Get("CC_24"),
                    FMAPage.ConnectionError => LabelProvider.Get("FMA_15"),
                    _ => "",
                };
            }
        }

        public string ButtonTitleBottom
        {
            get
            {
                // Only ConnectionError and MapError have a second button label.
                return CurrentPage switch
                {
                    FMAPage.ConnectionError => LabelProvider.Get("FMA_17"),
                    FMAPage.MapError => LabelProvider.Get("FMA_12"),
                    _ => "",
                };
            }
        }

        /// <summary>
        /// Throws if PairedDevice is null; the page assumes a paired device exists.
        /// </summary>
        public bool LeftBarIsHidden { get => !SDKManager.Instance.PairedDevice.HasLeft; } 

        /// <summary>
        /// Reads PairedDevice the same way as LeftBarIsHidden and needs a paired device in the same
        /// way; a device without a right side hides the right bar.
        /// </summary>
        public bool RightBarIsHidden { get => !SDKManager.Instance.PairedDevice.HasRight; } 

        public string RightBarText { get { return LabelProvider.Get("FMA_04"); } }

        public string LeftBarText { get => LabelProvider.Get("FMA_03"); }

        /// <summary>
        /// Builds a new descriptor on every read; pages other than Bluetooth and Reconnecting get
        /// the "default" descriptor with both numeric arguments zero.
        /// </summary>
        public AnimatorDescriptor Animation { get {

                switch (CurrentPage) {
                    case FMAPage.Bluetooth: return new AnimatorDescriptor("animation_bluetooth_",2.5,0);
                    case FMAPage.Reconnecting:return new AnimatorDescriptor("animation_connecting_hi_",1.8,0);
                    default: return new AnimatorDescriptor("default",0,0);
                }
            } }

        /// <summary>
        /// A method rather than a property, so no change notification exists for it; Bluetooth and
        /// Reconnecting have no top image and get an empty name.
        /// </summary>
        public string TopImageName()
        {
            switch (CurrentPage) {
                case FMAPage.Signal : return "ha_signal";
                case FMAPage.ConnectionError : return "ha_no_connection";
                case FMAPage.MapError : return "location_services";
                default: return "";
            }
        }

        public string TextBluetoothAlert { get => LabelProvider.Get("AL_01"); }
        
        public string TexDenyAlert { get => LabelProvider.Get("AL_02"); }
        public string TextAllowAlert { get => LabelProvider.Get("AL_03"); }

        /// <summary>
        /// Counts Failed states seen on the reconnecting page. Only a Connected state handled by
        /// setActionPairing sets it back to 0. Init leaves it unchanged, so the count carries over
        /// while the same instance is reused.
        /// </summary>
        public int ConnectionCount { get; private set; }

        public FindMyAidViewModel()
        {
        }

        /// <summary>
        /// Sets CurrentPage first because InitFMA and every later state event branch on it.
        /// MapError matches no case, so it starts no reconnection and attaches no handler: only the
        /// page and Title are set.
        /// </summary>
        public void Init(FMAPage page)
        {
            CurrentPage = page;
            Title = LabelProvider.Get("CC_31");
            switch (CurrentPage)
            {   
                case FMAPage.Signal:
                    // Signal strengths are bound before InitFMA may start a reconnection.
                    InitForSignalStrenght();
                    InitFMA();
                break;
                case FMAPage.Bluetooth:
                case FMAPage.ConnectionError:
                case FMAPage.Reconnecting:
                    InitFMA();
                    break;
            }
        }
        
        /// <summary>
        /// Binds signal strengths only when the device reports them. Otherwise the bars keep their
        /// default of 0.
        /// </summary>
        private void InitForSignalStrenght()
        {
            // PairedDevice is read without a null check, so this line throws when no device is
            // paired.
            if (!SDKManager.Instance.PairedDevice.BtSignalStrenght.HasStrenght)
            {
                return;
            }
            
            // Each change of the source value is converted by NormalizeStrengthValue; OneWay means
            // the view model never writes back to the device.
            AddBinding(() => SDKManager.Instance.PairedDevice.BtSignalStrenght.Left, () => LeftSignalStrength, BindingMode.OneWay)
                .ConvertSourceToTarget((int input) => NormalizeStrengthValue(input));

            AddBinding(() => SDKManager.Instance.PairedDevice.BtSignalStrenght.Right, () => RightSignalStrength, BindingMode.OneWay)
                .ConvertSourceToTarget((int input) => NormalizeStrengthValue(input));
        }

        /// <summary>
        /// Tracks against the last entry of the navigation stack, or the default value when the
        /// stack is empty.
        /// </summary>
        public void ReconnectButtonTrack() => Action.LocateMyDeviceReconnect.Track(NavigationViewModel.NavigationStack.LastOrDefault());
        public void LocateMyDeviceButtonTrack() => Action.LocateMyDeviceLocate.Track(NavigationViewModel.NavigationStack.LastOrDefault());

        private float NormalizeStrengthValue(int input)
        {
            // Maps a 0..100 reading onto 0..8 ovals. For example, 60 gives round(4.8) = 5, and 100
            // gives 8. Inputs above 100 give more than 8.
            int ris = (int)Math.Round((input / 100.0f) * NumberOfOval);
            this.Log($"input: {input} normalized: {ris}");
            // ris is an int, so the returned float is always a whole number. A negative reading
            // gives a negative count: -10 gives round(-0.8) = -1.
            return ris;
        }


        /// <summary>
        /// Reconnect runs before the handler is attached, so a state change raised during that call
        /// does not reach State. Under the condition below, Failed, BluetoothNotEnabled and
        /// Connected start no attempt on pages other than Reconnecting.
        /// </summary>
        private void InitFMA()
        {
            // Reconnecting always starts a new attempt. Other pages start one only when the helper
            // is not already connected.
            if (CurrentPage == FMAPage.Reconnecting || 
                SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState ==  ReconnectionHelperState.NotConnected ||
                SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState == ReconnectionHelperState.Connecting)
                Reconnect();

            this.Log($"INIT FMA EVENT ATTACHED {CurrentPage}");
            // Unsubscribes before subscribing, so repeated Init calls leave a single handler
            // attached. This relies on delegate equality for the same target and method.
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= new Action<ReconnectionHelperState>(Instance_ReconnectionHelperStateChanged);
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged += new Action<ReconnectionHelperState>(Instance_ReconnectionHelperStateChanged);
        }

        public void Reconnect()
        {
            // Every reconnection in this class goes through this call with the same argument.
            SDKManagerReconnectionHelper.Instance.Reconnect(true);
        }

        private void Instance_BluetoothHelperStateChanged(BluetoothHelperState state)
        {
            if (state != BluetoothHelperState.NotInitialized)
                Go("find_hearing_aid");
        }

        /// <summary>
        /// Every handled state returns to the find-hearing-aid entry screen. BluetoothNotEnabled
        /// and unknown states do nothing.
        /// </summary>
        private void setActionbase(ReconnectionHelperState obj)
        {
            switch (obj)
            {
                case ReconnectionHelperState.Failed:
                case ReconnectionHelperState.NotConnected:
                    Go("find_hearing_aid");
                    break;
                case ReconnectionHelperState.Connecting:
                    Go("find_hearing_aid");
                    break;
                case ReconnectionHelperState.Connected:
                    Go("find_hearing_aid");
                    break;
                case ReconnectionHelperState.BluetoothNotEnabled:
                default:
                    break;
            }
        }

        /// <summary>
        /// Counts failed attempts on the reconnect path. The fourth failure leads to the map, or to
        /// the no-position page when there is no valid location. Earlier failures show the courtesy
        /// page. A successful connection resets the count.
        /// </summary>
        private void setActionPairing(ReconnectionHelperState value)
        {
            switch (value)
            {
                case ReconnectionHelperState.Failed:
                    ConnectionCount++;
                    // The counter is not reset once it reaches 4, so every later failure also
                    // takes this branch. Failures 1 to 3 show the courtesy page; failures 4, 5 and
                    // onward go to the map or the no-position page.
                    if (ConnectionCount >= 4)
                    {
                        // A null LastLocation makes the ?. expression null, and ?? false then
                        // sends the user to the no-position page. These destination literals equal
                        // the MenuItemTypeIdConstant values that GoToMap uses.
                        if (HearingAidPositionTracker.Instance.LastLocation?.IsValidLocation() ?? false)
                            Go("find_hearing_aid_map");
                        else
                            Go("find_hearing_aid_no_positioncourtesy");
                    }
                    else{
                        Go("find_hearing_aid_courtesy_connection");
                    }
                    break;
                case ReconnectionHelperState.NotConnected:
                case ReconnectionHelperState.Connecting:
                    Go("find_hearing_aid");
                    break;
                case ReconnectionHelperState.Connected:
                    ConnectionCount = 0;
                    Go("find_hearing_aid");
                    break;
                case ReconnectionHelperState.BluetoothNotEnabled:
                    Go("find_hearing_aid");
                    break;
            }
        }

        private void Instance_ReconnectionHelperStateChanged(ReconnectionHelperState obj)
        {
            // Routes the event through the public State property so that the page-dependent
            // reaction runs. The setter reacts even when the new state equals the stored one.
            State = obj;
        }

        private ReconnectionHelperState _State;
        /// <summary>
        /// The setter reacts according to the current page before storing the value. Navigation
        /// happens first, while CurrentPage still names the old page.
        /// </summary>
        public ReconnectionHelperState State
        {
            get
            {
                return _State;
            }
            set
            {
                // Pages without a case, MapError among them, only store the value.
                switch(CurrentPage){
                    // On the Bluetooth page every state except BluetoothNotEnabled reaches
                    // setActionbase, which navigates for Failed, NotConnected, Connecting and
                    // Connected.
                    case FMAPage.Bluetooth:
                        if (value != ReconnectionHelperState.BluetoothNotEnabled)
                            setActionbase(value);
                        break;
                    case FMAPage.Signal:
                        // On the signal page, losing the connection triggers a silent reconnect
                        // instead of leaving the page. Connected is ignored.
                        if (value == ReconnectionHelperState.NotConnected)
                            Reconnect();
                        else if (value != ReconnectionHelperState.Connected)
                            setActionbase(value);
                        break;
                    case FMAPage.Reconnecting:
                        // Intermediate states are ignored while reconnecting; only the outcome
                        // navigates.
                        if (value != ReconnectionHelperState.Connecting && value != ReconnectionHelperState.NotConnected)
                            setActionPairing(value);
                        break;
                    // On the error page only a success reacts: setActionPairing resets
                    // ConnectionCount and navigates.
                    case FMAPage.ConnectionError:
                        if (value == ReconnectionHelperState.Connected)
                            setActionPairing(value);
                        break;
                }

                // Runs after any navigation, so Go has already detached the handler, but the value
                // is still stored and announced.
                Set(ref _State, value);
            }
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();
            // Also runs after Go has already detached the handler; for a field-like event,
            // removing an absent handler changes nothing.
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= new Action<ReconnectionHelperState>(Instance_ReconnectionHelperStateChanged);
        }

        public void GoToBluetoothSettings()
        {
            TrackBluetoothAction();
            // Xamarin.Essentials opens the system settings page for this app; the tracking event
            // is sent before that.
            AppInfo.ShowSettingsUI();
        }

        public void Go(string destId)
        {
            // Detaches before navigating so the handler of a page that has been left cannot
            // navigate again.
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= new Action<ReconnectionHelperState>(Instance_ReconnectionHelperStateChanged);
            // Destinations are screen identifiers such as those in MenuItemTypeIdConstant.
            GoTo(destId);
          
        }

        /// <summary>
        /// Without a valid last known location, shows the no-position courtesy page instead of an
        /// empty map.
        /// </summary>
        public void GoToMap()
        {
            // Uses the same location test as the failure path in setActionPairing, so both routes
            // choose the map under the same condition.
            if (HearingAidPositionTracker.Instance.LastLocation?.IsValidLocation() ?? false)
                Go(MenuItemTypeIdConstant.FindHearingAidMap);
            else
                Go(MenuItemTypeIdConstant.FindHearingAidNoPositionCourtesyPage);
        }
        #region tracking
        /// <summary>
        /// The null-conditional chain tracks against null when the navigation model or its stack is
        /// missing, and against the last stack entry otherwise.
        /// </summary>
        public void TrackBluetoothAction() => Action.LocateMyDeviceEnableBluethoot.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        #endregion
    }
}

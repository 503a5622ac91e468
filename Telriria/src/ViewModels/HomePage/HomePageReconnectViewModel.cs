/*
 * Drives the home page's reconnect view: it follows the reconnection helper's state, counts failed
 * attempts and decides what the reconnect button does. Each state change updates FailureCount
 * first, then LastReconnectionStateChanged, and then notifies the ReconnectionStateChanged
 * subscribers. Subscribers also receive the current state as soon as they subscribe. Bluetooth
 * being switched on starts a reconnect by itself.
 */
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.MVVM;
using Telriria.NavigationModel;
using BluetoothHelperComponent;
using System;

namespace Telriria.ViewModels.HomePage
{
    public class HomePageReconnectViewModel : MyBaseViewModel
    {

        public event System.Action ShouldPresentBluetoothScreen;

        public event System.Action TriggerHomeStateAndroid;

        SdkManager.FeatureAvailability _FeatureAvailability;
        /// <summary>
        /// Starts from the paired device's usage availability, or from the enum's zero value when
        /// there is no device or no usage data. It is refreshed on each Connected state.
        /// </summary>
        public SdkManager.FeatureAvailability FeatureAvailability {
            get => _FeatureAvailability;
            set => this.SetProperty(ref _FeatureAvailability, value);
        }

        public bool ShouldSeeAppTour
        {
            get
            {
                return MyStorageManager.ShouldSeeAppTour();
            }
        }

        /// <summary>
        /// Counts consecutive BluetoothNotEnabled or Failed states. NoPairedHearingSystem and
        /// Connected reset it to 0, and other states leave it unchanged.
        /// </summary>
        public int FailureCount = 0;
        public const int MaxAllowedFailureCount = 5;
        /// <summary>
        /// The comparison is strict, so 5 failures are not over the limit; this becomes true only
        /// from the sixth.
        /// </summary>
        public bool IsOverFailureLimit
        {
            get
            {
                return FailureCount > MaxAllowedFailureCount;
            }
        }

        private ReconnectionHelperState _lastReconnectionStateChanged;
        private ReconnectionHelperState LastReconnectionStateChanged
        {
            get
            {
                return _lastReconnectionStateChanged;
            }
            // Raises TriggerHomeStateAndroid only on an actual change, and only if someone has
            // subscribed to ReconnectionStateChanged.
            set
            {
                if (_lastReconnectionStateChanged != value)
                {
                    _lastReconnectionStateChanged = value;
                    if (_ReconnectionStateChanged != null)
                        TriggerHomeStateAndroid?.Invoke();
                }
            }
        }
        event Action<ReconnectionHelperState> _ReconnectionStateChanged;
        public event Action<ReconnectionHelperState> ReconnectionStateChanged
        {
            // The new subscriber is called at once with the helper's current state before being
            // added, so it doesn't have to wait for the next change to draw itself.
            add
            {
                if (value != null)
                    value(SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState);
                _ReconnectionStateChanged += value;
            }
            remove
            {
                _ReconnectionStateChanged -= value;
            }
        }

        public GalaSoft.MvvmLight.Command.RelayCommand ReconnectCommand { get; set; }

        public AnimatorDescriptor AnimDesc;
        public HomePageReconnectViewModel()
        {
            _FeatureAvailability = SdkManager.SDKManager.Instance.PairedDevice?.Usage?.Availability ?? 0;
            // Seeded with the current state, so a first event carrying that same state doesn't
            // count as a change.
            _lastReconnectionStateChanged = SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState;

            AnimDesc = new AnimatorDescriptor("animation_waves_1_", 2.4);

            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged += Instance_ReconnectionHelperStateChanged;

            ReconnectCommand = new GalaSoft.MvvmLight.Command.RelayCommand(PerformReconnectCommand);

            // When Bluetooth becomes enabled, a reconnect starts without any user action.
            BluetoothHelper.Instance.BluetoothHelperStateChanged += (state) =>
            {
                if (state == BluetoothHelperState.Enabled)
                {
                    Reconnect();
                }
            };
        }

        void Instance_ReconnectionHelperStateChanged(ReconnectionHelperState reconnectionHelperState)
        {
            switch (reconnectionHelperState)
            {
                case ReconnectionHelperState.BluetoothNotEnabled:
                case ReconnectionHelperState.Failed:
                    // Counting happens before the state is stored and broadcast, so handlers see
                    // the updated FailureCount and IsOverFailureLimit.
                    FailureCount++;
                    break;
                case ReconnectionHelperState.NoPairedHearingSystem:
                    FailureCount = 0;
                    break;
                case ReconnectionHelperState.Connected:
                    // Availability is re-read after a connection; if the device or its usage data
                    // is missing, the previous value is kept.
                    FeatureAvailability = SdkManager.SDKManager.Instance.PairedDevice?.Usage?.Availability ?? FeatureAvailability;
                    FailureCount = 0;
                    break;
            }
            LastReconnectionStateChanged = reconnectionHelperState;
            _ReconnectionStateChanged?.Invoke(reconnectionHelperState);
        }

        void PerformReconnectCommand()
        {
            // At exactly 5 failures the button opens the control center modally instead of
            // retrying. Otherwise, Bluetooth being off opens the check page ahead of a plain
            // retry. Counts above 5 fall through to these later checks.
            if (FailureCount == MaxAllowedFailureCount)
            {
                GoTo("control_center", NavigationType.Modal);
                return;
            }

            if (SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState == ReconnectionHelperState.BluetoothNotEnabled)
            {
                GoTo("HomeCheckBluetoothPage", NavigationType.Modal);
                return;
            }

            Reconnect();
        }

        void Reconnect()
        {
            SDKManagerReconnectionHelper.Instance.Reconnect();
        }

        #region Localization

        // strings
        public string ConnectingMessage { get { return LabelProvider.Get("HP_12"); } }
        /// <summary>
        /// NotConnectedMessage and FailedMessage share one label key, as do the two button titles,
        /// so each pair shows the same text.
        /// </summary>
        public string NotConnectedMessage { get { return LabelProvider.Get("HP_10"); } }

        public string FailedMessage { get { return LabelProvider.Get("HP_10"); } }

        public string ButtonReconnectTitle { get { return LabelProvider.Get("HP_11"); } }
        public string ButtonReconnectFailedTitle { get { return LabelProvider.Get("HP_11"); } }

        public string PhoneModeText { get { return LabelProvider.Get("PHM_02"); } }
        #endregion
    }
}

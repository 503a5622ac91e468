/*
 * Keeps the tab bar's third label and connection state in step with the reconnection helper and
 * the firmware update helper. Init must be called before state changes are handled: it sets the
 * first label and subscribes to reconnection state changes. Each change rewrites LabelItem03,
 * whose setter copies it into LabelItem03Android and raises changeLabelAndroid. It then sends a
 * freshly computed CurrentConnectedItemState to ConnectedItemStateChanged subscribers.
 * CurrentConnectedItemState and GetGoToConnecedPage read the helpers' live state each time they
 * are called, so nothing is cached here.
 */
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using BluetoothHelperComponent;
using System;
using System.Linq;
using Telriria.NavigationModel;

namespace Telriria.ViewModels
{
    public class TabBarViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Only starts the reconnection; any state change it causes reaches this view model through
        /// the handler that Init registers.
        /// </summary>
        public void Reconnect()
        {
            SDKManagerReconnectionHelper.Instance.Reconnect(true);
        }

        /// <summary>
        /// Each call adds another handler and none is ever removed, so calling Init twice makes
        /// every state change update the labels and notify subscribers twice.
        /// </summary>
        public void Init()
        {
			BluetoothHelperComponent.BluetoothHelper.Instance.BluetoothHelperStateChanged += (BluetoothHelperState obj) => {
            };

            // This is the label until the first state change arrives; going through the
            // LabelItem03 setter also copies it into LabelItem03Android.
            LabelItem03 = LabelProvider.Get("TB_05");

            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged += (ReconnectionHelperState reconnectionState) =>
            {
                // An unusable firmware state overrides the reconnection state, and the early
                // return means ConnectedItemStateChanged subscribers are not notified for this
                // change.
                if (FirmwareUpdateHelper.Instance.IsUnusable)
                {
                    LabelItem03 = LabelProvider.Get("TB_04");
                    return;
                }

                this.Log(String.Format("ReconnectionHelperStateChanged {0}", reconnectionState));
                switch (reconnectionState)
                {
                    // Only the Android label changes here and LabelItem03 keeps its previous text,
                    // so this is the one case in which the two labels can differ.
                    case ReconnectionHelperState.NoPairedHearingSystem:
                    {
                        LabelItem03Android = LabelProvider.Get("TB_05");
                        break;
                    }
                        
                    case ReconnectionHelperState.Connecting:
                    {
                        LabelItem03 = LabelProvider.Get("TB_03");
                        break;
                    }

                    case ReconnectionHelperState.ConnectedWhileCharging:
                    {
                        LabelItem03 = LabelProvider.Get("HP_16");
                        break;
                    }
                        
                    // The helper's own Unusable state shows the same label as Connected.
                    case ReconnectionHelperState.Connected:
                    case ReconnectionHelperState.Unusable:
                    {
                        LabelItem03 = LabelProvider.Get("TB_04");
                        break;
                    }

                    case ReconnectionHelperState.BluetoothNotEnabled:
                    case ReconnectionHelperState.NotConnected:
                    case ReconnectionHelperState.Failed:
                    case ReconnectionHelperState.Forbidden:
                    {
                        LabelItem03 = LabelProvider.Get("TB_03");
                        break;
                    }
                }

                // The state sent is recomputed from the helpers at this moment rather than taken
                // from reconnectionState.
                _ConnectedItemStateChanged?.Invoke(CurrentConnectedItemState);
            };
        }

        /// <summary>
        /// Computed on every read, with the firmware unusable flag checked before the reconnection
        /// state.
        /// </summary>
        public ConnectedItemState CurrentConnectedItemState
        {
            get
            {
                // The Contacts default also covers any reconnection state without a case below.
                ConnectedItemState tmpConnectedItemState = ConnectedItemState.Contacts;

                if (FirmwareUpdateHelper.Instance.IsUnusable)
                {
                    tmpConnectedItemState = ConnectedItemState.Unusable;
                }
				else
				{
                    // ReconnectionHelperState.Unusable has no case here, so it yields Contacts
                    // even though the label handler shows TB_04 for it.
                    switch (SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState)
                    {
                        case ReconnectionHelperState.NoPairedHearingSystem:
                        {
                            tmpConnectedItemState = ConnectedItemState.Contacts;
                            break;
                        }

                        case ReconnectionHelperState.Connecting:
                        {
                            tmpConnectedItemState = ConnectedItemState.Connecting;
                            break;
                        }

                        case ReconnectionHelperState.ConnectedWhileCharging:
                        {
                            tmpConnectedItemState = ConnectedItemState.HaCharging;
                            break;
                        }                            

                        case ReconnectionHelperState.Connected:
                        {
                            tmpConnectedItemState = ConnectedItemState.Connected;
                            break;
                        }

                        case ReconnectionHelperState.Forbidden:
                        {
                            tmpConnectedItemState = ConnectedItemState.Forbidden;
                            break;
                        }

                        case ReconnectionHelperState.BluetoothNotEnabled:
                        case ReconnectionHelperState.NotConnected:
                        case ReconnectionHelperState.Failed:
                        {
                            tmpConnectedItemState = ConnectedItemState.NotConnected;
                            break;
                        }
                    }
                }

                return tmpConnectedItemState;
            }
        }

        /// <summary>
        /// Picks the screen for the connected tab. Contacts wins first, then Forbidden, so a
        /// forbidden state returns Forbidden even when firmware is unusable. For example, with the
        /// helper Connected but Bluetooth not SuccessfullyConnected, the result is
        /// ConnectedBluetooth.
        /// </summary>
        public TabBarContentScreen GetGoToConnecedPage()
        {
            //se non connesso vai a contatti
            if (CurrentConnectedItemState == ConnectedItemState.Contacts)
            {
                return TabBarContentScreen.Contacts;
            }
            else if(SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState == ReconnectionHelperState.Forbidden)
            {
                return TabBarContentScreen.Forbidden;
            }

            // Stays None if the switch below falls to its default case.
            var screen = TabBarContentScreen.None;

            if (FirmwareUpdateHelper.Instance.IsUnusable)
            {
                screen = TabBarContentScreen.Unusable;
            }
            else
            {
                // A Bluetooth state other than SuccessfullyConnected sends the user to the
                // Bluetooth screen whatever the reconnection state is.
                if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.SuccessfullyConnected)
                {
                    switch (CurrentConnectedItemState)
                    {
                        case ConnectedItemState.Connecting:
                            screen = TabBarContentScreen.ConnectedConnecting;
                            break;
                        case ConnectedItemState.NotConnected:
                            screen = TabBarContentScreen.ConnectedNotConnected;
                            break;
                        case ConnectedItemState.Connected:
                            screen = TabBarContentScreen.ConnectedControlCenter;
                            break;
                        case ConnectedItemState.HaCharging:
                            screen = TabBarContentScreen.HaCharging;
                            break;
                        default:
                            this.Log("GotoConnected, still connecting!");
                            break;
                    }
                }
                else
                {
                    screen = TabBarContentScreen.ConnectedBluetooth;
                }
            }

            return screen;
        }

		/// <summary>
		/// The backing delegate is raised from the Init handler; subscribers go through the custom
		/// accessors below.
		/// </summary>
		private event Action<ConnectedItemState> _ConnectedItemStateChanged;
        public event Action<ConnectedItemState> ConnectedItemStateChanged
		{
            add
            {
                // A new subscriber first gets the current state at once, before it is added, so it
                // does not wait for the next change. A null handler is skipped by ?. and adding
                // null changes nothing.
                value?.Invoke(CurrentConnectedItemState);
                _ConnectedItemStateChanged += value;
            }
            remove
            {
                _ConnectedItemStateChanged -= value;
            }
        }

        /// <summary>
        /// Raised with the new text on every LabelItem03Android assignment.
        /// </summary>
        public event Action<string> changeLabelAndroid;

        #region Strings

		/// <summary>
		/// These labels are read from the provider on each get rather than stored.
		/// </summary>
		public string LabelItem00
        {
            get { return LabelProvider.Get("TB_00"); }
        }

        public string LabelItem01
        {
            get { return LabelProvider.Get("TB_01"); }
        }

        public string LabelItem02
        {
            get { return LabelProvider.Get("TB_02"); }
        }

        private string _LabelItem03;
        public string LabelItem03
		{
			get { return _LabelItem03; }
			set {
				Set(() => LabelItem03, ref _LabelItem03, value);
				// Keeps the Android label equal to LabelItem03 after every assignment, which also
				// raises changeLabelAndroid.
				LabelItem03Android = LabelItem03;
			}
		}

		public string LabelItem04
		{
			get { return LabelProvider.Get("TB_05"); }
		}

        private string _LabelItem03Android;
        public string LabelItem03Android
        {
            get { return _LabelItem03Android; }
            set { 
                Set(() => LabelItem03Android, ref _LabelItem03Android, value);
                // The event is raised unconditionally, even when the assigned value equals the old
                // one.
                changeLabelAndroid?.Invoke(value); }
        }
        #endregion

        #region Adobe

        public void TrackContactUsState()
        {
            // Tracks the contact-us state with the top entry of the navigation stack, or with null
            // if the navigation model or stack is null or the stack is empty.
            State.ContactUs.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        }

        #endregion
    }
}

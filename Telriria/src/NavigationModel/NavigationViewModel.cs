/*
 * Keeps a list of navigation descriptors, where the last entry is the current page, and raises
 * events so the view layer can push or pop pages. GoTo turns a destination id into a descriptor
 * through NavigationDescriptionBuilder, which looks the id up in lazily loaded static providers.
 * CanPerformNavigation then rewrites it through PrepareNavigation and drops or replaces it
 * according to its menu item's reachability. A descriptor that survives is appended to the stack
 * before InvokeNavigation fires. The pop helpers only trim the list and never remove index 0. Only
 * PopTo raises InvokePopNavigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.Providers;
using Telriria.ViewModels;
using BluetoothHelperComponent;
using LocationManager;
using Newtonsoft.Json;
using SdkManager;

namespace Telriria.NavigationModel
{

    public class NavigationViewModel
    {
        /// <summary>
        /// Public and mutable. PrepareNavigation reads its last entry as the page currently shown.
        /// </summary>
        public List<NavigationDescriptor> NavigationStack;
        /// <summary>
        /// Receives the descriptor after it has been added to NavigationStack, together with the
        /// requested navigation type.
        /// </summary>
        public event System.Action<NavigationDescriptor, NavigationType> InvokeNavigation;
        /// <summary>
        /// Raised only by PopTo, after trimming, with the view tag the caller passed in.
        /// </summary>
        public event System.Action<object> InvokePopNavigation;

        public NavigationViewModel()
        {
            NavigationStack = new List<NavigationDescriptor>();
        }


        public virtual void GoTo(string destId, NavigationType navigationType = NavigationType.Push, string pageEntry = null, params object[] parameters)
        {
            // An id found in no provider still yields a descriptor, with TypeId set and no
            // MenuItem.
            var descriptor = NavigationDescriptionBuilder.NavigationDescriptorBy(destId);
            GoTo(descriptor, navigationType, pageEntry, parameters);
        }

        public virtual void GoTo(NavigationDescriptor navigationDescriptor, NavigationType navigationType = NavigationType.Push, string pageEntry = null, params object[] parameters)
        {

            // A null result means the navigation is refused: nothing is pushed and no event fires.
            var destination = CanPerformNavigation(navigationDescriptor);
            if (destination != null)
            {
                // When the caller passes no extra arguments, params gives an empty array, so
                // Parameters becomes empty rather than null.
                if (destination.Parameters == null)
                {
                    destination.Parameters = parameters;
                }
                else if (parameters != null)
                {
                    // Parameters set by PrepareNavigation come first. For example, {next} from the
                    // battery-type redirect plus caller's {x} gives {next, x}.
                    destination.Parameters = destination.Parameters.Concat(parameters).ToArray();
                }

                if (!string.IsNullOrEmpty(pageEntry))
                {
                    // A non-empty pageEntry overrides any PageEntry that PrepareNavigation
                    // restored.
                    destination.PageEntry = pageEntry;
                }

                // The push happens before the event, so handlers already see the new top of the
                // stack.
                NavigationStack.Add(destination);
                InvokeNavigation?.Invoke(destination, navigationType);
            }
        }

        /// <summary>
        /// Searches from the top down, so the nearest entry with a matching TypeId wins. A null id
        /// or null tag does nothing.
        /// </summary>
        public virtual void PopTo(string destId, object tagTypeView)
        {
            if (destId == null || tagTypeView == null)
            {
                return;
            }

            int index = -1;
            for (var i = NavigationStack.Count - 1; i >= 0; i--)
            {
                if (NavigationStack[i].TypeId == destId)
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                // RemoveRange clamps the count, so passing Count removes everything above the
                // match. If the match is already the top, start equals Count and nothing is
                // removed, but the event below still fires.
                RemoveRange(index + 1, NavigationStack.Count);
                InvokePopNavigation?.Invoke(tagTypeView);
            }
        }

        public virtual void PushPlaceholder()
        {
            // Adds an empty descriptor without raising any event.
            NavigationStack.Add(new NavigationDescriptor());
        }

        public virtual void RemoveAtIndex(int index)
        {
            // Index 0 is never removed, and an out-of-range index is silently ignored.
            if (index > 0 && index < NavigationStack.Count)
            {
                NavigationStack.RemoveAt(index);
            }
        }

        public virtual void RemoveRange(int start, int count)
        {
            // A start of 0 is rejected, which keeps the root. The count is clamped: with 5
            // entries, start 2 and count 10 remove 3 entries.
            if (start > 0 && start < NavigationStack.Count)
            {
                NavigationStack.RemoveRange(start, Math.Min(count, NavigationStack.Count - start));
            }
        }

        public virtual void NavigationPop()
        {
            // Needs at least two entries. It drops only the top entry and raises no event.
            if (NavigationStack?.Count >= 2)
            {
                NavigationPopToIndex(NavigationStack.Count - 2);
            }
        }

        public virtual void NavigationPopWithPageEntry(string pageEntry)
        {
            if (NavigationStack?.Count >= 2)
            {
                // PageEntry is set on the entry that becomes the new top, before the entries above
                // it are removed.
                NavigationStack[NavigationStack.Count - 2].PageEntry = pageEntry;
                NavigationPopToIndex(NavigationStack.Count - 2);
            }
        }

        public virtual void NavigationPopToRoot()
        {
            // With one entry or none, NavigationPopToIndex leaves the stack unchanged.
            NavigationPopToIndex(0);
        }

        /// <summary>
        /// Keeps entries 0..index, and at least one entry above index must exist. For example, size 4 and index
        /// 1 removes entries 2 and 3.
        /// </summary>
        internal void NavigationPopToIndex(int index)
        {
            if (NavigationStack.Count > 1 && index >= 0 && index <= NavigationStack.Count - 2)
            {
                NavigationStack.RemoveRange(index + 1, NavigationStack.Count - index - 1);
            }
        }
        public virtual NavigationDescriptor CanPerformNavigation(NavigationDescriptor navigationDescriptor)
        {
            // If PrepareNavigation returns null, the null-conditional chain yields a null
            // visibility, which falls to default, so null is returned.
            navigationDescriptor = PrepareNavigation(navigationDescriptor);

            // Reachability is tested on the prepared descriptor, so a redirected page is judged by
            // its own menu item. A descriptor without a MenuItem or Provider is never dropped
            // here.
            var visibility = navigationDescriptor?.MenuItem?.Provider?.TestReachability(navigationDescriptor.MenuItem);
            switch (visibility)
            {
                case MenuItemVisibility.SwitchedOff:
                    navigationDescriptor = null;
                    break;
                case MenuItemVisibility.Unreacheable:
                    if (navigationDescriptor.MenuItem.ConditionalMessage != null)
                    {
                        // The alert replaces the destination. It has no TypeId or MenuItem, and
                        // its parameters hold the message key.
                        navigationDescriptor = NavigationDescriptionBuilder.AlertWithMessageKey(navigationDescriptor.MenuItem.ConditionalMessage);
                    }
                    else
                    {
                        navigationDescriptor = null;
                    }
                    break;
                case MenuItemVisibility.Visible:
                default:
                    break;
            }

            return navigationDescriptor;
        }

        /// <summary>
        /// The checks run in sequence and each one tests the current nd, so redirects chain within
        /// one call. For example, "OnboardingPickDate" with a fitting date available becomes
        /// "OnboardingEnableLocation", and with location permissions that becomes "OnboardingTYP".
        /// Reordering the blocks changes these results.
        /// </summary>
        public virtual NavigationDescriptor PrepareNavigation(NavigationDescriptor nd)
        {
            if(nd == null)
            {
                return null;
            }
            // Captured before any rewrite so the caller's page entry can be restored on the
            // redirected descriptor at the end.
            var passedPageEntry = nd.PageEntry;
            if (nd.Destination == "app_version")
            {
                // This destination is always refused.
                return null;
            }
            else if (nd.Destination == "book_appointment")
            {
                //override navigation for booking
                var account = MyStorageManager.RetrieveAccount();
                // Booking returns early, so the booking-disabled check is made here and the
                // page-entry restore below does not run on this path. Without a favourite store,
                // the original descriptor is returned.
                if (AppConfigurationExtensions.HasBookAppointmentDisabled())
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("BookAppointmentForbidden");
                    nd.Parameters = new object[] { TypeWarning.Disabled };
                }
                else if (account != null && account.FavouriteStore != null)
                {
                    // Stores the favourite store on the shared AppointmentFlow singleton before
                    // choosing between the online booking page and the callback page.
                    AppointmentFlow.Instance.Store = account.FavouriteStore;
                    if (AppointmentFlow.Instance.Store.OnLineBookingStatus)
                    {
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("book_appointment_page");
                    }
                    else
                    {
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("request_collback");
                    }
                }
                return nd;
            }
            else if (nd.Destination == "OnboardingSelectAid" && HearingAidTypeProvider.SelectedHearingAidType != null)
            {
                // The hearing-aid selection step is skipped once a type has already been selected.
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("OnboardingEnterName");
            }

            if (nd.Destination == "OnboardingPickDate" && SDKManagerPairingHelper.IsFittingDateCurrentlyAvailable())
            {
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("OnboardingEnableLocation");
            }

            if (nd.Destination == "OnboardingEnableLocation" && TelririaLocationManager.Instance.HasLocationPermissions)
            {
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("OnboardingTYP");
            }

            if (nd.Destination == "book_appointment_page" ||
                nd.Destination == "book_appointment" ||
                nd.Destination == "book_appointment_datetime" ||
                nd.Destination == "book_appointment_details" ||
                nd.Destination == "book_appointment_summary" )
            {
                // The booking sub-pages are redirected to the forbidden page with
                // TypeWarning.Disabled as a parameter.
                if (AppConfigurationExtensions.HasBookAppointmentDisabled())
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("BookAppointmentForbidden");
                    nd.Parameters = new object[] { TypeWarning.Disabled };
                }
            }
            
            if (nd.Destination == "services_my_appointments")
            {
                if (AppConfigurationExtensions.HasMyAppointmentsDisabled())
                {
                    // The store locator id that results here still passes through the store
                    // locator checks below. It can become StoreLocatorForbidden, or the nearby
                    // stores list at the end.
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("services_store_locator");
                }
            }

            if (nd.Destination == "services_store_locator" ||
                nd.Destination == "store_locator_findaddress" ||
                nd.Destination == "store_locator_nearby_stores_list" ||
                nd.Destination == "store_locator_nearby_stores_map" ||
                nd.Destination == "store_locator_nearby_stores_map_selected" ||
                nd.Destination == "store_locator_store_details")
            {
                if (AppConfigurationExtensions.HasStoreLocatorDisabled())
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("StoreLocatorForbidden");
                }
            }

            if (nd.Destination == "control_center")
            {
                // While the aid is connected and charging, control_center is replaced here, so the
                // reconnection switch below does not run.
                if (SDKManagerPairingHelper.Instance.State == SDKManagerPairingHelperState.HearingSystemConnectedWhileCharging)
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterHaCharging");
                }
            }

            if (nd.Destination == "settings_personal_info")
            {
                // A saved account needs both a stored account and a fitting date whose year is
                // later than DateTime.MinValue's year of 1.
                if (MyStorageManager.RetrieveAccount() != null && MyStorageManager.GetFittingDate().Year > DateTime.MinValue.Year)
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("personal_information_account_saved");
                }
                else
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("personal_information_account_notsaved");
                }
            }

            if (nd.Destination == "control_center")
            {
                // The top of the stack is read before the reconnection redirect. The result is
                // compared with it so the page already shown is not pushed again.
                NavigationDescriptor nextDestination = NavigationStack.LastOrDefault();
                
                switch (SDKManagerReconnectionHelper.Instance.CurrentReconnectionHelperState)
                {
                    case ReconnectionHelperState.BluetoothNotEnabled:
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterEnableBluetooth");
                        break;
                    case ReconnectionHelperState.Connecting:
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterConnecting");
                        break;
                    case ReconnectionHelperState.NotConnected:
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterConnectionIssue");
                        break;
                    case ReconnectionHelperState.Forbidden:
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterForbidden");
                        break;
                    case ReconnectionHelperState.Failed:
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("ControlCenterConnectionIssue");
                        break;
                    default:
                        break;
                }

                // This also returns null when no redirect happened and control_center is already
                // on top. Returning here skips the page-entry restore.
                if (nd.Destination == nextDestination?.Destination)
                {
                    nd = null;
                    return nd;
                }
            }

            if (nd.Destination == "FindHearingAidControlCenter")
            {
                // A missing last location counts as invalid and leads to the no-position page.
                if ((HearingAidPositionTracker.Instance.LastLocation?.IsValidLocation() ?? false) == false)
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_no_positioncourtesy");
                }
                else
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_map");
                }
            }

            if (nd.Destination == "find_hearing_aid")
            {
                // Without a Bluetooth signal strength, the choice rests on the last known
                // position. When the aid is connected it goes to the signal page. Otherwise the
                // Bluetooth state decides.
                if (!SDKManager.Instance.PairedDevice.BtSignalStrenght.HasStrenght)
                {
                    if ((HearingAidPositionTracker.Instance.LastLocation?.IsValidLocation() ?? false) == false)
                    {
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_no_positioncourtesy");
                    }
                    else
                    {
                        nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_map");
                    }
                }
                else if (SDKManager.Instance.PairedDevice.ConnectionState == ConnectionState.Connected)
                {
                    nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_signal");
                }
                else
                {
                    // States not listed leave "find_hearing_aid" unchanged.
                    switch (BluetoothHelper.Instance.CurrentState)
                    {
                        case BluetoothHelperState.ApplicationNotAuthorizedForBluetoothUse:
                        case BluetoothHelperState.BluetoothCapabilityNotPresent:
                        case BluetoothHelperState.BluetoothHardwareIsOff:
                        case BluetoothHelperState.ApplicationStateUnknown:
                        case BluetoothHelperState.ApplicationPoweringUp:
                            nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_connecting");
                            break;
                        case BluetoothHelperState.ApplicationStateReady:
                            // Ready, but without always-on authorization, goes to the Bluetooth
                            // screen. Otherwise the aid is reconnected on the connecting screen.
                            if (BluetoothHelper.Instance.Authorization != BluetoothHelperAuthorization.AllowedAlways)
                            {
                                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_bt");
                            }
                            else
                            {
                                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_connecting");
                            }
                            break;
                        case BluetoothHelperState.CoreBluetoothIssue:
                            nd = NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid_bt");
                            break;
                        default:
                            break;
                    }
                }
            }

            if (nd.Destination == "pairing_start_flow")
            {
                // The first pairing page comes from PairingViewModel. It then faces the
                // battery-type check that follows.
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy(PairingViewModel.GetFirstPage());
            }

            // With an unknown battery type, the battery selection page is shown first. Its single
            // parameter is the descriptor to continue with: the boot-waiting descriptor itself, or
            // a fresh pairing_start_flow descriptor for the other two pages.
            if (nd.Destination.In("pairing_turn_HA_on", "pairing_waiting_for_boot", "pairing_waiting_for_mfi_connected")
                && BatteryTypeConnectionHelper.Instance.batteryType == BatteryType.Unknow)
            {
                var next = nd;
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("pairing_select_battery_type");

                if (next.Destination == "pairing_waiting_for_boot")
                {
                    nd.Parameters = new object[] { next };
                }
                else
                {
                    nd.Parameters = new object[] { NavigationDescriptionBuilder.NavigationDescriptorBy("pairing_start_flow") };
                }
            }
            
            // When location is permitted, enabled and authorized, the store locator opens directly
            // on the nearby stores list.
            if (nd.Destination == "services_store_locator" &&
                TelririaLocationManager.Instance.HasLocationPermissions &&
                TelririaLocationManager.Instance.LocationEnabledAndAuthorized)
            {
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("store_locator_nearby_stores_list");
            }

            // An unknown form factor sends the user to the type selection page instead.
            if (nd.Destination == "settings_ha_type" && MyStorageManager.RetrieveHearingFormFactor() == HearingAidType.Unknown)
            {
                nd = NavigationDescriptionBuilder.NavigationDescriptorBy("settings_ha_type_select");
            }

            // Only a non-null page entry from the input is restored. It overwrites whatever the
            // redirected descriptor carried.
            if (passedPageEntry != null)
            {
                nd.PageEntry = passedPageEntry;
            }

            return nd;
        }
    }

    /// <summary>
    /// Each call creates a new view model through its parameterless constructor and wires it to the
    /// given navigation model.
    /// </summary>
    public static class ViewModelFactory
    {
        public static T GetViewModel<T>(this NavigationViewModel nvm) where T: MyBaseViewModel, new()
        {
            var t = Activator.CreateInstance<T>();
            t.NavigationViewModel = nvm;
            return t;
        }
    }

    public static class NavigationDescriptionBuilder
    {
        /// <summary>
        /// Lazy defers loading each JSON-backed provider until its Value is first read. With this
        /// constructor, Lazy's default mode runs the factory at most once across threads.
        /// </summary>
        internal static readonly Lazy<StaticNavigationProvider> _LazyServicesNavigationProvider =
            new Lazy<StaticNavigationProvider>(() =>
            {
                return new StaticNavigationProvider("servicesNavigation.json")
                {
                    Type = StaticNavigationType.ServicesNavigation
                };
            });


        internal static readonly Lazy<StaticNavigationProvider> _LazySettingsNavigationProvider =
            new Lazy<StaticNavigationProvider>(() =>
            {
                return new StaticNavigationProvider("settingsNavigation.json")
                {
                    Type = StaticNavigationType.SettingsNavigation
                };
            });


        internal static readonly Lazy<StaticNavigationProvider> _LazyHomeNavigationProvider =
            new Lazy<StaticNavigationProvider>(() =>
            {
                return new StaticNavigationProvider("servicesNavigation.json")
                {
                    Type = StaticNavigationType.ServicesNavigation
                };
            });

        internal static NavigationDescriptor NavigationDescriptorBy(string destId, MyBaseViewModel myBaseViewModel = null)
        {
            // TypeId is always set to the requested id, even when no provider knows it.
            StaticNavigationProvider provider = GetProviderByDest(destId);

            NavigationDescriptor navigationDescriptor = new NavigationDescriptor();
            navigationDescriptor.TypeId = destId;

            if (provider != null)
            {
                var menuItem = provider.Get(destId);
                // Attaching the provider lets CanPerformNavigation call TestReachability on the
                // menu item later.
                menuItem.Provider = provider;
                navigationDescriptor.MenuItem = menuItem;
            }

            return navigationDescriptor;
        }

        private static StaticNavigationProvider GetProviderByDest(string destId)
        {
            // The order is settings, services, then home, and the first provider holding the id
            // wins. A later provider is loaded only when the earlier ones lack the id.
            if (_LazySettingsNavigationProvider.Value.ContainsKey(destId))
            {
                return _LazySettingsNavigationProvider.Value;
            }
            else if (_LazyServicesNavigationProvider.Value.ContainsKey(destId))
            {
                return _LazyServicesNavigationProvider.Value;
            }
            else if (_LazyHomeNavigationProvider.Value.ContainsKey(destId))
            {
                return _LazyHomeNavigationProvider.Value;
            }
            return null;
        }

        internal static NavigationDescriptor AlertWithMessageKey(string conditionalMessage)
        {
            NavigationDescriptor navigationDescriptor = new NavigationDescriptor();
            navigationDescriptor.NavType = NavigationType.Alert;
            // The message key comes first and the fixed "AL_11" second. NavType is set to Alert,
            // and no TypeId or MenuItem is set.
            navigationDescriptor.Parameters = new object[] { conditionalMessage, "AL_11" };
            return navigationDescriptor;
        }

        internal static NavigationDescriptor Forbidden()
        {
            NavigationDescriptor navigationDescriptor = new NavigationDescriptor();
            // A bare descriptor marked Forbidden, with no id, menu item or parameters.
            navigationDescriptor.NavType = NavigationType.Forbidden;
            return navigationDescriptor;
        }
    }

    public class StateLookup
    {
        /// <summary>
        /// Maps the JSON "state" and "id" fields; the id is read as a 64-bit integer.
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }
        [JsonProperty("id")]
        public long Id { get; set; }
    }

}

/*
 * Builds the visible menu list of a static navigation page and routes taps on it. Init stores the
 * current MenuItem, sets Title and rebuilds MenuItemList from that item's children. With a
 * subclass Provider, children are filtered by the provider's reachability; without one, they are
 * filtered by visibility states derived from pairing, account and language data, and by
 * configuration hidden flags. Pairing completed or forgotten events and configuration changes
 * trigger rebuilds. StaticNavigationCommand turns a list position into navigation through an
 * attached NavigationViewModel or the base GoTo.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using SdkManager;

namespace Telriria.ViewModels
{

    public class StaticNavigationViewModel : MyBaseViewModel
    {
        #region Public Event
        /// <summary>
        /// Raised only by UpdateCurrentMenuItemList after a rebuild; rebuilds from the constructor
        /// or Init do not raise it.
        /// </summary>
        public event System.Action MenuItemListChanged;
        /// <summary>
        /// This pair brackets every call of RefreshMenuItemsList, including those from the
        /// constructor and Init.
        /// </summary>
        public event System.Action ItemsRefreshWillStart;
        public event System.Action ItemsRefreshDidEnd;
        #endregion
        #region Public Properties

        /// <summary>
        /// Set only by Init, so it is null before that; the pairing-state handler reads its TypeId.
        /// </summary>
        public MenuItem CurrentMenuItem { get; private set; }
        public ObservableRangeCollection<MenuItem> MenuItemList { get; private set; }

        /// <summary>
        /// First visible entry, or null when the filtered list is empty.
        /// </summary>
        public MenuItem FirstMenuItem
        {
            get
            {
                if (MenuItemList.Count > 0)
                {
                    return MenuItemList[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// True only when the environment key is "PROD", mocks are off and analytics is in
        /// production mode.
        /// </summary>
        public bool PreferencesProdOK
        {
            get
            {
                if (App.EnvironmentKey != "PROD" || App.UseMock || !App.AnalyticsProd)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Lists each condition that makes PreferencesProdOK false, one per line, so it is empty
        /// exactly when that property is true; for example, environment "QA" with mocks on gives
        /// "Environment: QA! \nStub! \n".
        /// </summary>
        public string PreferencesAlertTextProd
        {
            get
            {
                var myString = "";
                if (App.EnvironmentKey != "PROD")
                {
                    myString += "Environment: " + App.EnvironmentKey + "! \n";
                }
                if (App.UseMock)
                {
                    myString += "Stub! \n";
                }
                if (!App.AnalyticsProd)
                {
                    myString += "Analytics! \n";
                }
                return myString;
            }
        }

        /// <summary>
        /// Builds a fixed multi-line summary: DEBUG or RELEASE, a blank line, then version, build
        /// number, environment, stub yes/no and analytics PROD/DEV, each on its own line.
        /// </summary>
        public string PreferencesAlertText
        {
            get
            {
                var version = App.AppVersion;
                var build = App.AppVersionCode;
                var env = App.EnvironmentKey;
                var debug = App.IsDebug;
                var debugString = debug ? "DEBUG" : "RELEASE";

                var stub = App.UseMock ? "yes" : "no";
                var analytics = App.AnalyticsProd ? "PROD" : "DEV";

                var resultPreference = "";
                var staticVersionString = "";
                var buildString = "";
                staticVersionString = "VersionNumber: ";
                buildString = "BuildNumber: ";
                resultPreference = $"{debugString}\n\n{staticVersionString}{version}\n{buildString}{build}\nEnvironment: {env}\nStub: {stub}\nAnalytics: {analytics}";

                return resultPreference;
            }
        }

        /// <summary>
        /// True whenever the stored form factor is anything other than its type's default value.
        /// </summary>
        public bool HasHearingAidTypeSelected
        {
            get
            {
                return MyStorageManager.RetrieveHearingFormFactor() != default;
            }
        }

        #endregion

        #region Overriden

        /// <summary>
        /// IsVisible reads configuration hidden flags, so a configuration change rebuilds the list
        /// and raises MenuItemListChanged.
        /// </summary>
        public override void AppConfigurationDidChange()
        {
            base.AppConfigurationDidChange();
            UpdateCurrentMenuItemList();
        }

        #endregion

        #region Initializers

        /// <summary>
        /// The list is created before the first refresh because RefreshMenuItemsList only fills a
        /// non-null list; CurrentMenuItem is still null here, so the list starts empty. Provider is
        /// virtual, so a subclass override is already in effect during this call.
        /// </summary>
        public StaticNavigationViewModel()
        {
            MenuItemList = new ObservableRangeCollection<MenuItem>();
            RefreshMenuItemsList();
        }

        /// <summary>
        /// Null in this base class, which selects the visibility-state filter in FilteredMenuItems;
        /// the subclasses in this document return App navigation providers, which switch it to
        /// provider reachability.
        /// </summary>
        protected virtual StaticNavigationProvider Provider { get; }

        #endregion

        #region Commands

        /// <summary>
        /// position indexes MenuItemList and must be in range. With an attached
        /// NavigationViewModel, the item becomes a descriptor that may get a PageEntry or be
        /// replaced before GoTo on that model. Without one, the base GoTo is called with the item's
        /// type id.
        /// </summary>
        public void StaticNavigationCommand(int position = 0, NavigationType navigationType = NavigationType.Push, string pageEntry = "")
        {
            if (NavigationViewModel != null)
            {
                var item = MenuItemList[position];
                var descriptor = NavigationDescriptionBuilder.NavigationDescriptorBy(item?.TypeId, this);
                // When the page on top of the stack is tracked as "ServicesStoreAndContact", the
                // appointments and store-locator entries record it as their entry page.
                if (NavigationViewModel.NavigationStack?.LastOrDefault()?.TrackStateName == "ServicesStoreAndContact")
                {
                    if (descriptor.TypeId == "services_my_appointments")
                    {
                        descriptor.PageEntry = "ServicesStoreAndContact";
                    }

                    if (descriptor.TypeId == "services_store_locator")
                    {
                        descriptor.PageEntry = "ServicesStoreAndContact";
                    }
                }

                if (NavigationViewModel.NavigationStack?.LastOrDefault()?.TrackStateName == "ServicesForYou" && descriptor.TypeId == "services_my_appointments")
                {
                    descriptor.PageEntry = "ServicesForYou";
                }

                // This test uses the item's TypeId rather than the descriptor's, and sets the
                // entry page whatever page is on top.
                if (item.TypeId== "find_hearing_aid")
                {
                    descriptor.PageEntry = "ServicesForYou";
                }

                
                // Either account entry is resolved from stored state: a stored account gives the
                // saved page, and with no account a fitting date whose year is not 1 (default
                // DateTime has year 1) still gives it. The descriptor is replaced, dropping any
                // PageEntry set above.
                if(item.TypeId == "personal_information_account_saved" || item.TypeId == "personal_information_account_notsaved")
                {
                    if (MyStorageManager.RetrieveAccount() == null)
                    {
                        DateTime tmpFittindDate = MyStorageManager.GetFittingDate();
                        if (tmpFittindDate.Year == 1)
                        {
                            descriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("personal_information_account_notsaved");
                        }
                        else
                        {
                            descriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("personal_information_account_saved");
                        }
                    }
                    else
                    {
                        descriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("personal_information_account_saved");
                    }
                    
                }

                // The app tour always opens modally, whatever navigationType was passed.
                if (item.TypeId == "app_tour")
                {
                    navigationType = NavigationType.Modal;
                }

                // pageEntry is passed on separately from any PageEntry placed on the descriptor.
                NavigationViewModel.GoTo(descriptor, navigationType, pageEntry);
            }
            else
            {
                // Null items and the "app_version" entry end here without navigating.
                var item = MenuItemList[position];


                if (item == null)
                {
                    return;
                }

                if (item.TypeId == "app_version")
                {
                    return;
                }

                // The personal-info entry is redirected by the stored state and returns without
                // running the generic GoTo below.
                if (item.TypeId == "settings_personal_info")
                {
                    if (MyStorageManager.RetrieveAccount() != null)
                    {
                        DateTime tmpFittindDate = MyStorageManager.GetFittingDate();
                        // In this branch a stored account also needs a fitting date with a year
                        // other than 1 to reach the saved page.
                        if (tmpFittindDate.Year != 1)
                        {
                            GoTo("personal_information_account_saved");
                        }
                        else
                        {
                            GoTo("personal_information_account_notsaved");
                        }
                    }
                    else
                    {
                        GoTo("personal_information_account_notsaved");
                    }
                    return;
                }

                // All other entries navigate by their own type id with the requested
                // navigationType.
                GoTo(item.TypeId, navigationType);
            }
        }

        #endregion

        #region Main

        /// <summary>
        /// currentItem must not be null, since its TypeId is read for the log. The list is rebuilt
        /// only when the item has child items; otherwise the previous list stays. Removing the
        /// handler before adding it keeps a single subscription when Init runs more than once.
        /// </summary>
        public void Init(MenuItem currentItem)
        {
            //rebuild list table items
            this.Log("Init " + currentItem.TypeId);
            CurrentMenuItem = currentItem;
            TitleSelector();
            if (currentItem.MenuItems != null)
            {
                RefreshMenuItemsList();
            }
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Instance_HelperStateChanged;
            SDKManagerPairingHelper.Instance.HelperStateChanged += Instance_HelperStateChanged;
        }

        /// <summary>
        /// Unsubscribes from the pairing-helper instance so its event no longer references this
        /// view model.
        /// </summary>
        protected override void DetachEvents()
        {
            base.DetachEvents();
            SDKManagerPairingHelper.Instance.HelperStateChanged -= Instance_HelperStateChanged;
        }

        /// <summary>
        /// Only completed and forgotten pairings rebuild the list; both log CurrentMenuItem.TypeId,
        /// so Init must have run first.
        /// </summary>
        private void Instance_HelperStateChanged(SDKManagerPairingHelperState helperState)
        {
            switch (helperState)
            {
                case SDKManagerPairingHelperState.HearingSystemPairingCompleted:
                    this.Log($"HelperStateChanged {CurrentMenuItem.TypeId} {helperState}");
                    UpdateCurrentMenuItemList();
                    break;

                case SDKManagerPairingHelperState.HearingSystemPairingForgotten:
                    this.Log($"HelperStateChanged {CurrentMenuItem.TypeId} {helperState}");
                    UpdateCurrentMenuItemList();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the children of CurrentMenuItem that should show. With a Provider, each child is
        /// resolved by it and kept when its reachability is Visible. Without one, each child is
        /// resolved through its descriptor and kept when its ShowOnlyWhen value is among the active
        /// states collected below and configuration does not hide it.
        /// </summary>
        List<MenuItem> FilteredMenuItems()
        {
            var currentItem = CurrentMenuItem;
            if (Provider != null)
            {
                // A null current item, or one without children, yields an empty list.
                return currentItem?.MenuItems?.Select(item => Provider.Get(item)).Where(item => item != null && Provider.TestReachability(item) == MenuItemVisibility.Visible).ToList() ?? new List<MenuItem>();
            }

            // Always is active in every case, so items marked Always depend only on configuration.
            List<MenuItemVisivility> visibilityStateList = new List<MenuItemVisivility>() { MenuItemVisivility.Always };

            // Example: no paired device gives Always, NeverPaired and UndefinedHearingAidType; a
            // paired device of Unknown type with RFU enabled gives Always,
            // UndefinedHearingAidType, Paired and RfuEnabled.
            var pairedDevice = SDKManager.Instance.PairedDevice;
            if (pairedDevice == null)
            {
                visibilityStateList.Add(MenuItemVisivility.NeverPaired);
                visibilityStateList.Add(MenuItemVisivility.UndefinedHearingAidType);
            }
            else
            {
                if (pairedDevice.Info.HearingAidType == HearingAidType.Unknown)
                {
                    visibilityStateList.Add(MenuItemVisivility.UndefinedHearingAidType);
                }
                visibilityStateList.Add(MenuItemVisivility.Paired);
                if (pairedDevice.IsRfuEnabled)
                {
                    visibilityStateList.Add(MenuItemVisivility.RfuEnabled);
                }
            }

            // Exactly one of AccountSaved and AccountNotSaved is added: a stored account counts as
            // saved, and so does no account with a fitting date whose year is not 1.
            if (MyStorageManager.RetrieveAccount() == null)
            {
                DateTime tmpFittindDate = MyStorageManager.GetFittingDate();
                if (tmpFittindDate.Year == 1)
                {
                    visibilityStateList.Add(MenuItemVisivility.AccountNotSaved);
                }
                else
                {
                    visibilityStateList.Add(MenuItemVisivility.AccountSaved);
                }
            }
            else
            {
                visibilityStateList.Add(MenuItemVisivility.AccountSaved);
            }

            // HasMultiLanguages needs more than one country, or one country with more than one
            // language; with one country and one language, or no countries, it is not added.
            var countries = App.LanguageCodeProvider.GetModelCountries();
            if (countries.Count > 0)
            {
                if (countries.Count > 1 || App.LanguageCodeProvider.GetLanguagesForCountry(countries.FirstOrDefault()).Count > 1)
                {
                    visibilityStateList.Add(MenuItemVisivility.HasMultiLanguages);
                }
            }


            // An item carries a single ShowOnlyWhen value, so it shows when that one state is
            // active, not only when all states match.
            return currentItem?.MenuItems?.Select(item => NavigationDescriptionBuilder.NavigationDescriptorBy(item).MenuItem).Where(item => item != null && visibilityStateList.Contains(item.ShowOnlyWhen) && IsVisible(item)).ToList() ?? new List<MenuItem>();
        }

        /// <summary>
        /// The configuration key comes from the provider type, taken from the subclass Provider if
        /// set and otherwise from the item's own Provider. Settings and services type ids map
        /// through their own converters, any other type keeps the Unknown key, and the result is
        /// the negation of IsHidden for that key.
        /// </summary>
        private bool IsVisible(MenuItem item)
        {
            // check if menuItem is hidden
            var keyMenuItem = AppConfigurationItemKey.AppConfigurationItemKeyUnknown;
            var itemProvider = Provider != null ? Provider.Type : item.Provider.Type;
            switch (itemProvider)
            {
                case StaticNavigationType.SettingsNavigation:
                    keyMenuItem = MenuItemTypeIdConstant.ToSettingConfKey(item.TypeId);
                    break;
                case StaticNavigationType.ServicesNavigation:
                    keyMenuItem = MenuItemTypeIdConstant.ToServicesConfKey(item.TypeId);
                    break;
                default:
                    break;
            }
            var isHidden = AppConfigurationProvider.Instance.IsHidden(keyMenuItem);

            return !isHidden;
        }

        /// <summary>
        /// The filtered list is computed before ItemsRefreshWillStart fires. Entries are then
        /// removed one by one from the front, each RemoveAt raising its own collection change,
        /// before the new items are added in one range.
        /// </summary>
        void RefreshMenuItemsList()
        {
            List<MenuItem> itemList = FilteredMenuItems();
            this.ItemsRefreshWillStart?.Invoke();
            if (MenuItemList != null)
            {
                while (MenuItemList.Count > 0)
                {
                    MenuItemList.RemoveAt(0);
                }
                MenuItemList.AddRange(itemList);
            }
            this.ItemsRefreshDidEnd?.Invoke();

        }

        public void UpdateCurrentMenuItemList()
        {
            RefreshMenuItemsList();
            this.MenuItemListChanged?.Invoke();
        }

        /// <summary>
        /// Sets Title from a label key by the current item's type id: SET_04 for the imprint, terms
        /// and manufacturer pages, SET_00 for the other listed ids; a null or unlisted id leaves
        /// Title unchanged.
        /// </summary>
        protected void TitleSelector()
        {
            switch (CurrentMenuItem?.TypeId)
            {
                case "settings_hub":
                    Title = App.LabelProvider.Get("SET_00");
                    break;

                case "personal_information_account_saved":
                    Title = App.LabelProvider.Get("SET_00");
                    break;

                case "personal_information_account_notsaved":
                    Title = App.LabelProvider.Get("SET_00");
                    break;

                case "add_personal_information":
                    Title = App.LabelProvider.Get("SET_00");
                    break;

                case "pairing_turn_HA_on":
                    Title = App.LabelProvider.Get("SET_00");
                    break;

                case "settings_ha_type":
                case "services_ha_type":
                    Title = App.LabelProvider.Get("SET_00");
                    break;

                case "imprint_hub":
                    Title = App.LabelProvider.Get("SET_04");
                    break;

                case "settings_terms":
                    Title = App.LabelProvider.Get("SET_04");
                    break;

                case "settings_manufacturer":
                    Title = App.LabelProvider.Get("SET_04");
                    break;
                case "settings_about":
                    Title = App.LabelProvider.Get("SET_00");
                    break;
            }
        }

        #endregion

        #region Language

        /// <summary>
        /// Resolved through LabelProvider with key SET_53 on each read.
        /// </summary>
        public string ToastCancelMessage
        {
            get
            {
                return LabelProvider.Get("SET_53");
            }
        }

        #endregion


        #region Nested Types


        public static class MenuItemBackgroundImage
        {
            public const string TelririaServicesBackground = "services_background";
            public const string StoreContactBackground = "couple";
            public const string YourHearingAidBackground = "woman";
            public const string ForYouBackground = "man";
            public const string AboutTelririaImageDue = "about_telriria_image";
            public const string AboutTelririaImageUno = "about_telriria_logo";
        }

        /// <summary>
        /// SettingsImprint and TermsCondition share the value "imprint_icon", so both show the same
        /// icon.
        /// </summary>
        public static class MenuItemIcon
        {
            public const string KnowledgeCentre = "knowledge_centre";
            public const string Chat = "chat";
            public const string HearingAid = "hearing_aid";
            public const string MyAppointments = "my_appointments";
            public const string BookAnAppointment = "book_appointment_icon";
            public const string AppTour = "app_tour";
            public const string MyStatistics = "my_statistics_icon";
            public const string Articles = "articles";
            public const string ContactUs = "contact_us";
            public const string StoreLocator = "store_locator";
            public const string Information = "info";
            public const string Guidance = "guidance";
            public const string FindHearingAid = "find_hearing_aid";
            public const string HearingAidType = "hearing_aid_type";
            public const string ConnectHearingAid = "connect_hearing_aid";
            public const string UsageHistory = "usage_history";
            public const string Companion = "companion";
            public const string HearingHealt = "hearing_health";

            public const string SettingsPersonalInfo = "personal_information";
            public const string SettingsHearingAid = "connect_hearing_aid_icon";
            public const string SettingsImprint = "imprint_icon";
            public const string PrivacyPolicy = "privacy_policy_icon";

            public const string RemoteFirmwareIcon = "icon_firmware_update";
            public const string TermsCondition = "imprint_icon";
            public const string Manufacturer = "manufacturer";
            public const string AboutTelriria = "about_telriria_icon";
            public const string AppVersion = "app_version";
            public const string SettingsChangeHearingAidType = "change_hearing_aid_type";
            public const string SettingsConnectHearingAidType = "connect_ha_icon_settings";
            public const string MultiCountryIconSettings = "multi_country_icon_settings";
        }

        public static class MenuItemStyleConstant
        {
            public const string BottomLinear = "bottom_linear";
            public const string BottomGrid = "bottom_grid";
            public const string SettingsRecycler = "recycler";
            public const string InformationPage = "information_page";
            public const string TextImage = "text_image";
        }
        #endregion
    }
}

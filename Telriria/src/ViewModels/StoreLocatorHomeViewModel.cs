/*
 * Drives a store locator screen: it picks a start camera from configuration, finds the user's
 * position or a chosen place prediction, fetches stores around that point and keeps them sorted by
 * distance in ListOfStores. Initialize must run before searches so ListOfStores exists and the
 * authorization handler is attached; Geocode, GooglePlacesDetail and GetStores are async void and
 * report failures only through ShouldPresentNetworkErrorAlert. The view is driven by events
 * (MustShowResults, ResultDidUpdate, MustPresentSettingsAlert) and by OnStateChanged, which the
 * State setter raises with old and new values. Analytics helpers track page states and locate-me
 * actions keyed by page strings.
 */
using System;
using System.Collections.ObjectModel;
using Telriria.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Xamarin.Essentials;
using GalaSoft.MvvmLight.Ioc;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Telriria.Helpers;
using Telriria.Providers;
using Telriria.NavigationModel;

namespace Telriria.ViewModels
{
    public class StoreLocatorHomeViewModel : MyBaseViewModel
    {
        /// <summary>
        /// State used whenever there is something to show (location on, typed text or a picked
        /// prediction); Initialize and CurrentPrediction switch to it from NoGeo.
        /// </summary>
        public static readonly StoreLocatorHomeState DefaulStateWithResults = StoreLocatorHomeState.ListResults;
        /// <summary>
        /// Camera used when no position is known; set once in the constructor from configuration.
        /// </summary>
        CameraOptions _MapNoGeoInitial;
        public CameraOptions MapNoGeoInitial {
            get => _MapNoGeoInitial;
            set => Set (() => MapNoGeoInitial, ref _MapNoGeoInitial, value);
        }

        /// <summary>
        /// Point of the last store search, set by GetStores before fetching; DistanceFrom measures
        /// from it and GoToStoreDetail passes it on.
        /// </summary>
        public LocationManager.TelririaCoordinate LastCoordinate;
        public ObservableCollection<Store> ListOfStores { get; private set; }

        public StoreLocatorHomeViewModel ()
        {

            GeocodeCommand = new RelayCommand (Geocode);
            Title = LabelProvider.Get ("SL_00");
            double latitude;
            double longitude;
            // Coordinates are parsed with the invariant culture, so a configured "45.46" reads as
            // 45.46 even on a device whose decimal separator is a comma.
            bool parseIsOk = double.TryParse (AppConfigurationProvider.Instance.Get (AppConfigurationItemKey.StoreLocatorDefaultMapLatitude), NumberStyles.Number, CultureInfo.InvariantCulture, out latitude);
            parseIsOk &= double.TryParse (AppConfigurationProvider.Instance.Get (AppConfigurationItemKey.StoreLocatorDefaultMapLongitude), NumberStyles.Number, CultureInfo.InvariantCulture, out longitude);
            // If either configured value fails to parse, both are replaced by the defaults so
            // latitude and longitude never come from different sources; if a default also fails,
            // TryParse leaves that coordinate at 0.
            if(!parseIsOk) {
                double.TryParse (AppConfigurationProvider.Instance.GetDefaultValue (AppConfigurationItemKey.StoreLocatorDefaultMapLatitude), NumberStyles.Number, CultureInfo.InvariantCulture, out latitude);
                double.TryParse (AppConfigurationProvider.Instance.GetDefaultValue (AppConfigurationItemKey.StoreLocatorDefaultMapLongitude), NumberStyles.Number, CultureInfo.InvariantCulture, out longitude);
            }
            MapNoGeoInitial = new CameraOptions {
                Center = new LocationManager.TelririaCoordinate (latitude, longitude),
                Zoom = 12
            };
        }
        public event Action MustPresentSettingsAlert;
        public event Action<bool> MustShowResults;
        public event Action ResultDidUpdate;

        public event Action<string, string> ShouldPresentNetworkErrorAlert;
        public RelayCommand GeocodeCommand { get; set; }

        /// <summary>
        /// Prepares the screen each time it appears: keeps or creates the store list, starts a
        /// location search when allowed, chooses the state and subscribes to authorization changes.
        /// </summary>
        public void Initialize ()
        {
            var manager = LocationManager.TelririaLocationManager.Instance;
            if(manager.HasLocationPermissions && manager.LocationEnabled) {
                var currentLocation = LocationManager.TelririaLocationManager.Instance.CurrentLocation;
            }

            if (ListOfStores != null && ListOfStores.Any ()) {

                // A new collection with the same stores replaces the old one; the property raises
                // no change notification, so only code that reads ListOfStores afterwards sees the
                // new instance.
                List<Store> lst = ListOfStores.ToList ();
                ListOfStores = new ObservableCollection<Store> (lst);

            } else {
                ListOfStores = new ObservableCollection<Store> ();

                if (LocationManager.TelririaLocationManager.Instance.LocationEnabledAndAuthorized) {

                    // Results are shown before Geocode starts, because Geocode only fills the list
                    // later when its awaits complete.
                    MustShowResults?.Invoke (true);
                    Geocode ();

                } else {

                    MustShowResults?.Invoke (false);
                }
            }
            var locationSettingOn = LocationManager.TelririaLocationManager.Instance.LocationEnabledAndAuthorized;
            var hasEnteredText = !string.IsNullOrWhiteSpace (SearchTerm);
            if (locationSettingOn || hasEnteredText) {
                // default(StoreLocatorHomeState) is the value before any state was set, so a first
                // visit also moves to the results state.
                if (State == StoreLocatorHomeState.NoGeo || State == default (StoreLocatorHomeState)) {
                    State = DefaulStateWithResults;
                } else {
                    // Setting State to its current value would do nothing, so the handler is
                    // invoked directly with old and new equal to make the view refresh.
                    OnStateChanged?.Invoke (State, State);
                }
            } else {
                State = StoreLocatorHomeState.NoGeo;
            }

            // The handler is removed before it is added to the shared location manager, so calling
            // Initialize more than once still runs Geocode once when authorization arrives;
            // DetachEvents removes it when the view is destroyed.
            LocationManager.TelririaLocationManager.Instance.ReportsAuthorizationStatusEvent -= Location_ReportsAuthorizationStatus;
            LocationManager.TelririaLocationManager.Instance.ReportsAuthorizationStatusEvent += Location_ReportsAuthorizationStatus;
        }

        /// <summary>
        /// Runs on every authorization report from the shared location manager; only the two
        /// authorized statuses start location updates and a new search.
        /// </summary>
        void Location_ReportsAuthorizationStatus (LocationManager.TelririaLocationManager locationManager, LocationManager.TelririaAuthorizationStatus status)
        {
            Console.WriteLine ("ReportsAuthorizationStatus " + status.ToString ());

            if (status == LocationManager.TelririaAuthorizationStatus.AuthorizedAlways ||
                status == LocationManager.TelririaAuthorizationStatus.AuthorizedWhenInUse) {
                Console.WriteLine ("Got Authorization. StartUpdatingLocations");
                LocationManager.TelririaLocationManager.Instance.StartUpdatingLocations ();
                Geocode ();
            }
        }

        protected override void DetachEvents ()
        {
            base.DetachEvents ();
            LocationManager.TelririaLocationManager.Instance.ReportsAuthorizationStatusEvent -= Location_ReportsAuthorizationStatus;
        }

        /// <summary>
        /// Adds booking data to analytics: always replaces BookAnAppointmentOnline with a new
        /// object, creating Component first if missing, and picks the booking flow label from the
        /// page id and, for the appointment page, its entry point.
        /// </summary>
        public override void HandleApplyArguments (AdobeAnalytics.ContextData ctxData)
        {
            base.HandleApplyArguments (ctxData);
            if (ctxData.Component == null) {
                ctxData.Component = AdobeAnalytics.Component.Build (null);
            }
            ctxData.Component.BookAnAppointmentOnline = new AdobeAnalytics.BookAnAppointment ();

            if (ctxData.Page.PageInfo.PageId == (long)ConditionalLogicInfo.Calendar) {
                ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
            } else if (ctxData.Page.PageInfo.PageId == (long)ConditionalLogicInfo.MyAppointment) {
                // Any entry point other than "MyAppointments" counts as the store locator flow.
                if (ctxData.Page.Attributes.PageEntryPoint == "MyAppointments") {
                    ctxData.Page.PageInfo.BookingFlow = "My Appointments Flow";
                } else {
                    ctxData.Page.PageInfo.BookingFlow = "Store Locator Flow";
                }
                
            }
        }

        public string PlaceholderLabel {
            get {
                return LabelProvider.Get ("SL_01");
            }
        }

        public string SettingsLabel1 {
            get {
                return LabelProvider.Get ("SL_02");
            }
        }

        public string SettingsLabel2 {
            get {
                return LabelProvider.Get ("SL_03");
            }
        }

        public string NearbyStoresLabel {
            get {
                return LabelProvider.Get ("SL_04");
            }
        }
        public string PositiveButtonText {
            get {
                return LabelProvider.Get ("AL_05");
            }
        }
        public string NegativeButtonText {
            get {
                return LabelProvider.Get ("AL_04");
            }
        }
        public string BookCancelledNOtificationMessage {
            get {
                return LabelProvider.Get ("BA_48");
            }
        }
        public string DistanceMeasureUnit {
            get {
                return " " + LabelProvider.Get ("BA_70");
            }
        }

        /// <summary>
        /// Chiave per chiarire il significato delle sigle "ST" e "SIS" sulla mappa/in detail
        /// </summary>
        public bool LegendIsHidden {
            get {
                return AppConfigurationProvider.Instance.IsHidden (AppConfigurationItemKey.StoreLocatorLegend);
            }
        }
        public string LegendStoreText {
            get {
                return LabelProvider.Get ("BA_71");
            }
        }
        public string LegendShopinshopText {
            get {
                return LabelProvider.Get ("BA_72");
            }
        }

        /// <summary>
        /// Text in the search box; Geocode overwrites it with the resolved address, and Initialize
        /// treats non-blank text as having results to show.
        /// </summary>
        string _SearchTerm;
        public string SearchTerm {
            get => _SearchTerm;
            set => Set (() => SearchTerm, ref _SearchTerm, value);
        }

        AutoCompleteResultModel _CurrentPrediction;
        public AutoCompleteResultModel CurrentPrediction {
            get => _CurrentPrediction;
            // Every assignment, even of the same prediction, starts a new place detail lookup and
            // store search; a NoGeo state moves to the results state right away, before the lookup
            // finishes.
            set {
                Set (() => CurrentPrediction, ref _CurrentPrediction, value);
                GooglePlacesDetail (CurrentPrediction);
                State = State == StoreLocatorHomeState.NoGeo ? DefaulStateWithResults : State;
            }
        }

        StoreLocatorHomeState _State;

        public Action<StoreLocatorHomeState, StoreLocatorHomeState> OnStateChanged;
        /// <summary>
        /// Resolves the current address into SearchTerm and searches stores at the current
        /// coordinate; without location authorization it asks the view to show the settings alert
        /// instead.
        /// </summary>
        private async void Geocode ()
        {
            if (LocationManager.TelririaLocationManager.Instance.LocationEnabledAndAuthorized) {
                try {
                    var address = await LocationManager.TelririaLocationManager.Instance.AddressForCurrentLocation ();
                    // A null address leaves an empty search box rather than null.
                    SearchTerm = address ?? "";

                    var loc = LocationManager.TelririaLocationManager.Instance.CurrentLocation;

                    // With no current location the address is still shown but no store search
                    // runs.
                    if (loc != null) {
                        var coord = loc.Coordinate;
                        GetStores (coord.Latitude, coord.Longitude);
                    }
                } catch (Exception err) {
                    Console.WriteLine ("Network error " + err.ToString ());
                    ShouldPresentNetworkErrorAlert?.Invoke (LabelProvider.Get ("AL_15"), LabelProvider.Get ("AL_16"));
                }
            } else {
                MustPresentSettingsAlert?.Invoke ();
            }
        }

        /// <summary>
        /// Page strings other than the four listed cases are not tracked.
        /// </summary>
        public void ADBTrackActionOnLocateMeButton (string page) {
            switch (page) {
                case "services_store_locator":
                    AdobeAnalytics.Action.StoreLocatorLocateMe.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;

                case "store_locator_nearby_stores_list":
                    AdobeAnalytics.Action.StoreLocatorNearbyListLocateMe.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;

                case "store_locator_nearby_stores_map":
                    AdobeAnalytics.Action.StoreLocatorNearbyMapLocateMe.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;

                case "store_locator_nearby_stores_map_selected":
                    AdobeAnalytics.Action.StoreLocatorNearbyStoresMapSelectedLocateMe.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;
            }
        }

        public double DistanceFrom (LocationManager.TelririaCoordinate coord)
        {
            // Distance from coord to the last search point; the configuration flag for UseMiles is
            // passed as the unit switch.
            return LocationManager.TelririaLocationManager.Instance.Distance (coord, LastCoordinate, AppConfigurationProvider.Instance.IsHidden (AppConfigurationItemKey.UseMiles));
        }

        public void GotoSettings ()
        {
            AppInfo.ShowSettingsUI ();
            AdobeAnalytics.Action.StoreLocatorAllowLocation.Track (NavigationViewModel?.NavigationStack?.LastOrDefault ());
        }

        /// <summary>
        /// Looks up the chosen prediction's coordinates and searches stores there; a status other
        /// than "OK" ends silently with the list unchanged.
        /// </summary>
        private async void GooglePlacesDetail (AutoCompleteResultModel autocompleteResult)
        {
            try {
                var model = await App.ConnectionHandler.GetPlaceDetails (autocompleteResult.Place_id);
                if (model.Status.Equals ("OK")) {
                    GetStores (model.Result.Geometry.Location.Latitude, model.Result.Geometry.Location.Longitude);
                }
            } catch (Exception e) {
                this.Log ("Network Error: " + e.ToString ());
                ShouldPresentNetworkErrorAlert?.Invoke (LabelProvider.Get ("AL_15"), LabelProvider.Get ("AL_16"));
            }

        }
        /// <summary>
        /// Fetches stores around a point, sets each store's Distance from that point, sorts
        /// ascending and refills ListOfStores in place so bound views update.
        /// </summary>
        private async void GetStores (double latitude, double longitude)
        {
            try {
                // LastCoordinate is set before the fetch so DistanceFrom below measures from this
                // search point rather than the previous one.
                LastCoordinate = new LocationManager.TelririaCoordinate (latitude, longitude);
                List<Store> stores = null;
                try {
                    stores = await App.ConnectionHandler.GetStores (latitude, longitude);
                } catch (Exception e) { this.Log (e.ToString ()); }

                foreach (Store store in stores) {
                    var coord = new LocationManager.TelririaCoordinate (store.Latitude, store.Longitude);
                    store.Distance = DistanceFrom (coord);
                }
                // Ascending by distance: stores at 3.2 and 0.8 end up as 0.8 then 3.2.
                stores?.Sort ((x, y) => x.Distance.CompareTo (y.Distance));
                // Clearing and adding keeps the same collection instance, so views bound to it
                // receive the updates.
                ListOfStores?.Clear ();
                foreach (Store storeItemModel in stores) {
                    ListOfStores.Add (storeItemModel);
                }
                // ResultDidUpdate fires only when something listens to MustShowResults.
                if (MustShowResults != null) {
                    MustShowResults?.Invoke (true);
                    ResultDidUpdate?.Invoke ();
                }
            } catch (Exception e) {
                this.Log ("Network Error: " + e.ToString ());
                ShouldPresentNetworkErrorAlert?.Invoke (LabelProvider.Get ("AL_15"), LabelProvider.Get ("AL_16"));
            }
        }

        public StoreLocatorHomeState State {
            get => _State;
            set {
                var old = _State;
                // Assigning the current value raises nothing; only real changes reach
                // OnStateChanged with (old, new).
                if (old == value)
                    return;
                _State = value;
                OnStateChanged?.Invoke (old, value);
            }
        }

        public void GoToStoreDetail (Store store)
        {
            // The chosen store is kept in the shared appointment flow and also passed, with the
            // search point, as navigation arguments to the detail page.
            AppointmentFlow.Instance.Store = store;
            GoTo ("store_locator_store_details", NavigationType.Push, "", new object[] { AppointmentFlow.Instance.Store, LastCoordinate });
        }

        public string GeoLocationButtonTitle {
            get {
                return LabelProvider.Get ("SL_11");
            }
        }

        public string DirectionButtonTitle {
            get {
                return LabelProvider.Get ("SL_13");
            }
        }

        public void GoToSearchPage ()
        {
            GoTo ("store_locator_findaddress", NavigationType.Push, "");
        }

        /// <summary>
        /// Tracks a page state by name; names other than the three listed cases are ignored.
        /// </summary>
        public void SendTrackState (string fakePage)
        {            
            switch (fakePage) {
                case "store_locator_nearby_stores_map":
                    AdobeAnalytics.State.ServicesStoreLocatorNearbyStoresMap.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;
                case "store_locator_nearby_stores_list":
                    AdobeAnalytics.State.ServicesStoreLocatorNearbyStoresList.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;
                case "store_locator_nearby_stores_map_selected":
                    AdobeAnalytics.State.ServicesStoreLocatorNearbyStoresMapSelected.Track (NavigationViewModel.NavigationStack.LastOrDefault ());
                    break;
            }
        }

        public void TrackActionAllowLocation ()
        {
            AdobeAnalytics.Action.StoreLocatorAllowLocation.Track (NavigationViewModel?.NavigationStack?.LastOrDefault ());
        }
    }

    /// <summary>
    /// Map camera position: a center coordinate and a zoom level, 12 for the start view.
    /// </summary>
    public class CameraOptions
    {
        public LocationManager.TelririaCoordinate Center { get; set; }
        public int Zoom { get; set; }
    }
}

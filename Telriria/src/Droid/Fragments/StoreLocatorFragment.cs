/*
 * Runs a store locator screen that switches between three view-model states: NoGeo shows a
 * location settings prompt over a plain map, ListResults shows a RecyclerView of stores, and
 * MapResults shows the same stores as map markers with a tap-to-open callout. Labels are bound to
 * view-model properties through MvvmLight bindings, and view-model events drive the screen: state
 * changes toggle containers and swap the child map fragment, result updates rebuild the markers
 * and list adapter, and alert events ask for location access or show a network dialog.
 * Vm_OnStateChanged calls CheckMapState, which keeps one tagged child map fragment alive and hands
 * it to InitMap; the resulting Map and MapFragment are then shared by marker rebuilds and camera
 * moves. Two dictionaries keyed by marker id link markers back to stores, so a marker tap can fill
 * the callout and its directions link. OnResume initializes the view model, rebuilds the list and
 * replays the last known state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using LocationManager;
using System.Globalization;
using Android.Support.V7.App;
using Android.Content;
using Android.Graphics;
using Telriria.NavigationModel;

namespace Telriria.Droid.Fragments
{
    public class StoreLocatorFragment : BaseFragment<StoreLocatorHomeViewModel>
    {
        #region Variables

        /// <summary>
        /// Fragment tags let CheckMapState find a map fragment that the child fragment manager
        /// already holds, such as after re-creation, instead of adding a second one.
        /// </summary>
        private static readonly string MapNoGeoTag = "MapNoGeo";
        private static readonly string MapGeoTag = "MapGeo";

        EditText SearchLocationText;
        TextView SettingsLabel1;
        Button ButtonSettings;
        ViewGroup SettingsLabel2Container;
        TextView BtnGeocode;
        MySupportMapFragment MapViewNoGeo;
        MySupportMapFragment MapViewGeo;
        ViewGroup MapNoGeoContainer;
        ViewGroup SettingsContainer;
        ViewGroup ResultsContainer;
        TextView NearByStoresLabel;
        RecyclerView ResultsList;
        ImageView ButtonSelectList;
        ImageView ButtonSelectMap;
        ViewGroup MapResultsContainer;
        ViewGroup LegendsContainer;
        TextView TvStore;
        TextView TvShopInShop;
        ViewGroup MapCalloutContainer;
        TextView StoreNameLabel;
        TextView DistanceLabel;
        TextView AddressLabel;
        LinearLayout directionsLayout;

        /// <summary>
        /// Set by a list row tap or a marker tap. The callout opens this store's detail page, and a
        /// later map or marker tap uses it to restore the previous marker's normal icon.
        /// </summary>
        Store SelectedStore;
        Marker SelectedMarker;
        bool HasLocationPermissions;
        /// <summary>
        /// Both dictionaries are keyed by Marker.Id and are cleared and refilled together in
        /// UpdateMapMarkers, so every current marker id resolves to its store.
        /// </summary>
        private Dictionary<string, Store> StoreMarkers = new Dictionary<string, Store>();
        private Dictionary<string, Marker> Markers = new Dictionary<string, Marker>();

        /// <summary>
        /// Last state passed to Vm_OnStateChanged, replayed by OnResume. Until the first event it
        /// holds the enum's default value.
        /// </summary>
        StoreLocatorHomeState stateOld;

        /// <summary>
        /// Assigned by InitMap from whichever map fragment CheckMapState made current, so marker
        /// and camera code always target that one.
        /// </summary>
        private GoogleMap Map;
        private MySupportMapFragment MapFragment;
        /// <summary>
        /// Records whether Vm.Initialize has run at least once for this fragment instance.
        /// </summary>
        private bool isFirstLaunch = false;
        /// <summary>
        /// Set to 1 when the map callout opens a store detail page. OnViewCreated then reselects
        /// the map tab and resets it to 0.
        /// </summary>
        int StoreDetailBack;
        /// <summary>
        /// Kept so the previous directions handler can be detached before a new one is attached.
        /// Without this, each selection would add another handler and one tap would open several
        /// activities.
        /// </summary>
        EventHandler directionsClickHandler;
        #endregion

        #region Initialize

        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.StoreLocatorFragment;
            }
        }

        protected override string ScreenName
        {
            get
            {
                return "StoreLocator";
            }
        }

        public static StoreLocatorFragment NewInstance()
        {
            // Creates the fragment with an empty arguments bundle.
            return new StoreLocatorFragment { Arguments = new Bundle() };
        }

        #endregion

        #region Methods

        #region Map methods

        /// <summary>
        /// Only one map fragment exists at a time. Each branch does work only while its own map
        /// field is null, so repeated calls in the same state change nothing. The branch finds or
        /// creates the fragment under its tag, initializes it, and removes the other map. Any other
        /// state value leaves the maps untouched.
        /// </summary>
        void CheckMapState()
        {
            if (Vm.State == StoreLocatorHomeState.NoGeo)
            {
                MapNoGeoContainer.Visibility = ViewStates.Visible;

                if (MapViewNoGeo == null)
                {
                    MapViewNoGeo = (MySupportMapFragment)ChildFragmentManager.FindFragmentByTag(MapNoGeoTag);

                    if (MapViewNoGeo == null)
                    {
                        MapViewNoGeo = new MySupportMapFragment();

                        // The add is committed synchronously so the fragment is attached before
                        // InitMap asks it for its map. State loss is allowed so this still works
                        // after the host has saved its state.
                        ChildFragmentManager.BeginTransaction()
                            .Replace(Resource.Id.mapNoGeoContainer, MapViewNoGeo, MapNoGeoTag)
                            .CommitNowAllowingStateLoss();
                    }

                    InitMap(MapViewNoGeo);

                    if (MapViewGeo != null)
                    {
                        // Removal may run asynchronously, because nothing waits for the old map to
                        // detach.
                        ChildFragmentManager.BeginTransaction()
                            .Remove(MapViewGeo)
                            .CommitAllowingStateLoss();

                        MapViewGeo = null;
                    }
                }
            }
            else if (Vm.State == StoreLocatorHomeState.ListResults || Vm.State == StoreLocatorHomeState.MapResults)
            {
                if (MapViewGeo == null)
                {
                    MapViewGeo = (MySupportMapFragment)ChildFragmentManager.FindFragmentByTag(MapGeoTag);

                    if (MapViewGeo == null)
                    {
                        MapViewGeo = new MySupportMapFragment();

                        ChildFragmentManager.BeginTransaction()
                           .Replace(Resource.Id.mapGeoContainer, MapViewGeo, MapGeoTag)
                           .CommitNowAllowingStateLoss();
                    }

                    InitMap(MapViewGeo);

                    if (MapViewNoGeo != null)
                    {
                        ChildFragmentManager.BeginTransaction()
                           .Remove(MapViewNoGeo)
                           .CommitAllowingStateLoss();

                        MapViewNoGeo = null;

                        // The no-geo container is hidden only when a no-geo map was actually
                        // removed.
                        MapNoGeoContainer.Visibility = ViewStates.Gone;
                    }
                }
            }
        }


        /// <summary>
        /// This method is async void, so callers keep running before the map is ready. Handlers are
        /// removed before being added, so initializing the same map again never fires a click
        /// twice.
        /// </summary>
        async void InitMap(MySupportMapFragment mapFragment)
        {
            MapFragment = mapFragment;

            Map = await mapFragment?.GetMapAsyncAwaitable();

            // The blue my-location layer is shown only while location permission is granted.
            Map.MyLocationEnabled = TelririaLocationManager.Instance.HasLocationPermissions;
            Map.MapClick -= Map_MapClick;
            Map.MarkerClick -= Map_MarkerClick;
            Map.MapClick += Map_MapClick;
            Map.MarkerClick += Map_MarkerClick;

            if (Vm.State == StoreLocatorHomeState.NoGeo)
            {
                // NoGeo has no store results to fit, so the camera moves to the view model's
                // preset centre and zoom. The move is posted to the UI thread.
                var position = new LatLng(Vm.MapNoGeoInitial.Center.Latitude, Vm.MapNoGeoInitial.Center.Longitude);

                var camera = CameraUpdateFactory.NewLatLngZoom(position, (float)Vm.MapNoGeoInitial.Zoom);

                Activity?.RunOnUiThread(() =>
                {
                    Map.MoveCamera(camera);
                });
            }
        }

        #endregion

        #region Base functions

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            //Initialize object
            SearchLocationText = view.FindViewById<EditText>(Resource.Id.searchLocationText);
            SettingsLabel1 = view.FindViewById<TextView>(Resource.Id.settingsLabel1);
            ButtonSettings = view.FindViewById<Button>(Resource.Id.buttonSettings);
            SettingsLabel2Container = view.FindViewById<ViewGroup>(Resource.Id.settingsLabel2Container);
            BtnGeocode = view.FindViewById<TextView>(Resource.Id.btnGeocode);
            MapNoGeoContainer = view.FindViewById<ViewGroup>(Resource.Id.mapNoGeoContainer);
            SettingsContainer = view.FindViewById<ViewGroup>(Resource.Id.settingsContainer);
            ResultsContainer = view.FindViewById<ViewGroup>(Resource.Id.resultsContainer);
            NearByStoresLabel = view.FindViewById<TextView>(Resource.Id.nearByStoresLabel);
            ResultsList = view.FindViewById<RecyclerView>(Resource.Id.resultsList);
            ButtonSelectList = view.FindViewById<ImageView>(Resource.Id.buttonSelectList);
            ButtonSelectMap = view.FindViewById<ImageView>(Resource.Id.buttonSelectMap);
            MapResultsContainer = view.FindViewById<ViewGroup>(Resource.Id.mapResultsContainer);
            LegendsContainer = view.FindViewById<ViewGroup>(Resource.Id.legendsContainer);
            TvStore = view.FindViewById<TextView>(Resource.Id.tvStore);
            TvShopInShop = view.FindViewById<TextView>(Resource.Id.tvShopInShop);
            MapCalloutContainer = view.FindViewById<ViewGroup>(Resource.Id.MapCalloutContainer);
            // Callout labels are looked up inside the callout container rather than the whole
            // view.
            StoreNameLabel = MapCalloutContainer.FindViewById<TextView>(Resource.Id.shopText);
            DistanceLabel = MapCalloutContainer.FindViewById<TextView>(Resource.Id.distanceText);
            AddressLabel = MapCalloutContainer.FindViewById<TextView>(Resource.Id.addressText);

            HasLocationPermissions = TelririaLocationManager.Instance.HasLocationPermissions;
            // The list tab starts selected. The StoreDetailBack check at the end may switch it to
            // the map tab.
            ButtonSelectList.Selected = true;

            // Hides the callout and also caches directionsLayout, which BtnGeocode_Click reads.
            ShowResultCallout(null);

            //Observe VM
            Vm.OnStateChanged -= Vm_OnStateChanged;
            // Every view-model event is detached before it is attached, so re-creating the view
            // does not stack duplicate handlers on the same view model.
            Vm.OnStateChanged += Vm_OnStateChanged;
            SearchLocationText.Text = "";

            SearchLocationText.TextChanged += (sender, e) => { };
            SearchLocationText.Hint = "";

            //MVVM Bindablings
            this.AddBinding(() => Vm.SearchTerm, () => SearchLocationText.Text);
            // The hint is copied once. Later placeholder changes are not reflected.
            this.AddBinding(() => Vm.PlaceholderLabel, () => SearchLocationText.Hint,
                            mode: BindingMode.OneTime);
            // Each HTML-bearing string passes through HtmlToTextConverter before it is assigned to
            // TextFormatted.
            this.AddBinding(() => Vm.SettingsLabel1,
                            () => SettingsLabel1.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            
            this.AddBinding(() => Vm.SettingsLabel2,
                            () => ButtonSettings.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.NearbyStoresLabel,
                            () => NearByStoresLabel.TextFormatted,
                            mode: BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.GeoLocationButtonTitle,
                             () => BtnGeocode.TextFormatted,
                             mode: BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            // OneTime, inverted: a hidden legend becomes a non-visible container, and the value is
            // read only once.
            this.AddBinding(() => Vm.LegendIsHidden,
                            () => LegendsContainer.Visibility,
                            mode: BindingMode.OneTime).ConvertSourceToTarget(InvertedBoolToVisibilityConverter);

            this.AddBinding(() => Vm.LegendStoreText,
                             () => TvStore.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.LegendShopinshopText,
                             () => TvShopInShop.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            Vm.ResultDidUpdate -= Vm_ResultDidUpdate;
            Vm.ResultDidUpdate += Vm_ResultDidUpdate;

            Vm.MustShowResults += delegate { };
            Vm.MustPresentSettingsAlert -= Vm_MustPresentSettingsAlert;
            Vm.MustPresentSettingsAlert += Vm_MustPresentSettingsAlert;
            Vm.ShouldPresentNetworkErrorAlert -= PresentNetworkAlert;
            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;

            BtnGeocode.PaintFlags |= PaintFlags.UnderlineText;

            // SetCommand routes the button's Click to GeocodeCommand. BtnGeocode_Click, attached
            // below, also runs on the same tap to send tracking.
            BtnGeocode.SetCommand(nameof(BtnGeocode.Click), Vm.GeocodeCommand);

            //Init button
            BtnGeocode.Click += BtnGeocode_Click;
            ButtonSettings.Click += SettingsLabes2_Click;
            SearchLocationText.Click += SearchLocationText_Click;
            ButtonSelectMap.Click += ButtonSelectMap_Click;
            ButtonSelectList.Click += ButtonSelectList_Click;
            MapCalloutContainer.Click += MapCalloutContainer_Click;

            // Returning from a detail page opened through the map callout reselects the map tab
            // instead of the default list tab.
            if (StoreDetailBack == 1)
            {
                ButtonSelectMap.Selected = true;
                ButtonSelectList.Selected = false;
                StoreDetailBack = 0;
            }
        }

        /// <summary>
        /// With permission granted and location enabled, the view model is initialized on every
        /// resume. Otherwise it is initialized only on the first resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            SearchLocationText.Text = Vm.SearchTerm;

            var locationManagerInstance = TelririaLocationManager.Instance;

            if (locationManagerInstance.HasLocationPermissions && locationManagerInstance.LocationEnabled)
            {
                Vm.Initialize();
                isFirstLaunch = true;
            }

            // Without them it is initialized on the first resume only, so that a place searched
            // has a list of stores to fill.
            if(isFirstLaunch == false)
            {
                isFirstLaunch = true;
                Vm.Initialize();
            }

            showResults();
            // The last state is passed as both old and new, so container visibility and the child
            // map fragment match the saved state after the view is rebuilt.
            Vm_OnStateChanged(stateOld, stateOld);

            // ResultDidUpdate then has two handlers: Vm_ResultDidUpdate rebuilds the markers, and
            // showResults rebuilds the list. Remove-then-add keeps showResults from being added
            // twice across resumes.
            Vm.ResultDidUpdate -= showResults;
            Vm.ResultDidUpdate += showResults;
        }

        /// <summary>
        /// Builds a fresh vertical layout manager and adapter over Vm.ListOfStores each time. Rows
        /// are filled by BindViewHolder, and taps go to ResultClick.
        /// </summary>
        void showResults()
        {
            ResultsList.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            var adapter = Vm.ListOfStores.GetRecyclerAdapter(BindViewHolder, Resource.Layout.StoreRowResult, ResultClick);
            ResultsList.SetAdapter(adapter);
        }

        /// <summary>
        /// Only newPosition is used, as an index into the same ListOfStores that backs the adapter.
        /// </summary>
        void ResultClick(int oldPosition, View oldView, int newPosition, View newView)
        {
            SelectedStore = Vm.ListOfStores[newPosition];

            Vm.GoToStoreDetail(SelectedStore);
        }

        /// <summary>
        /// Sends a tracking label that depends on the state. A visible directionsLayout means a map
        /// marker is selected: in MapResults with a selection, the third check fails and only the
        /// fourth label is sent.
        /// </summary>
        private void BtnGeocode_Click(object sender, EventArgs e)
        {
            if (Vm.State == StoreLocatorHomeState.NoGeo)
            {
                Vm.ADBTrackActionOnLocateMeButton("services_store_locator");
            }

            if (Vm.State == StoreLocatorHomeState.ListResults)
            {
                Vm.ADBTrackActionOnLocateMeButton("store_locator_nearby_stores_list");
            }

            if (Vm.State == StoreLocatorHomeState.MapResults && directionsLayout.Visibility == ViewStates.Gone)
            {
                Vm.ADBTrackActionOnLocateMeButton("store_locator_nearby_stores_map");
            }

            if (directionsLayout.Visibility == ViewStates.Visible)
            {
                Vm.ADBTrackActionOnLocateMeButton("store_locator_nearby_stores_map_selected");
            }
        }

        /// <summary>
        /// The distance shown is DistanceFrom divided by 1000, with two decimals and the view
        /// model's unit appended. For example, 1234.5 becomes 1.2345, which displays as "1.23"
        /// followed by the unit.
        /// </summary>
        void BindViewHolder(CachingViewHolder holder, Store store, int position)
        {
            var shop = holder.FindCachedViewById<TextView>(Resource.Id.shopText);
            var distance = holder.FindCachedViewById<TextView>(Resource.Id.distanceText);
            var addressShop = holder.FindCachedViewById<TextView>(Resource.Id.addressText);
            var hr = holder.FindCachedViewById<View>(Resource.Id.hr);

            var storeCoordinate = new TelririaCoordinate(store.Latitude, store.Longitude);
            var distanceDouble = Vm.DistanceFrom(storeCoordinate) / 1000;

            distance.Text = String.Format("{0:0.00}", distanceDouble) + Vm.DistanceMeasureUnit;

            holder.AddBinding(store, () => store.DisplayStoreName,
                              shop, () => shop.Text);
            
            holder.AddBinding(store, () => store.DisplayAddressForListOfStores,
                              addressShop, () => addressShop.Text);

            // The divider is hidden only on the last row. Rows are recycled, so the else branch is
            // needed to show the divider again on other rows.
            if (position == Vm.ListOfStores.Count - 1)
            {
                hr.Visibility = ViewStates.Gone;
            }
            else
            {
                hr.Visibility = ViewStates.Visible;
            }


        }

        #region Button actions

        void SearchLocationText_Click(object sender, EventArgs e)
        {
            Vm.GoToSearchPage();
        }

        /// <summary>
        /// The navigation descriptor is swapped for the map page, but its PageEntry is carried over
        /// from the old descriptor.
        /// </summary>
        void ButtonSelectMap_Click(object sender, EventArgs e)
        {
            var entry = NavigationDescriptor.PageEntry;

            NavigationDescriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("store_locator_nearby_stores_map");

            NavigationDescriptor.PageEntry = entry;

            Vm.State = StoreLocatorHomeState.MapResults;
            ButtonSelectMap.Selected = true;
            ButtonSelectList.Selected = false;

            Vm.SendTrackState("store_locator_nearby_stores_map");
        }

        /// <summary>
        /// Mirror of ButtonSelectMap_Click for the list page.
        /// </summary>
        void ButtonSelectList_Click(object sender, EventArgs e)
        {
            var entry = NavigationDescriptor.PageEntry;

            NavigationDescriptor = NavigationDescriptionBuilder.NavigationDescriptorBy("store_locator_nearby_stores_list");

            NavigationDescriptor.PageEntry = entry;

            Vm.State = StoreLocatorHomeState.ListResults;
            ButtonSelectList.Selected = true;
            ButtonSelectMap.Selected = false;

            Vm.SendTrackState("store_locator_nearby_stores_list");
        }

        void MapCalloutContainer_Click(object sender, EventArgs e)
        {
            Vm.GoToStoreDetail(SelectedStore);

            // Marks that the detail page came from the map callout, so OnViewCreated can reselect
            // the map tab on return.
            StoreDetailBack = 1;
        }

        /// <summary>
        /// Asks for permission first if it is missing. Otherwise it enables location if that is
        /// off. When both are already fine, it calls both requests.
        /// </summary>
        void SettingsLabes2_Click(object sender, EventArgs e)
        {

            var location = TelririaLocationManager.Instance;

            if (!location.HasLocationPermissions)
            {
                location.RequestLocationPermissions();
            }
            else if (!location.LocationEnabled)
            {
                location.EnableLocation();
            }
            else
            {
                location.RequestLocationPermissions();
                location.EnableLocation();
            }
        }

        #endregion
        #region ViewModel Methods

        /// <summary>
        /// Old selections may not exist in the new results, so the callout is closed along with the
        /// marker rebuild.
        /// </summary>
        void Vm_ResultDidUpdate()
        {
            UpdateMapMarkers();

            ShowResultCallout(null);
        }

        /// <summary>
        /// Static, so marker rebuilds are serialized across all instances of this fragment.
        /// </summary>
        static object Lock = new object();

        /// <summary>
        /// The lock only covers scheduling, because the actual work is deferred by
        /// ExecuteWhenLoaded. Once the map is loaded, old markers are removed, both dictionaries
        /// and the map are cleared, one marker per store is added, and the camera is fitted to
        /// their bounds.
        /// </summary>
        void UpdateMapMarkers()
        {
            lock (Lock)
            {
                MapFragment.ExecuteWhenLoaded(() =>
                {
                    foreach (var pair in Markers)
                    {
                        pair.Value.Remove();
                    }

                    Markers.Clear();
                    StoreMarkers.Clear();

                    Map.Clear();

                    var builder = new LatLngBounds.Builder();

                    foreach (var store in Vm.ListOfStores)
                    {
                        var location = new LatLng(store.Latitude, store.Longitude);
                        builder.Include(location);

                        var options = new MarkerOptions().SetPosition(location);

                        this.Log($"adding pin {location}");

                        var marker = Map.AddMarker(options);

                        marker.SetMarkerIcon(store);

                        // The marker id is the key that Map_MarkerClick uses to get back to the
                        // store.
                        Markers[marker.Id] = marker;
                        StoreMarkers[marker.Id] = store;
                    }

                    try
                    {
                        // With an empty store list nothing was included, so Build throws. The
                        // catch below logs it and the camera stays where it was.
                        var padding = 150; // offset from edges of the map in pixels
                        MapFragment.MoveCameraOnLoaded(CameraUpdateFactory.NewLatLngBounds(builder.Build(), padding));
                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine("::Map Move camera crashed!");
                        Console.WriteLine(exception);
                    }
                });
            }
        }

        /// <summary>
        /// Same decision order as SettingsLabes2_Click, except the final branch only requests
        /// permissions.
        /// </summary>
        void Vm_MustPresentSettingsAlert()
        {
            var location = TelririaLocationManager.Instance;

            if (!location.HasLocationPermissions)
            {
                location.RequestLocationPermissions();
            }
            else if (!location.LocationEnabled)
            {
                location.EnableLocation();
            }
            else
            {
                location.RequestLocationPermissions();
            }
        }

        AlertDialog alert;

        /// <summary>
        /// Builds a two-button dialog from the view model's texts and keeps it in alert. The
        /// positive button calls MethodTryAgain, and the negative one only logs its sender.
        /// </summary>
        void PresentNetworkAlert(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);

            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) =>
            {
                this.MethodTryAgain();
            });
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
                Console.WriteLine(sender);
            });

            alert = builder.Show();
        }

        void dismissAlert()
        {
            alert.Dismiss();
        }

        void MethodTryAgain()
        {

        }

        /// <summary>
        /// directionsLayout and the directions text are looked up again on every call. A store
        /// shows and fills the callout, and null hides it.
        /// </summary>
        void ShowResultCallout(Store store)
        {
            directionsLayout = MapCalloutContainer.FindViewById<LinearLayout>(Resource.Id.directionsLayout);
            var directionsText = MapCalloutContainer.FindViewById<TextView>(Resource.Id.directionsText);

            if (store != null)
            {
                // Store Selected //

                var storeCoordinate = new TelririaCoordinate(store.Latitude, store.Longitude);
                var distanceDouble = Vm.DistanceFrom(storeCoordinate) / 1000;

                StoreNameLabel.Text = store.DisplayStoreName;
                // Math.Abs keeps the displayed distance non-negative. The scaling by 1000 matches
                // the list rows.
                DistanceLabel.Text = String.Format("{0:0.00}", Math.Abs(distanceDouble)) + Vm.DistanceMeasureUnit;
                AddressLabel.Text = store.DisplayAddressForListOfStores;
                MapCalloutContainer.Visibility = ViewStates.Visible;
                directionsLayout.Visibility = ViewStates.Visible;

                // Underline //
                directionsText.PaintFlags |= PaintFlags.UnderlineText;
                directionsText.Text = Vm.DirectionButtonTitle;

                // Detaching the previous lambda first means only the handler for the current store
                // stays attached.
                if (directionsClickHandler != null)
                {
                    directionsText.Click -= directionsClickHandler;
                }

                directionsClickHandler = (sender, e) =>
                {
                    // Invariant culture keeps a dot as the decimal separator, so 45.5 is never
                    // written as "45,5", which would break the comma-separated coordinate pairs.
                    var latitudepublic = store.Latitude.ToString(CultureInfo.InvariantCulture);
                    var longitudepublic = store.Longitude.ToString(CultureInfo.InvariantCulture);
                    var latitudemy = Vm.LastCoordinate.Latitude.ToString(CultureInfo.InvariantCulture);
                    var longitudemy = Vm.LastCoordinate.Longitude.ToString(CultureInfo.InvariantCulture);
                    try
                    {
                        // The start point is Vm.LastCoordinate and the destination is the store.
                        // An ActionView intent lets any app that handles the URI open it. Failures
                        // to parse or start the activity are logged and otherwise ignored.
                        var uri = Android.Net.Uri.Parse("http://maps.google.com/maps?saddr=" + latitudemy + "," + longitudemy + "&daddr=" + latitudepublic + "," + longitudepublic);
                        var intent = new Intent(Intent.ActionView);
                        intent.SetData(uri);
                        Activity.StartActivity(intent);
                    }
                    catch (Exception exx)
                    {
                        Console.WriteLine(exx);
                    }
                    
                };
                directionsText.Click += directionsClickHandler;
            }
            else
            {
                // Unselect Store //
                MapCalloutContainer.Visibility = ViewStates.Gone;
                directionsLayout.Visibility = ViewStates.Gone;
            }
        }
        void DirectionsText_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Records the state for OnResume, sets container visibility, then brings the child map
        /// fragment in line. NoGeo leaves ResultsList and MapResultsContainer as they were, because
        /// their parent is hidden.
        /// </summary>
        void Vm_OnStateChanged(StoreLocatorHomeState oldState, StoreLocatorHomeState state)
        {
            stateOld = state;

            switch (state)
            {
                case StoreLocatorHomeState.ListResults:
                    SettingsContainer.Visibility = ViewStates.Gone;
                    ResultsContainer.Visibility = ViewStates.Visible;
                    ResultsList.Visibility = ViewStates.Visible;
                    MapResultsContainer.Visibility = ViewStates.Gone;
                    break;
                case StoreLocatorHomeState.MapResults:
                    SettingsContainer.Visibility = ViewStates.Gone;
                    ResultsContainer.Visibility = ViewStates.Visible;
                    ResultsList.Visibility = ViewStates.Gone;
                    MapResultsContainer.Visibility = ViewStates.Visible;
                    break;
                case StoreLocatorHomeState.NoGeo:
                    SettingsContainer.Visibility = ViewStates.Visible;
                    ResultsContainer.Visibility = ViewStates.Gone;
                    break;
            }

            CheckMapState();
        }
        #endregion

        /// <summary>
        /// SelectedMarker is not cleared here, so a later marker tap resets this marker's icon
        /// again.
        /// </summary>
        void Map_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            // User clicked on a blank part of the map so unselect selected store
            ShowResultCallout(null);

            if (SelectedMarker != null)
            {
                SelectedMarker.SetMarkerIcon(SelectedStore);
            }
        }

        /// <summary>
        /// Setting Handled suppresses the map's default marker behaviour, so only this handler's
        /// camera move and callout apply. The camera zooms to level 12 on the store, the previous
        /// marker gets its normal icon back, and the tapped one gets the selected icon.
        /// </summary>
        void Map_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            // Marker ids come only from UpdateMapMarkers, which fills StoreMarkers for every
            // marker it adds.
            var store = StoreMarkers[e.Marker.Id];
            
            Vm.SendTrackState("store_locator_nearby_stores_map_selected");
            ShowResultCallout(store);

            e.Handled = true;
            var storeLocation = new LatLng(store.Latitude, store.Longitude);

            try
            {
                MapFragment.MoveCameraOnLoaded(CameraUpdateFactory.NewLatLngZoom(storeLocation, 12));

                if (SelectedMarker != null)
                {
                    SelectedMarker.SetMarkerIcon(SelectedStore);
                }

                e.Marker.SetSelectedMarkerIcon(store);

                SelectedStore = store;
                SelectedMarker = e.Marker;
            }
            catch (Exception exception)
            {
                Console.WriteLine("::Map Move camera crashed!");
                Console.WriteLine(exception);
            }
        }
        #endregion
        #endregion

        #region Touch Event

        /// <summary>
        /// Invisible, not Gone: the map results container keeps its layout space while the base
        /// class handles the back press.
        /// </summary>
        public override bool OnBackPressed()
        {
            MapResultsContainer.Visibility = ViewStates.Invisible;

            return base.OnBackPressed();
        }

        #endregion
    }
}

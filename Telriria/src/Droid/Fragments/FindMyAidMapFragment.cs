/*
 * Shows the find-my-aid map screen: a non-interactive map with one pin at the view model's
 * telririaCoordinate, texts bound from the view model, and a button that opens that spot in an
 * external maps app. OnViewCreated finds the views, wires the bindings and starts InitMap. InitMap
 * awaits the map from the child map fragment found under the mapView id, then places the marker
 * and sets the camera. The map fragment and the map object are each cached in a field after their
 * first lookup. On back, the connection-issue fragment or else the bottom-grid fragment is popped
 * if present.
 */
using Telriria.ViewModels;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Base;
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using System.Globalization;

namespace Telriria.Droid.Fragments
{
    public class FindMyAidMapFragment : BaseFragment<FindMyAidMapViewModel>
    {

        TextView TitleTextView, TextTextView, TextViewDate;
        Button GetDirectionButton;

        protected override int LayoutResource => Resource.Layout.fragment_find_my_aid_map;

        MySupportMapFragment _MapFragment;

        GoogleMap _Map;

        public static FindMyAidMapFragment NewInstance() => new FindMyAidMapFragment { Arguments = new Bundle() };

        /// <summary>
        /// Looked up once in the child fragment manager and then cached. A null result is not kept,
        /// so a later access tries the lookup again.
        /// </summary>
        MySupportMapFragment MapFragment
        {
            get
            {
                if (_MapFragment == null)
                {
                    _MapFragment = (MySupportMapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.mapView);
                }
                return _MapFragment;
            }
        }

        async Task<GoogleMap> GetMap()
        {
            // The map is awaited only once; later calls return the cached instance.
            if (_Map == null)
                _Map = await MapFragment?.GetMapAsyncAwaitable();
            return _Map;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TitleTextView = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_map_Title_TextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_map_text_TextView);
            GetDirectionButton = view.FindViewById<Button>(Resource.Id.fragment_find_my_aid_map_GetDirection_Button);

            TextViewDate = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_map_TextViewDate);

            GetDirectionButton.Click += GoToMap;

            // Each view model string passes through HtmlToTextConverter before it becomes the
            // view's formatted text. OneWay means changes flow only from the view model to the
            // view.
            this.AddBinding(() => Vm.LastTimeSaveCoordinate, () => TextViewDate.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.ButtonTextString, () => GetDirectionButton.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));

            // InitMap is async void and is not awaited, so OnViewCreated returns before the marker
            // and camera are set.
            InitMap();
        }

        private void GoToMap(object sender, EventArgs e)
        {
            // Invariant culture keeps a dot as the decimal separator. Under a culture such as
            // German, 47.5 would otherwise become "47,5", and that comma would mix with the comma
            // separating latitude from longitude in the query.
            string lat = Vm.telririaCoordinate.Latitude.ToString(CultureInfo.InvariantCulture);
            string lng = Vm.telririaCoordinate.Longitude.ToString(CultureInfo.InvariantCulture);

            // Called before the intent is started, so it runs even when opening the maps app
            // fails.
            Vm.GotoMapTrack();

            try
            {
                var geoUri = Android.Net.Uri.Parse("http://maps.google.com/maps?q=loc:" + lat + "," + lng);
                var mapIntent = new Intent(Intent.ActionView);
                mapIntent.SetData(geoUri);
                Activity.StartActivity(mapIntent);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return;
            }
        }
        

        private void Map_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            // nothing
        }

        async void InitMap()
        {
            var map = await GetMap();
            _Map = map;

            _Map.MapClick += Map_MapClick;

            // The map only marks the spot; with gestures off, the user cannot pan or zoom away
            // from it.
            map.UiSettings.SetAllGesturesEnabled(false);

            var LatLngBuilder = new LatLngBounds.Builder();

            var marker = new MarkerOptions();
            LatLng pos = new LatLng(Vm.telririaCoordinate.Latitude, Vm.telririaCoordinate.Longitude);
            marker.SetPosition(pos);
            marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.ic_map_pin));
            map.AddMarker(marker);

            // The bounds hold a single point, so fitting the camera to them would zoom in as far
            // as the map allows. Setting this cap before MoveCamera limits the zoom to 14.
            map.SetMaxZoomPreference(14);

            LatLngBuilder.Include(pos);

            // Padding in pixels kept between the bounds and the edges of the map view.
            int padding = 150;

            CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngBounds(LatLngBuilder.Build(), padding);
            map.MoveCamera(cameraUpdate);

        }

        bool IsGpsEnabled() => LocationManager.TelririaLocationManager.Instance.LocationEnabled;

        public override bool OnBackPressed()
        {
            // Tags are fragment class names. The connection-issue fragment is checked first, so
            // when both fragments are present, only that one is popped on this press.
            string TAG = typeof(PairingFragmentConnectionIssue).Name;
            if (FragmentManager.FindFragmentByTag(TAG) != null)
            {
                Pop(typeof(PairingFragmentConnectionIssue).Name, 0, true);
                return true;
            }

            TAG = typeof(StaticNavigationBottomGridFragment).Name;
            if (FragmentManager.FindFragmentByTag(TAG) != null)
            {
                Pop(typeof(StaticNavigationBottomGridFragment).Name, 0, true);
                return true;
            }

            return base.OnBackPressed();
        }


    }
}

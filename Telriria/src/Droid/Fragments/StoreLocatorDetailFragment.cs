/*
 * Shows one store's details: address, phone, distance, opening times, description and website,
 * plus a small map with the store and the user's chosen location. NewInstance packs the store and
 * location into the fragment arguments. OnViewCreated then finds the views, binds them one-way or
 * one-time to the view model and wires the buttons. It reads the store back, hands it to Vm.Init
 * and starts the map set-up, which runs asynchronously. Button handlers record a tracking action
 * on the view model, then launch a dialer, mail, maps or browser intent, or navigate back.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Calligraphy;
using Telriria.Droid.Helpers;
using LocationManager;
using Telriria.Models;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Color = Android.Graphics.Color;
using Dialog = Android.App.Dialog;

namespace Telriria.Droid.Fragments
{
    /// <summary>
    /// Store Locator Detail Fragment
    /// </summary>
    public class StoreLocatorDetailFragment : BaseFragment<StoreLocatorDetailViewModel>
    {
        #region Private variables

        // View refererences
        TextView StoreAddressText;
        /// <summary>
        /// The view fields stay null until OnViewCreated assigns them, so no handler or binding may
        /// touch them before that runs.
        /// </summary>
        TextView StoreName;
        TextView StoreTelephoneText;
        TextView DistanceTitleText;
        TextView SuccessfullyAdded;
        TextView DistanceText;
        TextView OpeningTimesTitleText;
        TextView OpeningTimesText;
        TextView DescriptionTitleText;
        TextView DescriptionText;        
        TextView GoToWebsiteText;
        View OpeningTimesLine;
        Button ChangeStoreBtn;
        Button MakeAppointmentBtn;
        ImageButton CallBtn;
        ImageButton BookAppointmentBtn;
        ImageButton EmailBtn;
        ImageButton DirectionsBtn;
        ViewGroup GoToWebsiteBtn;

        // Map related
        MySupportMapFragment _MapFragment;
        GoogleMap _Map;
        /// <summary>
        /// Backing field for OnLineBookingStatus. It is written only by the one-way binding from
        /// Vm.Store.OnLineBookingStatus and is not read anywhere in this class.
        /// </summary>
        bool _OnLineBookingStatus;

        /// <summary>
        /// Holds the most recently shown network-error dialog, so the negative button's handler can
        /// dismiss it. A later alert replaces this reference.
        /// </summary>
        AlertDialog alert;

        /// <summary>
        /// The store read from the fragment arguments in OnViewCreated, then passed to Vm.Init and
        /// InitMap.
        /// </summary>
        Store currentStore;

        #endregion

        #region Initialisation

        /// <summary>
        /// Gets the layout resource.
        /// </summary>
        /// <value>The layout resource.</value>
        protected override int LayoutResource
        {
            get { return Resource.Layout.store_locator_detail_page; }
        }

        /// <summary>
        /// New instance of StoreLocatorDetailFragment
        /// </summary>
        /// <returns>The Inst.</returns>
        /// <param name="currentStore">Current store.</param>
        public static global::Android.Support.V4.App.Fragment NewInstance(Store currentStore, TelririaCoordinate selectedLocation)
        {
            // Arguments must be a new Bundle before PutObject is called on it, which the object
            // initializer guarantees.
            var fragment = new StoreLocatorDetailFragment
            {
                Arguments = new Bundle()
            };

            // The key "currentStore" must match the one OnViewCreated reads back. The location is
            // stored under nameof(selectedLocation), which is the key "selectedLocation".
            fragment.Arguments.PutObject("currentStore", currentStore);
            fragment.Arguments.PutObject(nameof(selectedLocation), selectedLocation);

            return fragment;
        }

        /// <summary>
        /// Selected location
        /// </summary>
        public TelririaCoordinate SelectedLocation => Vm.SelectedLocation;

        #endregion

        // MapFragment helpers
        MySupportMapFragment MapFragment => _MapFragment ??
            (_MapFragment = (MySupportMapFragment)ChildFragmentManager.FindFragmentById(Resource.Id.StoreLocatorMapFragment));

        /// <summary>
        /// Returns the cached map after the first successful await. Otherwise it finds the child
        /// map fragment and awaits its map once.
        /// </summary>
        async Task<GoogleMap> GetMap() => _Map ?? (_Map = await MapFragment?.GetMapAsyncAwaitable());

        /// <summary>
        /// Plain property that exists so the binding at the end of OnViewCreated has a target. The
        /// setter only stores the value and causes no UI change.
        /// </summary>
        public bool OnLineBookingStatus
        {
            get { return _OnLineBookingStatus; }
            set { _OnLineBookingStatus = value; }
        }

        #region ViewController Life Cycle

        /// <summary>
        /// Called when View Is created
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Every lookup below needs the inflated view, so they all run after the base call.
            base.OnViewCreated(view, savedInstanceState);

            StoreAddressText = view.FindViewById<TextView>(Resource.Id.StoreLocatorStoreAddress);
            StoreName = view.FindViewById<TextView>(Resource.Id.StoreLocatorStoreName); 
            StoreTelephoneText = view.FindViewById<TextView>(Resource.Id.StoreLocatorStoreTelephone);
            DistanceTitleText = view.FindViewById<TextView>(Resource.Id.storeLocatorDetailDistanceTitle);
            DistanceText = view.FindViewById<TextView>(Resource.Id.StoreLocatorDistance);
            SuccessfullyAdded = view.FindViewById<TextView>(Resource.Id.successfullyAdded);
            OpeningTimesTitleText = view.FindViewById<TextView>(Resource.Id.storeLocatorDetailInfoWithTitle1Title);
            OpeningTimesText = view.FindViewById<TextView>(Resource.Id.storeLocatorDetailInfoWithTitle1Text);
            DescriptionTitleText = view.FindViewById<TextView>(Resource.Id.storeLocatorDetailInfoWithTitle2Title);
            DescriptionText = view.FindViewById<TextView>(Resource.Id.storeLocatorDetailInfoWithTitle2Text);
            GoToWebsiteText = view.FindViewById<TextView>(Resource.Id.storeLocatorDetailGoToWebsite);
            ChangeStoreBtn = view.FindViewById<Button>(Resource.Id.buttonChangeStore);
            MakeAppointmentBtn = view.FindViewById<Button>(Resource.Id.buttonMakeAnAppointment);
            // The layout's generic ids button1 to button4 map, in order, to call, book
            // appointment, email and directions.
            CallBtn = view.FindViewById<ImageButton>(Resource.Id.button1);
            BookAppointmentBtn = view.FindViewById<ImageButton>(Resource.Id.button2);
            EmailBtn = view.FindViewById<ImageButton>(Resource.Id.button3);
            DirectionsBtn = view.FindViewById<ImageButton>(Resource.Id.button4);
            GoToWebsiteBtn = view.FindViewById<ViewGroup>(Resource.Id.StoreLocatorDetailGoToWebsite);
            OpeningTimesLine = view.FindViewById<View>(Resource.Id.storeLocatorDetailInfoWithTitle1Line);

            // Adds underline to the existing paint flags with a bitwise OR, so flags already set
            // are kept. Both underlined texts are clickable.
            StoreTelephoneText.PaintFlags = StoreTelephoneText.PaintFlags | PaintFlags.UnderlineText; 
            GoToWebsiteText.PaintFlags = GoToWebsiteText.PaintFlags | PaintFlags.UnderlineText;

            // Each text binding passes the view model's string through HtmlToTextConverter and
            // assigns the result to TextFormatted, not to Text.
            this.AddBinding(() => Vm.StoreAddress,
                            () => StoreAddressText.TextFormatted,
                            BindingMode.OneWay).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.Store.DisplayStoreName,
                            ()=> StoreName.Text,
                            BindingMode.OneWay);

            this.AddBinding(() => Vm.StoreTelephone,
                            () => StoreTelephoneText.TextFormatted,
                            BindingMode.OneWay).
                            ConvertSourceToTarget(HtmlToTextConverter);

            // The title and label bindings use OneTime, so their text is set once. Later changes
            // to those view model properties are not shown.
            this.AddBinding(() => Vm.DistanceTitle,
                            () => DistanceTitleText.TextFormatted,
                            mode: BindingMode.OneTime).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.DistanceFromHere,
                            () => DistanceText.TextFormatted,
                            BindingMode.OneWay).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.OpeningTimesTitle,
                            () => OpeningTimesTitleText.TextFormatted,
                            mode: BindingMode.OneTime).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.OpeningTimes,
                            () => OpeningTimesText.TextFormatted,
                            BindingMode.OneWay).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.DescriptionTitle,
                            () => DescriptionTitleText.TextFormatted,
                            mode: BindingMode.OneTime).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.Description,
                            () => DescriptionText.TextFormatted,
                            BindingMode.OneWay).
                            ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.GoToWebsite,
                            () => GoToWebsiteText.TextFormatted,
                            mode: BindingMode.OneTime)
                            .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ChangeButtonTitle,
                            () => ChangeStoreBtn.TextFormatted,
                            mode: BindingMode.OneTime)
                            .ConvertSourceToTarget(HtmlToTextConverter);

            // Shows or hides the call button through BoolToVisibilityConverter and follows later
            // changes to HasTelephone.
            this.AddBinding(() => Vm.HasTelephone,
                            ()=> CallBtn.Visibility,
                            BindingMode.OneWay,
                            false, false).
                            ConvertSourceToTarget(BoolToVisibilityConverter);

            this.AddBinding(() => Vm.HasEmail,
                ()=> EmailBtn.Visibility,
                BindingMode.OneWay,
                false).ConvertSourceToTarget(BoolToVisibilityConverter);

            // Copies the store's online-booking flag into this fragment's OnLineBookingStatus
            // property.
            this.AddBinding(() => Vm.Store.OnLineBookingStatus,
                            () => OnLineBookingStatus,
                            BindingMode.OneWay,
                            false, false);

            this.AddBinding(() => Vm.MakeAppointmentTitle,
                            () => MakeAppointmentBtn.TextFormatted,
                            BindingMode.OneWay).
                            ConvertSourceToTarget(HtmlToTextConverter);

            CallBtn.Click += CallBtn_Click; 
            EmailBtn.Click += EmailBtn_Click;
            DirectionsBtn.Click += DirectionsBtn_Click;
            ChangeStoreBtn.Click += ChangeStoreBtn_Click;
            GoToWebsiteBtn.Click += GoToWebsiteBtn_Click;

            // These subscriptions come before Vm.Init. Any InfoOpeningAvailable or
            // InfoDescriptionAvailable event raised during Init therefore already reaches the
            // handlers.
            Vm.InfoOpeningAvailable += Vm_InfoOpeningAvailable;
            Vm.InfoDescriptionAvailable += Vm_InfoDescriptionAvailable;
            // Tapping the underlined phone number does the same as the call button.
            StoreTelephoneText.Click += CallBtn_Click;

            // Get store from arguments
            currentStore = Arguments.GetObject<Store>("currentStore");

            // Vm.Init receives the store before InitMap. SelectedLocation reads from the view
            // model, not from the arguments bundle.
            Vm.Init(currentStore);

            // Init map
            InitMap(currentStore, SelectedLocation);

            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;
            // The toolbar book button and the make-appointment button both run the same
            // Vm.BookCommand on click.
            BookAppointmentBtn.SetCommand("Click", Vm.BookCommand);
            MakeAppointmentBtn.SetCommand("Click", Vm.BookCommand);
        }

        /// <summary>
        /// Saves the store as favourite through the view model, then applies the same UI changes as
        /// CheckFavourite.
        /// </summary>
        private void SavePreferred(object sender, EventArgs e)
        {
            Vm.SaveFavouriteStore();
            CheckFavourite();
        }

        /// <summary>
        /// On resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // On each resume, a store that is already the favourite has its toolbar button and
            // confirmation text hidden again.
            if (Vm.IsFavouriteStore)
            {
                CheckFavourite();
            }
        }

        /// <summary>
        /// Hides the parent fragment's toolbar image button and collapses the success label.
        /// Invisible keeps the button's space in the layout, while Gone removes the label's space.
        /// </summary>
        private void CheckFavourite()
        {
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Invisible;
            SuccessfullyAdded.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// On pause.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// A true value collapses the opening-times title and text. The separator line is set
        /// visible in both branches.
        /// </summary>
        void Vm_InfoOpeningAvailable(bool obj)
        {
            if (obj)
            {
                OpeningTimesTitleText.Visibility = ViewStates.Gone;
                OpeningTimesText.Visibility = ViewStates.Gone;
                OpeningTimesLine.Visibility = ViewStates.Visible;
            }
            else
            {
                OpeningTimesTitleText.Visibility = ViewStates.Visible;
                OpeningTimesText.Visibility = ViewStates.Visible;
                OpeningTimesLine.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// A true value collapses only the description text. The title and the website button are
        /// set visible in both branches.
        /// </summary>
        void Vm_InfoDescriptionAvailable(bool obj)
        {
            if (obj)
            {
                DescriptionText.Visibility = ViewStates.Gone;
                DescriptionTitleText.Visibility = ViewStates.Visible;
                GoToWebsiteBtn.Visibility = ViewStates.Visible;
            }
            else
            {
                DescriptionText.Visibility = ViewStates.Visible;
                DescriptionTitleText.Visibility = ViewStates.Visible;
                GoToWebsiteBtn.Visibility = ViewStates.Visible;
            }
        }


        /// <summary>
        /// Raised by the view model with a title and message. The positive button asks the view
        /// model to reload the store details, and the negative button dismisses the dialog through
        /// the stored reference.
        /// </summary>
        void PresentNetworkAlert(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) =>
            {
                Vm.UpdateStoreDetails();
            });
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
                dismissAlert();
            });

            alert = builder.Show();
        }

        void dismissAlert()
        {
            alert.Dismiss();
        }

        /// <summary>
        /// Runs as async void, so an exception inside it is not returned to OnViewCreated. After
        /// the await the fragment may already be detached, so it returns early unless IsAdded is
        /// true.
        /// </summary>
        async void InitMap(Store currentStore, TelririaCoordinate selectedLocation)
        {
            var map = await GetMap();
            if (!IsAdded) return;
            // Turns off all gestures, so the map is fixed to the view framed below.
            map.UiSettings.SetAllGesturesEnabled(false);

            // The bounds builder collects both marker positions so that one camera update frames
            // them together.
            var builder = new LatLngBounds.Builder();

            var currentOptions = new MarkerOptions();
            var currentCoord = new LatLng(currentStore.Latitude, currentStore.Longitude);
            currentOptions.SetPosition(currentCoord);
            // SetMarkerIcon is given the whole store to choose its icon. The selected location
            // always gets the home drawable.
            currentOptions.SetMarkerIcon(currentStore);
            map.AddMarker(currentOptions);
            builder.Include(currentCoord);

            var selectedOptions = new MarkerOptions();
            var selectedCoord = new LatLng(selectedLocation.Latitude, selectedLocation.Longitude);
            selectedOptions.SetPosition(selectedCoord);
            // The blue my-location layer is on only if location services are on and permission is
            // held. Its built-in centre-on-me button is always turned off.
            if (IsGpsEnabled())
            {
                map.MyLocationEnabled = TelririaLocationManager.Instance.HasLocationPermissions;
                map.UiSettings.MyLocationButtonEnabled = false;
            }
            selectedOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.icon_map_home));
            map.AddMarker(selectedOptions);
            builder.Include(selectedCoord);

            // A bounds padding of 0 makes the camera fit both points edge to edge inside whatever
            // map padding is set next.
            CameraUpdate cu = CameraUpdateFactory.NewLatLngBounds(builder.Build(), 0);

            // This is needed to have the green marker in the middle of the visible map 
            var dimensions = BitmapFactory.DecodeResource(Resources, Resource.Drawable.icon_position);
            // Padding is taken from the icon_position bitmap. For a 40×60 icon it is 20 left, 60
            // top, 20 right and 0 bottom, which leaves room for the marker graphic above each
            // point.
            map.SetPadding(dimensions.Width / 2, dimensions.Height, dimensions.Width / 2, 0);

            // The camera move is posted to the UI thread. If the fragment has no Activity by then,
            // the move is skipped.
            Activity?.RunOnUiThread(() =>
            {
                map.MoveCamera(cu);
            });
        }

        #endregion

        bool IsGpsEnabled()
        {
            return TelririaLocationManager.Instance.LocationEnabled;
        }

        #region Event handlers

        /// <summary>
        /// ActionDial opens the dialer with the number filled in and does not place the call. The
        /// raw StoreTelephone string is appended after "tel:".
        /// </summary>
        private void CallBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackTelephoneButtonAction();
            var intent = new Intent(Intent.ActionDial);
            intent.SetData(global::Android.Net.Uri.Parse("tel:" + Vm.StoreTelephone));
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// ActionSendto with a mailto URI opens an email app addressed to the store.
        /// </summary>
        private void EmailBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackMailButtonAction();
            var intent = new Intent(Intent.ActionSendto);
            intent.SetData(global::Android.Net.Uri.Parse("mailto:" + Vm.Email));
            Activity.StartActivity(intent);
        }
              
        /// <summary>
        /// Starts a maps route from the selected location to the store.
        /// </summary>
        private void DirectionsBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackDirectionButtonAction();
            // Invariant culture keeps '.' as the decimal mark. For example, 51.5 is written as
            // "51.5", not "51,5", which would break the comma-separated latitude,longitude pairs
            // in the query string.
            string Longitude = Vm.Store.Longitude.ToString(CultureInfo.InvariantCulture);
            string Latitude = Vm.Store.Latitude.ToString(CultureInfo.InvariantCulture);
            string currentLongitude = SelectedLocation.Longitude.ToString(CultureInfo.InvariantCulture);
            string currentLatitude = SelectedLocation.Latitude.ToString(CultureInfo.InvariantCulture);
            var storeName = Vm.Store.DisplayStoreName;
            try
            {
                var intent = new Intent(Intent.ActionView);
                // Builds saddr from the selected location and daddr from the store, each as
                // latitude then longitude, e.g. saddr=51.5,-0.12&daddr=51.52,-0.1.
                intent.SetData(global::Android.Net.Uri.Parse("http://maps.google.com/maps?saddr=" + currentLatitude + "," + currentLongitude + "&daddr=" + Latitude + "," + Longitude));
                Activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                // A failure to start the activity is written to the console, and the screen stays
                // as it is.
                Console.WriteLine(ex);
            }
        }

        private void ChangeStoreBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackChangeStoreAction();
            // Passes the entry name "StoreLocatorStoreDetails" to the base navigation helper.
            OnBackPressedWithEntryPage("StoreLocatorStoreDetails");
        }

        private void GoToWebsiteBtn_Click(object sender, EventArgs e)
        {
            // Any exception from parsing the URL or starting the browser is caught and ignored, so
            // nothing visible happens on failure.
            try
            {
                var url = Vm.URLWebSite;
                var intent = new Intent(Intent.ActionView);
                intent.SetData(global::Android.Net.Uri.Parse(url));
                Activity.StartActivity(intent);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}

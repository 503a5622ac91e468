/*
 * Shows the details of a booked, past or summary appointment: store, date, audiologist, the
 * customer's own data, a small map, and an optional comments box. Everything is bound to a
 * MyAppointmentConfirmationViewModel. OnViewCreated reads the mode flags from Arguments, binds the
 * view model and wires handlers, then draws the map. Calendar work keeps the new event id in
 * AppointmentFlow.Instance.CalendarId between AddToCalendar, OnActivityResult and
 * DeleteCalendarEntry. Runtime-permission answers come back through OnRequestPermissionsResult,
 * which calls the add or delete step again. The view model's cancel and delete events decide where
 * the fragment back stack is popped to.
 */
namespace Telriria.Droid.Fragments
{
    using System;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Telriria.Droid.Base;
    using Telriria.Droid.Helpers;
    using Telriria.Models;
    using Telriria.ViewModels;
    using Android;
    using Android.App;
    using Android.Content;
    using Android.Gms.Maps;
    using Android.Gms.Maps.Model;
    using Android.Graphics;
    using Android.Net;
    using Android.OS;
    using Android.Provider;
    using Android.Runtime;
    using Android.Support.V4.App;
    using Android.Support.V4.Content;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Helpers;
    using Java.Lang;
    using Java.Util;
    using LocationManager;

    using static Android.Gms.Maps.Model.BitmapDescriptorFactory;

    using R = Telriria.Droid.Resource;

    /// <summary>
    /// Owns no appointment state of its own; data is read from the bound view model (Vm) and the
    /// AppointmentFlow.Instance singleton.
    /// </summary>
    public class BookAppointmentConfirmationDetailFragment : BaseFragment<MyAppointmentConfirmationViewModel>
    {

        /// <summary>
        /// The three request codes must stay distinct, because OnRequestPermissionsResult and
        /// OnActivityResult tell operations apart only by them.
        /// </summary>
        private const int CALENDAR_INTENT = 333;
        private const int REQUEST_CALENDAR_PERMISSION_ID_ADD_EVENT = 222;
        private const int REQUEST_CALENDAR_PERMISSION_ID_DELETE_EVENT = 111;

        private ViewGroup SnackBarAppointment;
        private TextView SnackBarTextView;
        private TextView SnackBartTextView_success;
        private TextView StoreName;
        private TextView StoreAddress;
        private TextView StoreNumber;
        private TextView AppointmentDate;
        private TextView AudiologistName;
        private TextView CustomerName;
        private TextView CustomerEmail;
        private TextView CustomerNumber;
        private ImageButton CallStore;
        private ImageButton EmailStore;
        private ImageButton PositionStore;
        private TextView AddoToCalendarTextView;
        private Button CancelOrDelete;

        private LinearLayout confirmation_linearlayout_audiologist;
        private LinearLayout confirmation_linearlayout_date;
        private TextView confirmationTitle;
        private TextView confirmationDateTime;
        private TextView confirmationAudiologist;
        private TextView confirmationYourDetails;
        private EditText etConfirmationComments;
        private Button btnSendComments;
        private LinearLayout llComments;
        private TextView titleComments;

        /// <summary>
        /// Both permissions are requested together, but only WriteCalendar is checked before
        /// asking, and only the first grant result (WriteCalendar) is read afterwards.
        /// </summary>
        private readonly string[] CalendarPermissions =
        {
            Manifest.Permission.WriteCalendar,
            Manifest.Permission.ReadCalendar
        };

        /// <summary>
        /// Mode flags are filled from Arguments in OnViewCreated; Bundle.GetBoolean yields false
        /// for a missing key, so an absent key means that mode is off.
        /// </summary>
        public bool IsFromSummary;
        public bool IsNewAppointment;
        public bool IsPastAppointment;
        public bool OnlineBookingStatus;

        protected override int LayoutResource => R.Layout.fragment_book_appointment_confirmation_detail;

        /// <summary>
        /// An empty Bundle is attached so that Arguments is never null in OnViewCreated; callers
        /// add the flag keys to it.
        /// </summary>
        public static Android.Support.V4.App.Fragment NewInstance() =>
            new BookAppointmentConfirmationDetailFragment { Arguments = new Bundle() };

        MySupportMapFragment _MapFragment;
        GoogleMap _Map;
        AlertDialog alert;
        AlertDialog GoBack;
        AlertDialog alertDialog;

        /// <summary>
        /// Looks up the map child fragment by id on first use and caches it, so later calls skip
        /// the FragmentManager search.
        /// </summary>
        private MySupportMapFragment MapFragment => _MapFragment ??
                              (_MapFragment = (MySupportMapFragment)ChildFragmentManager.FindFragmentById(R.Id._map));

        /// <summary>
        /// Caches the GoogleMap after the first asynchronous fetch, so repeated calls do not wait
        /// on the map callback again.
        /// </summary>
        async Task<GoogleMap> GetMap() => _Map ??
            (_Map = await MapFragment?.GetMapAsyncAwaitable());

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Must run before Vm.Init and before the mode branches below, since both depend on
            // these values.
            IsFromSummary = Arguments.GetBoolean("IsFromSummary");
            IsNewAppointment = Arguments.GetBoolean("IsNewAppointment");
            IsPastAppointment = Arguments.GetBoolean("IsPastAppointment");
            OnlineBookingStatus = Arguments.GetBoolean("OnlineBookingStatus");
            // The view model is told whether the screen came from somewhere other than the
            // summary; bindings are added after this so they read initialised values.
            Vm.Init(!IsFromSummary);

            SnackBarAppointment = view.FindViewById<ViewGroup>(R.Id.SnackBarAppointment);
            SnackBarTextView = view.FindViewById<TextView>(R.Id.SnackBarTextView);
            StoreName = view.FindViewById<TextView>(R.Id.StoreName);
            StoreAddress = view.FindViewById<TextView>(R.Id.StoreAddress);
            StoreNumber = view.FindViewById<TextView>(R.Id.StoreNumber);
            AppointmentDate = view.FindViewById<TextView>(R.Id.AppointmentDate);
            AudiologistName = view.FindViewById<TextView>(R.Id.AudiologistName);
            CustomerName = view.FindViewById<TextView>(R.Id.CustomerName);
            CustomerEmail = view.FindViewById<TextView>(R.Id.CustomerEmail);
            CustomerNumber = view.FindViewById<TextView>(R.Id.CustomerNumber);
            CallStore = view.FindViewById<ImageButton>(R.Id.call_store);
            EmailStore = view.FindViewById<ImageButton>(R.Id.email_store);
            PositionStore = view.FindViewById<ImageButton>(R.Id.position_store);
            CancelOrDelete = view.FindViewById<Button>(R.Id.CancelOrDelete);
            AddoToCalendarTextView = view.FindViewById<TextView>(R.Id.AddToCalendar);

            confirmation_linearlayout_audiologist = view.FindViewById<LinearLayout>(R.Id.confirmation_linearlayout_audiologist);
            confirmation_linearlayout_date = view.FindViewById<LinearLayout>(R.Id.confirmation_linearlayout_date);
            confirmationTitle = view.FindViewById<TextView>(R.Id.confirmation_title_textview);
            SnackBartTextView_success = view.FindViewById<TextView>(R.Id.SnackBartTextView_success);
            confirmationDateTime = view.FindViewById<TextView>(R.Id.confirmation_datetitle_textview);
            confirmationAudiologist = view.FindViewById<TextView>(R.Id.confirmation_audiotitle_textview);
            confirmationYourDetails = view.FindViewById<TextView>(R.Id.confirmation_detailstitle_textview);
            etConfirmationComments = view.FindViewById<EditText>(R.Id.etConfirmationComments);
            btnSendComments = view.FindViewById<Button>(R.Id.btnSendComments);
            llComments = view.FindViewById<LinearLayout>(R.Id.llConfirmationComments);
            titleComments = view.FindViewById<TextView>(R.Id.title_comments);


            // Each text binding passes the view-model string through HtmlToTextConverter and
            // assigns the result to TextFormatted rather than Text.
            AddBinding(() => Vm.StoreName, () => StoreName.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.StoreAdress, () => StoreAddress.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.StorePhoneNumber, () => StoreNumber.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.DateText, () => AppointmentDate.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.EmployeeName, () => AudiologistName.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.AccountName, () => CustomerName.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.AccountMail, () => CustomerEmail.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.AccountPhone, () => CustomerNumber.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.BookingLabelText, () => SnackBarTextView.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.SectionTitle, () => confirmationTitle.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.BookTitle, () => SnackBartTextView_success.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.AddCalendarButtonTitle, () => AddoToCalendarTextView.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TitleDateText, () => confirmationDateTime.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TitleAudioText, () => confirmationAudiologist.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TitleDetailText, () => confirmationYourDetails.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // Visibility bindings turn bools into ViewStates via BoolToVisibilityConverter;
            // enabled flags are bound one way without conversion.
            AddBinding(() => Vm.CommentsSectionVisility, () => llComments.Visibility).ConvertSourceToTarget(BoolToVisibilityConverter);
            AddBinding(() => Vm.CommentsSendButtonVisible, () => btnSendComments.Visibility, BindingMode.OneWay).ConvertSourceToTarget(BoolToVisibilityConverter);
            AddBinding(() => Vm.CommentsSendButtonEnabled, () => btnSendComments.Enabled, BindingMode.OneWay);
            // Two-way binding: passing the EditText as the source element lets typed text flow
            // back into Vm.CommentsText.
            AddBinding(() => Vm.CommentsText, etConfirmationComments, () => etConfirmationComments.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.CommentsEditEnabled, () => etConfirmationComments.Enabled, BindingMode.OneWay);

            AddBinding(() => Vm.SendCommentsTexviewTitle, () => titleComments.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.SendCommentsTexviewPlaceHolder, () => etConfirmationComments.HintFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.SendCommentsButtonText, () => btnSendComments.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);


            // OR-ing keeps the flags the view already has and adds underlining.
            AddoToCalendarTextView.PaintFlags = AddoToCalendarTextView.PaintFlags  | Android.Graphics.PaintFlags.UnderlineText;

            CallStore.Click += CallBtn_Click;
            EmailStore.Click += EmailBtn_Click;
            PositionStore.Click += DirectionsBtn_Click;
            btnSendComments.Click += BtnSendComments_Click;
            // Subscriptions here and below run on every view creation.
            Vm.MessageHandler += PresentAlert;
            

            // Any of the three modes shows the calendar link and the cancel/delete button;
            // otherwise the screen is either left as inflated (online booking on) or stripped down
            // (online booking off).
            if (IsFromSummary || IsNewAppointment || IsPastAppointment)
            {
                AddoToCalendarTextView.Click += BtnAddoToCalendar_Click;
                SnackBarAppointment.Visibility = ViewStates.Gone;
                CancelOrDelete.Text = Vm.CancelButtonText;

                // Summary mode re-shows the banner hidden just above; button visibility is read
                // once from CanCancelAppointment here and is not bound, so later changes do not
                // update it.
                if (IsFromSummary)
                {
                    SnackBarAppointment.Visibility = ViewStates.Visible;
                    CancelOrDelete.Visibility = BoolToVisibilityConverter(Vm.CanCancelAppointment);
                    CancelOrDelete.Click += Cancel_Click;
                }

                // New appointments get the cancel flow; IsPastAppointment is only checked when
                // this flag is false, so a new appointment never gets the delete command.
                if (IsNewAppointment)
                {
                    CancelOrDelete.Visibility = BoolToVisibilityConverter(Vm.CanCancelAppointment);
                    CancelOrDelete.Click += Cancel_Click;
                }
                else if (IsPastAppointment)
                {
                    // Past appointments reuse the same button for deletion, with new text and the
                    // view model's command bound to Click instead of Cancel_Click.
                    CancelOrDelete.Text= Vm.DeleteButtonText;
                    CancelOrDelete.SetCommand("Click", Vm.DeleteButtonCommand);
                }
            }
            else if (!OnlineBookingStatus)
            {
                // Without online booking only the store and customer parts stay; the label text is
                // set directly, and the date, audiologist, calendar link and cancel button are
                // hidden.
                SnackBarTextView.Text = Vm.BookingLabelText;
                AddoToCalendarTextView.Visibility = ViewStates.Gone;
                confirmation_linearlayout_audiologist.Visibility = ViewStates.Gone;
                confirmation_linearlayout_date.Visibility = ViewStates.Gone;
                CancelOrDelete.Visibility = ViewStates.Gone;
            }
            

            // The touch listener is attached only if the comments section is visible at this
            // moment; a later change of the flag does not add it.
            if(Vm.CommentsSectionVisility)
            {
                etConfirmationComments.SetOnTouchListener(new MyTouchListener());
            }

            // These events drive navigation after a server-side cancel or delete and the retry
            // dialog for network errors.
            Vm.AppointmentCanceledSuccessful += Vm_AppointmentCanceledSuccessful;
            Vm.AppointmentDeletedSuccessful += Vm_AppointmentDeletedSuccessful;
            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;

            // Store and user coordinates come from the shared AppointmentFlow, not the view model.
            InitMap(AppointmentFlow.Instance.Store, AppointmentFlow.Instance.SelectedLocation);
        }

        /// <summary>
        /// async void: runs without being awaited from OnViewCreated and draws two markers, the
        /// store and the user's chosen location, then fits the camera to both.
        /// </summary>
        async void InitMap(Store currentStore, TelririaCoordinate selectedLocation)
        {
            var map = await GetMap();
            // The fragment may have been detached while waiting for the map; stop then, because
            // Resources and Activity are needed below.
            if (!IsAdded) return;
            // The map is a static preview; all gestures are off.
            map.UiSettings.SetAllGesturesEnabled(false);

            var builder = new LatLngBounds.Builder();

            // Add a marker for store position
            var markerOptionsStore = new MarkerOptions();
            // The bounds builder collects both positions so the camera update can cover them.
            var storePosition = new LatLng(currentStore.Latitude, currentStore.Longitude);
            markerOptionsStore.SetPosition(storePosition);
            markerOptionsStore.SetMarkerIcon(currentStore);
            map.AddMarker(markerOptionsStore);
            builder.Include(storePosition);

            // Add a marker for user position
            var markerOptionsUser = new MarkerOptions();
            var userPosition = new LatLng(selectedLocation.Latitude, selectedLocation.Longitude);
            markerOptionsUser.SetPosition(userPosition);

            // The blue my-location dot is shown only when location services are on and permission
            // is held; its recenter button stays hidden.
            if (IsGpsEnabled())
            {
                map.MyLocationEnabled = TelririaLocationManager.Instance.HasLocationPermissions;
                map.UiSettings.MyLocationButtonEnabled = false;
            }

            markerOptionsUser.SetIcon(FromResource(Telriria.Droid.Resource.Drawable.ic_pin_position));
            markerOptionsUser.SetPosition(userPosition);
            map.AddMarker(markerOptionsUser);
            builder.Include(userPosition);

            // Zero padding here; the margin comes from map.SetPadding below, which NewLatLngBounds
            // respects.
            var cu = CameraUpdateFactory.NewLatLngBounds(builder.Build(), 0);

            var pinBitmap = BitmapFactory.DecodeResource(Resources, Telriria.Droid.Resource.Drawable.ic_pin_position);

            // Markers are anchored at their bottom centre, so top padding of one full pin height
            // and side padding of half a width keep icons at the bounds' edges visible. Example: a
            // 48×64 pin gives padding 24, 64, 24, 0.
            map.SetPadding(pinBitmap.Width / 2, pinBitmap.Height, pinBitmap.Width / 2, 0);

            // The camera is moved on the UI thread; Activity may already be null, and then nothing
            // happens.
            Activity?.RunOnUiThread(() =>
            {
                map.MoveCamera(cu);
            });
        }

        private bool IsGpsEnabled()
        {
            return TelririaLocationManager.Instance.LocationEnabled;
        }

        /// <summary>
        /// Shown when the view model reports a network error during cancellation; the positive
        /// button retries CancelButtonPressed with the same choice.
        /// </summary>
        private void PresentNetworkAlert(string title, string message, CancelConfirmationChoice choice)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(Context);

            alert.SetTitle(title);
            alert.SetMessage(message);

            alert.SetPositiveButton(Vm.PositiveButtonText, (sender, e) =>
            {
                Vm.CancelButtonPressed(choice);
            });


            // dismissAlert closes whatever dialog was last stored in the alert field, which the
            // permission rationale dialog also writes.
            alert.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
                dismissAlert();
            });

            this.alert = alert.Show();
        }

        private void dismissAlert()
        {
            alert.Dismiss();
        }
        private void BtnAddoToCalendar_Click(object sender, EventArgs e)
        {
            AddToCalendar();
        }

        /// <summary>
        /// Returns true when a permission request has been started, or is about to be after a
        /// rationale dialog; callers then stop and wait for OnRequestPermissionsResult to call them
        /// again. Returns false when WriteCalendar is already granted.
        /// </summary>
        bool AskCalendarPermissionsIfNeeded(int requestId)
        {
            if (Activity.CheckSelfPermission(Manifest.Permission.WriteCalendar)
                != Android.Content.PM.Permission.Granted)
            {
                // After an earlier denial, Android asks apps to explain first; the request starts
                // only when the user taps OK.
                if (ShouldShowRequestPermissionRationale(Manifest.Permission.WriteCalendar))
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(Context);

                    alert.SetMessage("Calendar permissions are required to perform this action");
                    alert.SetPositiveButton(Vm.OkButtonText, (s, ea) =>
                    {
                        RequestPermissions(CalendarPermissions, requestId);
                    });

                    this.alert = alert.Show();
                    return true;
                }

                // First request, or the user chose not to be asked again; in the latter case the
                // system answers with a denial and no dialog.
                RequestPermissions(CalendarPermissions, requestId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Continues the add or delete operation that asked for permission, identified by
        /// requestCode.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Results are 0 for PERMISSION_GRANTED, or -1 for PERMISSION_DENIED, 
            // or an Android.Content.PM.Permission
            if (grantResults == null || grantResults.Length == 0)
                return;

            // Any denial, or a cancelled request with empty results, ends the flow silently.
            if (grantResults[0] != Android.Content.PM.Permission.Granted)
                return;

            if (requestCode == REQUEST_CALENDAR_PERMISSION_ID_ADD_EVENT)
            {
                AddToCalendar();
            }
            else if (requestCode == REQUEST_CALENDAR_PERMISSION_ID_DELETE_EVENT)
            {
                DeleteCalendarEntry();
            }
        }

        /// <summary>
        /// Opens the system calendar's insert screen prefilled with a one-hour event at the
        /// appointment time, after storing a pre-generated event id so OnActivityResult can check
        /// the event was really saved.
        /// </summary>
        void AddToCalendar()
        {
            // Returns here when permission is missing; OnRequestPermissionsResult calls this
            // method again after a grant.
            if (AskCalendarPermissionsIfNeeded(REQUEST_CALENDAR_PERMISSION_ID_ADD_EVENT)) return;

            var d = AppointmentFlow.Instance.Datetime;
            // .NET ToLocalTime treats Unspecified as UTC. Example: 10:00 UTC on a UTC+2 device
            // becomes 12:00, matching the device time zone used for the Java Calendar below.
            if (d.Kind != DateTimeKind.Local)
            {
                d = d.ToLocalTime();
            }

            var tz = Java.Util.TimeZone.Default;

            long calStart = 0;
            long calEnd = 0;

            int day = d.Day;
            // java.util.Calendar months are zero-based, so March (3) becomes 2.
            int month = d.Month - 1;
            int year = d.Year;
            int hour = d.Hour;
            int min = d.Minute;

            // Calendar.Instance uses the default time zone and locale; setting tz again makes the
            // zone explicit.
            Calendar calStartCalendarAPI14 = Calendar.Instance;
            calStartCalendarAPI14.TimeZone = tz;
            calStartCalendarAPI14.Set(year, month, day, hour, min);
            calStart = calStartCalendarAPI14.TimeInMillis;


            Calendar calEndCalendarAPI14 = Calendar.Instance;
            calEndCalendarAPI14.TimeZone = tz;
            // java.util.Calendar is lenient by default, so hour + 1 = 24 rolls over to 00:00 the
            // next day rather than failing.
            calEndCalendarAPI14.Set(year, month, day, hour + 1, min);
            calEnd = calEndCalendarAPI14.TimeInMillis;

            // The id is fixed before the insert screen opens so the same value can be looked up
            // once the user returns.
            long eventId = CalendarUtils.GetNewEventId(Activity);

            Models.AppointmentFlow.Instance.CalendarId = eventId.ToString();

            Intent intent = new Intent(Intent.ActionInsert);
            intent.SetType("vnd.android.cursor.item/event");
            // Dtstart/Dtend and the ExtraEventBeginTime/EndTime values below carry the same
            // instants, so the prefilled event is consistent with either set of extras.
            intent.PutExtra(CalendarContract.Events.InterfaceConsts.Id, eventId);
            intent.PutExtra(CalendarContract.Events.InterfaceConsts.Title, AppointmentFlow.Instance.Store.DisplayStoreName);
            intent.PutExtra(CalendarContract.Events.InterfaceConsts.Dtstart, calStart);
            intent.PutExtra(CalendarContract.Events.InterfaceConsts.Dtend, calEnd);
            intent.PutExtra(CalendarContract.Events.InterfaceConsts.AllDay, false);
            intent.PutExtra(CalendarContract.Events.InterfaceConsts.Description, AppointmentFlow.Instance.NotesForCalendar());


            // Built field by field from a fresh instance in the default time zone; it yields the
            // same millisecond values as calStart and calEnd above.
            Calendar beginTime = Calendar.Instance;

            beginTime.Set(CalendarField.DayOfMonth, day);
            beginTime.Set(CalendarField.Month, month);
            beginTime.Set(CalendarField.Year, year);
            beginTime.Set(CalendarField.HourOfDay, hour);
            beginTime.Set(CalendarField.Minute, min);
            intent.PutExtra(CalendarContract.ExtraEventBeginTime, beginTime.Time.Time);


            // Reuses the same Calendar for the end time by moving the hour forward one, with the
            // same lenient rollover at midnight.
            beginTime.Set(CalendarField.HourOfDay, hour + 1);
            beginTime.Set(CalendarField.Minute, min);
            intent.PutExtra(CalendarContract.ExtraEventEndTime, beginTime.Time.Time);

            // The result comes back in OnActivityResult under CALENDAR_INTENT.
            StartActivityForResult(intent, CALENDAR_INTENT);
        }

        /// <summary>
        /// resultCode is not read; whether the event exists in the calendar provider is what
        /// decides if the appointment is saved with its calendar id.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CALENDAR_INTENT)
            {
                // A missing or non-numeric id ends here with a log line.
                if (!long.TryParse(Models.AppointmentFlow.Instance.CalendarId, out long result))
                {
                    System.Console.WriteLine("Cannot parse eventId. CalendarId incorrect format: " + Models.AppointmentFlow.Instance.CalendarId);
                    return;
                }

                // Only a saved event triggers persistence; if the user backed out, the stored
                // appointment is not updated.
                if (CalendarUtils.EventExists(Activity, result))
                {
                    System.Console.WriteLine($"User has created the event {result}. I can save it.");
                    MyStorageManager.UpdateSavedAppointment(Telriria.Models.AppointmentFlow.Instance);
                }
            }
        }

        /// <summary>
        /// Three-choice dialog: cancel, cancel and book another, or go back; the dialog is kept in
        /// GoBack so the neutral button can close it.
        /// </summary>
        void Cancel_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
            string message = Vm.AlertCancelText;
            alert.SetTitle(Vm.AlertCancelTitleText);
            alert.SetMessage(message);

            alert.SetPositiveButton(Vm.AlertCancelYesButtonText, Cancel_Action);
            alert.SetNegativeButton(Vm.AlertCancelCancelButtonText, CancelAndChooseAnother_Action);
            alert.SetNeutralButton(Vm.AlertCancelGoBackButtonText, (obj, a) => { GoBack.Dismiss(); });

            GoBack = alert.Create();
            GoBack.Show();
        }

        /// <summary>
        /// Removes the calendar event whose id was stored by AddToCalendar.
        /// </summary>
        private void DeleteCalendarEntry()
        {
            long eventId = -1;
            // The id is checked before any permission prompt, so an appointment never added to the
            // calendar ends here without asking for calendar access.
            if (!Int64.TryParse(AppointmentFlow.Instance.CalendarId, out eventId))
            {
                System.Console.WriteLine($"Cannot delete event. CalendarId incorrect format: {AppointmentFlow.Instance.CalendarId}");
                return;
            }

            // When a request starts, this method runs again from OnRequestPermissionsResult after
            // a grant.
            if (AskCalendarPermissionsIfNeeded(REQUEST_CALENDAR_PERMISSION_ID_DELETE_EVENT)) return;

            var deletedRows = CalendarUtils.DeleteEvent(Activity, eventId);

            System.Console.WriteLine($"Deleted events: {deletedRows > 0}");
        }

        /// <summary>
        /// The calendar entry is removed right after the choice is handed to the view model, not
        /// from AppointmentCanceledSuccessful.
        /// </summary>
        void Cancel_Action(object sender, DialogClickEventArgs e)
        {
            Vm.CancelButtonPressed(CancelConfirmationChoice.Cancel);
            DeleteCalendarEntry();
        }

        void CancelAndChooseAnother_Action(object sender, DialogClickEventArgs e)
        {
            Vm.CancelButtonPressed(CancelConfirmationChoice.CancelBookAnother);
            DeleteCalendarEntry();
        }

        void Vm_AppointmentDeletedSuccessful()
        {
            Pop(typeof(MyAppointmentFragment).Name);
        }

        /// <summary>
        /// Navigation after cancellation depends on where the screen was opened from and on the
        /// chosen option; every branch pops first and then asks the parent, if it implements
        /// IToastHandlerHolder, to show Vm.CancelMessage.
        /// </summary>
        void Vm_AppointmentCanceledSuccessful(CancelConfirmationChoice obj)
        {


            // From the summary, the stack is popped to the bottom-navigation grid for a plain
            // cancel, or to the store locator to book another.
            if (IsFromSummary)
            {
                if (obj == CancelConfirmationChoice.Cancel)
                {
                    Pop(typeof(StaticNavigationBottomGridFragment).Name);

                    if (ParentFragment is IToastHandlerHolder holder)
                        holder.ShowToast(Vm.CancelMessage);

                }
                else if (obj == CancelConfirmationChoice.CancelBookAnother)
                {
                    string fragmentName = typeof(StoreLocatorFragment).Name;
                    Pop(fragmentName);


                    if (ParentFragment is IToastHandlerHolder holder)
                        holder.ShowToast(Vm.CancelMessage);

                }
            }
            else
            {
                // Otherwise a single pop is done; for book another a new StoreLocatorFragment is
                // then pushed through ParentMainFragment.GoTo.
                if (obj == CancelConfirmationChoice.Cancel)
                {
                    Pop();



                    if (ParentFragment is IToastHandlerHolder holder)
                        holder.ShowToast(Vm.CancelMessage);

                }
                else if (obj == CancelConfirmationChoice.CancelBookAnother)
                {
                    Pop();//first pop
                    Android.Support.V4.App.Fragment backFragment = StoreLocatorFragment.NewInstance();
                    this.ParentMainFragment.GoTo(backFragment, true, true);



                    if (ParentFragment is IToastHandlerHolder holder)
                        holder.ShowToast(Vm.CancelMessage);
                }
            }

        }

        /// <summary>
        /// Back goes to the appointment list for new or past appointments when that fragment is on
        /// the stack, else to the bottom-navigation grid, else to default handling; returning true
        /// marks the press as consumed.
        /// </summary>
        public override bool OnBackPressed()
        {
            string name;
            if (IsNewAppointment == true || IsPastAppointment== true)
            {
                name = typeof(MyAppointmentFragment).Name;
                if (FragmentManager.FindFragmentByTag(name) != null)
                {
                    Pop(name);
                    return true;
                }
            }

            // Reached from summary mode, or when the appointment list is not found by tag.
            name = typeof(StaticNavigationBottomGridFragment).Name;
            if (FragmentManager.FindFragmentByTag(name) != null)
            {
                Pop(name);
                return true;
            }


            return base.OnBackPressed();
        }

        private void CallBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackTelephoneButtonAction();
            // ActionDial opens the dialer with the number filled in and does not place the call,
            // so no call permission is needed.
            Intent intent = new Intent(Intent.ActionDial);
            intent.SetData(Android.Net.Uri.Parse($"tel:{Vm.StorePhoneNumber}"));
            Activity.StartActivity(intent);
        }
        
        /// <summary>
        /// ActionSendto with a mailto URI lists only apps that handle email.
        /// </summary>
        private void EmailBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackMailButtonAction();
            Intent intent = new Intent(Intent.ActionSendto);
            intent.SetData(Android.Net.Uri.Parse($"mailto:{Vm.StoreMail}"));
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// Opens a maps app at the store's coordinates with its name as the pin label.
        /// </summary>
        private void DirectionsBtn_Click(object sender, EventArgs e)
        {
            Vm.TrackDirectionButtonAction();
            var lat = Vm.StoreLatitude;
            var lon = Vm.StoreLongitude;
            var newLocation = Vm.StoreName;

            Intent intent = new Intent(Intent.ActionView);
            // With a 0,0 centre, the q parameter sets the pin. Example: latitude 45.1, longitude
            // 7.6 and name Shop give geo:0,0?q=45.1,7.6(Shop).
            intent.SetData(Android.Net.Uri.Parse("geo:0,0?q=" + lat + "," + lon + "(" + newLocation + ")"));
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// Sends the text currently in the field, which two-way binding also mirrors into
        /// Vm.CommentsText.
        /// </summary>
        private void BtnSendComments_Click(object sender, EventArgs e)
        {
            Vm.SendCommentClick(etConfirmationComments.Text);
        }


        /// <summary>
        /// Handler for Vm.MessageHandler; the dialog is kept in alertDialog so its only button can
        /// close it.
        /// </summary>
        private void PresentAlert(string title, string message)
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(Context);

            alert.SetTitle(title);
            alert.SetMessage(message);

            alert.SetNegativeButton(Vm.OkButtonText, (sender, e) =>
            {
                alertDialog.Dismiss();
            });


            alertDialog = alert.Show();
        }
    }
}

/*
 * Backs the summary screen shown before a booking is confirmed, reading all details from the
 * shared AppointmentFlow.Instance. Confirming sends the booking. A non-null id is logged to two
 * trackers, may trigger a callback request, is stored as ConfirmationHash, and the appointment is
 * saved locally before the thank-you page is pushed. A thrown request or a null id shows a network
 * error alert and raises EnableConfirmButton. HandleApplyArguments fills the analytics context
 * with step, time, account and specialist data and with the flow found in the navigation stack.
 */
using System;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using GalaSoft.MvvmLight.Command;
using Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class MyAppointmentSummaryViewModel : MyBaseViewModel
    {
        public RelayCommand ConfirmButtonCommand { get; set; }

        public event Action<string, string> ShouldPresentNetworkErrorAlert;
        public event System.Action EnableConfirmButton;

        public MyAppointmentSummaryViewModel()
        {
            Title = LabelProvider.Get("BA_45");
            ConfirmButtonCommand = new RelayCommand(ConfirmButtonPressed);
        }

        /// <summary>
        /// Declared async void, so the view cannot await it and learns of failure only through the
        /// events. The tap is tracked before the request, so it is counted even when booking fails.
        /// </summary>
        public async void ConfirmButtonPressed()
        {
            Action.BookAnAppointmentSummaryConfirmAppointment.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());

            try
            {
                var appointmentId = await App.ConnectionHandler.BookAppointment(AppointmentFlow.Instance);
                Console.WriteLine("result " + appointmentId);

                if (appointmentId != null)
                {
                    Telriria.LogTracker.Entities.Dwh.Store.LogBookAppointment(
                       AppointmentFlow.Instance.Datetime,
                       AppointmentFlow.Instance.Store.ShopNumber
                    );

                    Telriria.LogTracker.Entities.Cloud.Store.LogBookAppointment(
                        AppointmentFlow.Instance.Datetime,
                        AppointmentFlow.Instance.Store.ShopNumber,
                        appointmentId
                    );

                    // The callback request runs only when this flag is off, and only after
                    // logging; a failure here is logged and does not stop saving and navigation,
                    // since the booking already exists on the server.
                    if (!ConditionalLogicProvider.Logics.ShouldUseSyleVoAPI)
                    {
                        try
                        {
                            await App.ConnectionHandler.RequestCallback(AppointmentFlow.Instance.Account, AppointmentFlow.Instance.Store, appointmentId);
                        }
                        catch (Exception ex)
                        {
                            this.Log("Network Error: " + ex);
                        }
                    }
                }

                // A null id is thrown so that it takes the same catch path as a failed request:
                // alert, then re-enabled button.
                if(appointmentId == null)
                {
                    throw new ArgumentNullException();
                }

                // The id must be set before saving, because the stored appointment carries it as
                // ConfirmationHash.
                AppointmentFlow.Instance.ConfirmationHash = appointmentId;

                MyStorageManager.SaveAppointment(AppointmentFlow.Instance);

                var arguments = new object[] { true };
                // Pushes the thank-you page with entry "BookAppointmentsSummary" and a single
                // argument of true.
                GoTo("book_appointment_thankyoupage", Telriria.NavigationModel.NavigationType.Push, "BookAppointmentsSummary", arguments);

            }
            catch (Exception e)
            {
                this.Log("Network Error: " + e);
                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"));
                EnableConfirmButton?.Invoke();
            }
        }

        public override void HandleApplyArguments(ContextData ctxData)
        {
            base.HandleApplyArguments(ctxData);

            if (ctxData.Component == null)
            {
                ctxData.Component = Component.Build();
            }

            ctxData.Component.BookAnAppointmentForm = new BookAnAppointment();
            ctxData.Component.BookAnAppointmentOnline = new BookAnAppointment();
            // Online bookings record step "3", the weekday and a 24-hour time such as "14:30".
            // These come from the raw Datetime, without the local-zone conversion that Date
            // applies.
            if (AppointmentFlow.Instance.Store.OnLineBookingStatus)
            {
                ctxData.Component.BookAnAppointmentOnline.Step = "3";
                ctxData.Component.BookAnAppointmentOnline.WeekDay = AppointmentFlow.Instance.Datetime.DayOfWeek.ToString();
                ctxData.Component.BookAnAppointmentOnline.Time = AppointmentFlow.Instance.Datetime.ToString("HH:mm");
                ctxData.Component.BookAnAppointmentOnline.SetAccountdata(AppointmentFlow.Instance.Account);
                ctxData.Component.BookAnAppointmentOnline.SetSpecialist(AppointmentFlow.Instance.Employee.Name);
                ctxData.Page.PageInfo.BookingType = "Online Booking";
            }
            else
            {
                ctxData.Page.PageInfo.BookingType = "Call Me Back";
            }
           
            // The form component gets account data for both booking types.
            ctxData.Component.BookAnAppointmentForm.SetAccountdata(AppointmentFlow.Instance.Account);

            // Same scan as the confirmation screen: the first Calendar or MyAppointment page in
            // enumeration order decides BookingFlow.
            foreach (var stackDescriptor in NavigationViewModel.NavigationStack)
            {
                if (stackDescriptor.PageId == (long)ConditionalLogicInfo.Calendar)
                {
                    ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
                    break;
                }
                else if (stackDescriptor.PageId == (long)ConditionalLogicInfo.MyAppointment)
                {
                    if (stackDescriptor.PageEntry == "MyAppointments")
                    {
                        ctxData.Page.PageInfo.BookingFlow = "My Appointments Flow";
                    }
                    else
                    {
                        ctxData.Page.PageInfo.BookingFlow = "Store Locator Flow";
                    }
                    break;
                }
            }
        }

    

        public string SectionTitle => LabelProvider.Get("BA_29");

        public string TitleLabelText => LabelProvider.Get("BA_30");

        public string TitleDateText => LabelProvider.Get("BA_31");

        public string TitleAudioText => LabelProvider.Get("BA_32");

        public string TitleDetailText => LabelProvider.Get("BA_33");

        public string ConfirmButtonText => LabelProvider.Get("BA_34");

        public string StoreName => AppointmentFlow.Instance.Store.DisplayStoreName;

        public string StoreAdress => AppointmentFlow.Instance.Store.DisplayAddressForStoreDetail;

        public string StorePhoneNumber => AppointmentFlow.Instance.Store.DisplayPhones;

        /// <summary>
        /// Converts to device time and joins the formatted date, the BA_64 label and the lowercased
        /// time, as the confirmation screen does.
        /// </summary>
        public string Date
        {
            get
            {
                var start = TimeZoneInfo.ConvertTime(AppointmentFlow.Instance.Datetime, TimeZoneInfo.Local);

                var convertedDate = start.ToString(ConditionalLogicProvider.Logics.DateFormat, App.LanguageCodeProvider.Formatter);
                var convertedHour = start.ToString(ConditionalLogicProvider.Logics.TimeFormat).ToLower();

                return convertedDate + " " + LabelProvider.Get("BA_64") + " " + convertedHour;
            }
        }

        /// <summary>
        /// Null when no employee is set, where the confirmation screen returns an empty string.
        /// </summary>
        public string EmployeeName => AppointmentFlow.Instance.Employee?.Name;

        public string AccountName => AppointmentFlow.Instance.Account?.FirstName + " " + AppointmentFlow.Instance.Account?.LastName;

        public string AccountMail => AppointmentFlow.Instance.Account?.Email;

        public string AccountPhone => AppointmentFlow.Instance.Account?.PhoneNumber;

        public string PositiveButtonText => LabelProvider.Get("AL_05");

        public string NegativeButtonText => LabelProvider.Get("AL_04");
    }
}

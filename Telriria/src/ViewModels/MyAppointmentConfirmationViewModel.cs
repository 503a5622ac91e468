/*
 * Backs the appointment confirmation screen, reading most displayed values from the shared
 * AppointmentFlow.Instance and its text from LabelProvider. Init chooses between a read-only view
 * that shows a stored comment and an editable one that starts blank, and the comment properties
 * then keep the send button tied to non-blank text. Deleting removes the appointment from local
 * storage only, while cancelling calls the server first and deletes locally only if that call
 * returns. Results reach the view through events rather than return values. HandleApplyArguments
 * fills the analytics context with the booking type and with the flow found in the navigation
 * stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using GalaSoft.MvvmLight.Command;
using Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class MyAppointmentConfirmationViewModel : MyBaseViewModel
    {
        public RelayCommand DeleteButtonCommand { get; set; }
        public RelayCommand CancelButtonCommand { get; set; }

        public event System.Action AppointmentDeletedSuccessful;
        public event Action<bool> AppointmentRefreshSuccess;
        public event Action<CancelConfirmationChoice> AppointmentCanceledSuccessful;
        /// <summary>
        /// Raised by CancelButtonPressed when the cancel request throws, with the AL_15 and AL_16
        /// labels and the caller's choice passed back unchanged.
        /// </summary>
        public event Action<string, string, CancelConfirmationChoice> ShouldPresentNetworkErrorAlert;
        public event Action<string, string> MessageHandler;
        
        public MyAppointmentConfirmationViewModel()
        {                        
            Title = LabelProvider.Get("BA_45");
            // CancelButtonCommand is not assigned in this class; cancelling goes through
            // CancelButtonPressed, which needs a CancelConfirmationChoice argument.
            DeleteButtonCommand = new RelayCommand(DeleteButtonPressed);
        }

        private bool _CommentsSectionVisility;
        private bool _CommentsSendButtonVisible;
        private bool _CommentsSendButtonEnabled;
        private string _CommentsText;
        private bool _CommentsEditEnabled;

        /// <summary>
        /// Call before the view reads the comment properties: true shows an existing comment
        /// locked, false starts a fresh editable comment.
        /// </summary>
        public void Init(bool ReadOnly)
        {
            // The configuration flag sets the starting visibility; the read-only branch below can
            // only turn it off.
            CommentsSectionVisility = ConditionalLogicProvider.Logics.AppointmentHasComment;

            if (ReadOnly)
            {
                var comment = AppointmentFlow.Instance.Comment;
                // Read-only with no stored comment hides the whole section, even when
                // configuration enabled it.
                if (string.IsNullOrEmpty(comment))
                {
                    CommentsSectionVisility = false;
                }
                else
                {
                    CommentsEditEnabled = false;
                    CommentsSendButtonVisible = false;
                    CommentsText = comment;
                }
            }
            else
            {
                // Clears any comment left on the shared instance, so SendCommentClick later writes
                // only what is entered on this screen.
                AppointmentFlow.Instance.Comment = null;
                CommentsEditEnabled = true;
                CommentsSendButtonVisible = true;
                // The setter ANDs this with non-blank CommentsText, so with no text yet it stores
                // false; typing text enables it through the CommentsText setter.
                CommentsSendButtonEnabled = true;
            }
        }

        public override void HandleApplyArguments(ContextData ctxData)
        {
            base.HandleApplyArguments(ctxData);

            // Reuses a component already in the context and builds one only when none exists; the
            // online-booking part is replaced on every call with step "TYP".
            if (ctxData.Component == null)
            {
                ctxData.Component = Component.Build();
            }

            ctxData.Component.BookAnAppointmentOnline = new BookAnAppointment();
            ctxData.Component.BookAnAppointmentOnline.Step = "TYP";

            if (AppointmentFlow.Instance.Store.OnLineBookingStatus)
            {
                ctxData.Page.PageInfo.BookingType = "Online Booking";
            }
            else
            {
                ctxData.Page.PageInfo.BookingType = "Call Me Back";
            }

            // Walks the stack in enumeration order; the first Calendar or MyAppointment page
            // decides BookingFlow, and if neither appears BookingFlow is left as the base call set
            // it.
            foreach (var stackDescriptor in NavigationViewModel.NavigationStack)
            {
                if (stackDescriptor.PageId == (long)ConditionalLogicInfo.Calendar)
                {
                    ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
                    break;
                }
                else if (stackDescriptor.PageId == (long)ConditionalLogicInfo.MyAppointment)
                {
                    // A MyAppointment page entered as "MyAppointments" (the entry
                    // MyAppointmentListViewModel.GoToStoreLocator uses) gives "My Appointments
                    // Flow"; any other entry gives "Store Locator Flow".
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

        /// <summary>
        /// Removes the appointment from local storage only, with no server call, then tracks the
        /// tap and notifies the view.
        /// </summary>
        private void DeleteButtonPressed()
        {
            MyStorageManager.DeleteAppointment(AppointmentFlow.Instance);
            Action.BookAnAppointmentTYPCancelAppointment.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
            AppointmentDeletedSuccessful?.Invoke();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; any exception from the awaited request
        /// or the steps after it ends in the catch below.
        /// </summary>
        public async void CancelButtonPressed(CancelConfirmationChoice choice)
        {
            try
            {
                var result = await App.ConnectionHandler.CancelAppointment(AppointmentFlow.Instance);

                Console.WriteLine("result " + result);

                // The server result is written as ConfirmationHash before the local delete, which
                // receives the same instance.
                AppointmentFlow.Instance.ConfirmationHash = result;
                MyStorageManager.DeleteAppointment(AppointmentFlow.Instance);

                AppointmentCanceledSuccessful?.Invoke(choice);

                Action.BookAnAppointmentTYPCancelAppointment.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
            }
            catch (Exception e)
            {
                this.Log("Network Error: " + e);
                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"), choice);
            }
        }

        /// <summary>
        /// Stores with online booking off get the BA_41 text; all others get BA_36.
        /// </summary>
        public string BookingLabelText
        {
            get
            {
                if(AppointmentFlow.Instance.Store.OnLineBookingStatus == false)
                {
                    return LabelProvider.Get("BA_41");
                }
                return LabelProvider.Get("BA_36");

            }
        }
        public string BookTitle => LabelProvider.Get("BA_50");

        public string AddCalendarButtonTitle => LabelProvider.Get("BA_51");

        public string SectionTitle => LabelProvider.Get("BA_35");

        public string TitleDateText =>  LabelProvider.Get("BA_37");

        public string TitleAudioText => LabelProvider.Get("BA_38");

        public string TitleDetailText => LabelProvider.Get("BA_39");

        public string CancelButtonText => LabelProvider.Get("BA_40");

        public string DeleteButtonText => LabelProvider.Get("BA_49");

        public string CancelMessage => LabelProvider.Get("BA_48");

        public string StoreName => AppointmentFlow.Instance.Store.DisplayStoreName;

        public string StoreAdress => AppointmentFlow.Instance.Store.DisplayAddressForStoreDetail;

        public string StorePhoneNumber => AppointmentFlow.Instance.Store.DisplayPhones;

        /// <summary>
        /// TimeZoneInfo.ConvertTime moves a UTC value to device time and treats an unspecified one
        /// as local. The date uses the configured format and language formatter, and the time is
        /// lowercased, so a time formatted as "3:00 PM" shows as "3:00 pm", joined with the BA_64
        /// label.
        /// </summary>
        public string DateText
        {
            get
            {
                var dateConverted = TimeZoneInfo.ConvertTime(AppointmentFlow.Instance.Datetime, TimeZoneInfo.Local);

                var convertedDate = dateConverted.ToString(ConditionalLogicProvider.Logics.DateFormat, App.LanguageCodeProvider.Formatter);
                var convertedHour = dateConverted.ToString(ConditionalLogicProvider.Logics.TimeFormat).ToLower();

                return convertedDate + " " + LabelProvider.Get("BA_64") + " " + convertedHour;
            }
        }

        /// <summary>
        /// Returns an empty string when no employee is set.
        /// </summary>
        public string EmployeeName => AppointmentFlow.Instance.Employee != null ? AppointmentFlow.Instance.Employee.Name : "";

        /// <summary>
        /// With no account both parts are null and the result is a single space.
        /// </summary>
        public string AccountName => AppointmentFlow.Instance.Account?.FirstName + " " + AppointmentFlow.Instance.Account?.LastName;

        public string AccountMail => AppointmentFlow.Instance.Account?.Email;

        public string AccountPhone => AppointmentFlow.Instance.Account?.PhoneNumber;

        public string StoreMail => AppointmentFlow.Instance.Store.DisplayEmail;

        public string StoreLatitude => AppointmentFlow.Instance.Store.Latitude.ToString();

        public string StoreLongitude => AppointmentFlow.Instance.Store.Longitude.ToString();

        public bool isBookNotAvaible => AppointmentFlow.Instance.BookNotAvailable;

        public string PositiveButtonText => LabelProvider.Get("AL_05");

        public string NegativeButtonText => LabelProvider.Get("AL_04");
        public string OkButtonText => LabelProvider.Get("AL_11");
        public string AlertCancelTitleText => LabelProvider.Get("BA_58");
        public string AlertCancelText => LabelProvider.Get("BA_59");
        public string AlertCancelYesButtonText => LabelProvider.Get("BA_60");
        public string AlertCancelCancelButtonText => LabelProvider.Get("BA_61");
        public string AlertCancelGoBackButtonText => LabelProvider.Get("BA_62");

        public bool CanCancelAppointment => ConditionalLogicProvider.Logics.CanCancelAppointment;

        /// <summary>
        /// This setter assigns the field directly without Set, so unlike the other comment
        /// properties it raises no change notification; Init sets it before the view reads it.
        /// </summary>
        public bool CommentsSectionVisility
        {
            get { return _CommentsSectionVisility; }
            set { _CommentsSectionVisility = value; }
        }

        public bool CommentsSendButtonVisible
        {
            get { return _CommentsSendButtonVisible; }
            set { Set(() => CommentsSendButtonVisible, ref _CommentsSendButtonVisible, value); }
        }

        public bool CommentsSendButtonEnabled
        {
            get { return _CommentsSendButtonEnabled; }
            // Requested true is stored as false while the text is blank; for example, text "  "
            // keeps the button disabled.
            set { Set(() => CommentsSendButtonEnabled, ref _CommentsSendButtonEnabled, value && !string.IsNullOrWhiteSpace(CommentsText)); }
        }

        public string CommentsText
        {
            get { return _CommentsText; }
            set
            {
                Set(() => CommentsText, ref _CommentsText, value);
                // Every text change recomputes enabled from blankness alone, replacing whatever
                // was assigned before.
                Set(() => CommentsSendButtonEnabled, ref _CommentsSendButtonEnabled, !string.IsNullOrWhiteSpace(CommentsText));
            }
        }

        public bool CommentsEditEnabled
        {
            get { return _CommentsEditEnabled; }
            set { Set(() => CommentsEditEnabled, ref _CommentsEditEnabled, value); }
        }

        public string SendCommentsButtonText => LabelProvider.Get("BA_66");

        public string SendCommentsTexviewTitle => LabelProvider.Get("BA_67");

        public string SendCommentsTexviewPlaceHolder => LabelProvider.Get("BA_68");

        /// <summary>
        /// A null argument falls back to the typed text. Both controls are disabled while the
        /// request runs. Success hides the send button and saves the appointment, and failure
        /// enables them again (send still only with non-blank text) and shows the error through
        /// MessageHandler.
        /// </summary>
        public async void SendCommentClick(string comment = null)
        {
            if (comment == null)
            {
                comment = CommentsText;
            }

            CommentsSendButtonEnabled = false;
            CommentsEditEnabled = false;

            var success = await SendCommentToServer(comment);
            if (success)
            {
                MessageHandler?.Invoke(SuccessTitle, ThankYouMessage);
                CommentsSendButtonVisible = false;
                // Saves the instance that SendCommentToServer has already updated with the
                // comment.
                MyStorageManager.UpdateSavedAppointment(AppointmentFlow.Instance);
            }
            else
            {
                CommentsSendButtonEnabled = true;
                CommentsEditEnabled = true;
                MessageHandler?.Invoke(ErrorTitle, NetworkErrorMessage);
            }
        }

        private async Task<bool> SendCommentToServer(string comment)
        {
            // The comment stays on the shared instance even when the request below fails.
            AppointmentFlow.Instance.Comment = comment;
            var response = AppointmentFlow.Instance;

            try
            {
                var confirmResponse = await App.ConnectionHandler.UpdateAppointmentDetails(response);

                // Any non-null response counts as success; a thrown exception is turned into false
                // rather than passed to the caller.
                if (confirmResponse != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"SendCommentToServer error: {e}");
                return false;
            }
        }

        private string ThankYouMessage => LabelProvider.Get("BA_69");

        private string SuccessTitle => LabelProvider.Get("BA_50");

        private string NetworkErrorMessage => LabelProvider.Get("AL_15");

        private string ErrorTitle => LabelProvider.Get("AL_20");

        /// <summary>
        /// The three tracking methods differ only in the tag sent: "call", "email" or "directions".
        /// </summary>
        public void TrackTelephoneButtonAction()
        {
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(), null, "call");
        }

        public void TrackMailButtonAction()
        {
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(), null, "email");
        }

        public void TrackDirectionButtonAction()
        {
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(), null, "directions");
        }
    }
}

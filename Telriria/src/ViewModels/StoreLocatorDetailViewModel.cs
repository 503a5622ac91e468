/*
 * View model for a store detail screen. Init takes an optional coordinate from the top navigation
 * entry, records it in AppointmentFlow, sets Store, loads the saved account, then starts
 * UpdateStoreDetails to fetch fresher store data. Every Store assignment fans out into the display
 * properties, and the opening-times and description setters raise availability events for the
 * view. The booking command and HandleApplyArguments read Store directly, so Init must have set it
 * before either runs.
 */
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Telriria.Models;
using UsageStatistics;
using Action = Telriria.AdobeAnalytics.Action;
using Telriria.Providers;
using Telriria.NavigationModel;
using Telriria.Helpers;
using Telriria.AdobeAnalytics;
using LocationManager;

namespace Telriria.ViewModels
{
    public class StoreLocatorDetailViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Falls back to the device's current coordinate when no coordinate arrived through
        /// navigation, so callers always get a value rather than the nullable field.
        /// </summary>
        public TelririaCoordinate SelectedLocation
        {
            get
            {
                if (_SelectedLocation == null)
                    return TelririaLocationManager.Instance.CurrentLocation.Coordinate;
                return _SelectedLocation.Value;
            }

            private set
            {
                _SelectedLocation = value;
            }
        }

        /// <summary>
        /// Stays null unless Init finds a coordinate in the navigation parameters.
        /// </summary>
        TelririaCoordinate? _SelectedLocation;
        /// <summary>
        /// Loaded in Init and written by SaveFavouriteStore, so Init has to run before any save.
        /// </summary>
        Account account;

        public void Init(Store store)
        {
            Title = LabelProvider.Get("SL_00");

            // Takes the second parameter of the last navigation entry. A missing stack, entry,
            // parameter list or index yields null, which leaves the current-location fallback in
            // place.
            var selectedLocation = NavigationViewModel.NavigationStack?.LastOrDefault()?.Parameters?.ElementAtOrDefault(1);

            // A parameter of any other type is ignored in the same way.
            if (selectedLocation is TelririaCoordinate position)
            {
                SelectedLocation = position;
            }


            BookCommand = new RelayCommand(UserWantsToBook);
            // Must come before the Store assignment below, because the Store setter measures
            // distance from AppointmentFlow.Instance.SelectedLocation.
            AppointmentFlow.Instance.SelectedLocation = SelectedLocation;
            Store = store;

            // With no stored account a new empty Account is used, so SaveFavouriteStore always has
            // an object to write into.
            if (MyStorageManager.RetrieveAccount() != null)
            {
                account = MyStorageManager.RetrieveAccount();
            }
            else
            {
                account = new Account();
            }

            // async void and not awaited: Init returns before the fetch finishes, and Store may be
            // replaced afterwards.
            UpdateStoreDetails();
        }

        /// <summary>
        /// Adds store details and the booking flow name to the analytics context for this page.
        /// </summary>
        public override void HandleApplyArguments(Telriria.AdobeAnalytics.ContextData ctxData)
        {
            base.HandleApplyArguments(ctxData);

            // An existing Component is kept, but its StoreLocator is always replaced with a fresh
            // one.
            if (ctxData.Component == null)
                ctxData.Component = Component.Build();
            ctxData.Component.StoreLocator = new AdobeAnalytics.StoreLocator();
            ctxData.Component.StoreLocator.Name = Store.DisplayStoreName;
            // Joined as latitude, comma, longitude, for example 52.1 and 4.3 give "52.1,4.3".
            ctxData.Component.StoreLocator.Geo = $"{Store.Latitude},{Store.Longitude}";
            ctxData.Component.StoreLocator.Email = Store.DisplayEmail;
            ctxData.Component.StoreLocator.Address = Store.Address;
            ctxData.Component.StoreLocator.OpeningHours = StripHTML(Store.OpeningTimeDisplayText);

            // The first stack entry that matches decides the flow and ends the method. A Calendar
            // entry means the booking flow. A MyAppointment entry, or page id 35, means the My
            // Appointments flow when its PageEntry is "MyAppointments", otherwise the store
            // locator flow. With no match BookingFlow is left as it was.
            foreach (var navItem in NavigationViewModel.NavigationStack)
            {
                if (navItem.PageId == (long)ConditionalLogicInfo.Calendar)
                {
                    ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
                    return;
                }
                if (navItem.PageId == (long)ConditionalLogicInfo.MyAppointment ||
                    navItem.PageId == 35)
                {
                    if (navItem.PageEntry == "MyAppointments")
                    {
                        ctxData.Page.PageInfo.BookingFlow = "My Appointments Flow";
                        return;
                    }
                    ctxData.Page.PageInfo.BookingFlow = "Store Locator Flow";
                    return;
                }
            }
        }

        /// <summary>
        /// Removes each tag with a lazy match up to the nearest '&gt;', so "Mon&lt;br/&gt;9-5"
        /// becomes "Mon9-5". Entities are not decoded, and because '.' does not match a newline, a
        /// tag that spans lines stays. Null input returns null.
        /// </summary>
        public static string StripHTML(string input)
        {
            string strippedOfTags = null;
            if (input != null)
                strippedOfTags = Regex.Replace(input, "<.*?>", string.Empty);
            return strippedOfTags;
        }

        /// <summary>
        /// Raised with the old store, then the fetched store, before Store is replaced.
        /// </summary>
        public event Action<Store, Store> HasUpdatedStore;
        /// <summary>
        /// Carries a title label and a message label for the alert.
        /// </summary>
        public event Action<string, string> ShouldPresentNetworkErrorAlert;
        /// <summary>
        /// The argument is true when the opening times are null or blank.
        /// </summary>
        public event Action<bool> InfoOpeningAvailable;
        /// <summary>
        /// The argument is true when the description is null or blank.
        /// </summary>
        public event Action<bool> InfoDescriptionAvailable;


        public RelayCommand BookCommand { get; set; }

        /// <summary>
        /// Tracks the tap first. BookNotAvailable is set to the inverse of the online booking flag,
        /// then the datetime page is pushed when online booking is on and the details page
        /// otherwise.
        /// </summary>
        void UserWantsToBook()
        {
            TrackBookAppointmentAction();


            AppointmentFlow.Instance.BookNotAvailable = !Store.OnLineBookingStatus;

            if (Store.OnLineBookingStatus == true)
            {
                GoTo("book_appointment_datetime", NavigationType.Push, "");
            }
            else
            {
                GoTo("book_appointment_details", NavigationType.Push, "");
            }
        }


        public async void UpdateStoreDetails()
        {
            if (Store == null)
                return;

            // Type and shop number are read before the await and identify the store to fetch.
            var shopNumber = Store.ShopNumber;
            var type = Store.Type;


            try
            {
                var updatedStore = await App.ConnectionHandler.GetStoreDetails(type, shopNumber);
                // A null result keeps the current Store and raises no event.
                if (updatedStore == null)
                    return;
                HasUpdatedStore?.Invoke(Store, updatedStore);
                Store = updatedStore;

            }
            catch (Exception ex)
            {
                this.Log($"Network Error: {ex.ToString()}");
                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"));
            }

        }


        Store _Store;

        public Store Store
        {
            get
            {
                return _Store;
            }
            set
            {
                // Set raises the change notification before the derived properties are filled. A
                // null store leaves those properties holding the previous store's values.
                Set(() => Store, ref _Store, value);

                if (value == null)
                    return;

                StoreAddress = value.DisplayAddressForStoreDetail;
                StoreTelephone = value.DisplayPhones;

                var storeCoordinate = new TelririaCoordinate(value.Latitude, value.Longitude);
                // The third argument comes from the UseMiles configuration key and is passed to
                // Distance without any other handling here.
                var mildDistance = TelririaLocationManager.Instance.Distance(AppointmentFlow.Instance.SelectedLocation,
                                                                                storeCoordinate,
                                                                                AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.UseMiles));

                // Scales by 1000 and drops any sign; for example 2345 becomes 2.345.
                mildDistance = Math.Abs(mildDistance / 1000);

                // Rounded to two decimals and followed by the unit, so 2.345 gives "2.35" plus a
                // space and the BA_70 label.
                DistanceFromHere = String.Format("{0:0.00}", mildDistance) + DistanceMeasureUnit;

                Email = value.DisplayEmail;

                HasTelephone = !string.IsNullOrWhiteSpace(value.DisplayPhones);

                // Drives the booking button; UserWantsToBook branches on the same flag.
                CanBookAppointment = value.OnLineBookingStatus;

                HasEmail = !string.IsNullOrWhiteSpace(value.DisplayEmail);

                OpeningTimes = value.OpeningTimeDisplayText;

                Description = value.DisplayDescription;

            }

        }

        string _StoreAddress;
        public string StoreAddress
        {
            get
            {
                return _StoreAddress;
            }

            private set
            {
                Set(() => StoreAddress, ref _StoreAddress, value);
            }
        }


        /// <summary>
        /// Read from configuration on every access, not from the store.
        /// </summary>
        public string URLWebSite
        {
            get
            {
                return AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.PortalURL);
            }
        }

        string _StoreTelephone;
        public string StoreTelephone
        {
            get
            {
                return _StoreTelephone;
            }

            private set
            {
                Set(() => StoreTelephone, ref _StoreTelephone, value);
            }
        }

        public string DistanceTitle
        {
            get
            {
                return LabelProvider.Get("SL_06");
            }
        }
        public string SuccesfullyAdded
        {
            get
            {

                 return LabelProvider.Get("SL_14");
            }
        }

        public string MakeAppointmentTitle
        {
            get
            {
                return LabelProvider.Get("SL_12");
            }
        }

        string _DistanceFromHere;

        public string DistanceFromHere
        {
            get
            {
                return _DistanceFromHere;
            }

            private set
            {
                Set(() => DistanceFromHere, ref _DistanceFromHere, value);
            }
        }

        public string DistanceMeasureUnit
        {
            get
            {
                // The leading space separates the unit from the number in DistanceFromHere.
                return " " + LabelProvider.Get("BA_70");
            }
        }

        bool _HasTelephone;

        public bool HasTelephone
        {
            get
            {
                return _HasTelephone;
            }

            private set
            {
                Set(() => HasTelephone, ref _HasTelephone, value);
            }
        }

        bool _CanBookAppointment;

        public bool CanBookAppointment
        {
            get
            {
                return _CanBookAppointment;
            }

            private set
            {
                Set(() => CanBookAppointment, ref _CanBookAppointment, value);
            }
        }

        bool _HasEmail;

        public bool HasEmail
        {
            get
            {
                return _HasEmail;
            }

            private set
            {
                Set(() => HasEmail, ref _HasEmail, value);
            }
        }

        public string OpeningTimesTitle
        {
            get
            {
                return LabelProvider.Get("SL_07");
            }
        }

        string _OpeningTimes;
        public string OpeningTimes
        {
            get
            {
                return _OpeningTimes;
            }

            private set
            {
                Set(() => OpeningTimes, ref _OpeningTimes, value);
                // Runs after every assignment, even when Set found the value unchanged, so the
                // view is told about availability each time Store is set.
                AreOpeningTimesAvailable();
            }
        }

        public string DescriptionTitle
        {
            get
            {
                return LabelProvider.Get("SL_08");
            }
        }

        string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }

            private set
            {
                Set(() => Description, ref _Description, value);
                // Same pattern as OpeningTimes, using the description event.
                IsDescriptionAvailable();
            }
        }

        string _Email;
        public string Email
        {
            get
            {
                return _Email;
            }

            private set
            {
                Set(() => Email, ref _Email, value);
            }
        }
        public string GoToWebsite
        {
            get
            {
                return LabelProvider.Get("SL_09");
            }
        }


        public string ChangeButtonTitle
        {
            get
            {
                return LabelProvider.Get("SL_10");
            }
        }

        /// <summary>
        /// Invokes the event with true for null or whitespace text and false otherwise; without
        /// subscribers nothing happens.
        /// </summary>
        public void AreOpeningTimesAvailable()
        {
            if (string.IsNullOrWhiteSpace(OpeningTimes))
            {
                InfoOpeningAvailable?.Invoke(true);
            }
            else
            {
                InfoOpeningAvailable?.Invoke(false);
            }

        }

        public void IsDescriptionAvailable()
        {
            if (string.IsNullOrWhiteSpace(Description))
            {
                InfoDescriptionAvailable?.Invoke(true);
            }
            else
            {
                InfoDescriptionAvailable?.Invoke(false);
            }

        }


        public string PositiveButtonText
        {
            get
            {
                return LabelProvider.Get("AL_05");
            }
        }

        public string NegativeButtonText
        {
            get
            {
                return LabelProvider.Get("AL_04");
            }
        }




        /// <summary>
        /// Fixed at false; no stored state is consulted.
        /// </summary>
        public bool IsFavouriteStore
        {
            get
            {
                return false;
            }
        }

        

        /// <summary>
        /// Stores the current Store as the favourite and persists the whole account object.
        /// </summary>
        public void SaveFavouriteStore()
        {
            account.FavouriteStore = Store;

            MyStorageManager.SaveAccount(account);
        }

        /// <summary>
        /// Tracked against the top navigation entry, or null when the stack is empty.
        /// </summary>
        public void TrackChangeStoreAction()
        {
            Action.StoreLocatorDetailsChangeStore.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
        }

        public void TrackBookAppointmentAction()
        {
            // The parameter string tells the analytics which button was used; the telephone, mail
            // and direction methods below differ only in that string.
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(),
                parameters: "Calendar");
        }

        public void TrackTelephoneButtonAction()
        {
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(), parameters: "Phone");
        }

        public void TrackMailButtonAction()
        {
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(), parameters: "email");
        }

        public void TrackDirectionButtonAction()
        {
            Action.BookAnAppointmentDetailButtons.Track(NavigationViewModel.NavigationStack.LastOrDefault(), parameters: "Directions");
        }
    }
}

/*
 * Backs an address search screen. Typing into SearchTerm starts an online autocomplete lookup and
 * toggles which of two buttons is hidden. The current-location button fills the term from the
 * device's location instead, after checking location permission. Results land in an observable
 * collection that Initialize must create before the term is first set. For analytics, the view
 * model also labels the booking flow from the pages already on the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using GalaSoft.MvvmLight.Command;
using LocationManager;
using Xamarin.Essentials;

namespace Telriria.ViewModels
{
    public class AutoCompleteViewModel : MyBaseViewModel
    {
        public System.Collections.ObjectModel.ObservableCollection<AutoCompleteResultModel> SearchResults { get; private set; }

        public AutoCompleteViewModel() : base()
        {
            GeocodeCommand = new RelayCommand(Geocode);
            Title = LabelProvider.Get("SER_21");
            isHiddenBtnGeocode = false;

            isHiddenBtnClearSearch = true;

        }
        /// <summary>
        /// Must run before SearchTerm is assigned, because the setter and the lookup both use
        /// SearchResults directly. Calling it again swaps in a new collection holding the same
        /// items.
        /// </summary>
        public void Initialize()
        {
            if (SearchResults != null)
            {
                List<AutoCompleteResultModel> results = SearchResults.ToList();
                this.SearchResults = new System.Collections.ObjectModel.ObservableCollection<AutoCompleteResultModel>(results);
            }
            else
            {
                this.SearchResults = new System.Collections.ObjectModel.ObservableCollection<AutoCompleteResultModel>();
            }
        }

        public string AutocompleteHint { get { return LabelProvider.Get("SL_01"); }}
        public event System.Action MustPresentSettingsAlert;
        public event Action<string,string> ShouldPresentNetworkErrorAlert;

        private string _SearchTerm;
        public string SearchTerm
        {
            get
            {
                return this._SearchTerm;
            }
            // The value must be non-null, since its Length is read; Geocode passes "" when no
            // address comes back. For example, "Ro" only toggles the buttons, "Rom" also starts a
            // lookup, and "" clears the results and shows the locate button again.
            set
            {
                Set(() => SearchTerm, ref _SearchTerm, value);
                // The lookup's task is discarded, so several can be in flight while the user
                // types. Each completion clears and refills the list, so the last response to
                // arrive decides what is shown.
                if (value.Length >= 3)
                {
                    //Call autocomplete service
                    _ = AutocompleteAddressAsync(value);
                }
                if (value.Length == 0)
                {
                    isHiddenBtnGeocode = false;
                    isHiddenBtnClearSearch = true;
                    ClearSearchResult();
                }
                else
                {
                    isHiddenBtnGeocode = true;
                    isHiddenBtnClearSearch = false;
                }
            }
        }
        /// <summary>
        /// Replaces the whole result list with the service's predictions, keeping each description
        /// and place id. Any exception, including one from the request, is logged and raised to the
        /// view as two label texts for an alert.
        /// </summary>
        private async Task AutocompleteAddressAsync(string address)
        {
            try
            {

                var response = await App.ConnectionHandler.GetAutocompleteSuggestions(address);

                SearchResults.Clear();
                foreach (Models.Prediction prediction in response.Predictions)
                {
                    SearchResults.Add(new AutoCompleteResultModel() { Suggestion = prediction.Description, Place_id = prediction.Place_id });
                }
            }
            catch (Exception ex)
            {
                this.Log("Network Error: "+ ex.ToString());

                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15"), LabelProvider.Get("AL_16"));
            }
        }

        public RelayCommand GeocodeCommand { get; set; }
        /// <summary>
        /// Only with location both enabled and authorized does it ask for the current address.
        /// Assigning it to SearchTerm runs the setter, so an address of three or more characters
        /// also triggers autocomplete. Without permission, the view is asked to show the settings
        /// alert, which can lead to GotoSettings.
        /// </summary>
        private async void Geocode()
        {
            var isLocationEnabled = TelririaLocationManager.Instance.LocationEnabledAndAuthorized;

            if (isLocationEnabled)
            {
                String result = await TelririaLocationManager.Instance.AddressForCurrentLocation();
                SearchTerm = result ?? "";
               
            }
            else
            {
                MustPresentSettingsAlert?.Invoke();
            }
        }

        public void GotoSettings()
        {
            AppInfo.ShowSettingsUI();
        }
        private bool _isHiddenBtnGeocode;
        public bool isHiddenBtnGeocode
        {
            get
            {
                return this._isHiddenBtnGeocode;
            }
            set
            {
                Set(() => isHiddenBtnGeocode, ref _isHiddenBtnGeocode, value);
            }
        }

        private bool _isHiddenBtnClearSearch;
        public bool isHiddenBtnClearSearch
        {
            get
            {
                return this._isHiddenBtnClearSearch;
            }
            set
            {
                Set(() => isHiddenBtnClearSearch, ref _isHiddenBtnClearSearch, value);
            }
        }

        public string LocateButtonText { get { return LabelProvider.Get("SL_11"); } }

        public void ClearTextViewSearch()
        {
            SearchTerm = "";
        }

        public void ClearSearchResult()
        {
            SearchResults.Clear();
        }


        public string PositiveButtonText { get { return LabelProvider.Get("AL_05");  } }
        public string NegativeButtonText { get { return LabelProvider.Get("AL_04"); } }


        /// <summary>
        /// Sets BookingFlow from the first matching page, scanning the stack in list order. A
        /// Calendar page wins over an appointment page found later. The appointment ids are split
        /// by PageEntry: "MyAppointments" gives the appointments flow, and any other entry gives
        /// the store locator flow. If nothing matches, BookingFlow keeps whatever the base call
        /// left.
        /// </summary>
        public override void HandleApplyArguments(ContextData ctxData)
        {
            base.HandleApplyArguments(ctxData);
            List<NavigationDescriptor> navigationStack = NavigationViewModel.NavigationStack;
            foreach (NavigationDescriptor navigationDescriptor in navigationStack)
            {
                if (navigationDescriptor.PageId == (long)ConditionalLogicInfo.Calendar)
                {
                    ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
                    return;
                }
                if (navigationDescriptor.PageId == (long)ConditionalLogicInfo.MyAppointment || navigationDescriptor.PageId == 35)
                {
                    if (navigationDescriptor.PageEntry == "MyAppointments")
                    {
                        ctxData.Page.PageInfo.BookingFlow = "My Appointments Flow";
                        return;
                    }
                    else
                    {
                        ctxData.Page.PageInfo.BookingFlow = "Store Locator Flow";
                        return;
                    }
                }
            }
        }
    }
}

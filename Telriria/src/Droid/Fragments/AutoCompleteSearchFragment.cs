/*
 * Runs a location search screen. The input text is bound both ways to the view model's search
 * term, and the view model's SearchResults fill a vertical RecyclerView. Tapping a suggestion
 * copies it into the StoreLocatorFragment held by the fragment manager and pops this screen. A
 * locate button runs the view model's geocode command, and the view model's
 * MustPresentSettingsAlert event makes the location manager ask for permission or for location to
 * be turned on. A clear button empties both the search text and the result list.
 */
using Android.OS;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Adapters;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Models;
using Telriria.ViewModels;

using GalaSoft.MvvmLight.Helpers;

using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Telriria.Droid.Fragments
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class AutoCompleteSearchFragment : BaseFragment<AutoCompleteViewModel>
    {
        #region Properties

        /// <summary>
        /// These view references are null until OnViewCreated looks them up in the inflated layout.
        /// </summary>
        EditText AutocompleteSearch;
        Android.Support.V7.Widget.RecyclerView SuggestionsList;
        TextView BtnGeocode;
        ImageView BtnClearSearch;

        protected override int LayoutResource => Resource.Layout.page_autocomplete;

        #endregion

        #region Fragment Setup

        public static AutoCompleteSearchFragment NewInstance() => new AutoCompleteSearchFragment { Arguments = new Bundle() };

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            AutocompleteSearch = view.FindViewById<EditText>(Resource.Id.page_autocomplete_search_input);
            SuggestionsList = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.location_management_recyclerview);
            BtnGeocode = view.FindViewById<TextView>(Resource.Id.page_autocomplete_search_location);
            BtnClearSearch = view.FindViewById<ImageView>(Resource.Id.page_randez_vous_search_clear);

            // Initialize runs before any binding is created, so the first values pushed into the
            // views are the ones after initialization.
            Vm.Initialize();

            // Two-way, so typing updates Vm.SearchTerm, and setting SearchTerm in code, as
            // SuggestionClick does, rewrites the field.
            this.AddBinding(() => Vm.SearchTerm, () => AutocompleteSearch.Text, BindingMode.TwoWay);
            this.AddBinding(() => Vm.AutocompleteHint, () => AutocompleteSearch.Hint, BindingMode.OneTime);
            this.AddBinding(() => Vm.LocateButtonText, () => BtnGeocode.Text, BindingMode.OneWay);
            // The inverted converter hides the view when the flag is true and shows it when false,
            // and the next line does the same for the clear button.
            this.AddBinding(() => Vm.isHiddenBtnGeocode, () => BtnGeocode.Visibility, BindingMode.OneWay).ConvertSourceToTarget(InvertedBoolToVisibilityConverter);
            this.AddBinding(() => Vm.isHiddenBtnClearSearch, () => BtnClearSearch.Visibility, BindingMode.OneWay).ConvertSourceToTarget(InvertedBoolToVisibilityConverter);
            // Moves the cursor after any text the binding has just filled in: for "Paris" the
            // selection is 5, so new typing is appended.
            AutocompleteSearch.SetSelection(AutocompleteSearch.Text.Length);

            SuggestionsList.SetLayoutManager(new Android.Support.V7.Widget.LinearLayoutManager(Context, Android.Support.V7.Widget.LinearLayoutManager.Vertical, false));
            // The adapter draws its rows from Vm.SearchResults, fills each row through
            // BindViewHolder and sends taps to SuggestionClick.
            var adapter = Vm.SearchResults.GetRecyclerAdapter(BindViewHolder, listItemResourceId: Resource.Layout.lyt_LocationManagement_cell_item, onItemClick: SuggestionClick);
            SuggestionsList.SetAdapter(adapter);

            // Search button 'locate'
            BtnGeocode.PaintFlags = BtnGeocode.PaintFlags | Android.Graphics.PaintFlags.UnderlineText;
            BtnGeocode.SetCommand(nameof(Button.Click), Vm.GeocodeCommand);

            Vm.MustPresentSettingsAlert += Vm_MustPresentSettingsAlert;

            // Focus, a synthetic click and the soft keyboard together let the user type as soon as
            // the screen opens.
            AutocompleteSearch.RequestFocus();
            AutocompleteSearch.CallOnClick();
            Activity.ShowSoftKeyboard(AutocompleteSearch);

            BtnClearSearch.Click += BtnClearSearch_Click; 
        }

        void BindViewHolder(GalaSoft.MvvmLight.Helpers.CachingViewHolder holder, Telriria.Models.AutoCompleteResultModel model, int position)
        {
            var name = holder.FindCachedViewById<TextView>(Resource.Id.lyt_LocationManagement_cell_TextView);
            // Each row's label follows its model's Suggestion one way, so a changed suggestion
            // redraws the row.
            holder.AddBinding(model, () => model.Suggestion, name, () => name.Text, BindingMode.OneWay);
        }

        /// <summary>
        /// Only newPosition is used, as the index into Vm.SearchResults of the tapped row.
        /// </summary>
        void SuggestionClick(int oldPosition, View oldView, int newPosition, View newView)
		{
			// The target is found by a tag equal to the StoreLocatorFragment type name. If no such
			// fragment exists, the method returns before hiding the keyboard or popping, so this
			// screen stays open.
			if (!(FragmentManager.FindFragmentByTag(typeof(StoreLocatorFragment).Name) is StoreLocatorFragment listVm))
				return;

			Activity.HideSoftKeyboard();

			var prediction = Vm.SearchResults[newPosition];
			listVm.Vm.CurrentPrediction = prediction;
			listVm.Vm.SearchTerm = prediction.Suggestion;

            // Also updates this screen's own term, which through the two-way binding rewrites the
            // input field before the pop.
            this.Vm.SearchTerm = prediction.Suggestion;

			Pop();
		}

        #endregion


        /// <summary>
        /// Hides the keyboard before the base handling runs, then always returns true to report the
        /// back press as handled.
        /// </summary>
        public override bool OnBackPressed()
        {
            Activity.HideSoftKeyboard();
            base.OnBackPressed();

            return true;
        }

        /// <summary>
        /// Without permission, only permission is requested. With permission but location off, only
        /// location is enabled. In any other case both requests are made.
        /// </summary>
        private void Vm_MustPresentSettingsAlert()
        {
            var locationManager = LocationManager.TelririaLocationManager.Instance;

            if (!locationManager.HasLocationPermissions)
            {
                locationManager.RequestLocationPermissions();
            }
            else if (!locationManager.LocationEnabled)
            {
                locationManager.EnableLocation();
            } else {
                locationManager.RequestLocationPermissions();
                locationManager.EnableLocation();
            }
        }

        void PresentNetworkAlert(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) => { Vm.GotoSettings(); });
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) => System.Console.WriteLine(sender));
            builder.Show();
        }

        /// <summary>
        /// Clears the text and the suggestions together, so no results are left showing for an
        /// empty query.
        /// </summary>
        void BtnClearSearch_Click(object sender, System.EventArgs e)
        {
            Vm.ClearTextViewSearch();
            Vm.ClearSearchResult();
        }
    }
}

/*
 * Lists countries or languages in a RecyclerView and passes a tapped row to
 * Vm.CountryLanguageSelected. The view model gets ReloadTable so it can ask for a refill after its
 * data changes. Each refill hands the adapter the selected id and the current list.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Telriria.Droid.Base;
using Telriria.Droid.Adapters;
using Telriria.Droid.Helpers;

namespace Telriria.Droid.Fragments.MultiCountry
{
    public class MultiCountryListFragment : BaseFragment<MultiCountryViewModel>, IItemClickListener
    {
        private RecyclerView RecyclerView;
        private MultiCountryItemAdapter MultiCountryAdapter;
        private Android.Widget.Space SpaceToolbar;

        protected override int LayoutResource => Resource.Layout.fragment_multicountry_list;

        public static MultiCountryListFragment NewInstance()
        {
            return new MultiCountryListFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs first because the adapter below reads IsFlagImageViewHidden and the list
            // from the initialised view model.
            Vm.Init();
            // A choice pops back to the home screen, found by its tag.
            Vm.MCHomeTagView = nameof(MultiCountryHomeFragment);

            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            RecyclerView.SetLayoutManager(new LinearLayoutManager(Context));
            // Flags are shown only when IsFlagImageViewHidden is false; the fragment itself is the
            // adapter's click listener.
            MultiCountryAdapter = new MultiCountryItemAdapter(RecyclerView, !Vm.IsFlagImageViewHidden, Vm, this);
            RecyclerView.SetAdapter(MultiCountryAdapter);

            // The view model can refill the list later through this callback; the direct call
            // fills it now.
            Vm.ReloadTable = ReloadCountry;
            ReloadCountry();
        }

        private void ReloadCountry()
        {
            MultiCountryAdapter.SetCollectionCountry(Vm.GetItemIdSelected, Vm.ListItemsCountryLanguage);
        }

        #region IItemClickListener

        public void OnClick(View itemView, int position)
        {
            // The row position is turned back into its item through the adapter, so the position
            // must come from this same adapter.
            Vm.CountryLanguageSelected(MultiCountryAdapter.GetElementByPosition(position));
        }

        #endregion
    }
}

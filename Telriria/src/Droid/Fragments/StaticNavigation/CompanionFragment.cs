/*
 * Shows the companion page. Its title and description are copied once from the TeaserViewModel.
 * Below them, a vertical RecyclerView lists the watched teasers through TeaserListAdapter, which
 * is given the hosting HomeActivity so a tapped teaser can open a modal.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Telriria.Droid.Base;
using Telriria.ViewModels;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    public class CompanionFragment : BaseFragment<TeaserViewModel>
    {
        private RecyclerView TeaserRecycler;



        protected override int LayoutResource => Resource.Layout.screen_companion;

        public static CompanionFragment NewInstance()
        {
            return new CompanionFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var title = view.FindViewById<Android.Widget.TextView>(Resource.Id.title);
            var description = view.FindViewById<Android.Widget.TextView>(Resource.Id.description);

            // These are plain assignments rather than bindings, so later changes in the view model
            // do not reach these labels.
            title.Text = Vm.TitlePage;
            description.Text = Vm.Description;

            TeaserRecycler = view.FindViewById<RecyclerView>(Resource.Id.my_teaser_recycler);
            // Vertical orientation, not reversed: the first teaser appears at the top.
            TeaserRecycler.SetLayoutManager(new LinearLayoutManager(Context,LinearLayoutManager.Vertical,false));

            // The host activity is cast to HomeActivity because the adapter opens modals through
            // it. The adapter receives the view model's WatchedTeaserList collection itself.
            var ItemAdapter = new TeaserListAdapter(Vm.WatchedTeaserList, (Droid.Activities.HomeActivity)Activity, Context, Vm);

            TeaserRecycler.SetAdapter(ItemAdapter);
        }
    }
}

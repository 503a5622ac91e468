/*
 * Shows a title and a vertical list of hearing aid entries, where each row shows a name and an
 * info line. After initializing the view model, it binds TitlePage one way into the title view
 * through HtmlToTextConverter. It then fills a RecyclerView from HearingAidInfoList through an
 * adapter that calls BindViewHolder for each row.
 */
using System.Collections.Generic;
using Telriria.Droid.Base;
using GalaSoft.MvvmLight.Helpers;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Telriria.ViewModels;

namespace Telriria.Droid.Fragments.ServiceNavigation
{
    public class HearingAidInformationFragment : BaseFragment<HearingAidInformationViewModel>
    {
        private TextView Title;

        protected override int LayoutResource => Resource.Layout.hearing_aid_information_fragment;

        /// <summary>
        /// Attaches an empty argument bundle, because the fragment takes no input.
        /// </summary>
        internal static Fragment NewInstance()
        {
            var args = new Bundle();
            var fragment = new HearingAidInformationFragment
            {
                Arguments = args
            };
            return fragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Title = view.FindViewById<TextView>(Resource.Id.label_first_name);
            // Init runs before the binding and the adapter are created, so both read the view
            // model only after Init has run.
            Vm.Init();

            this.AddBinding(
                () => Vm.TitlePage,
                () => Title.TextFormatted,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay,
                null,
                null)?.ConvertSourceToTarget(HtmlToTextConverter);


            RecyclerView mEventsRecycler = view.FindViewById<RecyclerView>(Resource.Id.hearing_aids_recycler_view);
            mEventsRecycler.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));

            // The adapter is built from HearingAidInfoList with the hearing_aid_info_item row
            // layout. ItemClick is its click callback and does nothing on a tap.
            var adapter = Vm.HearingAidInfoList.GetRecyclerAdapter(
                BindViewHolder, Resource.Layout.hearing_aid_info_item, ItemClick);

            mEventsRecycler.SetAdapter(adapter);
        }

        private void ItemClick(int arg1, View arg2, int arg3, View arg4)
        {

        }

        private void BindViewHolder(CachingViewHolder holder,
                                    Telriria.ViewModels.HearingAidInfo hearingInfo,
                                    int position)
        {
            // FindCachedViewById keeps each lookup on the holder, so recycled rows only reassign
            // the two texts.
            TextView title = holder.FindCachedViewById<TextView>(Resource.Id.info_title);
            title.Text = hearingInfo.Name;

            TextView subtitle = holder.FindCachedViewById<TextView>(Resource.Id.info_subtitle);
            subtitle.Text = hearingInfo.Info;
        }
    }
}

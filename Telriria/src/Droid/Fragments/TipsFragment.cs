/*
 * Shows the tips of one group in a swipeable pager. The group id passed to NewInstance is stored
 * in the arguments bundle, read back in OnViewCreated to fill Vm.List, and the list is handed to a
 * TipsViewPagerAdapter paired with a tab indicator. Tapping a tip follows its call to action,
 * either opening an external link or navigating inside the app.
 */
using Telriria.Droid.Adapters;
using Telriria.Droid.Base;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Page = Telriria.Droid.Adapters.Page;
using Android.OS;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Telriria.Droid.Helpers;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Support.V4.View;

namespace Telriria.Droid.Fragments
{
    public class TipsFragment : BaseFragment<TipsViewModel>
    {
        TabLayout TabLayout;
        ViewPager ViewPager;

        protected override int LayoutResource => Resource.Layout.fragment_Tips;

        /// <summary>
        /// The id is stored under "GroupId" in Arguments so that OnViewCreated can read it back,
        /// including when Android recreates the fragment from its arguments.
        /// </summary>
        public static TipsFragment NewInstance(string groupId)
        {
            var tf = new TipsFragment();
            tf.Arguments = new Bundle();
            tf.Arguments.PutString("GroupId", groupId);
            return tf;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var groupId = Arguments.GetString("GroupId");
            Vm.PopulateList(groupId);
            var buttonBack = view.FindViewById<ImageView>(Resource.Id.TipsBackButton);
            ViewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            TabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);
            var adapter = new TipsViewPagerAdapter(ViewPager, Context, Vm.List.Cast<IDialogModel>().ToList(), Page.Tips);
            ViewPager.Adapter = adapter;

            TabLayout.SetupWithViewPager(ViewPager);
            // With 0 or 1 tips there is nothing to page between, so the tabs are made invisible;
            // Invisible, unlike Gone, still keeps their space in the layout.
            if (Vm.List.Count == 0 || Vm.List.Count == 1)
            {
                TabLayout.Visibility = ViewStates.Invisible;
            }
            else
            {
                TabLayout.Visibility = ViewStates.Visible;
            }

            adapter.OnClick += Adapter_OnClick;

            buttonBack.Click += delegate
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// Ignores a tip whose call-to-action destination is null or empty. "externalLink" opens
        /// the destination as a URI with an ACTION_VIEW intent. "internalLink" makes sure a
        /// NavigationViewModel exists, leaves this page through OnBackPressed, then pushes
        /// "tips_main" with the destination as the only parameter. Any other type does nothing.
        /// </summary>
        private void Adapter_OnClick(IDialogModel tip)
        {
            if(tip.Cta?.Destination != null)
            {
                if (tip.Cta?.Destination != "")
                {
                    if (tip.Cta.Type == "externalLink")
                    {
                        Android.Net.Uri uri = Android.Net.Uri.Parse(tip.Cta.Destination);
                        Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
                        StartActivity(intent);
                    }

                    if (tip.Cta.Type == "internalLink")
                    { 
                        if(Vm.NavigationViewModel == null)
                        {
                            Vm.NavigationViewModel = new NavigationViewModel();
                        }
                     
                        OnBackPressed();
                        var vims = new object[] { tip.Cta.Destination };
                        Vm.GoTo("tips_main", NavigationType.Push, "Tips", vims);
                    }
                }
               
            } 
        }
    }
}

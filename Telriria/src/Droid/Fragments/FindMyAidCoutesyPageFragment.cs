/*
 * Shows a Find My Aid connection-error page. After the base view setup it puts the view model into
 * the ConnectionError state, looks up its views, and binds view-model strings one way onto the
 * title, body and button texts through HtmlToTextConverter. Each of the two buttons first makes a
 * tracking call, then either steps back to the reconnecting screen or opens the map through the
 * view model. Back navigation looks up fragments by tags equal to their type names, so it only
 * finds screens that were added under their class name.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using System;

namespace Telriria.Droid.Fragments
{
    public class FindMyAidCoutesyPageFragment : BaseFragment<FindMyAidViewModel>
    {
        ImageView Image;
        TextView TitleTextView1;
        TextView TitleTextView2;
        TextView TextTextView1;
        TextView TextTextView2;

        Button goBackButton;
        Button goTomapButton;

        protected override int LayoutResource => Resource.Layout.fragment_FMA_courtesy;

        public static FindMyAidCoutesyPageFragment NewInstance()
        {
            return new FindMyAidCoutesyPageFragment()
            {
                Arguments = new Bundle()

            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {

            base.OnViewCreated(view, savedInstanceState);
            // Init is called before any binding is created, so the values the bindings first read
            // come after the page is set to ConnectionError.
            Vm.Init(FMAPage.ConnectionError);
            Image = view.FindViewById<ImageView>(Resource.Id.ImageView);
            TitleTextView1 = view.FindViewById<TextView>(Resource.Id.TitleTextView1);
            TitleTextView2 = view.FindViewById<TextView>(Resource.Id.TitleTextView2);
            TextTextView1 = view.FindViewById<TextView>(Resource.Id.TextTextView1);
            TextTextView2 = view.FindViewById<TextView>(Resource.Id.TextTextView2);
            goBackButton = view.FindViewById<Button>(Resource.Id.goBackButton);
            goTomapButton = view.FindViewById<Button>(Resource.Id.goTomapButton);

            // The lower title is hidden even though TitleBottom is still bound to it below; that
            // binding only sets its text, never its visibility.
            TitleTextView2.Visibility = ViewStates.Gone;


            this.AddBinding(() => Vm.TitleText, () => TitleTextView1.TextFormatted, BindingMode.OneWay)
            .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TitleBottom, () => TitleTextView2.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.Subtitle, () => TextTextView1.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TextBottom, () => TextTextView2.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonTitleTop, () => goBackButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonTitleBottom, () => goTomapButton.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            goBackButton.Click += GoBack;
            goTomapButton.Click += GoToMap;
        }


        /// <summary>
        /// Returns to the reconnecting screen if the FragmentManager still knows it under its
        /// type-name tag. Otherwise it calls BaseFragment's back handling directly, which skips
        /// this class's OnBackPressed override and its bottom-grid check.
        /// </summary>
        void GoBack(object sender, EventArgs e)
        {
            Vm.ReconnectButtonTrack();
            string backStackName = typeof(PairingFragmentReconnectingFMA).Name;

            if (FragmentManager.FindFragmentByTag(backStackName) != null)
            {
                Pop(typeof(PairingFragmentReconnectingFMA).Name, 0, true);
            }
            else
                base.OnBackPressed();
        }

        void GoToMap(object sender, EventArgs e)
        {
            Vm.LocateMyDeviceButtonTrack();
            Vm.GoToMap();
        }

        


        /// <summary>
        /// Goes back to the bottom navigation grid when that fragment is found by its type-name
        /// tag, and reports the press as handled; if it is not found, the base class decides.
        /// </summary>
        public override bool OnBackPressed()
        {
            string backStackName = typeof(StaticNavigationBottomGridFragment).Name;

            if (FragmentManager.FindFragmentByTag(backStackName) != null)
            {
                Pop(typeof(StaticNavigationBottomGridFragment).Name, 0, true);
                return true;
            }

            return base.OnBackPressed();

        }

    }
}

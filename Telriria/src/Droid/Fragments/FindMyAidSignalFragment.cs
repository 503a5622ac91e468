/*
 * Shows the find-my-aid signal screen: a device image, a title, texts, and two rating bars for the
 * left and right signal strength. OnViewCreated first tells the view model it is on the Signal
 * page. It then finds the views, resets both bars, and binds texts, ratings, step sizes, star
 * counts and visibility to view model properties. Each side's bar and label are bound to the same
 * hidden flag, so they appear and disappear together. On back, the bottom-grid fragment is popped
 * when it is present.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using static Telriria.Droid.Base.BaseMainFragment;

namespace Telriria.Droid.Fragments
{
    public class FindMyAidSignalFragment : BaseFragment<FindMyAidViewModel>
    {

        ImageView DeviceImage;
        TextView TitleTextView, TextTextViewTop, TextTextViewBottom, TextBarRight, TextBarLeft;

        protected override int LayoutResource => Resource.Layout.fragment_find_my_aid_signal;

        public static FindMyAidSignalFragment NewInstance() => new FindMyAidSignalFragment { Arguments = new Bundle() };

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Called before any binding is created, so the values the bindings copy when they are
            // made are the ones present after Init.
            Vm.Init(FMAPage.Signal);

            DeviceImage = view.FindViewById<ImageView>(Resource.Id.fragment_find_my_aid_signal_DeviceImage);

            TitleTextView = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_signal_Title_TextView);
            TextTextViewTop = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_signal_textTop_TextView);
            TextTextViewBottom = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_signal_textBottom_TextView);

            TextBarRight = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_signal_Right_TextView);
            TextBarLeft = view.FindViewById<TextView>(Resource.Id.fragment_find_my_aid_signal_Left_TextView);


            var rsx = view.FindViewById<RatingBar>(Resource.Id.fragment_find_my_aid_signal_rsb_heap_right_tue);
            var lsx = view.FindViewById<RatingBar>(Resource.Id.fragment_find_my_aid_signal_rsb_heap_left_tue);
            // Both bars are reset to zero rating, zero step and zero stars before the bindings
            // below set these from the view model.
            lsx.Rating = rsx.Rating = 0.0f;
            lsx.StepSize = rsx.StepSize = 0.0f;
            lsx.NumStars = rsx.NumStars = 0;

            this.AddBinding(() => Vm.TitleText, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.Subtitle, () => TextTextViewTop.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.TextBottom, () => TextTextViewBottom.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));

            this.AddBinding(() => Vm.RightBarText, () => TextBarRight.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));
            this.AddBinding(() => Vm.LeftBarText, () => TextBarLeft.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(p => HtmlToTextConverter(p));

            // Declared TwoWay, unlike the step size and star count bindings, which only flow from
            // the view model to the bars.
            this.AddBinding(() => Vm.LeftSignalStrength, lsx, () => lsx.Rating, BindingMode.TwoWay);
            this.AddBinding(() => Vm.RightSignalStrength, rsx, () => rsx.Rating, BindingMode.TwoWay);
            this.AddBinding(() => Vm.StepSize, lsx, () => lsx.StepSize, BindingMode.OneWay);
            this.AddBinding(() => Vm.StepSize, rsx, () => rsx.StepSize, BindingMode.OneWay);
            this.AddBinding(() => Vm.NumberOfOval, lsx, () => lsx.NumStars, BindingMode.OneWay);
            this.AddBinding(() => Vm.NumberOfOval, rsx, () => rsx.NumStars, BindingMode.OneWay);

            // InvertedBoolToVisibilityConverter turns the hidden flag into the view's visibility.
            // The conversion is given only for the source-to-view direction.
            this.AddBinding(() => Vm.LeftBarIsHidden, lsx, () => lsx.Visibility, BindingMode.TwoWay).ConvertSourceToTarget(p => InvertedBoolToVisibilityConverter(p));
            this.AddBinding(() => Vm.RightBarIsHidden, rsx, () => rsx.Visibility, BindingMode.TwoWay).ConvertSourceToTarget(p => InvertedBoolToVisibilityConverter(p));

            this.AddBinding(() => Vm.LeftBarIsHidden, TextBarLeft, () => TextBarLeft.Visibility, BindingMode.TwoWay).ConvertSourceToTarget(p => InvertedBoolToVisibilityConverter(p));
            this.AddBinding(() => Vm.RightBarIsHidden, TextBarRight, () => TextBarRight.Visibility, BindingMode.TwoWay).ConvertSourceToTarget(p => InvertedBoolToVisibilityConverter(p));
        }

        public override bool OnBackPressed()
        {
            // Only the bottom-grid fragment is checked here; when it is not in the fragment
            // manager, the base class handles back.
            string TAG = typeof(StaticNavigationBottomGridFragment).Name;
            if (FragmentManager.FindFragmentByTag(TAG) != null)
            {
                Pop(typeof(StaticNavigationBottomGridFragment).Name, 0, true);
                return true;
            }

            return base.OnBackPressed();
        }

        /// <summary>
        /// Pushes a new map fragment through the parent main fragment, moving from the signal
        /// screen to the map screen.
        /// </summary>
        void GoToNextPage_Click()
        {
            var fragment = FindMyAidMapFragment.NewInstance();
            ParentMainFragment.GoTo(fragment, true);
        }
    }
}

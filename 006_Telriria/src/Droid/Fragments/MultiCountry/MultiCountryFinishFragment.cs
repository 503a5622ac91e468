using Android.OS;
using Android.Support.Constraints;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Telriria.Droid.Base;
using Android.Widget;
using Android.Content;
using Telriria.Droid.Activities;
using DroidHelpers = Telriria.Droid.Helpers;


namespace Telriria.Droid.Fragments.MultiCountry
{
    /// <summary>
    /// Result screen shown after the country selection succeeds or fails.
    /// </summary>
    public class MultiCountryFinishFragment : BaseFragment<MultiCountryViewModel>, DroidHelpers.FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        private ImageView TopImageView;
        private TextView TitleTextView;
        private TextView DescrTextView;
        private Button Button;

        protected override int LayoutResource => Resource.Layout.fragment_multicountry_finish;

        public static MultiCountryFinishFragment NewInstance()
        {
            var frag = new MultiCountryFinishFragment();
            return frag;
        }

        /// <summary>
        /// Back does the same as the bottom button and returns true, so nothing else handles it.
        /// </summary>
        public override bool OnBackPressed()
        {
            Vm.MC_FailedAndSuccessBottomButtonTapped();
            return true;
        }

        private DroidHelpers.FramesSequenceAnimation framesSequenceAnimation;

        public void AnimationStopped()
        {
        }
    }
}

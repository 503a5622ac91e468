/*
 * Shows a waiting screen while the chosen country and language are applied. The HTML title and
 * subtitle are bound one way. The frame animation described by Vm.Animation plays.
 * Vm.CheckDownloadState starts, and the back key is disabled while the screen is shown.
 */
using Android.OS;
using Android.Views;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Telriria.Droid.Base;
using DroidHelpers = Telriria.Droid.Helpers;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Telriria.Droid.Fragments.MultiCountry
{
    public class MultiCountryLoadingFragment : BaseFragment<MultiCountryViewModel>, DroidHelpers.FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        private ImageView AnimatedImage;
        private TextView TitleTextView;
        private TextView DescrTextView;

        protected override int LayoutResource => Resource.Layout.fragment_multicountry_loading;

        public static MultiCountryLoadingFragment NewInstance()
        {
            return new MultiCountryLoadingFragment();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            AnimatedImage = view.FindViewById<ImageView>(Resource.Id.animatedImage);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            DescrTextView = view.FindViewById<TextView>(Resource.Id.SubtitleTextView);

            this.AddBinding(() => Vm.TitleTextString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SubtitleTextString, () => DescrTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // The animation starts before the download check, so it is already running while the
            // check is under way.
            startAnimation();
            // Applies the chosen country and language and moves on when their files are in.
            Vm.CheckDownloadState();
        }

        private void startAnimation()
        {
            // Any earlier animation is stopped before a new one replaces it, so a rebuilt view
            // does not leave two running.
            framesSequenceAnimation?.stop(false);

            // If Vm.Animation is not an MC_AnimationType, no animation is created and the image
            // stays as laid out.
            if (Vm.Animation is MC_AnimationType animationType)
            {
                framesSequenceAnimation = new DroidHelpers.FramesSequenceAnimation(this, AnimatedImage, animationType);
                // A repeat count of 0 passes false to SetOneShot; any other count, for example 3,
                // passes true.
                framesSequenceAnimation.SetOneShot(animationType.AnimationRepeatCount != 0);
                framesSequenceAnimation.start();
            }
        }

        private DroidHelpers.FramesSequenceAnimation framesSequenceAnimation;

        /// <summary>
        /// Required by the listener interface; nothing happens when the animation stops.
        /// </summary>
        public void AnimationStopped()
        {
        }

        /// <summary>
        /// Set to true so back presses do not leave this screen while the download check runs.
        /// </summary>
        public override bool BackDisabled => true;
    }
}

/*
 * Shows the outcome of the country selection with texts bound one-way from the view model and a
 * top image that either plays a frame animation or shows a static drawable. It hands the view
 * model the tag to pop back to, a close action and an app restart, so the view model drives
 * navigation once the bottom button or back is used. The listener's stop callback does nothing.
 */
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
            return new MultiCountryFinishFragment();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TopImageView = view.FindViewById<ImageView>(Resource.Id.TopImage);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            DescrTextView = view.FindViewById<TextView>(Resource.Id.SubtitleTextView);
            Button = view.FindViewById<Button>(Resource.Id.button);

            // Title and subtitle go through the HTML converter into styled text, while the button
            // label is bound as plain text.
            this.AddBinding(() => Vm.TitleTextString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SubtitleTextString, () => DescrTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonTextString, () => Button.Text, BindingMode.OneWay);
            Button.Click += (sender, e) => Vm.MC_FailedAndSuccessBottomButtonTapped();

            // Success plays its animation, failure shows its image.
            if (Vm.Animation is MC_AnimationType animationType)
            {
                framesSequenceAnimation = new DroidHelpers.FramesSequenceAnimation(this, TopImageView, animationType);
                // A nonzero repeat count sets one-shot; a count of 0 passes false.
                framesSequenceAnimation.SetOneShot(animationType.AnimationRepeatCount != 0);
                framesSequenceAnimation.start();
            }
            else
                TopImageView.SetImageResource(DroidHelpers.AndroidExtensions.GetDrawableResourceId(Vm.ImageResource));

            // Trying again pops back to the home screen, found by its tag.
            Vm.TryAgainPopTagView = nameof(MultiCountryHomeFragment);
            // The null-conditional call does nothing when the fragment is no longer attached to an
            // activity.
            Vm.DismissAction = () => Activity?.Finish();
            // The new country and language take effect from the app's start.
            Vm.RestartApp = () =>
            {
                var intent = new Intent(Activity, typeof(SplashActivity));
                // ClearTask with NewTask starts the splash screen in a fresh task, clearing the
                // existing activities, and Finish then ends this one.
                intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                StartActivity(intent);
                Activity.Finish();
            };
        }

        /// <summary>
        /// Back does the same as the bottom button and returns true, so nothing else handles it.
        /// </summary>
        public override bool OnBackPressed()
        {
            Vm.MC_FailedAndSuccessBottomButtonTapped();
            return true;
        }

        /// <summary>
        /// Holds the animation started in OnViewCreated.
        /// </summary>
        private DroidHelpers.FramesSequenceAnimation framesSequenceAnimation;

        public void AnimationStopped()
        {
        }
    }
}

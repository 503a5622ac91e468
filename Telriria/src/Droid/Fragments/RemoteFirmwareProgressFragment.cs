/*
 * Shows the installation progress of the remote firmware update. Texts and subtitle visibility are
 * bound from the view model. Depending on the view model at creation time, it shows a percentage
 * progress bar, and it starts a frame animation if the view model provides one. While
 * IsIdleTimerDisabled is true it keeps the screen on. The flag is tracked in isKeepScreenOnAdded
 * so that OnDestroyView removes only a flag this fragment added.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Telriria.Droid.Helpers;
using Android.App;
using Android.Content;

namespace Telriria.Droid.Fragments
{
    public class RemoteFirmwareProgressFragment : BaseFragment<RemoteFirmwareUpdateViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        TextView TitleTextView, TextTextView,SubTitle;
        private ImageView animatedImage;
        private ProgressBar progressBar;
        private FramesSequenceAnimation framesSequenceAnimation;
        
        /// <summary>
        /// Set only when this fragment adds KeepScreenOn, so OnDestroyView clears the flag only if
        /// it was added here.
        /// </summary>
        private bool isKeepScreenOnAdded;

        protected override int LayoutResource => Resource.Layout.fragment_remote_firmware_update_progress;

        public static RemoteFirmwareProgressFragment NewInstance()
        {
            return new RemoteFirmwareProgressFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Vm.Init();

            TitleTextView = view.FindViewById<TextView>(Resource.Id.Title);
            TextTextView = view.FindViewById<TextView>(Resource.Id.Text);
            SubTitle = view.FindViewById<TextView>(Resource.Id.SubTitle);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.animated_image);
            progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, BindingMode.TwoWay)
            .ConvertSourceToTarget(HtmlToTextConverter);

            AddBinding(() => Vm.SubtitleVisibility, () => SubTitle.Visibility, BindingMode.TwoWay)
                .ConvertSourceToTarget(BoolToVisibilityConverter);
            AddBinding(() => Vm.SubtitleText, () => SubTitle.TextFormatted, BindingMode.TwoWay)
             .ConvertSourceToTarget(HtmlToTextConverter);

            // Each change of IsIdleTimerDisabled in the view model invokes the method of the same
            // name below.
            AddBinding(() => Vm.IsIdleTimerDisabled, BindingMode.TwoWay).WhenSourceChanges((IsIdleTimerDisabled));

            // Checked once when the view is created; later changes to IsProgressBarVisible do not
            // switch between the bar and the image.
            if(Vm.IsProgressBarVisible)
            {
                animatedImage.Visibility = ViewStates.Gone;
                progressBar.Visibility = ViewStates.Visible;
                progressBar.Progress = 0;
                // Progress is an int, so the float InstallationPercentage passes through
                // FLoatPercentToIntConverterter.
                AddBinding(() => Vm.InstallationPercentage, () => progressBar.Progress, BindingMode.TwoWay).ConvertSourceToTarget(FLoatPercentToIntConverterter);
            }

            if (Vm.Animation != null)
            {
                framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
                // A repeat count of 0 makes the animation loop (not one-shot); any other count,
                // for example 3, makes it one-shot.
                framesSequenceAnimation.SetOneShot(Vm.Animation.AnimationRepeatCount != 0);
                framesSequenceAnimation.start();
            }
        }
        /// <summary>
        /// Only adds the flag. A later change to false does not remove it here; removal happens in
        /// OnDestroyView.
        /// </summary>
        private void IsIdleTimerDisabled()
        {
            if (Vm.IsIdleTimerDisabled)
            {
                isKeepScreenOnAdded = true;
                Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // The flag is cleared only when this fragment added it and the activity still exists
            // and is not finishing.
            if (isKeepScreenOnAdded && Activity != null && !Activity.IsFinishing)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
                isKeepScreenOnAdded = false;
            }
        }

        /// <summary>
        /// Required by FramesSequenceAnimationListener; no action is taken when the animation
        /// stops.
        /// </summary>
        public void AnimationStopped()
        {
        }

        public override bool OnBackPressed()
        {
            return base.OnBackPressed();
        }
    }
}

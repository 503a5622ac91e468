/*
 * Shows the last page of the pairing flow and decides where its button leads. OnViewCreated
 * initialises the view model. It then either shows a static unsupported-firmware image with a
 * restyled button, or plays the view model's frame animation. It also binds the title, body and
 * button text one-way from the view model. The button handler records an analytics event only
 * after a successful connection, then either goes back in the host activity or, when the flow
 * started from onboarding, swaps in the onboarding main fragment.
 */
using System;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
	public class PairingEndingPage : BaseFragment<PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        TextView TitleTextView;
        TextView TextTextView;
        Button LaunchAppButton;
        ImageView TopImage;
        /// <summary>
        /// Created only on the animated branch, so it stays null when the unsupported-firmware page
        /// is shown.
        /// </summary>
        FramesSequenceAnimation framesSequenceAnimation;

        protected override int LayoutResource => Resource.Layout.PairingEndingPage;

        public static PairingEndingPage NewInstance()
        {
            return new PairingEndingPage { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {

            base.OnViewCreated(view, savedInstanceState);
            // Runs before PageType, Animation and the text properties are read below.
            Vm.Init();
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            LaunchAppButton = view.FindViewById<Button>(Resource.Id.LaunchAppButton);
            TopImage = view.FindViewById<ImageView>(Resource.Id.TopImage);


            // Only this exact page type gets the static image; every other value, including null,
            // plays the animation.
            if (Vm.PageType == "pairing_firmware_unsupported")
            {
                LaunchAppButton.SetBackgroundResource(Resource.Drawable.border_rounded_yellow_bg);
                LaunchAppButton.SetTextColor(Context.Resources.GetColor(Resource.Color.white));
                TopImage.SetImageDrawable(Resources.GetDrawable(Resource.Drawable.FirmwareNotSupported));
            }
            else
            {
                framesSequenceAnimation = new FramesSequenceAnimation(this, TopImage, Vm.Animation);

                // enable / disable one shot
                if (Vm.Animation.AnimationRepeatCount == 0)
                {
                    framesSequenceAnimation.SetOneShot(false);
                }
                else
                {
                    framesSequenceAnimation.SetOneShot(true);
                }


                framesSequenceAnimation.start();
            }

            // One-way bindings, so the text follows later changes to the view model, with HTML
            // markup turned into formatted text by HtmlToTextConverter.
            this.AddBinding(() => Vm.TitleString,
                    () => TitleTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TextString,
                    () => TextTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonTextString,
                    () => LaunchAppButton.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);


            LaunchAppButton.Click += LaunchAppButton_Click;
        }

        private void LaunchAppButton_Click(object sender, EventArgs e)
        {
            // Track button tap on ending pairing page
            if (Vm.PageType == "pairing_successfully_connected")
                Telriria.AdobeAnalytics.Action.PairingFlow_DeviceTypeTYPContinue.Track(Vm.NavigationViewModel?.NavigationStack?.LastOrDefault(), parameters: Vm.GetStateParameters());

            // Casts the host to PairingActivity, so this page must live in that activity or the
            // cast throws; any From value other than the onboarding one just goes back.
            if (((Telriria.Droid.Activities.PairingActivity)this.Activity).From != "Onboarding")
            {
                this.Activity.OnBackPressed();
                return;
            }

            Android.Support.V4.App.Fragment nextFrag = null;
            var ft = this.Activity.SupportFragmentManager.BeginTransaction();

            // Go to thanks page
            nextFrag = Main.OnboardingMainFragment.NewInstance();
            Bundle args = new Bundle();
            args.PutBoolean("mustShowOnBoardingHearingTypes", true);
            nextFrag.Arguments = args;


            if (nextFrag != null)
                ft.Replace(Resource.Id.fragmentContainer, nextFrag, nextFrag.GetType().Name)
                    .SetCustomAnimations(Resource.Animation.fragment_slide_left_enter, Resource.Animation.fragment_slide_left_exit, Resource.Animation.fragment_slide_right_enter, Resource.Animation.fragment_slide_right_exit)
                    .AddToBackStack(nextFrag.GetType().Name)
                    .Commit();
        }
        /// <summary>
        /// Empty body: the base implementation is not called and nothing is written to the bundle.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {

        }

        /// <summary>
        /// Listener callback required by FramesSequenceAnimationListener; nothing happens here when
        /// the animation stops.
        /// </summary>
        public void AnimationStopped()
        {
        }
    }
}

/*
 * Shows the pairing page used when no hearing device is found, with an optional connection-issue
 * variant. A boolean from the fragment arguments decides whether the second title, the second text
 * and the continue-without-pairing button are hidden. Six view model properties are bound one-way
 * to the texts. The try-again button runs the view model's search command, and the other button
 * closes pairing through the view model and the parent pairing fragment. The frame animation
 * starts last.
 */
using System;
using Telriria.AdobeAnalytics;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class PairingFragmentHearingNotFoundPage : BaseFragment<PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        ImageView Image;
        TextView TitleTextView1;
        TextView TitleTextView2;
        TextView TextTextView1;
        TextView TextTextView2;
        Button TryAgainButton;
        Button ContinueWithoutPairingButton;

        /// <summary>
        /// Stays false unless the arguments carry a true ConnectionIssue entry; NewInstance itself
        /// never sets one.
        /// </summary>
        bool IsConnectionIssue;
        FramesSequenceAnimation framesSequenceAnimation;

        protected override int LayoutResource => Resource.Layout.PairingFragmentHearingNotFoundPage;


        public static PairingFragmentHearingNotFoundPage NewInstance()
        {
            var frag = new PairingFragmentHearingNotFoundPage
            {
                Arguments = new Bundle()
            };
            return frag;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            Vm.Init();

            Bundle args = Arguments;
            // GetBoolean returns false when the key is absent, so a missing entry keeps the full
            // error layout.
            if (args != null)
            {
                IsConnectionIssue = args.GetBoolean("ConnectionIssue");
            }


            Image = view.FindViewById<ImageView>(Resource.Id.imageView);
            TitleTextView1 = view.FindViewById<TextView>(Resource.Id.TitleTextView1);
            TitleTextView2 = view.FindViewById<TextView>(Resource.Id.TitleTextView2);
            TextTextView1 = view.FindViewById<TextView>(Resource.Id.TextTextView1);
            TextTextView2 = view.FindViewById<TextView>(Resource.Id.TextTextView2);
            TryAgainButton = view.FindViewById<Button>(Resource.Id.TryAgainButton);
            ContinueWithoutPairingButton = view.FindViewById<Button>(Resource.Id.ContinueWithoutPairingButton);


            // Each binding is one-way and passes the view model text through HtmlToTextConverter,
            // so the views follow later changes.
            this.AddBinding(() => Vm.TitleString,
                    () => TitleTextView1.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ErrorCantConnectLabel,
                    () => TitleTextView2.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TextString,
                    () => TextTextView1.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ErrorMessage,
                    () => TextTextView2.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonTextString,
                    () => TryAgainButton.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.ErrorButtonText,
                   () => ContinueWithoutPairingButton.TextFormatted,
               BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            TryAgainButton.SetCommand("Click", Vm.SearchAgainButtonCommand);
            ContinueWithoutPairingButton.Click += ContinueWithoutPairingButton_Click;


            // Runs after the bindings are set up: those bindings stay in place, and only the
            // views' visibility changes.
            if (IsConnectionIssue)
            {
                TitleTextView2.Visibility = ViewStates.Gone;
                TextTextView2.Visibility = ViewStates.Gone;
                ContinueWithoutPairingButton.Visibility = ViewStates.Gone;
            }

            framesSequenceAnimation = new FramesSequenceAnimation(this, Image, Vm.Animation);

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

        /// <summary>
        /// Closes pairing in the view model first. The parent is closed with true only when it is a
        /// PairingMainFragment; otherwise the view model call is all that happens.
        /// </summary>
        public void ContinueWithoutPairingButton_Click(object sender, EventArgs e)
        {
            Vm.ClosePairing();
            if (ParentMainFragment is Main.PairingMainFragment fragment)
                fragment.Close(true);
        }



        /// <summary>
        /// Required listener callback; no action when the animation stops.
        /// </summary>
        public void AnimationStopped()
        {

        }
    }
}

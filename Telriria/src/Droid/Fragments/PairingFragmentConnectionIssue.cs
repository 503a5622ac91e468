/*
 * Shows the connection-issue page of pairing for the check-connection view model. After Initialize
 * it sets the view model's title from a label. It then fills every text once from the view model
 * through HtmlToTextConverter, wires both buttons to view-model commands and starts the frame
 * animation.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Telriria.AdobeAnalytics;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class PairingFragmentConnectionIssue : BaseFragment<ControlCenterCheckConnectionViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        ImageView Image;
        TextView TitleTextView;
        TextView TextTextView;
        TextView TextTextFmaView;
        Button FmaButton;
        Button ReconnectButton;
        FramesSequenceAnimation framesSequenceAnimation;

        protected override int LayoutResource => Resource.Layout.PairingFragmentConnectionIssue;

        public static PairingFragmentConnectionIssue NewInstance()
        {
            Bundle bundle = new Bundle();
            return new PairingFragmentConnectionIssue { Arguments = bundle };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Vm.Initialize();
            Image = view.FindViewById<ImageView>(Resource.Id.Image);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            TextTextFmaView = view.FindViewById<TextView>(Resource.Id.TextTextFmAView);
            ReconnectButton = view.FindViewById<Button>(Resource.Id.ReconnectButton);
            FmaButton = view.FindViewById<Button>(Resource.Id.FmaButton);
            // Title is assigned after Initialize and before PageTitle and the other texts are read
            // just below.
            Vm.Title = App.LabelProvider.Get("CC_00");

            // These are one-time assignments, not bindings, so later changes to these view model
            // properties do not reach the views.
            TitleTextView.TextFormatted = HtmlToTextConverter(Vm.PageTitle);
            TextTextView.TextFormatted = HtmlToTextConverter(Vm.TopText);
            TextTextFmaView.TextFormatted = HtmlToTextConverter(Vm.BottomText);
            ReconnectButton.TextFormatted = HtmlToTextConverter(Vm.TopButtonText);
            FmaButton.TextFormatted = HtmlToTextConverter(Vm.BottomButtonText);
            ReconnectButton.SetTextColor(Activity.Resources.GetColor(Resource.Color.primary));


            // SetCommand ties each button's Click event to a view-model command, so tap handling
            // lives in the commands.
            FmaButton.SetCommand("Click", Vm.BottomButtonCommand);
            ReconnectButton.Visibility = ViewStates.Visible;
            ReconnectButton.SetCommand("Click", Vm.TopButtonCommand);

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
        /// Empty body: the base implementation is skipped and no state is written.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {

        }

        /// <summary>
        /// Required listener callback; no action when the animation stops.
        /// </summary>
        public void AnimationStopped()
        {
        }
    }
}

/*
 * Shows a reconnecting page whose title and text are bound one-way from the check-connection view
 * model. Its frame animation is set to loop or play once from the view model's repeat count.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Graphics;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class PairingFragmentReconnecting : BaseFragment<ControlCenterCheckConnectionViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        ImageView animatedImage;
        TextView TitleTextView;
        TextView TextTextView;
        FramesSequenceAnimation framesSequenceAnimation;

        protected override int LayoutResource => Resource.Layout.PairingFragmentReconnecting;

        public static PairingFragmentReconnecting NewInstance()
        {
            var frag = new PairingFragmentReconnecting
            {
                Arguments = new Bundle()
            };
            return frag;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Initialize comes before the bindings, which read PageTitle and TopText from the view
            // model.
            Vm.Initialize();

            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.TextImageView);

            this.AddBinding(() => Vm.PageTitle,
                    () => TitleTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TopText,
                    () => TextTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);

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
        /// Listener callback with no action.
        /// </summary>
        public void AnimationStopped()
        {

        }

        /// <summary>
        /// Only forwards to the base; nothing extra is released when the fragment detaches.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
        }


    }
}

/*
 * Shows the home screen's reconnecting state: a description converted from HTML and a
 * frame-by-frame animation on the status image, described by the view model's AnimDesc. Home-state
 * tracking goes to TrackState from view creation until detach.
 */
using System.Linq.Expressions;

using GalaSoft.MvvmLight.Helpers;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Base;
using Telriria.ViewModels.HomePage;
using Telriria.Droid.Helpers;
using static Telriria.Droid.Helpers.FramesSequenceAnimation;

namespace Telriria.Droid.Fragments.Home
{
    public class HomeReconnectingFragment : BaseFragment<HomePageReconnectViewModel>, FramesSequenceAnimationListener
    {
        protected override int LayoutResource => Resource.Layout.fragment_home_reconnecting;

        public static HomeReconnectingFragment NewInstance()
        {
            var frag = new HomeReconnectingFragment { Arguments = new Bundle() };

            return frag;
        }


        ImageView animatedImage;
        FramesSequenceAnimation framesSequenceAnimation;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            animatedImage = view.FindViewById<ImageView>(Resource.Id.notconnected_image);

            //bottom view
            var description = view.FindViewById<TextView>(Resource.Id.home_bottomview_description);

            Vm.TriggerHomeStateAndroid += TrackState;
            //firstView
            this.AddBinding(() => Vm.ConnectingMessage, description, () => description.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            // The fragment itself is passed as the animation listener. A repeat count of zero
            // selects SetOneShot(false) and any other count SetOneShot(true), before the animation
            // starts.
            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.AnimDesc);

            if (Vm.AnimDesc.AnimationRepeatCount == 0)
            {
                framesSequenceAnimation.SetOneShot(false);
            }
            else
            {
                framesSequenceAnimation.SetOneShot(true);
            }

            framesSequenceAnimation.start();
        }

        public override void OnDetach()
        {
            base.OnDetach();

            Vm.TriggerHomeStateAndroid -= TrackState;
        }

        /// <summary>
        /// Listener callback required by FramesSequenceAnimationListener; a stopped animation
        /// triggers no action here.
        /// </summary>
        public void AnimationStopped()
        {
        }
    }
}

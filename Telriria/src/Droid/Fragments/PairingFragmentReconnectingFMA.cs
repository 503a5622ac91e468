/*
 * Shows the Find My Aid reconnecting page. It sets the view model to the Reconnecting state, binds
 * the title and subtitle through HtmlToTextConverter, and plays a frame-by-frame animation
 * described by Vm.Animation in the page's ImageView. The fragment passes itself as the animation's
 * listener. Back navigation returns to the bottom navigation grid when that fragment can be found
 * by its type-name tag.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    public class PairingFragmentReconnectingFMA : BaseFragment<FindMyAidViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        ImageView animatedImage;
        TextView TitleTextView;
        TextView TextTextView;
        FramesSequenceAnimation framesSequenceAnimationFMA;

        protected override int LayoutResource => Resource.Layout.fragment_FMA_generic;

        public static PairingFragmentReconnectingFMA NewInstance()
        {
            return new PairingFragmentReconnectingFMA()
            {
                Arguments = new Bundle()

            };
        }


        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {

            base.OnViewCreated(view, savedInstanceState);
            Vm.Init(FMAPage.Reconnecting);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.ImageView);

            this.AddBinding(() => Vm.TitleText, () => TitleTextView.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.Subtitle, () => TextTextView.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(HtmlToTextConverter);

            // Vm.Animation is read only after Init has set the Reconnecting page. A repeat count
            // of 0 turns one-shot off, and any other count, for example 3, turns it on before
            // start is called.
            framesSequenceAnimationFMA = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
            if (Vm.Animation.AnimationRepeatCount == 0)
            {
                framesSequenceAnimationFMA.SetOneShot(false);
            }
            else
            {
                framesSequenceAnimationFMA.SetOneShot(true);
            }
            framesSequenceAnimationFMA.start();

        }

        void Vm_HelperStateIsChanged(SDKManagerPairingHelperState pairingHelperState)
        {
        }

        /// <summary>
        /// Delegates straight to the SDKManagerPairingHelper singleton; no state of this fragment
        /// is read or changed.
        /// </summary>
        public void PrepareForRestartScanForManifacturer()
        {
            SDKManagerPairingHelper.Instance.PrepareForRestartScanForManufacturer();
        }

        /// <summary>
        /// Listener callback from FramesSequenceAnimation; nothing is done when the sequence stops.
        /// </summary>
        public void AnimationStopped()
        {
        }

        /// <summary>
        /// Same rule as the courtesy page: pop to the grid and report the press as handled if the
        /// grid is found, otherwise let the base class decide.
        /// </summary>
        public override bool OnBackPressed()
        {
            string backStackName = typeof(StaticNavigationBottomGridFragment).Name;

            if (FragmentManager.FindFragmentByTag(backStackName) != null)
            {
                Pop(typeof(StaticNavigationBottomGridFragment).Name, 0, true);
                return true;
            }

            return base.OnBackPressed();

        }

    }
}

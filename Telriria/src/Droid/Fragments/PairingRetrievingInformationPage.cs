/*
 * Shows the pairing step that retrieves information. It binds the pairing view model's HTML title
 * and body strings into two labels and plays its frame animation. It also schedules a timed
 * navigation: three seconds after the view is created, it pushes the
 * "pairing_successfully_connected" page. Destroying the view cancels any pending navigation.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using Telriria.Droid.Base;
using Telriria.Droid.Helpers;

using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
    [Android.Runtime.Preserve(AllMembers = true)]
    [PageRouteAttribute(PageRoute.StorePairingRetrievingInformation)]
    public class PairingRetrievingInformationPage : BaseFragment<ViewModels.PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        ImageView animatedImage;
        TextView TitleTextView;
        TextView TextTextView;

        /// <summary>
        /// Created in OnViewCreated, so it is null before then, which is why OnDestroyView uses a
        /// null-conditional call.
        /// </summary>
        Handler myHandler;

        FramesSequenceAnimation framesSequenceAnimation;

        #region Fragment Setup

        protected override int LayoutResource => Resource.Layout.page_pairing_retrieving_information;

        public static PairingRetrievingInformationPage NewInstance() => new PairingRetrievingInformationPage { Arguments = new Bundle() };

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Init precedes the bindings and the animation, which depend on the view model's
            // strings and Animation.
            Vm.Init();

            TitleTextView = view.FindViewById<TextView>(Resource.Id.pairingRetrievingInformationPageTitleLabel);
            TextTextView = view.FindViewById<TextView>(Resource.Id.pairingRetrievingInformationPageTextLabel);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.animatedImage);

            this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, mode: BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // A Handler created without a Looper uses the calling thread's, here the UI thread, so
            // ShowNextPage runs on the UI thread.
            myHandler = new Handler();

            // The delay is in milliseconds: 3000 moves to the next page three seconds after the
            // view is created, whatever state the animation is in.
            myHandler.PostDelayed(
                ShowNextPage,
                3000
            );

            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
            // A repeat count of 0 loops the animation. Any other value, such as 1, plays it as
            // one-shot.
            if (Vm.Animation.AnimationRepeatCount == 0)
            {
                framesSequenceAnimation.SetOneShot(false);
            } else {
                framesSequenceAnimation.SetOneShot(true);
            }
            framesSequenceAnimation.start();
        }

        public void ShowNextPage()
        {
            // Pushes, rather than replaces, the success page onto the navigation stack through the
            // view model.
            Vm.GoTo("pairing_successfully_connected", NavigationModel.NavigationType.Push);
        }

        public override void OnDestroyView()
        {
            // A null token removes every pending callback and message, so ShowNextPage cannot fire
            // after this view is gone.
            myHandler?.RemoveCallbacksAndMessages(null);
            base.OnDestroyView();
        }

        #endregion

        public void AnimationStopped()
        {
        }
    }
}

/*
 * Shows the first page of the remote firmware update. It binds the view model's title, body,
 * button and skip texts and visibilities one-way, plays a frame animation on the top image when
 * the view model supplies one, and hands both taps to the view model. The view model ends the page
 * by raising closePage. This fragment subscribes to closePage for each created view and
 * unsubscribes when the view is destroyed, and the handler closes the hosting activity with an OK
 * result.
 */
using System;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;

namespace Telriria.Droid.Fragments
{
    /// <summary>
    /// Entry page of the remote firmware update; the Next and Skip handlers pass straight to the
    /// view model's actions.
    /// </summary>
    public class RemoteFirmwareFragment : BaseFragment<RemoteFirmwareUpdateViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        private ImageView TopImage;
        TextView TitleTextView, TextTextView;
        private FramesSequenceAnimation framesSequenceAnimation;
        private Button NextPage;
        private TextView SkipTextView;

        protected override int LayoutResource => Resource.Layout.fragment_remote_firmware_update;

        public static RemoteFirmwareFragment NewInstance()
        {
            return new RemoteFirmwareFragment();
        }

        /// <summary>
        /// The page shows the view model's texts and buttons for its page; Next and Skip run its
        /// actions and a page that closes returns the result to the caller.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs on every view creation, not once per fragment, and before the bindings so
            // their first pushed values come from an initialised view model.
            Vm.Init();

            TopImage = view.FindViewById<ImageView>(Resource.Id.TopImage);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.Title);
            TextTextView = view.FindViewById<TextView>(Resource.Id.Text);
            NextPage = view.FindViewById<Button>(Resource.Id.btnGoNext);
            SkipTextView = view.FindViewById<TextView>(Resource.Id.skip);

            // All bindings here are one-way, so nothing typed or changed in the views flows back
            // into the view model.
            this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Buttontext, () => NextPage.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            // The view model exposes visibility as a bool, which the converter turns into a view
            // visibility.
            this.AddBinding(() => Vm.ButtonVisibility, () => NextPage.Visibility, BindingMode.OneWay).ConvertSourceToTarget(BoolToVisibilityConverter);
            this.AddBinding(() => Vm.SkipText, () => SkipTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SkipButtonVisibility, () => SkipTextView.Visibility, BindingMode.OneWay).ConvertSourceToTarget(BoolToVisibilityConverter);

            // With no animation the top image keeps whatever its layout gives it.
            if (Vm.Animation != null)
            {
                framesSequenceAnimation = new FramesSequenceAnimation(this, TopImage, Vm.Animation);
                // For example, a repeat count of 3 makes the animation one-shot, while 0 keeps it
                // looping.
                framesSequenceAnimation.SetOneShot(Vm.Animation.AnimationRepeatCount != 0);
                framesSequenceAnimation.start();
            }

            NextPage.Click += OnNextPageClick;
            SkipTextView.Click += OnSkipClick;
            Vm.closePage += FinishWithResult;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // Removing the handler pairs with the += in OnViewCreated, so a view model that
            // outlives this view cannot finish the activity through a stale handler, and a
            // recreated view does not add a second one.
            Vm.closePage -= FinishWithResult;
        }

        public void AnimationStopped()
        {

        }

        /// <summary>
        /// Returns Result.Ok to the calling activity with an empty "result" extra and then closes
        /// the activity.
        /// </summary>
        private void FinishWithResult()
        {
            var intent = new Intent();
            intent.PutExtra("result", "");
            // The result is set before Finish so that it is delivered to the caller when the
            // activity closes.
            Activity.SetResult(Result.Ok, intent);
            Activity.Finish();
        }

        private void OnNextPageClick(object sender, EventArgs e)
        {
            Vm.ButtonAction();
        }

        private void OnSkipClick(object sender, EventArgs e)
        {
            Vm.SkipAction();
        }
    }
}

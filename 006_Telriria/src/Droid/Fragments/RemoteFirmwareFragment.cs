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
            var ret = new RemoteFirmwareFragment();
            return ret;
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

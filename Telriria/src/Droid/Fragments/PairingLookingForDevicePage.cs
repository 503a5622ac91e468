/*
 * Shows the pairing search screen. Title and text are bound from the shared pairing view model
 * through the HTML converter, and a frame animation plays in the image view. The device scan
 * starts in the view model only while fine location access is held. Without it, a permission
 * request is raised, after an explanation dialog if the rationale should be shown.
 * OnRequestPermissionsResult then starts the scan when the answer is a grant.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Messaging;
using AlertDialog = Android.App.AlertDialog;

namespace Telriria.Droid.Fragments
{
    /// <summary>
    /// Searching screen; scanning starts only once fine location access is granted.
    /// </summary>
    public class PairingLookingForDevicePage : BaseFragment<PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        TextView TitleTextView;
        TextView TextTextView;
        ImageView animatedImage;
        /// <summary>
        /// A single-entry array is passed to both permission requests, so grantResults[0] in the
        /// result always refers to fine location.
        /// </summary>
        private readonly string[] LocationPermissions =
        {
            Manifest.Permission.AccessFineLocation
        };
        FramesSequenceAnimation framesSequenceAnimation;

        protected override int LayoutResource => Resource.Layout.PairingLookingForDevice;

        public static PairingLookingForDevicePage NewInstance()
        {
            return new PairingLookingForDevicePage { Arguments = new Android.OS.Bundle() };
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs before the bindings are made and before any StartScan call in this method.
            Vm.Init();
            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            animatedImage = view.FindViewById<ImageView>(Resource.Id.TextImageView);

            this.AddBinding(() => Vm.TitleString,
                    () => TitleTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => Vm.TextString,
                    () => TextTextView.TextFormatted,
                BindingMode.OneWay, null, null).ConvertSourceToTarget(HtmlToTextConverter);


            // request location permission
            if (Context.CheckSelfPermission(Manifest.Permission.AccessFineLocation) != Permission.Granted)
            {
                // The explanation dialog is shown first, and the request runs only when Ok is tapped.
                if (ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
                {
                    var alert = new AlertDialog.Builder(Context);
                    alert.SetMessage("Location permissions are required to perform this action");
                    alert.SetPositiveButton("Ok", (s, ea) =>
                    {
                        // Request code 99 must match the case in OnRequestPermissionsResult or the
                        // result is ignored.
                        RequestPermissions(LocationPermissions, 99);
                    });
                    alert.Show();
                }
                else
                {
                    RequestPermissions(LocationPermissions, 99);
                }
            }
            else
            {
                // Already granted, so scanning starts at once without a prompt.
                Vm.StartScan();
            }

            // The animation is set up after the permission branch, so it plays whether the scan
            // has started or is still waiting for the user's answer.
            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);

            // enable / disable one shot
            if (Vm.Animation.AnimationRepeatCount == 0)
            {
                // A repeat count of 0 turns one-shot off so the frames keep looping; any other
                // count, such as 3, makes it play once.
                framesSequenceAnimation.SetOneShot(false);
            }
            else
            {
                framesSequenceAnimation.SetOneShot(true);
            }


            framesSequenceAnimation.start();
        }



        /// <summary>
        /// Android calls this with the user's answer to the RequestPermissions calls made above.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Results for any code other than 99 are passed to the base only and start nothing
            // here.
            switch (requestCode)
            {
                case 99:
                    {
                        // An empty result means the request was cancelled; then no scan starts and
                        // the screen stays as it is.
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            Vm.StartScan();
                        }

                        break;
                    }
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();
        }
        /// <summary>
        /// Nothing happens on this page when the animation ends.
        /// </summary>
        public void AnimationStopped()
        {
        }
    }
}

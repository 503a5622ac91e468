/*
 * Shows a page that asks the user to turn Bluetooth on. The title, text and button label are bound
 * as HTML from ControlCenterCheckConnectionViewModel, and a frame animation from Vm.Animation
 * plays in an image view. The button checks BluetoothAdapter.DefaultAdapter and
 * BluetoothHelper.Instance.CurrentState, then either reports missing hardware, shows an allow/deny
 * dialog, or calls Enable on the adapter directly. When the view model raises DismissRequest, the
 * page backs out through ParentMainFragment, and if that back navigation throws
 * IllegalStateException the dismissal is deferred to OnResume.
 */
using GalaSoft.MvvmLight.Helpers;
using System;
using Android.App;
using Android.Bluetooth;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BluetoothHelperComponent;

namespace Telriria.Droid.Fragments
{
    public class ControlCenterEnableBluetoothFragment : BaseFragment<ControlCenterCheckConnectionViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        public enum EnableBluetoothGoToAction
        {
            Default,
            Reconnecting,
            Back
        }

        protected override int LayoutResource => Resource.Layout.control_center_enable_bluetooth_fragment;

        #region View

        TextView TitleTextView;
        TextView TextTextView;
        Button BluetoothButton;
        ImageView animatedImage;
        FramesSequenceAnimation framesSequenceAnimation;

        #endregion

        AlertDialog alert;
        public static ControlCenterEnableBluetoothFragment NewInstance()
        {
            return new ControlCenterEnableBluetoothFragment();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Vm.Initialize runs before DismissRequest is subscribed and before any binding is
            // made.
            Vm.Initialize();

            TitleTextView = view.FindViewById<TextView>(Resource.Id.controlcenterenablebluethoot_title_textView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.controlcenterenablebluethoot_description_textView);
            BluetoothButton = view.FindViewById<Button>(Resource.Id.enablebluethoot_button);
            animatedImage = View.FindViewById<ImageView>(Resource.Id.controlcenterenablebluethoot_animimage);
            Vm.DismissRequest += Dismiss;

            // TITLE
            this.AddBinding(() => Vm.PageTitle, () => TitleTextView.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // TEXT
            this.AddBinding(() => Vm.TopText, () => TextTextView.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // BOTTOM BUTTON
            this.AddBinding(() => Vm.BottomButtonText, () => BluetoothButton.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            BluetoothButton.Click += BluetoothButton_Click;

            framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);
            // A repeat count of 0 makes the animation loop, and any other count plays it once.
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
        /// Set when a dismissal could not run, so that OnResume tries Dismiss again.
        /// </summary>
        bool ShouldDismissPage = false;

        public override void OnResume()
        {
            base.OnResume();
            if (ShouldDismissPage)
            {
                Dismiss();
            }
        }
        private void Dismiss()
        {
            try
            {
                // An IllegalStateException here is caught and turned into a deferred dismissal
                // instead of ending the app.
                ParentMainFragment.OnBackPressed();
            }
            catch (Java.Lang.IllegalStateException ex)
            {
                ShouldDismissPage = true;
            }
        }

        void PresentAlert(string title, string message)
        {
            var builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetNegativeButton(Vm.TexDenyAlert, (sender, e) =>
            {
                denyAction();
            });
            builder.SetPositiveButton(Vm.TextAllowAlert, (sender, e) =>
            {
                allowAction();
            });
            // The shown dialog is stored so that denyAction can close it.
            alert = builder.Show();
        }

        private void allowAction()
        {
            var bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
            // Asks the default adapter to switch Bluetooth on.
            bluetoothAdapter.Enable();
        }

        private void denyAction()
        {
            alert.Dismiss();
        }

        private void BluetoothButton_Click(object sender, EventArgs e)
        {

            var bluetoothAdapter = BluetoothAdapter.DefaultAdapter;

            // A null default adapter means the device has no Bluetooth. In that case a
            // message-only dialog with no buttons is shown.
            if (bluetoothAdapter == null)
            {
                var builder = new AlertDialog.Builder(Context);
                builder.SetTitle("");
                builder.SetMessage("device doesn't support bluetooth");

                alert = builder.Show();
            }
            else
            {
                // In the powered-on state, the view model's alert text becomes the dialog title
                // with an empty message. In the not-powered-on state, the adapter is enabled
                // without asking. Any other state does nothing.
                if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.BluetoothHelperStatePoweredOn)
                {
                    PresentAlert(Vm.TextBluetoothAlert, "");
                }
                else if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.BluetoothHelperStateNotPoweredOn)
                {
                    allowAction();
                }
            }
        }
        /// <summary>
        /// Required by FramesSequenceAnimationListener. Nothing happens when the animation stops.
        /// </summary>
        public void AnimationStopped()
        {
        }
    }
}

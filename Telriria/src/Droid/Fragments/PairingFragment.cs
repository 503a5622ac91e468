/*
 * Shows a Bluetooth pairing screen. Its title, body and button texts are bound from
 * PairingViewModel, and a frame-sequence animation is built from Vm.Animation. Pressing the button
 * checks the device's default Bluetooth adapter and BluetoothHelper's state. If there is no
 * adapter, a plain alert is shown. If Bluetooth is disabled, an allow/deny dialog is shown. If it
 * is enabled, allowAction runs directly. Allowing calls BluetoothAdapter.Enable, and denying
 * dismisses the stored dialog.
 */
using System;
using Telriria.Droid.Helpers;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BluetoothHelperComponent;
using Calligraphy;
using GalaSoft.MvvmLight.Helpers;
using static Telriria.ViewModels.PairingViewModel;
using Telriria.Droid.Base;


namespace Telriria.Droid.Fragments
{
    public class PairingFragment : BaseFragment<PairingViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        private TextView TitleTextView;
        private TextView TextTextView;
        private Button BluetoothButton;
        private ImageView animatedImage;
        /// <summary>
        /// Read in OnViewCreated from the "GoToAction" argument written by NewInstance.
        /// </summary>
        private EnableBluetoothGoToAction GoToAction;
        private FramesSequenceAnimation framesSequenceAnimation;
        /// <summary>
        /// Holds the most recent dialog shown, so that denyAction can dismiss it.
        /// </summary>
        private AlertDialog alert;
        public enum EnableBluetoothGoToAction
        {
            Default = 0,
            Reconnecting = 1,
            Back = 2
        }



        // Properties
        protected override int LayoutResource => Resource.Layout.Pairing;

        /// <summary>
        /// The enum is stored as its int value and cast back in OnViewCreated. A missing key reads
        /// back as 0, which is Default.
        /// </summary>
        public static PairingFragment NewInstance(EnableBluetoothGoToAction action = EnableBluetoothGoToAction.Default)
        {
            var args = new Bundle();
            args.PutInt("GoToAction", (int)action);

            return new PairingFragment { Arguments = args };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Init runs before the bindings are made and before Vm.Animation is read for the
            // animation.
            this.Vm.Init();
            var args = Arguments;
            if (args != null)
            {
                GoToAction = (EnableBluetoothGoToAction)args.GetInt("GoToAction");
            }

            TitleTextView = view.FindViewById<TextView>(Resource.Id.pairing_title_label);
            TextTextView = view.FindViewById<TextView>(Resource.Id.pairing_text_label);
     
            BluetoothButton = view.FindViewById<Button>(Resource.Id.pairing_button);
            animatedImage = View.FindViewById<ImageView>(Resource.Id.imageAnimated);

            this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted).ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted).ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonTextString, () => BluetoothButton.TextFormatted).ConvertSourceToTarget(this.HtmlToTextConverter);

            BluetoothButton.Click += BluetoothButton_Click;

            this.framesSequenceAnimation = new FramesSequenceAnimation(this, animatedImage, Vm.Animation);

            // A repeat count of 0 sets one-shot to false, so the animation loops. Any other count
            // makes it play once.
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
        /// The negative button runs denyAction and the positive button runs allowAction. The dialog
        /// is kept in the alert field.
        /// </summary>
        void PresentAlert(string title, string message)
        {

            // Instantiate builder variable
            var builder = new AlertDialog.Builder(Context);

            // set title
            builder.SetTitle(title);

            // set message
            builder.SetMessage(message);

            // set deny button
            builder.SetNegativeButton(Vm.TexDenyAlert, (sender, e) =>
            {
                denyAction();
            });

            // set OK button
            builder.SetPositiveButton(Vm.TextAllowAlert, (sender, e) =>
            {
                allowAction();
            });

            // Display the dialog
            alert = builder.Show();
        }

        /// <summary>
        /// Turns on the device's default Bluetooth adapter.
        /// </summary>
        void allowAction()
        {
            var btAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
            btAdapter.Enable();
        }

        void denyAction()
        {
            alert.Dismiss();
        }

        void BluetoothButton_Click(object sender, EventArgs e)
        {
            BluetoothAdapter btAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
            if (btAdapter == null)
            {
                // device doesn't support bluetooth
                AlertDialog.Builder builder = new AlertDialog.Builder(Context);
                builder.SetTitle("");
                builder.SetMessage("device doesn't support bluetooth");
                alert = builder.Show();
            }
            else
            {
                // Only the Disabled and Enabled states are handled; in any other state the press
                // does nothing.
                if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.Disabled)
                {
                    // The Bluetooth prompt text is used as the dialog title, and the message is
                    // left empty.
                    PresentAlert(Vm.TextBluetoothAlert, "");
                }
                else if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.Enabled)
                {
                    allowAction();
                }
            }
        }

        #region FramesSequenceanimationListener

        public void AnimationStopped()
        {
        }

        #endregion
    }

}

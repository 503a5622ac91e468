/*
 * Shows the Bluetooth step of the Find My Aid flow. It initialises the shared view model for the
 * Bluetooth page, binds its title, subtitle and button texts through the HTML converter, and
 * starts a header frame animation described by Vm.Animation. A tap on the button first checks the
 * device's default Bluetooth adapter, then reads the helper's current state to decide between a
 * confirmation dialog and enabling Bluetooth directly. Back presses pop to the bottom grid
 * fragment when one is registered under that tag.
 */
using System;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using BluetoothHelperComponent;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments
{
	public class EnableBluetoothFMA : BaseFragment<FindMyAidViewModel>, Helpers.FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        protected override int LayoutResource => Resource.Layout.EnableBluetoothFMA;

        TextView TitleTextView;
        TextView TextTextView;
        Button BluetoothButton;
        ImageView animatedImage;
        Helpers.FramesSequenceAnimation framesSequenceAnimation;

        AlertDialog alert;

        public static EnableBluetoothFMA NewInstance()
        {
            return new EnableBluetoothFMA
            {
                Arguments = new Bundle()
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Selects the Bluetooth page before the bindings and the animation below read texts
            // and Vm.Animation from the view model.
            Vm.Init(FMAPage.Bluetooth);

            TitleTextView = view.FindViewById<TextView>(Resource.Id.TitleTextView);
            TextTextView = view.FindViewById<TextView>(Resource.Id.TextTextView);
            BluetoothButton = view.FindViewById<Button>(Resource.Id.BluetoothButton);
            animatedImage = View.FindViewById<ImageView>(Resource.Id.HeaderImageView);


            this.AddBinding(() => Vm.TitleText, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Subtitle, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonTitleTop, () => BluetoothButton.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            BluetoothButton.Click += BluetoothButton_Click;
            framesSequenceAnimation = new Helpers.FramesSequenceAnimation(this, animatedImage, Vm.Animation);

            // A repeat count of 0 passes false to SetOneShot, and any other count passes true.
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

        public override bool OnBackPressed()
        {
            if (FragmentManager.FindFragmentByTag(nameof(StaticNavigationBottomGridFragment)) != null)
            {
                Pop(nameof(StaticNavigationBottomGridFragment), 0, true);
                return true;
            }

            return base.OnBackPressed();
        }

        void PresentAlert(string title, string message)
        {
            // The shown dialog is kept in the alert field, replacing any dialog stored there
            // earlier.
            AlertDialog.Builder alert = new AlertDialog.Builder(Context);
            alert.SetTitle(title);
            alert.SetMessage(message);

            alert.SetNegativeButton(Vm.TexDenyAlert, (sender, e) => { denyAction(); });
            alert.SetPositiveButton(Vm.TextAllowAlert, (sender, e) => { allowAction(); });
            this.alert = alert.Show();
        }

        /// <summary>
        /// Records the action in the view model before asking the default adapter to switch
        /// Bluetooth on.
        /// </summary>
        void allowAction()
        {
            Vm.TrackBluetoothAction();
            var adapter = BluetoothAdapter.DefaultAdapter;
            adapter.Enable();
        }

        void denyAction()
        {

        }

        /// <summary>
        /// The adapter check comes first, so the helper state is only consulted on hardware that
        /// has Bluetooth.
        /// </summary>
        private void BluetoothButton_Click(object sender, EventArgs e)
        {
            var adapter = BluetoothAdapter.DefaultAdapter;

            if (adapter == null)
            {
                // Device does not support Bluetooth
                var alert = new AlertDialog.Builder(Context);
                alert.SetTitle("");
                alert.SetMessage("device doesn\'t support bluetooth");
                this.alert = alert.Show();
            }
            else
            {
                // Bluetooth on but not scanning asks the user first, while the searching state
                // enables Bluetooth without a dialog. Any other helper state makes the tap do
                // nothing.
                if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.BluetoothIsOnNotScanning)
                {
                    PresentAlert(Vm.TextBluetoothAlert, "");
                }
                else if (BluetoothHelper.Instance.CurrentState == BluetoothHelperState.BluetoothSearching)
                {
                    allowAction();
                }
            }
        }

        public void AnimationStopped()
        {

        }
    }
}

/*
 * Shows the paired hearing devices page: a heading, description and action button bound from
 * MyDeviceViewModel, plus a row with left and right device entries. Each side appears only when
 * the view model reports a name for it, and the whole row is hidden when nothing is paired.
 * OnResume compares the paired state with the one last drawn and re-initializes the view model
 * when it changed. The view model can raise a confirmation dialog. Confirming it forgets the
 * pairing and redraws the row, and on success it navigates to the unpairing tutorial.
 */
using System;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;


namespace Telriria.Droid.Fragments.SettingsNavigation
{
    public class MyDeviceFragment : BaseFragment<MyDeviceViewModel>
    {
        SdkManager.HearingSystemFittingConfiguration DeviceType;
        Android.App.AlertDialog Alert;
        TextView description;
        LinearLayout DevicesLayout;
        LinearLayout LeftLayout;
        ImageView LeftDeviceImage;
        TextView LeftDeviceName;
        View LeftLineView;
        LinearLayout RightLayout;
        ImageView RightDeviceImage;
        TextView RightDeviceName;
        View RightLineView;
        /// <summary>
        /// Paired state last drawn by SetTextAndLayout. Starting at true means a first resume while
        /// unpaired counts as a change and runs Init again.
        /// </summary>
        bool lastConnectionState = true;

        protected override int LayoutResource => Resource.Layout.FragmentMyDevice;

        public static MyDeviceFragment NewInstance()
        {
            MyDeviceFragment fragment = new MyDeviceFragment();

            fragment.Arguments = new Bundle();

            return fragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs before the bindings and the DeviceType read, since both take their values
            // from the view model.
            Vm.Init();
            TextView pageTitle = view.FindViewById<TextView>(Resource.Id.title_page);
            description = view.FindViewById<TextView>(Resource.Id.desc_device);
            DevicesLayout = view.FindViewById<LinearLayout>(Resource.Id.layoutFitting);
            LeftLayout = view.FindViewById<LinearLayout>(Resource.Id.left_hearing_device);
            LeftDeviceImage = view.FindViewById<ImageView>(Resource.Id.image_front_device);
            LeftDeviceName = view.FindViewById<TextView>(Resource.Id.first_device_name);
            LeftLineView = view.FindViewById(Resource.Id.left_line_view);
            RightLayout = view.FindViewById<LinearLayout>(Resource.Id.right_hearing_device);
            RightDeviceImage = view.FindViewById<ImageView>(Resource.Id.image_device_two);
            RightDeviceName = view.FindViewById<TextView>(Resource.Id.second_device_name);
            RightLineView = view.FindViewById(Resource.Id.right_line_view);
            Button button = view.FindViewById<Button>(Resource.Id.btn_update);

            DeviceType = Vm.DeviceType;

            this.AddBinding(() => Vm.Heading, pageTitle, () => pageTitle.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Description, description, () => description.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonText, button, () => button.TextFormatted).ConvertSourceToTarget(HtmlToTextConverter);

            // Both device images are fixed drawables; only the names and visibility change with
            // the pairing.
            LeftDeviceImage.SetBackgroundResource(Resource.Drawable.front_hearing_aids);
            RightDeviceImage.SetBackgroundResource(Resource.Drawable.hearing_aids_light);

            // Removing before adding keeps a single subscription if OnViewCreated runs again on
            // the same fragment, so one event does not open two dialogs; the Click handler below
            // uses the same pattern.
            Vm.ShowConfirmationAlert -= Vm_ShowConfirmationAlert;
            Vm.ShowConfirmationAlert += Vm_ShowConfirmationAlert;

            DevicesLayout.Click -= ClickRowHA;
            DevicesLayout.Click += ClickRowHA;

            // The command is attached only when the view model supplies one; otherwise this method
            // gives the button no click action.
            if (Vm.ButtonPressed != null)
                button.SetCommand(nameof(button.Click), Vm.ButtonPressed);
        }

        /// <summary>
        /// Tapping the device row asks the view model to navigate to the item with this key.
        /// </summary>
        void ClickRowHA(object sender, EventArgs e) => Vm.GoTo("services_ha_info");


        public override void OnResume()
        {
            base.OnResume();
            // Example: lastConnectionState is true and IsPaired now returns false, so Init reloads
            // the view model, the row is hidden and lastConnectionState becomes false; the call
            // after the block then draws the same state again.
            if (lastConnectionState != Vm.IsPaired())
            {
                Vm.Init();
                SetTextAndLayout();
            }
            SetTextAndLayout();
        }

        /// <summary>
        /// Redraws the device row from the current pairing and records the result in
        /// lastConnectionState. When paired, each side and its divider line are visible only with a
        /// non-null name, so a single paired device shows one entry.
        /// </summary>
        private void SetTextAndLayout()
        {
            if (Vm.IsPaired())
            {
                lastConnectionState = true;
                DevicesLayout.Visibility = ViewStates.Visible;

                if (Vm.LeftDeviceName != null)
                {
                    LeftDeviceName.Text = Vm.LeftDeviceName;
                    LeftLayout.Visibility = ViewStates.Visible;
                    LeftLineView.Visibility = ViewStates.Visible;
                }
                else
                {
                    LeftLayout.Visibility = ViewStates.Gone;
                    LeftLineView.Visibility = ViewStates.Gone;
                }
                if (Vm.RightDeviceName != null)
                {
                    RightDeviceName.Text = Vm.RightDeviceName;
                    RightLayout.Visibility = ViewStates.Visible;
                    RightLineView.Visibility = ViewStates.Visible;
                }
                else
                {
                    RightLayout.Visibility = ViewStates.Gone;
                    RightLineView.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                lastConnectionState = false;
                DevicesLayout.Visibility = ViewStates.Gone;
            }
        }

        void Vm_ShowConfirmationAlert()
        {
            // Title, message and button texts come from label provider keys; the positive button
            // runs RemoveEvent and the negative one runs CancelEvent.
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this.Context);

            builder.SetTitle(App.LabelProvider.Get("SET_59"));
            builder.SetMessage(App.LabelProvider.Get("SET_60"));
            builder.SetPositiveButton(App.LabelProvider.Get("SET_61"), RemoveEvent);
            builder.SetNegativeButton(App.LabelProvider.Get("SET_62"), CancelEvent);

            // Kept in a field so CancelEvent can dismiss this dialog.
            Alert = builder.Show();
        }

        void CancelEvent(object sender, Android.Content.DialogClickEventArgs e)
        {
            Alert.Dismiss();
        }

        /// <summary>
        /// Awaits the unpairing, then redraws the row whatever the result, so a failed attempt
        /// still refreshes the layout; only Success moves on to the tutorial page.
        /// </summary>
        async void RemoveEvent(object sender, Android.Content.DialogClickEventArgs e)
        {
            var result = await Vm.ForgetPairingAsync();
            SetTextAndLayout();
            switch (result)
            {
                case SdkManager.TutorialForget.Success:
                    Vm.GoTo("Unpairing_tutorial");
                    break;
                case SdkManager.TutorialForget.Error:
                    break;
                default:
                    break;
            }
        }

        void Vm_ShowInstructions(MenuItem menuItem) { }

        public override void OnDestroyView()
        {
            // Calls the view model's TrackConnectState before the base class tears the view down.
            Vm.TrackConnectState();
            base.OnDestroyView();
        }

    }
}

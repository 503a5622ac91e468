/*
 * Presents the firmware-reset prompt as a dialog whose title, body and two button labels come from
 * RfuDialogResetViewModel. The reset button records tracking, dismisses the dialog and, after a
 * short delay, starts the remote firmware activity on the captured host activity. The book button
 * records tracking, dismisses the dialog and asks HomeActivity to navigate to the store locator.
 * The close image tracks an exit and dismisses the dialog the same way.
 */
using System;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.RemoteFirmwareUpdate;
using Android.OS;
using Android.Views;
using Android.Widget;
using Telriria.ViewModels;
using Android.Content;
using Telriria.Droid.Activities.RemoteFirmware;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;
using Telriria.ViewModels.HomePage.HomePageWidget;
using SdkManager;
using Android.App;
using Telriria.Droid.Activities;
using System.Threading.Tasks;

namespace Telriria.Droid.Fragments.RemoteFirmwareUpdate
{
    public class RemoteFirmwareDialogReset : BaseDialogFragment<RfuDialogResetViewModel>
    {
        protected override int LayoutResource => Resource.Layout.fragment_remote_firmware_reset_dialog;
        
        private Button ResetButton;

        public static RemoteFirmwareDialogReset NewInstance()
        {
            return new RemoteFirmwareDialogReset();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ImageView buttonClose = view.FindViewById<ImageView>(Resource.Id.buttonClose);
            TextView titleView = view.FindViewById<TextView>(Resource.Id.titleText);
            TextView subtitleView = view.FindViewById<TextView>(Resource.Id.subtitleText);
            ResetButton = view.FindViewById<Button>(Resource.Id.resetButton);
            Button bookButton = view.FindViewById<Button>(Resource.Id.bookButton);

            // Each of the four bindings copies view-model text one way into the view's
            // TextFormatted after HtmlToTextConverter. The ?. skips setting the converter when
            // AddBinding returns null.
            this.AddBinding(
                () => Vm.TitleText,
                titleView,
                () => titleView.TextFormatted,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay,
                null,
                null)?.ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(
                () => Vm.BodyText,
                subtitleView,
                () => subtitleView.TextFormatted,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay,
                null,
                null)?.ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(
                () => Vm.ButtonResetText,
                ResetButton,
                () => ResetButton.TextFormatted,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay,
                null,
                null)?.ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(
                () => Vm.ButtonBookText,
                bookButton,
                () => bookButton.TextFormatted,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay,
                null,
                null)?.ConvertSourceToTarget(HtmlToTextConverter);

            // Removing the handler first keeps OpenRfuActivity subscribed only once even if this
            // runs again for the same button, so one tap never starts the activity twice.
            ResetButton.Click -= OpenRfuActivity;
            ResetButton.Click += OpenRfuActivity;

            bookButton.Click += ButtonBookAppointmentAction;

            buttonClose.Click += (sender, e) =>
            {
                // The exit is tracked before the dialog is dismissed, matching the order used on
                // the reset and book paths.
                Vm.TrackActionExitPage();
                OnBackPressed();
            };
        }

        private void OpenRfuActivity(object sender, EventArgs e)
        {
            // The tracking call and the intent are prepared while the dialog is still attached,
            // because OnBackPressed below dismisses it.
            Vm.TrackReset();
            Intent intent = RemoteFirmwareActivity.GetIntent(Activity, "remote_firmware_update_resetting_firmware");
            var activity = Activity;

            OnBackPressed();

            // The 250 ms wait lets the dismissal finish before the next screen opens. By then the
            // fragment may be detached, so the host activity captured above is used and checked on the UI thread.
            Task.Delay(250).ContinueWith(task => UiThreadRunner.Run(() =>
            {
                if (activity != null && !activity.IsFinishing)
                {
                    activity.StartActivity(intent);
                    activity.OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.cross_fade_animation_activity);
                }
            }));
        }

        private void ButtonBookAppointmentAction(object sender, EventArgs e)
        {
            Vm.TrackBookAppointment();
            // The dialog is dismissed before navigation. The ?. turns the navigation into a no-op
            // when the host is not a HomeActivity.
            OnBackPressed();
            (Activity as HomeActivity)?.GoToWithPopInclusive("store_locator_nearby_stores_list");
        }

        /// <summary>
        /// After the base handling runs, the back press is always reported as handled.
        /// </summary>
        public override bool OnBackPressed()
        {
            base.OnBackPressed();
            return true;
        }
    }
}

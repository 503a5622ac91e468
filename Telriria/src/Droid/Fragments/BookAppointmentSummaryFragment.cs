/*
 * Shows a read-only summary of an appointment request and sends the confirmation to the view
 * model. OnViewCreated looks up the labels and the confirm button, binds each one once to a view
 * model string through HtmlToTextConverter, and subscribes to the view model's alert and re-enable
 * events. Pressing confirm makes the button unclickable and calls ConfirmButtonPressed. If the
 * view model then raises ShouldPresentNetworkErrorAlert, a dialog offers either to repeat that
 * same confirm path or to close. The button becomes clickable again only when the view model
 * raises EnableConfirmButton.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Telriria.ViewModels.Base;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;
using Java.Lang;

namespace Telriria.Droid.Fragments
{
	public class BookAppointmentSummaryFragment : BaseFragment<MyAppointmentSummaryViewModel>
    {
        TextView TitleSummary;
        TextView StoreName;
        TextView DateTimeTitle;
        TextView StoreAddress;
        TextView StoreNumber;
        TextView AppointmentDate;
        TextView AudiologistName;
        TextView CustomerName;
        TextView CustomerEmail;
        TextView CustomerNumber;
        Button BtnConfirm;
        TextView AudiologistTitle;
        TextView YourDetailsTitle;
        TextView YouAreRequestingTitle;

        #region Properties
        /// <summary>
        /// Every Resource.Id looked up in OnViewCreated must exist in this layout; if one is
        /// missing, FindViewById returns null and the binding or click wiring for that view fails.
        /// </summary>
        protected override int LayoutResource => Resource.Layout.fragment_book_appointment_summary;
        #endregion
        #region .ctor

        #endregion

        #region Public Methods

        /// <summary>
        /// Inits the current fragment
        /// </summary>
        public static Android.Support.V4.App.Fragment NewInstance()
        {

            // An empty Bundle keeps Arguments non-null; this fragment reads nothing from it and
            // takes all its data from the view model.
            var fragment = new BookAppointmentSummaryFragment() { Arguments = new Bundle() };

            return fragment;
        }
        #endregion
        /// <summary>
        /// Holds the dialog last shown by PresentNetworkAlert. dismissAlert is reached only from
        /// that dialog's negative button, so this is always set by the time it is used.
        /// </summary>
        AlertDialog alert;
        /// <summary>
        /// Is called when the view for the current fragment has been created
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            TitleSummary = view.FindViewById<TextView>(Resource.Id.tvTitleBookAppointmentSummary);
            StoreName =  view.FindViewById<TextView>(Resource.Id.tvStoreNameBookAppointmentSummary);
            StoreAddress = view.FindViewById<TextView>(Resource.Id.tvStoreAddressBookAppointmentSummary);
            StoreNumber = view.FindViewById<TextView>(Resource.Id.tvStoreNumberBookAppointmentSummary);
            AppointmentDate = view.FindViewById<TextView>(Resource.Id.tvDateTimeBookAppointmentSummary);
            AudiologistName = view.FindViewById<TextView>(Resource.Id.tvAudiologistNameBookAppointmentSummary);
            CustomerName = view.FindViewById<TextView>(Resource.Id.tvCustomerNameBookAppointmentSummary);
            CustomerEmail = view.FindViewById<TextView>(Resource.Id.tvCustomerEmailBookAppointmentSummary);
            CustomerNumber = view.FindViewById<TextView>(Resource.Id.tvCustomerNumberBookAppointmentSummary);
            BtnConfirm = view.FindViewById<Button>(Resource.Id.btn_confirm_book_appointment_summary);
            DateTimeTitle = view.FindViewById<TextView>(Resource.Id.tvDateTimeHeaderBookAppointmentSummary);
            AudiologistTitle = view.FindViewById<TextView>(Resource.Id.tvAudiologistHeaderBookAppointmentSummary);
            YourDetailsTitle = view.FindViewById<TextView>(Resource.Id.tvYourDetailsHeaderBookAppointmentSummary);
            YouAreRequestingTitle = view.FindViewById<TextView>(Resource.Id.tvYouAreRequestingHeaderBookAppointmentSummary);

            // OneTime copies each view model value into its label once, when the binding is made,
            // and the converter turns HTML markup into styled text. Later changes to these view
            // model properties do not reach the screen.
            this.AddBinding(() => Vm.StoreName, () => StoreName.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.StoreAdress, () => StoreAddress.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.StorePhoneNumber, () => StoreNumber.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Date, () => AppointmentDate.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.EmployeeName, () => AudiologistName.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.AccountName, () => CustomerName.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.AccountMail, () => CustomerEmail.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.AccountPhone, () => CustomerNumber.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.SectionTitle, () => TitleSummary.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TitleDateText, () => DateTimeTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TitleAudioText, () => AudiologistTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TitleDetailText, () => YourDetailsTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ConfirmButtonText, () => BtnConfirm.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TitleLabelText, () => YouAreRequestingTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            BtnConfirm.Click += new SingleClickListener(BtnConfirm_Click, 1500).OnClick;
            // The view model supplies a title and message, and PresentNetworkAlert turns them into
            // a retry or cancel dialog.
            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;
            // This is the only code that makes the button clickable again after BtnConfirm_Click
            // has disabled it.
            Vm.EnableConfirmButton += () => BtnConfirm.Clickable = true;
        }



        void PresentNetworkAlert(string title, string message)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            // Retry runs the full confirm path with null sender and args, which BtnConfirm_Click
            // ignores. It therefore disables the button and calls ConfirmButtonPressed exactly as
            // a tap does.
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) => BtnConfirm_Click(null, null));
            // Cancel only closes the dialog and does not change whether the confirm button is
            // clickable.
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) => dismissAlert());
            alert = builder.Show();
        }

        void dismissAlert()
        {
            alert.Dismiss();
        }
        private void BtnConfirm_Click(object sender, EventArgs e)
        {
            // Clickable is cleared before the view model call, so further taps are not handled
            // until the view model raises EnableConfirmButton.
            BtnConfirm.Clickable = false;
            Vm.ConfirmButtonPressed();
        }

    }
}

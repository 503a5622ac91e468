/*
 * Shows the stored account's personal details as read-only rows. The labels come from
 * SettingsPersonalInformationViewModel, and editing is offered through both a button and a toolbar
 * icon owned by ParentMainFragment. OnViewCreated finds the views, prefills the view model, binds
 * values and labels, sets up the parent's toolbar icon, and hides rows whose stored value is
 * empty. Leaving through edit or back restores the toolbar icon and unsubscribes this fragment's
 * handler. The toolbar belongs to the parent, so a handler left attached would keep firing after
 * this screen is gone.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Fragments.SettingsNavigation;
using Telriria.Droid.Base;
using Android.Content;
using Telriria.ViewModels;

namespace Telriria.Droid.Fragments
{
    public class PersonalInformationFragment : BaseFragment<SettingsPersonalInformationViewModel>
    {
        private TextView FirstName, LastName, Email, Telephone, StartHearingAid, StartHearingAidTitle,
                         FirstNameTitle, LastNameTitle, EmailTitle, PhoneTitle, MainTitle, MainInfo;
        private Button EditInformation;
        private LinearLayout layout_firstname, layout_lastname, layout_email, layout_phone, layout_hearingtime;
        /// <summary>
        /// Read from the "FromEditOrNew" argument, defaulting to false, and set to true when
        /// editing starts.
        /// </summary>
        bool FromEditOrNew;
        /// <summary>
        /// Creates the fragment with an empty Bundle so that Arguments is non-null when
        /// OnViewCreated reads it.
        /// </summary>
        public static Fragment NewInstance()
        {
            var bundle = new Bundle();

            var rewardssFragment = new PersonalInformationFragment { Arguments = bundle };

            return rewardssFragment;
        }

        protected override int LayoutResource => Resource.Layout.Settings_PersonalInformationNew;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // GetBoolean returns false when the key was never put into the bundle.
            FromEditOrNew = Arguments.GetBoolean("FromEditOrNew", false);

            FirstName = view.FindViewById<TextView>(Resource.Id.settings_personal_firstnameTextView);
            LastName = view.FindViewById<TextView>(Resource.Id.settings_personal_lastnameTextView);
            Email = view.FindViewById<TextView>(Resource.Id.settings_personal_emailTextView);
            Telephone = view.FindViewById<TextView>(Resource.Id.settings_personal_phoneTextView);
            MainInfo = view.FindViewById<TextView>(Resource.Id.settings_personal_topText);
            StartHearingAid = view.FindViewById<TextView>(Resource.Id.settings_personal_hearingTimeTextView);
            StartHearingAidTitle = view.FindViewById<TextView>(Resource.Id.settings_personal_hearingTimeTitle);
            FirstNameTitle = view.FindViewById<TextView>(Resource.Id.settings_personal_firstnameTitleTextView);
            LastNameTitle = view.FindViewById<TextView>(Resource.Id.settings_personal_lastnameTitleTextView);
            EmailTitle = view.FindViewById<TextView>(Resource.Id.settings_personal_emailTitleTextView);
            PhoneTitle = view.FindViewById<TextView>(Resource.Id.settings_personal_phoneTitleTextView);
            MainTitle = view.FindViewById<TextView>(Resource.Id.settings_personal_mainTitle);

            EditInformation = view.FindViewById<Button>(Resource.Id.settings_personal_editInformation);

            layout_firstname = view.FindViewById<LinearLayout>(Resource.Id.settings_personal_nameLayout);
            layout_lastname = view.FindViewById<LinearLayout>(Resource.Id.settings_personal_lastnameLayout);
            layout_email = view.FindViewById<LinearLayout>(Resource.Id.settings_personal_emailLayout);
            layout_phone = view.FindViewById<LinearLayout>(Resource.Id.settings_personal_phoneLayout);
            layout_hearingtime = view.FindViewById<LinearLayout>(Resource.Id.settings_personal_hearingTimeLayout);

            // Prefill runs before the bindings are created, so the first push to each view already
            // carries the prefilled values.
            this.Vm.Prefill();


            // The account values and their labels are bound with the same HtmlToTextConverter,
            // which turns HTML into formatted text for the views.
            this.AddBinding(() => Vm.FirstName, () => FirstName.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
               .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.LastName, () => LastName.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
               .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.Email, () => Email.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
               .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.PhoneNumber, () => Telephone.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
               .ConvertSourceToTarget(this.HtmlToTextConverter);

            this.AddBinding(() => Vm.FirstNamePlaceHolder, () => FirstNameTitle.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
               .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.LastNamePlaceHolder, () => LastNameTitle.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
              .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.EmailPlaceholder, () => EmailTitle.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
               .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => Vm.PhoneNumberPlaceholder, () => PhoneTitle.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
              .ConvertSourceToTarget(this.HtmlToTextConverter);

            this.AddBinding(() => Vm.MainTitle, () => MainTitle.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
          .ConvertSourceToTarget(this.HtmlToTextConverter);

            this.AddBinding(() => Vm.HearingAidTimeLabel, () => StartHearingAidTitle.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
            .ConvertSourceToTarget(this.HtmlToTextConverter);

            this.AddBinding(() => Vm.TopLabel, () => MainInfo.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
            .ConvertSourceToTarget(this.HtmlToTextConverter);

            this.AddBinding(() => Vm.ButtonLabelEdit, () => EditInformation.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.TwoWay)
            .ConvertSourceToTarget(this.HtmlToTextConverter);

            EditInformation.Click += EditInformation_Click;
            // The toolbar button belongs to the parent fragment and is shared. This subscription
            // is removed again in EditInformation_Click and in OnBackPressed.
            ParentMainFragment.ImageButtonToolbar.SetImageResource(Resource.Drawable.icon_edit_out_ui2);
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Visible;
            ParentMainFragment.ImageButtonToolbar.Click += EditInformation_Click;
            // This text must be set before HideFieldsForEmptyInfo, which decides whether to hide
            // the hearing-time row from StartHearingAid.Text.
            StartHearingAid.Text = HearingAidTimeMethods.GetString();
            HideFieldsForEmptyInfo();
        }
        /// <summary>
        /// Emptiness is judged from the account in storage, not from the view model. If no account
        /// is stored, the null-conditional reads give null, so all four account rows are hidden.
        /// Rows are only ever hidden here, never shown again.
        /// </summary>
        public void HideFieldsForEmptyInfo()
        {
            Telriria.Models.Account account = MyStorageManager.RetrieveAccount();

            if (string.IsNullOrEmpty(account?.FirstName))
            {
                layout_firstname.Visibility = ViewStates.Gone;
            }
            if (string.IsNullOrEmpty(account?.LastName))
            {
                layout_lastname.Visibility = ViewStates.Gone;
            }
            if (string.IsNullOrEmpty(account?.Email))
            {
                layout_email.Visibility = ViewStates.Gone;
            }
            if (string.IsNullOrEmpty(account?.PhoneNumber))
            {
                layout_phone.Visibility = ViewStates.Gone;
            }
            if (string.IsNullOrEmpty(StartHearingAid.Text))
            {
                layout_hearingtime.Visibility = ViewStates.Gone;
            }
        }

        private void EditInformation_Click(object sender, System.EventArgs e)
        {
            Android.Support.V4.App.Fragment fragment = PersonalInformationEditFragment.NewInstance();
            fragment.Arguments.PutBoolean("NoInfo", false);
            FromEditOrNew = true;
            // Navigation to the editor goes through the view model.
            this.Vm.NavigateToAccountEditor();

            // Resets the parent's toolbar to the up icon, hides it, and detaches this fragment's
            // handler so a later tap does not reopen the editor.
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Gone;
            ParentMainFragment.ImageButtonToolbar.SetImageResource(Resource.Drawable.Up_icon_ui2);
            ParentMainFragment.ImageButtonToolbar.Click -= EditInformation_Click;
        }

        /// <summary>
        /// Pops back to SettingsRecyclerFragment, then applies the same toolbar reset as the edit
        /// path before returning true.
        /// </summary>
        public override bool OnBackPressed()
        {
            Pop(nameof(SettingsRecyclerFragment), 0);
            ParentMainFragment.ImageButtonToolbar.Visibility = ViewStates.Gone;
            ParentMainFragment.ImageButtonToolbar.SetImageResource(Resource.Drawable.Up_icon_ui2);
            ParentMainFragment.ImageButtonToolbar.Click -= EditInformation_Click;
            return true;
        }
    }
}

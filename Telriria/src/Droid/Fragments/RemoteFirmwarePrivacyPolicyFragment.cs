/*
 * Shows the terms acceptance step of the remote firmware update. After Vm.Init, view model texts
 * are bound through HTML conversion. The next button's enabled state and the checkbox's checked
 * state follow the view model one way. Tapping the terms text opens a policy dialog fragment over
 * the update container through OpenModal, and the next button hands control to Vm.ButtonAction.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Telriria.Droid.Fragments.RemoteFirmwareUpdate;
using Telriria.Droid.Activities.RemoteFirmware;
using Telriria.Helpers;

namespace Telriria.Droid.Fragments
{
    public class RemoteFirmwarePrivacyPolicyFragment : BaseFragment<RemoteFirmwareUpdateViewModel>
    {
        TextView TitleTextView, TextTextView,PrivacyPolicyTermsText;
        private CheckBox TermsCheck;
        private ImageView TopImage;
        private Button nextPage;
        protected override int LayoutResource => Resource.Layout.fragment_remote_firmware_update_privacy_policy;

        public static RemoteFirmwarePrivacyPolicyFragment NewInstance()
        {
            return new RemoteFirmwarePrivacyPolicyFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs before the bindings are created, so they start from the initialised
            // values.
            Vm.Init();

            TitleTextView = view.FindViewById<TextView>(Resource.Id.Title);
            TextTextView = view.FindViewById<TextView>(Resource.Id.Text);
            PrivacyPolicyTermsText = view.FindViewById<TextView>(Resource.Id.PrivacyPolicyTermsText);
            TermsCheck = view.FindViewById<CheckBox>(Resource.Id.TermsCheck);
            TopImage = view.FindViewById<ImageView>(Resource.Id.TopImage);
            nextPage=view.FindViewById<Button>(Resource.Id.ButtonAction);

            AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.CheckBoxTermsText, () => PrivacyPolicyTermsText.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            AddBinding(() => Vm.Buttontext, () => nextPage.TextFormatted, BindingMode.TwoWay)
                .ConvertSourceToTarget(HtmlToTextConverter);
            // One-way: the view model alone decides when the next button can be pressed.
            AddBinding(() => Vm.ButtonPrivacyPolicyEnabled, () => nextPage.Enabled, BindingMode.OneWay);
            // One-way: the checkbox mirrors FirstFieldAccepted, and this fragment writes nothing
            // from the checkbox back to the view model.
            AddBinding(() => Vm.FirstFieldAccepted, () => TermsCheck.Checked, BindingMode.OneWay);

            nextPage.Click += (sender, e) => {
                Vm.ButtonAction();
            };

            PrivacyPolicyTermsText.Click += (sender, e) =>
            {
                // The dialog receives the terms title and text as read from the view model at the
                // moment of the tap.
                OpenModal(RemoteFirmwareDialogPolicy.NewInstance(Vm.TermsAndConditionTitleString, Vm.TermsAndConditionTextString));
            };
        }

        /// <summary>
        /// Adds the fragment on top of the firmware update container and records it on the back
        /// stack under its type name, so Back removes it and reveals this page again. It does
        /// nothing when the host activity is not a RemoteFirmwareActivity, because that container
        /// belongs to that activity.
        /// </summary>
        public void OpenModal(Fragment fragment)
        {
            if (!(Activity is RemoteFirmwareActivity activity)) return;
            var fragmentTransaction = activity.SupportFragmentManager.BeginTransaction();
            // The four animations are enter, exit, pop-enter and pop-exit, so the dialog fades
            // both when it opens and when Back removes it.
            fragmentTransaction.SetCustomAnimations(Resource.Animation.fade_in, Resource.Animation.fade_out,
                Resource.Animation.fade_in, Resource.Animation.fade_out);
            // Add, not Replace: this page stays in place underneath the dialog.
            fragmentTransaction.Add(Resource.Id.remote_firmware_update_fragment_container, fragment, fragment.GetType().Name)
                .AddToBackStack(fragment.GetType().Name);
            try
            {
                fragmentTransaction.Commit();
            }
            catch (IllegalStateException) // может случится
            {
                // The same steps are rebuilt on a fresh transaction instead of committing the
                // first one again.
                this.Log($"CommitAllowingStateLoss in modal this: {GetType().Name} new: {fragment.GetType().Name} ");
                var retryTransaction = activity.SupportFragmentManager.BeginTransaction();
                retryTransaction.SetCustomAnimations(Resource.Animation.fade_in, Resource.Animation.fade_out,
                    Resource.Animation.fade_in, Resource.Animation.fade_out);
                retryTransaction.Add(Resource.Id.remote_firmware_update_fragment_container, fragment, fragment.GetType().Name)
                    .AddToBackStack(fragment.GetType().Name);
                // The dialog is still shown, but if the activity's state was already saved, this
                // addition may be missing after the activity is restored.
                retryTransaction.CommitAllowingStateLoss();
            }
        }
    }
}

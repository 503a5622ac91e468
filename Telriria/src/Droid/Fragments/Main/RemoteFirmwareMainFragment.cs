/*
 * Hosts the remote firmware update flow, opened at the page key passed to NewInstance. When the
 * last child's view model is a RemoteFirmwareUpdateViewModel, its CloseButtonVisibility is
 * watched: once false, the close button and up navigation are hidden and the back key is ignored.
 * Otherwise the back key finishes the activity.
 */
using System;
using System.Linq.Expressions;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Android.Support.V4.Content;
using GalaSoft.MvvmLight.Helpers;
using Binding = GalaSoft.MvvmLight.Helpers.Binding;

namespace Telriria.Droid.Fragments.Main
{
    public class RemoteFirmwareMainFragment : BaseHomeModalMainFragment
    {
        static readonly string keyConst = "keyNavigation";
        /// <summary>
        /// Kept so InitActionBar can detach the previous binding before creating a new one.
        /// </summary>
        GalaSoft.MvvmLight.Helpers.Binding<bool, bool> TopBarClose;
        RemoteFirmwareUpdateViewModel RFUViewModel;
        /// <summary>
        /// Set by HideCloseButton; while true OnBackPressed does nothing yet still reports the
        /// press as handled.
        /// </summary>
        bool disableBackPressed;
        public static RemoteFirmwareMainFragment NewInstance(string keyNavigation)
        {
            var bnd = new Bundle();
            bnd.PutString(keyConst, keyNavigation);
            return new RemoteFirmwareMainFragment
            {
                Arguments = bnd,
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        protected override void InitActionBar()
        {
            base.InitActionBar();
            // Runs on each action bar setup, so the watched view model follows the current last
            // child; a non-matching one returns early and keeps the previous binding.
            LastFragmentVM = MvvmBaseFragment<MyBaseViewModel>.GetVm(LastFragment);
            RFUViewModel = LastFragmentVM as RemoteFirmwareUpdateViewModel;
            if (RFUViewModel == null)
                return;
            TopBarClose?.Detach();
            TopBarClose = this.AddBinding(() => RFUViewModel.CloseButtonVisibility, BindingMode.OneWay)
                .WhenSourceChanges(HideCloseButton);
        }

        private void HideCloseButton()
        {
            if (RFUViewModel != null && closeButton != null && RFUViewModel.CloseButtonVisibility == false)
            {
                closeButton.Visibility = ViewStates.Gone;
                ActionBar.SetDisplayHomeAsUpEnabled(false);
                ActionBar.SetDisplayShowHomeEnabled(false);
                disableBackPressed = true;
            }
            else {
                // Visibility true clears the flag but leaves the button and up navigation as they
                // were.
                disableBackPressed = false;
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var keyNav = Arguments.GetString(keyConst);
            // Expects a non-null key, since Equals is called on it; only the resume key passes
            // true as the extra GoTo argument.
            if (keyNav.Equals("remote_firmware_update_resume_start"))
            {
                Vm.GoTo(keyNav, Telriria.NavigationModel.NavigationType.NoAnimation, "", true);
            }
            else
            {
                Vm.GoTo(keyNav, Telriria.NavigationModel.NavigationType.NoAnimation, "");
            }
        }

        public override void CloseButtonAction()
        {
            // Tracks the exit before the base close, only when a firmware view model was found.
            RFUViewModel?.TrackActionExitPage();
            base.CloseButtonAction();
        }

        public override bool OnBackPressed()
        {
            if (!disableBackPressed)
            {
                Activity.Finish();
            }
            return true;
        }
    }
}

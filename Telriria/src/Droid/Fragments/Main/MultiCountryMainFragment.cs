/*
 * Hosts a multi-country flow, or a privacy policy page, in a container with a toolbar and a
 * separate close button. NewInstance stores a navigation key in the fragment arguments, and
 * OnViewCreated reads it back and pushes that page. Each time the action bar is set up, the view
 * model of the top child fragment is examined. A MultiCountryViewModel gets one-way bindings for
 * the title, the toolbar's visibility and the close-versus-back choice. A PrivacyPolicyViewModel
 * gets a binding for its close button only. OnBackPressed and the close button use the same logic,
 * which depends on which of the two view models was found.
 */
using System;
using Telriria.Droid.Base;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Android.Widget;
using static Telriria.Droid.Helpers.MvvmLightExtensions;

namespace Telriria.Droid.Fragments.Main
{
    public class MultiCountryMainFragment : BaseMainFragment
    {
        private GalaSoft.MvvmLight.Helpers.Binding<string, string> TitleBinding;
        private GalaSoft.MvvmLight.Helpers.Binding<bool, bool> TopBarBinding;
        private GalaSoft.MvvmLight.Helpers.Binding<bool, bool> TopBarButtonBinding;
        private PrivacyPolicyViewModel PrivacyPolicyViewModel { get; set; }
        protected override int LayoutResource => Resource.Layout.FrameLayout_MultiCountry;
        protected override int ToolbarResource => Resource.Id.toolbarHome;
        public MultiCountryViewModel MultiCountryViewModel { get; set; }
        /// <summary>
        /// Bundle key that links NewInstance to OnViewCreated, so both must use this same name.
        /// </summary>
        static string keyConst = "keyNavigationMC";
        private ImageButton closeButton;

        public override int FragmentContainerLayoutId => Resource.Id.LinearLayout_Main;
        protected override void InitActionBar()
        {

            // Without an action bar or a child fragment there is nothing to bind, so the bindings
            // are left as they are.
            if (ActionBar == null || LastFragment == null)
            {
                return;
            }

            LastFragmentVM = GetVm(LastFragment);

            MultiCountryViewModel = LastFragmentVM as MultiCountryViewModel;

            // Any view model that is neither of the two known types gets no bindings at all.
            if (MultiCountryViewModel == null)
            {
                PrivacyPolicyViewModel = LastFragmentVM as PrivacyPolicyViewModel;
                if(PrivacyPolicyViewModel != null)
                    this.TopBarButtonBinding = this.AddBinding(() => PrivacyPolicyViewModel.IsCloseButtonHidden,
                       GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false).WhenSourceChanges(ShowClosePrivacy);
                return;
            }
            // Old bindings are detached before new ones are made, so callbacks for a child view
            // model that has been replaced stop firing.
            TitleBinding?.Detach();
            TopBarBinding?.Detach();
            TopBarButtonBinding?.Detach();
            TitleBinding = this.AddBinding(() => LastFragmentVM.Title, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, null, null).WhenSourceChanges(OnTitleChanged);
            TopBarBinding = this.AddBinding(() => MultiCountryViewModel.TopBarVisibility,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false).WhenSourceChanges(TopBarVisibility);
            TopBarButtonBinding = this.AddBinding(() => MultiCountryViewModel.showCloseHideBack,
                GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false).WhenSourceChanges(ShowCloseHideBack);



        }
        /// <summary>
        /// Runs only when the top fragment implements IBackHandler and the close button was found.
        /// True shows the close button and hides the home/up arrow. False hides the close button
        /// and shows an up arrow that uses the fragment's BackButtonImage.
        /// </summary>
        void ShowCloseHideBack()
        {
            var currentFrag = LastFragment as IBackHandler;

            if (currentFrag != null && closeButton != null)
            {
                if (MultiCountryViewModel.showCloseHideBack)
                {
                    closeButton.Visibility = ViewStates.Visible;
                    ActionBar.SetDisplayHomeAsUpEnabled(false);
                    ActionBar.SetDisplayShowHomeEnabled(false);
                }
                else
                {
                    closeButton.Visibility = ViewStates.Gone;
                    ActionBar.SetHomeAsUpIndicator(currentFrag.BackButtonImage);
                    ActionBar.SetDisplayHomeAsUpEnabled(true);
                    ActionBar.SetDisplayShowHomeEnabled(true);
                }
            }
        }

        /// <summary>
        /// Runs only while the privacy view model allows the close button. It then shows the
        /// toolbar and the close button and hides the up arrow. It never hides them again.
        /// </summary>
        void ShowClosePrivacy()
        {
            var currentFrag = LastFragment as IBackHandler;

            if (currentFrag != null && closeButton != null && !PrivacyPolicyViewModel.IsCloseButtonHidden)
            {
                ActionBar?.Show();
                closeButton.Visibility = ViewStates.Visible;
                ActionBar.SetDisplayHomeAsUpEnabled(false);
                ActionBar.SetDisplayShowHomeEnabled(false);
            }
        }
        /// <summary>
        /// Always reports the back press as handled, except when it is passed to the base class. On
        /// the privacy path with the close button allowed, or with no view model found at all, it
        /// notifies the view model (if there is one) and finishes the activity. On the
        /// multi-country path, a visible toolbar that shows the close button runs the close action,
        /// and a visible toolbar that shows the back arrow lets the base class handle it. A hidden
        /// toolbar swallows the press.
        /// </summary>
        public override bool OnBackPressed()
        {
            if(MultiCountryViewModel == null)
            {
                if (!(PrivacyPolicyViewModel?.IsCloseButtonHidden ?? false))
                {
                    PrivacyPolicyViewModel?.PrivacyPolicyCloseButtonTapped();
                    Activity.Finish();
                }
                return true;
            }
            else
                if (MultiCountryViewModel.TopBarVisibility && MultiCountryViewModel.showCloseHideBack)
                {
                    MultiCountryViewModel.CloseButton_tapped();
                }
                else if (MultiCountryViewModel.TopBarVisibility)
                {
                    return base.OnBackPressed();
                }
            return true;
        }
        void TopBarVisibility()
        {

            if (MultiCountryViewModel.TopBarVisibility)
            {
                ActionBar?.Show();
            }
            else
            {
                ActionBar?.Hide();
            }
        }
        public static MultiCountryMainFragment NewInstance(string keyNavigation)
        {

            var args = new Bundle();
            args.PutString(keyConst, keyNavigation);

            return new MultiCountryMainFragment()
            { Arguments = args };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Removing the handler before adding it keeps this button instance from getting two
            // handlers if this method runs twice.
            closeButton = view.FindViewById<ImageButton>(Resource.Id.closeBtn);
            closeButton.Click -= CloseButtonClick;
            closeButton.Click += CloseButtonClick;

            Vm.GoTo(Arguments.GetString(keyConst), NavigationType.Push);
        }
        /// <summary>
        /// The close button goes through OnBackPressed, so a tap on it acts exactly like back for
        /// the current view model state.
        /// </summary>
        public void CloseButtonClick(object sender, EventArgs e)
        {
            OnBackPressed();
        }

    }
}

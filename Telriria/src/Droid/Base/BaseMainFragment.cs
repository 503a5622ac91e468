/*
 * Hosts a child-fragment container under an optional toolbar and turns navigation requests into
 * fragment transactions, modals, dialogs, alerts or activity launches. OnViewCreated wires the
 * toolbar and subscribes to the push and pop events of a lazily created NavigationViewModel.
 * MyVm_OnNavigation routes each request either to a switch on the menu item's style or to a switch
 * on the descriptor's string key. Both switches usually end in GoTo or OpenModal. Those two
 * methods use the fragment's type name as both the transaction tag and the back-stack entry name.
 * The back-stack listener looks up that name to keep LastFragment, IsShowingRoot and the toolbar
 * in step with the top entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telriria.Droid.Activities;
using Telriria.Droid.Activities.RemoteFirmware;
using Telriria.Droid.Fragments;
using Telriria.Droid.Fragments.ControlCenter;
using Telriria.Droid.Fragments.Home;
using Telriria.Droid.Fragments.Main;
using Telriria.Droid.Fragments.MultiCountry;
using Telriria.Droid.Fragments.RemoteFirmwareUpdate;
using Telriria.Droid.Fragments.ServiceNavigation;
using Telriria.Droid.Fragments.SettingsNavigation;
using Telriria.Droid.Fragments.StaticNavigation;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using Telriria.ViewModels;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;

namespace Telriria.Droid.Base
{
    /// <summary>
    /// Subclasses supply the toolbar and container ids. The navigation switches also test which
    /// subclass is hosting, so the same key can produce a different screen per host.
    /// </summary>
    public abstract class BaseMainFragment : BaseFragment<MyBaseViewModel>, IShowingRootHandler, View.IOnClickListener
    {
        /// <summary>
        /// Backing field for the lazy NavigationViewModel property; it stays null until that getter
        /// first runs.
        /// </summary>
        private NavigationViewModel _NavigationViewModel;


        /// <summary>
        /// Resource id looked up in OnViewCreated. If no view with this id exists, the toolbar,
        /// action bar, title and image fields are never set.
        /// </summary>
        protected abstract int ToolbarResource { get; }
        /// <summary>
        /// Container that GoTo adds or replaces fragments in. OpenModal also uses it unless
        /// FragmentContainerModalLayoutId is overridden.
        /// </summary>
        public abstract int FragmentContainerLayoutId { get; }

        /// <summary>
        /// Defaults to the normal container, so modals stack on top of pushed screens in the same
        /// view unless a subclass overrides this.
        /// </summary>
        public virtual int FragmentContainerModalLayoutId
        {
            get { return FragmentContainerLayoutId; }
        }

        /// <summary>
        /// The fragment at the top of the child back stack. ChildFragmentManager_BackStackChanged
        /// sets it, and it is null when the stack is empty. Modal notifications, back handling and
        /// toolbar setup are forwarded to it.
        /// </summary>
        public Android.Support.V4.App.Fragment LastFragment { get; set; }
        /// <summary>
        /// Set from the top fragment in InitActionBar and cleared on every back-stack change.
        /// OnTitleChanged reads it after its delay.
        /// </summary>
        public MyBaseViewModel LastFragmentVM { get; set; }

        public static BaseMainFragment CurrentMainFragment { get; set; }

        /// <summary>
        /// Created on first access and then reused. Vm and the event subscriptions in OnViewCreated
        /// therefore share one instance.
        /// </summary>
        public NavigationViewModel NavigationViewModel
        {
            get { return _NavigationViewModel ?? (_NavigationViewModel = new NavigationViewModel()); }
        }

        /// <summary>
        /// The view model is built on first read from the shared NavigationViewModel. A subclass
        /// can replace it through the protected setter.
        /// </summary>
        public override MyBaseViewModel Vm
        {
            get
            {
                // Passing NavigationViewModel here makes the view model share the same navigation
                // object whose events this fragment listens to.
                return _Vm ?? (_Vm = ViewModelFactory.GetViewModel<MyBaseViewModel>(NavigationViewModel));
            }
            protected set
            {
                _Vm = value;
            }
        }

        private ActionBar _ActionBar;
        public ActionBar ActionBar
        {
            get { return _ActionBar; }
            set { _ActionBar = value; }
        }

        /// <summary>
        /// True while the child back stack holds at most one entry;
        /// ChildFragmentManager_BackStackChanged recomputes it on every change. OnBackPressed and
        /// InitActionBar read it.
        /// </summary>
        public bool IsShowingRoot { get; set; }

        /// <summary>
        /// Passes the modal-opened notice down to the current top fragment, if it implements
        /// IBackHandler; otherwise nothing happens.
        /// </summary>
        public override void OnModalOpened(bool blockMainFragmentTrackState = false)
        {
            (LastFragment as IBackHandler)?.OnModalOpened(blockMainFragmentTrackState);
        }

        /// <summary>
        /// Mirrors OnModalOpened: only a top fragment that implements IBackHandler hears about the
        /// modal closing.
        /// </summary>
        public override void OnModalClosed(bool triggerEvent)
        {
            (LastFragment as IBackHandler)?.OnModalClosed(triggerEvent);
        }

        private TextView _TitleText;
        public TextView TitleText
        {
            get { return _TitleText; }
            set { _TitleText = value; }
        }

        private ImageView _ImageButtonToolbar;
        public ImageView ImageButtonToolbar
        {
            get { return _ImageButtonToolbar; }
            set { _ImageButtonToolbar = value; }
        }

        /// <summary>
        /// Hooks the back-stack listener as soon as the fragment is created, so the first
        /// transaction from GoTo or OpenModal already updates LastFragment.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Child fragment
            ChildFragmentManager.BackStackChanged -= ChildFragmentManager_BackStackChanged;
            // Removing the handler first keeps it attached exactly once if OnCreate runs again on
            // the same instance, so each back-stack change is handled once.
            ChildFragmentManager.BackStackChanged += ChildFragmentManager_BackStackChanged;
        }

        /// <summary>
        /// The one-way title binding to the top view model. InitActionBar detaches it before
        /// replacing it, so only the newest top screen drives the title.
        /// </summary>
        Binding<string, string> TitleBinding;


        /// <summary>
        /// Stays null when the layout has no view with ToolbarResource. HideToolbar and ShowToolbar
        /// rely on it being set.
        /// </summary>
        private Android.Support.V7.Widget.Toolbar Toolbar;
        /// <summary>
        /// Toolbar setup runs only when the toolbar exists. Event hookup always runs, because the
        /// NavigationViewModel getter never returns null.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            //Toolbar
            Toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(ToolbarResource);

            if (Toolbar != null)
            {
                ((AppCompatActivity)Activity).SetSupportActionBar(Toolbar);
                ActionBar = ((AppCompatActivity)Activity).SupportActionBar;
                // The built-in title is hidden because the custom toolbar_title TextView shows it,
                // updated through OnTitleChanged.
                ActionBar.SetDisplayShowTitleEnabled(false);

                TitleText = view.FindViewById<TextView>(Resource.Id.toolbar_title);
                ImageButtonToolbar = view.FindViewById<ImageView>(Resource.Id.imagebutton_toolbar);

                // This fragment is the click listener, so the navigation icon goes through OnClick
                // to the activity's back handling.
                Toolbar.SetNavigationOnClickListener(this);
            }

            //MVVM
            if (NavigationViewModel != null)
            {
                // Removing before adding keeps one subscription even when the view is recreated on
                // the same fragment instance. Without it, each push would run once per extra
                // handler.
                NavigationViewModel.InvokeNavigation -= MyVm_OnNavigation;
                NavigationViewModel.InvokeNavigation += MyVm_OnNavigation;

                NavigationViewModel.InvokePopNavigation -= Vm_PopOnNavigation;
                NavigationViewModel.InvokePopNavigation += Vm_PopOnNavigation;
            }
        }

        /// <summary>
        /// Requires a toolbar found in OnViewCreated; Toolbar is null otherwise.
        /// </summary>
        public void HideToolbar()
        {
            Toolbar.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Same precondition as HideToolbar: Toolbar must have been found in OnViewCreated.
        /// </summary>
        public void ShowToolbar()
        {
            Toolbar.Visibility = ViewStates.Visible;
        }

        public override void OnResume()
        {
            base.OnResume();
            this.Log("onresume", $"OnResume");
        }

        /// <summary>
        /// Cache of the descriptors found in the nested back stacks. Null means it must be rebuilt
        /// on the next read.
        /// </summary>
        private List<NavigationDescriptor> _NavigationStack = null;
        /// <summary>
        /// Reading rebuilds the list from ChildFragmentManager when the cache is empty. Any
        /// assignment, whatever the value, just clears the cache; the back-stack listener does this
        /// on every change.
        /// </summary>
        public List<NavigationDescriptor> NavigationStack
        {
            get
            {
                if (_NavigationStack == null)
                    GetNavigationStack(ChildFragmentManager);

                return _NavigationStack;
            }
            set
            {
                _NavigationStack = null;
            }
        }

        /// <summary>
        /// Walks the back stack in entry order. For each screen it records the descriptor, then
        /// recurses into that screen's own child manager, so nested screens follow their parent.
        /// With first false, the recursion appends to the list the top-level call created.
        /// </summary>
        private void GetNavigationStack(Android.Support.V4.App.FragmentManager childFragment, bool first = true)
        {
            if (first)
            {
                _NavigationStack = new List<NavigationDescriptor>();
            }

            // Only checked after the list exists, so a null manager at the top level still leaves
            // an empty list rather than null.
            if (childFragment == null)
                return;

            for (int i = 0; i < childFragment.BackStackEntryCount; i++)
            {
                // Works because GoTo and OpenModal use the same type name as tag and entry name.
                // The lookup therefore finds the fragment behind each entry.
                var frag = childFragment.FindFragmentByTag(childFragment.GetBackStackEntryAt(i).Name);

                // Nested main fragments are skipped together with their whole subtree. Screens
                // without a descriptor are not listed, but their children still are.
                if (frag is INativeStackElement && !(frag is BaseMainFragment))
                {
                    if (((INativeStackElement)frag).NavigationDescriptor != null)
                    {
                        _NavigationStack.Add(((INativeStackElement)frag).NavigationDescriptor);
                    }

                    GetNavigationStack(frag.ChildFragmentManager, false);
                }
            }
        }

        /// <summary>
        /// Alerts show a dialog. Push, Modal and NoAnimation navigate, and any other NavType does
        /// nothing. Only a descriptor NavType of Push turns on slide animation. Whether the screen
        /// opens as a modal is decided later from the separate navigationType argument.
        /// </summary>
        public void MyVm_OnNavigation(NavigationDescriptor descriptor, NavigationType navigationType)
        {
            // When the view model's stack holds exactly one entry, the request is forced to
            // NoAnimation unless it is an alert, so the first page appears without a slide
            // and Push-based animation flags below become false.
            if (NavigationViewModel?.NavigationStack?.Count == 1 && descriptor.NavType != NavigationType.Alert)
                descriptor.NavType = NavigationType.NoAnimation;

            switch (descriptor.NavType)
            {
                case NavigationType.Alert:
                    // The first two parameters must be label keys; they are looked up through
                    // App.LabelProvider to give the message and the button text.
                    PresentAlert(App.LabelProvider.Get((string)descriptor.Parameters[0]), App.LabelProvider.Get((string)descriptor.Parameters[1]));
                    break;
                case NavigationType.Push:
                case NavigationType.Modal:
                case NavigationType.NoAnimation:
                    {
                        // A descriptor whose menu item reports HasStyle as false goes to the style
                        // switch, keyed on MenuItem.Style. A descriptor with no menu item, or with
                        // HasStyle true, goes to the string-keyed switch.
                        if (descriptor.MenuItem != null && !descriptor.MenuItem.HasStyle)
                        {
                            StyleBasedNavigationFragmentSelector(descriptor, this, descriptor.NavType == NavigationType.Push);
                        }
                        else //Static & default
                        {
                            // Example: NavType Modal with navigationType Push passes playAnimation
                            // false. Because navigationType is not Modal, the screen is pushed
                            // with a fade instead of opening as a modal.
                            NotStaticNavigationFragmentNavigator(descriptor, this, descriptor.NavType == NavigationType.Push, navigationType);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows a single-button dialog with no title. The returned dialog is stored in alert so
        /// the button callback can dismiss it.
        /// </summary>
        public void PresentAlert(string message, string buttonText)
        {
            var builder = new AlertDialog.Builder(Activity);
            builder.SetTitle("");
            builder.SetMessage(message);
            builder.SetNegativeButton(buttonText, (sender, e) =>
            {
                dismissAlert();
            });
            alert = builder.Show();
        }



        /// <summary>
        /// Holds the most recently shown alert; a new PresentAlert call replaces it.
        /// </summary>
        Android.Support.V7.App.AlertDialog alert;
        private void dismissAlert()
        {
            alert.Dismiss();
        }


        /// <summary>
        /// Pops back to the screen whose back-stack entry has this tag, leaving that screen on top.
        /// A tag that is not a string, or that no child fragment carries, finishes the whole
        /// activity.
        /// </summary>
        protected void Vm_PopOnNavigation(object tagFragment)
        {
            if (tagFragment is string tag)
            {
                if (ChildFragmentManager?.FindFragmentByTag(tag) != null)
                {
                    // Flag 0 is not inclusive, so the entries above the named one are removed and
                    // the named screen stays visible.
                    ChildFragmentManager?.PopBackStack(tag, 0);
                    return;
                }
            }
            Activity.Finish();
        }

        /// <summary>
        /// Type name of the last fragment committed by GoTo; it is only written into log messages.
        /// </summary>
        private string LastFragmentNavigatedName;
        /// <summary>
        /// Maps the menu item's style string to a screen built from that menu item. An unknown
        /// style, or an information_page under any host other than the Service or Settings main
        /// fragment, yields null and no navigation.
        /// </summary>
        public static void StyleBasedNavigationFragmentSelector(NavigationDescriptor navigationDescriptor, BaseMainFragment mainFragment, bool playAnimation)
        {
            Android.Support.V4.App.Fragment fragment = null;
            switch (navigationDescriptor.MenuItem.Style)
            {
                case "bottom_linear":
                    {
                        fragment = StaticNavigationBottomLinearFragment.NewInstance(navigationDescriptor.MenuItem);
                    }
                    break;
                case "bottom_grid":
                    {
                        fragment = StaticNavigationBottomGridFragment.NewInstance(navigationDescriptor.MenuItem);
                    }
                    break;
                case "recycler":
                    {
                        fragment = SettingsRecyclerFragment.NewInstance(navigationDescriptor.MenuItem);
                    }
                    break;
                case "information_page":
                    {
                        // The host type picks which navigation view model the generic
                        // ButtonTextFragment is bound to.
                        if (mainFragment is ServiceMainFragment)
                            fragment = ButtonTextFragment<ServicesNavigationViewModel>.NewInstance(navigationDescriptor.MenuItem);
                        else if (mainFragment is SettingsMainFragment)
                            fragment = ButtonTextFragment<SettingsNavigationViewModel>.NewInstance(navigationDescriptor.MenuItem);
                    }
                    break;
                case "text_image":
                    {
                        fragment = ImageTextFragment.NewInstance(navigationDescriptor.MenuItem);
                    }
                    break;
            }

            if (fragment == null)
                return;

            // Attaching the descriptor lets GetNavigationStack find this screen later; fragments
            // without INativeStackElement are left out of that stack.
            if (fragment is INativeStackElement iScreen)
                iScreen.NavigationDescriptor = navigationDescriptor;


            // Style-based screens always go onto the back stack, and GoTo is called with its
            // default of replacing the current fragment.
            mainFragment.GoTo(fragment, true, playAnimation);
        }

        /// <summary>
        /// Maps a descriptor's TypeId to a screen. Keys either leave a fragment for the shared
        /// tail, or they start an activity, open a modal or show a dialog themselves and return or
        /// leave fragment null. Unknown keys do nothing. The local flags set here change how the
        /// tail commits the fragment.
        /// </summary>
        protected static void NotStaticNavigationFragmentNavigator(NavigationDescriptor descriptor, BaseMainFragment mainFragment, bool playAnimation, NavigationType navigationType)
        {
            var name = descriptor.TypeId;
            Android.Support.V4.App.Fragment fragment = null;
            // When set, the tail passes this to GoTo's useAdd parameter, so the screen is added
            // over the current one instead of replacing it.
            var blockMainFragmentTrackState = false;
            // Forces the tail to open the screen as a modal even when navigationType is not Modal.
            var closeScreen = false;
            // No case changes this, so every screen that reaches GoTo is pushed onto the back
            // stack.
            var addToBackStack = true;

            switch (name)
            {
                //Home Tab ----------------------------------------------------------------
                case "control_center":
                    {
                        fragment = ControlCenterFragment.NewInstance();
                        break;
                    }
                case "ControlCenterConnectionIssue":
                    {
                        fragment = PairingFragmentConnectionIssue.NewInstance();
                        break;
                    }
                case "ControlCenterConnecting":
                    {
                        fragment = PairingFragmentReconnecting.NewInstance();
                        break;
                    }
                case "ControlCenterEnableBluetooth":
                    {
                        fragment = ControlCenterEnableBluetoothFragment.NewInstance();
                        break;
                    }
                case "HomeCheckBluetoothPage":
                    {
                        // Inside a modal host the screen is built directly. Under a HomeActivity a
                        // new modal host is opened with the same key, and fragment stays null so
                        // nothing is pushed here. Any other activity ignores the request.
                        if (mainFragment is GenericModalMainFragment)
                        {
                            fragment = ControlCenterEnableBluetoothFragment.NewInstance();
                        }
                        else if (!(mainFragment.Activity is HomeActivity act))
                        {
                            return;
                        }
                        else
                            act.OpenModal(GenericModalMainFragment.NewInstance("HomeCheckBluetoothPage"), false);
                        break;
                    }
                case "home_page":
                    {
                        // Picks the home screen from the SDK's paired device: connected view when
                        // one exists, otherwise the not-paired view.
                        if (SDKManager.Instance.PairedDevice != null)
                            fragment = HomeConnectedFragment.NewInstance();
                        else
                            fragment = HomeNotPairedFragment.NewInstance();
                        break;
                    }
                // -------------------------------------------------------------------------
                // PAIRING 
                // -------------------------------------------------------------------------
                case "pairing_connecting":
                    {
                        fragment = PairingConnectingToDevicePage.NewInstance();
                    }
                    break;
                case "pairing_benefits":
                    {
                        // Outside the pairing activity the request starts that activity and passes
                        // the host's type name under FROM_CONSTANT. Only when already inside it is
                        // the benefits screen pushed.
                        if (!(mainFragment.Activity is PairingActivity))
                        {
                            Intent i = new Intent(mainFragment.Activity, typeof(PairingActivity));
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            mainFragment.StartActivity(i);
                            return;
                        }
                        fragment = PairingBenefitsFragment.NewInstance();
                    }
                    break;
                case "pairing_waiting_for_boot":
                    {
                        fragment = PairingTurnHearingAidsOnPage.NewInstance();
                    }
                    break;
                case "pairing_successfully_connected":
                case "pairing_firmware_unsupported":
                    {
                        fragment = PairingEndingPage.NewInstance();
                    }
                    break;
                case "ControlCenterForbidden":
                case "BookAppointmentForbidden":
                case "StoreLocatorForbidden":
                    {
                        var type = (int)TypeWarning.Disabled;
                        fragment = WarningFragment.NewInstance(type);
                    }
                    break;
                case "pairing_looking_for_device":
                    {
                        fragment = PairingLookingForDevicePage.NewInstance();
                    }
                    break;
                case "pairing_error":
                    {
                        fragment = PairingFragmentHearingNotFoundPage.NewInstance();
                    }
                    break;
                case "pairing_select_device":
                    {
                        fragment = PairingSelectDevicePage.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // SERVICE 
                // -------------------------------------------------------------------------
                case "services_my_appointments":
                    {
                        fragment = MyAppointmentFragment.NewInstance();
                    }
                    break;
                case "save_personal_program":
                case "edit_personal_program":
                    {
                        // Shared by save and edit. The edit key passes true into NewInstance, and
                        // the screen is added over the current one rather than replacing it.
                        blockMainFragmentTrackState = true;
                        fragment = SaveProgramFragment.NewInstance(name == "edit_personal_program");
                        break;
                    }
                case "services_store_locator":
                case "book_appointment":
                    {
                        fragment = StoreLocatorFragment.NewInstance();
                    }
                    break;
                case "book_appointment_page":
                    {
                        var fragt = BookAppointmentFragment.NewInstance();
                        var arg = new Bundle();
                        arg.PutBoolean("OnLineBookingStatus", true);
                        fragt.Arguments = arg;
                        fragment = fragt;
                        break;
                    }
                case "request_collback":
                    {
                        fragment = PersonalDetailsFragmentBookAppointment.NewInstance(false);
                        break;
                    }
                case "services_contact_us_email":
                    {
                        if (mainFragment is GenericModalMainFragment)
                        {
                            fragment = ContactUsEmailFragment.NewInstance();
                        }
                        else if (!(mainFragment.Activity is HomeActivity act))
                        {
                            return;
                        }
                        else
                            act.OpenModal(GenericModalMainFragment.NewInstance("services_contact_us_email"), false);
                        break;
                    }
                case "services_contact_us":
                    {
                        fragment = ContactUsFragment.NewInstance();
                    }
                    break;
                case "contact_us_thank_you":
                    {
                        fragment = ContactUsThankYouFragment.NewInstance();
                    }
                    break;
                case "PrivacyPolicyOnboarding":
                case "PrivacyPolicyFromSettings":
                    {
                        fragment = PrivacyPolicyPageOnboarding.NewInstance();
                        // Privacy policy opens as a modal everywhere except inside
                        // MultiCountryActivity, where it is pushed normally.
                        var isMultiCountryActivity = (mainFragment.Activity is MultiCountryActivity);
                        closeScreen = !isMultiCountryActivity;
                    }
                    break;
                case "Unpairing_tutorial":
                    {
                        if (!(mainFragment.Activity is HomeActivity act))
                        {
                            return;
                        }
                        // The tutorial is opened as a modal directly on the activity and fragment
                        // stays null, so the tail does nothing. Outside HomeActivity nothing
                        // happens.
                        act.OpenModal(UnpairingTutorialFragment.NewInstance(), false);
                        break;
                    }
                case "privacy_policy_change":
                    {
                        closeScreen = true;
                        fragment = PrivacyPolicyCourtesyPage.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // CONTROL CENTER 
                // -------------------------------------------------------------------------
                case "pairing_enable_bluetooth":
                    {
                        if (!(mainFragment.Activity is PairingActivity))
                        {
                            Intent i = new Intent(mainFragment.Activity, typeof(PairingActivity));
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            mainFragment.StartActivity(i);
                            return;
                        }
                        fragment = PairingFragment.NewInstance(PairingFragment.EnableBluetoothGoToAction.Default);
                    }
                    break;
                case "pairing_turn_HA_on":
                    {
                        // Unlike pairing_benefits, this case leaves only HomeActivity. Any other
                        // activity, pairing or not, pushes the screen locally.
                        if (mainFragment.Activity is HomeActivity)
                        {
                            Intent i = new Intent(mainFragment.Activity, typeof(PairingActivity));
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            mainFragment.StartActivity(i);
                            return;
                        }
                        fragment = PairingTurnHearingAidsOnPage.NewInstance();
                    }
                    break;
                case "pairing_select_battery_type":
                    {
                        if (mainFragment.Activity is HomeActivity)
                        {
                            Intent i = new Intent(mainFragment.Activity, typeof(PairingActivity));
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            mainFragment.StartActivity(i);
                            return;
                        }
                        fragment = PairingSelectBatteryTypePage.NewInstance();
                    }
                    break;
                case "ControlCenterHaCharging":
                    {
                        // Together with the next check, the charging screen is created only when
                        // the host is a ControlCenterMainFragment; every other host leaves
                        // fragment null.
                        if (mainFragment is HomeMainFragment) break;
                        if (!(mainFragment is ControlCenterMainFragment)) break;

                        fragment = ControlCenterHaCharchingFragment.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // SETTINGS 
                // -------------------------------------------------------------------------
                case "settings_ha_type":
                case "services_ha_type":
                    {
                        // With no hearing aid type selected the user gets the full list to pick
                        // from; otherwise the single selected type is shown.
                        if (HearingAidTypeProvider.SelectedHearingAidType == null)
                        {
                            fragment = ChangeHearingAidTypeFragmentList.NewInstance();
                            break;
                        }
                        fragment = ChangeHearingAidTypeSingleFragment.NewInstance();
                    }
                    break;
                case "add_personal_information":
                    {
                        fragment = PersonalInformationEditFragment.NewInstance();
                        // Writes into the Arguments bundle, so NewInstance must already have set
                        // one.
                        fragment.Arguments.PutBoolean("NoInfo", true);
                    }
                    break;
                case "personal_information_account_saved":
                    {
                        fragment = PersonalInformationFragment.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // SERVICES 
                // -------------------------------------------------------------------------
                case "services_faqs":
                    {
                        fragment = FaqFragment.NewInstance();
                    }
                    break;
                case "services_articles":
                    {
                        fragment = ArticlesFragment.NewInstance(null);
                    }
                    break;
                case "tutorials_and_articles":
                    {
                        fragment = ArticlesTutorialsParentFragment.NewInstance();
                    }
                    break;
                case "services_article_details":
                    {
                        fragment = ArticleDetailsFragment.NewInstance();
                    }
                    break;
                case "tutorials":
                    {
                        fragment = ArticlesFragment.NewInstance(null);
                    }
                    break;
                case "tutorials_details":
                    {
                        fragment = ArticleDetailsFragment.NewInstance();
                    }
                    break;
                case "youtube_player":
                    {
                        // Expects a string video id and a string type in the first two parameters.
                        // Only the activity is started; fragment stays null, so nothing is pushed.
                        var videoGuid = (string)descriptor.Parameters[0];
                        var type = (string)descriptor.Parameters[1];
                        var i = YoutubeActivity.GetIntent(mainFragment.Activity, videoGuid, type);
                        mainFragment.StartActivity(i);
                    }
                    break;
                // -------------------------------------------------------------------------
                // REMOTE FIRMWARE UPDATE
                // -------------------------------------------------------------------------
                case "remote_firmware_available_update":
                case "remote_firmware_ready_for_install_update":
                    {
                        fragment = RemoteFirmwareListPointsFragment.NewInstance();
                    }
                    break;
                case "remote_firmware_update_please_wait":
                case "remote_firmware_install_update":
                case "remote_firmware_check_update":
                case "remote_firmware_download_update":
                case "remote_firmware_checking_hearing_aid_status":
                case "remote_firmware_update_resetting_firmware":
                    {
                        // Outside RemoteFirmwareActivity the key is forwarded to a new instance of
                        // that activity, which slides up from the bottom, and this host returns.
                        // Inside it, the progress screen is pushed.
                        if (!(mainFragment.Activity is RemoteFirmwareActivity))
                        {
                            Intent i = RemoteFirmwareActivity.GetIntent(mainFragment.Activity, name);
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            // Started from the fragment, so the result with request code 1 is
                            // delivered back to this fragment.
                            mainFragment.StartActivityForResult(i, 1);

                            mainFragment.Activity.OverridePendingTransition(Resource.Animation.slide_in_bottom, Resource.Animation.slide_out_bottom);

                            return;
                        }

                        fragment = RemoteFirmwareProgressFragment.NewInstance();
                    }
                    break;
                case "remote_firmware_privacy_page":
                    {
                        fragment = RemoteFirmwarePrivacyPolicyFragment.NewInstance();
                    }
                    break;
                case "remote_firmware_dialog_reset":
                    {
                        if (!(mainFragment.Activity is HomeActivity act))
                        {
                            return;
                        }
                        act.OpenModal(RemoteFirmwareDialogReset.NewInstance(), false);
                    }
                    break;
                case "remote_firmware_update":
                case "remote_firmware_successful_complete_update":
                case "remote_firmware_error_something_wrong":
                case "remote_firmware_up_to_date":
                case "remote_firmware_download_failed":
                case "remote_firmware_update_failed":
                case "remote_firmware_update_failed_reset":
                case "remote_firmware_update_failed_reinstall":
                case "remote_firmware_status_check_failed":
                case "remote_firmware_update_reboot_hearing_aids":
                case "remote_firmware_update_error_install_reboot":
                case "remote_firmware_update_reset_failed":
                case "remote_firmware_update_reset_complete":
                case "remote_firmware_error_recovery":
                case "remote_firmware_error_bluetooth_off":
                case "remote_firmware_error_disconnected":
                case "remote_firmware_error_generic_retry":
                case "remote_firmware_update_resume_start":
                case "remote_firmware_update_unavailable":
                case "remote_firmware_error_after_reboot":
                    {
                        if (!(mainFragment.Activity is RemoteFirmwareActivity))
                        {
                            Intent i = RemoteFirmwareActivity.GetIntent(mainFragment.Activity, name);
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            // Unlike the progress group above, this one starts from the activity,
                            // so the request code 1 result goes to the activity rather than this
                            // fragment.
                            mainFragment.Activity.StartActivityForResult(i, 1);

                            mainFragment.Activity.OverridePendingTransition(Resource.Animation.slide_in_bottom, Resource.Animation.slide_out_bottom);
                            return;
                        }

                        fragment = RemoteFirmwareFragment.NewInstance();
                    }
                    break;
                case "multi_country_home_from_settings":
                    {
                        fragment = MultiCountryHomeFragment.NewInstance();
                    }
                    break;
                case "multi_country_home_onboarding":
                    {
                        // Outside MultiCountryActivity the onboarding key launches that activity,
                        // using OnboardingMainFragment's request code so the result can be matched
                        // when it returns.
                        if (!(mainFragment.Activity is MultiCountryActivity))
                        {
                            Intent i = Activities.RemoteFirmware.MultiCountryActivity.GetIntent(mainFragment.Activity, name);
                            i.PutExtra(PairingActivity.FROM_CONSTANT, mainFragment.GetType().Name);
                            mainFragment.StartActivityForResult(i, OnboardingMainFragment.REQUEST_CODE_MULTI_COUNTRY);

                            mainFragment.Activity.OverridePendingTransition(Resource.Animation.slide_in_bottom, Resource.Animation.slide_out_bottom);

                            return;
                        }

                        fragment = MultiCountryHomeFragment.NewInstance();
                    }
                    break;
                case "multi_country_failed":
                case "multi_country_language_set":
                    {
                        fragment = MultiCountryFinishFragment.NewInstance();
                    }
                    break;
                case "multi_country_loading":
                    {
                        if (!(mainFragment.Activity is MultiCountryActivity))
                        {
                            Intent i = Activities.RemoteFirmware.MultiCountryActivity.GetIntent(mainFragment.Activity, name);
                            mainFragment.StartActivityForResult(i, OnboardingMainFragment.REQUEST_CODE_MULTI_COUNTRY);

                            mainFragment.Activity.OverridePendingTransition(Resource.Animation.slide_in_bottom, Resource.Animation.slide_out_bottom);

                            return;
                        }

                        fragment = MultiCountryLoadingFragment.NewInstance();
                    }
                    break;
                case "multi_country_language_list":
                case "multi_country_list":
                    {
                        fragment = MultiCountryListFragment.NewInstance();
                    }
                    break;
                case "multi_country_confirm_alert":
                    {
                        // The confirmation dialog gets the descriptor and is shown through the
                        // activity's framework FragmentManager, not the child manager. It never
                        // enters this host's back stack.
                        var dialog = new MultiCountryHomeFragment.MultiCountryDialogFragment(mainFragment);
                        AddNavigatorDescriptorToFragment(descriptor, dialog);
                        dialog.Show(mainFragment.Activity.FragmentManager, "alert_multi_country");
                    }
                    break;
                // -------------------------------------------------------------------------
                // SETTINGS 
                // -------------------------------------------------------------------------
                case "settings_mydevices":
                    {
                        fragment = MyDeviceFragment.NewInstance();
                    }
                    break;
                case "settings_privacy":
                    {
                        fragment = PrivacyPolicyPage.NewInstance();
                        fragment.Arguments.PutBoolean("NoAnimation", true);
                    }
                    break;
                // -------------------------------------------------------------------------
                // HEARING AID SERVICES 
                // -------------------------------------------------------------------------
                case "services_ha_info":
                    {
                        fragment = HearingAidInformationFragment.NewInstance();
                    }
                    break;
                case "services_companion":
                    {
                        fragment = CompanionFragment.NewInstance();
                    }
                    break;
                case "settings_manufacturer":
                    {
                        fragment = ManufacturerInfoFragment.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // FIND MY HEARING AID 
                // -------------------------------------------------------------------------
                case "find_hearing_aid_connecting":
                    {
                        fragment = PairingFragmentReconnectingFMA.NewInstance();
                    }
                    break;
                case "find_hearing_aid_signal":
                    {
                        fragment = FindMyAidSignalFragment.NewInstance();
                    }
                    break;
                case "find_hearing_aid_map":
                    {
                        // Compares the Java simple class name of the host. On a match it stamps
                        // PageEntry on the descriptor before the descriptor is attached to the map
                        // screen.
                        if (mainFragment.Class.SimpleName == "ServiceMainFragment")
                        {
                            descriptor.PageEntry = "ServicesForYou";
                        }
                        fragment = FindMyAidMapFragment.NewInstance();
                    }
                    break;
                case "find_hearing_aid_no_positioncourtesy":
                    {
                        fragment = FindMyAidCoutesyPageNoPosition.NewInstance();
                    }
                    break;
                case "find_hearing_aid_courtesy_connection":
                    {
                        fragment = FindMyAidCoutesyPageFragment.NewInstance();
                    }
                    break;
                case "find_hearing_aid_bt":
                    {
                        fragment = EnableBluetoothFMA.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // OnBoarding 
                // -------------------------------------------------------------------------
                case "OnboardingStart":
                    {
                        fragment = OnboardingSplashFragment.NewInstance();
                    }
                    break;
                case "OnboardingSelectAid":
                    {
                        fragment = OnboardingTypesFragment.NewInstance();
                    }
                    break;
                case "OnboardingEnterName":
                    {
                        fragment = OnboardingPersonalDetailFragment.NewInstance();
                    }
                    break;
                case "OnboardingPickDate":
                    {
                        fragment = OnboardingFittingFragment.NewInstance();
                    }
                    break;
                case "OnboardingPickDateSkip":
                case "OnboardingEnterNameSkip":
                case "OnboardingSelectAidSkip":
                case "OnboardingEnableLocationSkip":
                    {
                        // All four skip keys show the same dialog. Each attaches its own
                        // descriptor so the dialog can tell which step was skipped.
                        var dialog = new OnboardingDialogFragmentSkip(mainFragment);
                        AddNavigatorDescriptorToFragment(descriptor, dialog);
                        dialog.Show(mainFragment.Activity.FragmentManager, "alert_on_boarding_skip");
                    }
                    break;
                case "OnboardingEnableLocation":
                    {
                        fragment = OnboardingLocationServicesFragment.NewInstance();
                    }
                    break;
                case "OnboardingTYP":
                    {
                        fragment = OnboardingDoneFragment.NewInstance();
                    }
                    break;
                // -------------------------------------------------------------------------
                // STORE LOCATOR 
                // -------------------------------------------------------------------------
                case "store_locator_store_details":
                    {
                        fragment = StoreLocatorDetailFragment.NewInstance((Store)descriptor.Parameters[0], (LocationManager.TelririaCoordinate)descriptor.Parameters[1]);
                    }
                    break;
                // -------------------------------------------------------------------------
                // BOOK APPOINTMENT
                // -------------------------------------------------------------------------
                case "book_appointment_datetime":
                    {
                        fragment = BookAppointmentFragment.NewInstance();

                        var arg1 = new Bundle();
                        arg1.PutBoolean("OnLineBookingStatus", AppointmentFlow.Instance?.Store?.OnLineBookingStatus ?? false);
                        fragment.Arguments = arg1;
                    }
                    break;
                case "book_appointment_details":
                    {
                        fragment = PersonalDetailsFragmentBookAppointment.NewInstance(AppointmentFlow.Instance?.Store?.OnLineBookingStatus ?? false);
                    }
                    break;
                case "store_locator_nearby_stores_list":
                    {
                        fragment = StoreLocatorFragment.NewInstance();
                    }
                    break;
                case "book_appointment_summary":
                    {
                        fragment = BookAppointmentSummaryFragment.NewInstance();
                    }
                    break;
                case "store_locator_findaddress":
                    {
                        blockMainFragmentTrackState = true;
                        // Overrides the caller's animation flag, so the search screen fades in and
                        // is added over the current screen.
                        playAnimation = false;
                        fragment = AutoCompleteSearchFragment.NewInstance();
                    }
                    break;
                case "tips_main":
                    {
                        if (!(mainFragment.Activity is HomeActivity))
                        {
                            return;
                        }

                        // Tips open as an animated modal on HomeActivity. The case returns instead
                        // of breaking, so the shared tail never pushes the fragment a second time.
                        fragment = TipsmainFragment.NewInstance(null);
                        AddNavigatorDescriptorToFragment(descriptor, fragment);
                        (mainFragment.Activity as HomeActivity)?.OpenModal(fragment, true);
                    }
                    return;
                case "book_appointment_thankyoupage":
                    {
                        fragment = BookAppointmentConfirmationDetailFragment.NewInstance();
                        // Three independent checks on PageEntry, each of which replaces Arguments.
                        // MyAppointments needs at least three boolean parameters. For example,
                        // parameters true, false, false give IsFromSummary true, IsNewAppointment
                        // false and IsPastAppointment false.
                        if (descriptor.PageEntry == "MyAppointments" && descriptor.Parameters != null && descriptor.Parameters.Count() > 2)
                        {
                            var IsFromSummary = (bool)descriptor.Parameters[0];
                            var IsNewAppointment = (bool)descriptor.Parameters[1];
                            var IsPastAppointment = (bool)descriptor.Parameters[2];
                            var arg = new Bundle();

                            arg.PutBoolean("IsFromSummary", IsFromSummary);
                            arg.PutBoolean("IsNewAppointment", IsNewAppointment);
                            arg.PutBoolean("IsPastAppointment", IsPastAppointment);
                            fragment.Arguments = arg;
                        }
                        // The two remaining entries need at least one boolean parameter. Note the
                        // key here is spelled OnlineBookingStatus, while other booking screens use
                        // OnLineBookingStatus.
                        if (descriptor.PageEntry == "BookAppointmentsPersonalDetails" && descriptor.Parameters != null && descriptor.Parameters.Count() > 0)
                        {
                            var OnlineBookingStatus = (bool)descriptor.Parameters[0];
                            var arg = new Bundle();
                            arg.PutBoolean("OnlineBookingStatus", OnlineBookingStatus);
                            fragment.Arguments = arg;
                        }
                        if (descriptor.PageEntry == "BookAppointmentsSummary" && descriptor.Parameters != null && descriptor.Parameters.Count() > 0)
                        {
                            var IsFromSummary = (bool)descriptor.Parameters[0];
                            var arg = new Bundle();
                            arg.PutBoolean("IsFromSummary", IsFromSummary);
                            fragment.Arguments = arg;
                        }
                    }
                    break;
                // -------------------------------------------------------------------------
                // CHANGE HEARING AID
                // -------------------------------------------------------------------------
                case "services_for_your_ha_change_ha":
                case "settings_ha_type_select":
                    {
                        fragment = ChangeHearingAidTypeFragmentList.NewInstance();
                    }
                    break;
                case "services_for_your_ha":
                    {
                        fragment = ChangeHearingAidTypeSingleFragment.NewInstance();
                    }
                    break;
                case "settings_personal_information_add_saved":
                    {
                        fragment = PersonalInformationFragment.NewInstance();
                        // The flag is passed only when a first parameter exists, and that
                        // parameter must be a bool or the cast throws.
                        if (descriptor.Parameters != null && descriptor.Parameters.Count() > 0)
                        {
                            var editnew = (bool)descriptor.Parameters[0];
                            var arg = new Bundle();
                            arg.PutBoolean("FromEditOrNew", editnew);
                            fragment.Arguments = arg;
                        }
                    }
                    break;
                case "edit_personal_information":
                    {
                        fragment = PersonalInformationEditFragment.NewInstance();
                    }
                    break;
                case "app_tour":
                    {
                        // Like the tutorial case, the tour is opened as a modal on HomeActivity
                        // and the method returns, so the tail never runs for this key.
                        if (!(mainFragment.Activity is HomeActivity act))
                        {
                            return;
                        }


                        act.OpenModal(AppTourFragment.NewInstance(), false);
                    }
                    return;
                case "settings_personal_information_edit_saved":
                    {
                        fragment = PersonalInformationFragment.NewInstance();
                    }
                    break;
            }
            // Reached with null for unknown keys and for cases that already launched an activity,
            // dialog or modal.
            if (fragment == null)
                return;

            AddNavigatorDescriptorToFragment(descriptor, fragment);

            // The closeScreen flag from the privacy cases, or a caller asking for Modal, sends the
            // screen to the modal container. Everything else goes through GoTo with the flags
            // gathered above.
            if (closeScreen || navigationType == NavigationType.Modal)
            {
                mainFragment.OpenModal(fragment);
            }
            else
                mainFragment.GoTo(fragment, addToBackStack, playAnimation, blockMainFragmentTrackState);
        }

        /// <summary>
        /// Attaches the descriptor only to objects implementing INativeStackElement; other objects
        /// are left untouched.
        /// </summary>
        private static void AddNavigatorDescriptorToFragment(NavigationDescriptor descriptor, object fragment)
        {
            if (fragment is INativeStackElement iScreen)
                iScreen.NavigationDescriptor = descriptor;
        }

        /// <summary>
        /// Commits one child transaction. It either replaces the container's contents or, with
        /// useAdd, adds on top and tells the current top screen that a modal opened. Tag and
        /// back-stack name are both the fragment's type name. The back-stack listener and
        /// Vm_PopOnNavigation rely on that match.
        /// </summary>
        public virtual void GoTo(Android.Support.V4.App.Fragment fragment, bool addToBackstack = true, bool playAnimation = true, bool useAdd = false, bool allowStateLoss = false)
        {
            // Without an attached activity no transaction is attempted; the request is only logged
            // with the current, new and last screen names.
            if (Activity == null)
            {
                this.Log($"********* ACTIVITY IS NULL! *********\n " +
                         $"this: {GetType().Name} " +
                         $"new: {fragment.GetType().Name} " +
                         $"last: {LastFragmentNavigatedName}");
                return;
            }

            var ft = ChildFragmentManager.BeginTransaction();

            // Animated pushes slide using the four custom animations, which also cover the pop
            // direction. Otherwise a standard fade is used.
            if (playAnimation)
            {
                ft.SetCustomAnimations(Resource.Animation.fragment_enter_anim, Resource.Animation.fragment_exit_anim,
                    Resource.Animation.fragment_pop_enter_anim, Resource.Animation.fragment_pop_exit_anim);
            }
            else
            {
                ft.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentFade);
            }


            //Desactiva el set sobre el TrackState del fragment actual
            if (useAdd)
            {
                // Must run before the add. The current LastFragment is still the outgoing screen
                // at this point and gets the modal-opened notice.
                DisableTrackCalling(fragment);
                ft.Add(FragmentContainerLayoutId, fragment, fragment.GetType().Name);
            }
            else
            {
                ft.Replace(FragmentContainerLayoutId, fragment, fragment.GetType().Name);
            }

            // Skipping the back stack means Back cannot return to the replaced screen, and the
            // back-stack listener is not triggered.
            if (addToBackstack)
            {
                ft.AddToBackStack(fragment.GetType().Name);
            }

            // The retry path below reaches this branch through its recursive call. State loss is
            // only accepted after a normal commit has failed.
            if (allowStateLoss)
            {
                ft.CommitAllowingStateLoss();
            }
            else
            {
                // An IllegalStateException from Commit, such as after the state is saved, leads to
                // one retry. The retry takes the allow-state-loss branch, so it cannot recurse
                // again.
                try
                {
                    ft.Commit();
                }
                catch (Java.Lang.IllegalStateException ex)
                {
                    //  java.lang.IllegalStateException: Can not perform this action after onSaveInstanceState
                    this.Log($"CommitAllowingStateLoss this: {GetType().Name} new: {fragment.GetType().Name} last: {LastFragmentNavigatedName}");
                    this.Log($"{ex}");
                    GoTo(fragment, addToBackstack, playAnimation, useAdd, true);
                    return;
                }
            }

            // Only set after a commit goes through. On the retry path the recursive call sets it
            // and this line is skipped by the return.
            LastFragmentNavigatedName = fragment.GetType().Name;
        }

        /// <summary>
        /// Always adds over the current screen in the modal container and always pushes a
        /// back-stack entry. The modal can therefore be closed by popping. By default the screen
        /// underneath is told a modal opened.
        /// </summary>
        public void OpenModal(Android.Support.V4.App.Fragment fragment, bool playAnimation = true, bool disableTrackPageCalling = true)
        {
            var ft = ChildFragmentManager.BeginTransaction();

            if (playAnimation)
            {
                ft.SetCustomAnimations(Resource.Animation.slide_in_bottom, Resource.Animation.slide_down, Resource.Animation.slide_out_to_bottom, Resource.Animation.slide_in_from_bottom);
            }
            else
            {
                ft.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentFade);
            }

            // Tag and back-stack name match, as in GoTo. This keeps LastFragment lookup and
            // tag-based pops working for modals.
            ft.Add(FragmentContainerModalLayoutId, fragment, fragment.GetType().Name)
                .AddToBackStack(fragment.GetType().Name)
                .Commit();

            // Called after Commit, which only schedules the transaction. LastFragment therefore
            // still refers to the screen underneath when it is notified.
            if (disableTrackPageCalling)
                DisableTrackCalling(fragment);
        }

        /// <summary>
        /// Notifies the current top screen that something opens over it. The flag passed is true
        /// only when the new fragment is a ControlCenterMainFragment. If the new fragment is also
        /// an IBackHandler, its OnClosed event is wired to the old top's OnModalClosed.
        /// </summary>
        private void DisableTrackCalling(Android.Support.V4.App.Fragment fragment)
        {
            //Disables set track page on modal and enables it after the modal closed
            if (LastFragment is IBackHandler backHandler)
            {
                // Does nothing when LastFragment is null or not an IBackHandler, so the first
                // screen in an empty container triggers no notification.
                backHandler.OnModalOpened(fragment is ControlCenterMainFragment);

                //This second part makes the close event work on Hearing Aids Functions that use the EventOnClosed on the IBackHandler inteface
                if (fragment is IBackHandler fragmentBackHandler)
                {
                    ((IBackHandler)fragment).OnClosed += backHandler.OnModalClosed;
                }
            }
        }

        /// <summary>
        /// Runs after every child back-stack change. It recomputes the root flag and the top
        /// fragment, clears the cached navigation stack and refreshes the toolbar for the new top.
        /// </summary>
        void ChildFragmentManager_BackStackChanged(object sender, EventArgs e)
        {
            Android.Support.V4.App.FragmentManager fm = sender as Android.Support.V4.App.FragmentManager;

            int backstackCount = fm.BackStackEntryCount;

            // Example: two entries give false, while one entry or none gives true, so the first
            // pushed screen counts as root.
            IsShowingRoot = backstackCount <= 1;

            // With an empty stack there is no top screen, so both references are dropped and the
            // toolbar is left as it was.
            if (backstackCount == 0)
            {
                LastFragment = null;
                LastFragmentVM = null;
            }
            else
            {
                // The last entry is the top of the stack. Its name is also the tag used when it
                // was committed, so the lookup finds the fragment itself.
                var topEntryName = fm.GetBackStackEntryAt(backstackCount - 1).Name;
                LastFragment = fm.FindFragmentByTag(topEntryName);
                LastFragmentVM = null;
                // Assigning any value clears the cache; the next read of NavigationStack rebuilds
                // it.
                NavigationStack = null;

                InitActionBar();
            }
        }

        public override void OnDetach()
        {
            base.OnDetach();
        }

        /// <summary>
        /// Does nothing without an action bar or a top screen. It first sets the top screen's back
        /// icon if it provides one. Then it binds the title, and it stops early when the top
        /// fragment has no view model.
        /// </summary>
        protected virtual void InitActionBar()
        {
            if (ActionBar == null || LastFragment == null)
                return;

            if (LastFragment is IBackHandler handler)
                ActionBar.SetHomeAsUpIndicator(handler.BackButtonImage);

            // GetVm is inherited. When it returns null, the old title binding stays in place and
            // the up button is left unchanged.
            LastFragmentVM = GetVm(LastFragment);
            if (LastFragmentVM == null)
                return;

            // The previous binding is detached first, so a screen further down the stack can no
            // longer overwrite the title.
            TitleBinding?.Detach();
            TitleBinding = this.AddBinding(() => LastFragmentVM.Title, BindingMode.OneWay, null, null).WhenSourceChanges(OnTitleChanged);

            var rootShowing = false;
            // Activities that do not implement IShowingRootHandler count as not showing root.
            if (Activity is IShowingRootHandler rootHandler)
                rootShowing = rootHandler.IsShowingRoot;

            // The up button is hidden only when both this host and the activity are at their root.
            // For example, a root host inside a non-root activity still shows it.
            ActionBar.SetDisplayHomeAsUpEnabled(!IsShowingRoot || !rootShowing);
            ActionBar.SetDisplayShowHomeEnabled(!IsShowingRoot || !rootShowing);
        }

        /// <summary>
        /// Waits 100 ms before reading the title. It reads LastFragmentVM at that moment, so a
        /// title change followed quickly by a navigation shows the newer screen's title. Without a
        /// title view it does nothing.
        /// </summary>
        protected async void OnTitleChanged()
        {
            if (TitleText == null)
                return;

            await Task.Delay(100);

            TitleText.Text = LastFragmentVM?.Title;
        }

        /// <summary>
        /// Defaults to an opaque toolbar; subclasses override this to report a transparent one.
        /// </summary>
        public virtual bool HasTransparentToolbar
        {
            get { return false; }
        }

        /// <summary>
        /// At the root the press goes to the inherited Pop and always counts as handled. Otherwise
        /// the top screen's handler gets the first chance, and only if it declines is the base
        /// handling used.
        /// </summary>
        public override bool OnBackPressed()
        {
            if (IsShowingRoot)
            {
                Pop(null, 0, true);
                return true;
            }

            return (LastFragment is IBackHandler handler && handler.OnBackPressed()) || base.OnBackPressed();
        }

        /// <summary>
        /// Back is disabled when the top screen reports it is, or when the base class does.
        /// </summary>
        public override bool BackDisabled
        {
            get
            {
                if (LastFragment is IBackHandler handler && handler.BackDisabled)
                    return true;

                return base.BackDisabled;
            }
        }

        /// <summary>
        /// The toolbar's navigation icon calls the activity's back handling, so it behaves the same
        /// as the system Back button.
        /// </summary>
        public void OnClick(View v)
        {
            Activity.OnBackPressed();
        }
    }
}

/*
 * Runs the main tabbed screen: a bottom navigation bar whose home, services and settings tabs swap
 * pages in the home container, plus a dynamic tab whose icon, title and action follow the
 * connection state reported by the view model. OnCreate wires the view model, selects the home tab
 * (which loads the first page through LoadFragment) and starts the popup chain. Pages go through
 * OpenPage into the home container, while modals are stacked in the modal container through
 * OpenModal; each time a modal is destroyed, PresentPopups runs again so queued popups appear one
 * after another. Connection-state events are only handled between OnStart and OnStop. Results from
 * child activities and permission prompts are sent on to analytics, firmware navigation or the
 * location manager.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Telriria.Droid.Fragments;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Java.Lang;
using Android.Content.PM;
using Android.Views;
using static Android.Support.Design.Widget.BottomNavigationView;
using Android.Content.Res;
using Telriria.Helpers;
using Android.Support.V4.Content;
using Android.Support.Design.Internal;
using Android.Text;
using Telriria.Droid.Helpers;
using Android.Widget;
using Android.Support.V4.View;
using Telriria.Droid.Fragments.RemoteFirmwareUpdate;
using Telriria.Droid.Base;
using Telriria.Droid.Activities.RemoteFirmware;
using Android.Runtime;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace Telriria.Droid.Activities
{
    /// <summary>
    /// Portrait-only host that also serves as the frame animation listener and as the modal
    /// callback target for fragments.
    /// </summary>
    [Activity(Label = "HomeActivity", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity<TabBarViewModel>, FramesSequenceAnimation.FramesSequenceAnimationListener, ModalInterface
    {
        protected override int LayoutResource => Resource.Layout.activity_home;

        /// <summary>
        /// Looked up on first use and cached, so every later access reuses the same view instance.
        /// </summary>
        public BottomNavigationView bottomNavigationView => _bottomNavigationView ?? (_bottomNavigationView = FindViewById<BottomNavigationView>(Resource.Id.bottom_navigation_bar));
       
        private BottomNavigationView _bottomNavigationView;
        
        private readonly List<Binding> bindings = new List<Binding>();
        private FramesSequenceAnimation framesSequenceAnimation;
        /// <summary>
        /// Shared by GetAnimationImagesCount and GetImageResourcesIDs, so the frame count and the
        /// frame names always come from the same drawable prefix.
        /// </summary>
        const string IMAGE_NAME_PREFIX = "animation_hp_connected_";
        const string KEY_CURRENT_FRAME = "key_current_frame";
        int numberOfImages;
        /// <summary>
        /// Passed unchanged to every FramesSequenceAnimation created in UpdateConnectedItem.
        /// </summary>
        int FPS = 250;
        private Bundle savedInstanceSt;
        /// <summary>
        /// Last tab page built by LoadFragment; OnActivityResult reads it to pick which page's
        /// navigation stack to track.
        /// </summary>
        private Android.Support.V4.App.Fragment fragment;
        public bool IsModalOnScreen = false;

        /// <summary>
        /// Used both as the request code when starting the firmware activity and to recognise its
        /// result in OnActivityResult.
        /// </summary>
        public const int RFU_RESULT_CODE = 1;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // May restart the app through the splash screen and finish this activity when the
            // system language has changed.
            CheckLanguageChanged();
            Vm.Init();
            // The handler is attached before the selection below, so setting SelectedItemId fires
            // it and LoadFragment opens the home page.
            bottomNavigationView.NavigationItemSelected += BottomNavigation_NavigationItemSelected;
            bottomNavigationView.SelectedItemId = Resource.Id.menu_home;
            // Two-way for the dynamic tab label; whenever the source changes, the menu title is
            // rewritten, and the three fixed tab labels follow the same pattern one-way.
            this.AddBinding(() => Vm.LabelItem03Android, BindingMode.TwoWay)
                .WhenSourceChanges(() => bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetTitle(Vm.LabelItem03Android));

            this.AddBinding(() => Vm.LabelItem00, BindingMode.OneWay)
                .WhenSourceChanges(() => bottomNavigationView.Menu.FindItem(Resource.Id.menu_home).SetTitle(Vm.LabelItem00));
            this.AddBinding(() => Vm.LabelItem01, BindingMode.OneWay)
                .WhenSourceChanges(() => bottomNavigationView.Menu.FindItem(Resource.Id.menu_services).SetTitle(Vm.LabelItem01));
            this.AddBinding(() => Vm.LabelItem02, BindingMode.OneWay)
                .WhenSourceChanges(() => bottomNavigationView.Menu.FindItem(Resource.Id.menu_settings).SetTitle(Vm.LabelItem02));

            // Started here and again from OnModalDestroyed, so at most one popup is chosen per
            // call.
            PresentPopups();

            Vm.changeLabelAndroid += Vm_ChangeLabelAndroid;
            // Runs after the titles have been set, because the span wraps whatever title text is
            // current at that moment.
            ApplyFontToMenuItem((bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic)));
            ApplyFontToMenuItem((bottomNavigationView.Menu.FindItem(Resource.Id.menu_home)));          
            ApplyFontToMenuItem((bottomNavigationView.Menu.FindItem(Resource.Id.menu_services)));
            ApplyFontToMenuItem((bottomNavigationView.Menu.FindItem(Resource.Id.menu_settings))); 
        }

        /// <summary>
        /// Raised by PresentPopups only when PopupHelper allows it and at least one handler is
        /// attached; if nobody is subscribed, the chain falls through to the rating check instead.
        /// </summary>
        public event Action ShouldSeePopup;
        /// <summary>
        /// Picks one popup in priority order: pending firmware update, what's new, app tour, helper
        /// popup, then app rating. The delayed branches wait 400, 1000 or 950 ms and then marshal
        /// back through UiThreadRunner, because the ContinueWith continuation is not tied to the UI
        /// thread.
        /// </summary>
        async void PresentPopups()
        {
            if (Telriria.Helpers.FirmwareUpdateHelper.Instance.HasPendingFirmwareUpdate)
            {
                var intent = RemoteFirmwareActivity.GetIntent(this, "remote_firmware_update_resume_start");
                await Task.Delay(400).ContinueWith(async task =>
                {
                    await SdkManager.UiThreadRunner.Run(() =>
                    {
                        // Started for a result so that OnActivityResult can recognise the firmware
                        // flow by RFU_RESULT_CODE.
                        StartActivityForResult(intent, RFU_RESULT_CODE);
                        OverridePendingTransition(Resource.Animation.side_slide_in_from_right, Resource.Animation.hold);
                    });
                });
            }
            else
            {
                bool shouldOpenNewFeatures = await Telriria.Models.WhatsNew.ShouldPresentWhatsNew();
                if (shouldOpenNewFeatures)
                {
                    await Task.Delay(1000).ContinueWith(async task =>
                    {
                        await SdkManager.UiThreadRunner.Run(() =>
                        {
                            OpenModal(WhatsNewFragment.NewInstance(), false);
                        });

                    });
                }
                else if (MyStorageManager.ShouldSeeAppTour())
                {
                    await Task.Delay(950).ContinueWith(async task =>
                    {
                        await SdkManager.UiThreadRunner.Run(() =>
                        {
                            OpenModal(AppTourFragment.NewInstance(), false);
                        });

                    });
                }
                else if (Telriria.Helpers.PopupHelper.Instance.ShouldShowPopup() && ShouldSeePopup != null)
                {
                    ShouldSeePopup();
                }
                else
                {
                    if (Telriria.Helpers.RatingAppStoreHelper.Instance.ShouldAppearAppRatingPopup())
                    {
                        var dialog = new PopUpRateAppDialog();
                        // The dialog's contact request opens the contact-us modal, switching to
                        // the UI thread first.
                        dialog.GoToContactUS += () =>
                        {
                            SdkManager.UiThreadRunner.Run(() =>
                            {
                                OpenModal(GenericModalMainFragment.NewInstance("services_contact_us_email"), false);
                            });
                        };
                        dialog.Show(FragmentManager, nameof(PopUpRateAppDialog));
                    }
                }
            }
           
        }

        private void CheckLanguageChanged()
        {
            // On a language change, ClearTop plus SingleTop brings the splash activity back to the
            // top of the task, and this activity finishes so the UI is rebuilt in the new
            // language.
            if (App.LanguageCodeProvider.SystemLanguageChanged())
            {
                var intent = new Intent(this, typeof(SplashActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.SingleTop);
                StartActivity(intent);
                Finish();
            }
        }

        /// <summary>
        /// Wraps the item's current title in a span that uses the widget label font, covering the
        /// whole text from 0 to its length; the typeface is loaded from assets on every call.
        /// </summary>
        private void ApplyFontToMenuItem(IMenuItem mi)
        {
            var font = Typeface.CreateFromAsset(Assets, Telriria.Providers.FontStyleProvider.Instance.Widget_Label.FontPath);

            var mNewTitle = new SpannableString(mi.TitleFormatted);
            mNewTitle.SetSpan(new CustomTypefaceSpan("", font), 0, mNewTitle.Length(), SpanTypes.InclusiveInclusive);
            mi.SetTitle(mNewTitle);
        }

        private void Vm_ChangeLabelAndroid(string obj)
        {
            // The view model may raise this off the UI thread, so the title change is posted to
            // it.
            RunOnUiThread(() => {
                bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetTitle(obj);
            });
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Paired with the unsubscribe in OnStop, so the handler is attached once per visible
            // period and icon updates only happen while the activity is started.
            Vm.ConnectedItemStateChanged += Vm_ConnectedItemStateChanged;
        }

        private void Vm_ConnectedItemStateChanged(ConnectedItemState state)
        {
            UpdateConnectedItem(state);
        }

        /// <summary>
        /// Connection-related states open the control centre as a modal, Contacts tracks the state
        /// and opens the contacts page in the home container, and Unusable opens the firmware reset
        /// dialog; any other value does nothing.
        /// </summary>
        void GoToTabbarContentScreen(TabBarContentScreen screen)
        {
            switch (screen)
            {
                case TabBarContentScreen.ConnectedBluetooth:
                case TabBarContentScreen.ConnectedNotConnected:
                case TabBarContentScreen.ConnectedConnecting:
                case TabBarContentScreen.ConnectedControlCenter:
                case TabBarContentScreen.HaCharging:
                case TabBarContentScreen.Forbidden:
                    Fragment fragmentToPresent = ControlCenterMainFragment.NewInstance();
                    OpenModal(fragmentToPresent, false);
                    break;

                case TabBarContentScreen.Contacts:
                    Vm.TrackContactUsState();
                    var contactsFragment = ContactsMainFragment.NewInstance();
                    OpenPage(contactsFragment);
                    break;

                case TabBarContentScreen.Unusable:
                    Fragment fragmentForFirmwareToPresent = RemoteFirmwareDialogReset.NewInstance();
                    OpenModal(fragmentForFirmwareToPresent, false);
                    break;
                    
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every return to the foreground, and only reconnects once the onboarding
            // pairing flow has been started.
            ReconnectIfNeeded();
        }

        protected override void OnStop()
        {
            base.OnStop();
            Vm.ConnectedItemStateChanged -= Vm_ConnectedItemStateChanged;
        }

        public void ReconnectIfNeeded()
        {
            if (MyStorageManager.GetOnboardingPairingFlowStarted())
            {                
                Vm.Reconnect();
            }

        }

        /// <summary>
        /// Switches the dynamic tab icon for a connection state on the UI thread, then re-applies
        /// the tab font.
        /// </summary>
        void UpdateConnectedItem(ConnectedItemState state)
        {
            RunOnUiThread(() => 
            {
                var menuView = (BottomNavigationItemView)FindViewById(Resource.Id.menu_dynamic);
                if (menuView != null)
                {
                    // Unusable clears the tint so the warning drawable keeps its own colours;
                    // every other state uses the connected-item colour selector.
                    menuView.SetIconTintList((state == ConnectedItemState.Unusable) ? null : ContextCompat.GetColorStateList(this, Resource.Color.selector_tint_connected_item));
                }

                switch (state)
                {
                    case ConnectedItemState.Connected:                        
                        bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(ContextCompat.GetDrawable(this, Resource.Drawable.ic_bluetooth_222222));

                        var item = bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic);
                        var menuItemView = FindViewById(Resource.Id.menu_dynamic);

                        // Must be set before GetImageResourcesIDs, which builds exactly this many
                        // frame ids; a count of 0 gives an empty frame array.
                        numberOfImages = GetAnimationImagesCount();

                        // A fresh animation is built on each Connected event, and any previous one
                        // is stopped first, so only one animation drives the menu icon at a time.
                        if (framesSequenceAnimation == null)
                        {
                            framesSequenceAnimation = new FramesSequenceAnimation(this, item, GetImageResourcesIDs(), FPS);
                        }
                        else
                        {
                            framesSequenceAnimation.stop(false);
                            framesSequenceAnimation = null;
                            framesSequenceAnimation = new FramesSequenceAnimation(this, item, GetImageResourcesIDs(), FPS);
                        }
                        framesSequenceAnimation.SetOneShot(false);
                       

                        if (savedInstanceSt != null)
                        {
                            int currentFrame = savedInstanceSt.GetInt(KEY_CURRENT_FRAME) + 1;
                            if (currentFrame < numberOfImages)
                            {
                                framesSequenceAnimation.SetCurrentFrame(currentFrame);
                            }
                        }

                        framesSequenceAnimation.start();

                        break;
                    // Unusable, HaCharging and NotConnected stop and drop any running animation
                    // and clear the icon before setting their static drawable.
                    case ConnectedItemState.Unusable:
                        if(framesSequenceAnimation != null)
                        {
                            framesSequenceAnimation.stop(false);
                            framesSequenceAnimation = null;
                            bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(null);
                        }
                        bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(ContextCompat.GetDrawable(this, Resource.Drawable.ic_bluetooth_warning));
                        break;
                    case ConnectedItemState.HaCharging:
                        if (framesSequenceAnimation != null)
                        {
                            framesSequenceAnimation.stop(false);
                            framesSequenceAnimation = null;
                            bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(null);
                        }
                        bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(ContextCompat.GetDrawable(this, Resource.Drawable.ic_charging_simple_gray));
                        break;
                    case ConnectedItemState.NotConnected:
                        if (framesSequenceAnimation != null)
                        {
                            framesSequenceAnimation.stop(false);
                            framesSequenceAnimation = null;
                            bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(null);
                        }
                        bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(ContextCompat.GetDrawable(this, Resource.Drawable.ic_bluetooth));
                        break;
                    case ConnectedItemState.Contacts:
                        // Contacts stops the animation but keeps the instance, so a later
                        // Connected event takes the else branch above, which stops it again and
                        // replaces it.
                        if (framesSequenceAnimation != null)
                        {
                            framesSequenceAnimation.stop(false);
                        }
                        bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic).SetIcon(ContextCompat.GetDrawable(this, Resource.Drawable.ic_contact_phone));
                        break;
                }
                ApplyFontToMenuItem((bottomNavigationView.Menu.FindItem(Resource.Id.menu_dynamic)));
            });
            
        }
        

        /// <summary>
        /// The returned value becomes Handled; false leaves the tapped item unselected in the bar.
        /// </summary>
        void BottomNavigation_NavigationItemSelected(object sender, NavigationItemSelectedEventArgs e)
        {
            e.Handled = LoadFragment(e.Item.ItemId);
        }

        /// <summary>
        /// Returns false when the tapped tab's root page is already showing, so re-tapping does not
        /// rebuild it. For the three page tabs it stores the new page in the fragment field and
        /// opens it through OpenPage.
        /// </summary>
        public bool LoadFragment(int id)
        {
            var fragmentShowing = SupportFragmentManager.FindFragmentById(Resource.Id.FR_homeContainer);
            var isShowingRoot = (fragmentShowing as BaseMainFragment)?.IsShowingRoot ?? false;

            switch (id)
            {
                //Home selected
                case Resource.Id.menu_home:
                    if (fragmentShowing is HomeMainFragment && isShowingRoot)
                        return false;
                    fragment = HomeMainFragment.NewInstance();
                    break;
                //[Services] selected
                case Resource.Id.menu_services:
                    if (fragmentShowing is ServiceMainFragment && isShowingRoot)
                        return false;
                    fragment = ServiceMainFragment.NewInstance(null);
                    break;
                //[Settings] selected
                case Resource.Id.menu_settings:
                    if (fragmentShowing is SettingsMainFragment && isShowingRoot)
                        return false;
                    fragment = SettingsMainFragment.NewInstance(null);
                    break;

                // The dynamic tab checks the modal container rather than the home container, and
                // does nothing while a control centre or contacts fragment is showing there. It
                // returns true only when the next screen is Contacts, because that opens a page,
                // so only then does the dynamic tab become the selected item; the modal screens
                // leave the previous tab highlighted.
                case Resource.Id.menu_dynamic:
                    fragmentShowing = SupportFragmentManager.FindFragmentById(Resource.Id.modal_fragment_container);
                    var contacts = false;
                    if (!(fragmentShowing is ControlCenterMainFragment) && !(fragmentShowing is ContactsMainFragment))
                    {
                        var nextTabBarScreen = Vm.GetGoToConnecedPage();
                        GoToTabbarContentScreen(nextTabBarScreen);
                        if (nextTabBarScreen == TabBarContentScreen.Contacts)
                            contacts = true;   
                    }
                    return contacts;

            }
            if (fragment == null)
                return false;

            OpenPage(fragment);

            return true;
        }

        /// <summary>
        /// Clears the back stack first, so each tab page starts a fresh history. The page then
        /// replaces the home container with a fade and is recorded under its type name.
        /// </summary>
        public void OpenPage(Fragment fragment)
        {
            ClearBackStack();
            SupportFragmentManager
                .BeginTransaction()
                .Replace(Resource.Id.FR_homeContainer, fragment, fragment.GetType().Name)
                .SetTransition(FragmentTransaction.TransitFragmentFade)
                .AddToBackStack(fragment.GetType().Name)
                .Commit();
        }

        /// <summary>
        /// Adds the fragment on top of the modal container instead of replacing it, so earlier
        /// modals stay underneath and back pops them one by one. A push animation slides in from
        /// the side; otherwise the modal rises from the bottom.
        /// </summary>
        public override void OpenModal(Fragment fragment, bool usePushAnimation = false)
        {
            base.OpenModal(fragment, usePushAnimation);

            var transaction = SupportFragmentManager.BeginTransaction();
            if (usePushAnimation)
            {
                transaction.SetCustomAnimations(Resource.Animation.side_slide_in_from_right, Resource.Animation.side_slide_out_to_left , Resource.Animation.side_slide_in_from_left , Resource.Animation.side_slide_out_to_right);
            }
            else
            {
                transaction.SetCustomAnimations(Resource.Animation.bottom_to_top, Resource.Animation.top_to_bottom, Resource.Animation.top_to_bottom,  Resource.Animation.bottom_to_top);
            }
            transaction.Add(Resource.Id.modal_fragment_container, fragment, fragment.GetType().Name)
                .AddToBackStack(fragment.GetType().Name);
            try
            {
                transaction.Commit();
            }
            catch (IllegalStateException)
            {
                this.Log($"CommitAllowingStateLoss in modal this: {this.GetType().Name} new: {fragment.GetType().Name} ");
                SupportFragmentManager.BeginTransaction()
                    .Add(Resource.Id.modal_fragment_container, fragment, fragment.GetType().Name)
                    .AddToBackStack(fragment.GetType().Name)
                    .CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// Clears the modal flag and re-runs the popup chain, so the next pending popup can appear
        /// once the current modal closes.
        /// </summary>
        public void OnModalDestroyed()
        {
            IsModalOnScreen = false;            
            PresentPopups();
        }

        public void OnModalCreated()
        {
            IsModalOnScreen = true;
        }

        /// <summary>
        /// Slides a services page in for the given menu item, replacing the home container without
        /// clearing the back stack, so back returns to the previous page. The local variable
        /// shadows the fragment field, which keeps the last tab page.
        /// </summary>
        public void OpenServices(string menuItemTypeIdConstant)
        {
            
            var fragment = ServiceMainFragment.NewInstance(menuItemTypeIdConstant);

            SupportFragmentManager
                .BeginTransaction()
                .SetCustomAnimations(Resource.Animation.side_slide_in_from_right, Resource.Animation.side_slide_out_to_left, Resource.Animation.side_slide_in_from_left, Resource.Animation.side_slide_out_to_right)
                .Replace(Resource.Id.FR_homeContainer, fragment, fragment.GetType().Name)
                .AddToBackStack(fragment.GetType().Name)
                .Commit();
        }
        /// <summary>
        /// Same as OpenServices, but adds the page on top of the current one instead of replacing
        /// it, so the page below stays in the container.
        /// </summary>
        public void OpenServicesAdd(string menuItemTypeIdConstant)
        {

            var fragment = ServiceMainFragment.NewInstance(menuItemTypeIdConstant);

            SupportFragmentManager
                .BeginTransaction()
                .SetCustomAnimations(Resource.Animation.side_slide_in_from_right, Resource.Animation.side_slide_out_to_left, Resource.Animation.side_slide_in_from_left, Resource.Animation.side_slide_out_to_right)
                .Add(Resource.Id.FR_homeContainer, fragment, fragment.GetType().Name)
                .AddToBackStack(fragment.GetType().Name)
                .Commit();
        }

        /// <summary>
        /// Builds frame names by zero-padding the index to five digits, e.g. 7 gives the prefix
        /// plus "00007", 42 gives "00042" and 123 gives "00123". Names are resolved in the drawable
        /// folder of the app package.
        /// </summary>
        private int[] GetImageResourcesIDs()
        {
            var list = new List<int>();
            for (int i = 0; i < numberOfImages; i++)
            {
                if (i < 10)
                {
                    int imgNumberID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + "0000" + i.ToString(), "drawable", Android.App.Application.Context.PackageName);
                    list.Add(imgNumberID);
                }
                else if (i < 100)
                {
                    int imgNumberID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + "000" + i.ToString(), "drawable", Android.App.Application.Context.PackageName);
                    list.Add(imgNumberID);
                }
                else
                {
                    int imgNumberID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + "00" + i.ToString(), "drawable", Android.App.Application.Context.PackageName);
                    list.Add(imgNumberID);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Counts the generated drawable ids by reflection over Resource.Drawable. The frames built
        /// from this count are numbered 0 to count minus 1, so every id resolves only when the
        /// prefixed drawables are numbered with no gaps from zero.
        /// </summary>
        private int GetAnimationImagesCount()
        {
            int count = 0;

            var fields = typeof(Resource.Drawable).GetFields();

            foreach (var field in fields)
            {
                if (field.Name.StartsWith(IMAGE_NAME_PREFIX))
                    count++;
            }

            return count;
        }

        public void ShowPopup(PopupWindow popupWindow, int Height)
        {
            try
            {
                SdkManager.UiThreadRunner.Run(() =>
                {
                    // Anchored to the modal container at the bottom, with the given height as the
                    // vertical offset.
                    popupWindow.ShowAtLocation(FindViewById(Resource.Id.modal_fragment_container), GravityFlags.Bottom, 0, Height);
                });
            }
            catch (Java.Lang.Exception e)
            {
                this.Log(e.ToString());
            }
        }

        public void AnimationStopped()
        {

        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // A result without data is dropped entirely, including the base handling.
            if (data == null)
                return;
            base.OnActivityResult(requestCode, resultCode, data);
            // For request 101 with an OK result, the location-allow action is tracked with the
            // last entry of the navigation stack of the current services or home page, matched by
            // class simple name.
            if (requestCode == 101 && resultCode == Result.Ok)
            {
                if(fragment.Class.SimpleName == nameof(ServiceMainFragment))
                {
                    Telriria.AdobeAnalytics.Action.StoreLocatorAllowLocation.Track((fragment as ServiceMainFragment).NavigationViewModel?.NavigationStack?.LastOrDefault());
                }
                if(fragment.Class.SimpleName == nameof(HomeMainFragment))
                {
                    Telriria.AdobeAnalytics.Action.StoreLocatorAllowLocation.Track((fragment as HomeMainFragment).NavigationViewModel?.NavigationStack?.LastOrDefault());
                }
            }

            // Only the firmware flow's result is kept from the location helper; an OK result
            // navigates to the nearby-stores list. Every other request code, 101 included, is
            // forwarded to the location helper when one exists.
            if (requestCode == RFU_RESULT_CODE)
            {
                if (resultCode == Result.Ok)
                {
                    GoToWithPopInclusive("store_locator_nearby_stores_list");
                }
            } 
            else
            {
                LocationManager.TelririaLocationManager.Instance.Helper?.ProcessActivityResult(requestCode, resultCode, data);
            }           
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Request 892 turns location on only if the location permissions are now granted.
            if (requestCode == 892 && LocationManager.TelririaLocationManager.Instance.HasLocationPermissions)
            {
                LocationManager.TelririaLocationManager.Instance.EnableLocation();
            }
        }
    }
}

/*
 * Drives the home screen's control-center widget, which has a hearing-aid volume panel and a
 * horizontally paged carousel of programs, both bound to a ControlCenterWidgetViewModel.
 * OnViewCreated initialises the view model, builds the volume controller and the pager adapter
 * from its values, and wires the data bindings. It also subscribes to view-model events that
 * resize the carousel, update the program title and background, and send program-change tracking.
 * Enabling or disabling the control center cross-fades the highlighted page, and the adapter
 * remembers that page for later lookups. A first-time tip popup is wired on each resume through
 * the shared PopupHelper; popup subscriptions end in OnDestroyView, and the view model and adapter
 * are released in OnDetach.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Telriria.Droid;
using Telriria.Droid.Activities;
using Telriria.Droid.Adapters;
using Telriria.Droid.Base;
using Telriria.Droid.Controllers;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using Newtonsoft.Json;
using SdkManager;
using Telriria.NavigationModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Telriria.Droid.Controllers;
using Telriria.ViewModels;
using Telriria.ViewModels.HomePage;
using Telriria.ViewModels.HomePage;
using Telriria.Helpers;
using Telriria.Droid.Helpers;
using Square.Picasso;
using Telriria.AdobeAnalytics;

namespace Telriria.Droid.Fragments.Home
{
    public class HomeControlCenterWidgetFragment : BaseFragment<ControlCenterWidgetViewModel>
    {
        WidgetHearingAidVolumeController HearingAidVolumeController;
        ProgramsHomePagerAdapter ProgramVPAdapter;
        ViewPager programViewPager;
        View hearingAidVolumeContainer;
        ImageButton programList_back;
        ImageButton programList_next;
        /// <summary>
        /// At most one tip popup is held; ShowTutorialPopup dismisses the previous one before
        /// replacing it, and OnDestroyView dismisses the last one.
        /// </summary>
        PopupWindow popupWindow;
        View RootView;

        protected override int LayoutResource => Resource.Layout.fragment_control_center_widget;

        public static HomeControlCenterWidgetFragment NewInstance()
        {
            var frag = new HomeControlCenterWidgetFragment { Arguments = new Bundle() };

            return frag;
        }

        public TextView ProgramTitle { get; private set; }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            RootView = view;
            hearingAidVolumeContainer = view.FindViewById<View>(Resource.Id.container_hearingaid_volume);
            programViewPager = view.FindViewById<ViewPager>(Resource.Id.pager_programs);
            ProgramTitle = view.FindViewById<TextView>(Resource.Id.home_program_title);
            programList_back = view.FindViewById<ImageButton>(Resource.Id.programList_back);
            programList_next = view.FindViewById<ImageButton>(Resource.Id.programList_next);

            // Each handler is removed before it is added, so a second OnViewCreated on the same
            // instance leaves one subscription instead of firing the handler twice.
            Vm.ProgramListChanged -= ProgramsList_CollectionChanged;
            Vm.ProgramListChanged += ProgramsList_CollectionChanged;
            Vm.TriggerChangeProgramAction -= SendTrackChangeProgram;
            Vm.TriggerChangeProgramAction += SendTrackChangeProgram;

            // Init runs before the controller and adapter are built because both read view-model
            // state right afterwards: the maximum volume, the fitting configuration and the
            // selected program index.
            Vm.Init();

            HearingAidVolumeController = new WidgetHearingAidVolumeController("WidgetHearingAid",
                                                                              hearingAidVolumeContainer,
                                                                              null,
                                                                              Vm.HearingAidMaxVolume,
                                                                              Vm.CurrentFittingConfiguration,
                                                                              true,
                                                                              TelririaVolumeControlState.Merged,
                                                                              Activity);

            HearingAidVolumeController.IsTitleVisible = false;

            // Keeps pages within six positions of the current one created, so the page views that
            // are looked up by tag elsewhere in this fragment exist.
            programViewPager.OffscreenPageLimit = 6;
            ProgramVPAdapter = new ProgramsHomePagerAdapter(Context, this, programViewPager);
            programViewPager.Adapter = ProgramVPAdapter;

            ProgramVPAdapter.InitWith(Vm.SelectedProgramIndex);

            // Padding is applied here and again in SetCarouselLayoutForNumberOfPrograms, and each
            // call rebuilds the page transformer with the program count at that moment.
            PaddingViewPager();

            this.AddBinding(() => Vm.HasSplitButton, () => HearingAidVolumeController.HasSplitButton, BindingMode.OneWay);
            // Whenever the enabled flag changes, every child of the volume panel takes the same
            // enabled state and the carousel cross-fades its highlighted page.
            this.AddBinding(() => Vm.IsControlCenterEnabled, BindingMode.OneWay).WhenSourceChanges(() =>
            {
                this.Log($"IsControlCenterEnabled changed: {Vm.IsControlCenterEnabled}");
                HearingAidVolumeController.RootContainer.SetEnabledWithChildrenPropagation(Vm.IsControlCenterEnabled);
                PerformProgramSelectionAnimation(Vm.IsControlCenterEnabled);
            });

            ProgramVPAdapter.OnSelectedProgramClicked += OnSelectedProgramClicked;

            // Labels are copied once, so later changes to LabelLeft or LabelRight do not reach the
            // views.
            this.AddBinding(() => Vm.LabelLeft, HearingAidVolumeController.LabelLeft, () => HearingAidVolumeController.LabelLeft.Text, BindingMode.OneTime);
            this.AddBinding(() => Vm.LabelRight, HearingAidVolumeController.LabelRight, () => HearingAidVolumeController.LabelRight.Text, BindingMode.OneTime);
            // Volume and mute bindings are two-way: moving a seek bar or toggling a mute box
            // writes back into the view model, and view-model updates move the controls.
            this.AddBinding(() => Vm.HearingAidVolumeLeft, HearingAidVolumeController, () => HearingAidVolumeController.Left, BindingMode.TwoWay);
            this.AddBinding(() => Vm.HearingAidVolumeRight, HearingAidVolumeController, () => HearingAidVolumeController.Right, BindingMode.TwoWay);
            this.AddBinding(() => Vm.HearingAidVolumeMaster, HearingAidVolumeController, () => HearingAidVolumeController.Master, BindingMode.TwoWay);
            this.AddBinding(() => Vm.HearingAidVolumeMinMaster, HearingAidVolumeController.SeekbarMaster, () => HearingAidVolumeController.SeekbarMaster.MinAvailable, BindingMode.OneWay);
            this.AddBinding(() => Vm.IsHearingAidLeftMute, HearingAidVolumeController.CheckboxMuteLeft, () => HearingAidVolumeController.CheckboxMuteLeft.Checked, BindingMode.TwoWay);
            this.AddBinding(() => Vm.IsHearingAidRightMute, HearingAidVolumeController.CheckboxMuteRight, () => HearingAidVolumeController.CheckboxMuteRight.Checked, BindingMode.TwoWay);
            this.AddBinding(() => Vm.IsHearingAidMasterMute, HearingAidVolumeController.CheckboxMuteMaster, () => HearingAidVolumeController.CheckboxMuteMaster.Checked, BindingMode.TwoWay);

            //enable disable
            this.AddBinding(() => Vm.IsHearingAidVolumeLeftEnabled, HearingAidVolumeController.SeekbarLeft, () => HearingAidVolumeController.SeekbarLeft.Enabled, BindingMode.OneWay);
            this.AddBinding(() => Vm.IsHearingAidVolumeRightEnabled, HearingAidVolumeController.SeekbarRight, () => HearingAidVolumeController.SeekbarRight.Enabled, BindingMode.OneWay);
            this.AddBinding(() => Vm.IsHearingAidVolumeMasterEnabled, HearingAidVolumeController.SeekbarMaster, () => HearingAidVolumeController.SeekbarMaster.Enabled, BindingMode.OneWay);

            //text color
            this.AddBinding(() => Vm.IsHearingAidLeftMute, HearingAidVolumeController.LabelLeft, () => HearingAidVolumeController.LabelLeft.Enabled, BindingMode.OneWay).ConvertSourceToTarget(InvertedBoolConverter);
            this.AddBinding(() => Vm.IsHearingAidRightMute, HearingAidVolumeController.LabelRight, () => HearingAidVolumeController.LabelRight.Enabled, BindingMode.OneWay).ConvertSourceToTarget(InvertedBoolConverter);

            //specular
            this.AddBinding(() => Vm.AreHearingAidLeftAndRightSpecular, HearingAidVolumeController, () => HearingAidVolumeController.AreLeftAndRightSpecular, BindingMode.OneWay);

            //max value
            this.AddBinding(() => Vm.HearingAidMaxVolume, HearingAidVolumeController.SeekbarLeft, () => HearingAidVolumeController.SeekbarLeft.Max, BindingMode.OneWay);
            this.AddBinding(() => Vm.HearingAidMaxVolume, HearingAidVolumeController.SeekbarRight, () => HearingAidVolumeController.SeekbarRight.Max, BindingMode.OneWay);
            this.AddBinding(() => Vm.HearingAidMaxVolume, HearingAidVolumeController.SeekbarMaster, () => HearingAidVolumeController.SeekbarMaster.Max, BindingMode.OneWay);

            //mute availability
            this.AddBinding(() => Vm.HearingAidHasMuteFunction, HearingAidVolumeController.CheckboxMuteLeft, () => HearingAidVolumeController.CheckboxMuteLeft.Enabled, BindingMode.OneWay);
            this.AddBinding(() => Vm.HearingAidHasMuteFunction, HearingAidVolumeController.CheckboxMuteRight, () => HearingAidVolumeController.CheckboxMuteRight.Enabled, BindingMode.OneWay);
            this.AddBinding(() => Vm.HearingAidHasMuteFunction, HearingAidVolumeController.CheckboxMuteMaster, () => HearingAidVolumeController.CheckboxMuteMaster.Enabled, BindingMode.OneWay);

            // Sets the arrows and the pager's enabled state for the program count at start-up;
            // ProgramListChanged repeats this whenever the list changes.
            SetCarouselLayoutForNumberOfPrograms();

            // These subscriptions use the same remove-then-add pattern; their handlers move their
            // view updates onto the UI thread themselves.
            Vm.CurrentProgramChanged -= Vm_CurrentProgramChanged;
            Vm.CurrentProgramChanged += Vm_CurrentProgramChanged;
            Vm.ShouldUpdateCurrentProgram -= refreshCurrentProgram;
            Vm.ShouldUpdateCurrentProgram += refreshCurrentProgram;
        }

        /// <summary>
        /// Ignores taps while the control center is disabled. Otherwise it asks HomeActivity to
        /// load the program-selection screen from a background task; if the host activity is not a
        /// HomeActivity, nothing happens.
        /// </summary>
        void OnSelectedProgramClicked()
        {
            (this).Log("Clicked!");
            if (!Vm.IsControlCenterEnabled)
            {
                return;
            }
            Task.Run(() =>
            {
                return (Activity as HomeActivity)?.LoadFragment(Resource.Id.image_navbar_program_selection);
            });
        }

        /// <summary>
        /// Sends the program-name tracking action for the current program. It is suppressed if this
        /// fragment has tracking disabled, if the nearest BaseMainFragment ancestor has it
        /// disabled, or if the navigation stack has no last entry to describe the screen.
        /// </summary>
        void SendTrackChangeProgram()
        {
            var parent = this.ParentFragment;
            // Walks up the parent chain to the first BaseMainFragment; if there is none, parent
            // ends as null and tracking counts as enabled below.
            while (parent != null && !(parent is BaseMainFragment))
            {
                parent = parent.ParentFragment;
            }

            bool isMainParentTrackingEnabled = (parent as BaseMainFragment)?.IsTrackingEnabled ?? true;


            if (Vm.NavigationViewModel?.NavigationStack?.LastOrDefault() != null &&
               isMainParentTrackingEnabled &&
               IsTrackingEnabled)
            {
                AdobeAnalytics.Action.Home_ProgramName_.Track(navigationDescriptor: Vm.NavigationViewModel?.NavigationStack?.LastOrDefault(), parameters: Vm.CurrentProgram.GetDisplayName());
            }
        }

        /// <summary>
        /// Raised when the view model wants the current program re-displayed; the title is written
        /// on the UI thread through UiThreadRunner.
        /// </summary>
        void refreshCurrentProgram()
        {
            UiThreadRunner.Run(() => ProgramTitle.Text = Vm.CurrentProgram.GetDisplayName());
        }

        /// <summary>
        /// Centres one program page and leaves a strip of its neighbours visible by splitting the
        /// spare width evenly. For example, a 1080 px screen with a 200 px peek area and a 20 px
        /// margin gives itemPadding (1080 - 200 - 40) / 2 = 420, and left and right padding of 440.
        /// </summary>
        void PaddingViewPager()
        {
            var metrics = new DisplayMetrics();
            Activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
            var width = metrics.WidthPixels;
            var pageMargin = (int)Resources.GetDimension(Resource.Dimension.program_pager_margin);
            var peekAreaWidth = (int)Resources.GetDimension(Resource.Dimension.program_pager_peek_area_width);
            var itemPadding = (width - peekAreaWidth - (pageMargin * 2)) / 2;
            var leftPadding = itemPadding + pageMargin;
            // Clip-to-padding is off, so neighbouring pages are drawn inside the padding instead
            // of being cut off.
            programViewPager.SetClipToPadding(false);
            programViewPager.PageMargin = pageMargin;
            programViewPager.SetPadding(leftPadding, 0, leftPadding, 0);

            // The transformer receives the left padding, a 0.8 factor and the current program
            // count, so a new one replaces the old on every call.
            var trasformer = new ProgramsHomePagerTransformer(Activity, leftPadding, 0.8f, Vm.ProgramsList.Count);
            programViewPager.SetPageTransformer(true, trasformer);
        }

        public override void OnResume()
        {
            base.OnResume();

            // The popup helper is re-initialised on every resume, and HomeActivity can request the
            // same re-initialisation later through ShouldSeePopup, subscribed with
            // remove-then-add.
            InizializePopupHelper();

            if (Activity is HomeActivity)
            {
                (Activity as HomeActivity).ShouldSeePopup -= InizializePopupHelper;
                (Activity as HomeActivity).ShouldSeePopup += InizializePopupHelper;
            }
        }

        /// <summary>
        /// Initialises the shared PopupHelper singleton and hooks ShowTutorialPopup to its
        /// first-time event; removing before adding keeps repeated resumes from showing the popup
        /// twice.
        /// </summary>
        void InizializePopupHelper()
        {
            PopupHelper.Instance.Init();
            PopupHelper.Instance.ShowPopupFirstTime -= ShowTutorialPopup;
            PopupHelper.Instance.ShowPopupFirstTime += ShowTutorialPopup;
        }

        /// <summary>
        /// Cross-fades one carousel page between its two overlay views when the control center is
        /// enabled or disabled.
        /// </summary>
        void PerformProgramSelectionAnimation(bool isControlCenterEnabled)
        {
            try
            {
                string current;
                // When disabling, the page highlighted at the last enable is used, so the fade
                // reverses on that same page even if the pager has moved since. Otherwise the page
                // is the pager's current item, tagged "View" plus its index.
                if (ProgramVPAdapter.LastActivatedPage != null && !isControlCenterEnabled)
                {
                    current = ProgramVPAdapter.LastActivatedPage;
                }
                else
                {
                    current = "View" + this.programViewPager.CurrentItem.ToString();
                }
                // If no page with this tag is currently created, FindViewWithTag returns null; the
                // resulting exception is logged and swallowed, and all alphas stay as they were.
                View currentView = (this.programViewPager.FindViewWithTag(current));

                View programSelected = currentView.FindViewById(Resource.Id.programSelected);
                View programNotSelected = currentView.FindViewById(Resource.Id.programNotSelected);

                View viewToEnable;
                View viewToDisable;

                // Enabling ends with programSelected at alpha 1 and programNotSelected at alpha 0,
                // and disabling does the reverse, both over 700 ms. Enabling also records the page
                // for the later disable and for ShowTutorialPopup.
                if (isControlCenterEnabled)
                {
                    viewToDisable = programSelected;
                    viewToEnable = programNotSelected;
                    ProgramVPAdapter.LastActivatedPage = current;
                }
                else
                {
                    viewToEnable = programSelected;
                    viewToDisable = programNotSelected;
                }

                long animationDuration = 700;
                viewToDisable.Animate().Alpha(1).SetDuration(animationDuration).Start();
                viewToEnable.Animate().Alpha(0).SetDuration(animationDuration).Start();

            }
            catch (Exception e)
            {
                (this).Log($"{e}");
            }
        }

        /// <summary>
        /// With 2 or 4 programs, both arrows fade in with click handlers and a start padding, which
        /// is smaller for 2. With 1 program they fade out and lose their handlers. With 3 they
        /// become invisible, and with 5 they are removed from layout, with handlers left unchanged
        /// in both cases. The pager is enabled only when there is more than one program.
        /// </summary>
        void SetCarouselLayoutForNumberOfPrograms()
        {
            int paddingNextPrev = (int)Resources.GetDimension(Resource.Dimension.program_pager_visible_margin);
            int paddingNextPrevNoNav = (int)Resources.GetDimension(Resource.Dimension.program_carousel_small_padding);
            PaddingViewPager();

            switch (Vm.ProgramsList.Count)
            {
                case 1:
                    programList_back.Visibility = ViewStates.Visible;
                    programList_next.Visibility = ViewStates.Visible;
                    PrepareCarouselArrow(programList_back, false, true);
                    PrepareCarouselArrow(programList_next, false, false);
                    break;

                case 2:
                    programList_back.Visibility = ViewStates.Visible;
                    programList_next.Visibility = ViewStates.Visible;
                    PrepareCarouselArrow(programList_back, true, true, paddingNextPrevNoNav);
                    PrepareCarouselArrow(programList_next, true, false, paddingNextPrevNoNav);
                    break;

                case 3:
                    programList_back.Visibility = ViewStates.Invisible;
                    programList_next.Visibility = ViewStates.Invisible;
                    break;

                case 4:
                    programList_back.Visibility = ViewStates.Visible;
                    programList_next.Visibility = ViewStates.Visible;
                    PrepareCarouselArrow(programList_back, true, true, paddingNextPrev);
                    PrepareCarouselArrow(programList_next, true, false, paddingNextPrev);
                    break;

                case 5:
                    programList_back.Visibility = ViewStates.Gone;
                    programList_next.Visibility = ViewStates.Gone;
                    break;

                // Covers 0 programs and 6 or more; the arrows fade out and keep the visibility
                // they had from the previous call.
                default:
                    PrepareCarouselArrow(programList_back, false, true);
                    PrepareCarouselArrow(programList_next, false, false);
                    break;
            }
            programViewPager.Enabled = Vm.ProgramsList.Count > 1;
        }

        /// <summary>
        /// Fades an arrow in or out over 700 ms. Showing it attaches its click handler
        /// (remove-then-add keeps one) and animates its start padding from the current value to
        /// padding on a decelerating curve. Hiding it detaches the handler and leaves the padding
        /// as it is.
        /// </summary>
        void PrepareCarouselArrow(View arrow, bool isVisible, bool isLeft, int padding = 0)
        {
            arrow.ClearAnimation();
            long animationDuration = 700;

            if (isVisible)
            {
                arrow.Animate().Alpha(1).SetDuration(animationDuration).Start();
                if (isLeft)
                {
                    arrow.Click -= ProgramList_Back_Click;
                    arrow.Click += ProgramList_Back_Click;
                }
                else
                {
                    arrow.Click -= ProgramList_Next_Click;
                    arrow.Click += ProgramList_Next_Click;
                }
                var animator = ValueAnimator.OfInt(arrow.PaddingStart, padding);
                animator.Update += (sender, e) =>
                {
                    // Only the start padding is animated; top and bottom keep their values, and
                    // the end padding is passed as the right edge.
                    arrow.SetPadding((int)e.Animation.AnimatedValue, arrow.PaddingTop, arrow.PaddingEnd, arrow.PaddingBottom);
                };
                animator.SetDuration(animationDuration);
                animator.SetInterpolator(new DecelerateInterpolator());
                animator.Start();
            }
            else
            {
                arrow.Animate().Alpha(0).SetDuration(animationDuration).Start();
                if (isLeft)
                {
                    arrow.Click -= ProgramList_Back_Click;
                }
                else
                {
                    arrow.Click -= ProgramList_Next_Click;
                }
            }
        }

        /// <summary>
        /// Wired to the next arrow in PrepareCarouselArrow; moves one page forward with a smooth
        /// scroll.
        /// </summary>
        void ProgramList_Next_Click(object sender, EventArgs e)
        {
            programViewPager.SetCurrentItem(programViewPager.CurrentItem + 1, true);
        }

        /// <summary>
        /// Wired to the back arrow in PrepareCarouselArrow; moves one page back with a smooth
        /// scroll.
        /// </summary>
        void ProgramList_Back_Click(object sender, EventArgs e)
        {
            programViewPager.SetCurrentItem(programViewPager.CurrentItem - 1, true);
        }

        /// <summary>
        /// A changed program list re-runs the whole arrow and padding layout, which also rebuilds
        /// the page transformer with the new count.
        /// </summary>
        void ProgramsList_CollectionChanged()
        {
            SetCarouselLayoutForNumberOfPrograms();
        }

        /// <summary>
        /// Runs on the UI thread only while an Activity is attached; without one, the update is
        /// dropped. The title is always updated, but the home background image changes only when
        /// the parent fragment is a HomeConnectedFragment.
        /// </summary>
        void Vm_CurrentProgramChanged(int obj)
        {
            Activity?.RunOnUiThread(() =>
            {
                ProgramTitle.Text = Vm.CurrentProgram.GetDisplayName();

                if (!(ParentFragment is HomeConnectedFragment homeConnected))
                {
                    return;
                }

                homeConnected.HomePageBackgroundCarousel.SetDynamicImageSafe(Vm.CurrentProgram.GetHomeBackgroundImageName());
            });
        }

        /// <summary>
        /// Shows the tip as a full-screen popup unless HomeActivity reports that a modal is already
        /// on screen. A spacer in the popup is sized against the highlighted program: with a
        /// content area 1600 px tall and the program's selected view at window y 1200, the spacer
        /// gets 1600 - 1200 = 400 px.
        /// </summary>
        public void ShowTutorialPopup()
        {
            if ((Activity as HomeActivity)?.IsModalOnScreen == true)
            {
                return;
            }

            var inflater = Activity.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
            var layout = inflater.Inflate(Resource.Layout.view_didyouknow, null, false);
            layout.FindViewById<TextView>(Resource.Id.popup_title).Text = PopupHelper.Instance.DidYouKnowTitle;
            layout.FindViewById<TextView>(Resource.Id.popup_text).Text = PopupHelper.Instance.DidYouKnowContent;

            // Any earlier popup is dismissed before the field is replaced, and a tap anywhere on
            // the new popup closes it.
            popupWindow?.Dismiss();
            popupWindow = new PopupWindow(layout, width: ViewGroup.LayoutParams.MatchParent, height: ViewGroup.LayoutParams.MatchParent);
            layout.Click += (sender, e) =>
            {
                popupWindow?.Dismiss();
            };

            var contentHeight = Activity.FindViewById(Resource.Id.home_control_center_relativelayout).Height;
            int[] location = new int[2];
            // This uses the page recorded by an enable animation; if none was recorded yet, the
            // current item is used.
            programViewPager.FindViewWithTag(ProgramVPAdapter.LastActivatedPage ?? "View" + programViewPager.CurrentItem.ToString()).FindViewById(Resource.Id.programSelected).GetLocationInWindow(location);
            var space = layout.FindViewById<Space>(Resource.Id.didyouknow_space);
            LinearLayout.LayoutParams layoutParams = (LinearLayout.LayoutParams)space.LayoutParameters;
            layoutParams.Height = contentHeight - location[1];
            space.LayoutParameters = layoutParams;

            // Records in the helper that the popup was shown, then HomeActivity displays it.
            PopupHelper.Instance.SetShowedPopup();
            (Activity as HomeActivity)?.ShowPopup(popupWindow, 0);
        }

        /// <summary>
        /// Stops the helper's timer, closes any open tip and removes both popup subscriptions, so
        /// helper events raised after the view is gone no longer reach ShowTutorialPopup.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();

            PopupHelper.Instance.StopTimer();

            popupWindow?.Dismiss();

            if (Activity is HomeActivity)
            {
                (Activity as HomeActivity).ShouldSeePopup -= InizializePopupHelper;
            }
            PopupHelper.Instance.ShowPopupFirstTime -= ShowTutorialPopup;
        }

        /// <summary>
        /// Removes every view-model subscription made in OnViewCreated before the view model is
        /// de-initialised and cleared, because those handlers read Vm.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();

            Vm.ProgramListChanged -= ProgramsList_CollectionChanged;
            Vm.CurrentProgramChanged -= Vm_CurrentProgramChanged;
            Vm.ShouldUpdateCurrentProgram -= refreshCurrentProgram;
            Vm.TriggerChangeProgramAction -= SendTrackChangeProgram;
            ProgramVPAdapter?.DeInit();
            Vm.DeInitialize();
            Vm = null;
        }
    }
}

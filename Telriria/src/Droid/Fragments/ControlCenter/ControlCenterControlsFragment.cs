/*
 * Hosts the control-center panels for the Volume, Balance, HearingDirection, Soundproofing,
 * TrebleAndBass and Spatial controls, all driven by a ControlCenterViewModel. OnViewCreated builds
 * the always-present volume and streamer controllers. It also binds Vm.SelectedControl to
 * SelectedControlChanged, which inflates a panel's ViewStub the first time that control is
 * selected and then shows only the selected panel. The controller fields double as inflation
 * flags: each is null until its panel is inflated, and OnDestroyView clears them so a recreated
 * view inflates the panels again. startImageAnimation turns a hearing-direction state change into
 * a range of numbered drawable frames and plays them once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using Telriria.Droid.Controllers;
using Telriria.Droid.Controllers.ControlCenter;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.ControlCenter
{
    public class ControlCenterControlsFragment :
        BaseFragment<ControlCenterViewModel>,
        FramesSequenceAnimation.FramesSequenceAnimationListener
    {
        public View Volume;

        /// <summary>
        /// Balance, Spatial, HearingContainer, TrebleBass and Noise hold the roots inflated from
        /// their ViewStubs. Each stays null until its control is first selected, which is why
        /// SelectedControlChanged checks it before setting visibility.
        /// </summary>
        public View Balance;

        public View Spatial;

        public View HearingContainer;

        public View TrebleBass;

        public View Noise;

        private LinearLayout Linear;

        private ImageView HearingDirectionImage;

        private ImageView HearingDirectionInfo;

        public HearingAidVolumeController HearingAidVolumeController;

        public StreamerVolumeController StreamerVolumeController;

        public VolumeSwitchController StreamerSwitchController;

        public HearingDirectionController HearingDirectionController;

        public EqualizerController EqualizerController;

        public SpatialController SpatialController;

        public SoundproofingController SoundproofingController;

        public BalanceControllers BalanceControllers;

        /// <summary>
        /// Rebuilt on every startImageAnimation call; the previous instance is replaced.
        /// </summary>
        private FramesSequenceAnimation framesSequenceAnimation;

        private const string IMAGE_NAME_PREFIX = "animation_hearing_direction_";

        private const string KEY_CURRENT_FRAME = "key_current_frame";

        /// <summary>
        /// Number of frame drawables counted for the current transition; it bounds the frame a
        /// resumed animation may start from.
        /// </summary>
        private int numberOfImages;

        /// <summary>
        /// Bundle received in OnViewCreated, kept so startImageAnimation can resume from a frame
        /// stored in it; it is null when the fragment is first created.
        /// </summary>
        private Bundle savedInstance_Support;

        /// <summary>
        /// Streamer visibility binding for the current program, replaced on every program change.
        /// </summary>
        private Binding<bool, bool> StreamerBinding;

        private TextView labelMainSoundproofingTitle;

        private View RootView;

        protected override int LayoutResource => Resource.Layout.fragment_cc_controls;

        protected override bool StealParentVm => true;

        /// <summary>
        /// Passed to each FramesSequenceAnimation that startImageAnimation creates.
        /// </summary>
        int FPS = 600;

        /// <summary>
        /// The flag is read back in OnViewCreated. True makes the selected-control binding OneTime
        /// instead of OneWay.
        /// </summary>
        public static ControlCenterControlsFragment NewInstance(bool showOnlyVolume = false) {
            var bundle = new Bundle();
            bundle.PutBoolean("ShowOnlyVolume", showOnlyVolume);
            var controlCenterControlsFragment = new ControlCenterControlsFragment {
                Arguments = bundle
            };
            return controlCenterControlsFragment;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            savedInstance_Support = savedInstanceState;
            var showOnlyVolume = false;
            // Without arguments the flag stays false, so the selected-control binding is OneWay.
            if (Arguments != null) {
                showOnlyVolume = Arguments.GetBoolean("ShowOnlyVolume");
            }
            Linear = view.FindViewById<LinearLayout>(Resource.Id.Linear);
            Volume = view.FindViewById<View>(Resource.Id.Volume);
            var radioVolume = view.FindViewById<TextView>(Resource.Id.labelMain);
            var labelMainVolumeControlTitle = view.FindViewById<TextView>(Resource.Id.labelMainVolumeControlTitle);
            var volumeAidContainer = view.FindViewById<View>(Resource.Id.volumeAidContainer);
            var streamerVolumeContainer = view.FindViewById<View>(Resource.Id.streamerVolumeContainer);
            var streamerSwitchContainer = view.FindViewById<View>(Resource.Id.streamerSwitchContainer);
            // Built from Vm values read once at this point; the starting volume state comes from
            // Vm.VolumeState.
            HearingAidVolumeController = new HearingAidVolumeController(
                "ControlCenterHearingAid",
                volumeAidContainer,
                Vm.LabelHearingAidVolumeTitle,
                Vm.HearingAidMaxVolume,
                Vm.CurrentFittingConfiguration,
                false,
                initialState: Vm.VolumeState);

            // OneTime, so a later change of the title in the view model is not shown.
            this.AddBinding(()
                     => Vm.LabelMainVolumeControlTitle, labelMainVolumeControlTitle, ()
                     => labelMainVolumeControlTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            HearingAidVolumeController.Init(Vm);
            // With ShowOnlyVolume a OneTime binding is requested instead of OneWay, the mode under
            // which every change of Vm.SelectedControl reaches SelectedControlChanged.
            this.AddBinding(()
                     => Vm.SelectedControl,
                     showOnlyVolume ? BindingMode.OneTime : BindingMode.OneWay,
                     ControlCenterControl.Volume,
                     ControlCenterControl.Volume)
                     .WhenSourceChanges(SelectedControlChanged);

            StreamerVolumeController = new StreamerVolumeController(
                "ControlCenterStreamer",
                streamerVolumeContainer,
                Vm.LabelStreamerVolumeTitle,
                Vm.StreamerMaxVolume,
                Vm.CurrentFittingConfiguration,
                false,
                initialState: Vm.StreamerVolumeState);

            StreamerSwitchController = new VolumeSwitchController(streamerSwitchContainer, this);
            StreamerVolumeController.Init(Vm);
            // The streamer switch is shown only while Vm.HasAdaptiveStreamer is true.
            this.AddBinding(() => Vm.HasAdaptiveStreamer,
                            streamerSwitchContainer,
                            () => streamerSwitchContainer.Visibility,
                            BindingMode.OneWay).ConvertSourceToTarget(BoolToVisibilityConverter);
            StreamerSwitchController.Init(Vm);

            // Each change of IsControlCenterEnabled is logged and applied to Linear together with
            // its child views, so the whole control area is enabled or disabled at once.
            this.AddBinding(() => Vm.IsControlCenterEnabled, BindingMode.OneWay).WhenSourceChanges(() =>
            {
                this.Log("IsControlCenterEnabled changed: " + Vm.IsControlCenterEnabled);
                Linear.SetEnabledWithChildrenPropagation(Vm.IsControlCenterEnabled);
            });

            // SelectedControlChanged finds the panel ViewStubs through this root after
            // OnViewCreated has returned.
            this.RootView = view;

            // Removed in OnDetach rather than OnDestroyView.
            Vm.CurrentProgramChanged += Vm_CurrentProgramChanged;
        }
        /// <summary>
        /// Click handler for the equalizer's reset button, attached when the treble and bass panel
        /// is inflated.
        /// </summary>
        private void ResetTreble(object sender, EventArgs e)
        {
            Vm.ResetBassMiddleTreble();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            Vm.CurrentProgramChanged -= Vm_CurrentProgramChanged;
        }

        /// <summary>
        /// Clearing the controller and panel fields makes SelectedControlChanged treat every panel
        /// as not inflated once the view is created again, so it inflates from the new view's
        /// stubs.
        /// </summary>
        public override void OnDestroyView()
        {
            base.OnDestroyView();
            BalanceControllers = null;
            HearingDirectionController = null;
            SoundproofingController = null;
            EqualizerController = null;
            SpatialController = null;
            Balance = null;
            HearingContainer = null;
            TrebleBass = null;
            Noise = null;
            Spatial = null;
        }

        /// <summary>
        /// Reads HearingDirectionController, so the hearing-direction panel must be inflated first.
        /// Example: going from Narrow to Medium maps to indexes 5 and 11 and plays drawable frames
        /// 5 to 10.
        /// </summary>
        public void startImageAnimation()
        {
            var startIndex = IndexForHearingDirectionState(HearingDirectionController.oldState);
            var endIndex = IndexForHearingDirectionState(HearingDirectionController.State);

            // The count is computed before the animation is built and bounds the resume check
            // below.
            numberOfImages = GetAnimationImagesCount(startIndex, endIndex);

            framesSequenceAnimation = new FramesSequenceAnimation(this, HearingDirectionImage, GetImageResourcesIDs(startIndex, endIndex), FPS);
            // Plays the sequence once rather than looping.
            framesSequenceAnimation.SetOneShot(true);

            if (savedInstance_Support != null)
            {
                // Resumes one frame after the stored one. Bundle.GetInt gives 0 for an absent key,
                // so such a bundle starts at frame 1 when at least two images were counted.
                var savedFrame = savedInstance_Support.GetInt(KEY_CURRENT_FRAME) + 1;
                if (savedFrame < numberOfImages)
                {
                    framesSequenceAnimation.SetCurrentFrame(savedFrame);
                }
            }

            framesSequenceAnimation.start();
        }

        /// <summary>
        /// Inflates the selected panel if needed, then sets visibility on the volume panel and on
        /// every inflated panel so only the selected one shows; panels never inflated are skipped.
        /// </summary>
        private void SelectedControlChanged()
        {
            switch (Vm.SelectedControl)
            {
                case ControlCenterControl.Balance:
                    // On the first selection the stub is inflated and its controller created;
                    // later selections reuse both.
                    if (BalanceControllers == null)
                    {
                        var balanceStub = RootView.FindViewById<ViewStub>(Resource.Id.balanceControllersContainer);
                        Balance = balanceStub.Inflate();

                        this.BalanceControllers = new BalanceControllers(Balance, this);
                        BalanceControllers.Init(Vm);
                    }

                    break;
                case ControlCenterControl.HearingDirection:
                    if (HearingDirectionController == null)
                    {
                        var hearingStub = RootView.FindViewById<ViewStub>(Resource.Id.hearingDirectionContainer);
                        HearingContainer = hearingStub.Inflate();
                        var HearingDirectionTitle = HearingContainer.FindViewById<TextView>(Resource.Id.labelMainHearingDirectionTitle);
                        this.AddBinding(()
                                 => Vm.LabelSpeechFocusTitle, HearingDirectionTitle, ()
                                 => HearingDirectionTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
                        HearingDirectionImage = HearingContainer.FindViewById<ImageView>(Resource.Id.hearingDirectionImage);
                        HearingDirectionInfo = HearingContainer.FindViewById<ImageView>(Resource.Id.hearingDirectionInfo);
                        HearingDirectionImage.SetImageLevel(2);
                        HearingDirectionImage.Selected = true;
                        // Removing before adding leaves a single click handler on this view even
                        // if this runs more than once for it.
                        HearingDirectionInfo.Click -= HearingDirectionInfo_Click;
                        HearingDirectionInfo.Click += HearingDirectionInfo_Click;

                        HearingDirectionController = new HearingDirectionController(HearingContainer, this);
                        HearingDirectionController.Init(Vm);

                        // The info button's visibility follows Vm.TipsVisibility as read at
                        // inflation time only.
                        this.AddBinding(()
                         => Vm.TipsVisibility, HearingDirectionInfo, ()
                         => HearingDirectionInfo.Visibility, BindingMode.OneTime).ConvertSourceToTarget(BoolToVisibilityConverter);
                    }

                    break;
                case ControlCenterControl.Soundproofing:
                    if (SoundproofingController == null)
                    {
                        var stub = RootView.FindViewById<ViewStub>(Resource.Id.soundproofingContainer);
                        Noise = stub.Inflate();
                        labelMainSoundproofingTitle = Noise.FindViewById<TextView>(Resource.Id.labelMainSoundproofingTitle);
                        // Unlike the other panel controllers, this one receives the Activity
                        // rather than the fragment.
                        SoundproofingController = new SoundproofingController(Activity, Noise);
                        this.AddBinding(()
                                 => Vm.LabelNoiseWindTitle, labelMainSoundproofingTitle, ()
                                 => labelMainSoundproofingTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
                        SoundproofingController.Init(Vm);
                    }
                    break;
                case ControlCenterControl.TrebleAndBass:
                    if (EqualizerController == null)
                    {
                        var trebleAndBassStub = RootView.FindViewById<ViewStub>(Resource.Id.trebleAndBassContainer);
                        TrebleBass = trebleAndBassStub.Inflate();
                        EqualizerController = new EqualizerController(TrebleBass, Vm);
                        EqualizerController.Init();
                        // The reset button is wired here, once per inflation of the panel.
                        EqualizerController.Reset.Click += ResetTreble;
                    }
                    break;
                case ControlCenterControl.Spatial:
                    if (SpatialController == null)
                    {
                        var spatialStub = RootView.FindViewById<ViewStub>(Resource.Id.spatialContainer);
                        Spatial = spatialStub.Inflate();
                        var SpatialTitle = Spatial.FindViewById<TextView>(Resource.Id.labelSpatialTitle);
                        this.AddBinding(() => Vm.LabelSpatialTitle, SpatialTitle, () => SpatialTitle.TextFormatted, BindingMode.OneTime).
                             ConvertSourceToTarget(HtmlToTextConverter);
                        SpatialController = new SpatialController(Spatial, this, Vm);
                        SpatialController.Init();
                    }
                    break;
            }

            // Volume is found directly in OnViewCreated, so it needs no null check, unlike the
            // stub-inflated panels below.
            Volume.Visibility = GetVisibleIfSelected(ControlCenterControl.Volume);
            if (HearingContainer != null)
            {
                HearingContainer.Visibility = GetVisibleIfSelected(ControlCenterControl.HearingDirection);
            }
            if (TrebleBass != null)
            {
                TrebleBass.Visibility = GetVisibleIfSelected(ControlCenterControl.TrebleAndBass);
            }
            if (Noise != null)
            {
                Noise.Visibility = GetVisibleIfSelected(ControlCenterControl.Soundproofing);
            }
            if (Balance != null)
            {
                Balance.Visibility = GetVisibleIfSelected(ControlCenterControl.Balance);
            }
            if (Spatial != null)
            {
                Spatial.Visibility = GetVisibleIfSelected(ControlCenterControl.Spatial);
            }
        }

        /// <summary>
        /// Gone rather than Invisible, so hidden panels take no layout space.
        /// </summary>
        private ViewStates GetVisibleIfSelected(ControlCenterControl control)
        {
            return control == Vm.SelectedControl ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Removes the old binding before adding a new one, so only one binding drives
        /// StreamerVolumeController.IsVisible. Nothing happens before OnViewCreated has created
        /// that controller.
        /// </summary>
        private void Vm_CurrentProgramChanged(int offset)
        {
            if (StreamerVolumeController != null)
            {
                this.RemoveBinding(StreamerBinding);
                StreamerBinding = this.AddBinding(
                    () => Vm.CurrentProgram.HasStreamer,
                    () => StreamerVolumeController.IsVisible,
                    BindingMode.OneWay);
            }
        }

        /// <summary>
        /// Opens the tips modal for the group whose InfoId is "group_1". Does nothing if the tips
        /// data has no such group or if the parent fragment's activity is not a HomeActivity.
        /// </summary>
        private void HearingDirectionInfo_Click(object sender, EventArgs e)
        {
            // A missing tips object yields null items, which leads to the early return below.
            var items = App.TipsProvider.Get()?.GroupList;
            var tipKey = "group_1";
            var tipGroup = items?.FirstOrDefault(x => x.InfoId == tipKey);

            if (tipGroup == null)
            {
                return;
            }

            var activity = ParentMainFragment.Activity as HomeActivity;
            if (activity == null)
            {
                return;
            }

            ParentMainFragment.OpenModal(TipsFragment.NewInstance(tipKey), true, true);
        }

        /// <summary>
        /// Listener callback; no action is taken when a sequence stops.
        /// </summary>
        public void AnimationStopped()
        {
        }

        /// <summary>
        /// Maps a frame-index range to drawable IDs named IMAGE_NAME_PREFIX plus a number. Going up
        /// uses start through end-1, for example 5 to 11 uses frames 5 to 10. Going down uses
        /// start-1 through end-1 but never below 0, for example 11 to 5 uses frames 10 down to 4. Equal indexes give
        /// a single frame, and 16 is mapped to 15. GetIdentifier returns 0 for a name that does not
        /// exist.
        /// </summary>
        private int[] GetImageResourcesIDs(int startIndex, int endIndex)
        {
            var currIndex = startIndex;
            var imageResourcesIDs = new List<int>();

            int currImageResourceID;
            if (startIndex == endIndex)
            {
                if (startIndex == 16)
                {
                    currImageResourceID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + (startIndex - 1).ToString(), "drawable", Android.App.Application.Context.PackageName);
                }
                else
                {
                    currImageResourceID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + startIndex.ToString(), "drawable", Android.App.Application.Context.PackageName);
                }

                imageResourcesIDs.Add(currImageResourceID);
            }
            else if (startIndex < endIndex)
            {
                for (; startIndex < endIndex; startIndex++)
                {
                    currImageResourceID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + startIndex.ToString(), "drawable", Android.App.Application.Context.PackageName);
                    imageResourcesIDs.Add(currImageResourceID);
                }
            }
            else
            {
                // Walking down from 16 to 0 yields frames 15 down to 0, sixteen IDs. The
                // greater-than-zero test stops the loop before frame -1 would be looked up.
                for (; startIndex >= endIndex && startIndex > 0; startIndex--)
                {
                    currImageResourceID = Resources.GetIdentifier(IMAGE_NAME_PREFIX + (startIndex - 1).ToString(), "drawable", Android.App.Application.Context.PackageName);
                    imageResourcesIDs.Add(currImageResourceID);
                }
            }

            return imageResourcesIDs.ToArray();
        }

        /// <summary>
        /// Counts the drawable fields, found by reflection on Resource.Drawable, whose names begin
        /// with the prefix plus each index in the range. Going up the indexes are start to end-1,
        /// going down start to end+1, and equal indexes count nothing.
        /// </summary>
        private int GetAnimationImagesCount(int startIndex, int endIndex)
        {
            int imagesDrawableCount = 0;
            FieldInfo[] resources = typeof(Resource.Drawable).GetFields();

            if (startIndex < endIndex)
            {
                for (; startIndex < endIndex; startIndex++)
                {
                    foreach (var resource in resources)
                    {
                        if (resource.Name.StartsWith(IMAGE_NAME_PREFIX + startIndex.ToString()))
                        {
                            imagesDrawableCount++;
                        }
                    }
                }
            }
            else
            {
                for (; startIndex > endIndex; startIndex--)
                {
                    foreach (var resource in resources)
                    {
                        if (resource.Name.StartsWith(IMAGE_NAME_PREFIX + startIndex.ToString()))
                        {
                            imagesDrawableCount++;
                        }
                    }
                }
            }

            return imagesDrawableCount;
        }

        /// <summary>
        /// Maps states to frame boundaries: Default 0, Narrow 5, Medium 11, Wide and Auto 16, and
        /// any other state 0. Neighbouring states span frames 0 to 4, 5 to 10 or 11 to 15. Wide and
        /// Auto share 16, so switching between them gives the single frame 15.
        /// </summary>
        private int IndexForHearingDirectionState(HearingDirectionState state)
        {
            var index = 0;
            switch (state)
            {
                case HearingDirectionState.Default:
                    index = 0;
                    break;
                case HearingDirectionState.Narrow:
                    index = 5;
                    break;
                case HearingDirectionState.Medium:
                    index = 11;
                    break;
                case HearingDirectionState.Wide:
                case HearingDirectionState.Auto:
                    index = 16;
                    break;
            }

            return index;
        }
    }
}

/*
 * Base controller for one volume section with either a single master slider or separate left and
 * right sliders, each paired with a number wheel. The constructor looks up the views, inflates
 * each seekbar stub with either the widget or the app layout, sets up the wheels and connects the
 * touch and progress handlers. While a slider is dragged, ProgressChanged moves its wheel; on
 * release the slider value is committed to Left, Right or Master, which raise change notifications
 * through SetProperty. FittingConfiguration and VolumeState choose which containers are shown, and
 * UpdateVolumeBarViews animates their opacity and height. The title height used in those heights
 * is measured on the first layout pass.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Telriria.Droid.Adapters;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.Helpers;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;

namespace Telriria.Droid.Controllers
{
    public abstract class VolumeSeekBarController : ObservableObjectWithBindings
    {
        /// <summary>
        /// Starts visible; setting it to false makes UpdateVolumeBarViews shrink RootContainer to
        /// height 0.
        /// </summary>
        private bool _IsVisibile = true;
        public bool IsVisible
        {
            get { return _IsVisibile; }
            set
            {
                if (_IsVisibile == value) return;
                _IsVisibile = value;
                UpdateVolumeBarViews();
            }
        }

        /// <summary>
        /// No backing field: the value is read from and written to the title view's visibility, and
        /// Gone also frees the title's space.
        /// </summary>
        public bool IsTitleVisible
        {
            get
            {
                return LabelTitle.Visibility == ViewStates.Visible;
            }
            set
            {
                LabelTitle.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Like IsTitleVisible, this is stored only in the split toggle's visibility.
        /// </summary>
        public bool HasSplitButton
        {
            get { return ToggleSplit.Visibility == ViewStates.Visible; }
            set
            {
                ToggleSplit.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        private ViewModels.TelririaVolumeControlState _VolumeState;
        /// <summary>
        /// A new state re-runs the container layout with animation and refreshes the master thumb;
        /// the constructor writes the backing field directly instead, so nothing animates before
        /// the heights are measured.
        /// </summary>
        public ViewModels.TelririaVolumeControlState VolumeState
        {
            get { return _VolumeState; }
            set
            {
                if (_VolumeState == value) return;
                _VolumeState = value;
                UpdateVolumeBarViews();
                UpdateMasterSeekBarThumb();
            }
        }

        /// <summary>
        /// Setting this does not re-layout the views; it takes effect the next time
        /// UpdateVolumeBarViews runs.
        /// </summary>
        public HearingSystemFittingConfiguration FittingConfiguration { get; set; }

        private bool _AreLeftAndRightSpecular;
        /// <summary>
        /// Only affects the master thumb, and only while the state is Merged.
        /// </summary>
        public bool AreLeftAndRightSpecular
        {
            get { return _AreLeftAndRightSpecular; }
            set
            {
                if (_AreLeftAndRightSpecular == value) return;
                _AreLeftAndRightSpecular = value;
                UpdateMasterSeekBarThumb();
            }
        }

        private int _Left;
        /// <summary>
        /// SetProperty raises the change notification, and the slider is then moved to match. Its
        /// ProgressChanged handler moves the wheel too. When a drag is committed, the value written
        /// back equals the slider's current progress.
        /// </summary>
        public int Left
        {
            get { return _Left; }
            set
            {
                if (_Left == value) return;
                this.SetProperty(ref _Left, value);
                SeekbarLeft.Progress = _Left;
            }
        }

        private int _Right;
        public int Right
        {
            get { return _Right; }
            set
            {
                if (_Right == value) return;
                this.SetProperty(ref _Right, value);
                SeekbarRight.Progress = _Right;
            }
        }

        private int _Master;
        public int Master
        {
            get { return _Master; }
            set
            {
                if (_Master == value) return;
                SetProperty(ref _Master, value);
                SeekbarMaster.Progress = _Master;
            }
        }

        public readonly View RootContainer;
        readonly View VolumesRootContainer;
        readonly View MasterContainer;
        readonly View LeftRightContainer;
        readonly View LeftContainer;
        readonly View RightContainer;


        readonly VerticalViewPager LabelLeftWheel;
        readonly VerticalViewPager LabelRightWheel;
        readonly VerticalViewPager LabelMasterWheel;
        public readonly TextView LabelTitle;
        public readonly TextView LabelLeft;
        public readonly TextView LabelRight;
        public readonly TextView VolumeLeft;
        public readonly TextView VolumeRight;

        public readonly NumbersWheelPagerAdapter LabelLeftWheelAdapter;
        public readonly NumbersWheelPagerAdapter LabelRightWheelAdapter;
        public readonly NumbersWheelPagerAdapter LabelMasterWheelAdapter;

        public readonly MySeekBar SeekbarLeft;
        public readonly MySeekBar SeekbarRight;
        public readonly MySeekBar SeekbarMaster;


        public readonly CheckBox CheckboxMuteLeft;
        public readonly CheckBox CheckboxMuteRight;

        public readonly CheckBox CheckboxMuteMaster;

        public readonly CheckBox ToggleSplit;

        /// <summary>
        /// Space above the volume area, taken on the first layout as root height minus expanded
        /// height; with a root of 300 px and an expanded height of 220 px it is 80 px.
        /// </summary>
        int VolumesTitleHeight;
        /// <summary>
        /// Dimension resources are read as pixels by GetDimension and truncated by the int cast.
        /// </summary>
        readonly int VolumesRootContainerCollapsedHeight;
        readonly int VolumesRootContainerExpandedHeight;
        readonly string Tag;
        /// <summary>
        /// Widget mode uses the widget seekbar layout and the split icon on the mute checkboxes,
        /// hides the left and right labels and skips the wheel and label fades.
        /// </summary>
        bool IsFromWidget;

        public VolumeSeekBarController(string tag,
                                       View rootLayout,
                                       string title,
                                       int seekbarMax,
                                       HearingSystemFittingConfiguration fittingConfiguration,
                                       bool isFromWidget,
                                       ViewModels.TelririaVolumeControlState initialState = ViewModels.TelririaVolumeControlState.Default
                                       , Android.App.Activity activity = null)
        {
            Tag = tag;
            IsFromWidget = isFromWidget;
            RootContainer = rootLayout;
            VolumesRootContainer = rootLayout.FindViewById(Resource.Id.volumesContainer);
            MasterContainer = rootLayout.FindViewById(Resource.Id.masterContainer);
            LeftRightContainer = rootLayout.FindViewById(Resource.Id.leftRightContainer);
            LeftContainer = rootLayout.FindViewById(Resource.Id.leftContainer);
            RightContainer = rootLayout.FindViewById(Resource.Id.rightContainer);

            ToggleSplit = rootLayout.FindViewById<CheckBox>(Resource.Id.toggleSplit);

            LabelTitle = rootLayout.FindViewById<TextView>(Resource.Id.title);
            LabelLeft = rootLayout.FindViewById<TextView>(Resource.Id.left);
            LabelRight = rootLayout.FindViewById<TextView>(Resource.Id.right);

            // Each ViewStub is replaced by its inflated seekbar, so the seekbars exist only after
            // these calls, before any handler is attached to them.
            SeekbarLeft = InflateViewStubWithSeekbar(rootLayout, isFromWidget, Resource.Id.SeekbarLeft);
            SeekbarRight = InflateViewStubWithSeekbar(rootLayout, isFromWidget, Resource.Id.SeekbarRight);
            SeekbarMaster = InflateViewStubWithSeekbar(rootLayout, isFromWidget, Resource.Id.SeekbarMaster);

            CheckboxMuteLeft = rootLayout.FindViewById<CheckBox>(Resource.Id.muteLeft);
            CheckboxMuteRight = rootLayout.FindViewById<CheckBox>(Resource.Id.muteRight);

            CheckboxMuteMaster = rootLayout.FindViewById<CheckBox>(Resource.Id.muteMaster);

            VolumeLeft = rootLayout.FindViewById<TextView>(Resource.Id.volumeLeft);
            VolumeRight = rootLayout.FindViewById<TextView>(Resource.Id.volumeRight);

            if (isFromWidget)
            {
                // Widget mode gives all three mute checkboxes the same split drawable, loaded
                // through the activity passed in.
                Drawable icSplitOff = ContextCompat.GetDrawable(activity, Resource.Drawable.iconic_split);
                CheckboxMuteLeft.SetButtonDrawable(icSplitOff);
                CheckboxMuteRight.SetButtonDrawable(icSplitOff);
                CheckboxMuteMaster.SetButtonDrawable(icSplitOff);

                LabelLeft.Visibility = ViewStates.Invisible;
                LabelRight.Visibility = ViewStates.Invisible;
            }

            LabelLeftWheel = rootLayout.FindViewById<VerticalViewPager>(Resource.Id.leftWheel);
            LabelRightWheel = rootLayout.FindViewById<VerticalViewPager>(Resource.Id.rightWheel);
            LabelMasterWheel = rootLayout.FindViewById<VerticalViewPager>(Resource.Id.masterWheel);

            // Each wheel gets the range 0 to seekbarMax, the same range the ProgressChanged
            // handlers write into its Position.
            LabelLeftWheelAdapter = LabelLeftWheel.InitWhitNumbersWheelAdapter(Resource.Xml.numbers_wheel, 0, seekbarMax);
            LabelRightWheelAdapter = LabelRightWheel.InitWhitNumbersWheelAdapter(Resource.Xml.numbers_wheel, 0, seekbarMax);
            LabelMasterWheelAdapter = LabelMasterWheel.InitWhitNumbersWheelAdapter(Resource.Xml.numbers_wheel, 0, seekbarMax);

            CheckboxMuteLeft.CheckedChange += (sender, e) =>
            {
            };
            CheckboxMuteRight.CheckedChange += (sender, e) =>
            {
            };
            CheckboxMuteMaster.CheckedChange += (sender, e) =>
            {
            };




            LabelTitle.Text = title;

            VolumesRootContainerCollapsedHeight = (int)rootLayout.Resources.GetDimension(Resource.Dimension.volumeControlCollapsedHeight);
            VolumesRootContainerExpandedHeight = (int)rootLayout.Resources.GetDimension(Resource.Dimension.volumeControlExpandedHeight);

            // The first layout pass supplies the measurements that UpdateVolumeBarViews needs for
            // the title height.
            RootContainer.ViewTreeObserver.GlobalLayout += RootContainerViewTreeObserver_GlobalLayout;

            // One touch handler serves all three sliders and tells them apart by sender.
            SeekbarLeft.Touch += Seekbar_Touch;
            SeekbarRight.Touch += Seekbar_Touch;
            SeekbarMaster.Touch += Seekbar_Touch;

            SeekbarLeft.ProgressChanged += SeekbarLeft_ProgressChanged;
            SeekbarRight.ProgressChanged += SeekbarRight_ProgressChanged;
            SeekbarMaster.ProgressChanged += SeekbarMaster_ProgressChanged;

            // The initial state goes into the field, not the setter, so no animation starts before
            // the first layout; the thumb is then set to match it.
            _VolumeState = initialState;
            FittingConfiguration = fittingConfiguration;
            UpdateMasterSeekBarThumb();
        }

        /// <summary>
        /// Converters for binding the split toggle: only Splitted maps to true, and false maps back
        /// to Merged, so Default never comes back from the toggle.
        /// </summary>
        protected bool VolumeStateToBoolConverter(ViewModels.TelririaVolumeControlState val) => val == ViewModels.TelririaVolumeControlState.Splitted;

        protected ViewModels.TelririaVolumeControlState BoolToVolumeStateConverter(bool val) => val ?
            ViewModels.TelririaVolumeControlState.Splitted : ViewModels.TelririaVolumeControlState.Merged;

        /// <summary>
        /// Picks the seekbar layout for the stub before inflating it, then casts the inflated view
        /// to MySeekBar.
        /// </summary>
        private MySeekBar InflateViewStubWithSeekbar(View rootLayout, bool isFromWidget, int id)
        {
            var stub = rootLayout.FindViewById<ViewStub>(id);
            stub.LayoutResource = isFromWidget ? Resource.Layout.widget_seekbar : Resource.Layout.telriria_seekbar;
            return (MySeekBar)stub.Inflate();
        }

        private void RootContainerViewTreeObserver_GlobalLayout(object sender, System.EventArgs e)
        {
            // Detached on the first call, so the title height is measured only once.
            RootContainer.ViewTreeObserver.GlobalLayout -= RootContainerViewTreeObserver_GlobalLayout;
            VolumesTitleHeight = RootContainer.Height - VolumesRootContainerExpandedHeight;
            // The initial layout is applied with 0 ms animations; outside widget mode the wheels
            // are then hidden at once and left unpressed until a slider is touched.
            UpdateVolumeBarViews(true);
            if (!IsFromWidget)
            {
                LabelLeftWheel.Animate().Alpha(0).SetDuration(0).Start();
                LabelRightWheel.Animate().Alpha(0).SetDuration(0).Start();
                LabelMasterWheel.Animate().Alpha(0).SetDuration(0).Start();
                LabelLeftWheel.Pressed = false;
                LabelRightWheel.Pressed = false;
                LabelMasterWheel.Pressed = false;
            }

        }

        /// <summary>
        /// Down shows the slider's wheel and fades its label out; Up or Cancel reverses that and
        /// commits the value. Handled stays false so the SeekBar still gets the touch and can be
        /// dragged.
        /// </summary>
        private void Seekbar_Touch(object sender, View.TouchEventArgs e)
        {
            var seekBar = sender as SeekBar;
            int collapseTime = 500;
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:

                    var recyclerDown = GetRecyclerFromSeekBar(seekBar);
                    recyclerDown.Pressed = true;
                    if (!IsFromWidget)
                    {
                        recyclerDown.Pressed = true;
                        recyclerDown?.Animate().Alpha(1).SetDuration(collapseTime).Start();
                        // The master slider has no label, so GetLabelFromSeekBar returns null and
                        // the null-conditional skips the fade.
                        GetLabelFromSeekBar(seekBar)?.Animate().Alpha(0).SetDuration(collapseTime).Start();
                    }
                    break;
                case MotionEventActions.Cancel:
                case MotionEventActions.Up:
                    var recyclerUp = GetRecyclerFromSeekBar(seekBar);
                    recyclerUp.Pressed = false;
                    if (!IsFromWidget)
                    {
                        recyclerUp?.Animate().Alpha(0).SetDuration(collapseTime).Start();
                        GetLabelFromSeekBar(seekBar)?.Animate().Alpha(1).SetDuration(collapseTime).Start();
                    }
                    // The value is committed only when the touch ends, so Left, Right or Master
                    // change once per gesture, not on every drag step; a cancelled touch also
                    // commits.
                    UpdateValueFromSeekBar(seekBar);
                    break;
            }
            e.Handled = false;
        }

        /// <summary>
        /// Maps a slider to its number wheel, or null for any other slider.
        /// </summary>
        private View GetRecyclerFromSeekBar(SeekBar sender)
        {
            if (sender == SeekbarLeft)
                return LabelLeftWheel;
            if (sender == SeekbarRight)
                return LabelRightWheel;
            if (sender == SeekbarMaster)
                return LabelMasterWheel;
            return null;
        }

        private TextView GetLabelFromSeekBar(SeekBar sender)
        {
            if (sender == SeekbarLeft)
                return LabelLeft;
            if (sender == SeekbarRight)
                return LabelRight;
            else
                return null;
        }

        /// <summary>
        /// Copies the slider's progress into the matching property, which notifies listeners and
        /// writes the same value back to the slider.
        /// </summary>
        private void UpdateValueFromSeekBar(SeekBar sender)
        {
            if (sender == SeekbarLeft)
            {
                Left = sender.Progress;
            }
            else if (sender == SeekbarRight)
            {
                Right = sender.Progress;
            }
            else if (sender == SeekbarMaster)
            {
                Master = sender.Progress;
            }
        }

        /// <summary>
        /// The wheel follows every progress change, including those made by the Left, Right and
        /// Master setters.
        /// </summary>
        private void SeekbarLeft_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            LabelLeftWheelAdapter.Position = e.SeekBar.Progress;
        }

        private void SeekbarRight_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            LabelRightWheelAdapter.Position = e.SeekBar.Progress;
        }

        private void SeekbarMaster_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            LabelMasterWheelAdapter.Position = e.SeekBar.Progress;
        }

        /// <summary>
        /// The thumb changes only in Merged: level 0 when left and right are specular, level 1
        /// otherwise; in any other state it is left as it is.
        /// </summary>
        private void UpdateMasterSeekBarThumb()
        {
            if (_VolumeState == ViewModels.TelririaVolumeControlState.Merged)
            {
                this.Log($"{Tag}: AreLeftAndRightSpecular: {AreLeftAndRightSpecular}");
                SeekbarMaster.Thumb.SetLevel(AreLeftAndRightSpecular ? 0 : 1);
            }
        }

        private void UpdateVolumeBarViews(bool immediately = false)
        {
            // Checks are made in order: a one-sided fitting wins over VolumeState, then Merged,
            // then Splitted. Any other state, such as Default on a two-sided fitting, leaves the
            // containers untouched with a volume height of 0.
            var animation = immediately ? 0 : 500;
            
            var volumesRootContainerTargetHeight = 0;

            if (FittingConfiguration == HearingSystemFittingConfiguration.OnlyLeft
                || FittingConfiguration == HearingSystemFittingConfiguration.OnlyRight)
            {
                MasterContainer.Animate().Alpha(0).SetDuration(animation).SetListener(new HideAfterEndListener(MasterContainer)).Start();
                LeftRightContainer.Animate().Alpha(1).SetDuration(animation).SetListener(new ShowBeforeStartListener(LeftRightContainer)).Start();
                // _vShow holds the container of the missing side: with OnlyLeft it is
                // RightContainer, which fades out and is hidden, while the left and right area
                // fades in.
                var _vShow = FittingConfiguration == HearingSystemFittingConfiguration.OnlyLeft ? RightContainer : LeftContainer;
                _vShow.Animate().Alpha(0).SetDuration(animation).SetListener(new HideAfterEndListener(_vShow)).Start();
                // A single side uses the collapsed height, like the master slider.
                VolumesRootContainer.StartAnimation(new ResizeHeightAnimation(VolumesRootContainer, VolumesRootContainerCollapsedHeight) { Duration = animation });
                volumesRootContainerTargetHeight = VolumesRootContainerCollapsedHeight;
            }
            else if (VolumeState == ViewModels.TelririaVolumeControlState.Merged)
            {
                MasterContainer.Animate().Alpha(1).SetDuration(animation).SetListener(new ShowBeforeStartListener(MasterContainer)).Start();
                LeftRightContainer.Animate().Alpha(0).SetDuration(animation).SetListener(new HideAfterEndListener(LeftRightContainer)).Start();
                VolumesRootContainer.StartAnimation(new ResizeHeightAnimation(VolumesRootContainer, VolumesRootContainerCollapsedHeight) { Duration = animation });
                volumesRootContainerTargetHeight = VolumesRootContainerCollapsedHeight;
            }
            else if (VolumeState == ViewModels.TelririaVolumeControlState.Splitted)
            {
                MasterContainer.Animate().Alpha(0).SetDuration(animation).SetListener(new HideAfterEndListener(MasterContainer)).Start();
                LeftRightContainer.Animate().Alpha(1).SetDuration(animation).SetListener(new ShowBeforeStartListener(LeftRightContainer)).Start();
                // Split mode needs room for both sliders, so it uses the expanded height.
                VolumesRootContainer.StartAnimation(new ResizeHeightAnimation(VolumesRootContainer, VolumesRootContainerExpandedHeight) { Duration = animation });
                volumesRootContainerTargetHeight = VolumesRootContainerExpandedHeight;
            }

            int targetHeight;
            // Worked heights, with a title of 80 px, collapsed 100 px and expanded 220 px: merged
            // gives 180, split gives 300, Default on a two-sided fitting gives 80, and invisible
            // gives 0.
            if (!IsVisible) targetHeight = 0;
            else targetHeight = volumesRootContainerTargetHeight + VolumesTitleHeight;

            // The root is resized with the same duration as the containers.
            RootContainer.StartAnimation(new ResizeHeightAnimation(RootContainer, targetHeight) { Duration = animation });
        }
    }
}

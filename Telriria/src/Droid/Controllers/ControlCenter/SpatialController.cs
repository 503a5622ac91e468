/*
 * Connects the spatial controls of a control-center screen to a ControlCenterViewModel. The
 * constructor looks up the views and hooks the seek bar's touch event. Init must then be called to
 * attach the click handlers and bindings. Each button click calls a view model method that returns
 * an image name, which goes through ImageResource so the configuration image is redrawn only when
 * the name changes. Slider is two-way bound to Vm.IntelliZoom. IsControlCenterEnabled tints the
 * images and enables or disables the seek bar.
 */
using Telriria.Droid.Fragments.ControlCenter;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.Helpers;
using Telriria.ViewModels;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using SdkManager;

namespace Telriria.Droid.Controllers.ControlCenter
{
    public class SpatialController : ObservableObjectWithBindings
    {
        /// <summary>
        /// Root layout that every control is looked up from; its Context also supplies the disabled
        /// tint colour.
        /// </summary>
        View RootView;
        /// <summary>
        /// Only read in Seekbar_Touch, which casts it to ControlCenterControlsFragment to reach
        /// that fragment's view model.
        /// </summary>
        Android.Support.V4.App.Fragment parentFrag;
  
        public Button LeftButton;
        public Button FrontButton;
        public Button RightButton;
        public Button BottomButton;
        public ImageButton AutoButton;
        public Button CenterButton;
        public MySeekBar SeekBarSpatial;
        public ImageView SpatialConfigImage;
        public ImageView SeekBarLeftImage;
        public ImageView SeekBarRightImage;
        /// <summary>
        /// Last image name chosen by Seekbar_Touch, so repeated touch events with the same zoom
        /// image skip the assignment.
        /// </summary>
        public string lastImageName;


        private string _ImageResource;
        public string ImageResource
        {
            get => _ImageResource;
            set
            {
                // A null current value gives null, which is not true, so the first assignment
                // always refreshes. For example, "a" then "a" refreshes once, and "a" then "b"
                // refreshes twice.
                if (_ImageResource?.Equals(value) != true)
                {
                    _ImageResource = value;
                    RefreshImage(_ImageResource);
                }
            }
        }
        /// <summary>
        /// Only the touch handler is attached here. Buttons do nothing until Init runs.
        /// </summary>
        public SpatialController(View rootLayout, Android.Support.V4.App.Fragment frag, ControlCenterViewModel Vm)
        {
            RootView = rootLayout;
            parentFrag = frag;
            LeftButton = RootView.FindViewById<Button>(Resource.Id.spatialLeftBtn);
            FrontButton = RootView.FindViewById<Button>(Resource.Id.spatialFrontBtn);
            RightButton = RootView.FindViewById<Button>(Resource.Id.spatialRightBtn);
            BottomButton = RootView.FindViewById<Button>(Resource.Id.spatialBottomBtn);
            AutoButton = RootView.FindViewById<ImageButton>(Resource.Id.spatialAutoBtn);
            CenterButton = RootView.FindViewById<Button>(Resource.Id.spatial360Btn);
            SeekBarSpatial = RootView.FindViewById<MySeekBar>(Resource.Id.SeekBarSpatial);
            SeekBarLeftImage = RootView.FindViewById<ImageView>(Resource.Id.leftIntelliZoomImage);
            SeekBarRightImage = RootView.FindViewById<ImageView>(Resource.Id.rightIntelliZoomImage);
            SpatialConfigImage = RootView.FindViewById<ImageView>(Resource.Id.spatialConfigImage);

            this.SeekBarSpatial.Touch += Seekbar_Touch;
            this.Vm = Vm;
        }

        public void Init()
        {
            this.BottomButton.Click += SpatialBottomButton_Click;
            this.FrontButton.Click += SpatialFrontButton_Click;
            this.LeftButton.Click += SpatialLeftButton_Click;
            this.RightButton.Click += SpatialRightButton_Click;
            this.CenterButton.Click += SpatialCenterButton_Click;
            this.AutoButton.Click += SpatialAutoButton_Click;
            this.SeekBarLeftImage.Click += SpatialLeftIntelliZoom_Click;
            SeekBarRightImage.Click += SpatialRightIntelliZoom_Click;

            // OneTime: clickability is copied once at Init, and later changes to Is360ButtonUsable
            // are not reflected. The same holds for Max below.
            AddBinding(() => Vm.Is360ButtonUsable, CenterButton, () => CenterButton.Clickable, BindingMode.OneTime);
            AddBinding(() => Vm.IsAutoButtonActived, AutoButton, () => AutoButton.Selected, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay);
            AddBinding(() => Vm.SpatialImageResource, this, () => this.ImageResource, BindingMode.OneWay);
            AddBinding(() => Vm.IntelliZoomMax, SeekBarSpatial, () => SeekBarSpatial.Max, BindingMode.OneTime);
            // Binds to Slider rather than to the seek bar directly, so view model changes move the
            // bar through the Slider setter, and touch releases flow back to IntelliZoom.
            AddBinding(() => Vm.IntelliZoom, this, () => Slider,BindingMode.TwoWay);
            // The same bool drives the bar and both side images, so they appear and disappear
            // together.
            AddBinding(() => Vm.IsIntelliZoomAvailable, SeekBarSpatial, () => SeekBarSpatial.Visibility, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false).ConvertSourceToTarget(MvvmConverters.BoolToVisibilityConverter);
            AddBinding(() => Vm.IsIntelliZoomAvailable, SeekBarLeftImage, () => SeekBarLeftImage.Visibility, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false).ConvertSourceToTarget(MvvmConverters.BoolToVisibilityConverter);
            AddBinding(() => Vm.IsIntelliZoomAvailable, SeekBarRightImage, () => SeekBarRightImage.Visibility, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, false, false).ConvertSourceToTarget(MvvmConverters.BoolToVisibilityConverter);
            
            // When the control center is disabled, the three images are tinted with the OpaqueText
            // colour using SrcAtop, which keeps their shapes but recolours them. Enabling clears
            // the filters.
            AddBinding(() => Vm.IsControlCenterEnabled).WhenSourceChanges(() =>
            {
                Color color = new Color(RootView.Context.GetColor(Resource.Color.OpaqueText));
                if (Vm.IsControlCenterEnabled)
                {
                    SpatialConfigImage.ClearColorFilter();
                    SeekBarLeftImage.ClearColorFilter();
                    SeekBarRightImage.ClearColorFilter();
                }
                else
                {
                    SpatialConfigImage.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                    SeekBarLeftImage.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                    SeekBarRightImage.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
                }
                SeekBarSpatial.Enabled=Vm.IsControlCenterEnabled;
            });

        }
        /// <summary>
        /// The side images step the zoom down or up one unit through the view model, which returns
        /// the image matching the new level.
        /// </summary>
        private void SpatialLeftIntelliZoom_Click(object sender, System.EventArgs e)
        {
            string imageName = Vm.DecreasesIntelliZoom();
            ImageResource = imageName;
        }
        private void SpatialRightIntelliZoom_Click(object sender, System.EventArgs e)
        {
            string imageName = Vm.IncreasesIntelliZoom();
            ImageResource = imageName;
        }
        private void SpatialAutoButton_Click(object sender, System.EventArgs e)
        {
            // Each direction button passes its SideLookNarrowFocusHS value to the same view model
            // handler and shows the image name it returns.
            string res = Vm.SpatialClickHandler(SideLookNarrowFocusHS.Auto);
            ImageResource = res;
        }
        private void SpatialCenterButton_Click(object sender, System.EventArgs e)
        {

            string res = Vm.SetSpatial360();
            ImageResource = res;
        }
        private void SpatialRightButton_Click(object sender, System.EventArgs e)
        {
            string res = Vm.SpatialClickHandler(SideLookNarrowFocusHS.Right);
            ImageResource = res;
        }
        private void SpatialLeftButton_Click(object sender, System.EventArgs e)
        {
            string res = Vm.SpatialClickHandler(SideLookNarrowFocusHS.Left);
            ImageResource = res;
        }
        private void SpatialFrontButton_Click(object sender, System.EventArgs e)
        {
            string res = Vm.SpatialClickHandler(SideLookNarrowFocusHS.Front);
            ImageResource = res;
        }
        private void SpatialBottomButton_Click(object sender, System.EventArgs e)
        {
            string res = Vm.SpatialClickHandler(SideLookNarrowFocusHS.Bottom);
            ImageResource = res;
        }
        public void RefreshImage(string imageName)
        {
            // A null name or a lookup that yields no positive id leaves the current image
            // unchanged instead of clearing it.
            int resourceId = imageName?.GetDrawableResourceId() ?? 0;
            if (resourceId > 0)
            {
                SpatialConfigImage.SetImageResource(resourceId);
            }
        }
        public int Slider
        {
            get => _Slider;
            set
            {
                // The early return stops a repeated value from rewriting Progress and raising the
                // change again.
                if (_Slider == value)
                {
                    return;
                }
                SetProperty(ref _Slider, value);
                // Progress is pushed after storing, so a value arriving from the view model also
                // moves the seek bar.
                this.SeekBarSpatial.Progress = _Slider;
            }
        }

        ControlCenterViewModel Vm { get; set; }

        int _Slider;



        /// <summary>
        /// The image follows the slider on every touch event, down, move and up alike. The view
        /// model value is only committed on Up or Cancel.
        /// </summary>
        void Seekbar_Touch(object sender, View.TouchEventArgs e)
        {
            // Progress is committed to Slider, and so to the view model, only when the finger
            // lifts or the gesture is cancelled. Intermediate drags do not update IntelliZoom.
            if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel)
            {
                this.Slider = this.SeekBarSpatial.Progress;
            }
            // The image is derived from the live bar position on every event. For example, while
            // dragging from 2 to 5, each intermediate progress is passed to
            // SetFrontImageFromIntelliZoom.
            var newResourceName = (parentFrag as ControlCenterControlsFragment).Vm.SetFrontImageFromIntelliZoom(this.SeekBarSpatial.Progress);
            // A drag fires many move events. Comparing with lastImageName limits image swaps to
            // the points where the returned name actually changes.
            if (!newResourceName.Equals(lastImageName))
            {
                lastImageName = newResourceName;
                ImageResource = lastImageName;
            }

            // Leaving the event unhandled lets the seek bar run its own touch handling, so the
            // thumb still drags and Progress updates.
            e.Handled = false;
            

        }
    }
}

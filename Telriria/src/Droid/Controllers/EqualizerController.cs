using System;
using System.Linq;
using System.Linq.Expressions;
using Android.Widget;
using Telriria.Droid.Adapters;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.Helpers;
using Telriria.ViewModels;
using Android.Graphics;
using Android.Support.Constraints;
using Android.Views;
using Android.Runtime;
using Android.OS;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Controllers {

    /// <summary>
    /// Controller for updating Equalizer => implementing labels and bezier views visible/invisibleE
    /// </summary>
    public class EqualizerController : ObservableObjectWithBindings {
        public readonly TextView LabelTitle;
        readonly CubicBezierView BezierViewLeft;
        readonly CubicBezierView BezierViewRight;
        readonly View SeekBarRotatorMiddle;
        readonly SeekBar SeekBarBass;
        readonly SeekBar SeekBarMiddle;
        readonly SeekBar SeekBarTreble;
        public readonly TextView TextBass;
        public readonly TextView TextMiddle;
        public readonly TextView TextTreble;
        public readonly ImageView Reset;
        public readonly Guideline Sx;
        public readonly Guideline Dx;
        readonly VerticalViewPager LabelBassWheel;
        readonly VerticalViewPager LabelMiddleWheel;
        readonly VerticalViewPager LabelTrebleWheel;
        public readonly NumbersWheelPagerAdapter LabelBassWheelAdapter;
        public readonly NumbersWheelPagerAdapter LabelMiddleWheelAdapter;
        public readonly NumbersWheelPagerAdapter LabelTrebleWheelAdapter;

        readonly Color Color1;
        readonly Color Color12;
        readonly Color Color13;
        readonly Color Color10;


        bool? _IsEnabled;
        /// <summary>
        /// Bool to check if equalizer can be enabled or disabled.
        /// Should be in sync between tatget and source (VM and Fragment).
        /// </summary>
        public bool IsEnabled {
            get {
                return this._IsEnabled == true;
            }
            set {
                // Avoid trigger set property when update the same value; the first value is
                // always applied
                if (this._IsEnabled == value) {
                    return;
                }

                this._IsEnabled = value;

                // Update UI
                this.SeekBarBass.Pressed = this.SeekBarMiddle.Pressed = this.SeekBarTreble.Pressed = false;
                this.SeekBarBass.Enabled = this.SeekBarMiddle.Enabled = this.SeekBarTreble.Enabled = value;
                this.BezierViewLeft.StrokeColorSolid = this.BezierViewRight.StrokeColorSolid = value ? this.Color12 : this.Color13;
            }
        }

        bool _HasMiddle = false;
        /// <summary>
        /// Bool to check if current instrument has 3 band equalizer.
        /// Should be in sync between tatget and source (VM and Fragment).
        /// </summary>
        public bool HasMiddle {
            get {
                return this._HasMiddle;
            }
            set {
                // Avoid trigger set property when update the same value
                if (this._HasMiddle == value) {
                    return;
                }

                this._HasMiddle = value;
                this.UpdateEqualizerVisibility(); // Update UI
            }
        }

        ControlCenterViewModel Vm {
            get;
            set;
        }

        /// <summary>
        /// Describe min value for refer Bass wheel
        /// </summary>
        public readonly int MinValue;

        /// <summary>
        /// Describe max value for refer Bass wheel
        /// </summary>
        public readonly int MaxValue;

        int _Bass;
        /// <summary>
        /// Current Bass value
        /// </summary>
        public int Bass {
            get {
                return this._Bass;
            }
            set {
                // SetProperty returns false when the value is unchanged, so the seek bar is moved
                // only on a real change. This also stops the two-way binding from echoing values
                // back and forth.
                if (!this.SetProperty<int>(ref this._Bass, value, nameof(this.Bass))) {
                    return;
                }
                // SeekBar progress is zero-based, so the band value is shifted by MinValue. With
                // Min -6 and Max 6, a Bass of 0 gives progress 6 on a bar whose Max is 12.
                this.SeekBarBass.Progress = this._Bass - this.MinValue;
            }
        }

        int _Middle;
        /// <summary>
        /// Current Middle value
        /// </summary>
        public int Middle {
            get {
                return this._Middle;
            }
            set {
                if (!this.SetProperty<int>(ref this._Middle, value, nameof(this.Middle))) {
                    return;
                }
                this.SeekBarMiddle.Progress = this._Middle - this.MinValue;
            }
        }

        int _Treble;
        /// <summary>
        /// Current Treble value
        /// </summary>
        public int Treble {
            get {
                return this._Treble;
            }
            set {
                if (!this.SetProperty<int>(ref this._Treble, value, nameof(this.Treble))) {
                    return;
                }
                this.SeekBarTreble.Progress = this._Treble - this.MinValue;
            }
        }

        /// <summary>
        /// Constructor for this Controller.
        /// Launch this method from EqualizerFragment.
        /// Add all the fields that are Binded from loaded View.
        /// Add all interaction for user gestures.
        /// </summary>
        /// <param name="rootLayout">Root layout, usually: "rootview"</param>
        /// <param name="vm">ViewModel instance</param>
        public EqualizerController(View rootLayout, ControlCenterViewModel vm) {
            this.MinValue = vm.BassMiddleTrebleMin;
            this.MaxValue = vm.BassMiddleTrebleMax;

            this.Vm = vm;
            this.LabelTitle = rootLayout.FindViewById<TextView>(Resource.Id.labels_equalizertitle);

            this.BezierViewLeft = rootLayout.FindViewById<CubicBezierView>(Resource.Id.bezierView_equalizer_left);
            this.BezierViewRight = rootLayout.FindViewById<CubicBezierView>(Resource.Id.bezierView_equalizer_right);

            this.SeekBarRotatorMiddle = rootLayout.FindViewById<View>(Resource.Id.seekbar_rotate_middle);
            this.SeekBarBass = rootLayout.FindViewById<SeekBar>(Resource.Id.seekbar_rotate_left);
            this.SeekBarMiddle = rootLayout.FindViewById<SeekBar>(Resource.Id.seekbar_rotate_middle2);
            this.SeekBarTreble = rootLayout.FindViewById<SeekBar>(Resource.Id.seekbar_rotate_right);

            this.TextBass = rootLayout.FindViewById<TextView>(Resource.Id.labels_bass_text);
            this.TextMiddle = rootLayout.FindViewById<TextView>(Resource.Id.labels_middle_text);
            this.TextTreble = rootLayout.FindViewById<TextView>(Resource.Id.labels_treble_text);
            this.Reset = rootLayout.FindViewById<ImageView>(Resource.Id.equalizer_icon_reset);

            this.Sx = rootLayout.FindViewById<Guideline>(Resource.Id.equalizer_guideline_sx);
            this.Dx = rootLayout.FindViewById<Guideline>(Resource.Id.equalizer_guideline_dx);

            this.LabelBassWheel = rootLayout.FindViewById<VerticalViewPager>(Resource.Id.wheel_label_left);
            this.LabelMiddleWheel = rootLayout.FindViewById<VerticalViewPager>(Resource.Id.wheel_label_middle);
            this.LabelTrebleWheel = rootLayout.FindViewById<VerticalViewPager>(Resource.Id.wheel_label_right);
            // Each wheel lists the values from MinValue to MaxValue. Its Position is set in band
            // values, not in progress.
            this.LabelBassWheelAdapter = this.LabelBassWheel.InitWhitNumbersWheelAdapter(Resource.Drawable.semitone_background_blue, this.MinValue, this.MaxValue);
            this.LabelMiddleWheelAdapter = this.LabelMiddleWheel.InitWhitNumbersWheelAdapter(Resource.Drawable.semitone_background_blue, this.MinValue, this.MaxValue);
            this.LabelTrebleWheelAdapter = this.LabelTrebleWheel.InitWhitNumbersWheelAdapter(Resource.Drawable.semitone_background_blue, this.MinValue, this.MaxValue);

            this.Color1 = new Android.Graphics.Color(rootLayout.Context.GetColor(Resource.Color.color1));
            this.Color12 = new Android.Graphics.Color(rootLayout.Context.GetColor(Resource.Color.color12));
            this.Color13 = new Android.Graphics.Color(rootLayout.Context.GetColor(Resource.Color.color13));
            this.Color10 = new Android.Graphics.Color(rootLayout.Context.GetColor(Resource.Color.color10));

            // On each Seekbar progress changed event, branch respective method for update UI
            this.SeekBarBass.Max = this.SeekBarMiddle.Max = this.SeekBarTreble.Max = this.MaxValue - this.MinValue;
            this.SeekBarBass.ProgressChanged += this.SeekBarBass_ProgressChanged;
            this.SeekBarMiddle.ProgressChanged += this.SeekBarMiddle_ProgressChanged;
            this.SeekBarTreble.ProgressChanged += this.SeekBarTreble_ProgressChanged;

            // On each Seekbar touch event, handle behaviour for user gestures
            this.SeekBarBass.Touch += this.SeekBar_Touch;
            this.SeekBarMiddle.Touch += this.SeekBar_Touch;
            this.SeekBarTreble.Touch += this.SeekBar_Touch;

            // This must run after the bar Max and the handlers are set, because it fires the
            // progress handlers by hand.
            this.UpdateEqualizerVisibility();

            // Init to minimum values 
            this.Bass = this.Middle = this.Treble = this.MinValue;

            // Default start with symetric wheel hidden
            this.LabelBassWheel.Animate().Alpha(0).SetDuration(0).Start();
            this.LabelMiddleWheel.Animate().Alpha(0).SetDuration(0).Start();
            this.LabelTrebleWheel.Animate().Alpha(0).SetDuration(0).Start();
        }

        /// <summary>
        /// Get all the right binds between View's visible/invisible and update ViewModel value and vice-versa
        /// </summary>
        public void Init() {
            this.AddBinding(() => this.Vm.LabelTrebleBassTitle, this.LabelTitle, () => this.LabelTitle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);

            // Two-way bindings: the view model's values move the bars, and the values committed on
            // release flow back to the view model.
            this.AddBinding(() => this.Vm.BassValue, () => this.Bass, BindingMode.TwoWay, fallbackValue: 0, targetNullValue: 0);
            this.AddBinding(() => this.Vm.MiddleValue, () => this.Middle, BindingMode.TwoWay, fallbackValue: 0, targetNullValue: 0);
            this.AddBinding(() => this.Vm.TrebleValue, () => this.Treble, BindingMode.TwoWay, fallbackValue: 0, targetNullValue: 0);
            // One-way only, because the band count comes from the view model and the controller
            // never changes it.
            this.AddBinding(() => this.Vm.HasMiddleBand, () => this.HasMiddle, BindingMode.OneWay, fallbackValue: false, targetNullValue: false);

            this.AddBinding(() => this.Vm.LabelBass, this.TextBass, () => this.TextBass.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            this.AddBinding(() => this.Vm.LabelMiddle, this.TextMiddle, () => this.TextMiddle.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            this.AddBinding(() => this.Vm.LabelTreble, this.TextTreble, () => this.TextTreble.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);

            // Only the source is watched here. The enabled state and text colours are applied by
            // hand each time it changes.
            this.AddBinding(() => this.Vm.IsControlCenterEnabled, BindingMode.OneWay, fallbackValue: false, targetNullValue: false).WhenSourceChanges(() => {
                this.IsEnabled = this.Vm.IsControlCenterEnabled;
                var color = this.IsEnabled ? this.Color10 : this.Color13;
                this.TextMiddle.SetTextColor(color);
                this.TextTreble.SetTextColor(color);
                this.TextBass.SetTextColor(color);
            });
        }

        /// <summary>
        /// On each touch type (RELEASED, PRESSED), handle gestures for view interactions
        /// </summary>
        /// <param name="sender">SeekBar's sender object. Recast to convert into SeekBar</param>
        /// <param name="e">Event raised on touch</param>
        void SeekBar_Touch(object sender, View.TouchEventArgs e) {
            // Handled stays false so the SeekBar still gets the touch and updates its progress on
            // its own.
            e.Handled = false;
            this.AnimateWheel(sender, e);

            var senderBar = sender as View;

            switch (e.Event.Action) {
                case MotionEventActions.Cancel:
                case MotionEventActions.Up: { // Released
                        // Show default colors for bezierview
                        this.UpdateColorBezierView(this.BezierViewLeft, null, null);
                        if (this.HasMiddle) {
                            this.UpdateColorBezierView(this.BezierViewRight, null, null);
                        }

                        // The bound values change only when the finger is lifted, so the view
                        // model sees one update per gesture rather than one per progress step.
                        this.UpdateValueFromSeekBar(sender as SeekBar);

                        senderBar.Parent.RequestDisallowInterceptTouchEvent(false);
                    }
                    break;
                case MotionEventActions.Down: { // Pressed
                        // Hide borders
                        senderBar.Parent.RequestDisallowInterceptTouchEvent(true);

                        // Show specific colors for selected bezierview
                        // Show specific colors for un-selected bezierview
                        if (sender == this.SeekBarBass) {
                            // Bass is pressed and is selected
                            this.UpdateColorBezierView(this.BezierViewLeft, new Color?(this.Color1), new Color?(this.Color12));
                        } else if (sender == this.SeekBarMiddle) {
                            // Middle is pressed and is selected
                            this.UpdateColorBezierView(this.BezierViewLeft, new Color?(this.Color12), new Color?(this.Color1));
                            this.UpdateColorBezierView(this.BezierViewRight, new Color?(this.Color1), new Color?(this.Color12));
                        } else if (sender == this.SeekBarTreble) {
                            // Treble is pressed and is selected

                            if (this.HasMiddle) {
                                this.UpdateColorBezierView(this.BezierViewRight, new Color?(this.Color12), new Color?(this.Color1));
                            } else {
                                // With two bands, Treble owns the end of the left curve, so the
                                // left curve is tinted instead of the hidden right one.
                                this.UpdateColorBezierView(this.BezierViewLeft, new Color?(this.Color12), new Color?(this.Color1));
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Update colors gradient from bezierview [0,3]
        /// </summary>
        /// <param name="bezierView">Calling this class instance</param>
        /// <param name="start">Logical start color</param>
        /// <param name="end">Logical end color</param>
        void UpdateColorBezierView(CubicBezierView bezierView, Color? start, Color? end) {
            bezierView.StrokeColorGradientStart = start;
            bezierView.StrokeColorGradientEnd = end;
        }

        /// <summary>
        /// Animate wheel on touch gesture
        /// </summary>
        /// <param name="sender">SeekBarBass's sender object. Recast to convert into SeekBarBass</param>
        /// <param name="e">Event raised on touch</param>
        protected void AnimateWheel(object sender, View.TouchEventArgs e) {
            var seekBar = sender as SeekBar;
            int animationDurationVisible = 600; // Arbitrary value

            switch (e.Event.Action) {
                case MotionEventActions.Down://PRESSED
                    TextView label = this.GetLabelFromSeekBar(seekBar);
                    if (label != null) {
                        // On press, the static label is hidden at once and the number wheel fades
                        // in over the same spot.
                        label.Animate().Alpha(0).SetDuration(0).Start();
                    }

                    View wheel = this.GetRecyclerFromSeekBar(seekBar);
                    if (wheel != null) {
                        wheel.Animate().Alpha(1).SetDuration(animationDurationVisible).Start();
                    }
                    break;
                case MotionEventActions.Cancel:
                case MotionEventActions.Up://RELEASED
                    //On release could cause second event PRESSED on button, after check button pressing status
                    Handler mainRepeater = new Handler();
                    Action mainRepeaterAction = () => {
                        if (!seekBar.Pressed) {
                            View view = this.GetRecyclerFromSeekBar(seekBar);
                            if (view != null) {
                                view.Animate().Alpha(0).SetDuration(0).Start();
                            }

                            TextView textView = this.GetLabelFromSeekBar(seekBar);
                            if (textView != null) {
                                textView.Animate().Alpha(1).SetDuration(0).Start();
                            }
                        }
                    };

                    // The wheel is hidden only if the bar is not pressed again 400 ms after
                    // release. A quick second press therefore keeps the wheel showing instead of
                    // making it flicker.
                    mainRepeater.PostDelayed(mainRepeaterAction, 400);
                    break;
            }
        }

        /// <summary>
        /// Get View with user interactions for each SeekBar
        /// </summary>
        /// <param name="sender">SeekBar's sender object</param>
        /// <returns>View user interaction object of each SeekBar</returns>
        View GetRecyclerFromSeekBar(SeekBar sender) {
            if (sender == this.SeekBarBass) {
                return this.LabelBassWheel;
            } else if (sender == this.SeekBarMiddle) {
                return this.LabelMiddleWheel;
            } else if (sender == this.SeekBarTreble) {
                return this.LabelTrebleWheel;
            }
            return null;
        }

        /// <summary>
        /// Get TextView with user interactions for each SeekBar
        /// </summary>
        /// <param name="sender">SeekBar's sender object</param>
        /// <returns>TextView user interaction object of each SeekBar</returns>
        TextView GetLabelFromSeekBar(SeekBar sender) {
            if (sender == this.SeekBarBass) {
                return this.TextBass;
            } else if (sender == this.SeekBarMiddle) {
                return this.TextMiddle;
            } else if (sender == this.SeekBarTreble) {
                return this.TextTreble;
            }
            return null;
        }

        /// <summary>
        /// Manage SeekBar progress changed event from Bass object and update wheel, synchro Treble bar if linked and update BezierView
        /// </summary>
        /// <param name="sender">SeekBar's sender object. Recast to convert into SeekBar</param>
        /// <param name="e">Event raised on touch</param>
        void SeekBarBass_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e) {

            this.BezierViewLeft.HeightFactorStart = this.NormalizeProgressForBezierView(e.Progress); // Update BezierView

            // Update wheel
            // Automatic scroll
            this.LabelBassWheelAdapter.Position = e.SeekBar.Progress + this.MinValue;

            // If bass and treble band are linked, update treble relative
            if (this.Vm.IsBassTrebleLinked()) {
                // The linked bands mirror each other around the centre of the bar. With Max 12,
                // Bass progress 3 puts Treble at 9. Setting Progress raises Treble's own handler,
                // which then sets Bass to 12 - 9 = 3, the value it already has.
                this.SeekBarTreble.Progress = this.SeekBarTreble.Max - e.SeekBar.Progress;
            }
        }

        /// <summary>
        /// Manage SeekBar progress changed event from Middle object and update BezierViews
        /// </summary>
        /// <param name="sender">SeekBar's sender object. Recast to convert into SeekBar</param>
        /// <param name="e">Event raised on touch</param>
        void SeekBarMiddle_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e) {
            // With two bands the middle bar is hidden, and its progress must not overwrite the end
            // of the left curve, which Treble owns.
            if (!this.HasMiddle) {
                return; // If current instrument has no middle band, return here
            }

            // Update BezierViews
            this.BezierViewLeft.HeightFactorEnd = NormalizeProgressForBezierView(e.Progress);
            this.BezierViewRight.HeightFactorStart = NormalizeProgressForBezierView(e.Progress);

            // Update wheel
            // Automatic scroll
            this.LabelMiddleWheelAdapter.Position = e.SeekBar.Progress + this.MinValue;
        }

        /// <summary>
        /// Manage SeekBar progress changed event from Treble object and update wheel and BezierViews
        /// </summary>
        /// <param name="sender">SeekBar's sender object. Recast to convert into SeekBar</param>
        /// <param name="e">Event raised on touch</param>
        void SeekBarTreble_ProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e) {
            // Update BezierViews
            if (this.HasMiddle) {
                // The treble curve segment depends on the band count: the right curve's end with
                // three bands, the left curve's end with two.
                this.BezierViewRight.HeightFactorEnd = NormalizeProgressForBezierView(e.Progress);
            } else {
                this.BezierViewLeft.HeightFactorEnd = NormalizeProgressForBezierView(e.Progress);
            }

            // Update wheel
            // Automatic scroll
            this.LabelTrebleWheelAdapter.Position = e.SeekBar.Progress + this.MinValue;


            // If bass and treble are linked, update bass relative
            if (this.Vm.IsBassTrebleLinked()) {
                // This mirrors SeekBarBass_ProgressChanged. Each handler sets the other bar's
                // progress to the value that already mirrors it, which ends the back-and-forth at
                // that point.
                this.SeekBarBass.Progress = this.SeekBarBass.Max - e.SeekBar.Progress;
            }
        }

        /// <summary>
        /// Scale normalized progress for View.BezierView, starting from min value
        /// </summary>
        /// <param name="progress">SeekBar's current progress</param>
        /// <returns>Float normalized for BezierView [0, 1]</returns>
        float NormalizeProgressForBezierView(int progress) {
            float diff = this.MaxValue - this.MinValue;
            // The result is inverted, so minimum progress gives 1 and maximum progress gives 0.
            // With diff 12, progress 3 gives (12 - 3) / 12 = 0.75. The MaxValue - MinValue range
            // must be nonzero, or this divides by zero.
            return (diff - progress) / diff;
        }

        /// <summary>
        /// Update all Equalizer's components based on current 3 vs 2 band
        /// </summary>
        internal void UpdateEqualizerVisibility() {
            var visibility = this.HasMiddle ? ViewStates.Visible : ViewStates.Gone;
            this.SeekBarRotatorMiddle.Visibility = visibility;
            this.BezierViewRight.Visibility = visibility;
            this.TextMiddle.Visibility = visibility;

            // The handler is called directly so that the curves and wheel take the current
            // progress after a band-count change. Without a middle band, Treble draws the end of
            // the left curve instead of the right one.
            this.SeekBarTreble_ProgressChanged(this.SeekBarTreble, new SeekBar.ProgressChangedEventArgs(this.SeekBarTreble, this.SeekBarTreble.Progress, true)); // Update views without seekbar touch interaction

            // If equalizer has Middle band, update guidelines to right percentages
            if (this.HasMiddle) {
                // The middle handler returns early when HasMiddle is false, so it is refreshed
                // only in the three-band layout.
                this.SeekBarMiddle_ProgressChanged(this.SeekBarMiddle, new SeekBar.ProgressChangedEventArgs(this.SeekBarMiddle, this.SeekBarMiddle.Progress, true)); // Update views without seekbar touch interaction


                // LayoutParameters is assigned back after the change so that the ConstraintLayout
                // applies the new guide percent.
                ConstraintLayout.LayoutParams sx = (ConstraintLayout.LayoutParams)this.Sx.LayoutParameters;
                // The guidelines move the outer columns inward when there are three bands
                // (15%/85%) and toward the centre when there are two (25%/75%).
                sx.GuidePercent = .15f;
                this.Sx.LayoutParameters = sx;

                ConstraintLayout.LayoutParams dx = (ConstraintLayout.LayoutParams)this.Dx.LayoutParameters;
                dx.GuidePercent = .85f;
                this.Dx.LayoutParameters = dx;
            } else {
                ConstraintLayout.LayoutParams sx = (ConstraintLayout.LayoutParams)this.Sx.LayoutParameters;
                sx.GuidePercent = .25f;
                this.Sx.LayoutParameters = sx;

                ConstraintLayout.LayoutParams dx = (ConstraintLayout.LayoutParams)this.Dx.LayoutParameters;
                dx.GuidePercent = .75f;
                this.Dx.LayoutParameters = dx;
            }
        }

        /// <summary>
        /// Update ViewModel's value from SeekBar user interaction
        /// </summary>
        /// <param name="sender">SeekBar ; recast in SeekBar to convert it</param>
        void UpdateValueFromSeekBar(SeekBar sender) {
            // This is the inverse of the property setters' shift: progress 0 becomes MinValue.
            int selectedValue = sender.Progress + this.MinValue;

            if (sender == this.SeekBarBass) {
                this.Bass = selectedValue;
            } else if (sender == this.SeekBarMiddle) {
                this.Middle = selectedValue;
            } else if (sender == this.SeekBarTreble) {
                this.Treble = selectedValue;
            }
        }
    }
}

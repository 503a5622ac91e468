/*
 * Drives the hearing direction widget: narrow, medium, wide and auto buttons, two connecting
 * lines, a direction image and a state label. Init binds State two-way to
 * ControlCenterViewModel.HearingDirectionState, binds the label to the view model's HTML text, and
 * tints the image gray while the control center is disabled. A touch down sets State from the
 * touched button. Every real change of State, from a touch or from the view model, starts the
 * parent's image animation and updates button levels, lines and scale animations. The parent
 * fragment must be a ControlCenterControlsFragment, because those updates cast it.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Telriria.Droid.Fragments.ControlCenter;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;
using Java.Lang;
using System;
using System.Linq.Expressions;

namespace Telriria.Droid.Controllers
{
    public class HearingDirectionController : ObservableObjectWithBindings
    {
        /// <summary>
        /// The values are cast to int and used as drawable levels for the backgrounds of the two
        /// connecting lines.
        /// </summary>
        private enum ButtonLevel
        {
            UnSelected = 0,
            Selected = 1
        }

        public readonly View RootView;

        public readonly ImageButton AutoButton;

        public readonly ImageView NarrowButton;

        public readonly ImageView MediumButton;

        public readonly ImageView WideButton;

        public readonly ImageView HearingDirectionImage;

        public readonly View NarrowMediumLine;

        public readonly View MediumWideLine;

        public readonly TextView LabelHearingDirectionState;

        /// <summary>
        /// This fragment supplies the Context for loading animations and is cast to
        /// ControlCenterControlsFragment on state changes.
        /// </summary>
        public Fragment parentFrag;

        private ImageView SelectedButton;

        /// <summary>
        /// The State setter captures the value here before it stores the new one.
        /// </summary>
        public HearingDirectionState oldState;

        private HearingDirectionState _State;

        /// <summary>
        /// Holds the index of the scaled-up button: 0 before any selection, 1 narrow, 2 medium, 3
        /// wide and -1 auto. animateScaleDownView uses it to shrink the previous button.
        /// </summary>
        private int buttonSelected = 0;

        /// <summary>
        /// Finds every child view by id and hooks one touch handler to all four buttons. Animations
        /// load from frag.Activity, so frag must be attached when a state change happens.
        /// </summary>
        public HearingDirectionController(View rootLayout, Fragment frag)
        {
            this.RootView = rootLayout;
            this.parentFrag = frag;

            this.AutoButton = this.RootView.FindViewById<ImageButton>(Resource.Id.button_hearing_Direction_Auto);
            this.NarrowButton = this.RootView.FindViewById<ImageView>(Resource.Id.image_directivity_narrow);
            this.MediumButton = this.RootView.FindViewById<ImageView>(Resource.Id.image_directivity_medium);
            this.WideButton = this.RootView.FindViewById<ImageView>(Resource.Id.image_wide);
            this.NarrowMediumLine = this.RootView.FindViewById<View>(Resource.Id.view_directivity_narrow_medium);
            this.MediumWideLine = this.RootView.FindViewById<View>(Resource.Id.view_directivity_medium_wide);
            this.HearingDirectionImage = this.RootView.FindViewById<ImageView>(Resource.Id.image_hearing_Direction);
            this.LabelHearingDirectionState = this.RootView.FindViewById<TextView>(Resource.Id.label_hearing_direction_state);

            this.NarrowButton.Touch += new EventHandler<View.TouchEventArgs>(this.DirectionButton_Touch);
            this.MediumButton.Touch += new EventHandler<View.TouchEventArgs>(this.DirectionButton_Touch);
            this.WideButton.Touch += new EventHandler<View.TouchEventArgs>(this.DirectionButton_Touch);
            // ImageButton derives from ImageView, so the handler's "as ImageView" cast also works
            // for AutoButton.
            this.AutoButton.Touch += new EventHandler<View.TouchEventArgs>(this.DirectionButton_Touch);
        }

        public HearingDirectionState State
        {
            get
            {
                return this._State;
            }
            // Equal values return early, so a repeated touch on the selected button replays no
            // animations. The old value is saved first so that UpdateDirectionButtons receives
            // both states.
            set
            {
                if (this._State == value)
                {
                    return;
                }
                this.oldState = this._State;
                base.SetProperty<HearingDirectionState>(ref this._State, value, "State", null);
                this.UpdateHearingDirectionImage(this._State);
                this.UpdateDirectionButtons(this._State, this.oldState);
            }
        }

        /// <summary>
        /// Only Down changes State, so the selection switches as soon as a finger lands. Down also
        /// highlights the image, both lines and the pressed button. Up or Cancel clears those
        /// highlights, and Move changes nothing.
        /// </summary>
        private void DirectionButton_Touch(object sender, View.TouchEventArgs e)
        {
            var view = sender as ImageView;
            if (e.Event.Action == MotionEventActions.Down)
            {
                this.State = this.GetStateFromButton(view);
                this.HearingDirectionImage.Selected = true;
                this.NarrowMediumLine.Selected = true;
                this.MediumWideLine.Selected = true;
                view.Pressed = true;
                return;
            }
            if (e.Event.Action == MotionEventActions.Up || e.Event.Action == MotionEventActions.Cancel)
            {
                this.HearingDirectionImage.Selected = false;
                this.NarrowMediumLine.Selected = false;
                this.MediumWideLine.Selected = false;
                view.Pressed = false;
            }
        }

        ControlCenterViewModel vm { get; set; }

        /// <summary>
        /// The TwoWay binding feeds view model changes into State, which runs the view updates, and
        /// sends touch-driven State changes back. It passes HearingDirectionState.Default for both
        /// extra arguments.
        /// </summary>
        public void Init(ControlCenterViewModel controlCenterViewModel)
        {
            vm = controlCenterViewModel;
            // When the control center is enabled the tint is cleared. When it is disabled, the
            // device-off gray is painted with SrcAtop, which keeps the image's shape but replaces
            // its colors.
            AddBinding<bool>(() => vm.IsControlCenterEnabled).WhenSourceChanges(() =>
            {
                if (vm.IsControlCenterEnabled)
                {
                    HearingDirectionImage.ClearColorFilter();
                }
                else
                {
                    Color colorA = new Color(RootView.Context.GetColor(Resource.Color.colorGrayDeviceOff) );
                    HearingDirectionImage.SetColorFilter(colorA, PorterDuff.Mode.SrcAtop);
                }
            });
            AddBinding(() => vm.HearingDirectionState, this, () => State, BindingMode.TwoWay, HearingDirectionState.Default, HearingDirectionState.Default);
            // The view model holds the label as HTML, and HtmlToTextConverter turns it into the
            // formatted text the TextView shows.
            AddBinding<string, ICharSequence>(() => vm.HearingDirectionLabel, LabelHearingDirectionState, () => LabelHearingDirectionState.TextFormatted, BindingMode.OneWay, null, null).ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
        }

        private void animateScaleUpView(View view)
        {
            Animation animation = AnimationUtils.LoadAnimation(parentFrag.Activity, Resource.Animation.view_scale_up);
            view.StartAnimation(animation);
        }

        /// <summary>
        /// Only indices 1 to 3 map to buttons. Index 0 (nothing selected yet) and -1 (auto) fall to
        /// default and animate nothing.
        /// </summary>
        private void animateScaleDownView(int index)
        {
            Animation animation = AnimationUtils.LoadAnimation(parentFrag.Activity, Resource.Animation.view_scale_down);
            switch (index)
            {
                default:
                    break;
                case 1:
                    NarrowButton.StartAnimation(animation);
                    break;
                case 2:
                    MediumButton.StartAnimation(animation);
                    break;
                case 3:
                    WideButton.StartAnimation(animation);
                    break;
            }
        }

        /// <summary>
        /// States other than narrow, medium, wide and auto return before the parent's image
        /// animation starts.
        /// </summary>
        private void UpdateHearingDirectionImage(HearingDirectionState state)
        {
            int imageLevel;
            switch (state)
            {
                default:
                    return;
                case HearingDirectionState.Narrow:
                    imageLevel = 0;
                    break;
                case HearingDirectionState.Medium:
                    imageLevel = 1;
                    break;
                case HearingDirectionState.Wide:
                case HearingDirectionState.Auto:
                    imageLevel = 2;
                    break;
            }
            ((ControlCenterControlsFragment)parentFrag).startImageAnimation();
        }

        /// <summary>
        /// Each case shrinks the previously scaled button and records the new index. Narrow, medium
        /// and wide also scale the new button up and clear Auto's selection. Button levels fill
        /// outward from narrow: medium sets narrow and medium to 1, so every button up to the
        /// chosen width looks active. Auto selects AutoButton and fills all three without scaling
        /// any. Unknown states return before anything changes.
        /// </summary>
        private void UpdateDirectionButtons(HearingDirectionState state, HearingDirectionState oldState)
        {
            ImageView imageView = null;

            ButtonLevel directionalMicLevel;
            ButtonLevel omniMicLevel;
            switch (state)
            {
                default:
                    return;
                case HearingDirectionState.Narrow:
                    imageView = this.NarrowButton;
                    animateScaleDownView(buttonSelected);
                    buttonSelected = 1;
                    AutoButton.Selected = false;
                    animateScaleUpView(imageView);
                    directionalMicLevel = ButtonLevel.UnSelected;
                    omniMicLevel = ButtonLevel.UnSelected;
                    this.NarrowButton.SetImageLevel(1);
                    this.MediumButton.SetImageLevel(0);
                    this.WideButton.SetImageLevel(0);
                    break;
                case HearingDirectionState.Medium:
                    imageView = this.MediumButton;
                    animateScaleDownView(buttonSelected);
                    buttonSelected = 2;
                    AutoButton.Selected = false;
                    animateScaleUpView(imageView);
                    directionalMicLevel = ButtonLevel.Selected;
                    omniMicLevel = ButtonLevel.UnSelected;
                    this.NarrowButton.SetImageLevel(1);
                    this.MediumButton.SetImageLevel(1);
                    this.WideButton.SetImageLevel(0);
                    break;
                case HearingDirectionState.Wide:
                    imageView = this.WideButton;
                    animateScaleDownView(buttonSelected);
                    buttonSelected = 3;
                    AutoButton.Selected = false;
                    animateScaleUpView(imageView);
                    directionalMicLevel = ButtonLevel.Selected;
                    omniMicLevel = ButtonLevel.Selected;
                    this.NarrowButton.SetImageLevel(1);
                    this.MediumButton.SetImageLevel(1);
                    this.WideButton.SetImageLevel(1);
                    break;
                case HearingDirectionState.Auto:
                    imageView = AutoButton;
                    this.AutoButton.Selected = true;
                    animateScaleDownView(buttonSelected);
                    buttonSelected = -1;
                    directionalMicLevel = ButtonLevel.Selected;
                    omniMicLevel = ButtonLevel.Selected;
                    this.NarrowButton.SetImageLevel(1);
                    this.MediumButton.SetImageLevel(1);
                    this.WideButton.SetImageLevel(1);
                    break;
            }
            SelectedButton = imageView;
            // Line levels follow the same fill: narrow leaves both lines at 0, medium lights only
            // the narrow–medium line, and wide and auto light both.
            this.NarrowMediumLine.Background.SetLevel((int)directionalMicLevel);
            this.MediumWideLine.Background.SetLevel((int)omniMicLevel);
        }

        /// <summary>
        /// Starting from the current State means an unrecognized view yields the same state, which
        /// the setter then ignores.
        /// </summary>
        private HearingDirectionState GetStateFromButton(View button)
        {
            HearingDirectionState directivity = State;
            if (button == NarrowButton) {
                directivity = HearingDirectionState.Narrow;
            } else if (button == MediumButton) {
                directivity = HearingDirectionState.Medium;
            } else if (button == WideButton) {
                directivity = HearingDirectionState.Wide;
            } else if (button == AutoButton) {
                directivity = HearingDirectionState.Auto;
            }
            return directivity;
        }
    }
}

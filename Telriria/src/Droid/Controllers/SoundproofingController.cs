/*
 * Shows or hides a noise-reduction view and a wind-reduction container by animating their opacity
 * and height together, driven by two flags bound from a ControlCenterViewModel. Each view's
 * natural height is recorded once, from the first layout pass that gives it a positive height.
 * UpdateViews does nothing until both heights are known, and the second measurement applies the
 * current flags without animation. Init must be called after construction to connect the bindings,
 * the reset command and the custom view's click events to the view model.
 */
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using Telriria.Droid.Views;
using Telriria.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using System;
using Android.App;
using Android.Graphics;
using Android.Animation;

namespace Telriria.Droid.Controllers
{
    public class SoundproofingController : ObservableObjectWithBindings
    {

        private readonly Activity Activity;

        public readonly TextView LabelWindTitle;

        public readonly NoiseReductionCustomView NoiseReductionCustomView;


        public readonly MySeekBar SeekbarWind;


        public readonly ImageButton WindResetButton;



        private readonly ViewGroup WindContainer;
        /// <summary>
        /// -1 means the view has not yet been laid out with a positive height; a measured value is
        /// the height restored when the section is shown again.
        /// </summary>
        private int NoiseContainerHeight = -1;
        private int WindContainerHeight = -1;

        private bool _HasNoiseReduction;
        public bool HasNoiseReduction
        {
            get { return _HasNoiseReduction; }
            set
            {
                // The equality guard avoids restarting the animations when a binding repeats the
                // same value; the work is posted to the UI thread so the views are animated there
                // even if the setter runs on another thread.
                if (_HasNoiseReduction == value) return;
                _HasNoiseReduction = value;
                Activity.RunOnUiThread(() =>
                {
                    UpdateViews();
                });

            }
        }

        private bool _HasWindReduction;
        public bool HasWindReduction
        {
            get
            {
                return _HasWindReduction;
            }
            set
            {
                if (_HasWindReduction == value) return;
                _HasWindReduction = value;
                Activity.RunOnUiThread(() =>
                {
                    UpdateViews();
                });
            }
        }

        public SoundproofingController(Activity activity, View rootLayout)
        {
            Activity = activity;

            WindContainer = rootLayout.FindViewById<ViewGroup>(Resource.Id.windreductionContainer);
            LabelWindTitle = WindContainer.FindViewById<TextView>(Resource.Id.title);

            NoiseReductionCustomView = rootLayout.FindViewById<NoiseReductionCustomView>(Resource.Id.NoiseReductionView);
            SeekbarWind = rootLayout.FindViewById<MySeekBar>(Resource.Id.SeekbarWind);

            WindResetButton = rootLayout.FindViewById<ImageButton>(Resource.Id.wind_reset);

            // Layout listeners capture each view's natural height once the first layout pass has
            // measured it.
            NoiseReductionCustomView.ViewTreeObserver.GlobalLayout += NoiseContainer_GlobalLayout;
            WindContainer.ViewTreeObserver.GlobalLayout += WindContainer_GlobalLayout;

        }

        private void NoiseContainer_GlobalLayout(object sender, EventArgs e)
        {
            var newHeight = NoiseReductionCustomView.Height;
            // A height of 0 means the view is not laid out yet, so the listener stays attached;
            // after the first positive height it is detached so later layouts, including the
            // collapse to 0, cannot replace the stored full height.
            if (newHeight <= 0) return;
            NoiseReductionCustomView.ViewTreeObserver.GlobalLayout -= NoiseContainer_GlobalLayout;
            NoiseContainerHeight = newHeight;

            // The initial state is applied without animation, so a hidden section is collapsed at
            // once rather than visibly shrinking.
            UpdateViews(true);
        }

        private void WindContainer_GlobalLayout(object sender, EventArgs e)
        {
            var newHeight = WindContainer.Height;
            if (newHeight <= 0) return;
            WindContainer.ViewTreeObserver.GlobalLayout -= WindContainer_GlobalLayout;
            WindContainerHeight = newHeight;
            UpdateViews(true);
        }

        private void UpdateViews(bool immediately = false)
        {
            // Both heights are needed as expand targets; flag changes made before then are skipped
            // here, and the second layout handler later applies them.
            if (WindContainerHeight == -1 || NoiseContainerHeight == -1)
            {
                return;
            }

            // Duration in milliseconds: 0 when called from a layout handler, 500 for flag changes
            // from the bindings.
            var animation = (immediately == true ? 0 : 500);

            if (HasWindReduction)
            {
                WindContainer.Animate().Alpha(1).SetDuration(animation).Start();
                // Opacity and height animate together: shown means alpha 1 at the measured height,
                // hidden means alpha 0 at height 0.
                WindContainer.StartAnimation(new ResizeHeightAnimation(WindContainer, WindContainerHeight) { Duration = animation });
            }
            else
            {
                WindContainer.Animate().Alpha(0).SetDuration(animation).Start();
                WindContainer.StartAnimation(new ResizeHeightAnimation(WindContainer, 0) { Duration = animation });
            }

            if (HasNoiseReduction)
            {
                NoiseReductionCustomView.Animate().Alpha(1).SetDuration(animation).Start();
                NoiseReductionCustomView.StartAnimation(new ResizeHeightAnimation(NoiseReductionCustomView, NoiseContainerHeight) { Duration = animation });
            }
            else
            {
                NoiseReductionCustomView.Animate().Alpha(0).SetDuration(animation).Start();
                NoiseReductionCustomView.StartAnimation(new ResizeHeightAnimation(NoiseReductionCustomView, 0) { Duration = animation });
            }
        }

        private ControlCenterViewModel vm { get; set; }

        public void Init(ControlCenterViewModel controlCenterViewModel)
        {
            vm = controlCenterViewModel;
            // One-way binding with a change callback: each change of IsControlCenterEnabled
            // enables or disables both the noise view and the wind seekbar.
            this.AddBinding(() => vm.IsControlCenterEnabled, BindingMode.OneWay).WhenSourceChanges(() =>
            {
                this.Log($"IsControlCenterEnabled changed: {vm.IsControlCenterEnabled}");
                NoiseReductionCustomView.ControlCenterEnabled = vm.IsControlCenterEnabled;
                SeekbarWind.Enabled = vm.IsControlCenterEnabled;
            });
            this.AddBinding(() => vm.LabelNoiseControl, NoiseReductionCustomView, () => NoiseReductionCustomView.Title, BindingMode.OneWay);
            // The wind label arrives as HTML and is converted to formatted text before it reaches
            // the TextView.
            this.AddBinding(() => vm.LabelWindControl, LabelWindTitle, () => LabelWindTitle.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            // Two-way, so slider moves in the noise view write back to NoiseReductionValue.
            this.AddBinding(() => vm.NoiseReductionValue, NoiseReductionCustomView, () => NoiseReductionCustomView.SeekbarProgress, BindingMode.TwoWay);
            this.AddBinding(() => vm.NoiseReductionMax, NoiseReductionCustomView, () => NoiseReductionCustomView.SeekbarMaxValue, BindingMode.OneWay);
            this.AddBinding(() => vm.NoiseReductionMinAvailable, NoiseReductionCustomView, () => NoiseReductionCustomView.SeekbarMinValue, BindingMode.OneWay);
            // Binds to this controller's own property, whose setter runs UpdateViews, so
            // view-model changes animate the section.
            this.AddBinding(() => vm.HasNoiseReduction, this, () => HasNoiseReduction, BindingMode.OneWay);
            // ObserveTargetEvent makes ProgressChanged the event that pushes slider moves back to
            // WindReductionValue.
            this.AddBinding(() => vm.WindReductionValue, SeekbarWind, () => SeekbarWind.Progress, BindingMode.TwoWay)
                .ObserveTargetEvent<SeekBar.ProgressChangedEventArgs>(nameof(SeekbarWind.ProgressChanged));
            this.AddBinding(() => vm.WindReductionMax, SeekbarWind, () => SeekbarWind.Max, BindingMode.OneWay);
            this.AddBinding(() => vm.WindReductionMinAvailable, SeekbarWind, () => SeekbarWind.MinAvailable, BindingMode.OneWay);
            this.AddBinding(() => vm.HasWindReduction, this, () => HasWindReduction, BindingMode.OneWay);
            this.AddBinding(() => vm.HasNoiseReductionAutomatic, NoiseReductionCustomView, () => NoiseReductionCustomView.AutoButtonvisibility, BindingMode.OneWay);
            this.AddBinding(() => vm.IsNoiseReductionInAutomaticMode, NoiseReductionCustomView, () => NoiseReductionCustomView.AutoButtonSelected, BindingMode.OneWay);
            // A click on the reset button executes the view model's reset command.
            WindResetButton.SetCommand("Click", vm.ResetWindReductionToDefaultCommand);
            // The custom view's automatic and reset clicks are forwarded directly to view-model
            // methods.
            NoiseReductionCustomView.NoiseAutomaticClick += () => vm.AutoNoiseReduction();
            NoiseReductionCustomView.NoiseRestClick += () => vm.ResetNoiseReductionToDefault();
        }
    }
}

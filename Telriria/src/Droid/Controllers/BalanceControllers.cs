/*
 * Wraps an inflated balance panel, with a title, left and right texts, four icons and a seek bar,
 * and keeps it in step with a ControlCenterViewModel through MvvmLight bindings. The constructor
 * finds the views and hooks two seek bar events: ProgressChanged swaps the icons for positions 0
 * to 4, and Touch reports the progress. Init must run afterwards to bind the texts, the seek bar
 * maximum, the progress and the enabled state. Progress reaches the view model only through
 * SeekProgress, which the touch handler sets on press and on release. Dragging therefore updates
 * the icons at once but updates BalanceProgress only when the finger lifts. Enabling is split: the
 * IsEnabled setter restores colours, and the enabled-state callback in Init greys everything out.
 */
using System;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.ViewModels;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Java.Interop;

namespace Telriria.Droid.Controllers
{
    public class BalanceControllers : ObservableObjectWithBindings
    {
        public readonly View RootView;
        public  Fragment ParentFrag;
        public readonly TextView Title;
        public readonly TextView TextSx;
        public readonly TextView TextDX;
        public readonly ImageView ImageBalanceSx;
        public readonly ImageView ImageBalanceDx;
        public readonly SeekBar SeekbarBalance;
        public readonly ImageView ImageBalanceTV;
        public readonly ImageView ImageBalanceOther;
        readonly Color Color13;
        readonly Color Color12;
        /// <summary>
        /// Color12 tints the TV and Other icons on the active side, and Color1 replaces that tint
        /// on the side the balance has moved away from.
        /// </summary>
        readonly Color Color1;
        public BalanceControllers(View rootLayout,Fragment frag)
        {
            RootView = rootLayout;
            ParentFrag = frag;
            Title = RootView.FindViewById<TextView>(Resource.Id.balanceTitle);
            TextDX = RootView.FindViewById<TextView>(Resource.Id.balanceTextDx);
            TextSx = RootView.FindViewById<TextView>(Resource.Id.balanceTextSx);
            Color1 = new Color(rootLayout.Context.GetColor(Resource.Color.transparent));
            Color12= new Color(rootLayout.Context.GetColor(Resource.Color.blue_telriria));
            Color13 = new Color(rootLayout.Context.GetColor(Resource.Color.divider_grey));
            SeekbarBalance = RootView.FindViewById<SeekBar>(Resource.Id.seekBarBalance);
            ImageBalanceSx = RootView.FindViewById<ImageView>(Resource.Id.imageBalanceSx);
            ImageBalanceDx = RootView.FindViewById<ImageView>(Resource.Id.imageBalanceDx);
            ImageBalanceTV = RootView.FindViewById<ImageView>(Resource.Id.imageBalanceTV);
            ImageBalanceOther = RootView.FindViewById<ImageView>(Resource.Id.imageBalanceOther);
            // Five drawable ids, looked up once by name, give icon levels for none, low, default,
            // medium and high; each level is reused for either the left or the right image.
            var ImageLarge =AndroidExtensions.GetDrawableResourceId("balance_medium");
            var ImageSmall = AndroidExtensions.GetDrawableResourceId("balance_low");
            var Image = AndroidExtensions.GetDrawableResourceId("balance_default");
            var ImageXLarge = AndroidExtensions.GetDrawableResourceId("balance_high");
            var ImageXSmall = AndroidExtensions.GetDrawableResourceId("balance_none");
            // Maps the position to a mirrored pair of levels, e.g. 0 gives high on the left and
            // none on the right, 2 gives default on both, and 4 is the reverse of 0. Any other
            // progress value matches no case, so the icons stay as they were. The handler also
            // fires when SeekProgress sets Progress from code.
            SeekbarBalance.ProgressChanged += (sender, e) =>
            {
                SeekBar s = (SeekBar)sender;
                switch (s.Progress)
                {
                    case 0:
                        ImageBalanceOther.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceTV.SetColorFilter(new PorterDuffColorFilter(Color1, PorterDuff.Mode.SrcAtop));
                        ImageBalanceSx.SetImageResource(ImageXLarge);
                        ImageBalanceDx.SetImageResource(ImageXSmall);
                        break;
                    case 1:
                        ImageBalanceOther.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceTV.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceSx.SetImageResource(ImageLarge);
                        ImageBalanceDx.SetImageResource(ImageSmall);
                        break;
                    case 2:
                        ImageBalanceOther.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceTV.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceSx.SetImageResource(Image);
                        ImageBalanceDx.SetImageResource(Image);
                        break;
                    case 3:
                        ImageBalanceOther.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceTV.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceSx.SetImageResource(ImageSmall);
                        ImageBalanceDx.SetImageResource(ImageLarge);
                        break;
                    case 4:
                        ImageBalanceOther.SetColorFilter(new PorterDuffColorFilter(Color1, PorterDuff.Mode.SrcAtop));
                        ImageBalanceTV.SetColorFilter(new PorterDuffColorFilter(Color12, PorterDuff.Mode.SrcAtop));
                        ImageBalanceSx.SetImageResource(ImageXSmall);
                        ImageBalanceDx.SetImageResource(ImageXLarge);
                        break;
                }
            };
            // Touch only reports values to the view model; the icons are driven by ProgressChanged
            // above.
            SeekbarBalance.Touch += new EventHandler<View.TouchEventArgs>(SeekBar_Touch);
        }

        /// <summary>
        /// Stays null until Init runs; the bindings and the enabled callback read through it.
        /// </summary>
        ControlCenterViewModel vm { get; set; }

        public void Init(ControlCenterViewModel ControlCenterViewModel)
        {
           
            vm = ControlCenterViewModel;
            // The view model supplies HTML strings, which are converted to formatted text; OneWay
            // means nothing is written back to the view model.
            this.AddBinding(() => vm.BalanceTitle, Title, () => Title.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, null, null)
            .ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            this.AddBinding(() => vm.BalanceSxText, TextSx, () => TextSx.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, null, null)
           .ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            this.AddBinding(() => vm.BalanceDxText, TextDX, () => TextDX.TextFormatted, GalaSoft.MvvmLight.Helpers.BindingMode.OneWay, null, null)
           .ConvertSourceToTarget(MvvmConverters.HtmlToTextConverter);
            // The icon switch knows only positions 0 to 4, so with a MaxBalance above 4 the higher
            // positions leave the icons unchanged.
            this.AddBinding(() => vm.MaxBalance, SeekbarBalance, () => SeekbarBalance.Max, BindingMode.TwoWay, 0, 0);
            // OneWayToSource pushes SeekProgress into vm.BalanceProgress; a change to
            // BalanceProgress in the view model does not move the seek bar through this binding.
            this.AddBinding(() => vm.BalanceProgress, () => SeekProgress, BindingMode.OneWayToSource, 0, 0);
            // The IsEnabled setter only clears filters when enabling. Greying out on disable
            // happens here, after IsEnabled is set. _IsEnabled starts unset, so the first value,
            // enabled or disabled, is always applied.
            this.AddBinding(() => vm.IsControlCenterEnabled, BindingMode.TwoWay, false, false).WhenSourceChanges(() =>
            {
                this.IsEnabled = (vm.IsControlCenterEnabled);
                if (!vm.IsControlCenterEnabled)
                {
                    Color Color = new Color(RootView.Context.GetColor(Resource.Color.divider_grey));
                    ImageBalanceDx.SetColorFilter(Color, PorterDuff.Mode.SrcAtop);
                    ImageBalanceSx.SetColorFilter(Color, PorterDuff.Mode.SrcAtop);
                    ImageBalanceTV.SetColorFilter(Color, PorterDuff.Mode.SrcAtop);
                    ImageBalanceOther.SetColorFilter(Color, PorterDuff.Mode.SrcAtop);
                    TextDX.SetTextColor(Color);
                    TextSx.SetTextColor(Color);
                }
                
            });

        }

        public View RootLayout { get; }
        int _SeekProgress;
        public int SeekProgress
        {
            get { return _SeekProgress; }
            set
            {
                // SetProperty returns false when the value is unchanged, so pressing and releasing
                // at the same position sends nothing new and does not touch the seek bar. When the
                // value comes from the touch handler, Progress already holds it, so the assignment
                // below does not change the position.
                if (!SetProperty(ref _SeekProgress, value))
                    return;
                SeekbarBalance.Progress = value;
            }
        }
        private void UpdateValueFromSeekBar(SeekBar sender)
        {
            SeekProgress = sender.Progress;
        }

        /// <summary>
        /// Sends the current progress to the view model only on press and release (or cancel), not
        /// on every move while dragging. A listener runs before the SeekBar handles the event
        /// itself, so Down sends the value from before the press.
        /// </summary>
        private void SeekBar_Touch(object sender, View.TouchEventArgs e)
        {
            // An `as` cast, so a sender other than a SeekBar would give null to
            // UpdateValueFromSeekBar.
            SeekBar seekBar = sender as SeekBar;

            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    UpdateValueFromSeekBar(seekBar);
                    break;

                case MotionEventActions.Cancel:
                case MotionEventActions.Up:
                    UpdateValueFromSeekBar(seekBar);
                    break;
            }
            // Leaving the event unhandled lets the SeekBar still process the touch itself, so
            // dragging keeps working.
            e.Handled = false;
        }
        /// <summary>
        /// Nullable so it can start unset; the getter reports false until a value has been
        /// assigned.
        /// </summary>
        bool? _IsEnabled;
        public bool IsEnabled

        {
            get => _IsEnabled == true;
            // Only a real change gets past the guard. Enabling clears every colour filter,
            // including the Color12 and Color1 tints that ProgressChanged put on the TV and Other
            // icons, and those tints come back only at the next progress change.
            set { if (_IsEnabled == value) return; _IsEnabled = value; SeekbarBalance.Enabled = value;
                if (value)
                {
                    ImageBalanceDx.ClearColorFilter();
                    ImageBalanceSx.ClearColorFilter();
                    ImageBalanceTV.ClearColorFilter();
                    ImageBalanceOther.ClearColorFilter();
                    // Reads the colour through ParentFrag.Context, so the fragment must still have
                    // a context whenever the panel is enabled.
                    TextDX.SetTextColor(ParentFrag.Context.Resources.GetColor(Resource.Color.blue_telriria));
                    TextSx.SetTextColor(ParentFrag.Context.Resources.GetColor(Resource.Color.blue_telriria));
                }
            }
    }
    }
}

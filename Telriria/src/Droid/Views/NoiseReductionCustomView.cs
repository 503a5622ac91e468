/*
 * Noise reduction control that inflates fragment_noise_custom_view into itself. It holds a title,
 * a seek bar, an automatic button, a reset button, and an overlay image tied to the automatic
 * selection. Properties push their values into these child views as they are set. The two buttons
 * report taps through the NoiseRestClick and NoiseAutomaticClick actions. Seek bar movement flows
 * back into SeekbarProgress, the only property written through SetProperty.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using Android.Util;
using Telriria.MVVM;
using System.ComponentModel;
using Android.Views.Animations;

namespace Telriria.Droid.Views
{

    public class NoiseReductionCustomView : Android.Support.Constraints.ConstraintLayout, INotifyPropertyChanged
    {
        MySeekBar seekbar_noise;
        TextView Titletext;
        ImageButton btn_automatic_noise, btn_reset_noise;
        ImageView StubViewAutomatic;

        /// <summary>
        /// These are public fields rather than events, and a null action makes the matching button
        /// tap do nothing.
        /// </summary>
        public Action NoiseRestClick;
        public Action NoiseAutomaticClick;


        string _Title;
        bool _ControlCenterEnabled;
        bool _AutoButtonvisibility;
        bool _AutoButtonSelected;

        int _SeekbarProgress = 0;
        int _SeekbarMinValue = 0;
        int _SeekbarMaxValue = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        public NoiseReductionCustomView(Context context) : base(context)
        {
            Init(context);
        }

        public NoiseReductionCustomView(Context context, IAttributeSet attr) : base(context, attr)
        {
            Init(context, attr);
        }

        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                Titletext.FromHtml(value);
            }
        }

        public bool ControlCenterEnabled
        {
            get { return _ControlCenterEnabled; }
            set
            {
                _ControlCenterEnabled = value;
                // Only the seek bar follows this flag; the two buttons are left as they are.
                seekbar_noise.Enabled = value;
            }
        }

        public bool AutoButtonvisibility
        {
            get { return _AutoButtonvisibility; }
            set
            {
                _AutoButtonvisibility = value;
                // BoolToVisibilityConverter maps the flag to a ViewStates value; the same
                // converter drives the overlay in AutoButtonSelected.
                btn_automatic_noise.Visibility = MvvmConverters.BoolToVisibilityConverter(value);
            }
        }

        public bool AutoButtonSelected
        {
            get { return _AutoButtonSelected; }
            set
            {
                _AutoButtonSelected = value;
                btn_automatic_noise.Selected = value;
                // Selecting automatic mode marks the button selected and sets the overlay's
                // visibility. Touches on the overlay are passed on to the seek bar by
                // DisableTouch.
                StubViewAutomatic.Visibility = MvvmConverters.BoolToVisibilityConverter(value);
            }
        }

        public int SeekbarProgress
        {
            get { return _SeekbarProgress; }
            set
            {
                // Seek bar changes come back here from the ProgressChanged handler in Init. When
                // SetProperty reports no change, the early return skips writing the same value
                // back to the seek bar.
                if (!this.SetProperty(ref _SeekbarProgress, value)) return;
                seekbar_noise.Progress = value;
            }
        }

        public int SeekbarMinValue
        {
            get { return _SeekbarMinValue; }
            set
            {
                _SeekbarMinValue = value;
                seekbar_noise.MinAvailable = value;
            }
        }

        public int SeekbarMaxValue
        {
            get { return _SeekbarMaxValue; }
            set
            {
                _SeekbarMaxValue = value;
                seekbar_noise.Max = value;
            }
        }


        void Init(Context context, IAttributeSet attrs = null)
        {

            var inflater = LayoutInflater.From(context);
            var v = inflater.Inflate(Resource.Layout.fragment_noise_custom_view, this, true);

            Titletext = v.FindViewById<TextView>(Resource.Id.textView_noise);
            seekbar_noise = v.FindViewById<MySeekBar>(Resource.Id.seekbar_noise);
            btn_automatic_noise = v.FindViewById<ImageButton>(Resource.Id.btn_automatic_noise);
            btn_reset_noise = v.FindViewById<ImageButton>(Resource.Id.btn_reset_noise);
            StubViewAutomatic = v.FindViewById<ImageView>(Resource.Id.stub_view_automatic);

            // Touches that land on the overlay are also delivered to the seek bar.
            StubViewAutomatic.SetOnTouchListener(new DisableTouch(seekbar_noise));

            btn_reset_noise.Click += (sender, e) => NoiseRestClick?.Invoke();
            btn_automatic_noise.Click += (sender, e) => NoiseAutomaticClick?.Invoke();

            seekbar_noise.ProgressChanged += (sender, e) =>
            {
                // Every progress change the seek bar reports is stored through the SeekbarProgress
                // setter.
                SeekbarProgress = e.Progress;
            };

            SdkManager.UiThreadRunner.Run(() =>
            {
            });
        }

        void UpdateView(int alpha, int duration)
        {
            this.Animate().Alpha(alpha).SetDuration(duration).Start();
            var anim = new ResizeHeightAnimation(this, alpha) { Duration = duration };
            this.StartAnimation(anim);
        }

        public class DisableTouch : Java.Lang.Object, View.IOnTouchListener
        {
            MySeekBar seekbar_noise;
            public DisableTouch (MySeekBar seekbar_noise)
            {
                this.seekbar_noise = seekbar_noise;
            }
            /// <summary>
            /// Each event is handed to the seek bar's OnTouchEvent. Returning false tells Android
            /// the listener did not consume the event, so the overlay's own touch handling still
            /// runs.
            /// </summary>
            public bool OnTouch(View v, MotionEvent e)
            {
                seekbar_noise.OnTouchEvent(e);
                return false;
            }
        }
        
    }
}

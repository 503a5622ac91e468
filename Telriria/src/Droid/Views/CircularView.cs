/*
 * Circular hours gauge, inflated from circular_bar_graph, that combines a ring progress bar with a
 * vertical number wheel. The wheel is moved only from code, through its UsageWheelPagerAdapter's
 * Position, which hoursPercentUpdate animates; updateHour animates the ring's progress. IsFull
 * switches both into a full mode: the adapter is told, the ring is hidden, and wheel updates jump
 * instead of animating. Layout attributes can preset the ring's description, max and progress.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Telriria.Droid.Adapters;
using Telriria.Helpers;
using SdkManager;

namespace Telriria.Droid.Views
{
    public class CircularView : LinearLayout
    {

        ProgressBar HoursProgress;
        VerticalViewPager numbersWheel;
        TextView hoursProgressDescription;
        ViewGroup progressLabelsContainer;
        ValueAnimator AnimationWheel;

        string _Description;
        int _Progress;
        int _maxProgress;
        bool _IsFull;
        UsageWheelPagerAdapter WheelAdapter;

        public CircularView(Context context) : base(context)
        {
            Init(context);
        }

        public CircularView(Context context, IAttributeSet attr) : base(context, attr)
        {
            Init(context, attr);
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                // The description is parsed as HTML here, while the attribute value in Init is set
                // as plain text.
                hoursProgressDescription.TextFormatted = Html.FromHtml(value);
            }
        }

        public int Progress
        {
            get { return _Progress; }
            set
            {
                _Progress = value;
                HoursProgress.Progress = value;
            }
        }

        public int maxProgress
        {
            get { return _maxProgress; }
            set
            {
                _maxProgress = value;
                HoursProgress.Max = value;
            }
        }

        public bool IsFull {
            get => _IsFull;
            set {
                // Writing the same value again returns early, so the adapter and the ring's
                // visibility are touched only on a real change.
                if (_IsFull == value) return;		            
				_IsFull = value;
                WheelAdapter.IsFull = value;
                if (HoursProgress != null)
                {
                    if (IsFull)
                    {
                        // Invisible hides the ring but keeps its space, so the surrounding layout
                        // does not shift.
                        HoursProgress.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        HoursProgress.Visibility = ViewStates.Visible;
                    } 
                }
            }
        }
        

        void Init(Context context, IAttributeSet attrs = null)
        {
            var inflater = LayoutInflater.From(context);
            var v = inflater.Inflate(Resource.Layout.circular_bar_graph, this, true);
            HoursProgress = v.FindViewById<ProgressBar>(Resource.Id.HoursProgress);
            numbersWheel = v.FindViewById<VerticalViewPager>(Resource.Id.numbersWheel);
            hoursProgressDescription = v.FindViewById<TextView>(Resource.Id.hoursProgressDescription);
            progressLabelsContainer = v.FindViewById<ViewGroup>(Resource.Id.progressLabelsContainer);

            // The wheel is disabled here; its position changes only through WheelAdapter.Position
            // in hoursPercentUpdate.
            numbersWheel.Enabled = false;

            WheelAdapter = new UsageWheelPagerAdapter(numbersWheel, Resource.Layout.usage_value,0, 24, 0.5f);
            numbersWheel.Adapter = WheelAdapter;
            HoursProgress.Max = 0;

            if (attrs == null) return;

            TypedArray ta = base.Context.ObtainStyledAttributes(attrs, Resource.Styleable.CircularView, 0, 0);
            var Progress = ta.GetInt(Resource.Styleable.CircularView_progress, 0);
            var MaxProgress = ta.GetInt(Resource.Styleable.CircularView_maxprogress, 0);

            var Description = ta.GetString(Resource.Styleable.CircularView_descriptionText);

            hoursProgressDescription.Text = Description;
            // These values go straight to the bar, so the Progress and maxProgress getters still
            // return 0 after attribute setup. Max is set before Progress so the value is not
            // clamped against the earlier Max of 0.
            HoursProgress.Max = MaxProgress;
            HoursProgress.Progress = Progress;
        }

        internal void updateHour(int percentHour)
        {
            HoursProgress.ClearAnimation();
            this.Log(string.Format("progress oldposition: {0} newPosition: {1}", HoursProgress.Progress, percentHour));
            // The start value is the bar's current progress, so a call made while an earlier
            // animation runs continues from the shown value over 500 ms.
            var animation = ObjectAnimator.OfInt(HoursProgress, "progress", HoursProgress.Progress, percentHour);
            animation.SetDuration(500);
            animation.SetInterpolator(new DecelerateInterpolator());
            animation.Start();
        }

        internal void hoursPercentUpdate(double hours)
        {
            // The previous wheel animation is paused first so it stops writing Position while the
            // new animation or the direct jump takes over.
            AnimationWheel?.Pause();
            AnimationWheel?.RemoveAllListeners();
            if (IsFull)
            {
                // In full mode the wheel jumps straight to the target with no animation.
                WheelAdapter.Position = (float)hours;
                return;
            }
            
            this.Log(string.Format("wheel oldposition: {0} newPosition: {1}", WheelAdapter.Position, hours));
            // Animates from the adapter's current Position to the target, for example from 3.0 to
            // 7.5. It decelerates over 700 ms and writes each intermediate float into Position.
            AnimationWheel = ValueAnimator.OfFloat(WheelAdapter.Position, (float)hours);
            AnimationWheel.Update += (object sender, ValueAnimator.AnimatorUpdateEventArgs e) =>
            {
                WheelAdapter.Position = (float)e.Animation.AnimatedValue;
            };
            AnimationWheel.SetDuration(700);
            AnimationWheel.SetInterpolator(new DecelerateInterpolator());
            AnimationWheel.Start();
        }
        

    }
}

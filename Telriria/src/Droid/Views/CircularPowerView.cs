/*
 * Circular power gauge that inflates circular_bar_power into itself and mirrors property writes
 * onto a ring progress bar and two text views. Init starts the ring with Max 0. When layout
 * attributes are given, it reads progress, max, side text and a text colour from them, colours
 * both labels and a leading dot drawable, then applies max and progress through the properties.
 * Each of the four properties keeps its backing field and the matching child view in step.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Adapters;
using Telriria.Droid.Helpers;
using MvvmHelpers;

namespace Telriria.Droid.Views
{
    public class CircularPowerView : LinearLayout
    {

        ProgressBar PowerProgressCircular;
        TextView power_progress_text;
        TextView power_progress_side;

        string _PowerProgress;
        string _PowerProgressSide;
        int _Progress;
        int _maxProgress;

        public CircularPowerView(Context context) : base(context)
        {
            Init(context);
        }

        public CircularPowerView(Context context, IAttributeSet attr) : base(context, attr)
        {
            Init(context, attr);
        }

        public string PowerProgress
        {
            get { return _PowerProgress; }
            set
            {
                _PowerProgress = value;
                // The percent sign is appended here, so callers pass the bare number; for example,
                // "75" shows as 75%.
                power_progress_text.FromHtml(value + "%");
            }
        }

        public string PowerProgressSide
        {
            get { return _PowerProgressSide; }
            set
            {
                _PowerProgressSide = value;
                power_progress_side.FromHtml(value);
            }
        }

        public int Progress
        {
            get { return _Progress; }
            set
            {
                _Progress = value;
                PowerProgressCircular.Progress = value;
            }
        }

        public int maxProgress
        {
            get { return _maxProgress; }
            set
            {
                _maxProgress = value;
                PowerProgressCircular.Max = value;
            }
        }

        void Init(Context context, IAttributeSet attrs = null)
        {
            var inflater = LayoutInflater.From(context);
            var v = inflater.Inflate(Resource.Layout.circular_bar_power, this, true);

            PowerProgressCircular = v.FindViewById<ProgressBar>(Resource.Id.power_progress_circular);
            power_progress_text = v.FindViewById<TextView>(Resource.Id.power_progress_text);
            power_progress_side = v.FindViewById<TextView>(Resource.Id.power_progress_side);

            // Until maxProgress is set, the ring's Max stays 0 and ProgressBar clamps any Progress
            // to 0. Views built without attributes therefore need maxProgress assigned first.
            PowerProgressCircular.Max = 0;

            if (attrs == null) return;

            TypedArray ta = base.Context.ObtainStyledAttributes(attrs, Resource.Styleable.CircularView, 0, 0);
            var Progress = ta.GetInt(Resource.Styleable.CircularView_progress, 0);
            var MaxProgress = ta.GetInt(Resource.Styleable.CircularView_maxprogress, 100);
            // The colour is read from the TelririaButton styleable array and falls back to
            // telririaColor.
            TypedArray colorTa = base.Context.ObtainStyledAttributes(attrs, Resource.Styleable.TelririaButton, 0, 0);
            var textColor = colorTa.GetColor(Resource.Styleable.TelririaButton_ATextColor, Resources.GetColor(Resource.Color.telririaColor));
            colorTa.Recycle();
            var PowerProgressside = ta.GetString(Resource.Styleable.CircularView_powerProgressSide);

            power_progress_side.Text = PowerProgressside;
            power_progress_text.SetTextColor(textColor);
            setTextViewDrawableColor(power_progress_text, textColor);
            power_progress_side.SetTextColor(textColor);

            // Max is applied before progress: with attributes progress 40 and maxprogress 100,
            // setting progress first would clamp it to 0 against the Max of 0 set above.
            maxProgress = MaxProgress;
            this.Progress = Progress;
        }

        void setTextViewDrawableColor(TextView textView, Color color)
        {
            // The rect_black_circle drawable is tinted to the text colour and placed at the start
            // of the label at its intrinsic size.
            var drawable = Resources.GetDrawable(Resource.Drawable.rect_black_circle); 
            drawable.SetTint(color);
            textView.SetCompoundDrawablesWithIntrinsicBounds(drawable, null, null, null);
        }
    }
}

/*
 * Composite battery gauge that inflates battery_indicator_custom_view into itself and drives its
 * progress bar and label from one integer. Setting Progress updates the bar and then the label
 * through ProgressText. ProgressText renders PrefixText, the value and a percent sign as HTML.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Helpers;
using MvvmHelpers;

namespace Telriria.Droid.Views
{
    public class BatteryIndicatorCustomView : LinearLayout
    {
        int _Progress;
        string _ProgressText;

        ImageView battery;
        ProgressBar progressBattery;
        TextView textProgress;

        public BatteryIndicatorCustomView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        public BatteryIndicatorCustomView(Context context) : base(context)
        {
            Init(context);
        }

        public int Progress
        {
            get { return _Progress; }
            set
            {
                // The label follows the bar: Progress 57 with PrefixText "Battery" yields the HTML
                // "Battery 57%".
                _Progress = value;
                progressBattery.Progress = value;
                ProgressText = $"{value}";
            }
        }

        public string PrefixText { get; set; }

        public string ProgressText
        {
            get { return _ProgressText; }
            set
            {
                _ProgressText = value;
                // PrefixText is only read at this point, so it must be assigned before Progress or
                // ProgressText for it to appear. A null PrefixText concatenates as empty, giving "
                // 57%".
                textProgress.FromHtml(PrefixText + " " + value + "%");
            }
        }

        void Init(Context context, IAttributeSet attrs = null)
        {
            var inflater = LayoutInflater.From(context);
            var v = inflater.Inflate(Resource.Layout.battery_indicator_custom_view, this, true);

            textProgress = v.FindViewById<TextView>(Resource.Id.textBatteryProgress);
            battery = v.FindViewById<ImageView>(Resource.Id.battery_image_view);
            progressBattery = v.FindViewById<ProgressBar>(Resource.Id.progressBattery);
        }
    }
}

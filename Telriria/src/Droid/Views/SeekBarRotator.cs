/*
 * Shows its first child view, a seek bar, rotated 90 degrees counter-clockwise, so it appears
 * vertical. OnMeasure measures the child with the width and height specs swapped, and the
 * resulting size is swapped back. OnLayout lays the child out along the bottom edge with its width
 * equal to the container's height, then rotates it about its top-left corner so it fills the
 * container.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Telriria.Droid.Views
{
    public class SeekBarRotator : ViewGroup
    {
        public SeekBarRotator(Context context) : base(context)
        {
            
        }

        public SeekBarRotator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SeekBarRotator(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public SeekBarRotator(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // Only the first child is measured and laid out; any other children are ignored.
            var view = this.GetChildAt(0);
            if (view.Visibility != ViewStates.Gone)
            {
                // Example: a 48×300 slot measures the child as 300 wide and 48 tall, and swapping
                // the result back reports 48×300 for the container.
                this.MeasureChild(view, heightMeasureSpec, widthMeasureSpec);
                this.SetMeasuredDimension(view.MeasuredHeightAndState, view.MeasuredWidthAndState);
            }
            else
            {
                this.SetMeasuredDimension(
                    View.ResolveSizeAndState(0, widthMeasureSpec, 0),
                    View.ResolveSizeAndState(0, heightMeasureSpec, 0)
                );
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var view = this.GetChildAt(0);
            if (view.Visibility != ViewStates.Gone)
            {
                // The pivot is at the child's top-left corner, so the rotation turns the child's x
                // axis upward and its y axis to the right.
                view.PivotX = 0;
                view.PivotY = 0;
                view.Rotation = -90f;

                int vw = r - l;
                int vh = b - t;
                int pvh = vh;
                int pvw = vw;

                // With vw 48 and vh 300, the child is laid out at (0,300) to (300,348); after the
                // -90° rotation its right end reaches y 0 and its bottom edge reaches x 48,
                // exactly covering the container.
                view.Layout(0, vh, pvh, vh + pvw);
            }
        }
    }
}

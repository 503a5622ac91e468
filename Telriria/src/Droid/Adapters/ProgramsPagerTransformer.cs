/*
 * Page transformer that lifts the page nearest a reference point and scales the others down
 * vertically. The reference point is shifted by the pager padding, expressed in page widths.
 * Elevation and vertical scale fall linearly with distance from that point and stay flat from one
 * page away onward.
 */
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using System;

namespace Telriria.Droid.Adapters
{
    class ProgramsPagerTransformer : Java.Lang.Object, ViewPager.IPageTransformer
    {
        private int baseElevation;
        private int raisingElevation;
        private float smallerScale;

        private float startOffset;

        public ProgramsPagerTransformer(global::Android.App.Activity activity, float viewPagerPadding, float smallerScale)
        {
            Point size = new Point();
            activity.WindowManager.DefaultDisplay.GetSize(size);
            this.smallerScale = smallerScale;
            // Converts the padding to a fraction of the page width; for example, a 1080 px screen
            // with 100 px padding gives 100 / 880 ≈ 0.114.
            startOffset = (viewPagerPadding) / (size.X - 2 * viewPagerPadding);
        }

        public void TransformPage(View page, float position)
        {
            var absPosition = Math.Abs(position - startOffset);

            if (absPosition >= 1)
            {
                page.Elevation = baseElevation;
                page.ScaleY = smallerScale;
            }

            else
            {
                page.Elevation = (1 - absPosition) * raisingElevation + baseElevation;
                // At distance 0 the scale is 1 and at distance 1 it is smallerScale; with
                // smallerScale 0.8 and distance 0.5 the result is 0.9.
                page.ScaleY = (smallerScale - 1) * absPosition + 1;
            }
        }
    }
}

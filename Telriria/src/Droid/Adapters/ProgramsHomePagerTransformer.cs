/*
 * Scales, raises and fades carousel pages according to their distance from the centred slot.
 * startOffset corrects the pager position for the side padding, so the page that appears centred
 * gets distance 0. Pages at distance 1 or more shrink to smallerScale at base elevation, and
 * closer pages grow and rise linearly toward full size. With 3 or 4 items pages fade by half per
 * page of distance, and with 2 items they fade out completely at distance 1.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Telriria.Helpers;

namespace Telriria.Droid.Adapters
{
    class ProgramsHomePagerTransformer : Java.Lang.Object, ViewPager.IPageTransformer
    {
        private int baseElevation;
        private int raisingElevation;
        private float smallerScale;
        private float startOffset;
        private int itemCount;


        public ProgramsHomePagerTransformer(Activity activity, float viewPagerPadding, float smallerScale, int itemCount)
        {
            var point = new Point();
            activity.WindowManager.DefaultDisplay.GetSize(point);
            this.smallerScale = smallerScale;
            // Padding as a fraction of page width. Example: padding 100 on a 1080 px wide display
            // gives 100 / 880, about 0.114.
            this.startOffset = viewPagerPadding / (point.X - 2 * viewPagerPadding);
            this.itemCount = itemCount;
        }

        public void TransformPage(View page, float position)
        {
            var animationViewSelected = page.FindViewById<View>(Resource.Id.ImageSelected);
            var animationViewNotSelected = page.FindViewById<View>(Resource.Id.ImageNotSelected);

            var pos = position - this.startOffset;

            var absPos = Math.Abs(position - this.startOffset);

            if (absPos >= 1)
            {
                page.Elevation = this.baseElevation;

                page.ScaleY = page.ScaleX = smallerScale;
            }
            else
            {
                page.Elevation = ((1f - absPos) * this.raisingElevation) + this.baseElevation;

                // Example: smallerScale 0.8 at distance 0.5 gives (0.8 - 1) * 0.5 + 1 = 0.9.
                page.ScaleY = page.ScaleX = ((this.smallerScale - 1f) * absPos) + 1f;
            }

            if (this.itemCount == 3 || this.itemCount == 4)
            {
                var alpha = 1 - (absPos * 0.5f);
                page.Alpha = alpha.Clamp(0, 1);
            }

            if (this.itemCount == 2)
            {
                var alpha = 1 - (absPos);
                page.Alpha = alpha.Clamp(0, 1);
            }
        }
    }

}

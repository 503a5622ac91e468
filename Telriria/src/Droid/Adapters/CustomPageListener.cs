/*
 * Starts a frame-sequence animation when the ViewPager selects the page at the position given to
 * the constructor, and stops it when any other page is selected. Scroll and scroll-state callbacks
 * do nothing; only selection changes drive the animation.
 */
using Android.Support.V4.View;
using Telriria.Droid.Helpers;

namespace Telriria.Droid.Adapters
{
    public class CustomPageListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
    {
        private FramesSequenceAnimation framesSequenceAnimation;
        private int position;

        public CustomPageListener(FramesSequenceAnimation framesSequenceAnimation, int position)
        {
            this.framesSequenceAnimation = framesSequenceAnimation;
            this.position = position;
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        /// <summary>
        /// The null-conditional calls let a listener built with a null animation do nothing on
        /// selection.
        /// </summary>
        public void OnPageSelected(int currentPosition)
        {
            if (currentPosition == position)
            {
                framesSequenceAnimation?.start();
            }
            else
            {
                framesSequenceAnimation?.stop(false);
            }
        }
    }
}

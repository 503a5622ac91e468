/*
 * Animation helpers. Two animator listeners make a view visible when an animation starts or
 * invisible when it ends, and a view animation changes a view's layout height step by step.
 */
using System;
using Android.Animation;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.Animations;

namespace Telriria.Droid.Helpers
{
    public class HideAfterEndListener : Java.Lang.Object, Animator.IAnimatorListener
    {
        private readonly View view;

        public HideAfterEndListener(View view)
        {
            this.view = view;
        }

        public void OnAnimationCancel(Animator animation) { }

        public void OnAnimationEnd(Animator animation)
        {
            // Invisible rather than Gone, so the hidden view still takes up its layout space.
            view.Visibility = ViewStates.Invisible;
        }

        public void OnAnimationRepeat(Animator animation) { }

        public void OnAnimationStart(Animator animation) { }
    }

    public class ShowBeforeStartListener : Java.Lang.Object, Animator.IAnimatorListener
    {
        private readonly View view;

        public ShowBeforeStartListener(View view)
        {
            this.view = view;
        }

        public void OnAnimationCancel(Animator animation) { }

        public void OnAnimationEnd(Animator animation) { }

        public void OnAnimationRepeat(Animator animation) { }

        public void OnAnimationStart(Animator animation)
        {
            view.Visibility = ViewStates.Visible;
        }
    }

    /// <summary>
    /// Changes the layout height on every frame and asks for a new layout, so the views around it
    /// move along with it.
    /// </summary>
    public class ResizeHeightAnimation : Animation
    {
        View view;
        private int targetHeight;
        private int startHeight;

        /// <summary>
        /// Starts from the view's last measured height.
        /// </summary>
        public ResizeHeightAnimation(View view, int targetHeight) : this(view, targetHeight, view.MeasuredHeight)
        {
        }

        public ResizeHeightAnimation(View view, int targetHeight, int startHeight)
        {
            this.view = view;
            this.targetHeight = targetHeight;
            this.startHeight = startHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // Linear interpolation, truncated to an int. With a start of 100, a target of 300 and
            // an interpolated time of 0.5, the height is 100 + 200 × 0.5 = 200.
            int newHeight = (int)(startHeight + (targetHeight - startHeight) * interpolatedTime);
            view.LayoutParameters.Height = newHeight;
            view.RequestLayout();
        }

        public override bool WillChangeBounds()
        {
            return true;
        }
    }
}

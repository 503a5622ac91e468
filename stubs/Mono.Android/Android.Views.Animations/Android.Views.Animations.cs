// Stand-in for Android.Views.Animations (Mono.Android): view animations run to their end at once on
// the main looper (nothing is drawn): a view's StartAnimation raises AnimationStart, applies the
// animation's final transformation (interpolated time 1) and raises AnimationEnd, as the frames
// would. Animations loaded from res/anim stand for their resource.
using System;
using Android.Content;

namespace Android.Views.Animations
{
    public class Transformation : Java.Lang.Object
    {
    }

    public interface IInterpolator : Android.Animation.ITimeInterpolator
    {
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
        public DecelerateInterpolator() { }
        public DecelerateInterpolator(float factor) { }
    }

    public class OvershootInterpolator : Java.Lang.Object, IInterpolator
    {
        public OvershootInterpolator(float tension) { }
    }

    public abstract class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;

        protected Animation() { }

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public IInterpolator Interpolator { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t) { }

        public virtual bool WillChangeBounds() => true;

        /// <summary>Runs from start to end: the start is raised, the end state is applied, then the end.</summary>
        internal void Run()
        {
            HasStarted = true;
            HasEnded = false;
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            ApplyTransformation(1f, new Transformation());
            HasEnded = true;
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public void Cancel() => HasEnded = true;

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }
    }

    /// <summary>An animation of res/anim, by its resource id.</summary>
    sealed class ResourceAnimation : Animation
    {
        public ResourceAnimation(int id) { Id = id; }
        public int Id { get; }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY) { }
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }

    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
        RelativeToParent = 2,
    }

    public static class AnimationUtils
    {
        /// <summary>The animation must be one of the app's res/anim resources.</summary>
        public static Animation LoadAnimation(Context context, int id)
            => Android.Content.Res.Resources.EntryName("Animation", id) != null ? new ResourceAnimation(id)
                : throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
    }
}

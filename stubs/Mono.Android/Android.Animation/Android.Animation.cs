// Stand-in for Android.Animation (Mono.Android): property animators that run to their end value at
// once on the main looper (nothing is drawn): listeners hear the start, the update to the end value
// and the end, in that order; ObjectAnimator sets the named property of its target.
using System;
using System.Linq;

namespace Android.Animation
{
    public enum ValueAnimatorRepeatMode
    {
        Restart = 1,
        Reverse = 2,
    }

    public interface ITimeInterpolator : Android.Runtime.IJavaObject
    {
    }

    public abstract class Animator : Java.Lang.Object
    {
        readonly System.Collections.Generic.List<IAnimatorListener> listeners = new System.Collections.Generic.List<IAnimatorListener>();

        public long StartDelay { get; set; }
        public bool IsRunning { get; private set; }

        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;

        public void AddListener(IAnimatorListener listener) => listeners.Add(listener);
        public void RemoveAllListeners() => listeners.Clear();

        public virtual Animator SetDuration(long duration) => this;

        /// <summary>
        /// StartDelay, the duration, RepeatCount, RepeatMode and the interpolator are all ignored
        /// in this stub: one posted run jumps straight to the end value and never calls
        /// OnAnimationRepeat, whereas Android animates frame by frame over the duration and repeats
        /// as asked.
        /// </summary>
        public virtual void Start() => new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(Run);

        /// <summary>
        /// Only OnAnimationCancel is called here, while Android follows it with OnAnimationEnd and
        /// the end event. IsRunning is true only inside Run, so a cancel takes effect only from a
        /// start listener or an AnimationStart handler.
        /// </summary>
        public virtual void Cancel()
        {
            if (!IsRunning)
                return;
            IsRunning = false;
            foreach (var listener in listeners.ToList())
                listener.OnAnimationCancel(this);
        }

        void Run()
        {
            IsRunning = true;
            foreach (var listener in listeners.ToList())
                listener.OnAnimationStart(this);
            AnimationStart?.Invoke(this, EventArgs.Empty);
            if (!IsRunning)
                return;
            Finish();
            IsRunning = false;
            foreach (var listener in listeners.ToList())
                listener.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Takes the animated values to their end.</summary>
        internal virtual void Finish() { }

        public interface IAnimatorListener : Android.Runtime.IJavaObject
        {
            void OnAnimationStart(Animator animation);
            void OnAnimationEnd(Animator animation);
            void OnAnimationCancel(Animator animation);
            void OnAnimationRepeat(Animator animation);
        }
    }

    public class ValueAnimator : Animator
    {
        object[] values = new object[0];

        public object AnimatedValue { get; private set; }
        public long Duration { get; private set; }
        public int RepeatCount { get; set; }
        public ValueAnimatorRepeatMode RepeatMode { get; set; }
        public Android.Views.Animations.IInterpolator Interpolator { get; set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public void SetInterpolator(ITimeInterpolator value) => Interpolator = value as Android.Views.Animations.IInterpolator;

        /// <summary>Ran to its end already: nothing is left to pause.</summary>
        public void Pause() { }

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = values.Cast<object>().ToArray(), AnimatedValue = values.FirstOrDefault() };
        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = values.Cast<object>().ToArray(), AnimatedValue = values.FirstOrDefault() };

        internal void SetValues(object[] newValues)
        {
            values = newValues;
            AnimatedValue = newValues.FirstOrDefault();
        }

        public override Animator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        internal override void Finish()
        {
            if (values.Length == 0)
                return;
            AnimatedValue = values[values.Length - 1];
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; }
            public ValueAnimator Animation { get; }
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        Java.Lang.Object target;
        string propertyName;

        public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
            => Of(target, propertyName, values.Cast<object>().ToArray());

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
            => Of(target, propertyName, values.Cast<object>().ToArray());

        static ObjectAnimator Of(Java.Lang.Object target, string propertyName, object[] values)
        {
            var animator = new ObjectAnimator { target = target, propertyName = propertyName };
            animator.SetValues(values);
            return animator;
        }

        /// <summary>The property's setter by Java's name ("alpha" is Alpha).</summary>
        internal override void Finish()
        {
            base.Finish();
            var property = target.GetType().GetProperty(char.ToUpperInvariant(propertyName[0]) + propertyName.Substring(1));
            property?.SetValue(target, Convert.ChangeType(AnimatedValue, property.PropertyType));
        }
    }
}

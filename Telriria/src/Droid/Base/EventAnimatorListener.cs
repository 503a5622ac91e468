/*
 * Adapts the Android animator listener interface to C# events, raising the matching event from
 * each of the four callbacks. Callers can then subscribe only to the phases they need. Each
 * callback checks for subscribers first, so an event with no handlers does nothing.
 */
using System;
using Android.Animation;

namespace Telriria.Droid.Base
{

    public class EventAnimatorListener : Java.Lang.Object, Android.Animation.Animator.IAnimatorListener
    {
        public event Action<Animator> AnimationCanceled;
        public event Action<Animator> AnimationEnded;
        public event Action<Animator> AnimationRepeated;
        public event Action<Animator> AnimationStarted;

        public void OnAnimationCancel(Animator animation)
        {
            if (AnimationCanceled != null) AnimationCanceled(animation);
        }

        public void OnAnimationEnd(Animator animation)
        {
            if (AnimationEnded != null) AnimationEnded(animation);
        }

        public void OnAnimationRepeat(Animator animation)
        {
            if (AnimationRepeated != null) AnimationRepeated(animation);
        }

        public void OnAnimationStart(Animator animation)
        {
            if (AnimationStarted != null) AnimationStarted(animation);
        }
    }
}

/*
 * Exposes whether an animation is running and an AnimationEnd event with Android animation-end
 * arguments.
 */
using System;
using Android.Views.Animations;

namespace Telriria.Droid.Base
{
    public interface IIsAnimatingHandler
    {
        bool IsAnimating { get; }

        event EventHandler<Animation.AnimationEndEventArgs> AnimationEnd;
    }
}

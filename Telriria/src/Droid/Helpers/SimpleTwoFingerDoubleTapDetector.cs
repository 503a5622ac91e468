/*
 * Detects a two-finger double tap from the touch events passed to OnTouchEvent. A Down starts a
 * sequence, or continues one that is still within TIMEOUT. Each PointerUp with exactly two
 * pointers down counts one two-finger tap, and the first full Up only marks that one tap has
 * ended. On a later Up, with two taps counted inside TIMEOUT, OnTwoFingerDoubleTap is raised and
 * true is returned.
 */
using System;
using Android.Views;

namespace Telriria.Droid.Helpers
{
    public class SimpleTwoFingerDoubleTapDetector
    {
        /// <summary>
        /// The system double-tap timeout plus 100 ms, measured from the first Down.
        /// </summary>
        private static readonly int TIMEOUT = ViewConfiguration.DoubleTapTimeout + 100;

        private long mFirstDownTime;
        private bool mSeparateTouches;
        private byte mTwoFingerTapCount;

        private void reset(long time)
        {
            mFirstDownTime = time;
            mSeparateTouches = false;
            mTwoFingerTapCount = 0;
        }

        public bool OnTouchEvent(MotionEvent motionEvent)
        {
            switch (motionEvent.ActionMasked)
            {
                case MotionEventActions.Down:
                    if (mFirstDownTime == 0 || motionEvent.EventTime - mFirstDownTime > TIMEOUT)
                    {
                        reset(motionEvent.DownTime);
                    }
                    break;
                case MotionEventActions.PointerUp:
                    if (motionEvent.PointerCount == 2)
                    {
                        mTwoFingerTapCount++;
                    }
                    else
                    {
                        // A lift with more than two pointers down cancels the sequence; 0 makes
                        // the next Down start a new one.
                        mFirstDownTime = 0;
                    }
                    break;
                case MotionEventActions.Up:
                    if (!mSeparateTouches)
                    {
                        mSeparateTouches = true;
                    }
                    else if (mTwoFingerTapCount == 2 && motionEvent.EventTime - mFirstDownTime < TIMEOUT)
                    {
    
                        OnTwoFingerDoubleTap?.Invoke();
    
                        mFirstDownTime = 0;
                        return true;
                    }
                    break;
            }
            return false;
        }

        public event Action OnTwoFingerDoubleTap;
    }
}

/*
 * Abstracts a timer that can be given a duration, started, stopped, restarted and queried, and
 * that raises timerExpired.
 */
using System;

namespace Common
{
    public interface ITimer
    {
        event EventHandler timerExpired;

        void SetTime(TimeSpan time);

        void StartTimer();

        void StopTimer();

        void Restart();

        bool TimerRunning { get; }
    }
}

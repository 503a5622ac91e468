using System;

namespace Common
{
    /// <summary>
    /// One-shot timer: raises timerExpired once when the set time has elapsed after StartTimer;
    /// Restart starts the same wait again.
    /// </summary>
    public class Timer : ITimer
    {
        private readonly object locker = new object();
        private readonly System.Threading.Timer timer;
        private TimeSpan time;
        private bool running;

        public event EventHandler timerExpired;

        public Timer(TimeSpan time)
        {
            this.time = time;
            timer = new System.Threading.Timer(OnElapsed);
        }

        public bool TimerRunning
        {
            get { lock (locker) return running; }
        }

        public void SetTime(TimeSpan time)
        {
            lock (locker)
                this.time = time;
        }

        public void StartTimer()
        {
            lock (locker)
            {
                running = true;
                timer.Change(time, System.Threading.Timeout.InfiniteTimeSpan);
            }
        }

        public void StopTimer()
        {
            lock (locker)
            {
                running = false;
                timer.Change(System.Threading.Timeout.InfiniteTimeSpan, System.Threading.Timeout.InfiniteTimeSpan);
            }
        }

        public void Restart()
        {
            StopTimer();
            StartTimer();
        }

        private void OnElapsed(object state)
        {
            lock (locker)
            {
                // A tick that raced with StopTimer is dropped.
                if (!running)
                    return;
                running = false;
            }
            // Raised outside the lock, so a handler may restart the timer.
            timerExpired.Raise(this);
        }
    }
}

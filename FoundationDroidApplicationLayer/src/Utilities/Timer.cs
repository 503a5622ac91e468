/*
 * Wraps System.Timers.Timer as a one-shot timer: StartTimer stores a handler that carries the
 * callback. That handler stops the timer and unsubscribes itself before invoking the callback, so
 * each start or restart normally fires once.
 */
using System;
using System.Timers;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Droid.ApplicationLayer.Utilities
{
    public class Timer : ITimer
    {
        private readonly System.Timers.Timer _timerInstance;

        bool _isRunning;

        event ElapsedEventHandler EventHandler;

        public Timer()
        {
            _timerInstance = new System.Timers.Timer();
        }

        public void StartTimer(long interval, Action callback)
        {
            _timerInstance.Interval = interval;
            _timerInstance.Enabled = true;
            // Removes the previous handler before replacing it, so repeated starts do not stack
            // callbacks.
            _timerInstance.Elapsed -= EventHandler;
            EventHandler = (sender, e) => TimerElapsedMethod(sender, e, callback);
            _timerInstance.Elapsed += EventHandler;
            _timerInstance.Start();
            _isRunning = true;
        }

        public void RestartTimer(long interval)
        {
            StopTimer();

            _timerInstance.Interval = interval;
            // Re-adds the last handler, which carries the callback from the latest StartTimer;
            // before any StartTimer the handler is null and nothing is subscribed.
            _timerInstance.Elapsed += EventHandler;
            _timerInstance.Enabled = true;
            _timerInstance.Start();
            _isRunning = true;
        }

        public void StopTimer()
        {
            _timerInstance.Elapsed -= EventHandler;
            _timerInstance.Stop();
            _isRunning = false;
        }

        public bool IsTimerRunning()
        {
            return _isRunning;
        }

        void TimerElapsedMethod(object source, ElapsedEventArgs e, Action callback)
        {
            _isRunning = false;
            StopTimer();
            callback();
        }
    }
}

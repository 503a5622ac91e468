using System;
using System.Threading;
using Xunit;

namespace Tests.Common
{
    public class TimerTests
    {
        [Fact]
        public void ExpiresOnceAfterTheSetTimeUnlessStopped()
        {
            var timer = new global::Common.Timer(TimeSpan.FromMilliseconds(20));
            var expired = 0;
            timer.timerExpired += (s, e) => Interlocked.Increment(ref expired);

            timer.StartTimer();
            Assert.True(timer.TimerRunning);
            Thread.Sleep(200);
            Assert.Equal(1, expired);
            Assert.False(timer.TimerRunning);

            timer.Restart();
            timer.StopTimer();
            Thread.Sleep(100);
            Assert.Equal(1, expired);
        }
    }
}

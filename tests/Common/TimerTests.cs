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
            var expired = new SemaphoreSlim(0);
            timer.timerExpired += (s, e) => expired.Release();

            timer.StartTimer();
            Assert.True(timer.TimerRunning);
            Assert.True(expired.Wait(5000));
            Assert.False(timer.TimerRunning);
            Assert.False(expired.Wait(100));

            timer.Restart();
            timer.StopTimer();
            Assert.False(expired.Wait(100));
        }
    }
}

/*
 * Tests that the volume controls map the hearing aid's native steps onto the app's scale. Each
 * test builds a TestHearingSystem or one of the test volume, balance and tone types and reads and
 * writes through both scales. A disconnected side reads zero and drops writes, and a write is
 * skipped when it changes nothing or the range is empty.
 */
using SdkManager;
using Xunit;

namespace Tests.SdkManager
{
    public class VolumeCalculatorTests
    {
        [Fact]
        public void VolumeMapsTheNativeRangeOntoTheUiScale()
        {
            var system = new TestHearingSystem();
            system.Left.Native = 13;

            // Native 0..20 onto 0..10: 13 / 2 rounds half to even.
            Assert.Equal(6, system.LeftVolume);
            Assert.Equal(10, system.LeftMaxVolume);
            // UI 7 is written back as native 14, twice the step, because each UI step spans two
            // native steps.
            system.LeftVolume = 7;
            Assert.Equal(14, system.Left.Native);
        }

        [Fact]
        public void DisconnectedSideReadsZeroAndIgnoresWrites()
        {
            var system = new TestHearingSystem { Connected = false };
            system.Left.Native = 13;

            system.LeftVolume = 2;

            Assert.Equal(0, system.LeftVolume);
            Assert.Equal(13, system.Left.Native);
        }

        [Fact]
        public void SetVolumeWritesOnlyAChangeWithinANonEmptyRange()
        {
            var system = new TestHearingSystem();
            var empty = new TestVolume(system, 5, 5);
            system.Left.Native = 14;

            // Native 14 already shows as 7, so no write happens and SetVolume returns false.
            Assert.False(system.Left.SetVolume(7));
            Assert.Equal(0, system.Left.Writes);
            // A range from 5 to 5 has no steps, so it accepts no write and reads 0.
            Assert.False(empty.SetVolume(3));
            Assert.Equal(0, empty.GetVolume());
        }

        [Fact]
        public void NarrowNativeRangeLimitsTheUiScale()
        {
            var volume = new TestVolume(new TestHearingSystem(), 0, 2);

            Assert.Equal(2, volume.CombinedMaxVolume);
            // The request for 5 is accepted but lands on the top native step, 2.
            Assert.True(volume.SetVolume(5));
            Assert.Equal(2, volume.Native);
        }

        [Fact]
        public void BalanceRunsFromZeroToFourWithTheNativeCentreInTheMiddle()
        {
            var system = new TestHearingSystem();
            var calculator = new TestBalance(system);
            var balance = new BalanceVolume(system) { VolumeCalculator = calculator };

            Assert.Equal(4, balance.Max);
            Assert.Equal(2, balance.Value);
            balance.Value = 4;
            Assert.Equal(4, calculator.Native);
        }

        [Fact]
        public void ToneControlsRunFromMinusFiveToFive()
        {
            var tone = new TestTone(new TestHearingSystem()) { Native = 10 };

            // The tone scale is centred on native 10: native = 10 + 2 × UI, so -5 gives 0 and 5
            // gives 20.
            Assert.Equal(0, tone.GetVolume());
            Assert.Equal(-5, tone.NormalizedMinVolume);
            tone.SetVolume(-5);
            Assert.Equal(0, tone.Native);
            tone.SetVolume(5);
            Assert.Equal(20, tone.Native);
        }
    }
}

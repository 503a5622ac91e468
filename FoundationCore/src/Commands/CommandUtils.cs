using Foundation.Core.BusinessLayer.DataStructures;

namespace Foundation.Core.BusinessLayer.Commands
{
    /// <summary>
    /// Converts between the sound balance a hearing instrument holds and the 0..15 slider the user
    /// moves. The instrument holds a 4-bit two's complement step (-8..7). A program's sound
    /// control shape says which way the slider runs: shape 0 puts step -8 at slider 0, any other
    /// shape turns it round (step 7 at slider 0).
    /// </summary>
    public class CommandUtils
    {
        private const int StepOffset = 8;

        public int GetSoundBalanceSliderValue(int soundBalance, int soundControlShape)
        {
            var step = (soundBalance & 0x0F) > 7 ? (soundBalance & 0x0F) - 16 : soundBalance & 0x0F;
            return soundControlShape == 0 ? step + StepOffset : StepOffset - 1 - step;
        }

        public byte GetSoundBalanceValue(int sliderValue, Program program)
        {
            var step = program.SoundControlShape == 0 ? sliderValue - StepOffset : StepOffset - 1 - sliderValue;
            return (byte)(step & 0x0F);
        }
    }
}

/*
 * Spreads two parallel bit streams over four frequency lanes: each bit index becomes four time
 * slots, and in every slot exactly one lane holds a 1.
 */
namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public class PulseEncoder
    {
        private readonly Utilities _utilities;

        public PulseEncoder(Utilities utilities)
        {
            _utilities = utilities;
        }

        public byte[,] EncodePulse(byte[] dataArrA, byte[] dataArrB)
        {           
            // Rows are lanes and columns are slots; dataArrB is read at the same indexes, so it
            // must be at least as long as dataArrA.
            var pluseEncoded = new byte[AcousticConstants.PulseEncoderNumOfFreq, dataArrA.Length * 4];

            for (var i = 0; i < dataArrA.Length; i++)
            {
                for (var j = 0; j < AcousticConstants.PulseEncoderNumOfFreq; j++)
                {
                    // For A=1, B=0 the lit lanes in slots 0 to 3 are 2, 1, 0 and 3, so each bit
                    // pair uses every lane once.
                    pluseEncoded[0, i * 4 + j] = (byte) ((dataArrA[i] * AcousticConstants.PulseEncoderF1_1_Codes[j]) +
                                                 (_utilities.InvertByteValue(dataArrA[i]) * AcousticConstants.PulseEncoderF1_0_Codes[j]));
                    pluseEncoded[1, i * 4 + j] = (byte) ((dataArrB[i] * AcousticConstants.PulseEncoderF2_1_Codes[j]) +
                                                 (_utilities.InvertByteValue(dataArrB[i]) * AcousticConstants.PulseEncoderF2_0_Codes[j]));
                    pluseEncoded[2, i * 4 + j] = (byte) ((dataArrA[i] * AcousticConstants.PulseEncoderF3_1_Codes[j]) +
                                                 (_utilities.InvertByteValue(dataArrA[i]) * AcousticConstants.PulseEncoderF3_0_Codes[j]));
                    pluseEncoded[3, i * 4 + j] = (byte) ((dataArrB[i] * AcousticConstants.PulseEncoderF4_1_Codes[j]) +
                                                 (_utilities.InvertByteValue(dataArrB[i]) * AcousticConstants.PulseEncoderF4_0_Codes[j]));
                }
            }

            return pluseEncoded;
        }
    }
}

/*
 * Fixed tables for acoustic tone generation; ToneGenerationParameters picks its defaults from
 * these arrays by index, and PulseEncoder uses the code patterns.
 */
namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public static class AcousticConstants
    {
        /// <summary>
        /// Spacing in Hz between neighbouring carriers of the four-frequency scheme; index 0 (512)
        /// is the default.
        /// </summary>
        public static int[] BandSpaceArray =
        {
            1024/2, //critical band
            1024, //small band
            1024 + 512, //medium band
            1024*2 //wide band
        };

        public static readonly int MaxVolumeLevel = 15;

        /// <summary>
        /// Largest 16-bit signed sample; modulated values are multiplied by it before being split
        /// into two bytes.
        /// </summary>
        public static readonly int MaxSignalValue = 32767;

        public static readonly int SniffsusspendToneBitcount = 18;

        public static readonly int ControlToneBitcount = 8;

        public static readonly int NumberOfFrequency = 4;

        public static int LowPassFilterCutOffFreq = 370;

        public static int LowPassFilterHammingFilterLen = 128;

        /// <summary>
        /// Each data bit is split into this many pulse slots, so an 8-bit control stream becomes 32
        /// slots.
        /// </summary>
        public static readonly int PulseLengthRatio = 4;

        public static readonly int PulseEncoderNumOfFreq = 4;

        /// <summary>
        /// Each pair marks the one slot out of four in which a lane pulses for bit 0 or bit 1. F1
        /// and F3 follow data A in slots 0 and 2, and F2 and F4 follow data B in slots 1 and 3.
        /// </summary>
        public static readonly byte[] PulseEncoderF1_0_Codes = { 1, 0, 0, 0 };

        public static readonly byte[] PulseEncoderF1_1_Codes = { 0, 0, 1, 0 };

        public static readonly byte[] PulseEncoderF2_0_Codes = { 0, 1, 0, 0 };

        public static readonly byte[] PulseEncoderF2_1_Codes = { 0, 0, 0, 1 };

        public static readonly byte[] PulseEncoderF3_0_Codes = { 0, 0, 1, 0 };

        public static readonly byte[] PulseEncoderF3_1_Codes = { 1, 0, 0, 0 };

        public static readonly byte[] PulseEncoderF4_0_Codes = { 0, 0, 0, 1 };

        public static readonly byte[] PulseEncoderF4_1_Codes = { 0, 1, 0, 0 };
        
        /// <summary>
        /// Candidate base frequencies in 1280 Hz steps from 3840 Hz; index 9 (15360 Hz) is the
        /// default.
        /// </summary>
        public static int[] FrequencyArray =
        {
            3840,
            3840 + 1280, 
            3840 + 2560, 
            3840 + 3840,
            3840 + 5120,
            3840 + 6400,
            3840 + 7680,
            3840 + 8960,
            3840 + 10240,
            3840 + 11520,
            3840 + 12800,
            3840 + 14080,
            3840 + 15360,
            3840 + 16640,
            3840 + 17920,
            3840 + 19200
        };

        public static double[] BitLengthArray =
        {
            0.00625, //156 Hz
            0.0125, //78 Hz
            0.025, //39 Hz
            0.0375, //26 Hz
            0.05, //20 Hz
            0.0625, //16 Hz
            0.08125, //12Hz
            0.1 //10 Hz
        };

        /// <summary>
        /// Divisor applied to every precomputed sample; the default of 4 keeps peaks at a quarter
        /// of full scale.
        /// </summary>
        public static double[] GainArray =
        {
            4, //normal
            2,
            1.2
        };
    }
}

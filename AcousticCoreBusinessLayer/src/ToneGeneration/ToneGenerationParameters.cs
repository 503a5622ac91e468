/*
 * Holds the modulation settings, the sample counts derived from them, and the four carrier
 * waveforms that AcousticTone copies into its output. The constructor fills in defaults and
 * derives everything once. The setters do not update the derived values, so after changing
 * SampleRate, BitLength, Overlap, Gain, BaseFrequency or FrequencyBandSpace a caller must run
 * Recalculate.
 */
using System;

namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public class ToneGenerationParameters
    {
        private readonly LowPassFilterGenerator _lowPassFilterGenerator;

        public ToneGenerationParameters(LowPassFilterGenerator lowPassFilterGenerator)
        {
            _lowPassFilterGenerator = lowPassFilterGenerator;
            InitializeToneGeneration();
        }

        public int NumberOfPulse { get; set; }

        public int NumberOfPulseOv { get; set; }

        public int NumberOfCommandControlTone { get; set; }

        public int NumberOfCommandSniffSuspend { get; set; }

        public double[] ModulationShapeLowPass { get; set; }

        public double[,] PreCalculateFreqArrays { get; set; }

        public int SampleRate { get; set; }

        public EnumShaperType ShaperType { get; set; }

        public double Overlap { get; set; }

        public double BitLength { get; set; }

        public double Gain { get; set; }

        public int BaseFrequency { get; set; }

        public int FrequencyBandSpace { get; set; }

        public bool IsXorIngCrcEnabled { get; set; }

        private void InitializeToneGeneration()
        {
            SampleRate = 44100;
            ShaperType = EnumShaperType.Lowpass;
            Overlap = 1.25;
            Gain = AcousticConstants.GainArray[0]; // 4 = normal
            BitLength = AcousticConstants.BitLengthArray[5]; //1/16
            BaseFrequency = AcousticConstants.FrequencyArray[9];
            FrequencyBandSpace = AcousticConstants.BandSpaceArray[0];
                        
            // 0.0625 s / 4 × 44100 = 689.06, rounded to 689 samples per pulse slot;
            // NumberOfPulseOv is round(689 × 1.25) = 861.
            NumberOfPulse = (int)Math.Round((BitLength / AcousticConstants.PulseLengthRatio) * SampleRate);
            NumberOfPulseOv = (int)Math.Round(NumberOfPulse*Overlap);

            // With the defaults this gives (8 × 4 − 1) × 689 + 861 = 22220 for the control tone
            // and (18 × 4 − 1) × 689 + 861 = 49780 for the sniff-suspend tone.
            NumberOfCommandControlTone  = ((AcousticConstants.ControlToneBitcount * AcousticConstants.PulseLengthRatio) - 1) * NumberOfPulse + NumberOfPulseOv;
            NumberOfCommandSniffSuspend = ((AcousticConstants.SniffsusspendToneBitcount * AcousticConstants.PulseLengthRatio) - 1) * NumberOfPulse + NumberOfPulseOv;

            PreCalculateFreqArrays = CalculatedFreqArrays();

            IsXorIngCrcEnabled = true;
        }

        /// <summary>
        /// Repeats the derivation with the current settings and leaves the settings themselves
        /// untouched; PreCalculateFreqArrays gets a new array.
        /// </summary>
        public void Recalculate()
        {
            NumberOfPulse = (int) Math.Round((BitLength/AcousticConstants.PulseLengthRatio)*SampleRate);
            NumberOfPulseOv = (int) Math.Round(NumberOfPulse*Overlap);

            NumberOfCommandControlTone = ((AcousticConstants.ControlToneBitcount*AcousticConstants.PulseLengthRatio) - 1)*
                                         NumberOfPulse + NumberOfPulseOv;
            NumberOfCommandSniffSuspend = ((AcousticConstants.SniffsusspendToneBitcount*AcousticConstants.PulseLengthRatio) - 1)*
                                          NumberOfPulse + NumberOfPulseOv;

            PreCalculateFreqArrays = CalculatedFreqArrays();
        }

        private double[,] CalculatedFreqArrays()
        {
            var freqArray = new double[AcousticConstants.NumberOfFrequency, NumberOfPulse];
            var shape = CreateLowpassShapeWithoutOverlapping2();
            var frequencys = CreateFrequencyScheme();

            for (var i = 0; i < AcousticConstants.NumberOfFrequency; i++)
            {
                var freqRate = 2 * Math.PI * frequencys[i];
                for (var j = 0; j < NumberOfPulse; j++)
                {
                    // Every row starts at phase zero on its first sample, is multiplied by the
                    // fade-in and fade-out envelope, and is then divided by Gain, so each slot
                    // begins and ends near silence.
                    freqArray[i, j] = (Math.Sin((j / (double)SampleRate) * (freqRate)) * shape[j]);
                    freqArray[i, j] /= Gain;
                }
            }

            return freqArray;
        }

        private double[] CreateFrequencyScheme()
        {
            // Four carriers are centred on BaseFrequency, one band space apart; the defaults give
            // 14592, 15104, 15616 and 16128 Hz.
            return new[]
            {
                BaseFrequency - (1.5 * FrequencyBandSpace),
                BaseFrequency - (0.5 * FrequencyBandSpace),
                BaseFrequency + (0.5 * FrequencyBandSpace),
                BaseFrequency + (1.5 * FrequencyBandSpace)
            };
        }


        private double[] CreateLowpassShapeWithoutOverlapping2()
        {
            // With the defaults, 50-sample fades at each end of a 689-sample segment leave 589
            // samples at full amplitude.
            return _lowPassFilterGenerator.CreateLowPassFilter2(NumberOfPulse, 50);
        }
    }
}

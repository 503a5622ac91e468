/*
 * Turns a command byte into 16-bit little-endian PCM audio and joins such clips with silent gaps.
 * GenerateControlTone computes a CRC-8 over the command, mixes it with the ear address, and
 * interleaves command and CRC bits into two 8-entry streams. PulseEncoder spreads these streams
 * over four frequency lanes, and ModulateEncodedPulse replaces each slot with one of the four
 * waveform segments precomputed in ToneGenerationParameters. The sniff-suspend tone encodes 18
 * one-bits per stream directly, with no CRC and no added silence.
 */
using System.Collections.Generic;

namespace Acoustic.Core.BusinessLayer.ToneGeneration
{
    public class AcousticTone
    {
        private readonly PulseEncoder _pulseEncoder;

        private readonly ToneGenerationParameters _toneGenerationParameters;

        private readonly Utilities _utilities;

        public AcousticTone(Utilities utilities, PulseEncoder pulseEncoder,
            ToneGenerationParameters toneGenerationParameters)
        {
            _utilities = utilities;
            _pulseEncoder = pulseEncoder;
            _toneGenerationParameters = toneGenerationParameters;
        }

        public byte[] MergeTones(byte[] tone1, byte[] tone2, int msec)
        {
            //* 2 because 2 bytes to convert to 16bit
            var zeroToneLength = 2 * (_toneGenerationParameters.SampleRate * msec / 1000);
            // The gap is never written, so it stays zero from array creation; for example, 100 ms
            // at 44100 Hz is 4410 samples, or 8820 bytes.
            var mergedTone = new byte[tone1.Length + zeroToneLength + tone2.Length];

            //Tone, Delay, Tone            
            System.Array.ConstrainedCopy(tone1, 0, mergedTone, 0, tone1.Length);
            System.Array.ConstrainedCopy(tone2, 0, mergedTone, tone1.Length + zeroToneLength, tone2.Length);

            return mergedTone;
        }

        public byte[] MergeTones(IList<byte[]> tones, int msec)
        {
            var delayLength = 2 * (_toneGenerationParameters.SampleRate * msec / 1000);
            var totalLength = 0;

            foreach (var tone in tones)
            {
                totalLength += tone.Length + delayLength;
            }
            // One gap was counted after every tone, including the last; subtracting one leaves
            // gaps only between tones. An empty list gives a negative length, so the allocation
            // throws unless the gap is zero.
            totalLength -= delayLength;

            var mergedTone = new byte[totalLength];
            var copyStart = 0;
            foreach (var tone in tones)
            {               
                System.Array.ConstrainedCopy(tone, 0, mergedTone, copyStart, tone.Length);
                copyStart += tone.Length + delayLength;
            }

            return mergedTone;
        }

        public byte[] GenerateControlTone(byte command, byte address)
        {
            var crc = _utilities.CalculateCrc8(command);
            // The CRC is XORed with the address XORed with 0xAA, so the check byte depends on the
            // ear address as well as on the command.
            if (_toneGenerationParameters.IsXorIngCrcEnabled) crc = (byte) ((byte) (address ^ 0xAA) ^ crc); //xoring  for better volume distribution of tone generation
            // Stream A holds bits 0 to 3 (MSB first) of the command and the CRC in command, CRC
            // order; stream B holds bits 4 to 7 in CRC, command order.
            var data1 = _utilities.ConstructDataAForControlTone(command, crc, 0);
            var data2 = _utilities.ConstructDataBForControlTone(command, crc, 4);

            var pulses = _pulseEncoder.EncodePulse(data1, data2);

            //byte converstion
            var y = ModulateEncodedPulse(pulses);
            var originalLength = y.Length;
            // The resize appends 6 × overlap zero samples. The descending swap loop then moves the
            // whole signal right by overlap, leaving overlap samples of silence before it and 5 ×
            // overlap after. With the defaults that is 1378 samples before and 6890 after the
            // 22048 signal samples.
            var overlap = 2*_toneGenerationParameters.NumberOfPulse;
            //array resizing for overlapping tone generation.
            System.Array.Resize(ref y, y.Length + 6 * overlap);

            //overlapping of tone generated
            for (var i = originalLength - 1; i >= 0; i--)
            {
                var temp = y[i];
                y[i] = y[i + overlap];
                y[i + overlap] = temp;
            }

            var yConvert = new byte[y.Length * 2];
            var tempData = 0;

            foreach (var val in y)
            {
                // Samples stay within ±1/Gain, so scaling by MaxSignalValue fits a short; the cast
                // truncates toward zero, and the low byte is written first.
                var tempVal = (short)(val * AcousticConstants.MaxSignalValue);
                yConvert[tempData++] = (byte)(tempVal & 0xff);
                yConvert[tempData++] = (byte)((tempVal & 0xff00) >> 8);
            }

            return yConvert;
        }

        public byte[] GenerateSniffSuspendTone()
        {
            var data1 = new byte[AcousticConstants.SniffsusspendToneBitcount];
            var data2 = new byte[AcousticConstants.SniffsusspendToneBitcount];

            for (var i = 0; i < AcousticConstants.SniffsusspendToneBitcount; i++)
            {
                data1[i] = 1;
                data2[i] = 1;
            }

            var pulses = _pulseEncoder.EncodePulse(data1, data2);

            //byte converstion            
            var y = ModulateEncodedPulse(pulses);

            var yConvert = new byte[y.Length * 2];
            var tempData = 0;

            foreach (var val in y)
            {
                var tempVal = (short)(val * AcousticConstants.MaxSignalValue);
                yConvert[tempData++] = (byte)(tempVal & 0xff);
                yConvert[tempData++] = (byte)((tempVal & 0xff00) >> 8);
            }

            return yConvert;
        }

        private double[] ModulateEncodedPulse(byte[,] encodedPluse)
        {
            var frequencyArray = _toneGenerationParameters.PreCalculateFreqArrays;
            // One segment of NumberOfPulse samples is produced per slot, so 32 slots give 22048
            // samples with the defaults.
            var tone = new double[frequencyArray.GetLength(1) * encodedPluse.GetLength(1)];
            var tempArray = new double[frequencyArray.GetLength(1)];

            var copyStart = 0;
            for (var j = 0; j < encodedPluse.GetLength(1); j++)
            {
                var freqIndex = 0;
                var freqValue1 = encodedPluse[0, j];
                var freqValue2 = encodedPluse[1, j];
                var freqValue3 = encodedPluse[2, j];
                var freqValue4 = encodedPluse[3, j];

                // Exactly one lane is 1 in each slot, so this sum is that lane's index, which
                // selects the matching frequency row.
                freqIndex = freqIndex + freqValue1 * 0 + freqValue2 * 1 + freqValue3 * 2
                              + freqValue4 * 3;

                for (var i = 0; i < tempArray.Length; i++)
                {
                    tempArray[i] = (frequencyArray[freqIndex, i]);
                }

                System.Array.ConstrainedCopy(tempArray, 0, tone, copyStart, tempArray.Length);
                copyStart += tempArray.Length;
            }

            return tone;
        }
    }
}

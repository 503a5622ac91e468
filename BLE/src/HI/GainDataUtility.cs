using System;

namespace BLE.HI
{
  /// <summary>
  /// Converts gain data characteristic bytes to GainInfoBLE values and back.
  ///
  /// P4/P5 (14 bytes): byte 0 Bass, byte 1 Treble (signed, P4/P5 range), byte 2 cutoff frequency
  /// selector, the rest reserved (0).
  ///
  /// P6 (12 bytes, 9 gain handles) and D1 (13 bytes, 10 gain handles): 4-bit fields, low nibble
  /// first: Bass, Middle, Treble (signed, P6/D1 range), crossover low and high selectors, then
  /// soft and loud offset (signed, P6/D1 range) of each gain handle; a last unused nibble is 0.
  ///
  /// GainInfoBLE keeps every gain in the P4/P5 range (quarter dB); the P6/D1 range is whole dB.
  /// </summary>
  public static class GainDataUtility
  {
    private const int GainDataLengthP4P5 = 14;
    private const int StepP4P5PerP6D1 = 4;

    public static int ConvertValueFromP4P5RangeToP6D1Range(int value)
    {
      return (int)Math.Round(value / (double)StepP4P5PerP6D1, MidpointRounding.AwayFromZero);
    }

    public static GainInfoBLE CreateGainInfoFromGainDataP4P5(byte[] data)
    {
      if (data == null || data.Length < 3)
        return GainInfoBLE.Default(false);
      return new GainInfoBLE((sbyte)data[0], (sbyte)data[1], data[2]);
    }

    public static GainInfoBLE CreateGainInfoFromGainDataP6(byte[] data)
    {
      return CreateGainInfoFromNibbles(data, 9);
    }

    public static GainInfoBLE CreateGainInfoFromGainDataD1(byte[] data)
    {
      return CreateGainInfoFromNibbles(data, 10);
    }

    public static byte[] CreateGainDataFromGainInfo(GainInfoBLE gainInfo)
    {
      if (gainInfo.IsP4P5)
      {
        var data = new byte[GainDataLengthP4P5];
        data[0] = (byte)gainInfo.Bass;
        data[1] = (byte)gainInfo.Treble;
        data[2] = gainInfo.CutoffFrequencySelector;
        return data;
      }

      int nbOfGainHandles = gainInfo.NbOfGainHandles;
      var nibbles = new byte[NibbleCount(nbOfGainHandles)];
      nibbles[0] = ToNibble(gainInfo.Bass);
      nibbles[1] = ToNibble(gainInfo.Middle);
      nibbles[2] = ToNibble(gainInfo.Treble);
      nibbles[3] = (byte)(gainInfo.CrossoverFrequencyLowSelector & 0x0F);
      nibbles[4] = (byte)(gainInfo.CrossoverFrequencyHighSelector & 0x0F);
      for (int i = 0; i < nbOfGainHandles; i++)
      {
        nibbles[5 + 2 * i] = ToNibble(gainInfo.GainHandles[i].SoftOffset);
        nibbles[6 + 2 * i] = ToNibble(gainInfo.GainHandles[i].LoudOffset);
      }

      var bytes = new byte[(nibbles.Length + 1) / 2];
      for (int i = 0; i < nibbles.Length; i++)
        bytes[i / 2] |= (byte)(nibbles[i] << (4 * (i % 2)));
      return bytes;
    }

    private static int NibbleCount(int nbOfGainHandles)
    {
      return 5 + 2 * nbOfGainHandles;
    }

    private static GainInfoBLE CreateGainInfoFromNibbles(byte[] data, byte nbOfGainHandles)
    {
      if (data == null || data.Length * 2 < NibbleCount(nbOfGainHandles))
        return GainInfoBLE.Default(true, nbOfGainHandles);

      var gainHandles = new GainHandle[nbOfGainHandles];
      for (int i = 0; i < gainHandles.Length; i++)
      {
        gainHandles[i].SoftOffset = FromSignedNibble(data, 5 + 2 * i);
        gainHandles[i].LoudOffset = FromSignedNibble(data, 6 + 2 * i);
      }
      return new GainInfoBLE(FromSignedNibble(data, 0), FromSignedNibble(data, 1), FromSignedNibble(data, 2),
        Nibble(data, 3), Nibble(data, 4), gainHandles);
    }

    private static byte Nibble(byte[] data, int index)
    {
      return (byte)((data[index / 2] >> (4 * (index % 2))) & 0x0F);
    }

    // A signed 4-bit P6/D1 value, returned in the P4/P5 range.
    private static sbyte FromSignedNibble(byte[] data, int index)
    {
      int value = Nibble(data, index);
      if (value >= 8)
        value -= 16;
      return (sbyte)(value * StepP4P5PerP6D1);
    }

    private static byte ToNibble(sbyte value)
    {
      return (byte)(ConvertValueFromP4P5RangeToP6D1Range(value) & 0x0F);
    }
  }
}

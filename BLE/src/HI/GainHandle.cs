using System;

namespace BLE.HI
{
  /// <summary>
  /// Gain offsets of one gain handle of a P6/D1 instrument, for soft and for loud sounds, in the
  /// same units as GainInfoBLE's Bass, Middle and Treble.
  /// </summary>
  public struct GainHandle
  {
    public sbyte SoftOffset { get; set; }

    public sbyte LoudOffset { get; set; }

    public static GainHandle Default()
    {
      return new GainHandle();
    }

    public static GainHandle[] DefaultGainHandles(byte nbOfGainHandles)
    {
      var gainHandles = new GainHandle[nbOfGainHandles];
      for (int i = 0; i < gainHandles.Length; i++)
        gainHandles[i] = Default();
      return gainHandles;
    }

    public static GainHandle[] CloneGainHandles(GainHandle[] gainHandles)
    {
      return gainHandles == null ? null : (GainHandle[])gainHandles.Clone();
    }

    /// <summary>
    /// True when both arrays are null, or hold equal handles in the same order.
    /// </summary>
    public static bool CompareGainHandles(GainHandle[] x, GainHandle[] y)
    {
      if (x == null || y == null)
        return x == null && y == null;
      if (x.Length != y.Length)
        return false;
      for (int i = 0; i < x.Length; i++)
      {
        if (x[i] != y[i])
          return false;
      }
      return true;
    }

    public static bool operator ==(GainHandle x, GainHandle y)
    {
      return x.SoftOffset == y.SoftOffset && x.LoudOffset == y.LoudOffset;
    }

    public static bool operator !=(GainHandle x, GainHandle y)
    {
      return !(x == y);
    }

    public override bool Equals(object obj)
    {
      return (obj is GainHandle) && this == (GainHandle)obj;
    }

    public override int GetHashCode()
    {
      return SoftOffset * 7 + LoudOffset;
    }

    public override string ToString()
    {
      return String.Format("S={0,2} L={1,2}",
        GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range(SoftOffset),
        GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range(LoudOffset));
    }
  }
}

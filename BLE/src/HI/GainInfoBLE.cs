using System;
using System.Linq;

namespace BLE.HI
{
  /// <summary>
  /// Value type holding one gain setting for either a P4/P5 or a P6/D1 instrument; the constructor
  /// used decides which Supported flags are set, and IsP4P5/IsP6/IsD1 are derived from those flags.
  /// </summary>
  public struct GainInfoBLE
  {
    // Gain (B)
    private sbyte _bass;

    // Depends on cutoff/crossover/output settings 
    public sbyte Bass
    {
      get { return _bass; }
      set { _bass = value; }
    }

    // Gain (M)
    private bool _middleSupported;

    // Informative only - when true, the Middle setting is meaningful.
    // Also makes sense only with P6/D1 instruments since cannot be True for other HIs
    public bool MiddleSupported
    {
      get { return _middleSupported; }
      private set { _middleSupported = value; }
    }

    //  Depends on cutoff/crossover/output settings
    private sbyte _middle;

    public sbyte Middle
    {
      get { return _middle; }
      set { _middle = value; }
    }

    // Gain (T)
    private sbyte _treble;

    // Depends on cutoff/crossover/output settings 
    public sbyte Treble
    {
      get { return _treble; }
      set { _treble = value; }
    }

    // Informative only - determines the unit to use to set Gain (B) and Gain (T)
    private bool _cutoffFrequencySelectorSupported;

    // Informative only
    // Also makes sense only for P4/P5 instruments since cannot be True for P6/D1 HIs
    public bool CutoffFrequencySelectorSupported
    {
      get { return _cutoffFrequencySelectorSupported; }
      private set { _cutoffFrequencySelectorSupported = value; }
    }

    // Gain (Cutoff)
    private byte _cutoffFrequencySelector;

    // Depends on cutoff/crossover/output settings
    // 0 = Cutoff off
    // 1 = 250 Hz
    // 2 = 500 Hz
    // 3 = 750 Hz
    // 4 = 1000 Hz
    // 5 = 1500 Hz
    // 6 = 2000 Hz
    // 7 = 3000 Hz
    // 8 = 4000 Hz
    // 9 = 6000 Hz
    public byte CutoffFrequencySelector
    {
      get { return _cutoffFrequencySelector; }
      set { _cutoffFrequencySelector = value; }
    }

    // Informative only - determines the unit to use to set Gain (B), Gain (M) and Gain (T)
    private bool _crossoverFrequencySelectorsSupported;

    // Informative only
    // Also makes sense only with P6/D1 instruments since cannot be True for P4/P5 HIs
    public bool CrossoverFrequencySelectorsSupported
    {
      get { return _crossoverFrequencySelectorsSupported; }
      private set { _crossoverFrequencySelectorsSupported = value; }
    }

    // Gain (Xover Low)
    private byte _crossoverFrequencyLowSelector;

    // Depends on cutoff/crossover/output settings
    // 0 = 250 Hz
    // 1 = 500 Hz
    // 2 = 750 Hz
    // 3 = 1000 Hz
    // 4 = 1500 Hz
    // 5 = 2000 Hz
    // 6 = 3000 Hz
    // 7 = 4000 Hz
    // 8 = 6000 Hz
    public byte CrossoverFrequencyLowSelector
    {
      get { return _crossoverFrequencyLowSelector; }
      set { _crossoverFrequencyLowSelector = value; }
    }

    // Gain (Xover High)
    private byte _crossoverFrequencyHighSelector;

    // Depends on cutoff/crossover/output settings 
    // 0 = 250 Hz
    // 1 = 500 Hz
    // 2 = 750 Hz
    // 3 = 1000 Hz
    // 4 = 1500 Hz
    // 5 = 2000 Hz
    // 6 = 3000 Hz
    // 7 = 4000 Hz
    // 8 = 6000 Hz
    public byte CrossoverFrequencyHighSelector
    {
      get { return _crossoverFrequencyHighSelector; }
      set { _crossoverFrequencyHighSelector = value; }
    }

    // Informative only - is True when gain handles are supported by the instrument
    // Also makes sense only with P6/D1 instruments since cannot be True for other HIs
    private bool _gainHandlesSupported;

    // Informative only - when True, gain handles can be set
    public bool GainHandlesSupported
    {
      get { return _gainHandlesSupported; }
      private set { _gainHandlesSupported = value; }
    }

    // Informative only - Total number of gain handles supported by the instrument
    // Examples: 
    // P6: NbOfGainHandles = 9
    // D1: NbOfGainHandles = 10
    // P4/P5: 0
    public byte NbOfGainHandles
    {
      get
      {
        // A default-constructed struct has a null array, so the count is 0 and any later
        // GainHandles assignment is ignored.
        return (gainHandles == null) ? (byte)0 : (byte)gainHandles.Length;
      }
    }

    private GainHandle[] gainHandles;

    // Gain (gain handle) for each handle for the instrument
    // Array size equals NbOfGainHandles .
    public GainHandle[] GainHandles
    {
      get { return gainHandles; }

      // Only arrays matching the current handle count are taken, so the handle count fixed at
      // construction never changes; null or wrong-length arrays are silently dropped. The array is
      // cloned so the caller cannot mutate stored handles.
      set
      {
        if (value != null && (value.Length == NbOfGainHandles))
          gainHandles = GainHandle.CloneGainHandles(value);
      }
    }

    // To know what type of info we're using currently
    public bool IsP4P5
    {
      get { 
        // A default-constructed struct has every flag false, so IsP4P5, IsP6 and IsD1 are all
        // false and ToString takes the P6/D1 branch.
        return (!MiddleSupported && CutoffFrequencySelectorSupported &&
          !CrossoverFrequencySelectorsSupported && !GainHandlesSupported);
      }
    }

    public bool IsP6
    {
      get
      {
        // IsP6 and IsD1 differ only by the handle count, 9 versus 10.
        return (MiddleSupported && !CutoffFrequencySelectorSupported && CrossoverFrequencySelectorsSupported &&
            GainHandlesSupported && NbOfGainHandles == 9);
      }
    }

    public bool IsD1
    {
      get
      {
        return (MiddleSupported && !CutoffFrequencySelectorSupported && CrossoverFrequencySelectorsSupported &&
            GainHandlesSupported && NbOfGainHandles == 10);
      }
    }

    // Specific constructor for P4 & P5
    public GainInfoBLE(sbyte bass, sbyte treble, byte cutoffFrequencySelector)
    {
      // Middle, crossover selectors and gain handles are zeroed or nulled so equality and hashing
      // never see stale values from another generation.
      Bass = bass;

      MiddleSupported = false;
      Middle = 0;

      Treble = treble;

      CutoffFrequencySelectorSupported = true;
      CutoffFrequencySelector = cutoffFrequencySelector;

      CrossoverFrequencySelectorsSupported = false;
      CrossoverFrequencyLowSelector = 0;
      CrossoverFrequencyHighSelector = 0;

      GainHandlesSupported = false;
      gainHandles = null;
    }

    // Specific constructor for P6 & D1
    // Default Gain Handles Variant!
    public GainInfoBLE(sbyte bass, sbyte middle, sbyte treble, byte crossoverFrequencyLowSelector,
      byte crossoverFrequencyHighSelector, byte nbOfGainHandles) :
      this(bass, middle, treble, crossoverFrequencyLowSelector, crossoverFrequencyHighSelector, GainHandle.DefaultGainHandles(nbOfGainHandles))
    {
    }

    // Specific constructor for P6 & D1
    // Specified Gain Handles!
    public GainInfoBLE(sbyte bass, sbyte middle, sbyte treble, byte crossoverFrequencyLowSelector,
     byte crossoverFrequencyHighSelector, GainHandle[] gainHandles)
    {
      Bass = bass;

      MiddleSupported = true;
      Middle = middle;

      Treble = treble;

      CutoffFrequencySelectorSupported = false;
      CutoffFrequencySelector = 0;

      CrossoverFrequencySelectorsSupported = true;
      CrossoverFrequencyLowSelector = crossoverFrequencyLowSelector;
      CrossoverFrequencyHighSelector = crossoverFrequencyHighSelector;

      GainHandlesSupported = true;
      // Rejects null and any count other than 9 or 10 before cloning; the Supported flags are
      // already set at this point, but the throw discards the value.
      if (gainHandles == null || (gainHandles.Length != 9 && gainHandles.Length != 10))
      {
        throw new ArgumentException("Number of gain handles must be either 9 or 10");
      }
      
      this.gainHandles = GainHandle.CloneGainHandles(gainHandles);
    }

    public static GainInfoBLE Default(bool isP6D1, byte nbOfGainHandles = 0)
    {
      // Handle count must agree with the generation: 0 for P4/P5, 9 or 10 for P6/D1.
      if (!isP6D1 && nbOfGainHandles != 0)
      {
        throw new ArgumentException("Number of gain handles must be 0 for P4/P5 HIs");
      }

      if (isP6D1 && (nbOfGainHandles != 9 && nbOfGainHandles != 10))
      {
        throw new ArgumentException("Number of gain handles must be either 9 or 10 for P6/D1 HIs");
      }

      if (!isP6D1)
      {
        // P4/P5
        return new GainInfoBLE(0, 0, 5);
      }
      else
      {
        // P6/D1
        return new GainInfoBLE(0, 0, 0, 3, 6, nbOfGainHandles);
      }
    }

    private static string FrequencySelectorName(string[] frequencySelectorNames, byte frequencySelector)
    {
      string frequencySelectorName = "Unknown";

      // Out-of-range selectors yield "Unknown" rather than throwing; e.g. cutoff selector 10 or
      // crossover selector 9.
      if (frequencySelector < frequencySelectorNames.Length)
        frequencySelectorName = frequencySelectorNames[frequencySelector];

      return frequencySelectorName;
    }

    private static string CutoffFrequencySelectorName(byte cutoffFrequencySelector)
    {
      return FrequencySelectorName(
        new string[] { "Off", "250", "500", "750", "1000", "1500", "2000", "3000", "4000", "6000" },
        cutoffFrequencySelector);
    }

    private static string CrossoverFrequencySelectorName(byte crossoverFrequencySelector)
    {
      return FrequencySelectorName(
        new string[] { "250", "500", "750", "1000", "1500", "2000", "3000", "4000", "6000" },
        crossoverFrequencySelector);
    }

    public override string ToString()
    {
      if (IsP4P5)
      {
        return String.Format("Bas={0,3} Trb={1,3} Cut={2,4}", Bass, Treble,
          CutoffFrequencySelectorName(CutoffFrequencySelector));
      }
      else
      {
        var sb = new System.Text.StringBuilder();

        // Bass, middle and treble are converted into the P6/D1 range for display only; the stored
        // values are left unchanged.
        sb.Append(String.Format("B={0,2} M={1,2} T={2,2} C={3,4},{4,4}",
          GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range(Bass),
          GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range(Middle),
          GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range(Treble),
          CrossoverFrequencySelectorName(CrossoverFrequencyLowSelector),
          CrossoverFrequencySelectorName(CrossoverFrequencyHighSelector)));

        GainHandle defaultHandle = GainHandle.Default();

        // Show "gain handle x: default" for handles whose value is GainHandle.Default()
        if (GainHandles != null && GainHandles.Any(b => b == GainHandle.Default()))
        {
          sb.Append("\n");
          sb.Append("Hnd");

          for (int i = 0; i < GainHandles.Length; i++)
          {
            if (GainHandles[i] == defaultHandle)
              sb.AppendFormat(" {0}", i);
          }

          sb.Append(": Def.");
        }

        // Show "gain handle x:..." for handles whose value is different from GainHandle.Default()
        if (GainHandles != null && GainHandles.Any(b => b != GainHandle.Default()))
        {
          for (int i = 0; i < GainHandles.Length; i++)
          {
            if (GainHandles[i] != defaultHandle)
            {
              sb.Append("\n");
              sb.AppendFormat("Hnd {0}: {1}", i, GainHandles[i]);
            }
          }
        }

        return sb.ToString();
      }
    }

    public bool Equals(GainInfoBLE other)
    {
      return this == other;
    }

    public override bool Equals(object obj)
    {
      return (obj is GainInfoBLE) ? this == ((GainInfoBLE)obj) : false;
    }

    public static bool operator ==(GainInfoBLE x, GainInfoBLE y)
    {
      // Compares every field including the Supported flags, so a P4/P5 value never equals a P6/D1
      // value even with matching gains; handle arrays go through CompareGainHandles, which also
      // receives null arrays.
      return x.Bass == y.Bass &&
        x.MiddleSupported == y.MiddleSupported && x.Middle == y.Middle &&
        x.Treble == y.Treble &&
        x.CutoffFrequencySelectorSupported == y.CutoffFrequencySelectorSupported && x.CutoffFrequencySelector == y.CutoffFrequencySelector &&
        x.CrossoverFrequencySelectorsSupported == y.CrossoverFrequencySelectorsSupported &&
        x.CrossoverFrequencyLowSelector == y.CrossoverFrequencyLowSelector && x.CrossoverFrequencyHighSelector == y.CrossoverFrequencyHighSelector &&
        x.GainHandlesSupported == y.GainHandlesSupported && GainHandle.CompareGainHandles(x.GainHandles, y.GainHandles);
    }

    public static bool operator !=(GainInfoBLE x, GainInfoBLE y)
    {
      return !(x == y);
    }

    public override int GetHashCode()
    {
      // Anonymous-type hash covers the scalar fields; handle offsets are folded in below with
      // factor 7 so values equal under == also hash equally.
      int hashCode = new { Bass, MiddleSupported, Middle, Treble, CutoffFrequencySelectorSupported,
        CutoffFrequencySelector, CrossoverFrequencySelectorsSupported, CrossoverFrequencyLowSelector,
        CrossoverFrequencyHighSelector, GainHandlesSupported }.GetHashCode();

      if (GainHandles != null)
      {
        for (int i = 0; i < GainHandles.Length; i++)
        {
          // Arithmetic may overflow; in the default unchecked context it wraps, which is
          // acceptable for a hash.
          hashCode = hashCode * 7 + GainHandles[i].SoftOffset;
          hashCode = hashCode * 7 + GainHandles[i].LoudOffset;
        }
      }

      return hashCode;
    }
  }
}

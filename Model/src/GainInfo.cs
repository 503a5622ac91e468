/*
 * Wraps a GainInfoBLE record with tone settings for two hearing-instrument families and converts
 * user gain values into what that record stores. The constructor chosen fixes the family. The
 * three-argument constructor gives P4/P5 settings: bass, treble and cutoff, with step 1. The
 * six-argument constructors give P6/D1 settings: bass, middle, treble, two crossover selectors and
 * 9 or 10 gain handles, with step 4. Every gain setter passes its value through
 * ConvertGainBandValueToValidIncrement, which reads GainBandValueIncrement, so that increment must
 * be set before any setter runs; equality, hashing and GainData all delegate to the wrapped
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLE.HI;

namespace Model
{
    public class GainInfo
    {
        public const CutoffFrequencySelectorType CutoffFrequencySelectorDefaultValue = CutoffFrequencySelectorType.Freq1500Hz;
        public const CrossoverFrequencySelectorType CrossoverLowFrequencySelectorDefaultValue = CrossoverFrequencySelectorType.Freq1000Hz;
        public const CrossoverFrequencySelectorType CrossoverHighFrequencySelectorDefaultValue = CrossoverFrequencySelectorType.Freq3000Hz;

        public const int GainBandMinValue = -24;
        public const int GainBandMaxValue =  24;
        public const int GainBandDefaultValue = 0;
        /// <summary>
        /// Set only by the constructors and read by ConvertGainBandValueToValidIncrement; Reset
        /// leaves it unchanged.
        /// </summary>
        public byte GainBandValueIncrement {get; private set;}
        private const byte GainBandValueIncrementP4P5 = 1;
        private const byte GainBandValueIncrementP6 = 4;

        /// <summary>
        /// Holds every stored value; the properties below read and write it directly, and Reset and
        /// Equals replace or compare it as a whole.
        /// </summary>
        private GainInfoBLE gainInfoBLE;

        // Bass for P4/P5 and P6/D1 HI's
        public int Bass
        {
            get
            {
                return gainInfoBLE.Bass;
            }
            set
            {
                // Stored as a signed byte after clamping and conversion; the getter returns the
                // stored value without reversing the conversion.
                gainInfoBLE.Bass = (SByte)ConvertGainBandValueToValidIncrement(value);
            }

        }

        public Boolean MiddleSupported
        {
            get
            {
                return gainInfoBLE.MiddleSupported;
            }
        }

        /// <summary>
        /// Only the P6/D1 constructors set Middle; callers can check MiddleSupported before using
        /// it.
        /// </summary>
        public int Middle
        {
            get
            {
                return gainInfoBLE.Middle;
            }
            set
            {
                gainInfoBLE.Middle = (SByte)ConvertGainBandValueToValidIncrement(value);
            }
        }

        // Treble for P4/P5 and P6/D1 HI's
        public int Treble
        {
            get
            {
                return gainInfoBLE.Treble;
            }
            set
            {
                gainInfoBLE.Treble = (SByte)ConvertGainBandValueToValidIncrement(value);
            }
        }

        public Boolean CutoffFrequencySelectorSupported
        {
            get
            {
                return gainInfoBLE.CutoffFrequencySelectorSupported;
            }
        }
        public CutoffFrequencySelectorType CutoffFrequencySelector
        {
            get
            {
                return (CutoffFrequencySelectorType)gainInfoBLE.CutoffFrequencySelector;
            }
            set
            {
                // The enum's underlying number is what gets stored, so renumbering the enum
                // changes what GainInfoBLE holds.
                gainInfoBLE.CutoffFrequencySelector = (Byte)value;
            }
        }

        public Boolean CrossoverFrequencySelectorsSupported
        {
            get
            {
                return gainInfoBLE.CrossoverFrequencySelectorsSupported;
            }
        }
        public CrossoverFrequencySelectorType CrossoverFrequencyLowSelector
        {
            get
            {
                return (CrossoverFrequencySelectorType)gainInfoBLE.CrossoverFrequencyLowSelector;
            }
            set
            {
                gainInfoBLE.CrossoverFrequencyLowSelector = (Byte)value;
            }
        }
        public CrossoverFrequencySelectorType CrossoverFrequencyHighSelector
        {
            get
            {
                return (CrossoverFrequencySelectorType)gainInfoBLE.CrossoverFrequencyHighSelector;
            }
            set
            {
                gainInfoBLE.CrossoverFrequencyHighSelector = (Byte)value;
            }
        }

        public Boolean GainHandlesSupported
        {
            get
            {
                return gainInfoBLE.GainHandlesSupported;
            }
        }
        /// <summary>
        /// Returns a fresh list copied from the record on every read, or null when the record has
        /// no gain handles; adding to or removing from that list does not change the record, so use
        /// SetGainHandle instead.
        /// </summary>
        public List<GainHandle> GainHandles
        {
            get
            {
                if (!GainHandlesSupported)
                {
                    return null;
                }
                List<GainHandle> gainHandles = new List<GainHandle>();
                for (int i = 0; i < gainInfoBLE.GainHandles.Length; i++) {
                    gainHandles.Add(gainInfoBLE.GainHandles[i]);
                }
                return gainHandles;
            }
        }

        public int MinValue
        {
            get
            {
                return GainBandMinValue;
            }
        }

        public int MaxValue
        {
            get
            {
                return GainBandMaxValue;
            }
        }

        /// <summary>
        /// Follows the record's IsP4P5 flag rather than GainBandValueIncrement, and gives 1 for
        /// P4/P5 and 4 otherwise.
        /// </summary>
        public int StepSize
        {
            get
            {
                return IsP4P5 ? GainBandValueIncrementP4P5 : GainBandValueIncrementP6;
            }
        }

        public Boolean IsP4P5
        {
            get
            {
                return gainInfoBLE.IsP4P5;
            }
        }

        public Boolean IsP6
        {
            get
            {
                return gainInfoBLE.IsP6;
            }
        }

        public Boolean IsD1
        {
            get
            {
                return gainInfoBLE.IsD1;
            }
        }

        /// <summary>
        /// The parameterless form builds the P6/D1 layout with neutral gains, the 1000 Hz and 3000
        /// Hz crossover defaults and 9 gain handles.
        /// </summary>
        public GainInfo() : this(GainBandDefaultValue, GainBandDefaultValue, GainBandDefaultValue, CrossoverFrequencySelectorType.Freq1000Hz, CrossoverFrequencySelectorType.Freq3000Hz, 9) {}

        public GainInfo(int bass, int treble, CutoffFrequencySelectorType cutoffFrequencySelector)
        {
            // Builds the record with Default(false, 0), then sets the step 1 increment so the
            // setters below only clamp.
            gainInfoBLE = GainInfoBLE.Default(false, 0);
            GainBandValueIncrement = GainBandValueIncrementP4P5;
            Bass = bass;
            Treble = treble;
            CutoffFrequencySelector = cutoffFrequencySelector;
        }
        public GainInfo(int bass, int middle, int treble, CrossoverFrequencySelectorType crossoverFrequencyLowSelector, CrossoverFrequencySelectorType crossoverFrequencyHighSelector, byte nbOfGainHandles) :
            this(bass, middle, treble, crossoverFrequencyLowSelector, crossoverFrequencyHighSelector, GainHandle.DefaultGainHandles(nbOfGainHandles).ToList())
        {}
        public GainInfo(int bass, int middle, int treble, CrossoverFrequencySelectorType crossoverFrequencyLowSelector, CrossoverFrequencySelectorType crossoverFrequencyHighSelector, List<GainHandle> gainHandles)
        {
            // Only 9 or 10 handles are accepted; null or any other count throws before anything is
            // built.
            if (gainHandles == null || (gainHandles.Count != 9 && gainHandles.Count != 10))
            {
                throw new ArgumentException("Number of gain handles must be either 9 or 10");
            }

            // The record is created with the handle count before the loop writes
            // gainInfoBLE.GainHandles by index, and the step 4 increment is set before any setter
            // runs so the gains get the P6/D1 conversion.
            gainInfoBLE = GainInfoBLE.Default(true, (byte)gainHandles.Count);
            GainBandValueIncrement = GainBandValueIncrementP6;

            Bass = bass;
            Middle = middle;
            Treble = treble;
            CrossoverFrequencyLowSelector = crossoverFrequencyLowSelector;
            CrossoverFrequencyHighSelector = crossoverFrequencyHighSelector;
            for (int i = 0; i < gainHandles.Count; i++)
            {
                // Each handle is rebuilt from the given one, with both offsets passed through the
                // same conversion as the bands.
                GainHandle gainHandle = new GainHandle();

                gainHandle.SoftOffset = (sbyte)ConvertGainBandValueToValidIncrement(gainHandles[i].SoftOffset);
                gainHandle.LoudOffset = (sbyte)ConvertGainBandValueToValidIncrement(gainHandles[i].LoudOffset);

                gainInfoBLE.GainHandles[i] = gainHandle;
            }
        }

        /// <summary>
        /// Checks the family and handle count together: P4/P5 needs 0 handles and P6/D1 needs 9 or
        /// 10, or ArgumentException is thrown. For example, Default(true, 10) gives 10 neutral
        /// handles, while Default(false, 9) throws.
        /// </summary>
        public static GainInfo Default(Boolean isP6D1, byte nbOfGainHandles = 0)
        {
            if (!isP6D1 && nbOfGainHandles != 0)
            {
                throw new ArgumentException("Number of gain handles must be 0 for P4/P5 HIs");
            }
            if (isP6D1 && nbOfGainHandles != 9 && nbOfGainHandles != 10)
            {
                throw new ArgumentException("Number of gain handles must be either 9 or 10 for P6/D1 HIs");
            }
            if (!isP6D1)
            {
                return new GainInfo(GainBandDefaultValue, GainBandDefaultValue, CutoffFrequencySelectorType.Freq1500Hz);
            }
            return new GainInfo(GainBandDefaultValue, GainBandDefaultValue, GainBandDefaultValue, CrossoverFrequencySelectorType.Freq1000Hz, CrossoverFrequencySelectorType.Freq3000Hz, nbOfGainHandles);
        }

        public static GainInfo Default(HearingInstrumentInfo info)
        {
            // D1 instruments get 10 handles and P4, P5 and P6 get 9, all through the P6/D1 layout;
            // an instrument with none of these flags gets the P4/P5 layout.
            if (info.IsP4 || info.IsP5 || info.IsP6 || info.IsD1)
            {
                return Default(true, info.IsD1 ? (byte)10 : (byte)9);
            }
            return Default(false);
        }

        public void Reset()
        {
            // Rebuilds default values for the current family: P4/P5 gets no handles, P6 gets 9,
            // and anything else gets 10. GainBandValueIncrement stays as it was.
            if (gainInfoBLE.IsP4P5)
            {
                gainInfoBLE = GainInfoBLE.Default(false, 0);
            }
            else if (gainInfoBLE.IsP6)
            {
                gainInfoBLE = GainInfoBLE.Default(true, 9);
            }
            else
            {
                gainInfoBLE = GainInfoBLE.Default(true, 10);
            }
        }
        /// <summary>
        /// Rebuilds through the public constructors, so every value goes through
        /// ConvertGainBandValueToValidIncrement again instead of being copied raw.
        /// </summary>
        public GainInfo Clone() {
            if (gainInfoBLE.IsP4P5)
            {
                return new GainInfo(Bass, Treble, CutoffFrequencySelector);
            }
            return new GainInfo(Bass, Middle, Treble, CrossoverFrequencyLowSelector, CrossoverFrequencyHighSelector, GainHandles);
        }

        /// <summary>
        /// Clamps to -24..24 first. Only with the step 4 increment does it then pass the result
        /// through GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range and multiply by 4. With
        /// step 1, 30 becomes 24 and -7 stays -7.
        /// </summary>
        public int ConvertGainBandValueToValidIncrement(int gainBandValue)
        {
            if (gainBandValue > GainBandMaxValue)
            {
                gainBandValue = GainBandMaxValue;
            }
            else if (gainBandValue < GainBandMinValue)
            {
                gainBandValue = GainBandMinValue;
            }

            if (GainBandValueIncrement == GainBandValueIncrementP6)
            {
                gainBandValue = GainDataUtility.ConvertValueFromP4P5RangeToP6D1Range(gainBandValue) * GainBandValueIncrement;
            }
            return gainBandValue;
        }

        /// <summary>
        /// Divides the converted value by 4, so with step 1 a value of 6 gives 1.5 dB, and 30 is
        /// clamped to 24 and gives 6 dB.
        /// </summary>
        public float ConvertGainBandValueTodB(int gainBandValue)
        {
            return (float)ConvertGainBandValueToValidIncrement(gainBandValue) / 4f;
        }

        public int ConvertGainIndBToGainBandValue(float gainValueIndB)
        {
            // Scales dB by 4 and rounds with Convert.ToInt32, which rounds halves to even: 1.5 dB
            // gives 6, and 0.125 dB gives 0.5, which rounds to 0.
            return ConvertGainBandValueToValidIncrement(Convert.ToInt32(gainValueIndB * 4));
        }

        public void SetGainHandle(int index, GainHandle gainHandle)
        {
            // An index outside the current handle list is ignored without error; when the record
            // has no handles GainHandles is null, so this call needs a P6/D1 instance.
            if (index >= 0 && index < GainHandles.Count)
            {
                gainHandle.SoftOffset = (sbyte)ConvertGainBandValueToValidIncrement(gainHandle.SoftOffset);
                gainHandle.LoudOffset = (sbyte)ConvertGainBandValueToValidIncrement(gainHandle.LoudOffset);

                gainInfoBLE.GainHandles[index] = gainHandle;
            }
        }

        private string FormatdB(int gainBandValue)
        {
            // Two decimals, with any comma turned into a dot so the output looks the same in
            // comma-decimal cultures; with step 1, 6 prints as "1.50".
            return ConvertGainBandValueTodB(gainBandValue).ToString("F2").Replace(',', '.');
        }

        public override String ToString()
        {
            // P4/P5 output lists bass, treble and cutoff; the other branch adds middle, both
            // crossovers and every gain handle, with raw offsets and dB.
            if (gainInfoBLE.IsP4P5)
            {
                return string.Format("(Bass={0} ({1} dB), Treble={2} ({3} dB), CutoffFrequencySelector={4})",
                    Bass, FormatdB(Bass), Treble, FormatdB(Treble), CutoffFrequencySelector);
            }
            else
            {
                System.Text.StringBuilder str = new System.Text.StringBuilder();
                str.Append(string.Format("(Bass={0} ({1} dB), Middle={2} ({3} dB), Treble={4} ({5} dB), CrossoverFrequencyLowSelector={6}, CrossoverFrequencyHighSelector={7}",
                    Bass, FormatdB(Bass), Middle, FormatdB(Middle), Treble, FormatdB(Treble), CrossoverFrequencyLowSelector, CrossoverFrequencyHighSelector));
                for (int i = 0; i < gainInfoBLE.GainHandles.Length; i++)
                {
                    GainHandle gainHandle = gainInfoBLE.GainHandles[i];
                    str.Append(string.Format(", Handle{0}=(Soft:{1}, Loud:{2}) ({3}, {4} dB)",
                        i, gainHandle.SoftOffset, gainHandle.LoudOffset, FormatdB(gainHandle.SoftOffset), FormatdB(gainHandle.LoudOffset)));
                }
                str.Append(")");
                return str.ToString();
            }
        }

        public byte[] GainData()
        {
            return GainDataUtility.CreateGainDataFromGainInfo(gainInfoBLE);
        }

        public Boolean Equals(GainInfo other)
        {
            if (other == null)
            {
                return false;
            }
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }
            // Two instances are equal when their wrapped records compare equal with GainInfoBLE's
            // ==; GetHashCode hashes the same record.
            return this.gainInfoBLE == other.gainInfoBLE;
        }
        public override Boolean Equals(object obj)
        {
            var other = obj as GainInfo;
            return other != null && Equals(other);
        }
        public static Boolean operator ==(GainInfo lhs, GainInfo rhs)
        {
            // If either side is null, Object.Equals returns true only when both are null; this
            // check keeps lhs.Equals from being called on null.
            if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
            {
                return Object.Equals(lhs, rhs);
            }
            return lhs.Equals(rhs);
        }
        public static Boolean operator !=(GainInfo lhs, GainInfo rhs)
        {
            if (Object.ReferenceEquals(lhs, null) || Object.ReferenceEquals(rhs, null))
            {
                return !Object.Equals(lhs, rhs);
            }
            return !lhs.Equals(rhs);
        }
        public override int GetHashCode()
        {
            return this.gainInfoBLE.GetHashCode();
        }

        /// <summary>
        /// Crossover numbering starts with 250 Hz at 0, while CutoffFrequencySelectorType reserves
        /// 0 for FreqOff, so casting between the two enums by number shifts the frequency by one
        /// step.
        /// </summary>
        public enum CrossoverFrequencySelectorType
        {
            Freq250Hz = 0,
            Freq500Hz = 1,
            Freq750Hz = 2,
            Freq1000Hz = 3,
            Freq1500Hz = 4,
            Freq2000Hz = 5,
            Freq3000Hz = 6,
            Freq4000Hz = 7,
            Freq6000Hz = 8,
        };

        public enum CutoffFrequencySelectorType
        {
            FreqOff = 0,
            Freq250Hz = 1,
            Freq500Hz = 2,
            Freq750Hz = 3,
            Freq1000Hz = 4,
            Freq1500Hz = 5,
            Freq2000Hz = 6,
            Freq3000Hz = 7,
            Freq4000Hz = 8,
            Freq6000Hz = 9,
        };
    }
}

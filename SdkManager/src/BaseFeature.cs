/*
 * Gives device features a common base. Reads go to the subclass's GetValue. Writes go through
 * SetValue, which passes a value on to the subclass's SetCorrectValue only if AvailableValues
 * lists it. DefaultValue picks one fixed value for each supported FeatureType, and SetDefaultValue
 * writes it through the same check. FeatureGlobals holds, for three feature types, every value of
 * that type in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;

namespace SdkManager
{
    public abstract class BaseFeature : IFeature
    {
        /// <summary>
        /// The setter discards SetValue's boolean, so a value that is not in AvailableValues is
        /// dropped without notice. Call SetValue directly to learn whether the write happened.
        /// </summary>
        public virtual FeatureValue Value
        {
            get => GetValue();
            set => SetValue(value);
        }

        protected abstract FeatureValue GetValue();

        public virtual bool SetValue(FeatureValue value)
        {
            // A null AvailableValues rejects every value. For example, WindReductionMild is
            // accepted only when the subclass's list contains that member.
            if (AvailableValues == null || !AvailableValues.Contains(value))
                return false;

            return SetCorrectValue(value);
        }

        protected BaseFeature()
        {
        }

        public virtual bool SetDefaultValue()
        {
            // Returns false when the default is not in AvailableValues. Throws when DefaultValue
            // has no case for this Type.
            return SetValue(DefaultValue);
        }

        protected abstract bool SetCorrectValue(FeatureValue value);

        public abstract FeatureType Type { get; }

        public virtual FeatureValue DefaultValue
        {
            get
            {
                var t = Type;
                // Only three types have a default; for example, Type WindReduction gives
                // WindReductionMild. Any other type throws, so a subclass with another type must
                // override this property.
                switch (t)
                {
                    case FeatureType.HearingDirection:
                        return FeatureValue.HearingDirectionAutomatic;

                    case FeatureType.WindReduction:
                        return FeatureValue.WindReductionMild;

                    case FeatureType.NoiseReduction:
                        return FeatureValue.NoiseReductionModerate;

                    default:

                        throw new System.Exception("You need to configure the default value for: " + t);
                }
            }
        }

        public virtual int MinimumAvailableIndex => 0;

        public abstract List<FeatureValue> AvailableValues { get; }
    }

    internal static class FeatureGlobals
    {
        public static Dictionary<FeatureType, FeatureValue[]> OrderedFeatureValues;

        static FeatureGlobals()
        {
            // Only three types are listed, so indexing with any other FeatureType throws
            // KeyNotFoundException. For example,
            // OrderedFeatureValues[FeatureType.WindReduction][0] is WindReductionOff.
            OrderedFeatureValues = new Dictionary<FeatureType, FeatureValue[]>
            {
                {
                    FeatureType.NoiseReduction, new[]
                    {
                        FeatureValue.NoiseReductionOff,
                        FeatureValue.NoiseReductionMild,
                        FeatureValue.NoiseReductionModerate,
                        FeatureValue.NoiseReductionConsiderable,
                        FeatureValue.NoiseReductionStrong,
                        FeatureValue.NoiseReductionAutomatic
                    }
                },
                {
                    FeatureType.WindReduction, new[]
                    {
                        FeatureValue.WindReductionOff,
                        FeatureValue.WindReductionMild,
                        FeatureValue.WindReductionMedium,
                        FeatureValue.WindReductionStrong
                    }
                },
                {
                    FeatureType.HearingDirection, new[]
                    {
                        FeatureValue.HearingDirectionNarrow,
                        FeatureValue.HearingDirectionMedium,
                        FeatureValue.HearingDirectionWide,
                        FeatureValue.HearingDirectionAutomatic
                    }
                }
            };
        }
    }
}

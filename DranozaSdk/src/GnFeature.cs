/*
 * Wraps one native feature descriptor as an SDK feature by translating names through two lookup
 * tables: native feature names to FeatureType and native value names to FeatureValue. The
 * available values are the ordered values for the type, minus those without a native name and, on
 * non-D1 devices, PerEnv. Reading uses only the first program's current or default value name,
 * while writing sets the same value name on every program. The D1 check goes through the currently
 * paired device from SDKManager on each access rather than through the programs passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Model;
using SdkManager;
using IProgram = Model.IProgram;

namespace Dranoza.Sdk
{
	public class GnFeature : BaseFeature
	{
		private readonly FeatureDescriptor NativeFeature;
		private readonly IEnumerable<IProgram> NativePrograms;

		private readonly List<FeatureValue> _AvailableValues;

		private readonly FeatureType _Type;

        /// <summary>
        /// The constructor looks this table up by value; a native name not listed here gives the
        /// default FeatureType, because FirstOrDefault returns an empty pair.
        /// </summary>
        internal static Dictionary<FeatureType, string> SupportedFeatures = new Dictionary<FeatureType, string>
        {
            { FeatureType.MprMode, "Pnr.Mode" },
            { FeatureType.WindNoiseReduction, "WindNoiseReduction" },
            { FeatureType.SpeechFocus, "Speech.Focus" }
        };

		/// <summary>
		/// An SDK value may accept several native names when read, but only its first name is
		/// written; names such as "Off" or "Mild" appear under two keys, and reads tell them apart
		/// through AvailableValues.
		/// </summary>
		internal static Dictionary<FeatureValue, string[]> SupportedFeaturesValues = new Dictionary<FeatureValue, string[]>
		{
			{ FeatureValue.Off, new[] { "Off" } },
			{ FeatureValue.Low, new[] { "Mild", "Very Mild" } },
			{ FeatureValue.Med, new[] { "Medium", "Moderate" } },
			{ FeatureValue.High, new[] { "Strong" } },
			{ FeatureValue.VeryHigh, new[] { "Very Strong" } },
			{ FeatureValue.PerEnv, new[] { "PerEnvironment" } },
			{ FeatureValue.SpFcOff, new[] { "Off" } },
			{ FeatureValue.SpFcMild, new[] { "Mild" } },
			{ FeatureValue.SpFcMedium, new[] { "Medium" } },
			{ FeatureValue.SpFcStrong, new[] { "Strong" } },
			{ FeatureValue.SpFcNarrow, new[] { "SF Narrow" } },
			{ FeatureValue.SpFcMedNarrow, new[] { "SF Medium" } },
			{ FeatureValue.SpFcMildWide, new[] { "SF Wide Mild", "SF Wide Low" } },
			{ FeatureValue.SpFcAuto, new[] { "SF Automatic" } }
		};

        internal GnFeature(FeatureDescriptor nativeFeature, IEnumerable<IProgram> programs)
		{
			NativeFeature = nativeFeature;
			NativePrograms = programs;

			_Type = SupportedFeatures.FirstOrDefault(x => x.Value == NativeFeature.Name).Key;

			// Where keeps the order of OrderedFeatureValues, so AvailableValues keeps that order
			// too.
			var availableFeatureValues = FeatureGlobals.OrderedFeatureValues[_Type];
			_AvailableValues = availableFeatureValues.Where(IsValueSupported).ToList();
		}

		/// <summary>
		/// Resolved anew on every access, and null when the paired device is not a GnHearingSystem.
		/// </summary>
		private GnHearingSystem GnSystem
		{
			get
			{
				return SDKManager.Instance.PairedDevice as GnHearingSystem;
			}
		}

		private bool IsD1
		{
			get
			{
				return GnSystem.MainInstrument.Info.IsD1;
			}
		}

		private bool IsValueSupported(FeatureValue value)
		{
			if (!SupportedFeaturesValues.Keys.Contains(value))
			{
				return false;
			}

			// PerEnv is offered only on D1 instruments; every other listed value is offered on all
			// of them.
			return (value != FeatureValue.PerEnv) || IsD1;
		}

		public override List<FeatureValue> AvailableValues { get { return _AvailableValues; } }
		public override FeatureType Type { get { return _Type; } }

		protected override FeatureValue GetValue()
		{
			var firstProgram = NativePrograms?.FirstOrDefault();
			var nativeValue = firstProgram.GetCurrentFeatureValueNameForFeatureWithName(NativeFeature.Name);

			// The native name must match and the key must be available, so a native "Off" becomes
			// Off or SpFcOff depending on which of the two this feature offers; no match gives the
			// default FeatureValue.
			return SupportedFeaturesValues.FirstOrDefault(x => x.Value.Contains(nativeValue) && AvailableValues.Contains(x.Key)).Key;
		}

		protected override bool SetCorrectValue(FeatureValue value)
		{
			// SpFcOff and PerEnv are refused on non-D1 instruments before anything is written.
			if (value == FeatureValue.SpFcOff && !IsD1)
			{
				return false;
			}

			if (value == FeatureValue.PerEnv && !IsD1)
			{
				return false;
			}

			// Always the first native name, so Low is written as "Mild" and SpFcMildWide as "SF
			// Wide Mild".
			var nativeValue = SupportedFeaturesValues[value][0];

			// The write is refused when the descriptor does not list that value name.
			if (!NativeFeature.FeatureValueDescriptors.Exists(x => x.Name == nativeValue))
			{
				return false;
			}

			// The value is set on every program, unlike reads, which use only the first.
			foreach (var program in NativePrograms)
			{
                program.SetCurrentFeatureValueForFeatureWithName(NativeFeature.Name, nativeValue, true);
			}

			return true;
		}

		public override FeatureValue DefaultValue
		{
			get
			{
				var firstProgram = NativePrograms?.FirstOrDefault();
				var nativeValue = firstProgram.GetDefaultFeatureValueNameForFeatureWithName(NativeFeature.Name);

				// A null native default falls back to the base class default instead of being
				// mapped.
				if (nativeValue == null)
				{
					return base.DefaultValue;
				}

				return SupportedFeaturesValues.FirstOrDefault(x => x.Value.Contains(nativeValue) && AvailableValues.Contains(x.Key)).Key;
			}
		}

		public override int MinimumAvailableIndex
		{
			get
			{
                // Wind noise reduction on non-D1 instruments reports 1 as its minimum index
                // instead of the base value.
                if (Type == FeatureType.WindNoiseReduction && !IsD1)
				{
					return 1;
				}

				return base.MinimumAvailableIndex;
			}
		}
	}
}

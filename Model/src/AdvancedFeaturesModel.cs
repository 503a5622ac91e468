/*
 * Describes the features a device exposes and maps each feature value between its display name and
 * its one-byte command id. A FeatureDescriptor holds an ordered list of FeatureValueDescriptor
 * entries, and all of its lookups go through a list index, with -1 meaning "not found".
 * AdvancedFeaturesGlobals holds the exact name strings these lookups compare against. It also
 * groups those names into feature sets and ordered value lists, and converts NatucyveZos value
 * names between a per-side form and a side-free unified form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model
{
	/// <summary>
	/// One feature: its name, an index stored as given, and its values in list order. Every name
	/// and command-id lookup resolves to a position in FeatureValueDescriptors first.
	/// </summary>
	public class FeatureDescriptor
	{
		public string Name { get; private set; }
		public int IndexInStandardFeatures { get; private set; }
		/// <summary>
		/// The constructor stores the caller's list reference, not a copy. Removals made through
		/// RemoveFeatureValueWithName therefore also show in any other holder of that list, even
		/// though the property setter is private.
		/// </summary>
		public List<FeatureValueDescriptor> FeatureValueDescriptors { get; private set; }

		/// <summary>
		/// Rejects a null or empty name and a null or empty value list with ArgumentException. The
		/// index is not range-checked, so any int, including a negative one, is accepted.
		/// </summary>
		public FeatureDescriptor(string name, int indexInStandardFeatures, List<FeatureValueDescriptor> featureValueDescriptors)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException("Feature must have a name");

			if (featureValueDescriptors == null || featureValueDescriptors.Count == 0)
				throw new ArgumentException("A non-empty list of feature value descriptors must be provided");

			Name = name;
			IndexInStandardFeatures = indexInStandardFeatures;
			FeatureValueDescriptors = featureValueDescriptors;
		}

		/// <summary>
		/// Removes only the first entry whose Name matches, because the lookup uses FindIndex. An
		/// unknown name leaves the list unchanged instead of throwing.
		/// </summary>
		internal void RemoveFeatureValueWithName(string name)
		{
			var index = GetIndexOfFeatureValueWithName(name);
			// The -1 guard matters because RemoveAt(-1) would throw ArgumentOutOfRangeException.
			if (index != -1)
				FeatureValueDescriptors.RemoveAt(index);
		}

		/// <summary>
		/// Returns the position of the first descriptor whose Name is an exact, case-sensitive
		/// match, or -1 if there is none. With duplicate names, later entries are never found. A
		/// null name simply matches nothing, because each stored Name is non-empty.
		/// </summary>
		public int GetIndexOfFeatureValueWithName(string name)
		{
			return FeatureValueDescriptors.FindIndex(fvd => fvd.Name == name);
		}

		/// <summary>
		/// Uses -1 as the "missing" marker, so it passes through as null rather than an error. For
		/// a three-entry list, index 1 gives the second name, index -1 gives null, and indexes 3 or
		/// -2 throw ArgumentException.
		/// </summary>
		public string GetNameForFeatureValueWithIndex(int index)
		{
			// Only out-of-range indexes other than -1 are rejected, so the output of the FindIndex
			// lookups can be passed straight in.
			if (index != -1 && (index < 0 || index >= FeatureValueDescriptors.Count))
				throw new ArgumentException("A valid index must be provided");

			if (index == -1)
				return null;

			return FeatureValueDescriptors[index].Name;
		}

		/// <summary>
		/// Returns the first position whose CommandId equals the given byte, or -1. If two values
		/// share a command id, only the first one is reachable this way.
		/// </summary>
		public int GetIndexOfFeatureValueWithCommandId(byte commandId)
		{
			return FeatureValueDescriptors.FindIndex(fvd => fvd.CommandId == commandId);
		}

		/// <summary>
		/// Follows the same index rules as the name getter, but returns 255 for -1, since a byte
		/// cannot be null. A value whose real CommandId is 255 therefore looks the same as a
		/// missing one to callers.
		/// </summary>
		public byte GetCommandIdForFeatureValueWithIndex(int index)
		{
			if (index != -1 && (index < 0 || index >= FeatureValueDescriptors.Count))
				throw new ArgumentException("A valid index must be provided");

			if (index == -1)
				return 255;

			return FeatureValueDescriptors[index].CommandId;
		}

		/// <summary>
		/// Chains the command-id index lookup into the index-to-name getter. An unknown command id
		/// yields -1 and then null, so this never throws.
		/// </summary>
		public string GetNameForFeatureValueWithCommandId(byte commandId)
		{
			var index = GetIndexOfFeatureValueWithCommandId(commandId);
			return GetNameForFeatureValueWithIndex(index);
		}

		/// <summary>
		/// Chains the name index lookup into the index-to-command-id getter. An unknown or null
		/// name gives 255 instead of an exception.
		/// </summary>
		public byte GetCommandIdForFeatureValueWithName(string name)
		{
			var index = GetIndexOfFeatureValueWithName(name);
			return GetCommandIdForFeatureValueWithIndex(index);
		}

		/// <summary>
		/// The value list is joined through each descriptor's own ToString. An example result is
		/// (Name: 'Speech.Focus', IndexInStandardFeatures: 2, FeatureValueDescriptors: (Name: 'SF
		/// Narrow', CommandId: 4), (Name: 'SF Medium', CommandId: 3)).
		/// </summary>
		public override string ToString()
		{
			return "(Name: '" + Name + "', IndexInStandardFeatures: " + IndexInStandardFeatures + ", FeatureValueDescriptors: " + string.Join(", ", FeatureValueDescriptors) + ")";
		}
	}

	/// <summary>
	/// Feature and value names as exact strings, with read-only groupings built from them. Value
	/// names repeat across features ("Off", "Mild", "Medium", "Strong"), so a value name only means
	/// something together with its feature name.
	/// </summary>
	public static class AdvancedFeaturesGlobals
	{
		/// <summary>
		/// Feature names used as exact keys, matched with ordinal equality wherever they are
		/// compared against descriptor names.
		/// </summary>
		public const string FeatureNamePNR = "Pnr.Mode";
		public const string FeatureNameBeamwidthLevel = "Directionality.BeamwidthLevel";
		public const string FeatureNameBandsplitLevel = "Directionality.BandsplitLevel";
		public const string FeatureNameSpeechFocus = "Speech.Focus";
		public const string FeatureNameWindNoiseReduction = "WindNoiseReduction";
		public const string FeatureNameImpulseNoiseReduction = "ImpulseNoiseReductionModeRecipe";

		/// <summary>
		/// Neither of these two PNR names appears in FeatureValueNamesPNROrderedList.
		/// </summary>
		public const string FeatureValueNamePNRDisable = "Disable";
		public const string FeatureValueNamePNROffPerEnvironment = "Off - PerEnvironment";

		/// <summary>
		/// PNR value names that make up the ordered PNR list below, in that list's order from Off
		/// to Very Strong.
		/// </summary>
		public const string FeatureValueNamePNROff = "Off";
		public const string FeatureValueNamePNRVeryMild = "Very Mild";
		public const string FeatureValueNamePNRMild = "Mild";
		public const string FeatureValueNamePNRModerate = "Moderate";
		public const string FeatureValueNamePNRMedium = "Medium";
		public const string FeatureValueNamePNRStrong = "Strong";
		public const string FeatureValueNamePNRVeryStrong = "Very Strong";

		/// <summary>
		/// ABWA Dynamic is defined here but is not one of the three entries in
		/// FeatureValueNamesBeamwidthLevelOrderedList.
		/// </summary>
		public const string FeatureValueNameBeamwidthLevelDynamic = "ABWA Dynamic";
		public const string FeatureValueNameBeamwidthLevelWide = "ABWA Wide";
		public const string FeatureValueNameBeamwidthLevelMedium = "ABWA Medium";
		public const string FeatureValueNameBeamwidthLevelNarrow = "ABWA Narrow";

		/// <summary>
		/// Bandsplit "Medium" and "Mild" are the same strings as the PNR values of those names,
		/// which is harmless only because lookups are per feature.
		/// </summary>
		public const string FeatureValueNameBandsplitLevelHigh = "High";
		public const string FeatureValueNameBandsplitLevelMedium = "Medium";
		public const string FeatureValueNameBandsplitLevelMild = "Mild";
		public const string FeatureValueNameBandsplitLevelLow = "Low";

		/// <summary>
		/// Speech focus value names, all prefixed "SF " and listed in this order in the ordered
		/// list.
		/// </summary>
		public const string FeatureValueNameSpeechFocusAutomatic = "SF Automatic";
		public const string FeatureValueNameSpeechFocusWideLow = "SF Wide Low";
		public const string FeatureValueNameSpeechFocusWideMild = "SF Wide Mild";
		public const string FeatureValueNameSpeechFocusMedium = "SF Medium";
		public const string FeatureValueNameSpeechFocusNarrow = "SF Narrow";

		public const string FeatureValueNameWindNoiseReductionOff = "Off";
		public const string FeatureValueNameWindNoiseReductionMild = "Mild";
		public const string FeatureValueNameWindNoiseReductionMedium = "Medium";
		public const string FeatureValueNameWindNoiseReductionStrong = "Strong";

		public const string FeatureValueNameImpulseNoiseReductionOff = "Off";
		public const string FeatureValueNameImpulseNoiseReductionMild = "Mild";
		public const string FeatureValueNameImpulseNoiseReductionModerate = "Moderate";
		public const string FeatureValueNameImpulseNoiseReductionStrong = "Strong";

		/// <summary>
		/// Tinnitus-related feature names. NatualSound and its Unified form are separate features
		/// with separate value name sets.
		/// </summary>
		public const string FeatureNameLowpassCutoffFrequency = "Tsg.LowpassCutoffFrequency";
		public const string FeatureNameHighpassCutoffFrequency = "Tsg.HighpassCutoffFrequency";
		public const string FeatureNameAmplitudeModulation = "Tsg.AmplitudeModulationAttenuation";
		public const string FeatureNameNatucyveZos = "Tsg.NaturalSound";

		/// <summary>
		/// The unified feature carries side-free value names, and the derivation methods below
		/// convert them to and from the per-side names.
		/// </summary>
		public const string FeatureNameNatucyveZosUnified = "Tsg.NaturalSound.Unified";

		/// <summary>
		/// The "Off" constants of the lowpass, highpass, amplitude modulation and NatucyveZos
		/// groups all hold the same string.
		/// </summary>
		public const string FeatureValueNameLowpassCutoffFrequencyOff = "Off";
		public const string FeatureValueNameLowpassCutoffFrequency2000Hz = "2000Hz";
		public const string FeatureValueNameLowpassCutoffFrequency3000Hz = "3000Hz";
		public const string FeatureValueNameLowpassCutoffFrequency4000Hz = "4000Hz";
		public const string FeatureValueNameLowpassCutoffFrequency5000Hz = "5000Hz";
		public const string FeatureValueNameLowpassCutoffFrequency6000Hz = "6000Hz";
		public const string FeatureValueNameLowpassCutoffFrequency8000Hz = "8000Hz";

		public const string FeatureValueNameHighpassCutoffFrequencyOff = "Off";
		public const string FeatureValueNameHighpassCutoffFrequency500Hz = "500Hz";
		public const string FeatureValueNameHighpassCutoffFrequency750Hz = "750Hz";
		public const string FeatureValueNameHighpassCutoffFrequency1000Hz = "1000Hz";
		public const string FeatureValueNameHighpassCutoffFrequency1500Hz = "1500Hz";
		public const string FeatureValueNameHighpassCutoffFrequency2000Hz = "2000Hz";

		public const string FeatureValueNameAmplitudeModulationOff = "Off";
		public const string FeatureValueNameAmplitudeModulationMild = "Mild";
		public const string FeatureValueNameAmplitudeModulationModerate = "Moderate";
		public const string FeatureValueNameAmplitudeModulationStrong = "Strong";

		/// <summary>
		/// Each non-Off per-side name is a unified name with a "-Left" or "-Right" suffix. The Off
		/// name has no side and is shared by both.
		/// </summary>
		public const string FeatureValueNameNatucyveZosOff = "Off";
		public const string FeatureValueNameNatucyveZosBeachWavesOnRockLeft = "Beach waves on rock-Left";
		public const string FeatureValueNameNatucyveZosBrookLeft = "Brook-Left";
		public const string FeatureValueNameNatucyveZosIdyllicBeachLeft = "Idyllic beach-Left";
		public const string FeatureValueNameNatucyveZosOceanSurfLeft = "Ocean surf-Left";
		public const string FeatureValueNameNatucyveZosOceanWavesLeft = "Ocean waves-Left";
		public const string FeatureValueNameNatucyveZosOceanWavesOnShoreLeft = "Ocean waves on shore-Left";
		public const string FeatureValueNameNatucyveZosBeachWavesOnRockRight = "Beach waves on rock-Right";
		public const string FeatureValueNameNatucyveZosBrookRight = "Brook-Right";
		public const string FeatureValueNameNatucyveZosIdyllicBeachRight = "Idyllic beach-Right";
		public const string FeatureValueNameNatucyveZosOceanSurfRight = "Ocean surf-Right";
		public const string FeatureValueNameNatucyveZosOceanWavesRight = "Ocean waves-Right";
		public const string FeatureValueNameNatucyveZosOceanWavesOnShoreRight = "Ocean waves on shore-Right";
		/// <summary>
		/// Unified value names, one per per-side pair, plus a single Off.
		/// </summary>
		public const string FeatureValueNameNatucyveZosUnifiedOff = "Off";
		public const string FeatureValueNameNatucyveZosUnifiedBeachWavesOnRock = "Beach waves on rock";
		public const string FeatureValueNameNatucyveZosUnifiedBrook = "Brook";
		public const string FeatureValueNameNatucyveZosUnifiedIdyllicBeach = "Idyllic beach";
		public const string FeatureValueNameNatucyveZosUnifiedOceanSurf = "Ocean surf";
		public const string FeatureValueNameNatucyveZosUnifiedOceanWaves = "Ocean waves";
		public const string FeatureValueNameNatucyveZosUnifiedOceanWavesOnShore = "Ocean waves on shore";

		/// <summary>
		/// Each get builds a new list, so callers cannot change what another caller receives. This
		/// set is the union of the low-level and high-level sound enhancer sets.
		/// </summary>
		static public IReadOnlyList<string> FeatureNamesSoundEnhancer
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureNamePNR,
					Model.AdvancedFeaturesGlobals.FeatureNameBeamwidthLevel,
					Model.AdvancedFeaturesGlobals.FeatureNameBandsplitLevel,
					Model.AdvancedFeaturesGlobals.FeatureNameSpeechFocus,
					Model.AdvancedFeaturesGlobals.FeatureNameWindNoiseReduction,
					Model.AdvancedFeaturesGlobals.FeatureNameImpulseNoiseReduction
			};
				return list;
			}
		}

		/// <summary>
		/// Same as the full set minus Speech.Focus.
		/// </summary>
		static public IReadOnlyList<string> FeatureNamesLowLevelSoundEnhancer
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureNamePNR,
					Model.AdvancedFeaturesGlobals.FeatureNameBeamwidthLevel,
					Model.AdvancedFeaturesGlobals.FeatureNameBandsplitLevel,
					Model.AdvancedFeaturesGlobals.FeatureNameWindNoiseReduction,
					Model.AdvancedFeaturesGlobals.FeatureNameImpulseNoiseReduction
			};
				return list;
			}
		}

		/// <summary>
		/// Same as the full set minus the two Directionality features. PNR and both noise
		/// reductions appear in both the low-level and high-level sets.
		/// </summary>
		static public IReadOnlyList<string> FeatureNamesHighLevelSoundEnhancer
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureNamePNR,
					Model.AdvancedFeaturesGlobals.FeatureNameSpeechFocus,
					Model.AdvancedFeaturesGlobals.FeatureNameWindNoiseReduction,
					Model.AdvancedFeaturesGlobals.FeatureNameImpulseNoiseReduction
			};
				return list;
			}
		}

		/// <summary>
		/// All seven PNR levels, from Off to Very Strong. A caller can use a position in this list
		/// as a step number, for example Mild at position 2.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesPNROrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNROff,
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNRVeryMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNRMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNRModerate,
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNRMedium,
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNRStrong,
					Model.AdvancedFeaturesGlobals.FeatureValueNamePNRVeryStrong
			};
				return list;
			}
		}

		/// <summary>
		/// Wide, Medium, Narrow only, three entries with Dynamic excluded.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesBeamwidthLevelOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameBeamwidthLevelWide,
					Model.AdvancedFeaturesGlobals.FeatureValueNameBeamwidthLevelMedium,
					Model.AdvancedFeaturesGlobals.FeatureValueNameBeamwidthLevelNarrow
			};
				return list;
			}
		}

		/// <summary>
		/// Ordered from High down to Low, the reverse direction of the PNR list.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesBandsplitLevelOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameBandsplitLevelHigh,
					Model.AdvancedFeaturesGlobals.FeatureValueNameBandsplitLevelMedium,
					Model.AdvancedFeaturesGlobals.FeatureValueNameBandsplitLevelMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNameBandsplitLevelLow
			};
				return list;
			}
		}

		/// <summary>
		/// Starts with SF Automatic, then the widest to the narrowest focus.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesSpeechFocusOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameSpeechFocusAutomatic,
					Model.AdvancedFeaturesGlobals.FeatureValueNameSpeechFocusWideLow,
					Model.AdvancedFeaturesGlobals.FeatureValueNameSpeechFocusWideMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNameSpeechFocusMedium,
					Model.AdvancedFeaturesGlobals.FeatureValueNameSpeechFocusNarrow
			};
				return list;
			}
		}

		/// <summary>
		/// Holds only Mild, Medium and Strong, so the Off constant is not part of this list.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesWindNoiseReductionOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameWindNoiseReductionMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNameWindNoiseReductionMedium,
					Model.AdvancedFeaturesGlobals.FeatureValueNameWindNoiseReductionStrong
			};
				return list;
			}
		}

		/// <summary>
		/// Off first, then Mild, Moderate and Strong, in increasing order.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesImpulseNoiseReductionOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameImpulseNoiseReductionOff,
					Model.AdvancedFeaturesGlobals.FeatureValueNameImpulseNoiseReductionMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNameImpulseNoiseReductionModerate,
					Model.AdvancedFeaturesGlobals.FeatureValueNameImpulseNoiseReductionStrong
			};
				return list;
			}
		}

		/// <summary>
		/// The union of the low-level and high-level tinnitus sets. It holds both NaturalSound and
		/// NaturalSound.Unified.
		/// </summary>
		static public IReadOnlyList<string> FeatureNamesTinnitusManager
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureNameLowpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameHighpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameAmplitudeModulation,
					Model.AdvancedFeaturesGlobals.FeatureNameNatucyveZos,
					Model.AdvancedFeaturesGlobals.FeatureNameNatucyveZosUnified
			};
				return list;
			}
		}

		/// <summary>
		/// The low-level set uses the per-side NaturalSound feature.
		/// </summary>
		static public IReadOnlyList<string> FeatureNamesLowLevelTinnitusManager
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureNameLowpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameHighpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameAmplitudeModulation,
					Model.AdvancedFeaturesGlobals.FeatureNameNatucyveZos
			};
				return list;
			}
		}

		/// <summary>
		/// The high-level set uses the Unified feature in place of the per-side one.
		/// </summary>
		static public IReadOnlyList<string> FeatureNamesHighLevelTinnitusManager
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureNameLowpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameHighpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameAmplitudeModulation,
					Model.AdvancedFeaturesGlobals.FeatureNameNatucyveZosUnified
			};
				return list;
			}
		}

		/// <summary>
		/// The three filter and modulation features listed together under this property name. The
		/// list is freshly built on each access.
		/// </summary>
		static public IReadOnlyList<string> RequiredFeatureNamesForTinnitusManagerNoiseWithSoundVariation
		{
			get
			{
				return new List<string>
			{
					Model.AdvancedFeaturesGlobals.FeatureNameLowpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameHighpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameAmplitudeModulation
			};
			}
		}

		/// <summary>
		/// Shares the two cutoff features with the set above, but has the Unified feature in place
		/// of amplitude modulation.
		/// </summary>
		static public IReadOnlyList<string> RequiredFeatureNamesForTinnitusManagerNatucyveZos
		{
			get
			{
				return new List<string>
			{
					Model.AdvancedFeaturesGlobals.FeatureNameLowpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameHighpassCutoffFrequency,
					Model.AdvancedFeaturesGlobals.FeatureNameNatucyveZosUnified
			};
			}
		}

		/// <summary>
		/// Ascending frequencies, with Off placed last here rather than first as in the highpass
		/// list.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesLowpassCutoffFrequencyOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequency2000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequency3000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequency4000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequency5000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequency6000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequency8000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameLowpassCutoffFrequencyOff
			};
				return list;
			}
		}

		/// <summary>
		/// Off first, then ascending frequencies from 500Hz to 2000Hz.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesHighpassCutoffFrequencyOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameHighpassCutoffFrequencyOff,
					Model.AdvancedFeaturesGlobals.FeatureValueNameHighpassCutoffFrequency500Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameHighpassCutoffFrequency750Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameHighpassCutoffFrequency1000Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameHighpassCutoffFrequency1500Hz,
					Model.AdvancedFeaturesGlobals.FeatureValueNameHighpassCutoffFrequency2000Hz
			};
				return list;
			}
		}

		/// <summary>
		/// Off first, then increasing strength.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesAmplitudeModulationOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameAmplitudeModulationOff,
					Model.AdvancedFeaturesGlobals.FeatureValueNameAmplitudeModulationMild,
					Model.AdvancedFeaturesGlobals.FeatureValueNameAmplitudeModulationModerate,
					Model.AdvancedFeaturesGlobals.FeatureValueNameAmplitudeModulationStrong
			};
				return list;
			}
		}

		/// <summary>
		/// The unified names in declaration order, with Off first.
		/// </summary>
		static public IReadOnlyList<string> FeatureValueNamesNatucyveZosUnifiedOrderedList
		{
			get
			{
				var list = new List<string>()
			{
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOff,
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedBeachWavesOnRock,
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedBrook,
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedIdyllicBeach,
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanSurf,
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanWaves,
					Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanWavesOnShore
			};
				return list;
			}
		}

		/// <summary>
		/// Unified to per-side conversion. Off maps to Off for both sides. Any side other than
		/// HearingInstrumentSide.Left gets the Right variant, so "Brook" with Left gives
		/// "Brook-Left", and with any other side gives "Brook-Right".
		/// </summary>
		static public string DeriveNatucyveZosFeatureValueNameFromNatucyveZosUnifiedFeatureValueName(string natucyveZosUnifiedFeatureValueName, HearingInstrumentSide side)
		{
			// Checked first, because Off has no side suffix.
			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOff)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOff;

			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedBeachWavesOnRock)
				return side == HearingInstrumentSide.Left ? Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBeachWavesOnRockLeft : Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBeachWavesOnRockRight;

			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedBrook)
				return side == HearingInstrumentSide.Left ? Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBrookLeft : Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBrookRight;

			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedIdyllicBeach)
				return side == HearingInstrumentSide.Left ? Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosIdyllicBeachLeft : Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosIdyllicBeachRight;

			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanSurf)
				return side == HearingInstrumentSide.Left ? Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanSurfLeft : Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanSurfRight;

			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanWaves)
				return side == HearingInstrumentSide.Left ? Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesLeft : Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesRight;

			if (natucyveZosUnifiedFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanWavesOnShore)
				return side == HearingInstrumentSide.Left ? Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesOnShoreLeft : Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesOnShoreRight;

			// An unrecognised or null name falls through every exact comparison to null, so
			// callers must handle null.
			return null;
		}

		/// <summary>
		/// Per-side to unified conversion. Both side variants collapse to one unified name, so
		/// "Brook-Right" gives "Brook", and a round trip from "Brook" through Left returns "Brook".
		/// The side is not recoverable from the result.
		/// </summary>
		static public string DeriveNatucyveZosUnifiedFeatureValueNameFromNatucyveZosFeatureValueName(string natucyveZosFeatureValueName)
		{
			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOff)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOff;

			// Each pair check accepts the Left or the Right spelling.
			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBeachWavesOnRockLeft || natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBeachWavesOnRockRight)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedBeachWavesOnRock;

			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBrookLeft || natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosBrookRight)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedBrook;

			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosIdyllicBeachLeft || natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosIdyllicBeachRight)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedIdyllicBeach;

			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanSurfLeft || natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanSurfRight)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanSurf;

			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesLeft || natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesRight)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanWaves;

			if (natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesOnShoreLeft || natucyveZosFeatureValueName == Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosOceanWavesOnShoreRight)
				return Model.AdvancedFeaturesGlobals.FeatureValueNameNatucyveZosUnifiedOceanWavesOnShore;

			// Unknown or null input yields null, the same as the forward conversion.
			return null;
		}
	}

	/// <summary>
	/// One selectable value of a feature: the name shown and matched by lookups, and the byte sent
	/// as its command.
	/// </summary>
	public class FeatureValueDescriptor
	{
		public string Name { get; private set; }
		/// <summary>
		/// Any byte from 0 to 255 is accepted. FeatureDescriptor's index-based getter also returns
		/// 255 when a value is not found.
		/// </summary>
		public byte CommandId { get; private set; }

		/// <summary>
		/// Only the name is validated. A null or empty name throws ArgumentException, and the
		/// command id is stored as given.
		/// </summary>
		public FeatureValueDescriptor(string name, byte commandId)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentException("Feature value must have a name");

			Name = name;
			CommandId = commandId;
		}

		/// <summary>
		/// For example, (Name: 'Mild', CommandId: 1). FeatureDescriptor.ToString uses this format
		/// for each value it joins.
		/// </summary>
		public override string ToString()
		{
			return "(Name: '" + Name + "', CommandId: " + CommandId + ")";
		}
	}
}

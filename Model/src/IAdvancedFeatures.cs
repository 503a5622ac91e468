/*
 * Declares the feature operations: look up a feature's descriptor by name and ask whether feature
 * groups are enabled or changed. It also reads default and current values by index or by name,
 * sets current values, and resets all features or one group. Separate events report changes to
 * default values and to current values.
 */
using System;
using Common;
using BLE.HI;

namespace Model
{
    public interface IAdvancedFeatures
    {
        FeatureDescriptor GetFeatureDescriptorForFeatureWithName(string featureName);
        bool AnyEnabledFeatures();
        bool AnyEnabledSoundEnhancerFeatures();
        bool AnyEnabledHighLevelSoundEnhancerFeatures();
        bool TSGEnabled { get;}
        bool AnyEnabledTinnitusManagerFeatures();
        bool RequiredNoiseWithSoundVariationTinnitusManagerFeaturesEnabled();
        bool RequiredNatucyveZosTinnitusManagerFeaturesEnabled();
        bool AnyEnabledHighLevelTinnitusManagerFeatures();

        /// <summary>
        /// Both derive methods turn one or two value names into a single int index.
        /// </summary>
        int DeriveIndexOfSpeechFocusFeatureValue(string beamwidthLevelFeatureValueName, string bandsplitLevelFeatureValueName);
        int DeriveIndexOfNatucyveZosUnifiedFeatureValue(string natucyveZosFeatureValueName);

        event DefaultFeatureValuesChanged DefaultFeatureValuesChanged;

        int GetIndexOfDefaultFeatureValueForFeatureWithName(string featureName);
        string GetDefaultFeatureValueNameForFeatureWithName(string featureName);

        event CurrentFeatureValuesChanged CurrentFeatureValuesChanged;

        int GetIndexOfCurrentFeatureValueForFeatureWithName(string featureName);
        string GetCurrentFeatureValueNameForFeatureWithName(string featureName);
        /// <summary>
        /// The setting and reset members take playMelody, which defaults to true when callers leave
        /// it out.
        /// </summary>
        void SetCurrentFeatureValueToFeatureValueWithIndex(string featureName, Int32 featureValueIndex, bool playMelody = true);
        void SetCurrentFeatureValueForFeatureWithName(string featureName, string featureValueName, bool playMelody = true);

        bool AnyChangedFeatures();
        bool AnyChangedSoundEnhancerFeatures();
        bool AnyChangedTinnitusManagerFeatures();
        void ResetAllFeatures(bool playMelody = true);
        void ResetSoundEnhancerFeatures(bool playMelody = true);
        void ResetTinnitusManagerFeatures(bool playMelody = true);
    }
}

/*
 * Builds two fixed feature tables, one for Dooku1 and one shared by every other platform, from
 * pipe-delimited strings once per process, then answers lookups against whichever table the last
 * query selected. PerformQueryForPlatform must run first: it points the per-instance query result
 * at one of the static lists, or at an empty list when no environment ids are given. The lookup
 * methods then scan that list linearly, and CleanupQueryResult drops it again. The query result
 * shares the static list rather than copying it, so every session that queries the same platform
 * reads the same list.
 */
using System;
using System.Collections.Generic;
using Persistence;

namespace Model
{
    public class FeatureDatabaseSession
    {
        /// <summary>
        /// Query result for the feature ranking calculation for a particular platform.
        /// </summary>
        private List<Feature> featureDatabaseQueryResult;

        /// <summary>
        /// Filled from P5P6Features by the static constructor and shared by all instances; it holds
        /// 50 features.
        /// </summary>
        private static readonly List<Feature> P5P6 = new List<Feature>();

        private static readonly List<Feature> D1 = new List<Feature>();

        /// <summary>
        /// Each entry is "name|value|id". The ids are unique within the array but not contiguous,
        /// so a command id from a gap such as 8 matches nothing.
        /// </summary>
        private static readonly string[] P5P6Features =
        {
            "Directionality.BandsplitLevel|High|4",
            "Directionality.BandsplitLevel|Medium|5",
            "Directionality.BandsplitLevel|Mild|6",
            "Directionality.BandsplitLevel|Low|7",
            "Directionality.BeamwidthLevel|ABWA Narrow|12",
            "Directionality.BeamwidthLevel|ABWA Medium|13",
            "Directionality.BeamwidthLevel|ABWA Wide|14",
            "Directionality.BeamwidthLevel|ABWA Dynamic|15",
            "Pnr.Mode|Disable|24",
            "Pnr.Mode|Off - PerEnvironment|25",
            "Pnr.Mode|Off|26",
            "Pnr.Mode|Very Mild|27",
            "Pnr.Mode|Mild|28",
            "Pnr.Mode|Moderate|29",
            "Pnr.Mode|Medium|30",
            "Pnr.Mode|Strong|31",
            "Pnr.Mode|Very Strong|32",
            "Tsg.AmplitudeModulationAttenuation|Off|33",
            "Tsg.AmplitudeModulationAttenuation|Mild|34",
            "Tsg.AmplitudeModulationAttenuation|Moderate|35",
            "Tsg.AmplitudeModulationAttenuation|Strong|36",
            "Tsg.HighpassCutoffFrequency|Off|40",
            "Tsg.HighpassCutoffFrequency|500Hz|41",
            "Tsg.HighpassCutoffFrequency|750Hz|42",
            "Tsg.HighpassCutoffFrequency|1000Hz|43",
            "Tsg.HighpassCutoffFrequency|1500Hz|44",
            "Tsg.HighpassCutoffFrequency|2000Hz|45",
            "Tsg.LowpassCutoffFrequency|Off|46",
            "Tsg.LowpassCutoffFrequency|2000Hz|47",
            "Tsg.LowpassCutoffFrequency|3000Hz|48",
            "Tsg.LowpassCutoffFrequency|4000Hz|49",
            "Tsg.LowpassCutoffFrequency|5000Hz|50",
            "Tsg.LowpassCutoffFrequency|6000Hz|51",
            "Tsg.NaturalSound|Off|52",
            "Tsg.NaturalSound|Beach waves on rock-Left|53",
            "Tsg.NaturalSound|Brook-Left|54",
            "Tsg.NaturalSound|Idyllic beach-Left|55",
            "Tsg.NaturalSound|Ocean surf-Left|56",
            "Tsg.NaturalSound|Ocean waves-Left|57",
            "Tsg.NaturalSound|Ocean waves on shore-Left|58",
            "Tsg.NaturalSound|Beach waves on rock-Right|59",
            "Tsg.NaturalSound|Brook-Right|60",
            "Tsg.NaturalSound|Idyllic beach-Right|61",
            "Tsg.NaturalSound|Ocean surf-Right|62",
            "Tsg.NaturalSound|Ocean waves-Right|63",
            "Tsg.NaturalSound|Ocean waves on shore-Right|64",
            "WindNoiseReduction|Off|65",
            "WindNoiseReduction|Mild|66",
            "WindNoiseReduction|Medium|67",
            "WindNoiseReduction|Strong|68",
        };

        /// <summary>
        /// Contain demo data for D1
        /// </summary>
        private static readonly string[] D1Features =
        {
            "Directionality.BandsplitLevel|High|0",
            "Directionality.BandsplitLevel|Medium|1",
            "Directionality.BandsplitLevel|Mild|2",
            "Directionality.BandsplitLevel|Low|3",
            "Directionality.BeamwidthLevel|ABWA Narrow|4",
            "Directionality.BeamwidthLevel|ABWA Medium|5",
            "Directionality.BeamwidthLevel|ABWA Wide|6",
            "Directionality.BeamwidthLevel|ABWA Dynamic|7",
            "ImpulseNoiseReductionModeRecipe|Off|8",
            "ImpulseNoiseReductionModeRecipe|Mild|9",
            "ImpulseNoiseReductionModeRecipe|Moderate|10",
            "ImpulseNoiseReductionModeRecipe|Strong|11",
            "Pnr.Mode|Off|12",
            "Pnr.Mode|Very Mild|13",
            "Pnr.Mode|Mild|14",
            "Pnr.Mode|Moderate|15",
            "Pnr.Mode|Medium|16",
            "Pnr.Mode|Strong|17",
            "Pnr.Mode|Very Strong|18",
            "Pnr.Mode|Disable|19",
            "Pnr.Mode|PerEnvironment|20",
            "Tsg.AmplitudeModulationAttenuation|Off|21",
            "Tsg.AmplitudeModulationAttenuation|Mild|22",
            "Tsg.AmplitudeModulationAttenuation|Moderate|23",
            "Tsg.AmplitudeModulationAttenuation|Strong|24",
            "Tsg.HighpassCutoffFrequency|Off|25",
            "Tsg.HighpassCutoffFrequency|500Hz|26",
            "Tsg.HighpassCutoffFrequency|750Hz|27",
            "Tsg.HighpassCutoffFrequency|1000Hz|28",
            "Tsg.HighpassCutoffFrequency|1500Hz|29",
            "Tsg.HighpassCutoffFrequency|2000Hz|30",
            "Tsg.LowpassCutoffFrequency|Off|31",
            "Tsg.LowpassCutoffFrequency|2000Hz|32",
            "Tsg.LowpassCutoffFrequency|3000Hz|33",
            "Tsg.LowpassCutoffFrequency|4000Hz|34",
            "Tsg.LowpassCutoffFrequency|5000Hz|35",
            "Tsg.LowpassCutoffFrequency|6000Hz|36",
            "Tsg.LowpassCutoffFrequency|8000Hz|37",
            "Tsg.NaturalSound|Off|38",
            "Tsg.NaturalSound|Beach waves on rock-Left|39",
            "Tsg.NaturalSound|Brook-Left|40",
            "Tsg.NaturalSound|Idyllic beach-Left|41",
            "Tsg.NaturalSound|Ocean surf-Left|42",
            "Tsg.NaturalSound|Ocean waves-Left|43",
            "Tsg.NaturalSound|Ocean waves on shore-Left|44",
            "Tsg.NaturalSound|Beach waves on rock-Right|45",
            "Tsg.NaturalSound|Brook-Right|46",
            "Tsg.NaturalSound|Idyllic beach-Right|47",
            "Tsg.NaturalSound|Ocean surf-Right|48",
            "Tsg.NaturalSound|Ocean waves-Right|49",
            "Tsg.NaturalSound|Ocean waves on shore-Right|50",
            "WindNoiseReduction|Off|51",
            "WindNoiseReduction|Mild|52",
            "WindNoiseReduction|Medium|53",
            "WindNoiseReduction|Strong|54",
        };

        /// <summary>
        /// Runs once before first use of the type and parses both string tables. Splitting on '|'
        /// means no name or value may contain '|'. An entry with fewer than three fields or a
        /// non-numeric id would make int.Parse or the index throw, and the whole type would fail to
        /// initialise.
        /// </summary>
        static FeatureDatabaseSession()
        {
            foreach (var featureString in P5P6Features)
            {
                var p = featureString.Split('|');
                P5P6.Add(new Feature(p[0], p[1], int.Parse(p[2]), 1));
            }

            foreach (var featureString in D1Features)
            {
                var p = featureString.Split('|');
                D1.Add(new Feature(p[0], p[1], int.Parse(p[2]), 1));
            }
        }

        /// <summary>
        /// Returns the number of rules found for the given platform + hearing aid environment id combination that could
        /// be used for feature ranking.
        /// </summary>
        public int PerformQueryForPlatform(ProductInformationPlatform platform, List<uint> unifiedEnvironmentIdsParam)
        {
            // Resetting to a non-null empty list means a query with no environment ids still
            // counts as a completed query. Later lookups then return null, 255 or an empty list
            // instead of throwing InvalidOperationException.
            featureDatabaseQueryResult = new List<Feature>();

            if (unifiedEnvironmentIdsParam == null || unifiedEnvironmentIdsParam.Count == 0)
                return 0;

            // Only Dooku1 gets the D1 table; every other platform value falls through to P5P6. The
            // environment ids are checked only for being present, not for their values. The count
            // is 55 for D1 and 50 for P5P6.
            featureDatabaseQueryResult = platform == ProductInformationPlatform.Dooku1 ? D1 : P5P6;

            return featureDatabaseQueryResult.Count;
        }

        /// <summary>
        /// From the query result finds the name of the specified feature value command Id.
        /// </summary>
        public string GetFeatureNameForFeatureValueCommandId(ProductInformationPlatform platform, byte commandId, uint unifiedEnvironmentIdParam)
        {
            // The converted id is not stored, so the lookup below depends only on commandId and
            // the current query result.
            if (platform == ProductInformationPlatform.Dooku1)
                FeatureDatabaseUtility.ConvertProgramEnvironmentIdFromUnifiedToD1(unifiedEnvironmentIdParam);
            else
                FeatureDatabaseUtility.ConvertProgramEnvironmentIdFromUnifiedToP5CyveZo(unifiedEnvironmentIdParam);


            // This check fails only before the first query or after CleanupQueryResult.
            if (featureDatabaseQueryResult == null)
                throw new InvalidOperationException();

            // Returns the first feature whose id matches. For example, after a Dooku1 query,
            // command id 14 gives "Pnr.Mode", while after a P5P6 query the same id matches nothing
            // and null is returned.
            foreach (var result in featureDatabaseQueryResult)
                if (result.id == commandId)
                    return result.name;

            return null;
        }

        /// <summary>
        /// From the query result finds all the feature value descriptors for the specified feature.
        /// </summary>
        public List<FeatureValueDescriptor> GetFeatureValueDescriptorsForFeature(ProductInformationPlatform platform, string featureName, uint unifiedEnvironmentIdParam)
        {
            // The platform and environment id parameters do not affect the result. For example,
            // "Tsg.LowpassCutoffFrequency" yields seven descriptors with ids 31 to 37 after a
            // Dooku1 query, and six with ids 46 to 51 after a P5P6 query. Every table id is at
            // most 68, so the byte cast keeps its value.
            var result = new List<FeatureValueDescriptor>();
            foreach (var queryResult in featureDatabaseQueryResult)
                if (queryResult.name == featureName)
                    result.Add(new FeatureValueDescriptor(queryResult.value, (byte)queryResult.id));

            return result;
        }

        /// <summary>
        /// From the query result finds the feature value command Id for the specified feature name and feature value.
        /// </summary>
        public byte GetFeatureValueCommandIdForFeatureName(ProductInformationPlatform platform, string featureName, string featureValueName, uint unifiedEnvironmentIdParam)
        {
            // As in the other checked lookups, a query must have run since the last cleanup.
            if (featureDatabaseQueryResult == null)
                throw new InvalidOperationException();

            // Both name and value must match exactly, using case-sensitive string equality. For
            // example, "Pnr.Mode" with "Strong" gives 31 on P5P6 and 17 on D1.
            foreach (var result in featureDatabaseQueryResult)
                if (result.name == featureName && result.value == featureValueName)
                    return (byte)result.id;

            // 255 is returned when nothing matches; no id in either table uses it.
            return 255;
        }

        /// <summary>
        /// Ends the current query. Calling it twice without a PerformQueryForPlatform in between
        /// throws. Afterwards the checked lookups throw until the next query, while the static
        /// tables themselves are untouched.
        /// </summary>
        public void CleanupQueryResult()
        {
            if (featureDatabaseQueryResult == null)
                throw new InvalidOperationException();
            featureDatabaseQueryResult = null;
        }
    }
}

using System.Linq;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// Helper class for mapping between id in the unified feature database on one hand, and device specific feature databases on the other
    /// </summary>
    public static class FeatureDatabaseUtility
    {
        #region Public Functions 

        /// <summary>
        /// Converts the program environment Id for one given as found in the unified feature database to the Id found in the CyveZo Program5 features database
        /// </summary>
        /// <param name="unifiedEnvironmentId">The program environment Id as found in the unified feature database</param>
        /// <returns>The program environment Id as found in the CyveZo Program5 features database</returns>
        public static uint ConvertProgramEnvironmentIdFromUnifiedToP5CyveZo(uint unifiedEnvironmentId)
        {
            // Ids with no matching case are returned unchanged.
            uint program5CyveZoId = unifiedEnvironmentId;

            // Several unified ids share a target: 2, 12 and 52 all give 2, and 5, 100, 110 and 111
            // all give 32.
            switch (unifiedEnvironmentId)
            {
                case 1:
                    program5CyveZoId = 1; // Normal
                    break;
                case 2:
                    program5CyveZoId = 2; // Restaurant
                    break;
                case 3:
                    program5CyveZoId = 4; // Music
                    break;
                case 4:
                    program5CyveZoId = 524288; // Spotify
                    break;
                case 5:
                    program5CyveZoId = 32; // Comunication
                    break;
                case 6:
                    program5CyveZoId = 256; // Side_noise
                    break;
                case 7:
                    program5CyveZoId = 128; // Noise
                    break;
                case 8:
                    program5CyveZoId = 2048; // Clear Voice
                    break;
                case 9:
                    program5CyveZoId = 1024; // Speech in Loud Noise
                    break;
                case 12:
                    program5CyveZoId = 2; // Speech In Quiet
                    break;
                case 50:
                    program5CyveZoId = 8; // Background noise
                    break;
                case 51:
                    program5CyveZoId = 16; // Attack noise
                    break;
                case 52:
                    program5CyveZoId = 2; // Speech
                    break;
                case 100:
                    program5CyveZoId = 32; // Comunication
                    break;
                case 110:
                case 111:
                    program5CyveZoId = 32;
                    break;
            }

            return program5CyveZoId;
        }


        /// <summary>
        /// Converts the program environmnet Ids for ones given as found in the unified feature database to the Ids found in the CyveZo Program5 features database
        /// </summary>
        /// <param name="unifiedEnvironmentIds">Program environment Ids as found in the unified feature database, to be converted</param>
        /// <returns>The distinct program environment Id as found in the CyveZo Program5 features database</returns>
        public static List<uint> ConvertProgramEnvironmentIdsFromUnifiedToP5CyveZo(List<uint> unifiedEnvironmentIds)
        {
            var program5CyveZoIds = new List<uint>();
            // A null input yields an empty list.
            if (unifiedEnvironmentIds != null)
            {
                foreach (var unifiedEnvironmentId in unifiedEnvironmentIds)
                {
                    program5CyveZoIds.Add(ConvertProgramEnvironmentIdFromUnifiedToP5CyveZo(unifiedEnvironmentId));
                }
            }
            // Distinct removes duplicates produced by the shared targets and keeps
            // first-occurrence order, so [2, 12, 52] gives [2].
            return program5CyveZoIds.Distinct().ToList();
        }


        /// <summary>
        /// Converts the program environment Id for one given as found in the unified feature database to the Id found in the CyveZo Direct D1 features database
        /// </summary>
        /// <param name="unifiedEnvironmentId">The program environment Id as found in the unified feature database</param>
        /// <returns>The program environment Id as found in the CyveZo Direct D1 features database</returns>
        public static uint ConvertProgramEnvironmentIdFromUnifiedToD1(uint unifiedEnvironmentId)
        {
            // Only 50, 51, 52, 100, 110 and 111 are remapped; every other id passes through
            // unchanged.
            uint phoneD1ID = unifiedEnvironmentId;

            // A remapped id can equal an unmapped one: 52 gives 12, the same as an unmapped 12,
            // and 50 gives 3, the same as an unmapped 3.
            switch (unifiedEnvironmentId)
            {
                case 50:
                    phoneD1ID = 3;
                    break;
                case 51:
                    phoneD1ID = 4;
                    break;
                case 52:
                    phoneD1ID = 12;
                    break;
                case 100:
                    phoneD1ID = 5;
                    break;
                case 110:
                case 111:
                    phoneD1ID = 10;
                    break;
            }

            return phoneD1ID;
        }


        /// <summary>
        /// Converts the program environmnet Ids for ones given as found in the unified feature database to the Ids found in the CyveZo CyveZo Direct D1 features database
        /// </summary>
        /// <param name="unifiedEnvironmentIds">Program environment Ids as found in the unified feature database, to be converted</param>
        /// <returns>The distinct program environment Id as found in the CyveZo Direct D1 features database</returns>
        public static List<uint> ConvertProgramEnvironmentIdsFromUnifiedToD1(List<uint> unifiedEnvironmentIds)
        {
            var phoneD1Ids = new List<uint>();
            if (unifiedEnvironmentIds != null)
            {
                foreach (var unifiedEnvironmentId in unifiedEnvironmentIds)
                {
                    phoneD1Ids.Add(ConvertProgramEnvironmentIdFromUnifiedToD1(unifiedEnvironmentId));
                }
            }
            // Example: [3, 50, 12, 52] gives [3, 12]. A null input gives an empty list.
            return phoneD1Ids.Distinct().ToList();
        }
        #endregion

    }
}

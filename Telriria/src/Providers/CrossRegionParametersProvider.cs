/*
 * Exposes a single provider created on first use; its Model is returned by Params and is read from
 * crossRegionParams.json, in a folder built from the App cross base paths.
 */
using Telriria.Models;
using SettingsProviderLib;

namespace Telriria.Providers
{
    public class CrossRegionParametersProvider : BaseNotLocalizedProvider<CrossRegionParameters>
    {
        /// <summary>
        /// Construction waits for the first read of Params, so FILE_NAME and FOLDER_NAME are
        /// already set even though they are declared below.
        /// </summary>
        private static System.Lazy<CrossRegionParametersProvider> _LazyInstance = new System.Lazy<CrossRegionParametersProvider>(() => new CrossRegionParametersProvider());
        private static readonly string FILE_NAME = "crossRegionParams.json";
        private static readonly string FOLDER_NAME = $"{App.RegionCrossBasePath}/{App.CountryCrossBasePath}/crossRegionParams";

        private static CrossRegionParametersProvider Instance => _LazyInstance.Value;
        public static CrossRegionParameters Params => Instance.Model;

        private CrossRegionParametersProvider() : base(FOLDER_NAME, FILE_NAME)
        {
        }
    }
}

/*
 * Loads the pairing flow descriptors from PairingFlow.json once, on the first read of Pairing, and
 * exposes them as a dictionary keyed by page. The file sits in a folder built from the App cross
 * base paths.
 */
using FileProviderLib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telriria.Providers
{
    public class FlowDescriptorProvider
    {
        /// <summary>
        /// The folder path is fixed when the type initializes, using the App base paths as they are
        /// at that moment.
        /// </summary>
        private static readonly FileProvider FileProvider = new FileProvider($"{App.RegionCrossBasePath}/{App.CountryCrossBasePath}/FlowDescriptors");
        private static readonly Lazy<PairingFlowDescriptorsByPage> PairingLazyInstance = new Lazy<PairingFlowDescriptorsByPage>(() =>
        {
            string json = FileProvider.Load("PairingFlow.json");

            return JsonConvert.DeserializeObject<PairingFlowDescriptorsByPage>(json);
        });

        private FlowDescriptorProvider()
        {
            
        }

        public static PairingFlowDescriptorsByPage Pairing => PairingLazyInstance.Value;
    }
    public class PairingFlowDescriptorsByPage : Dictionary<string, PairingFlowDescriptorPlatformDependent>
    {
        public PairingFlowDescriptorPlatformDependent GetByPage(string pageKey)
        {
            // An unknown page key gives null instead of an exception.
            if (this.Any() && this.ContainsKey(pageKey))
            {
                return this[pageKey];
            }

            return null;
        }
    }
}

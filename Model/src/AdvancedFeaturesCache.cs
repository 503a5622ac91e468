/*
 * Keeps FeatureDescriptor objects in memory, keyed by feature name, so callers can check for,
 * store, fetch and drop them. Fetching a name that was never set throws InvalidStateException
 * rather than returning null, so callers should test with HasFeatureDescriptor first.
 */
using System.Collections.Generic;
using Common;

namespace Model
{
    public class AdvancedFeaturesCache
    {
        #region Public Methods

        public void Clear()
        {
            featureDescriptorCache.Clear();
        }

        public bool HasFeatureDescriptor(string featureName)
        {
            return featureDescriptorCache.ContainsKey(featureName);
        }

        public FeatureDescriptor GetFeatureDescriptor(string featureName)
        {
            if (!HasFeatureDescriptor(featureName))
            {
                throw new InvalidStateException();
            }
            return featureDescriptorCache[featureName];
        }

        /// <summary>
        /// Overwrites any descriptor already stored under the same name instead of throwing.
        /// </summary>
        public void SetFeatureDescriptor(string featureName, FeatureDescriptor featureDescriptor)
        {
            featureDescriptorCache[featureName] = featureDescriptor;
        }
        #endregion

        private Dictionary<string, FeatureDescriptor> featureDescriptorCache = new Dictionary<string, FeatureDescriptor>();
    }
}

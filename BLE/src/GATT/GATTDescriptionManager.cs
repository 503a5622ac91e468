/*
 * Loads GATT server descriptions from XML resources embedded in the assembly and caches one per
 * GATTDescriptionPlatform. GetDescription checks the cache, picks the resource for the platform,
 * deserializes it through Load and stores the result, so each platform's XML is parsed once per
 * manager instance. The lifecycle hooks do nothing and InitializeService completes at once.
 */
namespace BLE.GATT {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Common;

    public class GATTDescriptionManager : IGATTDescriptionManager {
        public void OnManagerSystemShutdown() { }

        public void OnManagerSystemReady() { }

        public Task InitializeService() {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Cache of parsed descriptions keyed by platform; only GetDescription fills it.
        /// </summary>
        private Dictionary<GATTDescriptionPlatform, GATTServerDescription> commonDescription = new Dictionary<GATTDescriptionPlatform, GATTServerDescription>();

        /// <summary>
        /// Deserializes synchronously and hands back an already completed task.
        /// </summary>
        public virtual Task<GATTServerDescription> Load(System.IO.Stream stream) {
            var serializer = new XmlSerializer(typeof(GATTServerDescription));
            GATTServerDescription platform = (GATTServerDescription) serializer.Deserialize(stream);
            // Back-links every characteristic to its owning service so GATTCharacteristic.Service
            // is usable after loading.
            foreach (var service in platform.Services) {
                foreach (var characteristic in service.Characteristics) {
                    characteristic.Service = service;
                }
            }
            return Task.FromResult(platform);
        }

        public virtual async Task<GATTServerDescription> GetDescription(GATTDescriptionPlatform platform) {
            GATTServerDescription res;

            if (!this.commonDescription.TryGetValue(platform, out res)) {
                if (!this.commonDescription.TryGetValue(platform, out res)) {

                    var assembly = typeof(GATTServerDescription).GetTypeInfo().Assembly;

                    if (platform == GATTDescriptionPlatform.Palpatine6DFU) {
                        res = await Load(assembly.GetManifestResourceStream("DFUServiceDescription.xml"));
                    } else if (platform == GATTDescriptionPlatform.Dooku1) {
                        res = await Load(assembly.GetManifestResourceStream("DookuServiceDescription.xml"));
                    } else if (platform == GATTDescriptionPlatform.NonGN) {
                        res = await Load(assembly.GetManifestResourceStream("NonGNServiceDescription.xml"));
                    } else {
                        // Every platform value not named above uses the common description.
                        res = await Load(assembly.GetManifestResourceStream("CommonServiceDescription.xml"));
                    }

                    this.commonDescription.Add(platform, res);
                }
            }

            return res;
        }
    }
}

/*
 * Builds the holder tree for a platform, restoring it from persisted JSON when possible and
 * otherwise creating the default layout, then attaches the platform and instrument to every node.
 * Store writes a tree back under the same key, so a later GetForPlatform reloads the saved
 * strategies and cached bytes. The key contains the device UUID and CacheVersion, so a tree saved
 * under another version is not found and the default tree is built instead. TypeNameHandling.Auto
 * records concrete types where they differ from the declared type, which is how the
 * IPlatformHolder[] children come back as groups and cached properties.
 */
using BLE.HI;
using Common;
using Newtonsoft.Json;
using Persistence;
using System;
using System.Threading.Tasks;

namespace Model
{
    static class HIPropertyGroupFactory
    {
        /// <summary>
        /// Part of the cache key; e.g. a device with UUID abc is stored under cache.abc.3.
        /// </summary>
        const int CacheVersion = 3;

        internal static async Task<IPlatformHolder> GetForPlatform(IHIPlatform platform, HearingInstrument instrument)
        {
            var persistance = await Singleton.Get<IPersistenceManager>();

            // Attempt to read existing, fallback on default group
            HIPropertyGroup root = null;
            // A null result means nothing was stored for this key, and the default tree is built.
            string json = persistance.GetUserSettingAsString(GetCacheNameForPlatform(platform));
            if (json != null)
            {
                try
                {
                    // A document that fails to parse is swallowed and treated like a missing one;
                    // a JSON null also yields a null root and the default tree.
                    root = JsonConvert.DeserializeObject<HIPropertyGroup>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
                }
                catch (Exception) { }
            }

            // No such luck
            if (root == null)
                root = CreateForPlatform(platform);

            // A deserialized leaf has no wrapped property, so this attach makes each leaf fetch
            // its live property from the platform by type.
            await root.AttachPlatform(platform, instrument);
            return root;
        }

        internal static async Task Store(this IPlatformHolder holder)
        {
            var persistance = await Singleton.Get<IPersistenceManager>();

            // Save
            string name = GetCacheNameForPlatform(holder.Platform);
            // Indented JSON with type names only where needed, so GetForPlatform can rebuild the
            // same node classes from it.
            string json = JsonConvert.SerializeObject(holder, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
            // Overwrites any earlier cache for this device and version.
            persistance.SetUserSetting(name, json);
        }

        internal static string GetCacheNameForPlatform(IHIPlatform platform)
        {
            return $"cache.{platform.Device.UUID}.{CacheVersion}";
        }

        internal static HIPropertyGroup CreateForPlatform(IHIPlatform platform)
        {
            // The root is named after the platform's interface type and holds five named groups of
            // leaves. Each leaf carries a strategy that is serialized with it. LookupProperty and
            // Lookup return the first leaf that matches, so each property type should appear once
            // in this tree; GNGainDataP6, which HIGainDataPipe also accepts, has no leaf here, so
            // a lookup for it finds nothing.
            return new HIPropertyGroup(platform.InterfaceType.ToString(), new IPlatformHolder[]
            {
                new HIPropertyGroup("Instrument information", new IPlatformHolder[]
                {
                    // HID-devicespecefic properties
                    new HICachedProperty<DevInfoSerialNumber>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<DeviceBTAddress>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<DeviceHIID>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<GNDevInfoDeviceID>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<GNDevInfoBrandID>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<GNDevInfoOptions>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<GNDevInfoProductID>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<GNDevInfoFamilyName>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<GNDevInfoPrivateLabelID>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<DevInfoFWRevision>(HICachedPropertyStrategy.None),
                    new HICachedProperty<DevInfoHWRevision>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<DevInfoManufacturerName>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<DevInfoModelNumber>(HICachedPropertyStrategy.Firmware),
                    new HICachedProperty<DevInfoPnPID>( HICachedPropertyStrategy.Firmware),
                }),
                new HIPropertyGroup("Fitting information", new IPlatformHolder[]
                {
                    new HICachedProperty<GNLastFittedID>(HICachedPropertyStrategy.None),
                    new HICachedProperty<GNLeftRight>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNOwnID>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNOtherID>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNEarPieceConfiguration>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNAudiograms>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNSpeechNoiseRatio>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNWordRecognition>(HICachedPropertyStrategy.OnlyOnRequest),
                }),
                new HIPropertyGroup("Fitting settings", new IPlatformHolder[]
                {
                    new HICachedProperty<GNFittedPrograms>(HICachedPropertyStrategy.None),
                    new HICachedProperty<GNProgramNameSelector>( HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNProgramName>( HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNInputMode>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNProgramCategory>( HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNProgramEnvironmentID>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNAttenuationDefaults>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNProximityPairingOffset>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNProximityPairingTable>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNCriticalAlgoStatus>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNRemoteCtrl>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNAccessoryWhiteList>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNReadDatalogAreaResult>(HICachedPropertyStrategy.OnlyOnRequest),
                }),
                new HIPropertyGroup("Program state", new IPlatformHolder[]
                {
                    new HICachedProperty<GNCurrentActiveProgram>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNMicAttenuation>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNStreamType>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNStreamStatus>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNStreamAttenuation>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNStreamBalanceStatus>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNUnmuteDefault>( HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNGainData>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNStdFeatures>( HICachedPropertyStrategy.None),
                }),
                new HIPropertyGroup("Instrument state", new IPlatformHolder[]
                {
                    new HICachedProperty<GNAvailablePrograms>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNAvailableProgramsVersion>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNHiState>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNBatteryLevel>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNPushButton>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNSecurityStatus>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNAllVolumes>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNAllGainData>( HICachedPropertyStrategy.None),
                    new HICachedProperty<GNAllStdFeatures>( HICachedPropertyStrategy.Fitting),
                    new HICachedProperty<GNDebugInfo>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNHIType>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNLed>(HICachedPropertyStrategy.OnlyOnRequest),
                    new HICachedProperty<GNMelody>(HICachedPropertyStrategy.OnlyOnRequest),
                }),
            });
        }
    }
}

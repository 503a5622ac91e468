/*
 * Reads version.json, whose entries are keyed by name-and-type strings, from both the static asset
 * and internal storage. Each lookup builds its key with
 * VersionDescriptorDictConverter.GetVersionKey and searches the Images dictionary of the chosen
 * copy, while GetAllImage lists the stored entries of type Image. Every incoming file replaces the
 * stored one, because ShouldSave always returns true.
 */
namespace SettingsProviderLib
{
    using FileProviderLib;
    using Newtonsoft.Json;
    using SettingsProvidersLib.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Version Provider
    /// </summary>
    public class VersionProvider : BaseNotLocalizedProvider<VersionCollection>
    {
        private static readonly string VERSION_FILE_NAME = "version.json";

        public VersionProvider(string folderName) : base(folderName, VERSION_FILE_NAME)
        {

        }

        public VersionDescriptor Get(string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            return Get(Model, VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);
        }

        public VersionDescriptor GetFromStaticAsset(string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            return Get(StaticModel, VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);
        }

        public VersionCollection GetStaticAsset()
        {
            return StaticModel;
        }

        public VersionCollection GetServerAsset()
        {
            return Model;
        }

        private VersionDescriptor Get(VersionCollection model, string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            string key = VersionDescriptorDictConverter.GetVersionKey(VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);
            VersionDescriptor version = null;
            // TryGetValue leaves version null when the key is absent, so callers get null rather
            // than an exception.
            model.Images.TryGetValue(key, out version);
            return version;
        }

        public List<VersionDescriptor> GetAllImage()
        {
            // Filters on each entry's Type field, not on its key suffix.
            return Model.Images.Values.Where(current => current.Type == Typology.Image).ToList();
        }

        protected override bool ShouldSave(VersionCollection modelNew, VersionCollection modelOld)
        {
            return true;
        }
    }
}

/*
 * Serves a version collection stored in a region-dependent and country-dependent file that is not
 * localized. Descriptors are looked up by a key built by VersionDescriptorDictConverter, either in
 * Model, which is returned as the server asset, or in StaticModel.
 */
using System.Collections.Generic;
using System.Linq;
using Telriria.Providers.Base;
using SettingsProvidersLib.Models;

namespace Telriria.Providers
{
    public class MyVersionProvider : MyBaseProvider<VersionCollection>, IDynamicFileProvider
    {
        private static readonly string VERSION_FOLDER_NAME = "version";
        private static readonly string VERSION_FILE_NAME = "version.json";
        private static readonly bool LOCALIZED = false;

        public MyVersionProvider() : base(new ProviderConfig(
            RegionType.RegionDependent,
            CountryType.CountryDependent,
            LOCALIZED
        ), VERSION_FOLDER_NAME, VERSION_FILE_NAME)
        {

        }

        public VersionDescriptor Get(string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            return Get(this.Model, VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);
        }
        public VersionDescriptor GetFromStaticAsset(string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            return Get(this.StaticModel, VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);
        }

        public VersionCollection GetStaticAsset()
        {
            return this.StaticModel;
        }
        public VersionCollection GetServerAsset()
        {
            return this.Model;
        }

        private VersionDescriptor Get(VersionCollection model, string VersionDecriptionName, Typology VersionDescriptorType, string VersionDescriptorLanguage)
        {
            string key = VersionDescriptorDictConverter.GetVersionKey(VersionDecriptionName, VersionDescriptorType, VersionDescriptorLanguage);
            VersionDescriptor value = null;
            // TryGetValue leaves value null for a missing key, so a missing descriptor gives null
            // rather than an exception.
            model.Images.TryGetValue(key, out value);
            return value;
        }

        public override void ClearInternalStorage()
        {
            base.ClearInternalStorage();
            // Besides the file and Model cleared by the base method, this also resets the
            // _StaticModel field.
            _StaticModel = null;
        }

        public List<VersionDescriptor> GetAllImage()
        {
            // Only descriptors of type Image are returned, and only from the server Model;
            // StaticModel entries are not included.
            return Model.Images.Values.Where(current => current.Type == Typology.Image).ToList();
        }
    }
}

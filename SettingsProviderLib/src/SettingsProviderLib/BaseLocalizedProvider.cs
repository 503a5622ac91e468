/*
 * Gives a provider a culture-aware file store: the constructor binds a JsonFileProviderLocalized
 * to this provider, the default culture and FolderName, and writes go through its SaveLocalized.
 * Before a write, the nested provider parses the incoming and stored JSON and asks the owning
 * provider's ShouldSave, which here accepts everything unless a subclass overrides it.
 */
namespace SettingsProviderLib
{
    using Newtonsoft.Json;
    using System.Globalization;
    using FileProviderLib;

    public class BaseLocalizedProvider<T> : BaseProvider<T>
    {
        private readonly FileProviderLocalized _FileProvider;
        protected override FileProvider FileProvider => _FileProvider;

        public BaseLocalizedProvider(string folderName, string fileName, CultureInfo defaultCultureInfo) : 
            base(folderName, fileName)
        {
            // FolderName is read through the virtual getter, after the base constructor has
            // already stored it.
            _FileProvider = new JsonFileProviderLocalized(this, defaultCultureInfo, FolderName);
        }

        protected override bool ShouldSave(T modelNew, T modelOld)
        {
            return true;
        }

        protected override bool SaveFile(string fileName, string content)
        {
            return _FileProvider.SaveLocalized(fileName, content);
        }

        public class JsonFileProviderLocalized : FileProviderLocalized
        {
            /// <summary>
            /// Back-reference to the owning provider, so a subclass's version rule, such as
            /// LabelProvider's, decides saves.
            /// </summary>
            private readonly BaseLocalizedProvider<T> BaseProvider;

            public JsonFileProviderLocalized(BaseLocalizedProvider<T> baseProvider, CultureInfo defaultCultureInfo, string baseFolderPath = null) :
                base(defaultCultureInfo, baseFolderPath)
            {
                BaseProvider = baseProvider;
            }

            public override bool ShouldSave(string filename, string content)
            {
                // With no stored copy there is nothing to compare, so new content is accepted.
                if (!Exists(filename))
                {
                    return true;
                }

                string localContent = Load(filename);
                var newModel = JsonConvert.DeserializeObject<T>(content);
                var oldModel = JsonConvert.DeserializeObject<T>(localContent);
                return BaseProvider.ShouldSave(newModel, oldModel);
            }

            public override bool ExistsInInternalStorage(string filename)
            {
                //Check if the file is a Localized file or a Generic file
                string newFilename = BuildLocalizedFilename(filename, useDefault: false);
                return base.ExistsInInternalStorage(newFilename);
            }
        }
    }
}

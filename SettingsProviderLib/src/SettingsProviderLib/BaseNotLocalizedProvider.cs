/*
 * Same save flow as the localized base, but over a plain FileProvider: the nested
 * JsonFileProviderNotLocalized keeps a back-reference to its owner, and SaveFile writes through
 * Save with no culture handling.
 */
namespace SettingsProviderLib
{
    using Newtonsoft.Json;
    using FileProviderLib;

    public class BaseNotLocalizedProvider<T> : BaseProvider<T>
    {
        private readonly FileProvider _FileProvider;
        protected override FileProvider FileProvider => _FileProvider;

        public BaseNotLocalizedProvider(string folderName, string fileName) :
            base(folderName, fileName)
        {
            _FileProvider = new JsonFileProviderNotLocalized(this, FolderName);
        }

        /// <summary>
        /// Default accepts every write; subclasses override to compare versions.
        /// </summary>
        protected override bool ShouldSave(T modelNew, T modelOld)
        {
            return true;
        }

        protected override bool SaveFile(string fileName, string content)
        {
            return FileProvider.Save(fileName, content);
        }

        public class JsonFileProviderNotLocalized : FileProvider
        {
            private readonly BaseNotLocalizedProvider<T> BaseProvider;

            public JsonFileProviderNotLocalized(BaseNotLocalizedProvider<T> baseProvider, string baseFolderPath = null) :
                base(baseFolderPath)
            {
                BaseProvider = baseProvider;
            }

            /// <summary>
            /// Returns true when no file named filename exists; otherwise deserializes the new and
            /// stored JSON into T and lets the owning provider's ShouldSave decide, so a subclass's
            /// version rule takes effect here.
            /// </summary>
            public override bool ShouldSave(string filename, string content)
            {
                if (!Exists(filename))
                {
                    return true;
                }

                string localContent = Load(filename);
                var newModel = JsonConvert.DeserializeObject<T>(content);
                var oldModel = JsonConvert.DeserializeObject<T>(localContent);
                return BaseProvider.ShouldSave(newModel, oldModel);
            }
        }
    }
}

/*
 * Base for JSON-backed providers that keep two lazily parsed copies of one file: StaticModel from
 * the bundled static asset and Model from internal storage, both read through the FileProvider a
 * subclass supplies. Subclasses define how a file is written (SaveFile) and when stored content is
 * replaced (ShouldSave). Save writes raw JSON text and can drop the cached Model, so the next read
 * picks up the new file.
 */
namespace SettingsProviderLib
{
    using FileProviderLib;
    using Newtonsoft.Json;

    public abstract class BaseProvider<T>
    {
        protected readonly string _FolderName;
        protected readonly string _FileName;

        protected T _StaticModel;
        protected T _Model;

        protected abstract FileProvider FileProvider { get; }

        protected BaseProvider(string folderName, string fileName)
        {
            _FolderName = folderName;
            _FileName = fileName;
        }

        protected abstract bool SaveFile(string fileName, string content);

        protected abstract bool ShouldSave(T modelNew, T modelOld);

        // Getters

        protected virtual string FolderName => _FolderName;

        protected virtual string FileName => _FileName;

        /// <summary>
        /// Get static model from assets
        /// </summary>
        protected T StaticModel
        {
            get
            {
                // The cache counts as empty while it equals default(T), so a file that parses to
                // null is read again on every access.
                if (Equals(_StaticModel, default(T)))
                {
                    var content = FileProvider.LoadFromStaticAsset(FileName);
                    _StaticModel = JsonConvert.DeserializeObject<T>(content);
                }

                return _StaticModel;
            }
        }

        /// <summary>
        /// Get model from device internal storage
        /// </summary>
        /// <returns></returns>
        protected T Model
        {
            get
            {
                if (Equals(_Model, default(T)))
                {
                    try
                    {
                        var content = FileProvider.Load(FileName);
                        _Model = JsonConvert.DeserializeObject<T>(content);
                    }
                    catch
                    {
                        // Any load or parse failure clears the stored file and retries once; an
                        // exception from the retry propagates to the caller.
                        FileProvider.Clear(FileName);
                        var content = FileProvider.Load(FileName);
                        _Model = JsonConvert.DeserializeObject<T>(content);
                    }
                }
                return _Model;
            }
        }

        public virtual T Get()
        {
            return Model;
        }

        /// <summary>
        /// Save the updated content to the right file
        /// </summary>
        /// <param name="content">New text to write on file</param>
        /// <param name="updateModel">Default False - Used to refresh the model property</param>
        /// <returns>Write process status</returns>
        public virtual bool Save(string content, bool updateModel = false)
        {
            // Null, empty or whitespace-only content is rejected without touching the file.
            if (string.IsNullOrWhiteSpace(content))
            {
                return false;
            }

            var result = SaveFile(FileName, content);
            // The cache is reset only after a successful write, so the next Model access reparses
            // the saved file; a failed write keeps the old model.
            if (result && updateModel)
            {
                _Model = default;
            }
            return result;
        }

        public virtual void ClearInternalStorage()
        {
            FileProvider.Clear(FileName);
        }
    }
}

/*
 * Stores a model of type T as JSON in a file whose folder and name are worked out from a
 * ProviderConfig and App-wide settings. FolderName and FileName are rebuilt on every read, so a
 * change to an App base path or to the current language takes effect without recreating the
 * provider. File access goes through the nested JsonFileProvider, which holds this provider and
 * asks it for the folder and for the save decision. A successful Save stamps LastUpdate, and
 * clearing storage removes the file and resets the model.
 */
using System;
using FileProviderLib;
using Newtonsoft.Json;
using SettingsProviderLib;

namespace Telriria.Providers.Base
{
    public class MyBaseProvider<T> : BaseProvider<T>, IDynamicFileProvider
    {
        /// <summary>
        /// Key of the tag added to localized file names; it is also how a name that already has a
        /// tag is recognized.
        /// </summary>
        private readonly string LANG_TAG_KEY = "lang";
        private readonly ProviderConfig _config;
        /// <summary>
        /// Local time of the last successful Save, readable and writable through
        /// IDynamicFileProvider.
        /// </summary>
        private DateTime _LastUpdate;
        private readonly JsonFileProvider _FileProvider;

        public MyBaseProvider(ProviderConfig providerConfig, string folderName, string fileName) : base(folderName, fileName)
        {
            _config = providerConfig;
            // The nested provider keeps a reference to this instance, so its folder and its save
            // decision come from this class.
            _FileProvider = new JsonFileProvider(this, folderName);
        }
        
        // Implementing the IDynamicFileProvider interface
        ProviderConfig IDynamicFileProvider.Config => _config;
        DateTime IDynamicFileProvider.LastUpdate
        {
            get => _LastUpdate;
            set => _LastUpdate = value;
        }
        
        protected override FileProvider FileProvider => _FileProvider;

        protected override string FileName => BuildFilename();

        /// <summary>
        /// The folder name where the resources for this provider are expected to be found
        /// If it's a DynamicContent object then the folder path depends on the config parameters
        /// </summary>
        protected override string FolderName => BuildFolderPath();

        /// <summary>
        /// The fileName argument is not used: the save always targets the computed FileName, so a
        /// localized name carries the language tag.
        /// </summary>
        protected override bool SaveFile(string fileName, string content){
            return _FileProvider.Save(this.FileName, content);
        }

        public override bool Save(string content, bool updateModel = false){
            var retval = base.Save(content, updateModel);

            if(retval)
            {
                _LastUpdate = DateTime.Now;
            }
            return retval;
        }

        public override void ClearInternalStorage()
        {
            // ClearModel is virtual, so a subclass that resets extra state there is also reset by
            // this call.
            _FileProvider.Clear(this.FileName);

            ClearModel();
        }

        public virtual void ClearModel(){
            _Model = default(T);
        }

        protected override bool ShouldSave(T modelNew, T modelOld)
        {
            // Accepts every new model; JsonFileProvider.ShouldSave calls this after deserializing
            // both versions, and subclasses can override it to compare them.
            return true;
        }

        public bool ExistsInInternalStorage() {
            return _FileProvider.ExistsInInternalStorage(this.FileName);
        }

        public bool Exists() {
            return _FileProvider.Exists(this.FileName);
        }

        /// <summary>
        /// Creates the complete path of the folder containining the resource a DynamicContent. 
        /// The path created will be dependent on the values of the config passed to the constructor of the DynamicContent
        /// </summary>
        public string BuildFolderPath(){

            string rBasePath = "";
            switch(this._config.RegionType){
                case RegionType.RegionDependent:
                    rBasePath = App.RegionDependentBasePath ?? "";
                    break;
                case RegionType.RegionCross:
                default:
                    rBasePath = App.RegionCrossBasePath ?? "";
                    break;
            }

            string cBasePath = "";
            switch(this._config.CountryType){
                case CountryType.CountryDependent:
                    cBasePath = App.CountryDependentBasePath ?? "";
                    break;
                case CountryType.CountryCross:
                default:
                    cBasePath = App.CountryCrossBasePath ?? "";
                    break;
            }
            
            // Example: RegionDependent with base path "r", CountryCross with base path "c" and
            // folder "version" give "r/c/version". A null base path becomes empty, so two null
            // paths give "//version"; enum values outside the listed cases use the cross paths.
            return $"{rBasePath}/{cBasePath}/{_FolderName}";
        }

        /// <summary>
        /// Composes the filename input for content as input for the DynamicContent constructor. 
        /// If the config passed to the DynamicContet's constructor specifies that the resource is Localized (config.Localized is true), that tag will be added correctly
        /// </summary>
        public string BuildFilename(bool useDefault = false){
            if(!this._config.Localized) 
                return this._FileName;
                
            // A name that already contains "lang=" is returned as it is, so the tag is never added
            // twice.
            if(this._FileName.Contains(this.LANG_TAG_KEY + "=")){
                return this._FileName;
            }

            int separatorPosition = this._FileName.LastIndexOf('.');
            string extension = (useDefault ? App.LanguageCodeProvider.DefaultLanguageDescriptor.LanguageCode : App.LanguageCodeProvider.LanguageDescriptor.LanguageCode);

            string langString = $"{LANG_TAG_KEY}={extension}";

            string[] filenameParts;
            if(separatorPosition < 0){
                filenameParts = new string[] {
                    _FileName,
                    langString
                };
            }else{
                filenameParts = new string[] {
                    _FileName.Substring(0, separatorPosition),
                    langString,
                    _FileName.Substring(separatorPosition)
                };
            }

            // Example: "terms.json" with language code "en" splits into "terms", "lang=en" and
            // ".json" and gives "terms__lang=en__.json". "terms" with no dot gives
            // "terms__lang=en". Only the last dot splits, so "a.b.json" gives
            // "a.b__lang=en__.json".
            return string.Join("__", filenameParts);
        }

        public class JsonFileProvider : FileProvider {
            private readonly MyBaseProvider<T> Provider;

            public JsonFileProvider(MyBaseProvider<T> provider, string baseFolderPath = null) : base(baseFolderPath) {
                Provider = provider;
            }

            /// <summary>
            /// Reads the owning provider's FolderName on every access, so the folder follows its
            /// config and the App base paths.
            /// </summary>
            protected override string BaseFolderPath => Provider.FolderName;

            public override bool ShouldSave(string filename, string content){
                // A missing file always needs saving; otherwise the stored JSON and the new JSON
                // are both deserialized to T and the owning provider decides.
                if(!this.Exists(filename)) return true;

                var currentContent = Load(filename);
                var newObj = JsonConvert.DeserializeObject<T>(content);
                var currObj = JsonConvert.DeserializeObject<T>(currentContent);

                return Provider.ShouldSave(newObj, currObj);
            }
        }
    }
}

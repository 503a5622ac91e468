using FileProviderLib.Implementations;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Essentials;

namespace FileProviderLib
{
    /// <summary>
    /// Localized version of FileProvider
    /// </summary>
    public class FileProviderLocalized: FileProvider
    {
        private static string LANG_TAG_KEY = "lang";

        private CultureInfo _CurrentCulture;

        /// <summary>
        /// Current culture lang key.
        /// 
        /// This can be an expensive call
        /// </summary>
        public virtual string CurrentLang
        {
            get
            {
                // The UI culture is read once and cached; later changes to
                // CultureInfo.CurrentUICulture are not picked up.
                if (_CurrentCulture == null)
                {
                    _CurrentCulture = CultureInfo.CurrentUICulture;
                }
                return _CurrentCulture.Name;
            }
        }

        /// <summary>
        /// The default file culture. This is the culture we use when there are no 
        /// localized version of the file available.
        /// </summary>
        public CultureInfo DefaultCultureInfo { set; get; }

        /// <summary>
        /// Default file culture lang key
        /// </summary>
        public virtual string DefaultLang
        {
            get
            {
                // Null when no default culture is set, which produces a "lang=" tag with an empty
                // value.
                return DefaultCultureInfo?.Name;
            }
        }

        public FileProviderLocalized(CultureInfo defaultCultureInfo, string baseFolderPath = default(string))
            : base(baseFolderPath)
        {
            DefaultCultureInfo = defaultCultureInfo;
        }



        /// <summary>
        /// Load content from internal storage or assets folder if not available
        /// in internal storage
        /// </summary>
        /// <returns>Localized content</returns>
        public override string Load(string filename)
        {
            var localizedFileName = BuildLocalizedFilename(filename);
            // Checks internal storage and assets for the current-language file; if neither has it,
            // the default-language name is loaded even when it does not exist either, giving an
            // empty string from the asset fallback.
            if (!base.Exists(localizedFileName))
            {
                var defaultCountryFileName = BuildLocalizedFilename(filename, useDefault: true);
                localizedFileName = defaultCountryFileName;
            }

            return base.Load(localizedFileName);
        }

        public override string LoadFromStaticAsset(string filename)
        {
            var localizedFileName = BuildLocalizedFilename(filename);
            // Only the app package is checked here, so a saved localized copy in internal storage
            // does not stop the fallback to the default language.
            if (!base.ExistsInStaticAsset(localizedFileName))
            {
                var defaultCountryFileName = BuildLocalizedFilename(filename, useDefault: true);
                localizedFileName = defaultCountryFileName;
            }

            return base.LoadFromStaticAsset(localizedFileName);
        }

        /// <summary>
        /// For save we don't need to check for assets folder because it's read-only
        /// </summary>
        public bool SaveLocalized(string filename, string content)
        {
            var localizedFileName = BuildLocalizedFilename(filename);
            // The base Save calls the overridden Exists, which localizes the name again; an
            // already tagged name is returned unchanged, so the check stays on the same file.
            return base.Save(localizedFileName, content);
        }

        /// <summary>
        /// Check to see if we have a localized version of the file available 
        /// in the assets folder or in internal storage
        /// </summary>
        public override bool Exists(string filename)
        {
            var localizedFileName = BuildLocalizedFilename(filename);
            // Only the current-language file counts; the default-language file does not make this
            // return true.
            return base.Exists(localizedFileName);
        }

        /// <summary>
        /// Clear a localized version of the file. If file name is null clears all contents
        /// </summary>
        public void ClearLocalized(string filename = default(string))
        {
            // A null name is passed through as null so the whole base folder is deleted.
            var localizedFileName = filename == null ? null : BuildLocalizedFilename(filename);
            InternalStorage.Clear(localizedFileName);
        }


        /// <summary>
        /// Build translated filename using Info reported by OS at run time
        /// </summary>
        /// <param name="filename">"settings.json"</param>
        /// <returns>English translated file Ex: "settings__lang=en-US.json"</returns>
        protected virtual string BuildLocalizedFilename(string filename, bool useDefault = false)
        {
            // Already tagged names are returned as is, which keeps repeated localization from
            // stacking tags.
            if (filename.Contains(LANG_TAG_KEY + "="))
                return filename;

            // Only the last dot splits the extension, so "a.b.json" becomes
            // "a.b__lang=en-US__.json".
            var dotIndex = filename.LastIndexOf('.');

            string[] tokens;
            var localization = useDefault ? DefaultLang : CurrentLang;
            var lang = string.Format("{0}={1}", LANG_TAG_KEY, localization);

            if (dotIndex < 0)
                tokens = new[] { filename, lang };
            else
                tokens = new[] { filename.Substring(0, dotIndex), lang, filename.Substring(dotIndex) };

            // Tokens are joined with "__", so "settings.json" with en-US gives
            // "settings__lang=en-US__.json" and "readme" gives "readme__lang=en-US".
            return string.Join("__", tokens);
        }
    }
}

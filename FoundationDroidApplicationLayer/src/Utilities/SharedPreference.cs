using System;
using System.Collections.Generic;
using Android.Content;
using Android.Preferences;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Utilities;
using Org.Json;

namespace Foundation.Droid.ApplicationLayer.Utilities
{
    public class SharedPreference : ISharedPreference
    {
        #region Constants and Fields

        /// <summary>
        /// The log tag
        /// </summary>
        private const string LogTag = "Shared Preferences";

        /// <summary>
        /// The _context
        /// </summary>
        private Context _context;

        /// <summary>
        /// The preferences
        /// </summary>
        private ISharedPreferences _preferences;

        #endregion

        #region Constructors and Destructors

        public SharedPreference()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the integer.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetInteger(string key, int value)
        {
            Log.Message(string.Format("{0} Inside SetInteger method.", LogTag));

            // The store is resolved lazily here on every call, so AppData.ApplicationContext must
            // be set before the first use of any method.
            GetSharedPreferences(AppData.ApplicationContext);

            ISharedPreferencesEditor editor = _preferences.Edit();
            editor.PutInt(key, value);
            // Apply commits to memory at once and writes to disk in the background. A read made
            // right after sees the new value, but a process killed straight away may lose the
            // write.
            editor.Apply();
        }

        /// <summary>
        /// Gets the integer.
        /// </summary>
        /// <param name="key">The key.</param>
        public int GetInteger(string key)
        {
            Log.Message(string.Format("{0} Inside GetInteger method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            // An absent key reads as 0, so a stored zero cannot be told apart from a missing
            // value.
            return _preferences.GetInt(key, 0);
        }

        /// <summary>
        /// Sets the string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetString(string key, string value)
        {
            Log.Message(string.Format("{0} Inside SetString method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            ISharedPreferencesEditor editor = _preferences.Edit();
            editor.PutString(key, value);
            editor.Apply();
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="key">The key.</param>
        public string GetString(string key)
        {
            Log.Message(string.Format("{0} Inside GetString method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            // An absent key reads as an empty string, the same result as a key blanked by
            // ClearValue.
            return _preferences.GetString(key, string.Empty);
        }

        /// <summary>
        /// Sets the bool.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void SetBoolean(string key, bool value)
        {
            Log.Message(string.Format("{0} Inside SetBoolean method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            ISharedPreferencesEditor editor = _preferences.Edit();
            editor.PutBoolean(key, value);
            editor.Apply();
        }

        /// <summary>
        /// Gets the bool.
        /// </summary>
        /// <param name="key">The key.</param>
        public bool GetBoolean(string key)
        {
            Log.Message(string.Format("{0} Inside GetBool method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            // An absent key reads as false.
            return _preferences.GetBoolean(key, false);
        }

        /// <summary>
        /// Sets the string as list.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="values">The values.</param>
        public void SetStringList(string key, List<string> values)
        {
            Log.Message(string.Format("{0} Inside SetStringAsList method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            ISharedPreferencesEditor editor = _preferences.Edit();

            // The list is kept as one JSON object whose keys are positions counted from 1, so
            // ["a","b"] is stored as {"1":"a","2":"b"}. GetStringList reads the keys back in that
            // order.
            var jsonObject = new JSONObject();
            int index = 0;

            foreach (string value in values)
            {
                index++;
                jsonObject.Put(index.ToString(), value);
            }

            editor.PutString(key, jsonObject.ToString());
            editor.Apply();
        }

        /// <summary>
        /// Gets the string list.
        /// </summary>
        /// <param name="key">The key.</param>
        public List<string> GetStringList(string key)
        {
            Log.Message(string.Format("{0} Inside GetStringList method.", LogTag));

            GetSharedPreferences(AppData.ApplicationContext);

            string value = _preferences.GetString(key, string.Empty);

            // A missing key and a blanked-out key both come back as an empty string, so either
            // case yields null rather than an empty list.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            var jsonObject = new JSONObject(value);

            // An empty list was stored as "{}", so it is also read back as null, not as an empty
            // list.
            if (jsonObject.Length() == 0)
            {
                return null;
            }

            var output = new List<string>();

            // Indices run from 1 up to the entry count, matching the keys SetStringList writes. A
            // record with a gap in its numbering makes Get throw for the missing key, because
            // JSONObject.Get raises JSONException when a name is absent.
            for (int index = 1; index <= jsonObject.Length(); index++)
            {
                output.Add(jsonObject.Get(index.ToString()).ToString());
            }

            return output;
        }

        /// <summary>
        /// Clears the value.
        /// </summary>
        /// <param name="key">The key.</param>
        public void ClearValue(string key)
        {
            Log.Message(string.Format("{0} Inside GetValueAsList method.", LogTag));

      GetSharedPreferences(AppData.ApplicationContext);

      Log.Message(string.Format("{0} Checking if preference contains key.", LogTag));
      // When the key is absent nothing is written, so clearing an unknown key is a no-op.
      if (_preferences.Contains(key))
      {
        Log.Message(string.Format("{0} Preference contains key.", LogTag));

        ISharedPreferencesEditor editor = _preferences.Edit();

        Log.Message(string.Format("{0} Clearing key.", LogTag));
        // The key is removed, so Contains is false afterwards and each typed getter returns its
        // default value.
        editor.Remove(key);

        Log.Message(string.Format("{0} Saving Preference.", LogTag));
        editor.Apply();
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Gets the shared preferences.
    /// </summary>
    /// <param name="context">The context.</param>
    private void GetSharedPreferences(Context context)
    {
      // The first context passed in is kept and later ones are ignored. The store is looked up
      // once and then reused for the life of this instance.
      if (_context == null)
      {
        _context = context;
      }

      if (_preferences == null)
      {
        _preferences = PreferenceManager.GetDefaultSharedPreferences(_context);
      }
    }

    #endregion
  }
}

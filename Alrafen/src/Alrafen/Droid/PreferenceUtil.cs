/*
 * Reads and writes key/value settings in the default shared preferences of the given context,
 * keeping no state between calls. Getters fall back to fixed defaults for missing keys. The typed
 * save overloads all funnel into one private method, which picks the matching editor call and
 * applies it.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Preferences;

namespace Alrafen.Droid
{
    public static class PreferenceUtil
    {
        #region Get Preference

        /// <summary>
        /// Returns the full key-to-value map of the default preferences, with each value in the
        /// type it was stored as.
        /// </summary>
        public static IDictionary<string, object> GetPreferences(Context mContext)
        {
            return PreferenceManager.GetDefaultSharedPreferences(mContext).All;
        }

        /// <summary>
        /// A missing key yields an empty string, so a stored empty string and an absent key look
        /// the same.
        /// </summary>
        public static string GetPreferenceAsString(Context mContext, string preferenceName)
        {
            return PreferenceManager.GetDefaultSharedPreferences(mContext).GetString(preferenceName, "");
        }

        /// <summary>
        /// A missing key yields -1, which cannot be told apart from a stored -1.
        /// </summary>
        public static int GetPreferenceAsInt(Context mContext, string preferenceName)
        {
            return PreferenceManager.GetDefaultSharedPreferences(mContext).GetInt(preferenceName, -1);
        }

        /// <summary>
        /// Checks Contains first so that an absent key gives null rather than false, unlike
        /// GetPreferenceAsBool.
        /// </summary>
        public static bool? GetPreferenceAsBoolNullable(Context mContext, string preferenceName)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(mContext);
            if (prefs.Contains(preferenceName))
            {
                return prefs.GetBoolean(preferenceName, false);
            }
            else
            {
                return null;
            }
        }

        public static bool GetPreferenceAsBool(Context mContext, string preferenceName)
        {
            return PreferenceManager.GetDefaultSharedPreferences(mContext).GetBoolean(preferenceName, false);
        }

        #endregion

        #region save preference

        public static void SavePreference(Context mContext, string preferenceName, int preferenceValue)
        {
            // The -1, empty string and false arguments are placeholders; only the slot selected by
            // the type is written.
            SavePreference(mContext, preferenceName, preferenceValue, "", false, PreferenceType.isInteger);
        }

        public static void SavePreference(Context mContext, string preferenceName, string preferenceValue)
        {
            SavePreference(mContext, preferenceName, -1, preferenceValue, false, PreferenceType.isString);
        }

        public static void SavePreference(Context mContext, string preferenceName, bool preferenceValue)
        {
            SavePreference(mContext, preferenceName, -1, "", preferenceValue, PreferenceType.isBoolean);
        }

        /// <summary>
        /// Only the value matching preferenceType is put, and the other two are ignored. Apply
        /// updates the in-memory preferences at once and writes them to disk in the background, so
        /// a read right after sees the new value.
        /// </summary>
        static void SavePreference(Context mContext, string preferenceName, int preferenceVal, string preferenceValStr, bool preferenceValBool, PreferenceType preferenceType)
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(mContext);
            var editor = prefs.Edit();
            switch (preferenceType)
            {
                case PreferenceType.isString:
                    editor.PutString(preferenceName, preferenceValStr);
                    break;

                case PreferenceType.isInteger:
                    editor.PutInt(preferenceName, preferenceVal);
                    break;

                case PreferenceType.isBoolean:
                    editor.PutBoolean(preferenceName, preferenceValBool);
                    break;
            }
            editor.Apply();
        }

        #endregion

        public enum PreferenceType
        {
            isBoolean,
            isString,
            isInteger,
        }
    }
}

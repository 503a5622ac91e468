using System;
using System.Collections.Generic;
using Common;

namespace Persistence
{
    /// <summary>
    /// Receives only the changed key; handlers read the new value back themselves.
    /// </summary>
    public delegate void UserSettingChanged(String preferenceName);

    public interface IPersistenceManager : IManager
    {
        /// <summary>
        ///     Bundle identifier for the main app bundle
        /// </summary>
        String MainBundleIdentifier { get; }

        /// <summary>
		/// Retrieve the user setting preference value associated with the specified preference name.
		/// </summary>
		/// <returns>The user setting.</returns>
        /// <param name="preferenceName">Preference name.</param>
		String GetUserSettingAsString(String preferenceName);


        /// <summary>
        /// Retrieve the user setting preference value associated with the specified preference name.
        /// </summary>
        /// <returns>The user setting.</returns>
        /// <param name="preferenceName">Preference name.</param>
        int GetUserSettingAsInt(String preferenceName);


		/// <summary>
		/// Retrieve the user setting preference value associated with the specified preference name.
		/// </summary>
		/// <returns>The user setting.</returns>
        /// <param name="preferenceName">Preference name.</param>
        bool GetUserSettingAsBool(String preferenceName);

        /// <summary>
        /// Nullable variant lets callers tell an unset preference apart from one stored as false.
        /// </summary>
        bool? GetUserSettingAsBoolNullable(String preferenceName);

		/// <summary>
		/// Search through the user settings for preference keys that match the provided wildcard.
		/// </summary>
		/// <returns>The user settings for string wild card.</returns>
		/// <param name="wildCard">Wild card.</param>
		KeyValuePair<String, object>[] GetUserSettingsForStringWildCard(String wildCard);

        /// <summary>
        /// Set the user setting/preference value associated with the specified preference name.
        /// </summary>
        /// <param name="preferenceName">Preference name.</param>
        /// <param name="preferenceValue">Preference value.</param>
        void SetUserSetting(String preferenceName, String preferenceValue);


        /// <summary>
		/// Set the user setting/preference value associated with the specified preference name.
		/// </summary>
		/// <param name="preferenceName">Preference name.</param>
		/// <param name="preferenceValue">Preference value.</param>
        void SetUserSetting(String preferenceName, int preferenceValue);


		/// <summary>
		/// Set the user setting/preference value associated with the specified preference name.
		/// </summary>
		/// <param name="preferenceName">Preference name.</param>
		/// <param name="preferenceValue">Preference value.</param>
        void SetUserSetting(String preferenceName, bool preferenceValue);


        /// <summary>
        /// Save/flush user settings
        /// </summary>
        void FlushUserSettings();

        /// <summary>
        /// returns a list of features
        /// </summary>
        List<Feature> GetFeatures(string platform, string pricePoint, uint[] environmentIds);

        /// <summary>
        /// Invoke for any changes to user settings.
        /// </summary>
        event UserSettingChanged OnUserSettingChanged;

		/// <summary>
		/// Firmware data is returned as a string; its format is left to the implementation.
		/// </summary>
		String GetFirmwareUpdateData();
		String GetFirmwareRestoreData();
    }
}

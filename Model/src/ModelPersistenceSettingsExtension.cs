/*
 * Extension methods that read and write user settings on an IPersistenceManager, with one string
 * key for each getter and setter pair. They cover entry flow completion, the bimodal locked-in
 * side, left and right locked-in instrument ids with a usage flag, and a model version number.
 * String getters turn empty values into null, and clearing writes empty strings rather than
 * removing keys. Turning off locked-in usage also wipes both stored instrument ids.
 */
using Common;
using Persistence;
using System;

namespace Model
{
    public static class ModelPersistenceSettingsExtension
    {
        private const string LockedInInstrumentsStatus = "users.locked.in.instruments";
        private const string BimodalLockedInKey = "users.bimodal.locked.in";
        private const string ModelVersionKey = "users.model.version";

        /// <summary>
        /// Maps null or empty to null and returns any other string unchanged: for example, an empty
        /// string gives null and "abc" gives "abc"; whitespace is kept.
        /// </summary>
        public static string EmptyToNull(string value)
        {
            return string.IsNullOrEmpty(value) ? null : value; 
        }

        //********************Entry flow state********************
        #region Persistant entry flow state
        public static bool EntryFlowCompleted(this IPersistenceManager persistenceManager)
        {
            return persistenceManager.GetUserSettingAsBool("settings.entry.flow.completed");
        }

        public static void EntryFlowCompleted(this IPersistenceManager persistenceManager, bool completed)
        {
            persistenceManager.SetUserSetting("settings.entry.flow.completed", completed);
        }
        #endregion //Persistant entry flow state

        public static BimodalSide BimodalLockedIn(this IPersistenceManager persistenceManager)
        {
            var value = persistenceManager.GetUserSettingAsString(BimodalLockedInKey);
            // A missing or empty value means no side is locked in.
            if (string.IsNullOrEmpty(value))
                return BimodalSide.None;

            // Enum.Parse reads back the enum name the setter wrote with ToString; a stored name
            // that is not a BimodalSide member makes it throw ArgumentException.
            return (BimodalSide)Enum.Parse(typeof(BimodalSide), value);
        }

        public static void BimodalLockedIn(this IPersistenceManager persistenceManager, BimodalSide side)
        {
            persistenceManager.SetUserSetting(BimodalLockedInKey, side.ToString());
        }

        public static string LockInLeftInstrument(this IPersistenceManager persistenceManager)
        {
            return ModelPersistenceSettingsExtension.EmptyToNull(persistenceManager.GetUserSettingAsString("model.locked.in.hi.left"));
        }

        public static void LockInLeftInstrument(this IPersistenceManager persistenceManager, string value)
        {
            persistenceManager.SetUserSetting("model.locked.in.hi.left", value);
        }

        public static string LockInRightInstrument(this IPersistenceManager persistenceManager)
        {
            return ModelPersistenceSettingsExtension.EmptyToNull(persistenceManager.GetUserSettingAsString("model.locked.in.hi.right"));
        }

        public static void LockInRightInstrument(this IPersistenceManager persistenceManager, string value)
        {
            persistenceManager.SetUserSetting("model.locked.in.hi.right", value);
        }

        public static void ClearLockInInstruments(this IPersistenceManager persistenceManager)
        {
            // The empty strings are read back as null by LockInLeftInstrument and
            // LockInRightInstrument, so AnyLockedInInstruments then returns false.
            ModelPersistenceSettingsExtension.LockInLeftInstrument(persistenceManager, "");
            ModelPersistenceSettingsExtension.LockInRightInstrument(persistenceManager, "");
            persistenceManager.SetUserSetting(ModelPersistenceSettingsExtension.LockedInInstrumentsStatus, false);
        }

        public static bool AnyLockedInInstruments(this IPersistenceManager persistenceManager)
        {
            // True when at least one side has a stored id. It reads only the ids, not the
            // LockedInInstrumentsStatus flag, so the two can disagree if their setters are used
            // separately.
            return !string.IsNullOrEmpty(ModelPersistenceSettingsExtension.LockInLeftInstrument(persistenceManager)) || !string.IsNullOrEmpty(ModelPersistenceSettingsExtension.LockInRightInstrument(persistenceManager));
        }

        public static bool UsesLockedInInstrument(this IPersistenceManager persistenceManager)
        {
            return persistenceManager.GetUserSettingAsBool(ModelPersistenceSettingsExtension.LockedInInstrumentsStatus);
        }

        public static void UsesLockedInInstrument(this IPersistenceManager persistenceManager, bool usesLockedIn)
        {
            // Passing false clears both ids and writes false; passing true only sets the flag and
            // leaves the ids as they are.
            if (!usesLockedIn)
            {
                ModelPersistenceSettingsExtension.ClearLockInInstruments(persistenceManager);
            }
            else
            {
                persistenceManager.SetUserSetting(ModelPersistenceSettingsExtension.LockedInInstrumentsStatus, usesLockedIn);
            }
        }

        public static void ModelVersion(this IPersistenceManager persistenceManager, int version)
        {
            persistenceManager.SetUserSetting(ModelPersistenceSettingsExtension.ModelVersionKey, version);
        }

        public static int ModelVersion(this IPersistenceManager persistenceManager)
        {
            return persistenceManager.GetUserSettingAsInt(ModelPersistenceSettingsExtension.ModelVersionKey);
        }
    }
}

/*
 * Stores each setting as one text row in a SQLite table, keyed by mode and property name, and
 * reads it back typed with a default when missing. Properties name their rows through
 * CallerMemberName, so renaming a property leaves its stored value unread. Global settings use
 * mode -1. The per-mode flags use the current AppMode, itself a stored setting that is read first.
 * All reads and writes share one lock.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Foundation.Core.BusinessLayer.Configuration;
using SQLite;

namespace Foundation.Core.BusinessLayer.DBManager
{
    /// <summary>
    /// Keeps the settings in the database. The RF state and binaural pairing flags are kept per
    /// application mode: a mode reads what was written in it, and when nothing was, the value
    /// last written in any mode. Callers rely on this when they switch the mode briefly to write
    /// or read such a flag under another mode. Every other setting, the mode included, is one
    /// value for all modes.
    /// </summary>
    public class FoundationConfigurationManager : IFoundationConfigurationManager
    {
        /// <summary>
        /// Key prefix of the global rows, e.g. "-1:Language".
        /// </summary>
        private const int GlobalMode = -1;

        private readonly SQLiteConnection _connection;
        private readonly object _lockObject = new object();

        public FoundationConfigurationManager(SQLiteConnection connection)
        {
            _connection = connection;
            _connection.CreateTable<ConfigurationSetting>();
        }

        public EnumAppMode AppMode
        {
            // Read under GlobalMode, so the mode itself never depends on the mode.
            get => Read(GlobalMode, nameof(AppMode), EnumAppMode.None);
            set => Write(GlobalMode, nameof(AppMode), value);
        }

        /// <summary>
        /// Name and platform come from AppData rather than the database and can't be set here.
        /// </summary>
        public EnumApplication AppName => AppData.ApplicationName;

        public EnumPlatform AppPlatform => AppData.ApplicationPlatform;

        public EnumBrand AppBrand
        {
            get => Get(AppData.ApplicationBrand);
            set => Set(value);
        }

        public EnumLanguage Language { get => Get(EnumLanguage.Default); set => Set(value); }

        public bool IsLanguageInitialized { get => Get(false); set => Set(value); }

        public EnumEarSide PairedHiSide { get => Get(EnumEarSide.None); set => Set(value); }

        public byte AcousticAddressLeft { get => Get((byte)0); set => Set(value); }

        public byte AcousticAddressRight { get => Get((byte)0); set => Set(value); }

        public string RfAddressLeft { get => Get((string)null); set => Set(value); }

        public string RfAddressRight { get => Get((string)null); set => Set(value); }

        public bool IsAcousticPairingDone { get => Get(false); set => Set(value); }

        public bool IsRfPairingDone { get => Get(false); set => Set(value); }

        /// <summary>
        /// Both flags read and write the row of the current AppMode, so the same property can give
        /// a different value after AppMode changes.
        /// </summary>
        public bool IsBinuaralPairing { get => GetInMode(false); set => SetInMode(value); }

        public bool IsHiInRfState { get => GetInMode(false); set => SetInMode(value); }

        /// <summary>
        /// Reads the IsHiInRfState row of the CONNECTED mode whatever AppMode is. When no row of
        /// that name exists in any mode it gives true, not false as IsHiInRfState does.
        /// </summary>
        public bool ActualHiRfState => Read((int)EnumAppMode.CONNECTED, nameof(IsHiInRfState), true);

        public bool IsReceiverMuted { get => Get(false); set => Set(value); }

        public bool IsMicMuted { get => Get(false); set => Set(value); }

        public int CurrentProgram { get => Get(0); set => Set(value); }

        public int LowBatteryInterval { get => Get(0); set => Set(value); }

        public bool IsFitBitZoneEnabled { get => Get(false); set => Set(value); }

        public bool IsAadEnabled { get => Get(false); set => Set(value); }

        /// <summary>
        /// name is filled with the calling property's name, so each property maps to its own row.
        /// </summary>
        private T Get<T>(T defaultValue, [CallerMemberName] string name = null)
        {
            return Read(GlobalMode, name, defaultValue);
        }

        private void Set<T>(T value, [CallerMemberName] string name = null)
        {
            Write(GlobalMode, name, value);
        }

        private T GetInMode<T>(T defaultValue, [CallerMemberName] string name = null)
        {
            return Read((int)AppMode, name, defaultValue);
        }

        private void SetInMode<T>(T value, [CallerMemberName] string name = null)
        {
            Write((int)AppMode, name, value);
        }

        private T Read<T>(int mode, string name, T defaultValue)
        {
            lock (_lockObject)
            {
                // The exact mode:name row is tried first, then the newest row of that name in any
                // mode by Sequence. For example, if IsHiInRfState was written True in one mode and
                // never in another, the other mode finds no key and gets that newest True.
                var setting = _connection.Find<ConfigurationSetting>(ConfigurationSetting.KeyOf(mode, name))
                              ?? _connection.FindWithQuery<ConfigurationSetting>(
                                  "SELECT * FROM ConfigurationSetting WHERE Name = ? ORDER BY Sequence DESC LIMIT 1", name);
                // A row whose value is null gives the default, without falling back to other
                // modes.
                return setting == null ? defaultValue : Parse(setting.Value, defaultValue);
            }
        }

        private void Write<T>(int mode, string name, T value)
        {
            lock (_lockObject)
            {
                // Sequence counts up across the whole table, so the latest write of any setting
                // holds the highest number. The lock keeps two writes through this manager from
                // taking the same number.
                var sequence = _connection.ExecuteScalar<long>("SELECT IFNULL(MAX(Sequence), 0) FROM ConfigurationSetting");
                _connection.InsertOrReplace(new ConfigurationSetting
                {
                    Key = ConfigurationSetting.KeyOf(mode, name),
                    Name = name,
                    Mode = mode,
                    Value = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture),
                    Sequence = sequence + 1
                });
            }
        }

        private static T Parse<T>(string value, T defaultValue)
        {
            if (value == null)
            {
                return defaultValue;
            }

            var type = typeof(T);
            // Enums are stored by name, because Convert.ToString writes the name, and read back
            // with Enum.Parse. Other types go through Convert.ChangeType, so bool round-trips as
            // True/False and numbers use invariant formatting. A stored value that no longer
            // parses throws.
            return type.IsEnum
                ? (T)Enum.Parse(type, value)
                : (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// One setting as written in one mode.
    /// </summary>
    public class ConfigurationSetting
    {
        [PrimaryKey]
        public string Key { get; set; }

        [Indexed]
        public string Name { get; set; }

        public int Mode { get; set; }

        public string Value { get; set; }

        public long Sequence { get; set; }

        public static string KeyOf(int mode, string name)
        {
            return $"{mode}:{name}";
        }
    }
}

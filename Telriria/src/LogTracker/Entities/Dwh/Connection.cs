using System;
using Telriria.Helpers;
using Telriria.Providers;
using LogTracker;
using Newtonsoft.Json;
using SQLite;

namespace Telriria.LogTracker.Entities.Dwh
{
    /// <summary>
    /// Log item for Dwh connection
    /// </summary>
    [UploadEndPoint("connectionEvents")]
    [JsonArrayKey("connection_events")]
    [Table("CONNECTION")]
    // ReSharper disable once IdentifierTypo
    public class Connection : DwhLogItem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        static Connection()
        {
            // The static constructor registers the type with LogItemsTracker. It runs only once
            // this class is first touched, so the type is not registered before any member of
            // Connection is used.
            LogItemsTracker.Register<Connection>();
        }

        /// <summary>
        /// Gets or sets the TypeString
        /// </summary>
        /// <value>TypeString</value>
        [JsonProperty("type")]
        [Column("type")]
        public string TypeString { get; set; }

        /// <summary>
        /// Gets or sets the DetailedState for debug purposes
        /// </summary>
        /// <value>DetailedState</value>
        [JsonProperty("detailed_state")]
        [Column("detailed_state")]
        public string DetailedState { get; set; }

        /// <summary>
        /// Gets or sets the FittedAs for debug purposes
        /// </summary>
        /// <value>FittedAs</value>
        [JsonProperty("fitted_as")]
        [Column("fitted_as")]
        public string FittedAs { get; set; }

        /// <summary>
        /// Gets the Id. Not used but needed for json.
        /// </summary>
        /// <value>Id</value>
        [JsonProperty("Id")]
        [Ignore]
        public int FakeId => 1;

        /// <summary>
        /// Logs a connection event
        /// </summary>
        public static void LogConnection()
        {
            // Connection, disconnection and connection failure all share the ConnectionLog key.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ConnectionLog))
            {
                AppConfigurationProvider.Instance.Log("LogConnection() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            // The event type is stored as the enum member's name, for example "connection", rather
            // than its number.
            item.TypeString = GetTypeString(ConnectionEvent.connection);
            item.Log();
        }

        /// <summary>
        /// Logs a disconnection event
        /// </summary>
        public static void LogDisconnection()
        {
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ConnectionLog))
            {
                AppConfigurationProvider.Instance.Log("LogDisconnection() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            item.TypeString = GetTypeString(ConnectionEvent.disconnection);
            item.Log();
        }

        /// <summary>
        /// Logs a connection failure event
        /// </summary>
        public static void LogConnectionFailure()
        {
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.ConnectionLog))
            {
                AppConfigurationProvider.Instance.Log("LogConnectionFailure() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            item.TypeString = GetTypeString(ConnectionEvent.connectionFailure);
            item.Log();
        }

        /// <summary>
        /// Logs a pairing event
        /// </summary>
        public static void LogPairing()
        {
            // Pairing, unpairing, pairing failure and SDK selection all share the PairingLog key.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PairingLog))
            {
                AppConfigurationProvider.Instance.Log("LogPairing() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            item.TypeString = GetTypeString(ConnectionEvent.PairHA);
            item.Log();
        }

        /// <summary>
        /// Logs an unpairing event
        /// </summary>
        public static void LogUnpairing()
        {
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PairingLog))
            {
                AppConfigurationProvider.Instance.Log("LogUnpairing() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            item.TypeString = GetTypeString(ConnectionEvent.UnPairHA);
            item.Log();
        }

        /// <summary>
        /// Logs a pairing failure event
        /// </summary>
        public static void LogPairingFailure()
        {
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PairingLog))
            {
                AppConfigurationProvider.Instance.Log("LogPairingFailure() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            item.TypeString = GetTypeString(ConnectionEvent.PairingFailure);
            item.Log();
        }

        /// <summary>
        /// Logs the SDK selection event.
        /// </summary>
        /// <param name="eventType">SDK selection event type</param>
        /// <param name="configuration">System configuration.</param>
        public static void LogSDKSelection(SDKSelectionType eventType, FittingConfiguration configuration = FittingConfiguration.undefined)
        {
            // SDK selection is controlled by PairingLog, not by a key of its own.
            if (AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.PairingLog))
            {
                AppConfigurationProvider.Instance.Log("LogSDKSelection() Disabled");
                return;
            }
            var item = CreateItem<Connection>();
            item.TypeString = GetTypeString(ConnectionEvent.SDK_Selection);
            // DetailedState holds the SDK selection event name for this item type.
            item.DetailedState = GetTypeString(eventType);
            // With the default undefined configuration, FittedAs stays null instead of holding the
            // text "undefined".
            if (configuration != FittingConfiguration.undefined)
            {
                item.FittedAs = GetTypeString(configuration);
            }
            item.Log();
        }

        /// <summary>
        /// Logs this instance
        /// </summary>
        /// <returns>1 is success</returns>
        public override int Log()
        {
            // This override only forwards to the base class. The base result, where 1 means
            // success, is returned unchanged.
            return base.Log();
        }

        /// <summary>
        /// Returns string of specified enum
        /// </summary>
        /// <typeparam name="T">enum</typeparam>
        /// <param name="type">enum value</param>
        /// <returns>string equivalent of input type</returns>
        public static string GetTypeString<T>(T type)
        {
            // Enum.GetName returns null for a value with no named member. It throws only when T is
            // not an enum, and that case is also turned into null here.
            try
            {
                return Enum.GetName(typeof(T), type);
            }
            catch
            {
                return null;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using CyveZo.XPlatform.Helpers;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    /// <summary>
    /// Property names must stay as they are because they match the server's model when serialized.
    /// </summary>
    public class MyUsage // mirroring server model.
    {
        #region Properties
        public string MyUsageID
        {
            get;
            set;
        }

        public string DeviceID
        {
            get;
            set;
        }

        /// <summary>
        /// The time at which MyUsage was requested.
        /// </summary>
        public DateTimeOffset ReceivedDate
        {
            get;
            set;
        }

        /// <summary>
        /// description what the remote support is requesting.
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Compressed format of MyUsage package
        /// </summary>
        public string MyUsagePackage
        {
            get;
            set;
        }
        #endregion

    }

    /// <summary>
    /// Wraps the list so it is exchanged as a named object and not as a bare array.
    /// </summary>
    public class MyUsageCollection
    {
        public List<MyUsage> MyUsageList { get; set; }

        public static MyUsageCollection FromJson(string json) => Serializer.Deserialize<MyUsageCollection>(json);
    }
}

using System;

namespace Common
{
    /// <summary>
    /// Network monitoring for plugin.
    /// </summary>
    public interface INetworkMonitor 
    {
        /// <summary>
        /// Gets the network status
        /// </summary>
        bool IsNetworkAvailable { get; }

        /// <summary>
        /// Network status change event.
        /// </summary>
        event EventHandler StatusChanged;
    }
}

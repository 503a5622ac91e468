using Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.Remote
{
    /// <summary>
    /// Builds a RemoteBLEManager on the supplied proxy connection; the instance is ready at once,
    /// so the task is already complete.
    /// </summary>
    public class RemoteManagerFactory : IManagerFactory
    {
        /// <summary>
        /// Proxy connection type.
        /// </summary>
        private IBLEProxyConnection proxyConnect;

        /// <summary>
        /// Create a new remote manager factory using the supplied proxy connection.
        /// </summary>
        /// <param name="proxyConnect">The connection to the remote proxy</param>
        public RemoteManagerFactory(IBLEProxyConnection proxyConnect)
        {
            this.proxyConnect = proxyConnect;
        }

        /// <summary>
        /// Create a new manager instance.
        /// </summary>
        /// <returns>A manager instance or null</returns>
		public Task<IManager> CreateInstance()
        {
            return Task.FromResult<IManager>(new RemoteBLEManager(proxyConnect));
        }

        /// <summary>
        /// Dependencies that needs to be fulfilled before the manager can be initialized.
        /// </summary>
        public List<Type> Dependencies
        {
            get
            {
                // Null means no managers must be set up first.
                return null;
            }
        }

        /// <summary>
        /// The initialization mode of this manager.
        /// </summary>
        public ManagerInitializationMode InitializationMode
        {
            get
            {
                return ManagerInitializationMode.Lazy;
            }
        }
    }
}

/*
 * Factory that hands out a new HIPlatformDeviceManager on each CreateInstance call, reports null
 * for its dependencies, and asks for lazy initialization.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.HI
{
    public class HIPlatformDeviceManagerFactory : Common.IManagerFactory, Common.ICreator<Common.IManager>
    {
        public Task<Common.IManager> CreateInstance()
        {
            // The returned task has already completed, because the manager is built synchronously.
            return Task.FromResult<Common.IManager>(new HIPlatformDeviceManager());
        }

        public List<Type> Dependencies
        {
            get
            {
                // This is null rather than an empty list.
                return null;
            }
        }

        public Common.ManagerInitializationMode InitializationMode
        {
            get
            {
                return Common.ManagerInitializationMode.Lazy;
            }
        }
    }
}

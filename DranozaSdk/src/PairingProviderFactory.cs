/*
 * Supplies pairing providers to the manager framework, created lazily with no declared
 * dependencies. Each call returns a new provider in an already completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;

namespace Dranoza.Sdk
{
    public class PairingProviderFactory : IManagerFactory
    {
        public List<Type> Dependencies => null;

        public ManagerInitializationMode InitializationMode => ManagerInitializationMode.Lazy;

        public Task<IManager> CreateInstance()
        {
            return Task.FromResult((IManager)new GnSdkPairingProvider());
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common
{
    /// <summary>
    /// Manager factory from a delegate; the manager is built on the first Singleton.Get of its type.
    /// </summary>
    public class LazySingletonFactory : IManagerFactory
    {
        private readonly Func<IManager> create;

        public LazySingletonFactory(Func<IManager> create)
        {
            this.create = create;
        }

        public Task<IManager> CreateInstance()
        {
            return Task.FromResult(create());
        }

        public List<Type> Dependencies
        {
            get { return null; }
        }

        public ManagerInitializationMode InitializationMode
        {
            get { return ManagerInitializationMode.Lazy; }
        }
    }
}

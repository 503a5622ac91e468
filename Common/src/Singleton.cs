using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Common
{
    /// <summary>
    /// Registry of the app's managers: a factory is set per manager type, and the first Get of that
    /// type creates the one instance (after the managers the factory names as dependencies) that
    /// every later Get returns.
    /// </summary>
    public static class Singleton
    {
        private static readonly object locker = new object();
        private static readonly Dictionary<Type, IManagerFactory> factories = new Dictionary<Type, IManagerFactory>();
        private static readonly Dictionary<Type, Lazy<Task<IManager>>> instances = new Dictionary<Type, Lazy<Task<IManager>>>();

        /// <summary>
        /// The manager types that have a factory set.
        /// </summary>
        public static IEnumerable<Type> ManagerTypesInstalled
        {
            get
            {
                lock (locker)
                    return factories.Keys.ToList();
            }
        }

        /// <summary>
        /// Sets the factory for T; an instance made by an earlier factory is dropped.
        /// </summary>
        public static void Set<T>(IManagerFactory factory)
        {
            lock (locker)
            {
                factories[typeof(T)] = factory;
                instances.Remove(typeof(T));
            }
        }

        /// <summary>
        /// The manager of type T, created on first call. Throws CommonException when no factory is
        /// set for T.
        /// </summary>
        public static async Task<T> Get<T>()
        {
            return (T)await Get(typeof(T));
        }

        /// <summary>
        /// The manager of type T, or default when no factory is set for T.
        /// </summary>
        public static T GetSingleton<T>()
        {
            lock (locker)
            {
                if (!factories.ContainsKey(typeof(T)))
                    return default(T);
            }
            return Get<T>().Result;
        }

        private static Task<IManager> Get(Type type)
        {
            Lazy<Task<IManager>> instance;
            lock (locker)
            {
                if (!instances.TryGetValue(type, out instance))
                {
                    IManagerFactory factory;
                    if (!factories.TryGetValue(type, out factory))
                        throw new CommonException("No manager factory set for " + type.FullName);

                    instance = new Lazy<Task<IManager>>(() => Create(factory));
                    instances[type] = instance;
                }
            }
            // Created outside the lock, so a factory may itself get other managers.
            return instance.Value;
        }

        private static async Task<IManager> Create(IManagerFactory factory)
        {
            if (factory.Dependencies != null)
            {
                foreach (var dependency in factory.Dependencies)
                    await Get(dependency);
            }
            return await factory.CreateInstance();
        }
    }
}

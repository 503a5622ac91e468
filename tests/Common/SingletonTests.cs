using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;
using Xunit;

namespace Tests.Common
{
    public class SingletonTests
    {
        private interface IFirst : IManager { }
        private interface ISecond : IManager { }
        private interface IUnset : IManager { }

        private class Manager : IFirst, ISecond
        {
            public static readonly List<string> Created = new List<string>();
            public Manager(string name) { Created.Add(name); }
            public void OnManagerSystemShutdown() { }
            public void OnManagerSystemReady() { }
        }

        private class DependentFactory : IManagerFactory
        {
            public Task<IManager> CreateInstance() => Task.FromResult<IManager>(new Manager("second"));
            public List<Type> Dependencies => new List<Type> { typeof(IFirst) };
            public ManagerInitializationMode InitializationMode => ManagerInitializationMode.Lazy;
        }

        [Fact]
        public async Task CreatesEachManagerOnceAfterItsDependencies()
        {
            Singleton.Set<IFirst>(new LazySingletonFactory(() => new Manager("first")));
            Singleton.Set<ISecond>(new DependentFactory());

            var second = await Singleton.Get<ISecond>();

            Assert.Same(second, await Singleton.Get<ISecond>());
            Assert.Same(Singleton.GetSingleton<IFirst>(), await Singleton.Get<IFirst>());
            Assert.Equal(new[] { "first", "second" }, Manager.Created);
            Assert.Contains(typeof(ISecond), Singleton.ManagerTypesInstalled);
        }

        [Fact]
        public async Task UnsetManagerThrowsOnGetAndIsNullOnGetSingleton()
        {
            await Assert.ThrowsAsync<CommonException>(() => Singleton.Get<IUnset>());
            Assert.Null(Singleton.GetSingleton<IUnset>());
        }
    }
}

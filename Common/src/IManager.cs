/*
 * Manager lifecycle contract plus a factory that creates managers asynchronously, lists the
 * manager types they depend on, and chooses lazy or strict initialization.
 */
namespace Common
{
    public interface IManager
    {
        void OnManagerSystemShutdown();

        void OnManagerSystemReady();
    }

    public interface IManagerFactory : ICreator<IManager>
    {
        System.Collections.Generic.List<System.Type> Dependencies { get; }
        ManagerInitializationMode InitializationMode { get; }
    }

    public enum ManagerInitializationMode
    {
        Lazy, //on-demand
        Strict //all before app start
    }
}

/*
 * Declares registering Bluetooth LE classes into an Autofac container builder and initializing
 * their database.
 */
using Autofac;

namespace BluetoothLE.Core.BusinessLayer.Bootstrapper
{
    public interface IBluetoothLeBootstrapper
    {
        void RegisterBluetoothLeClasses(ContainerBuilder containerBuilder);
        void InitializeBluetoothLeDatabase();
    }
}

using Acoustic.Core.BusinessLayer.Bootstrapper;

using Autofac;

using BluetoothLE.Core.BusinessLayer.AnswerParser;
using BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser;
using BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser.D10.V5;
using BluetoothLE.Core.BusinessLayer.BondedDevices;
using BluetoothLE.Core.BusinessLayer.Commands;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataFetchingService;
using BluetoothLE.Core.BusinessLayer.DBManager;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using BluetoothLE.Core.BusinessLayer.Manager;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using BluetoothLE.Core.BusinessLayer.Utilities;

using Foundation.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.BleSupport;

namespace BluetoothLE.Core.BusinessLayer.Bootstrapper
{
    using BluetoothLE.Core.DataAccessLayer;
    using BluetoothLE.Core.DataLayer;

    using SQLite;

    using Foundation.Core.BusinessLayer.Configuration;

    /// <summary>
    /// Abstract, so a subclass keeps these registrations while supplying its own database
    /// initialization.
    /// </summary>
    public abstract class BluetoothLeBootstrapperBase : IBluetoothLeBootstrapper
    {
        /// <summary>
        /// Registers dependencies with your IoC container
        /// </summary>
        /// <param name="containerBuilder"> An IoC container builder where you can register classes </param>
        public virtual void RegisterBluetoothLeClasses(ContainerBuilder containerBuilder)
        {
            //SQLite
            containerBuilder.RegisterInstance(this.GetSqlConnection()).As<SQLiteConnection>().SingleInstance().IfNotRegistered(typeof(SQLiteConnection));

            //Bluetooth Core
            containerBuilder.RegisterType<BleDataBase>().SingleInstance();

            //DataAccessLayer
            containerBuilder.RegisterType<DeviceInformationRepository>().As<IDeviceInformationRepository>().SingleInstance();
            // Demo repositories are registered only under their concrete types, so they resolve by
            // class while the interfaces resolve to the real repositories.
            containerBuilder.RegisterType<DeviceInformationDemoRepository>().SingleInstance();
            containerBuilder.RegisterType<Fb4HDataRepository>().As<IFb4HDataRepository>().SingleInstance();
            containerBuilder.RegisterType<Fb4HDataDemoRepository>().SingleInstance();

            //BusinessLayer
            containerBuilder.RegisterType<DeviceInformationManager>().As<IDeviceInformationManager>().SingleInstance();
            containerBuilder.RegisterType<Fb4HDataManager>().As<IFb4HDataManager>().SingleInstance();

            //AnswerParser
            containerBuilder.RegisterType<ActiveProgramInfoParser>().SingleInstance();
            containerBuilder.RegisterType<BatteryServiceParser>().SingleInstance();
            // BleAnswerParser's constructor needs the parsers registered in this section. Autofac
            // matches them when resolving, not in the order they are registered here.
            containerBuilder.RegisterType<BleAnswerParser>().As<IBleAnswerParser>().SingleInstance();
            containerBuilder.RegisterType<BondedDeviceProcessor>().As<IBondedDeviceProcessor>().SingleInstance();
            containerBuilder.RegisterType<DeviceInfoServiceParser>().SingleInstance();
            containerBuilder.RegisterType<Fb4HParser>().SingleInstance();
            containerBuilder.RegisterType<DeviceInfoServiceParser>().SingleInstance();
            containerBuilder.RegisterType<TaltalinBondingServiceParser>().SingleInstance();
            containerBuilder.RegisterType<TaltalinHiServiceParser>().SingleInstance();
            containerBuilder.RegisterType<TerminalIoServiceParser>().SingleInstance();

            //Utilities
            containerBuilder.RegisterType<BleUtilities>().SingleInstance();
           
            //Core
            containerBuilder.RegisterType<BondingService>().As<IBondingService>().SingleInstance();
            containerBuilder.RegisterType<CommandFactory>().SingleInstance();
            containerBuilder.RegisterType<ActiveProgramInfoManager>().As<IActiveProgramInfoManager>().SingleInstance();
            containerBuilder.RegisterType<BatteryStatusManager>().As<IBatteryStatusManager>().SingleInstance();
            // BondingService asks for Lazy<IBleAdapter>, which Autofac supplies from this
            // registration without a separate entry, delaying creation of the adapter until first
            // use.
            containerBuilder.RegisterType<BleAdapter>().As<IBleAdapter>().SingleInstance();
            containerBuilder.RegisterType<BleCommandManager>().As<IBleCommandManager>().SingleInstance();
            containerBuilder.RegisterType<BleConnectionManager>().As<IBleConnectionManager>().SingleInstance();
            containerBuilder.RegisterType<BleNotificationManager>().As<IBleNotificationManager>().SingleInstance();
            containerBuilder.RegisterType<ObleVolumeManager>().As<IObleVolumeManager>().SingleInstance();
            containerBuilder.RegisterType<PairedHis>().SingleInstance();
            containerBuilder.RegisterType<DataFetchingService.DataFetchingService>().As<IDataFetchingService>().SingleInstance();
            containerBuilder.RegisterType<BleDeviceAccess>().As<IBleDeviceAccess>().SingleInstance();
            containerBuilder.RegisterType<CommandPersistence>().As<ICommandPersistence>().SingleInstance();
            containerBuilder.RegisterType<Fb4HManager>().As<IFb4HManager>().SingleInstance();
            containerBuilder.RegisterType<Fb4HCalculator>().SingleInstance();
            containerBuilder.RegisterType<Fb4HUtils>().SingleInstance();
            containerBuilder.RegisterType<TvBoxManager>().As<ITvBoxManager>().SingleInstance();
            containerBuilder.RegisterType<PhoneClipManager>().As<IPhoneClipManager>().SingleInstance();
            containerBuilder.RegisterType<NeleManager>().As<INeleManager>().SingleInstance();
            containerBuilder.RegisterType<FlightModeManager>().SingleInstance();
            containerBuilder.RegisterType<HiStatus>().As<IHiStatus>().SingleInstance();
            containerBuilder.RegisterType<GenericProgramManager>().SingleInstance();
            // Registered as its own concrete type, which is the type BondingService asks for in
            // its constructor.
            containerBuilder.RegisterType<FirmwareVolumeTuning>().As<FirmwareVolumeTuning>().SingleInstance();

            //PairingManager
            containerBuilder.RegisterType<BlePairingManager>().As<IBlePairingManager>().SingleInstance();

            //private
            containerBuilder.RegisterType<ActiveProgramInfoFactory>().As<ActiveProgramInfoFactory>().SingleInstance();
        }

        private SQLiteConnection GetSqlConnection()
        {
            // In sqlite-net, the second argument makes DateTime values be stored as ticks.
            var connection = new SQLiteConnection(AppData.DbPath, true);

            if (!string.IsNullOrEmpty(AppData.DbPassword))
            {
                connection.Query<int>("PRAGMA key='?'", AppData.DbPassword);
            }

            return connection;
        }

        /// <summary>
        /// Nothing in this class calls it; a subclass implements it and the host decides when to
        /// run it.
        /// </summary>
        public abstract void InitializeBluetoothLeDatabase();
    }
}

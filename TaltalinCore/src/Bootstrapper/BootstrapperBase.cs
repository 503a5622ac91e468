using Autofac;
using BluetoothLE.Core.BusinessLayer.Bootstrapper;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using Acoustic.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Logger;
using Taltalin.Core.Bluetooth.Adapter;
using Taltalin.Core.Bluetooth.Connection;
using Taltalin.Core.Bluetooth.Pairing;
using Taltalin.Core.Bluetooth.Scanning;
using BluetoothLE.Core.BusinessLayer.Manager;
using Taltalin.Core.Callbacks;
using Taltalin.Core.Common;
using Taltalin.Core.Configuration;
using Taltalin.Core.Connection;
using Taltalin.Core.Data;
using Taltalin.Core.Sound;
using Taltalin.Core.Streaming;
using Taltalin.Core.FitBit;
using Taltalin.Core.Program;

namespace Taltalin.Core.Bootstrapper
{
    /// <summary>
    /// This class is used for initializing inversion of control container.
    /// </summary>
    /// <seealso cref="Foundation.Core.BusinessLayer.Bootstrapper.IFoundationBootstrapper" />
    /// <seealso cref="BluetoothLE.Core.BusinessLayer.Bootstrapper.IBluetoothLeBootstrapper" />
    /// <seealso cref="Acoustic.Core.BusinessLayer.Bootstrapper.IAcousticBootstrapper" />
    public abstract class BootstrapperBase : IFoundationBootstrapper, IBluetoothLeBootstrapper, IAcousticBootstrapper
    {
        /// <summary>
        /// Storage file names are fixed; changing them means data stored under the old names will
        /// not be found.
        /// </summary>
        protected const string DatabaseFileName = "MellaTra_db.db";
        protected const string LogFileName = "MellaTraLogFile.log";

        /// <summary>
        /// Initializes all static Classes in the Foundation layer.
        /// </summary>
        public abstract void InitializeFoundationManagers();

        /// <summary>
        /// Autofac Bootstrapping of the BluetoothLe classes.
        /// </summary>
        /// <param name="containerBuilder">The autofac container builder.</param>
        public abstract void RegisterBluetoothLeClasses(ContainerBuilder containerBuilder);

        /// <summary>
        /// Autofac Bootstrapping of the foundation classes.
        /// </summary>
        /// <param name="containerBuilder">The autofac container builder.</param>
        public abstract void RegisterFoundationClasses(ContainerBuilder containerBuilder);

        /// <summary>
        /// Starts the server backend check.
        /// </summary>
        public abstract void StartServerBackendCheck();

        /// <summary>
        /// Autofac Bootstrapping of the Acoustic classes.
        /// </summary>
        /// <param name="containerBuilder">The autofac container builder.</param>
        public abstract void RegisterAcousticClasses(ContainerBuilder containerBuilder);

        /// <summary>
        /// Initializes the foundation database.
        /// </summary>
        public abstract void InitializeFoundationDatabase();

        /// <summary>
        /// Initializes the database for bluetooth adapter state.
        /// </summary>
        public abstract void InitializeBluetoothLeDatabase();

        public abstract void ConfigureLocalization(EnumLanguage initLanguage = EnumLanguage.English);

        public abstract void InitializeFoundationLayer(FoundationBootstrapperConfiguration configuration);

        /// <summary>
        /// Autofac Bootstrapping for all SDK classes.
        /// </summary>
        public virtual void RegisterSdkClasses(ContainerBuilder containerBuilder)
        {
            //Register Foundation callbacks
            RegisterFoundationImplementations(containerBuilder);
            // Registration order matters only when several components share one service: Autofac
            // gives the last registration as the default.
            RegisterManagerClasses(containerBuilder);
            RegisterPairingClasses(containerBuilder);
            RegisterCallbacks(containerBuilder);
            RegisterDummyClasses(containerBuilder);
            // Single instance in the container, but GetSdkVersion creates its own instance rather
            // than resolving this one.
            containerBuilder.RegisterType<SDKVersion>().SingleInstance();
        }

        /// <summary>
        /// Registers the dummy classes.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        private void RegisterDummyClasses(ContainerBuilder containerBuilder)
        {
            // Activity detection and app tracking are bound to no-op implementations so foundation
            // code that depends on them still resolves.
            containerBuilder.RegisterType<AadManager>().As<IAadManager>().SingleInstance();
            containerBuilder.RegisterType<AppCenterTracker>().As<IAppCenterTracker>().SingleInstance();
        }
         
        /// <summary>
        /// Registers the callbacks of the foundation layer.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        private void RegisterFoundationImplementations(ContainerBuilder containerBuilder)
        {
            // Each notification callback is also exposed as IBleNotificationCallback, so resolving
            // all of them returns every handler and each one filters by its own uuid.
            containerBuilder.RegisterType<ActiveProgramInfoChangedCallback>().As<IBleNotificationCallback>()
                .As<IActiveProgramInfoChangedCallback>().SingleInstance();
            containerBuilder.RegisterType<BatteryStatusCallback>().As<IBleNotificationCallback>()
                .As<IBatteryStatusChangedCallback>().SingleInstance();
            containerBuilder.RegisterType<StreamingVolumeCallback>().As<IBleNotificationCallback>()
                .As<IStreamingVolumeCallback>().SingleInstance();
            // Registered as the same singleton under both interfaces, so data fed in through one
            // interface reaches subscribers of the other.
            containerBuilder.RegisterType<FitBitDataReceivedCallback>().As<IFb4HNewDataCallback>()
                .As<IFitBitDataReceivedCallback>().SingleInstance();// It is not a notification, but uses the same code structure. So implementing the same interfaces.
            // One instance serves both the low-level connection events and the lost hearing aid
            // notifications.
            containerBuilder.RegisterType<BleConnectionCallback>().As<IBleConnectionCallback>()
                .As<IHearingAidLostCallback>().SingleInstance();

            // The same singleton raises connection events and holds their registrations, so
            // subscribers added through the registry receive them.
            containerBuilder.RegisterType<ConnectionCallback>().As<IConnectionCallback>()
               .As<IConnectionCallbackRegistry>().SingleInstance();

            containerBuilder.RegisterType<CommandProcessorCallback>().As<ICommandProcessorCallback>()
               .SingleInstance();
            containerBuilder.RegisterType<CommandProcessorCallback>().As<ICommandProcessorCallback>()
               .SingleInstance();
        }

        /// <summary>
        /// Registers the manager classes.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        private void RegisterManagerClasses(ContainerBuilder containerBuilder)
        {
            // Also registered under the concrete type so internal code can reach members that are
            // not on the public interface, still sharing the single instance.
            containerBuilder.RegisterType<SoundManager>().As<ITelririaSoundManager>().As<SoundManager>()
                .SingleInstance();
            containerBuilder.RegisterType<ProgramManager>().As<ITelririaProgramManager>().As<ProgramManager>()
                .SingleInstance();
            // Registered only under their concrete types, so they can be resolved only by class.
            containerBuilder.RegisterType<PairingManager>().SingleInstance();
            containerBuilder.RegisterType<ConnectionManager>().SingleInstance();
            containerBuilder.RegisterType<ScanManager>().SingleInstance();
            containerBuilder.RegisterType<TelririaConnectionFacade>().As<ITelririaConnectionFacade>().SingleInstance();

            //repository classes
            containerBuilder.RegisterType<HearingSystemRepository>().As<ITelririaHearingSystemRepository>()
                .SingleInstance();

            containerBuilder.RegisterType<HearingSystemInformationManager>()
                .As<ITelririaHearingSystemInformationManager>().As<HearingSystemInformationManager>()
                .SingleInstance();
        }

        /// <summary>
        /// Registers the callbacks.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        private void RegisterCallbacks(ContainerBuilder containerBuilder)
        {
            // One shared instance, so the scan status and the discovery events seen by ScanManager
            // and by subscribers are the same.
            containerBuilder.RegisterType<ScanCallback>().As<IScanCallback>().As<IScanCallbackRegistry>()
               .SingleInstance();
            containerBuilder.RegisterType<ReadingStatusCallback>().SingleInstance();
            containerBuilder.RegisterType<PairingCallback>().As<IPairingCallback>().SingleInstance();
            containerBuilder.RegisterType<ConnectionProcessCallback>().As<IConnectionProcessCallback>().SingleInstance();
        }

        /// <summary>
        /// Registers the pairing classes.
        /// </summary>
        /// <param name="containerBuilder">The container builder.</param>
        private void RegisterPairingClasses(ContainerBuilder containerBuilder)
        {
            // ExtendedBleAdapter is also registered as IBleAdapter, so the foundation layer and
            // ScanManager talk to the same adapter instance.
            containerBuilder.RegisterType<BlePairingManager>().SingleInstance();
            containerBuilder.RegisterType<HearingSystemInformationReader>().SingleInstance();
            containerBuilder.RegisterType<ExtendedBleAdapter>().As<ExtendedBleAdapter>().As<BluetoothLE.Core.BusinessLayer.Communication.IBleAdapter>().SingleInstance();
        }

        /// <summary>
        /// Initialize the IOC container to resolve all the dependencies.
        /// </summary>
        public void Initialize()
        {
            // Must come first: it creates or adopts the shared builder that every registration
            // step below writes into.
            TelririaAutofacContainer.Initialize();

            //Initializing Foundation bootstrapping
            InitializeFoundationLayer(GetFoundationBootstrapperConfiguration());
            // All registrations must happen before Build, because an Autofac builder accepts no
            // changes once the container is built.
            RegisterFoundationClasses(AutofacContainer.ContainerBuilder);
            RegisterBluetoothLeClasses(AutofacContainer.ContainerBuilder);
            RegisterAcousticClasses(AutofacContainer.ContainerBuilder);
            RegisterSdkClasses(AutofacContainer.ContainerBuilder);

            // Managers resolve their dependencies in their constructors, so none can be resolved
            // before this point.
            TelririaAutofacContainer.Build();

            // Localization, the logger and the databases come after Build because they may resolve
            // services from the container.
            ConfigureLocalization();
            InitializeLogger();

            InitializeFoundationDatabase();
            InitializeBluetoothLeDatabase();
        }

        /// <summary>
        /// After this, every Get method in Taltalin throws until Initialize runs again; disposing
        /// the container also disposes the disposable singletons it created.
        /// </summary>
        public void TearDown()
        {
            TelririaAutofacContainer.IoCContainer.Dispose();

            AutofacContainer.IoCContainer = null;
            TelririaAutofacContainer.IoCContainer = null;
            // Clearing the builder lets the next Initialize start with a fresh one instead of one
            // that has already been built.
            AutofacContainer.ContainerBuilder = null;
        }

        private FoundationBootstrapperConfiguration GetFoundationBootstrapperConfiguration()
        {
            // Also writes the global brand, so the SDK reports SyleVo until SetBrand is called
            // after initialization.
            AppData.ApplicationBrand = EnumBrand.SyleVo; // Setting default Brand as SyleVo.
            var configuration = new FoundationBootstrapperConfiguration
            {
                ApplicationBrand = AppData.ApplicationBrand,
                ApplicationName = EnumApplication.TelririaSDK,
                IsAlphaBuild = false
            };
		    return configuration;
        }

        public virtual void InitializeLogger()
        {
            // Clears the shared logger instance; subclasses can override this to supply a logger.
            Log.Instance = null;
        }
    }
}

using System.IO;
using System.Threading.Tasks;
using Autofac;
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Logger;
using Foundation.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Utilities;
using Foundation.Droid.ApplicationLayer.Manager;
using Foundation.Droid.ApplicationLayer.Utilities;
using SQLite;

namespace Foundation.Droid.ApplicationLayer.Bootstrapper
{
    /// <summary>
    /// Sets up the foundation layer on Android: the application settings, the registrations of the
    /// foundation classes with their Android implementations, the database, the log and the
    /// language. The steps after RegisterFoundationClasses resolve from the built container.
    /// </summary>
    public class FoundationBootstrapper : IFoundationBootstrapper
    {
        private FoundationBootstrapperConfiguration _configuration;

        public void InitializeFoundationLayer(FoundationBootstrapperConfiguration configuration)
        {
            _configuration = configuration;
            AppData.ApplicationName = configuration.ApplicationName;
            AppData.ApplicationBrand = configuration.ApplicationBrand;
            AppData.ApplicationPlatform = configuration.ApplicationPlatform;
            AppData.ApplicationContext = configuration.ApplicationContext;
            AppData.DbPath = configuration.DbPath;
            AppData.DbPassword = configuration.DbPassword;
        }

        public void RegisterFoundationClasses(ContainerBuilder containerBuilder)
        {
            // One connection to the application's database, shared by the database managers; it
            // is opened when first resolved, so the path set by InitializeFoundationLayer is used.
            containerBuilder.Register(c => new SQLiteConnection(AppData.DbPath)).SingleInstance();
            containerBuilder.RegisterType<FoundationConfigurationManager>().As<IFoundationConfigurationManager>().SingleInstance();
            containerBuilder.RegisterType<FoundationProgramManager>().As<IProgramManager>().SingleInstance();
            containerBuilder.RegisterType<ConfigFileManager>().As<IConfigFileManager>().SingleInstance();

            containerBuilder.RegisterType<FoundationCommandProcessor>().As<ICommandProcessor>().SingleInstance();
            containerBuilder.RegisterType<CommandUtils>().SingleInstance();
            containerBuilder.RegisterType<FirmwareVersionCheck>().As<IFirmwareVersionCheck>().SingleInstance();
            containerBuilder.RegisterType<AnswerParserUtils>().SingleInstance();
            containerBuilder.RegisterType<ConfigFileParserFactory>().SingleInstance();
            containerBuilder.RegisterType<SharedPairingChannel>().As<ISharedPairingChannel>().SingleInstance();

            containerBuilder.RegisterType<LocalizationManager>().As<ILocalizationManager>().SingleInstance();
            containerBuilder.RegisterType<PermissionManager>().As<IPermissionManager>().SingleInstance();
            containerBuilder.RegisterType<SharedPreference>().As<ISharedPreference>().SingleInstance();
            containerBuilder.RegisterType<NetworkAdapter>().As<INetworkAdapter>().SingleInstance();
            containerBuilder.RegisterType<FileStorageService>().As<IFileStorageService>().SingleInstance();
            containerBuilder.RegisterType<ApplicationUtils>().As<ApplicationUtilsBase>().SingleInstance();
            // Each user gets its own timer and its own stack reader, as both hold state.
            containerBuilder.RegisterType<Timer>().As<ITimer>();
            containerBuilder.RegisterType<DiagnosticService>().As<IDiagnosticService>();
        }

        /// <summary>
        /// Creates the foundation managers that are not kept in the database now rather than at
        /// their first use.
        /// </summary>
        public void InitializeFoundationManagers()
        {
            AutofacContainer.IoCContainer.Resolve<ILocalizationManager>();
            AutofacContainer.IoCContainer.Resolve<IPermissionManager>();
            AutofacContainer.IoCContainer.Resolve<ISharedPairingChannel>();
        }

        /// <summary>
        /// Opens the database; the managers kept in it create their tables.
        /// </summary>
        public void InitializeFoundationDatabase()
        {
            AutofacContainer.IoCContainer.Resolve<IFoundationConfigurationManager>();
            AutofacContainer.IoCContainer.Resolve<IProgramManager>();
            AutofacContainer.IoCContainer.Resolve<IConfigFileManager>();
        }

        /// <summary>
        /// Logs to the configured file, appending; without a file nothing is logged.
        /// </summary>
        public void InitializeLogger()
        {
            var path = _configuration?.LogFilePath;
            Log.Instance = string.IsNullOrEmpty(path) ? null : new Log(new StreamWriter(path, true));
        }

        public void ConfigureLocalization(EnumLanguage initLanguage = EnumLanguage.English)
        {
            AutofacContainer.IoCContainer.Resolve<ILocalizationManager>().InitLanguage(initLanguage);
        }

        /// <summary>
        /// Checks in the background whether the backend can be reached and logs the answer.
        /// </summary>
        public void StartServerBackendCheck()
        {
            var networkAdapter = AutofacContainer.IoCContainer.Resolve<INetworkAdapter>();
            Task.Run(() => Log.Message("Server backend reachable: " + networkAdapter.IsInternetConnected()));
        }
    }
}

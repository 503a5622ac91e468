using Autofac;
using Foundation.Core.BusinessLayer.Configuration;

namespace Foundation.Core.BusinessLayer.Bootstrapper
{
    /// <summary>
    /// What the platform's foundation bootstrapper is given before it initialises the layer.
    /// </summary>
    public class FoundationBootstrapperConfiguration
    {
        public EnumApplication ApplicationName { get; set; }

        public EnumBrand ApplicationBrand { get; set; }

        public EnumPlatform ApplicationPlatform { get; set; }

        public dynamic ApplicationContext { get; set; }

        public bool IsAlphaBuild { get; set; }

        public string LogFilePath { get; set; }

        public string DbPath { get; set; }

        public string DbPassword { get; set; }
    }

    /// <summary>
    /// Sets up the foundation layer: its settings, its registrations, its database, logger and
    /// language.
    /// </summary>
    public interface IFoundationBootstrapper
    {
        void InitializeFoundationLayer(FoundationBootstrapperConfiguration configuration);

        void InitializeFoundationManagers();

        void RegisterFoundationClasses(ContainerBuilder containerBuilder);

        void InitializeFoundationDatabase();

        void InitializeLogger();

        void ConfigureLocalization(EnumLanguage initLanguage = EnumLanguage.English);

        void StartServerBackendCheck();
    }
}

/*
 * Android bootstrapper that creates the Foundation, Bluetooth LE and Acoustic bootstrappers and
 * forwards each BootstrapperBase step to the matching one. It also registers Android services of
 * its own, BondingManager and FileManager, in the Autofac container. It fills the Foundation
 * configuration with the Android platform, application context and file paths in the app's
 * personal folder before passing it on. None of these overrides calls another, so the order of the
 * steps comes from the caller.
 */
using Autofac;
using Acoustic.Core.BusinessLayer.Bootstrapper;
using Acoustic.Droid.ApplicationLayer.Bootstrapper;
using BluetoothLE.Core.BusinessLayer.Bootstrapper;
using BluetoothLE.Droid.ApplicationLayer.Bootstrapper;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Data;
using Taltalin.Droid.Bluetooth.Bonding;
using Taltalin.Droid.Data;
using Foundation.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Droid.ApplicationLayer.Bootstrapper;
using System;
using System.IO;

namespace Taltalin.Droid.Bootstrapper
{
    internal class Bootstrapper : BootstrapperBase
    {
        private readonly IBluetoothLeBootstrapper _bluetoothLeBootstrapper;
        private readonly IFoundationBootstrapper _foundationBootstrapper;
        private readonly IAcousticBootstrapper _acousticBootstrapper;

        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="Bootstrapper" /> class.
        /// </summary>
        public Bootstrapper()
        {
            // All three are created in the constructor, so every override below can forward to its
            // field as soon as the object exists.
            _foundationBootstrapper = new FoundationBootstrapper();
            _bluetoothLeBootstrapper = new BluetoothLeBootstrapper();
            _acousticBootstrapper = new AcousticBootstrapper();
        }

        public override void InitializeFoundationManagers()
        {
            _foundationBootstrapper.InitializeFoundationManagers();
        }

        public override void RegisterBluetoothLeClasses(ContainerBuilder containerBuilder)
        {
            _bluetoothLeBootstrapper.RegisterBluetoothLeClasses(containerBuilder);
        }

        public override void RegisterFoundationClasses(ContainerBuilder containerBuilder)
        {
            _foundationBootstrapper.RegisterFoundationClasses(containerBuilder);
        }

        public override void StartServerBackendCheck()
        {
            _foundationBootstrapper.StartServerBackendCheck();
        }

        public override void RegisterSdkClasses(ContainerBuilder containerBuilder)
        {
            // The base registrations run first and the two below are added after them; under
            // Autofac's default that the last registration for a service wins, these become what
            // IBondingManager and IFileManager resolve to.
            base.RegisterSdkClasses(containerBuilder);

            // SingleInstance yields one BondingManager per container, so a timeout set through
            // SetBondingTimeout applies to every caller that resolves it.
            containerBuilder
                .RegisterType<BondingManager>()
                .As<Core.Bluetooth.Bonding.IBondingManager>()
                .SingleInstance();

            containerBuilder
                .RegisterType<FileManager>()
                .As<IFileManager>()
                .SingleInstance();
        }

        public override void RegisterAcousticClasses(ContainerBuilder containerBuilder)
        {
            _acousticBootstrapper.RegisterAcousticClasses(containerBuilder);
        }

        public override void InitializeFoundationDatabase()
        {
            _foundationBootstrapper.InitializeFoundationDatabase();
        }

        public override void InitializeBluetoothLeDatabase()
        {
            _bluetoothLeBootstrapper.InitializeBluetoothLeDatabase();
        }

        /// <summary>
        /// British English is used when the caller gives no language.
        /// </summary>
        public override void ConfigureLocalization(EnumLanguage initLanguage = EnumLanguage.en_GB)
        {
            _foundationBootstrapper.ConfigureLocalization(initLanguage);
        }

        public override void InitializeFoundationLayer(FoundationBootstrapperConfiguration configuration)
        {
            // Platform and context are overwritten whatever the caller set, so the Foundation
            // layer always receives Android values.
            configuration.ApplicationPlatform = EnumPlatform.Droid;
            configuration.ApplicationContext = Android.App.Application.Context;
            // The log and database files go to the same personal folder that FileManager uses for
            // its files.
            configuration.LogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MellaTraLogFile.log");
            configuration.DbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MellaTra_db.db");
            configuration.DbPassword = null;
            _foundationBootstrapper.InitializeFoundationLayer(configuration);
        }

        public override void InitializeLogger()
        {
            // The base clears the logger first, so the Foundation logger set up after it stays.
            base.InitializeLogger();
            _foundationBootstrapper.InitializeLogger();
        }

        #endregion
    }
}

/*
 * Runs the Android foundation bootstrapper and the localization manager against the real
 * application context. The first test brings the layer up with a temporary database file, a new
 * global container and German, then checks the language setting, the device locale and a
 * string-list preference. The second test drives the locale choice directly. Both tests change the
 * locale on the device configuration, and that change outlives the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autofac;
using Foundation.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Utilities;
using Foundation.Droid.ApplicationLayer.Bootstrapper;
using Foundation.Droid.ApplicationLayer.Manager;
using SQLite;
using Xunit;

namespace Tests.FoundationDroidApplicationLayer
{
    /// <summary>
    /// Shares a collection with the other tests that assign AutofacContainer.IoCContainer, because
    /// this class replaces it with its own container.
    /// </summary>
    [Collection("AutofacContainer")]
    public class FoundationDroidTests
    {
        static Android.Content.Res.Configuration Device => Android.App.Application.Context.Resources.Configuration;

        [Fact]
        public void BootstrapperSetsUpTheLayerAndItsLanguage()
        {
            var dbPath = Path.Combine(Path.GetTempPath(), $"foundation-droid-{Guid.NewGuid()}.db");
            var bootstrapper = new FoundationBootstrapper();
            bootstrapper.InitializeFoundationLayer(new FoundationBootstrapperConfiguration
            {
                ApplicationName = EnumApplication.TelrebexMobile,
                ApplicationBrand = EnumBrand.SyleVo,
                ApplicationContext = Android.App.Application.Context,
                DbPath = dbPath,
            });
            var builder = new ContainerBuilder();
            bootstrapper.RegisterFoundationClasses(builder);
            // The global container is assigned before the database and localization steps run.
            AutofacContainer.IoCContainer = builder.Build();

            bootstrapper.InitializeFoundationDatabase();
            bootstrapper.ConfigureLocalization(EnumLanguage.German);

            Assert.Equal(EnumLanguage.German, AutofacContainer.IoCContainer.Resolve<IFoundationConfigurationManager>().Language);
            Assert.Equal("de", Device.Locale.Language);
            var preference = AutofacContainer.IoCContainer.Resolve<ISharedPreference>();
            preference.SetStringList("foundation.test.list", new List<string> { "a", "b" });
            Assert.Equal(new List<string> { "a", "b" }, preference.GetStringList("foundation.test.list"));
            // The connection resolved from the container is closed before the temporary file is
            // deleted.
            AutofacContainer.IoCContainer.Resolve<SQLiteConnection>().Close();
            File.Delete(dbPath);
        }

        [Fact]
        public void LanguageFollowsTheDeviceOrFallsBackToEnglish()
        {
            // AppData's static fields are set by hand here because no bootstrapper runs in this
            // test.
            AppData.ApplicationName = EnumApplication.TelrebexMobile;
            AppData.ApplicationBrand = EnumBrand.SyleVo;
            AppData.ApplicationContext = Android.App.Application.Context;
            var config = new FoundationConfigurationManager(new SQLiteConnection(":memory:"));
            var manager = new LocalizationManager(config);

            // Choosing a language also sets the device locale: TraditionalChinese sets the Taiwan
            // locale.
            manager.UpdateLanguage(EnumLanguage.TraditionalChinese);
            Assert.Equal(Java.Util.Locale.Taiwan, Device.Locale);

            Device.Locale = new Java.Util.Locale("nl");
            manager.InitLanguage();
            Assert.Equal(EnumLanguage.Dutch, config.Language);

            // An unknown language code such as xx falls back to English, while a known one such as
            // nl maps to its language.
            Device.Locale = new Java.Util.Locale("xx");
            manager.InitLanguage();
            Assert.Equal(EnumLanguage.English, config.Language);
        }

    }
}

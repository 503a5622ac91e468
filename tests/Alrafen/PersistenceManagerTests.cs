using System.Linq;
using System.Threading.Tasks;
using Persistence;
using Persistence.Droid;
using Xunit;

namespace Tests.Alrafen
{
    [Collection("Android host")]
    public class PersistenceManagerTests
    {
        static async Task<IPersistenceManager> Manager()
            => (IPersistenceManager)await new PersistenceDroidManagerFactory(Android.App.Application.Context).CreateInstance();

        [Fact]
        public async Task UserSettingsAreKeptInSharedPreferences()
        {
            var manager = await Manager();
            manager.SetUserSetting("alrafen.test.name", "left");
            manager.SetUserSetting("alrafen.test.count", 3);
            manager.SetUserSetting("alrafen.test.shown", true);

            Assert.Equal("left", manager.GetUserSettingAsString("alrafen.test.name"));
            Assert.Equal(3, manager.GetUserSettingAsInt("alrafen.test.count"));
            Assert.True(manager.GetUserSettingAsBoolNullable("alrafen.test.shown"));
            Assert.Equal(3, manager.GetUserSettingsForStringWildCard("alrafen.test.").Length);
        }

        [Fact]
        public async Task UnsetSettingsReadAsTheirDefaults()
        {
            var manager = await Manager();

            Assert.Equal("", manager.GetUserSettingAsString("alrafen.test.unset"));
            Assert.Equal(-1, manager.GetUserSettingAsInt("alrafen.test.unset"));
            Assert.Null(manager.GetUserSettingAsBoolNullable("alrafen.test.unset"));
        }

        [Fact]
        public async Task FeaturesAreReadFromTheBundledDatabase()
        {
            var manager = await Manager();

            var features = manager.GetFeatures("Palpatine5", "BasicSegment", new uint[] { 1 });

            Assert.Equal(new[] { "NoiseReduction Off 0", "NoiseReduction Mild 1", "NoiseReduction Strong 4", "WindReduction Off 6", "WindReduction Strong 9" },
                features.Select(f => $"{f.name} {f.value} {f.id}"));
            Assert.Empty(manager.GetFeatures("Unknown", "BasicSegment", new uint[] { 1 }));
        }
    }
}

using System;
using System.Globalization;
using FileProviderLib;
using SettingsProviderLib;
using Xunit;

namespace Tests.SettingsProviderLib
{
    public class LabelProviderTests
    {
        // The provider reads labels/ from the assets and keeps downloads in a storage folder of that name.
        private static LabelProvider Create(string culture)
        {
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            return new LabelProvider("labels", new CultureInfo("en"));
        }

        [Fact]
        public void LoadsLabelsOfTheCurrentCultureElseOfTheDefault()
        {
            Assert.Equal("Hallo", Create("de-DE").Get("hello"));
            Assert.Equal("Hello", Create("fr-FR").Get("hello"));
            Assert.Equal("missing", Create("fr-FR").Get("missing"));
        }

        [Fact]
        public void SavesDownloadedLabelsOnlyWhenTheirVersionIsNewer()
        {
            var provider = Create("de-DE");
            try
            {
                Assert.False(provider.Save("{\"Version\":1,\"Labels\":{\"hello\":\"Servus\"}}", true));
                Assert.True(provider.Save("{\"Version\":2,\"Labels\":{\"hello\":\"Gruezi\"}}", true));
                Assert.Equal("Gruezi", provider.Get("hello"));
            }
            finally
            {
                // ClearInternalStorage removes only the untagged name, so the saved file is cleared by its localized name.
                new FileProviderLocalized(new CultureInfo("en"), "labels").ClearLocalized("labels.json");
            }
        }
    }
}

/*
 * Exercises FileProviderLocalized with it-IT as the UI culture and en as the default. A file saved
 * once is stored under a culture-tagged name and is read in place of the static asset. The finally
 * block removes it again, so the next Load returns the default.
 */
using System.Globalization;
using System.IO;
using FileProviderLib;
using Xunit;

namespace Tests.FileProviderLib
{
    public class FileProviderLocalizedTests
    {
        [Fact]
        public void SavesUnderTheCultureTaggedNameAndFallsBackToTheDefaultCulture()
        {
            CultureInfo.CurrentUICulture = new CultureInfo("it-IT");
            var files = new FileProviderLocalized(new CultureInfo("en"), "/texts");
            try
            {
                Assert.False(files.Exists("note.txt"));
                Assert.Equal("default", files.Load("note.txt"));

                Assert.True(files.SaveLocalized("note.txt", "nota"));
                // A second save of an existing file returns false and does not replace it: the
                // next Load still returns the first text.
                Assert.False(files.SaveLocalized("note.txt", "again"));
                Assert.True(files.ExistsInInternalStorage("note__lang=it-IT__.txt"));
                Assert.Equal("nota", files.Load("note.txt"));
                Assert.Equal("default", files.LoadFromStaticAsset("note.txt"));
            }
            finally
            {
                files.ClearLocalized("note.txt");
            }
            Assert.Equal("default", files.Load("note.txt"));
        }
    }
}

using System.Threading.Tasks;
using Android.Host;
using Android.Widget;
using Telriria.Helpers;
using Tests.App;
using Xunit;

namespace Tests.Screens
{
    [Collection("Android host")]
    public class RemoteFirmwareTests : IClassFixture<AppBackendFixture>, IAsyncLifetime
    {
        public Task InitializeAsync() => Task.CompletedTask;

        public Task DisposeAsync() => ControlCenterTests.Forget();

        /// <summary>The text of the page on show (none while the next one is on its way).</summary>
        static string Text() => Lifecycle.Describe().Contains(" Text: TextView") ? ((TextView)Lifecycle.Find("Text")).Text : null;

        /// <summary>
        /// The check asks the manufacturer's cloud, whose licence server refuses the app's licence:
        /// with no token the phone is not registered, and the user sees the error page; its retry
        /// runs the check again and ends on the same page.
        /// </summary>
        [Fact]
        public async Task AnUpdateCheckStopsAtTheRefusedLicenceAndOffersARetry()
        {
            await ControlCenterTests.ConnectedHome(rfu: true);
            Lifecycle.Tap("menu_settings");
            Tabs.TapRow("RFU_01");
            AppScreens.Until(() => Text() == Telriria.App.LabelProvider.Get("RFU_57"));

            Lifecycle.Tap("btnGoNext");
            AppScreens.Until(() => Text() == Telriria.App.LabelProvider.Get("RFU_59"));
            Assert.Null(Telriria.MyStorageManager.GetGNDeviceId());
            var errorPage = Lifecycle.Find("Text");

            Lifecycle.Tap("btnGoNext");
            AppScreens.Until(() => Lifecycle.Find("Text") != errorPage && Text() == Telriria.App.LabelProvider.Get("RFU_59"));
        }

        [Fact]
        public async Task AFailedUpdateLeavesAHomeWidgetThatOffersTheReset()
        {
            await ControlCenterTests.ConnectedHome();
            // As an update that failed half-way leaves the hearing aids.
            FirmwareUpdateHelper.Instance.EndFirmwareUpdateFlow(unusable: true);
            try
            {
                AppScreens.Launch(true, true);
                AppScreens.Until(() => Lifecycle.Describe().Contains("buttonReset"));

                Lifecycle.Tap("buttonReset");

                AppScreens.Until(() => Lifecycle.Describe().Contains("RemoteFirmwareDialogReset") && Lifecycle.Find("resetButton").IsShown);

                // The dialog closes first; the reset screen opens 250 ms later.
                Lifecycle.Tap("resetButton");
                AppScreens.Until(() => Lifecycle.Current is Telriria.Droid.Activities.RemoteFirmware.RemoteFirmwareActivity);
            }
            finally
            {
                FirmwareUpdateHelper.Instance.EndFirmwareUpdateFlow();
            }
        }
    }
}

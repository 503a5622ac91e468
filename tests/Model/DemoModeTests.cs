/*
 * Builds a HearingModel from the demo instrument JSON with running-in-device off and checks what
 * it shows. It expects demo mode on and a connected left instrument with the demo model number and
 * programs, and it checks program selection and the rechargeable switch. NewModel is internal so
 * other tests can build the same model after it registers the log and persistence singletons.
 */
using System.Threading.Tasks;
using Common;
using Common.ErrorHandling;
using Model;
using Persistence;
using Persistence.Droid;
using Xunit;

namespace Tests.Model
{
    [Collection("Android host")]
    public class DemoModeTests
    {
        /// <summary>The demo instrument: a rechargeable-capable P6 with ten programs (P5 left out).</summary>
        internal const string DemoJson = @"{ ""Version"": 7, ""DemoHearingInstrumentDescriptor"": { ""ModelNumber"": ""LT977-DW"", ""DeviceId"": 17891584,
            ""DeviceName"": ""RS.P6.Top.BeBTE13DWHO.0.0"", ""DemoProgramDescriptors"": [
            { ""Index"": 0, ""IsFitted"": true, ""EnvironmentId"": 1, ""InputMode"": 15, ""Name"": ""All-Around"" },
            { ""Index"": 1, ""IsFitted"": true, ""EnvironmentId"": 2, ""InputMode"": 10, ""Name"": ""Restaurant"" },
            { ""Index"": 2, ""IsFitted"": true, ""EnvironmentId"": 4, ""InputMode"": 8, ""Name"": ""Outdoor"" },
            { ""Index"": 3, ""IsFitted"": true, ""EnvironmentId"": 3, ""InputMode"": 8, ""Name"": ""Music"" },
            { ""Index"": 5, ""IsFitted"": true, ""Name"": ""PhoneNow"", ""Category"": 200 },
            { ""Index"": 6, ""IsFitted"": true, ""Name"": ""TV"", ""AccessoryType"": 1 },
            { ""Index"": 7, ""IsFitted"": true, ""Name"": ""TV"", ""AccessoryType"": 3 },
            { ""Index"": 8, ""IsFitted"": true, ""Name"": ""Multi Mic"", ""AccessoryType"": 4 },
            { ""Index"": 9, ""IsFitted"": true, ""Name"": ""iPhone"" },
            { ""Index"": 10, ""IsFitted"": true, ""Name"": ""PhoneClip+"" } ] } }";

        internal static IHearingModel NewModel(bool runningInDevice)
        {
            // The LogManager and persistence singletons are registered before HearingModel is
            // constructed.
            Singleton.Set<LogManager>(new LazySingletonFactory(() => new LogManager(null)));
            Singleton.Set<IPersistenceManager>(new PersistenceDroidManagerFactory(Android.App.Application.Context));
            return new HearingModel(runningInDevice, true, DemoJson, null, new HearingInstrumentCheckerFactory());
        }

        [Fact]
        public void OffDeviceTheModelShowsTheDemoHearingSystem()
        {
            var model = NewModel(runningInDevice: false);

            Assert.True(model.DemoMode);
            var left = model.CurrentHearingSystem.HILeft;
            Assert.Equal(HearingInstrumentState.Connected, left.State);
            Assert.Equal("LT977-DW", left.Info.ModelNumber);
            Assert.True(left.Info.IsP6);
            // ProgramIndex.P2 maps to the descriptor with Index 1 and P3 to Index 2, so the JSON
            // indices start one below the P numbers.
            Assert.Equal("Restaurant", left.GetProgramForIndex(ProgramIndex.P2).Name);
            // The unified environment id of Restaurant, whose EnvironmentId is 2, is expected to
            // equal the value for EnvBPlus.
            Assert.Equal(HearingInstrumentChecker2.EnvironmentIdValueOf(HearingInstrumentChecker2EnvironmentKey.EnvBPlus), left.GetProgramForIndex(ProgramIndex.P2).UnifiedEnvironmentId);

            left.SelectedProgramIndex = ProgramIndex.P3;
            Assert.Equal("Outdoor", left.GetSelectedProgram().Name);

            // Charging support starts off and turns on after SetRechargeableStatus(true), which is
            // called on the concrete HearingInstrument; after that call IsD1 also reads true.
            Assert.False(left.BatteryChargingSupported);
            ((HearingInstrument)left).SetRechargeableStatus(true);
            Assert.True(left.BatteryChargingSupported);
            Assert.True(left.Info.IsD1);
        }
    }
}

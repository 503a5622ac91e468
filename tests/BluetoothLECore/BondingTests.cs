using System;
using System.Threading.Tasks;
using Android.Host;
using Autofac;
using Acoustic.Core.BusinessLayer.Bootstrapper;
using Acoustic.Core.BusinessLayer.AcousticInterface;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.PairingManager;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Device;
using BluetoothLE.Droid.ApplicationLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Droid.ApplicationLayer.Bootstrapper;
using Foundation.Core.BusinessLayer.DBManager;
using Plugin.BLE.Android;
using Xunit;

namespace Tests.BluetoothLECore
{
    /// <summary>
    /// The name links this definition to the class's Collection attribute. With
    /// DisableParallelization set, xUnit runs this collection apart from every other collection,
    /// not only apart from its own tests.
    /// </summary>
    [CollectionDefinition("BLE pairing", DisableParallelization = true)]
    public class BlePairingCollection
    {
    }

    /// <summary>
    /// Pairing as the app joins it: the BLE, acoustic and foundation classes registered in the
    /// shared container, the mock hearing instruments on the simulated radio. It uses both the
    /// container and the radio, so it runs alone. Test stand-ins for the speaker, the activity
    /// detection and the tracker, which other parts provide.
    /// </summary>
    [Collection("BLE pairing")]
    public class BondingTests
    {
        /// <summary>
        /// An empty subclass, so there is an instance of the bootstrapper base on which
        /// RegisterAcousticClasses can be called.
        /// </summary>
        private class Acoustics : AcousticBootstrapperBase { }

        /// <summary>
        /// A silent speaker. PlayTone does nothing and GetPlayStatus reports ProcessFinished at
        /// once, so a caller checking the status sees playback done immediately.
        /// </summary>
        private class Speaker : IAcousticAdapter
        {
            public void PlayTone(byte[] tone) { }
            public CommandProcessingStatus GetPlayStatus() => CommandProcessingStatus.ProcessFinished;
        }

        /// <summary>
        /// Reports itself unavailable and not allowed and ignores the start, stop and send calls.
        /// It echoes back whatever CurrentActivity holds. Nothing here raises ActivityTypeChanged.
        /// </summary>
        private class Aad : BluetoothLE.Core.BusinessLayer.Manager.IAadManager
        {
            public bool IsLocationAuthorized { get; set; }
            public bool IsMotionActivityAuthorized { get; set; }
            public EnumActivityType CurrentActivity { get; set; }
            public bool IsAadAvailable() => false;
            public bool IsAadAllowed() => false;
            public void Initialize() { }
            public void StartAad() { }
            public void StopAad() { }
            public EnumActivityType GetActivity(object activityType) => CurrentActivity;
            public string GetActivityName(EnumActivityType activityType) => activityType.ToString();
            public void SendAadCommand(EnumActivityType activityType) { }
            public void RunAad(bool isProgramChanged = false) { }
            public event EventHandler<EnumActivityType> ActivityTypeChanged;
            public void SendAadCommandPeriodically(EnumEarSide earSide, BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo.ActiveProgramInfo activeProgramInfo) { }
        }

        /// <summary>
        /// Returns true for every exception and records nothing.
        /// </summary>
        private class Tracker : IAppCenterTracker
        {
            public bool TrackEvents(Exception exception) => true;
        }

        /// <summary>The foundation and BLE core registrations the app makes, on an in-memory database.</summary>
        internal static ContainerBuilder BluetoothLeClasses()
        {
            // The foundation layer is initialized before its classes are registered. The
            // ":memory:" path keeps the database out of the file system.
            var foundation = new FoundationBootstrapper();
            foundation.InitializeFoundationLayer(new FoundationBootstrapperConfiguration
            {
                ApplicationPlatform = EnumPlatform.Android, ApplicationContext = Android.App.Application.Context, DbPath = ":memory:"
            });
            var builder = new ContainerBuilder();
            foundation.RegisterFoundationClasses(builder);
            // The BLE core registrations go into the same builder after the foundation's, so both
            // sets end up in one container.
            new BluetoothLeBootstrapper().RegisterBluetoothLeClasses(builder);
            // The builder is returned unbuilt, so callers can add their own registrations before
            // calling Build.
            return builder;
        }

        /// <summary>
        /// The binaural pair found by the scan is bonded and handed to the pairing manager.
        /// </summary>
        [Fact]
        public async Task FoundPairIsBondedAndPaired()
        {
            // Both mock devices share this one MockData. Its brand code and ARC flag are set
            // before either device is created.
            var data = new MockData();
            data.ConfigurationFile.BrandCode = (byte)EnumBrand.Taltalin;
            data.ConfigurationFile.ARCEnabled = 1;
            // Clears any peripherals left by an earlier test before the two are added.
            SimulatedBluetooth.Reset();
            // Side 0 goes on the left address and side 1 on the right, both with the advertisement
            // PairingTests uses. The returned peripherals are kept so their bond state can be
            // checked at the end.
            var his = new[]
            {
                SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 0, data), data.MACAdressLeft, PairingTests.Advertisement),
                SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 1, data), data.MACAdressRight, PairingTests.Advertisement)
            };
            var builder = BluetoothLeClasses();
            new Acoustics().RegisterAcousticClasses(builder);
            builder.RegisterType<Tracker>().As<IAppCenterTracker>().SingleInstance();
            builder.RegisterType<Aad>().As<BluetoothLE.Core.BusinessLayer.Manager.IAadManager>().SingleInstance();
            builder.RegisterType<Speaker>().As<IAcousticAdapter>().SingleInstance();
            // The built container goes into the static holder that the app's classes resolve from,
            // which is why this test must not run beside others.
            AutofacContainer.IoCContainer = builder.Build();
            // Sets the app brand to the same brand the mock data carries.
            AutofacContainer.IoCContainer.Resolve<IFoundationConfigurationManager>().AppBrand = EnumBrand.Taltalin;
            var manager = AutofacContainer.IoCContainer.Resolve<IAndroidPairingManager>();
            // The two instruments must show up as exactly one discovered entry, and index 0 then
            // selects that entry for pairing.
            Assert.Single(await manager.GetDiscoveredDevices());
            var status = await manager.Pair(0);

            // Pairing must have bonded both simulated peripherals, left and right.
            Assert.All(his, hi => Assert.Equal(Android.Bluetooth.Bond.Bonded, hi.BondState));
            Assert.Equal(EnumBlePairingStatus.PairingSuccess, status);
            // Empties the radio again so later tests start with no peripherals.
            SimulatedBluetooth.Reset();
        }
    }
}

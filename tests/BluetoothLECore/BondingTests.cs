using System;
using System.Collections.Generic;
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
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Utilities;
using Plugin.BLE.Android;
using SQLite;
using Xunit;

namespace Tests.BluetoothLECore
{
    [CollectionDefinition("BLE pairing", DisableParallelization = true)]
    public class BlePairingCollection
    {
    }

    /// <summary>
    /// Pairing as the app joins it: the BLE, acoustic and foundation classes registered in the
    /// shared container, the mock hearing instruments on the simulated radio. It uses both the
    /// container and the radio, so it runs alone. Stand-ins for the platform services of the
    /// Android application layer (timer, preferences, speaker, activity detection, tracking).
    /// </summary>
    [Collection("BLE pairing")]
    public class BondingTests
    {
        private class Acoustics : AcousticBootstrapperBase { }

        private class Timer : ITimer
        {
            private System.Threading.Timer _timer;
            public void StartTimer(long interval, Action callback) { _timer?.Dispose(); _timer = new System.Threading.Timer(_ => callback(), null, interval, interval); }
            public void RestartTimer(long interval) => _timer?.Change(interval, interval);
            public void StopTimer() { _timer?.Dispose(); _timer = null; }
            public bool IsTimerRunning() => _timer != null;
        }

        private class Preferences : Dictionary<string, object>, ISharedPreference
        {
            public void SetInteger(string key, int value) => this[key] = value;
            public int GetInteger(string key) => TryGetValue(key, out var v) ? (int)v : 0;
            public void SetString(string key, string value) => this[key] = value;
            public string GetString(string key) => TryGetValue(key, out var v) ? (string)v : null;
            public void SetBoolean(string key, bool value) => this[key] = value;
            public bool GetBoolean(string key) => TryGetValue(key, out var v) && (bool)v;
            public void SetStringList(string key, List<string> values) => this[key] = values;
            public List<string> GetStringList(string key) => TryGetValue(key, out var v) ? (List<string>)v : null;
            public void ClearValue(string key) => Remove(key);
        }

        private class Speaker : IAcousticAdapter
        {
            public void PlayTone(byte[] tone) { }
            public CommandProcessingStatus GetPlayStatus() => CommandProcessingStatus.ProcessFinished;
        }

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

        private class Tracker : IAppCenterTracker
        {
            public bool TrackEvents(Exception exception) => true;
        }

        /// <summary>
        /// The binaural pair found by the scan is bonded and handed to the pairing manager.
        /// </summary>
        [Fact]
        public async Task FoundPairIsBondedAndPaired()
        {
            var data = new MockData();
            data.ConfigurationFile.BrandCode = (byte)EnumBrand.Taltalin;
            data.ConfigurationFile.ARCEnabled = 1;
            SimulatedBluetooth.Reset();
            var his = new[]
            {
                SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 0, data), data.MACAdressLeft, PairingTests.Advertisement),
                SimulatedDevices.Add(new MockDevice(Guid.NewGuid(), 1, data), data.MACAdressRight, PairingTests.Advertisement)
            };
            AppData.ApplicationPlatform = EnumPlatform.Android;
            AppData.ApplicationContext = Android.App.Application.Context;
            AppData.DbPath = ":memory:";
            var builder = new ContainerBuilder();
            new BluetoothLeBootstrapper().RegisterBluetoothLeClasses(builder);
            new Acoustics().RegisterAcousticClasses(builder);
            builder.RegisterType<FoundationConfigurationManager>().As<IFoundationConfigurationManager>().SingleInstance();
            builder.RegisterType<FoundationProgramManager>().As<IProgramManager>().SingleInstance();
            builder.RegisterType<ConfigFileManager>().As<IConfigFileManager>().SingleInstance();
            builder.RegisterType<SharedPairingChannel>().As<ISharedPairingChannel>().SingleInstance();
            builder.RegisterType<AnswerParserUtils>().SingleInstance();
            builder.RegisterType<ConfigFileParserFactory>().SingleInstance();
            builder.RegisterType<FirmwareVersionCheck>().As<IFirmwareVersionCheck>().SingleInstance();
            builder.RegisterType<FoundationCommandProcessor>().As<ICommandProcessor>().SingleInstance();
            builder.RegisterType<Timer>().As<ITimer>();
            builder.RegisterType<Preferences>().As<ISharedPreference>().SingleInstance();
            builder.RegisterType<Tracker>().As<IAppCenterTracker>().SingleInstance();
            builder.RegisterType<Aad>().As<BluetoothLE.Core.BusinessLayer.Manager.IAadManager>().SingleInstance();
            builder.RegisterType<Speaker>().As<IAcousticAdapter>().SingleInstance();
            AutofacContainer.IoCContainer = builder.Build();
            AutofacContainer.IoCContainer.Resolve<IFoundationConfigurationManager>().AppBrand = EnumBrand.Taltalin;
            var manager = AutofacContainer.IoCContainer.Resolve<IAndroidPairingManager>();
            Assert.Single(await manager.GetDiscoveredDevices());
            var status = await manager.Pair(0);

            Assert.All(his, hi => Assert.Equal(Android.Bluetooth.Bond.Bonded, hi.BondState));
            Assert.NotEqual(EnumBlePairingStatus.HIPairingFail, status);
            SimulatedBluetooth.Reset();
        }
    }
}

using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acoustic.Core.BusinessLayer.Commands;
using Acoustic.Core.BusinessLayer.DeviceAccess;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Acoustic.Droid.ApplicationLayer.Bootstrapper;
using Android.Host;
using Autofac;
using Foundation.Core.BusinessLayer.BleSupport;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using SQLite;
using Xunit;

namespace Tests.AcousticDroid
{
    /// <summary>
    /// The Android acoustic adapter as the Android bootstrapper registers it: a command sent in the
    /// acoustic mode plays its tone on the host's audio output, in real time.
    /// </summary>
    [Collection("AutofacContainer")]
    public class AcousticAdapterTests
    {
        private class NoBle : IBleCommandManager
        {
            public Task<bool> ExecuteCommand(ICommand command) => Task.FromResult(false);
        }

        [Fact]
        public void VolumeTonePlaysOnTheAudioOutputAndThePlayerIsBusyUntilItEnds()
        {
            var config = new FoundationConfigurationManager(new SQLiteConnection(":memory:"));
            config.AppMode = EnumAppMode.Acoustic;
            config.PairedHiSide = EnumEarSide.Left;
            config.AcousticAddressLeft = 0x21;
            var builder = new ContainerBuilder();
            new AcousticBootstrapper().RegisterAcousticClasses(builder);
            builder.RegisterInstance(config).As<IFoundationConfigurationManager>();
            builder.RegisterType<NoBle>().As<IBleCommandManager>();
            builder.RegisterType<FoundationCommandProcessor>().As<ICommandProcessor>().SingleInstance();
            AutofacContainer.IoCContainer = builder.Build();
            var access = AutofacContainer.IoCContainer.Resolve<IAcousticDeviceAccess>();
            var expected = AutofacContainer.IoCContainer.Resolve<AcousticTone>()
                .GenerateControlTone((byte)CommandVolume.UctVolAbs10, 0x21);
            var before = AudioOutput.Played.Count;

            Assert.Equal(CommandProcessingStatus.ProcessFinished, access.SendVolumeCommand(5, EnumEarSide.Left));
            Assert.Equal(CommandProcessingStatus.InProcess, access.SendClusterCommand(1, EnumEarSide.Left));

            var played = Assert.Single(AudioOutput.Played.Skip(before));
            Assert.Equal(44100, played.SampleRate);
            Assert.Equal(expected, played.Pcm16);
            Assert.True(SpinWait.SpinUntil(
                () => access.GetAcousticPlayStatus() == CommandProcessingStatus.ProcessFinished, 5000));
        }
    }
}

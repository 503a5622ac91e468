/*
 * Builds a fresh Autofac container for each test from the acoustic bootstrapper, with an in-memory
 * SQLite configuration, a recording audio adapter, a recording processor callback and a BLE
 * manager that fails every command. The tone tests fix the length, leading silence and determinism
 * of generated and merged tones. The factory test fixes how generic commands map to acoustic ones.
 * The device access tests first set the app mode, paired side and ear addresses on the
 * configuration, then resolve the access and send a command. They compare what the adapter played,
 * and what the callback received, against tones generated for the expected address.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acoustic.Core.BusinessLayer.AcousticInterface;
using Acoustic.Core.BusinessLayer.Bootstrapper;
using Acoustic.Core.BusinessLayer.Commands;
using Acoustic.Core.BusinessLayer.DeviceAccess;
using Acoustic.Core.BusinessLayer.ToneGeneration;
using Autofac;
using Foundation.Core.BusinessLayer.BleSupport;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using SQLite;
using Xunit;

namespace Tests.AcousticCoreBusinessLayer
{
    /// <summary>
    /// The acoustic layer as the app joins it: registered by the bootstrapper into the shared
    /// container, commands sent through the device access and the command processor. Tests that
    /// set the shared container join the one collection, so they do not run at the same time.
    /// </summary>
    [Collection("AutofacContainer")]
    public class AcousticTests
    {
        /// <summary>
        /// An empty subclass, used only to reach the base class's registration of the acoustic
        /// classes.
        /// </summary>
        private class Bootstrapper : AcousticBootstrapperBase
        {
        }

        /// <summary>
        /// Records every tone handed to it, in order, and reports Status as the play state; the
        /// default ProcessFinished lets sends go ahead.
        /// </summary>
        private class Adapter : IAcousticAdapter
        {
            public readonly List<byte[]> Played = new List<byte[]>();
            public CommandProcessingStatus Status = CommandProcessingStatus.ProcessFinished;
            public void PlayTone(byte[] tone) => Played.Add(tone);
            public CommandProcessingStatus GetPlayStatus() => Status;
        }

        private class Callback : ICommandProcessorCallback
        {
            /// <summary>
            /// Collects each status the command processor reports, so a test can count how many
            /// notifications one send produces.
            /// </summary>
            public readonly List<CommandProcessingStatus> Statuses = new List<CommandProcessingStatus>();
            public void CommandProcessed(CommandProcessingStatus status, ICommand command) => Statuses.Add(status);
        }

        private class NoBle : IBleCommandManager
        {
            /// <summary>
            /// Every command fails here, so nothing that would go out over BLE reaches a radio.
            /// </summary>
            public Task<bool> ExecuteCommand(ICommand command) => Task.FromResult(false);
        }

        private readonly Adapter _adapter = new Adapter();
        private readonly Callback _callback = new Callback();
        private readonly IFoundationConfigurationManager _config;

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own database, fakes
        /// and container, and it replaces the shared static container before resolving anything.
        /// </summary>
        public AcousticTests()
        {
            _config = new FoundationConfigurationManager(new SQLiteConnection(":memory:"));
            var builder = new ContainerBuilder();
            new Bootstrapper().RegisterAcousticClasses(builder);
            builder.RegisterInstance(_config).As<IFoundationConfigurationManager>();
            builder.RegisterInstance(_adapter).As<IAcousticAdapter>();
            builder.RegisterInstance(_callback).As<ICommandProcessorCallback>();
            builder.RegisterType<NoBle>().As<IBleCommandManager>();
            // A single processor for the whole container, so every resolved component hands its
            // commands to the same instance.
            builder.RegisterType<FoundationCommandProcessor>().As<ICommandProcessor>().SingleInstance();
            AutofacContainer.IoCContainer = builder.Build();
        }

        private AcousticTone Tone => AutofacContainer.IoCContainer.Resolve<AcousticTone>();

        [Fact]
        public void ControlToneEncodesCommandForAddressAfterALeadingSilence()
        {
            var tone = Tone.GenerateControlTone(0x13, 0x25);

            // 32 pulses of 689 samples plus six pulse pairs of overlap, 16-bit samples.
            Assert.Equal(2 * (32 * 689 + 6 * 2 * 689), tone.Length);
            // The first 2 * 2 * 689 = 2756 bytes, two pulses, are silent; the whole tone asserted
            // above is 2 * (22048 + 8268) = 60632 bytes.
            Assert.All(tone[..(2 * 2 * 689)], b => Assert.Equal(0, b));
            // Sample 100 of the first pulse after the silence, byte 2756 + 200 = 2956, carries
            // signal.
            Assert.NotEqual(0, tone[2 * 2 * 689 + 2 * 100]);
            // The same command and address give the same bytes, and changing either argument
            // changes them.
            Assert.Equal(tone, Tone.GenerateControlTone(0x13, 0x25));
            Assert.NotEqual(tone, Tone.GenerateControlTone(0x13, 0x26));
            Assert.NotEqual(tone, Tone.GenerateControlTone(0x14, 0x25));
        }

        [Fact]
        public void MergedTonesAreSeparatedBySilence()
        {
            var merged = Tone.MergeTones(new List<byte[]> { new byte[] { 1, 1 }, new byte[] { 2, 2 } }, 10);

            // Two 2-byte tones around a gap: the 10 passed in becomes 441 silent 16-bit samples,
            // 882 bytes, for 886 bytes in all.
            Assert.Equal(2 + 2 * 441 + 2, merged.Length);
            Assert.Equal(new byte[] { 1, 1, 0, 0 }, merged[..4]);
            // The last zero of the gap is followed directly by the second tone, with nothing after
            // it.
            Assert.Equal(new byte[] { 0, 2, 2 }, merged[^3..]);
        }

        [Fact]
        public void FactoryTurnsGenericCommandsIntoAcousticOnes()
        {
            var factory = new CommandFactory();

            // Value 3 for the left ear becomes a VolumeCommand that keeps the ear side and encodes
            // as UctVolAbs12; the volume test below encodes 5 as UctVolAbs10.
            var volume = Assert.IsType<VolumeCommand>(factory.GetCommand(new Command(EnumCommand.VolSelect, 3, EnumEarSide.Left)));
            Assert.Equal(EnumEarSide.Left, volume.HiSide);
            Assert.Equal((byte)CommandVolume.UctVolAbs12, volume.GetAcousticValue(volume.Value));
            Assert.IsType<ProgramCommand>(factory.GetCommand(new Command(EnumCommand.Cluster, 2)));
            // This Command overload takes the value first.
            Assert.IsType<SlnfCommand>(factory.GetCommand(new Command(4, EnumCommand.SmartLevelNoiseFilter)));
            // RfOff has no acoustic form, so the factory returns null.
            Assert.Null(factory.GetCommand(new Command(EnumCommand.RfOff)));
        }

        /// <summary>The device access in acoustic mode, paired with both ears at addresses 0x21 (left) and 0x22 (right).</summary>
        private IAcousticDeviceAccess AcousticAccessToBothEars()
        {
            _config.AppMode = EnumAppMode.Acoustic;
            _config.PairedHiSide = EnumEarSide.Both;
            _config.AcousticAddressLeft = 0x21;
            _config.AcousticAddressRight = 0x22;
            return AutofacContainer.IoCContainer.Resolve<IAcousticDeviceAccess>();
        }

        [Fact]
        public void VolumeSentInAcousticModePlaysOnBothPairedEarsAndNotifies()
        {
            var access = AcousticAccessToBothEars();

            // One send for both ears returns a single finished status even though two tones are
            // played.
            Assert.Equal(CommandProcessingStatus.ProcessFinished, access.SendVolumeCommand(5, EnumEarSide.Both));

            var expected = Tone.GenerateControlTone((byte)CommandVolume.UctVolAbs10, 0x21);
            Assert.Equal(2, _adapter.Played.Count);
            // The second tone played is the left ear's, at 0x21; the first one is not checked
            // here.
            Assert.Equal(expected, _adapter.Played[1]);
            Assert.Equal(new[] { CommandProcessingStatus.ProcessFinished }, _callback.Statuses);
        }

        [Fact]
        public void SmartLevelNoiseFilterSentForOneEarPlaysOnlyForThatEar()
        {
            var access = AcousticAccessToBothEars();

            Assert.Equal(CommandProcessingStatus.ProcessFinished, access.SendSlnfCommand(2, EnumEarSide.Right));

            // Only the right address 0x22 gets a tone; the left ear, though paired, gets nothing.
            Assert.Equal(new[] { Tone.GenerateControlTone(71, 0x22) }, _adapter.Played);
        }

        [Fact]
        public void BusyPlayerSendsNothing()
        {
            _config.AppMode = EnumAppMode.Acoustic;
            _config.PairedHiSide = EnumEarSide.Left;
            _adapter.Status = CommandProcessingStatus.InProcess;
            var access = AutofacContainer.IoCContainer.Resolve<IAcousticDeviceAccess>();

            Assert.Equal(CommandProcessingStatus.InProcess, access.SendClusterCommand(1, EnumEarSide.Left));
            // A pairing request returns a pair whose second item is the status; it too is refused
            // while the player is busy.
            Assert.Equal(CommandProcessingStatus.InProcess, access.SendPairingRequest(EnumEarSide.Left).Item2);
            Assert.Empty(_adapter.Played);
        }

        [Fact]
        public void PairingAddressCarriesTheBrandInItsHighNibble()
        {
            _config.AppBrand = EnumBrand.Siemens;
            var address = AutofacContainer.IoCContainer.Resolve<IAcousticPairingManager>().GetPairingAddress();

            // With Siemens set, the bits above the low nibble must equal the brand's enum value.
            Assert.Equal((int)EnumBrand.Siemens, address >> 4);
            // The low nibble must lie between 0 and 14, so 15 never appears there.
            Assert.InRange(address & 0x0F, 0, 14);
        }
    }
}

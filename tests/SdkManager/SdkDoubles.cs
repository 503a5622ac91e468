/*
 * Test doubles for the hearing aid SDK layer. TestManufacturer claims devices by company id,
 * offers one scan service UUID, and records its Init calls and the forget request. It returns Old
 * as the paired device to restore. MemoryStorage replaces the SDK's key-value storage with a
 * dictionary. The volume, balance and tone calculators expose a native value and fixed native
 * ranges, and TestHearingSystem is a connected, left-only system whose Info carries the given
 * address as its left UUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SdkManager.Mvvm;
using SdkManager;
using SdkManager.FirmwareUpdate;

namespace Tests.SdkManager
{
    // A brand as the brand SDKs write one: it scans for its service UUID and claims the devices
    // that carry its manufacturer id.
    class TestManufacturer : Manufacturer
    {
        /// <summary>
        /// Holds a single service UUID; ServiceUuids returns this list as the UUIDs to scan for.
        /// </summary>
        private readonly List<Guid> Uuids;
        private readonly int CompanyId;
        /// <summary>
        /// Returned as OldPairedDevice; the SDK tests expect Init to restore exactly this instance
        /// as the paired device.
        /// </summary>
        public IHearingSystem Old;
        /// <summary>
        /// Counts Init calls before the base Init runs, so a test can assert the SDK initialised
        /// the maker once.
        /// </summary>
        public int Inits;
        public bool Forgotten;

        /// <summary>
        /// Each instance gets a distinct name from a fresh Guid.
        /// </summary>
        public TestManufacturer(int companyId, Guid uuid) : base("test-" + Guid.NewGuid())
        {
            CompanyId = companyId;
            Uuids = new List<Guid> { uuid };
        }

        public override ManufacturerNameType Name => ManufacturerNameType.Other;
        public override FirmwareUpdateManager FirmwareUpdateManager => null;
        public override MfiType MfiSupportType => MfiType.NoMfi;
        /// <summary>
        /// A device is claimed only when it carries this maker's company id; the UUID alone does
        /// not decide.
        /// </summary>
        internal override bool OwnDevice(BleDevice device) => device.IsManufacturer(CompanyId);
        public override IDevicePairer DevicePairer => null;
        public override IHearingDeviceScanner DeviceScanner => null;
        internal override IHearingSystem OldPairedDevice => Old;
        protected override List<Guid> ServiceUuids => Uuids;
        /// <summary>
        /// Only records that the SDK asked the maker to forget its pairing.
        /// </summary>
        internal override void InternalForgetPairedDeviceFromSdk() => Forgotten = true;
        public override bool IsHAFromBTSettingsRemovalSupported => true;

        internal override Task Init()
        {
            Inits++;
            return base.Init();
        }
    }

    class MemoryStorage : IKeyValueStorageHandler
    {
        /// <summary>
        /// Load returns null for a key never saved, which the forget test relies on after the saved
        /// manufacturer is cleared.
        /// </summary>
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public void Save(string key, string value) => Values[key] = value;
        public string Load(string key) => Values.TryGetValue(key, out var v) ? v : null;
    }

    class TestVolume : BaseVolumeCalculator
    {
        private readonly int Min, Max;
        /// <summary>
        /// Writes counts every set of the native volume, whether or not the value changed.
        /// </summary>
        public int Native, Writes;
        public TestVolume(BaseHearingSystem system, int min, int max) : base(system) { Min = min; Max = max; }
        protected override int NativeVolume { get => Native; set { Native = value; Writes++; } }
        protected override int NativeMinVolume => Min;
        protected override int NativeMaxVolume => Max;
    }

    class TestBalance : BaseBalanceVolumeCalculator
    {
        public int Native;
        public TestBalance(BaseHearingSystem system) : base(system) { }
        protected override int NativeVolume { get => Native; set => Native = value; }
        /// <summary>
        /// Balance runs natively from -4 to 4, so the middle is 0.
        /// </summary>
        protected override int NativeMinVolume => -4;
        protected override int NativeMaxVolume => 4;
    }

    class TestTone : BaseBassMiddleTrebleVolumeCalculator
    {
        public int Native;
        public TestTone(BaseHearingSystem system) : base(system) { }
        protected override int NativeVolume { get => Native; set => Native = value; }
        /// <summary>
        /// Tone runs natively from 0 to 20.
        /// </summary>
        protected override int NativeMinVolume => 0;
        protected override int NativeMaxVolume => 20;
    }

    class TestInfo : Info
    {
        public string Left;
        /// <summary>
        /// The address given to TestHearingSystem ends up here as the left device's UUID.
        /// </summary>
        public override string UUIDLeft => Left;
    }

    // A left-only hearing system whose left volume runs natively from 0 to 20.
    class TestHearingSystem : BaseHearingSystem
    {
        /// <summary>
        /// Connected drives both IsConnected and IsLeftConnected; the right side is never
        /// connected.
        /// </summary>
        public bool Connected = true;
        public readonly TestVolume Left;
        /// <summary>
        /// Only the left side has a volume calculator, with the native range 0 to 20.
        /// </summary>
        public TestHearingSystem(string address = null) { Left = new TestVolume(this, 0, 20); Info = new TestInfo { Left = address }; }

        public override bool IsConnected => Connected;
        public override bool IsLeftConnected => Connected;
        public override bool IsRightConnected => false;
        public override void AbortConnection() { }
        public override void Connect() { }
        public override void Disconnect() { }
        protected override BaseVolumeCalculator VolumeCalculatorLeft => Left;
        protected override BaseVolumeCalculator VolumeCalculatorRight => null;
        public override bool HasMute => false;
        public override bool IsLeftMute { get; set; }
        public override bool IsRightMute { get; set; }
        protected override BaseVolumeCalculator VolumeStreamerCalculatorLeft => null;
        protected override BaseVolumeCalculator VolumeStreamerCalculatorRight => null;
        public override bool HasStreamerMute => false;
        public override bool IsStreamerLeftMute { get; set; }
        public override bool IsStreamerRightMute { get; set; }
        protected override ObservableRangeCollection<IProgram> ProgramsSdk { get; } = new ObservableRangeCollection<IProgram>();
        protected override IProgram GetActiveProgram() => null;
        protected override bool SetActiveProgram(IProgram program) => false;
        public override void Forget() { }
        public override string BluetoothName => "HA";
        public override string LeftBluetoothName => "HA";
        public override string RightBluetoothName => null;
        public override bool HasLeft => true;
        public override bool HasRight => false;
        public override bool IsComplete => true;
        public override bool IsMfi => false;
        public override SignalStrenght BtSignalStrenght => null;
        public override BatteryInfo LeftBatteryInfo => null;
        public override BatteryInfo RightBatteryInfo => null;
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using SdkManager.FirmwareUpdate;
using SdkManager.Mvvm;

namespace SdkManager
{
public enum BatteryType
{

    Unknown = 0,

    Replaceable = 1,

    Rechargeable = 2,
    Disposable = 3,
    DisposableBattery = 4,
    Interchargeable = 5,
    InternalRechargeableBattery = 6,
    Li = 7,
    // The app names the type not yet known Unknown, Unknow, Undefined, None and NONE: one value.
    NONE = Unknown,
    NiMH = 9,
    None = Unknown,
    NotRechargeable = 11,
    Recharable = 12,
    RechargeableBattery = 13,
    Undefined = Unknown,
    Unknow = Unknown,
    Zinc = 16,
}

public enum Brand
{

    Telriria = 0,

    SyleVo = 1,
    SYLEDOR = 2,
    elroto = 3,
}

public enum ChargingState
{

    Unknown = 0,

    Unsupported = 1,

    NotCharging = 2,

    Charging = 3,
    CHARGING = Charging,
    IDLE = 4,
    Idle = 5,
    NotKnown = 6,
}

/// <summary>
/// NotConnected is 0, so a freshly created FirmwareUpdateManager reports NotConnected until it is
/// set.
/// </summary>
public enum ConnectionState
{

    NotConnected = 0,

    Connected = 1,

    Connecting = 2,

    Disconnected = 3,

    Disconnecting = 4,

    Failed = 5,

    ConnectedLeft = 6,

    ConnectedRight = 7,

    ConnectedWhileCharging = 8,
    BluetoothPairing = 9,
    BondedNotOneSide = 10,
    Bonding = 11,
    Charging = 12,
    CheckingConnectivity = 13,
    ConnectionError = 14,
    ConnectionFailed = 15,
    ConnectionLost = 16,
    Discovered = 17,
    DiscoveredNotOneSide = 18,
    Error = 19,
    FittingUnavailableWhileCharging = 20,
    Forgotten = 21,
    Found = 22,
    Idle = 23,
    LeftConnected = 24,
    LeftNotConnected = 25,
    NotAvailable = 26,
    NotFound = 27,
    OnlyLeftConnected = 28,
    OnlyRightConnected = 29,
    PartiallyConnected = 30,
    RightConnected = 31,
    RightNotConnected = 32,
    Unknown = 33,
}

/// <summary>
/// Read as CloudHelperHIDataModel.PowerLevel. None is 0, so a record that was never filled reads as
/// None.
/// </summary>
public enum DeviceConfiguration
{

    None = 0,

    HighClosed = 1,

    HighOpen = 2,

    NormalClosed = 3,

    NormalOpen = 4,

    LowClosed = 5,

    LowOpen = 6,

    ExtendedClosed = 7,

    ExtendedOpen = 8,
    Binaural_Dual = 9,
    Binaural_Dual_Mono_Assistant = 10,
    Binaural_Dual_Stereo_Assistant = 11,
    Binaural_Single = 12,
    Binaural_Single_Hybrid = 13,
    Mono = 14,
    Mono_Hearing_Only = 15,
    Mono_Stream = 16,
    Undefined = 17,
}

public enum FeatureAvailability
{

    Unknown = 0,

    Unsupported = 1,

    Disabled = 2,

    Enabled = 3,
    // The brands report usage as Available where the app and the usage read Enabled: one state.
    Available = Enabled,
    CloudAnalysisUnavailable = 5,
    EnabledWithUsageTime = Enabled,
    NoDeviceSelected = 7,
    NotAvailable = 8,
    NotDetected = 9,
    NotInScope = 10,
    SdkUnavailable = 11,
}

/// <summary>
/// Keys of ReadOnlyProgram.Features. Json.NET writes dictionary keys as member names, so renaming a
/// member orphans saved entries.
/// </summary>
public enum FeatureType
{

    HearingDirection = 0,

    WindReduction = 1,

    NoiseReduction = 2,
    // The names the brand SDKs and the app's analytics give the same three features.
    MprMode = NoiseReduction,
    Noise = NoiseReduction,
    NoiseCanceler = 5,
    Scene = 6,
    Soundscape = 7,
    SpeechFocus = HearingDirection,
    Wind = WindReduction,
    WindNoiseReduction = WindReduction,
}

/// <summary>
/// One flat enum shared by all features, with each feature in its own range: noise reduction 0–5,
/// wind reduction 6–9, hearing direction 10–13. Json.NET stores these as numbers by default, so
/// renumbering changes what saved snapshots restore.
/// The GN SDK's names (Off to PerEnv, then SpFcOff to SpFcAuto) are the same fourteen values, and
/// the app's DIRECTION_* names (adaptive beamforming is its Auto) the hearing-direction ones.
/// </summary>
public enum FeatureValue
{

    NoiseReductionOff = 0,

    NoiseReductionMild = 1,

    NoiseReductionModerate = 2,

    NoiseReductionConsiderable = 3,

    NoiseReductionStrong = 4,


    NoiseReductionAutomatic = 5,

    WindReductionOff = 6,

    WindReductionMild = 7,

    WindReductionMedium = 8,

    WindReductionStrong = 9,

    HearingDirectionNarrow = 10,

    HearingDirectionMedium = 11,

    HearingDirectionWide = 12,

    HearingDirectionAutomatic = 13,
    Adaptive = 14,
    Auto = 15,
    Automatic = 16,
    Clear = 17,
    DIRECTION_ADAPTIVE_BEAMFORMING = HearingDirectionAutomatic,
    DIRECTION_MEDIUM = HearingDirectionMedium,
    DIRECTION_NARROW = HearingDirectionNarrow,
    DIRECTION_WIDE = HearingDirectionWide,
    Directional = 22,
    Double = 23,
    High = NoiseReductionConsiderable,
    Low = NoiseReductionMild,
    Med = NoiseReductionModerate,
    Medium = 27,
    MediumWind = 28,
    Mild = 29,
    MildWind = 30,
    Off = NoiseReductionOff,
    Omnidirectional = 32,
    PerEnv = NoiseReductionAutomatic,
    SpFcAuto = HearingDirectionAutomatic,
    SpFcMedNarrow = HearingDirectionMedium,
    SpFcMedium = WindReductionMedium,
    SpFcMild = WindReductionMild,
    SpFcMildWide = HearingDirectionWide,
    SpFcNarrow = HearingDirectionNarrow,
    SpFcOff = WindReductionOff,
    SpFcStrong = WindReductionStrong,
    Speech = 42,
    Standard = 43,
    Strong = 44,
    VeryHigh = NoiseReductionStrong,
    feature_all = 46,
    feature_auto = 47,
    feature_back = 48,
    feature_front = 49,
    feature_high = 50,
    feature_local = 51,
    feature_low = 52,
    feature_medium = 53,
    feature_neutral = 54,
    feature_off = 55,
    feature_right = 56,
    feature_standard = 57,
    feature_stateless = 58,
}

/// <summary>
/// Values run contiguously from 0 to 14. An unset field reads as None.
/// </summary>
public enum HearingAidType
{
    None = 0,

    BTE = 1,

    RIE = 2,

    ITE = 3,

    ITC = 4,

    CIC = 5,

    IIC = 6,

    MITE = 7,

    MITC = 8,

    MCIC = 9,

    MIH = 10,
    
    PBTE = 11,
    MBTE = 12,
    MRIE = 13,
    HBTE = 14,
    BTE_CLASSIC = 15,
    BTE_DOME = 16,
    BTE_HYBRID = 17,
    BTE_Mini = 18,
    BTE_RECEIVER_IN_THE_CANNAL = 19,
    BTE_RECEIVER_IN_THE_EAR = 20,
    Behind_The_Ear = 21,
    Bte = BTE,
    CIC_MICRO = 22,
    Cic = CIC,
    Custom = 23,
    ITC_GENERIC = 24,
    ITC_MICRO = 25,
    ITC_TWIN = 26,
    ITE_GENERIC = 27,
    ITE_SMALL = 28,
    ITE_TWIN = 29,
    ITH_GENERIC = 30,
    ITH_MICRO = 31,
    In_The_Ear = 32,
    Mini_BTE = 33,
    NotSpecified = 34,
    Open_BTE = 35,
    RIC = 36,
    RIC_HP = 37,
    RIC_R = 38,
    RITE = 39,
    Retractable_RIC = 40,
    Ric = 41,
    Thin_Tube = 42,
    Thin_Tube_BTE = 43,
    Thin_Tube_HP = 44,
    Undefined = 45,
    Unknown = 46,
}

public enum HearingSystemFittingConfiguration
{

    Pair = 0,

    SingleLeft = 1,

    SingleRight = 2,
    // The brands and the app name the same three configurations in their own words.
    Bilateral = Pair,
    Binaural = Pair,
    Complete = Pair,
    Twin = Pair,
    Left = SingleLeft,
    LeftOnly = SingleLeft,
    OnlyLeft = SingleLeft,
    MonoLeft = SingleLeft,
    UniLeft = SingleLeft,
    Right = SingleRight,
    RightOnly = SingleRight,
    OnlyRight = SingleRight,
    MonoRight = SingleRight,
    UniRight = SingleRight,
    Mono = 8,
    Undefined = 16,
    Unilateral = 19,
    Unknown = 20,
}

public interface IDevicePairer
{
    bool IsPairingInProcess { get; }
    void AbortPairing();
    void Pair(IHearingSystem hearingDevice);
    PairingState State { get; }
    event Action<PairingState> OnPairingStateChanged;
}

/// <summary>
/// ActionUpdateBaseProgram writes through the Value setter, not SetValue, so the bool result of
/// SetValue is not seen there.
/// </summary>
public interface IFeature
{
    FeatureType Type { get; }

    /// <summary>
    /// Get the current selected feature value
    /// </summary>
    FeatureValue Value { get; set; }

    bool SetValue(FeatureValue value);

    /// <summary>
    /// List of available values.
    /// </summary>
    List<FeatureValue> AvailableValues { get; }

    FeatureValue DefaultValue { get; }

    bool SetDefaultValue();

    int MinimumAvailableIndex { get; }
}

public interface IHearingDeviceScanner
{
    void Start ();
	void Stop();
    event Action<IHearingSystem> OnHearingSystemDiscovered;
    event Action<IHearingSystem> OnHearingSystemDisappeared;
}

/// <summary>
/// The spatial settings and volumes are system-wide, not per program. ReadOnlyProgram captures them
/// next to the program's own values.
/// </summary>
public interface IHearingSystem : INotifyPropertyChanged
{
    /// <summary>
    /// Bluetooth name, null if not open, primary device in mono mode
    /// </summary>
    string BluetoothName { get; }

    /// <summary>
    /// Secondary bluetooth device in dual mode
    /// </summary>
    string LeftBluetoothName { get; }

    /// <summary>
    /// Secondary bluetooth device in dual mode
    /// </summary>
    string RightBluetoothName { get; }

    /// <summary>
    /// List of possible custom programs the user can select
    /// </summary>
    ObservableRangeCollection<IProgram> Programs { get; }

    /// <summary>
    /// Currently active program, null if no program active
    /// </summary>
    IProgram ActiveProgram { get; set; }

    /// <summary>
    /// Returns true if left side is connected
    /// </summary>
    bool IsLeftConnected { get; }

    /// <summary>
    /// Returns true if right side is connected
    /// </summary>
    bool IsRightConnected { get; }

    /// <summary>
    /// Returns true if connection is ongoing
    /// </summary>
    bool IsConnectionInProgress { get; }

    /// <summary>
    /// Has the user connected to the device?
    /// </summary>
    bool IsConnected { get; }

    /// <summary>
    /// Maximum value of left audio volume
    /// </summary>
    int LeftMaxVolume { get; }

    /// <summary>
    /// Maximum value of right audio volume
    /// </summary>
    int RightMaxVolume { get; }

    /// <summary>
    /// Get or set the left audio volume
    /// </summary>
    int LeftVolume { get; set; }

    /// <summary>
    /// Get or set the right audio volume
    /// </summary>
    int RightVolume { get; set; }

    /// <summary>
    /// Are left and right audio volume coupled?
    /// </summary>
    bool IsVolumeCoupled { get; }

    /// <summary>
    /// Left and right audio volume have shared mute
    /// </summary>
    bool HasMute { get; }


    /// <summary>
    /// Getsset mute setting for left side if HasMute is false otherwise any set
    /// will synchonize setting to all amplifiers.
    /// </summary>
    bool IsLeftMute { get; set; }

    /// <summary>
    /// Getsset mute setting for right side if HasMute is false otherwise any set
    /// will synchonize setting to all amplifiers
    /// </summary>
    bool IsRightMute { get; set; }

    /// <summary>
    /// Are streamer volumes coupled?
    /// </summary>
    bool IsStreamerVolumeCoupled { get; }

    /// <summary>
    /// Get or set the left streamer audio volume
    /// </summary>
    int StreamerLeftVolume { get; set; }

    /// <summary>
    /// Get or set the right Streamer audio volume
    /// </summary>
    int StreamerRightVolume { get; set; }

    /// <summary>
    /// Streamer volume have shared mute
    /// </summary>
    bool HasStreamerMute { get; }

    /// <summary>
    /// Getsset mute setting for left side streamer if HasStreamerMute is false otherwise any set
    /// will synchonize setting to all amplifiers.
    /// </summary>
    bool IsStreamerLeftMute { get; set; }

    /// <summary>
    /// Getsset mute setting for right side streamer if HasStreamerMute is false otherwise any set
    /// will synchonize setting to all amplifiers
    /// </summary>
    bool IsStreamerRightMute { get; set; }

    /// <summary>
    /// Returns true if adaptive streamer is available
    /// </summary>
    bool IsAdaptiveStreamerAvailable { get; }

    /// <summary>
    /// Has the adaptive stream been selected?
    /// </summary>
    bool IsAdaptiveStreamerActive { get; set; }

    /// <summary>
    /// Is the device availablein with spatial mode or with FocusAdapt
    /// FocusAdapt can not be turned off with mobile app
    /// </summary>
    SpatialConfigurationAvailabilityHS HearingAidPerformanceLevel { get; }

    /// <summary>
    /// Is spatial configurator available in  the device
    /// </summary>
    bool IsSpatialConfiguratorAvailable { get; }

    /// <summary>
    /// Is IntelliZoom available in the devices
    /// </summary>
    bool IsIntelliZoomAvailable { get; }

    /// <summary>
    /// IntelliZoom maximum value in available range
    /// </summary>
    int IntelliZoomMax { get; }

    /// <summary>
    /// IntelliZoom minimum value in available range
    /// </summary>
    int IntelliZoomMin { get; }

    /// <summary>
    /// Get or set active IntelliZoom level
    /// </summary>
    int IntelliZoom { get; set; }

    /// <summary>
    /// Get or set the current Side look narrow focus setting
    /// </summary>
    SideLookNarrowFocusHS SideLookNarrowFocus { get; set; }

    /// <summary>
    /// Device side look narrow focus
    /// </summary>
    SideLookNarrowFocusHS SideLookNarrowfocus360 { get; }

    /// <summary>
    /// poll IntelliZoom360 value
    /// </summary>
    int IntelliZoom360 { get; }


    /// <summary>
    /// Holds one entry per hearing aid.
    /// </summary>
    List<CloudHelperHIDataModel> CloudHelperHIDataModel { get; }

    void Connect();

    void Disconnect();

    void AbortConnection();

    bool HasLeft { get; }

    bool HasRight { get; }

    bool IsComplete { get; }

    bool IsMfi { get; }

    ConnectionState ConnectionState { get; }

    HearingSystemFittingConfiguration FittingConfiguration { get; }

    Info Info { get; }

    HearingSystemUsage Usage { get; }

    SignalStrenght BtSignalStrenght { get; }

    BatteryInfo LeftBatteryInfo { get; }

    BatteryInfo RightBatteryInfo { get; }

    bool IsRfuEnabled { get; }

    event Action<IHearingSystem, IProgram> OnAutoProgramSelected;

    event Action<IHearingSystem, ConnectionState> OnConnectionStateChanged;

    void Forget();

    void SetSpatial360();

    /// <summary>
    /// Manufacturer of the hearing system
    /// </summary>
    Manufacturer Manufacturer { get; }
}

/// <summary>
/// String-only storage, addressed by the KeyValueStorageKeys constants.
/// </summary>
public interface IKeyValueStorageHandler
{
    void Save(string key, string value);
    string Load(string key);
}

/// <summary>
/// Features may contain null values. ReadOnlyProgram skips those when it takes a snapshot.
/// </summary>
public interface IProgram : IComparable<IProgram>, IEquatable<IProgram>
{
    /// <summary>
    /// Name of the base program, as configured by the professional
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Id of the program.
    /// </summary>
    int Id { get; }

    /// <summary>
    /// If it is an internal program or a custom preset or whatever other program
    /// </summary>
    ProgramType ProgramType { get; }

    /// <summary>
    /// Automatic programs can not be changed by the user
    /// </summary>
    bool IsAutoProgram { get; }

    /// <summary>
    /// If user is allowed to save the program as a user preset on this hearing system, there could be program
    /// which can be copied and modified but not saved.
    /// </summary>
    bool IsPersonalProgram { get; }

    /// <summary>
    /// If this program has streamer enabled. This could be changed clientside.
    /// </summary>
    bool HasStreamer { get; }

    /// <summary>
    /// If Program has speech focus support
    /// </summary>
    bool HasSpeechFocus { get; }

    /// <summary>
    /// True if this program has bass middle and treble volume settings available
    /// </summary>
    bool HasBassMiddleTreble { get; }

    /// <summary>
    /// Wind reduction support
    /// </summary>
    bool HasWindReduction { get; }

    /// <summary>
    /// If program supports noise reduction
    /// </summary>
    bool HasNoiseReduction { get; }

    /// <summary>
    /// If program supports balance for audio
    /// </summary>
    bool HasBalance { get; }

    /// <summary>
    /// Bass and treble are linked and can not be changed
    /// </summary>
    bool IsBassTrebleLinked { get; }

    /// <summary>
    /// Supports Spatial configurator
    /// </summary>
    bool HasSpatialConfigurator { get; }

    Dictionary<FeatureType, IFeature> Features { get; }

    /// <summary>
    /// Check if a feature is available
    /// </summary>
    bool HasFeature(FeatureType name);

    /// <summary>
    /// Get a feature or a null reference if not available
    /// </summary>
    IFeature GetFeature(FeatureType name);

    /// <summary>
    /// Get or set the balance between audio ears
    /// </summary>
    BalanceVolume BalanceVolume { get; }

    /// <summary>
    /// Get the bass middle and treble volumes
    /// </summary>
    BassMiddleTrebleVolume BassMiddleTrebleVolume { get; }
}

interface ISelectableProgram
{
	void Select();
	void Deselect();
}

/// <summary>
/// Firmware revision, serial number and UUID each have a key without a side plus a Left and a Right
/// key.
/// </summary>
public enum InfoKey
{

    ModelNumber = 0,

    ManufacturerName = 1,

    PricePoint = 2,

    HearingAidType = 3,

    DeviceConfiguration = 4,

    FirmwareRevision = 5,

    FirmwareRevisionLeft = 6,

    FirmwareRevisionRight = 7,

    SoftwareVersion = 8,

    SerialNumber = 9,

    SerialNumberLeft = 10,

    SerialNumberRight = 11,

    UUID = 12,

    UUIDLeft = 13,

    UUIDRight = 14,
    Battery = 15,
    DEVICE_NAME = 16,
    DeviceModel = 17,
    FirmwareUpdateInfo = 18,
    FirmwareVersionLeft = 19,
    FirmwareVersionRight = 20,
    LeftSerialNumber = 21,
    Manufacturer = 22,
    ModelName = 23,
    RightSerialNumber = 24,
    StreamingInfo = 25,
    Version = 26,
}

/// <summary>
/// IHearingSystem.IntelliZoom and ReadOnlySpatialConfiguration hold a plain int, not this enum.
/// </summary>
public enum IntelliZoomHS
{

    None = 0,

    OmniDirectional1 = 1,

    OmniDirectional2 = 2,

    DirMicStatic1 = 3,

    DirMicStatic2 = 4,

    DirMicStatic3 = 5,

    DirMicStaticAdaptive = 6,

    DirMicAdaptive1 = 7,

    DirMicAdaptive2 = 8,

    DirMicAdaptive3 = 9,

    // The app casts the device's level (1 to 11) plus one to this enum: narrow focus 1 to 11.
    NarrowFocus1 = 2,
    NarrowFocus2 = 3,
    NarrowFocus3 = 4,
    NarrowFocus4 = 5,
    NarrowFocus5 = 6,
    NarrowFocus6 = 7,
    NarrowFocus7 = 8,
    NarrowFocus8 = 9,
    NarrowFocus9 = 10,
    NarrowFocus10 = 11,
    NarrowFocus11 = 12,
}


/// <summary>
/// These exact strings are storage keys. Changing one leaves previously saved data unreachable.
/// </summary>
static class KeyValueStorageKeys
{
	internal const string LAST_MANUFACTURER = "SDK_MANAGER_SAVED_MANUFACTURER_DATA";
    internal const string PERSONAL_PROGRAMS = "SdkManager_PersonalPrograms";
    internal const string SELECTED_PERSONAL_PROGRAMS = "SdkManager_SelectedPersonalProgram";
}

public enum ManufacturerNameType
{

    Other = 0,

    Norlebex = 1,

    Gn = 2,

    Belmerex = 3,

    Taltalin = 4,
    BELMEREX = Belmerex,
    Cyvezo = 5,
    Elroto = 6,
    GN = Gn,
    Siemens = 7,
    TALTALIN = Taltalin,
}

public enum ManufacturerScannerState
{

    NotScanning = 0,

    StartingScan = 1,

    Scanning = 2,

    StoppingScan = 3,

    ScanningStopped = 4
}

/// <summary>
/// Both equals Left | Right numerically (1 | 2 = 3), but the enum has no Flags attribute.
/// </summary>
public enum MfiPairingConfiguration
{

    None = 0,

    Left = 1,

    Right = 2,

    Both = 3,
    NotRequired = None,
}

public enum MfiState
{

    NoMfi = 0,

    MfiNotPaired = 1,

    MfiPaired = 2,

    MFiUndecided = 3,
    None = NoMfi,
    NotPaired = MfiNotPaired,
    Paired = MfiPaired,
    Unavailable = MFiUndecided,
}

public enum MfiType
{

    NoMfi = 0,

    OnlyMfi = 1,

    MixedMfi = 2,
    NATIVE = 3,
    NONE = NoMfi,
    NoMfiSupport = NoMfi,
    None = NoMfi,
}

/// <summary>
/// The numbers do not follow the pairing sequence. For example, PairingAborting is 5, after
/// PairingCompleted, so compare members by equality only.
/// </summary>
public enum PairingState
{

    NotPairing = 0,

    Pairing = 1,

    PairingFailed = 2,

    PairingAborted = 3,

    PairingCompleted = 4,

    PairingAborting = 5,

    PairingWaitingForBoot=6,

    PairedLeft = 7,

    PairedRight = 8,

    PairingFailedFirmwareUnsupported = 9,
    Aborted = 10,
    // The brands end a pairing with Bonded, Success… where their callers wait for PairingCompleted
    // (and report the other steps under other names too): one state each.
    Bonded = PairingCompleted,
    BondingFailed = 12,
    Canceled = 13,
    Discovering = 14,
    ErrorPairingWithNotSetupDevices = 15,
    Failed = PairingFailed,
    Idle = 17,
    InProcessing = Pairing,
    InProgress = 19,
    LeftPairingCompleted = 20,
    NeedsUpdate = PairingFailedFirmwareUnsupported,
    NotInPairingProcess = 22,
    PairedCompleted = PairingCompleted,
    PairingStarted = 24,
    PairingSucceded = PairingCompleted,
    PairingSuccess = PairingCompleted,
    RightPairingCompleted = 27,
    Success = PairingCompleted,
    Unknown = 29,
    WaitingForDeviceBoot = PairingWaitingForBoot,
}
}

namespace SdkManager
{
    #region Enums
    /// <summary>
    /// Numbers are explicit, so each name keeps its integer when serialized as a number; changing
    /// one alters how stored values read back.
    /// </summary>
    public enum PricePoint
    {
        None = 0,
        TopSegment = 1,
        PlusSegment = 2,
        BasicSegment = 3,
        BasicTop = 4,
        BasicPlus = 5,
        BasicLow = 6,
        BasicBudget = 7,
        BudgetSegment = 8,
        BudgetTop = 9,
        BudgetPlus = 10,
        BudgetBasic = 11,
        BudgetBudgetLow = 12,
        AdvanceFit = 13,
        Boost = 14,
        Budget = 15,
        Craft = 16,
        Essentail = 17,
        Finetune = 18,
        IDoIt = 19,
        Mynd = 20,
        Perform = 21,
        Premium = 22,
        Strive = 23,
        UltraPremium = 24,
        Undefined = 25,
    }

    public enum ProgramType
    {
        AllAround = 0,
        Restaurant = 1,
        Music = 2,
        Music_Playback = 3,
        Music_LiveListening = 4,
        Music_MakingMusic = 5,
        Music_HD = 6,
        Outdoor = 7,
        ReverberantRoom = 8,
        Theatre = 9,
        Automatic = 10,
        CalmSituation = 11,
        SpeechInNoise = 12,
        ComfortInNoise = 13,
        ComfortInEcho = 14,
        SpeechInCar = 15,
        BluetoothPhone = 16,
        AutoSenseOS = 17,
        AcousticPhone = 18,
        DAI = 19,
        AutoPhone = 20,
        Church = 21,
        Party = 22,
        SASStreamer = 23,
        SpouseMic = 24,
        TelecoilLoop = 25,
        TelecoilPhone = 26,
        Traffic = 27,
        SpeechInLoudNoise = 28,
        CustomProgram = 29,
        MediaSpeech = 30,
        MediaMusic = 31,
        PhoneCallPlusMic = 32,
        RogerDirectPlusMic = 33,
        PartnerMicPlusMic = 34,
        TelecoilPhonePlusMic = 35,
        TelecoilPublicPlusMic = 36,
        SpeechIn360 = 37,
        Mute = 38,
        RemoteMicSlashRoger = 39,
        BluetoothAudio = 40,
        AudioJack = 41,
        SpeechInWind = 42,
        MusicViaRogerSlashDAIPlusMic = 43,
        BluetoothPhoneSlashDECT = 44,
        RogerSlashDAIPlusMic = 45,
        JuniorRogerSlashDAIPlusMic = 46,
        TvViaRogerSlashDAIPlusMic = 47,
        TvViaTelecoilPlusMic = 48,
        /// <summary>
        /// Other and Streamer jump to 100 and 101, leaving room for new program kinds below them
        /// without renumbering these two.
        /// </summary>
        Other = 100,
        Streamer = 101,
        Adaptive = 102,
        AdaptiveHi = 103,
        AdaptiveHiWithoutFc = 104,
        AdaptiveLo = 105,
        AdaptiveWithoutFc = 106,
        AllAroundBeamformer = 107,
        AllAroundForIe = 108,
        AuracastProgram = 109,
        AutomaticFeedbackRecordingOff = 110,
        BluetoothStreamMix = 111,
        Clean = 112,
        Comfort = 113,
        Custom = 114,
        DirectionalPlus = 115,
        DynamicDirectional = 116,
        DynamicDirectionalPlus = 117,
        Educam = 118,
        Energy = 119,
        FeedbackCancelling = 120,
        HciComfortCochlear = 121,
        HciMusicCochlear = 122,
        Hearing = 123,
        In = 124,
        LivePhoneCallStreaming = 125,
        LivePhoneForIe = 126,
        Media = 127,
        MonaralFreedom = 128,
        NoiseFreeAdaptive = 129,
        NoisyFour = 130,
        NoisyOne = 131,
        NoisyOnePlus = 132,
        NoisyThree = 133,
        NoisyTwo = 134,
        Offline = 135,
        P1 = 136,
        P3 = 137,
        PS3 = 138,
        PS30 = 139,
        PS31 = 140,
        PS41 = 141,
        PS46 = 142,
        PS48 = 143,
        PS49 = 144,
        PS50 = 145,
        PS51 = 146,
        PS53 = 147,
        PS54 = 148,
        PS55 = 149,
        PS56 = 150,
        PS57 = 151,
        PS58 = 152,
        PS59 = 153,
        PS60 = 154,
        PS61 = 155,
        PS62 = 156,
        PS64 = 157,
        PS65 = 158,
        PS66 = 159,
        PS67 = 160,
        PS68 = 161,
        PS78 = 162,
        PS79 = 163,
        PS80 = 164,
        PS81 = 165,
        PS82 = 166,
        PS83 = 167,
        PS84 = 168,
        PS84_2 = 169,
        PS85 = 170,
        PS86 = 171,
        PS88 = 172,
        PS89 = 173,
        PS9 = 174,
        PS90 = 175,
        PS91 = 176,
        PS92 = 177,
        PS92_2 = 178,
        PS93 = 179,
        PS94 = 180,
        PS95 = 181,
        PS98 = 182,
        PS99 = 183,
        Phone = 184,
        Program = 185,
        Program_LoudPlace = 186,
        Program_P10 = 187,
        Program_Universal = 188,
        Quiet = 189,
        ReceiverInEar = 190,
        ReceiverInEarHr = 191,
        ReceiverInEarHrMini = 192,
        ReceiverInEarLp = 193,
        ReceiverInEarPlus = 194,
        ReceiverInEarSp = 195,
        Reception_Edge = 196,
        Regular = 197,
        ReintroductoryBasicDirectional = 198,
        ReintroductoryBasicDirectionalForIe = 199,
        Streaming_All = 200,
        Streaming_MFI_ASHA = 201,
        Streaming_RemoteMic = 202,
        StreetMode = 203,
        Stress = 204,
        TSChan = 205,
        TSClassic = 206,
        TrackerTone = 207,
        Tt = 208,
        Tv = 209,
        Undefined = 210,
        Unknown = 211,
        VitrusDigitSmarUpBTPhone = 212,
        VitrusDigitSmarUpMusic = 213,
    }
    public enum SideLookNarrowFocusHS
    {
        None = 0,
        Auto = 1,
        Front = 2,
        Left = 3,
        Back = 4,
        Right = 5,
        AutoSideNarrowFocus = 6,
        Bottom = 7,
        LeftAndRightSidesNarrowFocus = 9,
        LeftSideNarrowFocus = 10,
        Narrow360 = 11,
        // The app's name for the Taltalin SDK layer's Narrow360 (the front narrow focus that takes
        // a zoom); declared after it, so the value's name is the one that layer maps by name.
        FrontSideNarrowFocus = Narrow360,
        NotAvailable = 12,
        Off = 13,
        RearSideNarrowFocus = 14,
        RightSideNarrowFocus = 15,
    }

    public enum SpatialConfigurationAvailabilityHS
    {
        None = 0,
        NotAvailable = 1,
        High = 2,
        Premium = 3,
        Complete = 4,
        // The app's name for the Taltalin SDK layer's Complete (the spatial configurator in full).
        SpatialConfigurationAvailable = Complete,
    }
    public enum StreamingSource
    {
        None = 0,
        Mfi = 1,
        PhoneClip = 2,
        RemoteMic = 3,
        TvStreamer = 4,
        AudioStreamer = 5,
        Bluetooth = 6,
        BluetoothStreamerAuto = 7,
        BluetoothStreaming = 8,
        Current = 9,
        EmbeddedRemoteMicrophoneAndAudioStreamer = 10,
        EmbeddedStreamer = 11,
        EmbeddedTvStreamerAndAudioStreamer = 12,
        ExternalMicrophone = 13,
        Media = 14,
        // The SDK's name for no source.
        NotAvailable = None,
        Phone = 16,
        PhoneStreaming = 17,
        RemoteMicrophone = 18,
        SecondaryProgram = 19,
        TV = 20,
        TvEdge = 21,
    }

    public enum TutorialForget
    {
        Undefined = 0,
        BluetoothTutorial = 1,
        MfiTutorial = 2,
        NoShowTutorial = 3,
        CloseAppTutorial = 4,
        Error = CloseAppTutorial,
        HaFromSettingsTutorial = 6,
        Success = HaFromSettingsTutorial,
    }
    #endregion
}

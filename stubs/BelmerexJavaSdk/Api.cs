// Stand-in for the vendor's Java SDK, the API that ComBelmerex binds: the entry point SDK, the controller
// interface with its listeners, the model classes and the Java enums. It is Java code written in
// .NET: each type carries its Java class name in [Register] (its namespace is not the binding's, so
// both can be referenced together) and members keep Java's names and parameter types, so that the
// Android stand-in's JNI runtime finds each one by class, name and signature. The controller is in
// Controller.cs.
using Android.Content;
using Android.Runtime;

namespace BelmerexJavaSdk
{
    /// <summary>A constant of a Java enum: name() and toString() give its name.</summary>
    public abstract class JavaEnum
    {
        readonly string constant;
        protected JavaEnum(string constant) { this.constant = constant; }
        public string name() => constant;
        public override string ToString() => constant;
    }

    [Register("com/belmerex/sdk/modules/HearingAidSide")]
    public sealed class HearingAidSide : JavaEnum
    {
        public static readonly HearingAidSide BOTH = new HearingAidSide("BOTH");
        public static readonly HearingAidSide LEFT = new HearingAidSide("LEFT");
        public static readonly HearingAidSide RIGHT = new HearingAidSide("RIGHT");
        HearingAidSide(string name) : base(name) { }
    }

    [Register("com/belmerex/sdk/modules/ConnectionState")]
    public sealed class ConnectionState : JavaEnum
    {
        public static readonly ConnectionState UNKNOWN = new ConnectionState("UNKNOWN");
        public static readonly ConnectionState DISCONNECTED = new ConnectionState("DISCONNECTED");
        public static readonly ConnectionState CONNECTING = new ConnectionState("CONNECTING");
        public static readonly ConnectionState CONNECTED = new ConnectionState("CONNECTED");
        public static readonly ConnectionState DISCONNECTING = new ConnectionState("DISCONNECTING");
        /// <summary>The aid could not be reached (a failed connection, a lost link).</summary>
        public static readonly ConnectionState NOT_CONNECTED = new ConnectionState("NOT_CONNECTED");
        public static readonly ConnectionState FAILED = new ConnectionState("FAILED");
        public static readonly ConnectionState BLUETOOTH_NOT_APPLICABLE = new ConnectionState("BLUETOOTH_NOT_APPLICABLE");
        ConnectionState(string name) : base(name) { }
    }

    [Register("com/belmerex/sdk/modules/PairingState")]
    public sealed class PairingState : JavaEnum
    {
        public static readonly PairingState NONE = new PairingState("NONE");
        public static readonly PairingState PAIRING = new PairingState("PAIRING");
        public static readonly PairingState PAIRED = new PairingState("PAIRED");
        public static readonly PairingState PAIRING_ERROR = new PairingState("PAIRING_ERROR");
        public static readonly PairingState FAILED = new PairingState("FAILED");
        PairingState(string name) : base(name) { }
    }

    [Register("com/belmerex/sdk/modules/PairStatus")]
    public sealed class PairStatus : JavaEnum
    {
        public static readonly PairStatus NO_HEARING_AIDS = new PairStatus("NO_HEARING_AIDS");
        public static readonly PairStatus SINGLE_LEFT = new PairStatus("SINGLE_LEFT");
        public static readonly PairStatus SINGLE_RIGHT = new PairStatus("SINGLE_RIGHT");
        public static readonly PairStatus MISSING_LEFT = new PairStatus("MISSING_LEFT");
        public static readonly PairStatus MISSING_RIGHT = new PairStatus("MISSING_RIGHT");
        public static readonly PairStatus MATCHING_PAIR = new PairStatus("MATCHING_PAIR");
        public static readonly PairStatus UNPAIRED = new PairStatus("UNPAIRED");
        public static readonly PairStatus LEFT_PAIRED = new PairStatus("LEFT_PAIRED");
        public static readonly PairStatus RIGHT_PAIRED = new PairStatus("RIGHT_PAIRED");
        public static readonly PairStatus CHILDLOCK_ACTIVE = new PairStatus("CHILDLOCK_ACTIVE");
        /// <summary>Both ears of one binaural fitting are assigned to the pair.</summary>
        public static readonly PairStatus LEFT_AND_RIGHT_ASSIGNED = new PairStatus("LEFT_AND_RIGHT_ASSIGNED");
        PairStatus(string name) : base(name) { }
    }

    [Register("com/belmerex/sdk/modules/ScanningState")]
    public sealed class ScanningState : JavaEnum
    {
        public static readonly ScanningState STARTED = new ScanningState("STARTED");
        public static readonly ScanningState SCANNING = new ScanningState("SCANNING");
        public static readonly ScanningState STOPPED = new ScanningState("STOPPED");
        ScanningState(string name) : base(name) { }
    }

    [Register("com/belmerex/sdk/modules/FeatureSupport")]
    public sealed class FeatureSupport : JavaEnum
    {
        public static readonly FeatureSupport UNKNOWN = new FeatureSupport("UNKNOWN");
        public static readonly FeatureSupport SUPPORTED = new FeatureSupport("SUPPORTED");
        public static readonly FeatureSupport NOT_SUPPORTED = new FeatureSupport("NOT_SUPPORTED");
        FeatureSupport(string name) : base(name) { }
    }

    [Register("com/belmerex/sdk/modules/LoggingType")]
    public sealed class LoggingType : JavaEnum
    {
        public static readonly LoggingType VERBOSE = new LoggingType("VERBOSE");
        public static readonly LoggingType INFO = new LoggingType("INFO");
        public static readonly LoggingType WARNING = new LoggingType("WARNING");
        public static readonly LoggingType ERROR = new LoggingType("ERROR");
        LoggingType(string name) : base(name) { }
    }

    [Register("com/belmerex/blegenericmodule/models/StreamingState")]
    public sealed class StreamingState : JavaEnum
    {
        public static readonly StreamingState IDLE = new StreamingState("IDLE");
        public static readonly StreamingState APPLE_STREAMING = new StreamingState("APPLE_STREAMING");
        public static readonly StreamingState SEARCHING = new StreamingState("SEARCHING");
        public static readonly StreamingState STREAMING = new StreamingState("STREAMING");
        public static readonly StreamingState STOPPING = new StreamingState("STOPPING");
        public static readonly StreamingState TV_EDGE = new StreamingState("TV_EDGE");
        StreamingState(string name) : base(name) { }

        /// <summary>The aid's stream status byte, in the order of the constants above.</summary>
        internal static StreamingState Of(int status)
            => new[] { IDLE, APPLE_STREAMING, SEARCHING, STREAMING, STOPPING, TV_EDGE }[status < 0 || status > 5 ? 0 : status];
    }

    [Register("com/belmerex/sdk/modules/SDKError")]
    public class SDKError : Java.Lang.RuntimeException
    {
        readonly ErrorCode code;

        public SDKError(ErrorCode code, string message) : base(message) { this.code = code; }

        public ErrorCode getErrorCode() => code;
        public string getMessage() => Message;
        public override string ToString() => "SDKError " + code + ": " + Message;

        [Register("com/belmerex/sdk/modules/SDKError$ErrorCode")]
        public sealed class ErrorCode : JavaEnum
        {
            public static readonly ErrorCode BLUETOOTH_ERROR = new ErrorCode("BLUETOOTH_ERROR");
            public static readonly ErrorCode BLUETOOTH_NOT_AVAILABLE = new ErrorCode("BLUETOOTH_NOT_AVAILABLE");
            public static readonly ErrorCode DEVICE_NOT_SUPPORTED = new ErrorCode("DEVICE_NOT_SUPPORTED");
            public static readonly ErrorCode HEARING_AIDS_OUT_OF_SYNC = new ErrorCode("HEARING_AIDS_OUT_OF_SYNC");
            public static readonly ErrorCode INVALID_ARGUMENT = new ErrorCode("INVALID_ARGUMENT");
            public static readonly ErrorCode INVALID_STATE = new ErrorCode("INVALID_STATE");
            public static readonly ErrorCode NO_LICENSE = new ErrorCode("NO_LICENSE");
            public static readonly ErrorCode OPERATION_NOT_SUPPORTED = new ErrorCode("OPERATION_NOT_SUPPORTED");
            public static readonly ErrorCode PAIRING_ERROR = new ErrorCode("PAIRING_ERROR");
            public static readonly ErrorCode SDK_NOT_ACTIVATED = new ErrorCode("SDK_NOT_ACTIVATED");
            public static readonly ErrorCode UNKNOWN_ERROR = new ErrorCode("UNKNOWN_ERROR");
            ErrorCode(string name) : base(name) { }
        }
    }

    [Register("com/belmerex/sdk/modules/IntRange")]
    public class IntRange
    {
        readonly int min, max;
        public IntRange(int min, int max) { this.min = min; this.max = max; }
        public int getMin() => min;
        public int getMax() => max;
    }

    [Register("com/belmerex/sdk/modules/HearingAidProgram")]
    public class HearingAidProgram
    {
        readonly int identifier;
        readonly string name;
        readonly bool remoteMicStreamer, special, tinnitus, tvStreamer;

        public HearingAidProgram(int identifier, string name, bool remoteMicStreamer, bool special, bool tinnitus, bool tvStreamer)
        {
            this.identifier = identifier;
            this.name = name;
            this.remoteMicStreamer = remoteMicStreamer;
            this.special = special;
            this.tinnitus = tinnitus;
            this.tvStreamer = tvStreamer;
        }

        public int getIdentifier() => identifier;
        public string getName() => name;
        public bool isRemoteMicStreamer() => remoteMicStreamer;
        public bool isSpecial() => special;
        public bool isTinnitus() => tinnitus;
        public bool isTvStreamer() => tvStreamer;
        public override string ToString() => name;
    }

    /// <summary>One hearing aid as its advertisement and, once connected, its device information tell it.</summary>
    [Register("com/belmerex/sdk/modules/HearingAid")]
    public class HearingAid
    {
        public HearingAid(string serialNumber, string name, string model, string firmwareVersion, HearingAidSide side, string softwareVersion)
        {
            SerialNumber = serialNumber;
            Name = name;
            Model = model;
            FirmwareVersion = firmwareVersion;
            Side = side;
            SoftwareVersion = softwareVersion;
        }

        internal string SerialNumber { get; }
        internal string Name { get; set; }
        internal string Model { get; set; }
        internal string FirmwareVersion { get; set; }
        internal HearingAidSide Side { get; }
        internal string SoftwareVersion { get; set; }
        internal FeatureSupport UptimeSupport { get; set; } = FeatureSupport.UNKNOWN;
        internal string Address { get; set; }
        internal uint NetworkId { get; set; }

        public string getSerialNumber() => SerialNumber;
        public string getName() => Name;
        public void setName(string name) => Name = name;
        public string getModel() => Model;
        public string getFirmwareVersion() => FirmwareVersion;
        public void setFirmwareVersion(string version) => FirmwareVersion = version;
        public HearingAidSide getSide() => Side;
        public string getSoftwareVersion() => SoftwareVersion;
        public void setSoftwareVersion(string version) => SoftwareVersion = version;
        public FeatureSupport getUptimeSinceLastFittingSupport() => UptimeSupport;
        public void setUptimeSinceLastFittingSupport(FeatureSupport support) => UptimeSupport = support;
        public override string ToString() => Side + " " + Name + " (" + SerialNumber + ")";
    }

    [Register("com/belmerex/sdk/modules/HearingAidPair")]
    public class HearingAidPair
    {
        readonly HearingAid left, right;
        readonly PairStatus status;

        public HearingAidPair(HearingAid left, HearingAid right, PairStatus status)
        {
            this.left = left;
            this.right = right;
            this.status = status;
        }

        public HearingAid getLeft() => left;
        public HearingAid getRight() => right;
        public PairStatus getPairStatus() => status;
        internal HearingAid On(HearingAidSide side) => side == HearingAidSide.LEFT ? left : side == HearingAidSide.RIGHT ? right : null;
        public override string ToString() => status + " [" + left + " | " + right + "]";
    }

    [Register("com/belmerex/sdk/listeners/IActivationListener")]
    public interface IActivationListener
    {
        void controllerActivated(IHearingAidController controller);
        void controllerDeactivated(IHearingAidController controller, SDKError error);
        void controllerFailedToActivate(IHearingAidController controller, SDKError error);
    }

    [Register("com/belmerex/sdk/listeners/ILoggingListener")]
    public interface ILoggingListener
    {
        void logEntry(LoggingType type, string message);
    }

    [Register("com/belmerex/sdk/listeners/IScanningListener")]
    public interface IScanningListener
    {
        void hearingAidPairDiscovered(HearingAidPair pair);
        void hearingAidRemoved(HearingAid hearingAid);
        void scanningUpdated(ScanningState state);
    }

    [Register("com/belmerex/sdk/listeners/IHearingAidListener")]
    public interface IHearingAidListener
    {
        void hearingAidActiveProgramChanged(HearingAid hearingAid, HearingAidProgram program);
        void hearingAidBatteryLevelChanged(HearingAid hearingAid, Java.Lang.Integer level);
        void hearingAidConnectionStateChanged(HearingAid hearingAid, ConnectionState state, SDKError error);
        void hearingAidMainVolumeChanged(HearingAid hearingAid, Java.Lang.Integer volume);
        void hearingAidMainVolumeRangeChanged(HearingAid hearingAid, IntRange range);
        void hearingAidMicMuteChanged(HearingAid hearingAid, Java.Lang.Boolean mute);
        void hearingAidPairingStateChanged(HearingAid hearingAid, PairingState state, SDKError error);
        void hearingAidProgramListChanged(HearingAid hearingAid, System.Collections.IList programs);
        void hearingAidStreamingMuteChanged(HearingAid hearingAid, Java.Lang.Boolean mute);
        void hearingAidStreamingStateChanged(HearingAid hearingAid, StreamingState state, SDKError error);
        void hearingAidStreamingVolumeChanged(HearingAid hearingAid, Java.Lang.Integer volume);
        void hearingAidStreamingVolumeRangeChanged(HearingAid hearingAid, IntRange range);
        void uptimeSinceLastFittingSupportDetermined(HearingAid hearingAid, Java.Lang.Boolean supported);
    }

    [Register("com/belmerex/blegenericmodule/ble/IHearingAidController")]
    public interface IHearingAidController
    {
        void activate(Context context);
        void deactivate(Context context);
        void setActivationListener(IActivationListener listener);
        void setLoggingListener(ILoggingListener listener);
        void setScanningListener(IScanningListener listener);
        void setConnectionListener(IHearingAidListener listener);
        void startScanning();
        void stopScanning();
        ScanningState getScanningState();
        void startPairing(HearingAidPair pair);
        void persistHearingAidPair(HearingAidPair pair);
        void removePersistedHearingAidPair();
        HearingAidPair getPersistedHearingAidPair();
        HearingAidPair getConnectedHearingAidPair();
        void connectToHearingAidPair();
        void disconnectHearingAidPair();
        ConnectionState getConnectionStateForSide(HearingAidSide side);
        Java.Lang.Integer getBatteryLevelForSide(HearingAidSide side);
        Java.Lang.Integer getMainVolumeForSide(HearingAidSide side);
        void setMainVolumeForSide(HearingAidSide side, int volume);
        IntRange getMainVolumeRangeForSide(HearingAidSide side);
        bool getMicMuteForSide(HearingAidSide side);
        void setMicMuteForSide(HearingAidSide side, bool mute);
        Java.Lang.Integer getStreamingVolumeForSide(HearingAidSide side);
        void setStreamingVolumeForSide(HearingAidSide side, int volume);
        IntRange getStreamingVolumeRangeForSide(HearingAidSide side);
        Java.Lang.Boolean getStreamingMuteForSide(HearingAidSide side);
        void setStreamingMuteForSide(HearingAidSide side, bool mute);
        StreamingState getStreamingStateForSide(HearingAidSide side);
        System.Collections.IList getProgramList();
        HearingAidProgram getActiveProgramForSide(HearingAidSide side);
        void setActiveProgramForSide(HearingAidSide side, HearingAidProgram program);
        Java.Lang.Integer getUptimeSinceLastFittingForSide(HearingAidSide side);
    }

    [Register("com/belmerex/sdk/SDK")]
    public class SDK
    {
        public const string SERVICE_UUID = "14293049-77d7-4244-ae6a-d3873e4a3184";

        /// <summary>The one controller of the process.</summary>
        public static IHearingAidController getHearingAidController() => HearingAidController.Instance;
    }
}

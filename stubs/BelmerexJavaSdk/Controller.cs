// Stand-in for the vendor's Java SDK: the implementation behind IHearingAidController, on the
// Android stand-in's Bluetooth. Scanning reads the advertisements that carry Belmerex's company id
// and groups the ears of one binaural network into a pair; pairing bonds with each ear and then
// connects it; the persisted pair is kept in a file of the app's data folder, read again on
// activation, so the app finds it after a restart; a connected ear is a GATT link that reads
// battery, volume, programs, device information, data logging and the stream status, and writes
// volume and program. Calls before activation, and on a side the pair has no ear for, fail with
// SDKError. Listener callbacks come on the main looper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Android.Host;
using Android.OS;

namespace BelmerexJavaSdk
{
    [Android.Runtime.Register("com/belmerex/sdk/internal/HearingAidController")]
    public class HearingAidController : IHearingAidController
    {
        internal const ushort BelmerexCompanyId = 263;
        const int VolumeMax = 8;
        const int PollMillis = 20;

        internal static readonly HearingAidController Instance = new HearingAidController();

        readonly Handler handler = new Handler(Looper.MainLooper);
        readonly Dictionary<uint, HearingAidPair> discovered = new Dictionary<uint, HearingAidPair>();
        readonly Dictionary<HearingAidSide, Link> links = new Dictionary<HearingAidSide, Link>();
        IActivationListener activationListener;
        ILoggingListener loggingListener;
        IScanningListener scanningListener;
        IHearingAidListener connectionListener;
        Scanner scanner;
        ScanningState scanningState = ScanningState.STOPPED;
        HearingAidPair persisted, current;
        bool activated;

        internal Context Context { get; private set; }
        internal IHearingAidListener Listener => connectionListener;

        internal void Post(Action action) => handler.Post(action);

        internal void Log(LoggingType type, string message)
        {
            var listener = loggingListener;
            if (listener != null)
                Post(() => listener.logEntry(type, message));
        }

        void Activated()
        {
            if (!activated)
                throw new SDKError(SDKError.ErrorCode.SDK_NOT_ACTIVATED, "Activate the controller first");
        }

        public void setActivationListener(IActivationListener listener) => activationListener = listener;
        public void setLoggingListener(ILoggingListener listener) => loggingListener = listener;
        public void setScanningListener(IScanningListener listener) => scanningListener = listener;
        public void setConnectionListener(IHearingAidListener listener) => connectionListener = listener;

        /// <summary>Activation needs the phone's Bluetooth; without it the controller fails to activate.</summary>
        public void activate(Context context)
        {
            Context = context;
            var listener = activationListener;
            if (BluetoothAdapter.DefaultAdapter == null)
            {
                var error = new SDKError(SDKError.ErrorCode.BLUETOOTH_NOT_AVAILABLE, "This phone has no Bluetooth");
                Log(LoggingType.ERROR, error.Message);
                Post(() => listener?.controllerFailedToActivate(this, error));
                return;
            }
            activated = true;
            persisted = Load();
            Log(LoggingType.INFO, "Controller activated");
            Post(() => listener?.controllerActivated(this));
        }

        public void deactivate(Context context)
        {
            if (scanner != null)
                stopScanning();
            disconnectHearingAidPair();
            activated = false;
            var listener = activationListener;
            Post(() => listener?.controllerDeactivated(this, null));
        }

        // ---- scanning ----

        public void startScanning()
        {
            Activated();
            var le = BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner
                ?? throw new SDKError(SDKError.ErrorCode.BLUETOOTH_NOT_AVAILABLE, "Bluetooth is off");
            if (scanner != null)
                return;
            lock (discovered)
                discovered.Clear();
            scanner = new Scanner(this);
            scanningState = ScanningState.SCANNING;
            le.StartScan(scanner);
            var listener = scanningListener;
            Post(() => listener?.scanningUpdated(ScanningState.SCANNING));
        }

        public void stopScanning()
        {
            Activated();
            if (scanner != null)
                BluetoothAdapter.DefaultAdapter?.BluetoothLeScanner?.StopScan(scanner);
            scanner = null;
            scanningState = ScanningState.STOPPED;
            var listener = scanningListener;
            Post(() => listener?.scanningUpdated(ScanningState.STOPPED));
        }

        public ScanningState getScanningState()
        {
            Activated();
            return scanningState;
        }

        /// <summary>Each new ear updates its network's pair, which is reported again.</summary>
        void Seen(ScanResult result)
        {
            var aid = Parse(result.Device, result.ScanRecord.GetBytes());
            if (aid == null)
                return;
            HearingAidPair pair;
            lock (discovered)
            {
                discovered.TryGetValue(aid.NetworkId, out var known);
                if (known?.On(aid.Side)?.SerialNumber == aid.SerialNumber)
                    return;
                var left = aid.Side == HearingAidSide.LEFT ? aid : known?.getLeft();
                var right = aid.Side == HearingAidSide.RIGHT ? aid : known?.getRight();
                discovered[aid.NetworkId] = pair = new HearingAidPair(left, right, Status(left, right, aid.NetworkId != 0));
            }
            var listener = scanningListener;
            Post(() => listener?.hearingAidPairDiscovered(pair));
        }

        static PairStatus Status(HearingAid left, HearingAid right, bool binaural)
        {
            if (left != null && right != null)
                return PairStatus.LEFT_AND_RIGHT_ASSIGNED;
            if (left != null)
                return binaural ? PairStatus.MISSING_RIGHT : PairStatus.SINGLE_LEFT;
            return binaural ? PairStatus.MISSING_LEFT : PairStatus.SINGLE_RIGHT;
        }

        /// <summary>
        /// A Belmerex aid's manufacturer data: company id, platform, serial number (5 bytes), side,
        /// then product and binaural network ids.
        /// </summary>
        static HearingAid Parse(BluetoothDevice device, byte[] record)
        {
            string name = device.Name;
            byte[] data = null;
            for (int i = 0; i + 1 < record.Length && record[i] > 0; i += record[i] + 1)
            {
                var field = record.Skip(i + 2).Take(record[i] - 1).ToArray();
                if (record[i + 1] == 0x09)
                    name = System.Text.Encoding.UTF8.GetString(field);
                else if (record[i + 1] == 0xFF && field.Length >= 23)
                    data = field;
            }
            if (data == null || BitConverter.ToUInt16(data, 0) != BelmerexCompanyId)
                return null;
            var side = (data[8] & 1) != 0 ? HearingAidSide.LEFT : HearingAidSide.RIGHT;
            var serial = string.Concat(data.Skip(3).Take(5).Select(b => b.ToString("X2")));
            return new HearingAid(serial, name, null, null, side, null) { Address = device.Address, NetworkId = BitConverter.ToUInt32(data, 19) };
        }

        sealed class Scanner : ScanCallback
        {
            readonly HearingAidController controller;
            public Scanner(HearingAidController controller) { this.controller = controller; }
            public override void OnScanResult(ScanCallbackType callbackType, ScanResult result) => controller.Seen(result);
        }

        // ---- pairing and the pair ----

        static IEnumerable<HearingAid> Ears(HearingAidPair pair) => new[] { pair.getLeft(), pair.getRight() }.Where(a => a != null);

        /// <summary>Bonds with each ear of the pair; a bonded ear is connected at once.</summary>
        public void startPairing(HearingAidPair pair)
        {
            Activated();
            if (pair == null || !Ears(pair).Any())
                throw new SDKError(SDKError.ErrorCode.INVALID_ARGUMENT, "No hearing aids to pair");
            Use(pair);
            foreach (var aid in Ears(pair))
            {
                var listener = connectionListener;
                var device = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(aid.Address);
                Post(() => listener?.hearingAidPairingStateChanged(aid, PairingState.NONE, null));
                if (device.BondState != Bond.Bonded && !device.CreateBond())
                {
                    PairingFailed(aid);
                    continue;
                }
                Action poll = null;
                poll = () =>
                {
                    if (device.BondState == Bond.Bonded)
                    {
                        connectionListener?.hearingAidPairingStateChanged(aid, PairingState.PAIRED, null);
                        links[aid.Side].Connect();
                    }
                    else if (device.BondState == Bond.None)
                        PairingFailed(aid);
                    else
                        handler.PostDelayed(poll, PollMillis);
                };
                handler.PostDelayed(poll, PollMillis);
            }
        }

        void PairingFailed(HearingAid aid)
        {
            var error = new SDKError(SDKError.ErrorCode.PAIRING_ERROR, "The hearing aid refused the bond");
            Log(LoggingType.ERROR, aid + ": " + error.Message);
            Post(() => connectionListener?.hearingAidPairingStateChanged(aid, PairingState.FAILED, error));
        }

        /// <summary>Makes the pair the one the controller talks to: one link per ear.</summary>
        void Use(HearingAidPair pair)
        {
            if (pair == current)
                return;
            foreach (var link in links.Values)
                link.Close();
            links.Clear();
            current = pair;
            foreach (var aid in Ears(pair))
                links[aid.Side] = new Link(this, aid);
        }

        public void persistHearingAidPair(HearingAidPair pair)
        {
            Activated();
            persisted = pair;
            Save(pair);
        }

        public void removePersistedHearingAidPair()
        {
            Activated();
            persisted = null;
            Save(null);
        }

        /// <summary>The persisted pair: its status, then each ear's side, serial number, address, network id and name, tab-separated.</summary>
        static string PersistedFile => Path.Combine(HostEnvironment.DataDirectory, "belmerex_persisted_pair");

        static void Save(HearingAidPair pair)
        {
            Directory.CreateDirectory(HostEnvironment.DataDirectory);
            File.WriteAllLines(PersistedFile, pair == null ? new string[0] : new[] { pair.getPairStatus().name() }
                .Concat(Ears(pair).Select(a => string.Join("\t", a.Side.name(), a.SerialNumber, a.Address, a.NetworkId, a.Name))));
        }

        static HearingAidPair Load()
        {
            var lines = File.Exists(PersistedFile) ? File.ReadAllLines(PersistedFile) : new string[0];
            if (lines.Length == 0)
                return null;
            var ears = lines.Skip(1).Select(line => line.Split('\t', 5))
                .Select(f => new HearingAid(f[1], f[4], null, null, f[0] == HearingAidSide.LEFT.name() ? HearingAidSide.LEFT : HearingAidSide.RIGHT, null) { Address = f[2], NetworkId = uint.Parse(f[3]) }).ToList();
            // A Java enum would offer PairStatus.valueOf(), but this stub has none, so the status
            // is found by reflecting over PairStatus's public static fields and matching name()
            // against the first line. A first line that matches no constant makes First throw.
            var status = typeof(PairStatus).GetFields().Select(f => f.GetValue(null)).OfType<PairStatus>().First(s => s.name() == lines[0]);
            return new HearingAidPair(ears.FirstOrDefault(a => a.Side == HearingAidSide.LEFT), ears.FirstOrDefault(a => a.Side == HearingAidSide.RIGHT), status);
        }

        public HearingAidPair getPersistedHearingAidPair()
        {
            Activated();
            return persisted;
        }

        public HearingAidPair getConnectedHearingAidPair()
        {
            Activated();
            return links.Values.Any(l => l.State == ConnectionState.CONNECTED) ? current : null;
        }

        public void connectToHearingAidPair()
        {
            Activated();
            var pair = persisted ?? current ?? throw new SDKError(SDKError.ErrorCode.INVALID_STATE, "No hearing aid pair to connect to");
            if (BluetoothAdapter.DefaultAdapter?.IsEnabled != true)
                throw new SDKError(SDKError.ErrorCode.BLUETOOTH_NOT_AVAILABLE, "Bluetooth is off");
            Use(pair);
            foreach (var link in links.Values)
                link.Connect();
        }

        public void disconnectHearingAidPair()
        {
            foreach (var link in links.Values)
                link.Disconnect();
        }

        /// <summary>The link of a side the pair has an ear on.</summary>
        Link On(HearingAidSide side)
        {
            Activated();
            return links.TryGetValue(side, out var link) ? link
                : throw new SDKError(SDKError.ErrorCode.INVALID_ARGUMENT, "No hearing aid on side " + side);
        }

        /// <summary>A connected ear's link; BOTH names every connected ear.</summary>
        IEnumerable<Link> Connected(HearingAidSide side)
        {
            var wanted = side == HearingAidSide.BOTH ? links.Values.ToList() : new List<Link> { On(side) };
            if (wanted.Count == 0 || wanted.Any(l => l.State != ConnectionState.CONNECTED))
                throw new SDKError(SDKError.ErrorCode.INVALID_STATE, "The hearing aid on side " + side + " is not connected");
            return wanted;
        }

        // ---- per side ----

        public ConnectionState getConnectionStateForSide(HearingAidSide side) => On(side).State;

        public Java.Lang.Integer getBatteryLevelForSide(HearingAidSide side) => new Java.Lang.Integer(Connected(side).First().Value(SimulatedHearingAid.BatteryLevel));

        public Java.Lang.Integer getMainVolumeForSide(HearingAidSide side) => new Java.Lang.Integer(Connected(side).First().Value(SimulatedHearingAid.MicAttenuation));

        public void setMainVolumeForSide(HearingAidSide side, int volume)
        {
            if (volume < 0 || volume > VolumeMax)
                throw new SDKError(SDKError.ErrorCode.INVALID_ARGUMENT, "Volume " + volume + " is out of range");
            foreach (var link in Connected(side))
                link.Write(SimulatedHearingAid.MicAttenuation, volume, aid => connectionListener?.hearingAidMainVolumeChanged(aid, new Java.Lang.Integer(volume)));
        }

        public IntRange getMainVolumeRangeForSide(HearingAidSide side)
        {
            On(side);
            return new IntRange(0, VolumeMax);
        }

        public bool getMicMuteForSide(HearingAidSide side) => Connected(side).First().MicMute;

        public void setMicMuteForSide(HearingAidSide side, bool mute)
        {
            foreach (var link in Connected(side))
            {
                link.MicMute = mute;
                var aid = link.Aid;
                Post(() => connectionListener?.hearingAidMicMuteChanged(aid, new Java.Lang.Boolean(mute)));
            }
        }

        public Java.Lang.Integer getStreamingVolumeForSide(HearingAidSide side) => new Java.Lang.Integer(Connected(side).First().StreamingVolume);

        public void setStreamingVolumeForSide(HearingAidSide side, int volume)
        {
            if (volume < 0 || volume > VolumeMax)
                throw new SDKError(SDKError.ErrorCode.INVALID_ARGUMENT, "Volume " + volume + " is out of range");
            foreach (var link in Connected(side))
            {
                link.StreamingVolume = volume;
                var aid = link.Aid;
                Post(() => connectionListener?.hearingAidStreamingVolumeChanged(aid, new Java.Lang.Integer(volume)));
            }
        }

        public IntRange getStreamingVolumeRangeForSide(HearingAidSide side)
        {
            On(side);
            return new IntRange(0, VolumeMax);
        }

        public Java.Lang.Boolean getStreamingMuteForSide(HearingAidSide side) => new Java.Lang.Boolean(Connected(side).First().StreamingMute);

        public void setStreamingMuteForSide(HearingAidSide side, bool mute)
        {
            foreach (var link in Connected(side))
            {
                link.StreamingMute = mute;
                var aid = link.Aid;
                Post(() => connectionListener?.hearingAidStreamingMuteChanged(aid, new Java.Lang.Boolean(mute)));
            }
        }

        public StreamingState getStreamingStateForSide(HearingAidSide side) => StreamingState.Of(Connected(side).First().Value(Link.StreamStatus));

        /// <summary>The fitted programs as the first connected ear lists them (program types in toggle order).</summary>
        public System.Collections.IList getProgramList()
        {
            Activated();
            var link = links.Values.FirstOrDefault(l => l.State == ConnectionState.CONNECTED)
                ?? throw new SDKError(SDKError.ErrorCode.INVALID_STATE, "No hearing aid is connected");
            return link.Programs().Cast<object>().ToList();
        }

        public HearingAidProgram getActiveProgramForSide(HearingAidSide side)
        {
            var link = Connected(side).First();
            int index = link.Value(SimulatedHearingAid.CurrentActiveProgram);
            return link.Programs().FirstOrDefault(p => p.getIdentifier() == index);
        }

        public void setActiveProgramForSide(HearingAidSide side, HearingAidProgram program)
        {
            var links = Connected(side).ToList();
            if (program == null || !links[0].Programs().Any(p => p.getIdentifier() == program.getIdentifier()))
                throw new SDKError(SDKError.ErrorCode.INVALID_ARGUMENT, "No such program");
            // The ears hear of the change once every ear has it, so none reads a side still on the old program.
            int pending = links.Count;
            foreach (var link in links)
                link.Write(SimulatedHearingAid.CurrentActiveProgram, program.getIdentifier(), aid =>
                {
                    if (Interlocked.Decrement(ref pending) == 0)
                        foreach (var written in links)
                            connectionListener?.hearingAidActiveProgramChanged(written.Aid, program);
                });
        }

        /// <summary>Hours of operation the ear logged since its last fitting; an ear without data logging does not support it.</summary>
        public Java.Lang.Integer getUptimeSinceLastFittingForSide(HearingAidSide side)
        {
            var link = Connected(side).First();
            var log = link.Bytes(SimulatedHearingAid.DataLog);
            if (log == null)
                throw new SDKError(SDKError.ErrorCode.OPERATION_NOT_SUPPORTED, "The hearing aid logs no usage");
            return new Java.Lang.Integer(BitConverter.ToInt32(log, 0) / 3600);
        }
    }
}

// Stand-in for the vendor's Java SDK: the GATT link to one ear. Connecting discovers the services
// and reads what the controller answers from (battery, volume, active and fitted programs, stream
// status, model and firmware, data logging); requests go one at a time. State changes reach the
// connection listener: CONNECTING, CONNECTED, DISCONNECTED after a local disconnect, NOT_CONNECTED
// after a lost link (connected again once the ear is back), FAILED (with an SDKError) when the ear
// cannot be reached.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Host;

namespace BelmerexJavaSdk
{
    sealed class Link : BluetoothGattCallback
    {
        /// <summary>The ear's stream status: one byte, in the order of StreamingState's constants.</summary>
        internal static readonly Guid StreamStatus = new Guid("df213001-2515-4fdb-8886-f12c4d67927c");
        static readonly Guid Model = new Guid("00002a24-0000-1000-8000-00805f9b34fb");
        static readonly Guid Firmware = new Guid("00002a26-0000-1000-8000-00805f9b34fb");
        static readonly Guid[] ReadOnConnect =
        {
            SimulatedHearingAid.BatteryLevel, SimulatedHearingAid.MicAttenuation, SimulatedHearingAid.CurrentActiveProgram,
            SimulatedHearingAid.AvailablePrograms, StreamStatus, Model, Firmware, SimulatedHearingAid.DataLog,
        };

        readonly HearingAidController controller;
        readonly Dictionary<Guid, byte[]> values = new Dictionary<Guid, byte[]>();
        readonly Queue<(Guid uuid, byte[] write, Action<byte[]> done)> requests = new Queue<(Guid, byte[], Action<byte[]>)>();
        BluetoothGatt gatt;
        bool requestRunning, closing;

        public Link(HearingAidController controller, HearingAid aid)
        {
            this.controller = controller;
            Aid = aid;
        }

        public HearingAid Aid { get; }
        public ConnectionState State { get; private set; } = ConnectionState.DISCONNECTED;
        public bool MicMute { get; set; }
        public bool StreamingMute { get; set; }
        public int StreamingVolume { get; set; } = 4;

        void Report(ConnectionState state, SDKError error = null)
        {
            var listener = controller.Listener;
            controller.Post(() => listener?.hearingAidConnectionStateChanged(Aid, state, error));
        }

        public void Connect()
        {
            // A connected ear answers with its state again.
            if (State == ConnectionState.CONNECTED)
                Report(State);
            if (State == ConnectionState.CONNECTING || State == ConnectionState.CONNECTED)
                return;
            State = ConnectionState.CONNECTING;
            Report(State);
            closing = false;
            gatt?.Close();
            gatt = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(Aid.Address).ConnectGatt(controller.Context, false, this);
        }

        public void Disconnect()
        {
            // A lost link's automatic connection stops waiting for the ear.
            if (State == ConnectionState.NOT_CONNECTED)
                gatt?.Disconnect();
            if (gatt == null || State == ConnectionState.DISCONNECTED || State == ConnectionState.NOT_CONNECTED)
                return;
            closing = true;
            State = ConnectionState.DISCONNECTING;
            gatt.Disconnect();
        }

        public void Close()
        {
            gatt?.Close();
            gatt = null;
            State = ConnectionState.DISCONNECTED;
        }

        public byte[] Bytes(Guid uuid)
        {
            lock (values)
                return values.TryGetValue(uuid, out var value) ? value : null;
        }

        public int Value(Guid uuid) => Bytes(uuid) is byte[] v && v.Length > 0 ? v[0] : 0;

        /// <summary>Program types in toggle order; a program is named by its place and marked by its type.</summary>
        public IEnumerable<HearingAidProgram> Programs()
            => (Bytes(SimulatedHearingAid.AvailablePrograms) ?? new byte[0])
                .Select((type, index) => new HearingAidProgram(index, "Program " + (index + 1), type == 4, type == 2, type == 3, type == 8));

        /// <summary>Writes one byte; once the ear took it, done runs on the main looper.</summary>
        public void Write(Guid uuid, int value, Action<HearingAid> done)
        {
            var bytes = new[] { (byte)value };
            Enqueue(uuid, bytes, written =>
            {
                lock (values)
                    values[uuid] = bytes;
                done(Aid);
            });
        }

        void Enqueue(Guid uuid, byte[] write, Action<byte[]> done)
        {
            lock (requests)
                requests.Enqueue((uuid, write, done));
            Next(false);
        }

        /// <summary>Starts the next request unless one runs; a characteristic the ear lacks reads as null.</summary>
        void Next(bool finished)
        {
            while (true)
            {
                (Guid uuid, byte[] write, Action<byte[]> done) request;
                lock (requests)
                {
                    if (finished)
                        requestRunning = false;
                    finished = false;
                    if (requestRunning || requests.Count == 0 || gatt == null)
                        return;
                    request = requests.Peek();
                    requestRunning = true;
                }
                var characteristic = gatt.Services.SelectMany(s => s.Characteristics).FirstOrDefault(c => c.Uuid.ToString() == request.uuid.ToString());
                bool sent = characteristic != null && (request.write == null ? gatt.ReadCharacteristic(characteristic)
                    : characteristic.SetValue(request.write) && gatt.WriteCharacteristic(characteristic));
                if (sent)
                    return;
                lock (requests)
                    requests.Dequeue();
                if (request.done != null && request.write == null)
                    controller.Post(() => request.done(null));
                finished = true;
            }
        }

        void Finish(byte[] value, bool success)
        {
            (Guid uuid, byte[] write, Action<byte[]> done) request;
            lock (requests)
                request = requests.Dequeue();
            if (value != null && request.write == null)
                lock (values)
                    values[request.uuid] = value;
            if (request.done != null && success)
                controller.Post(() => request.done(value));
            Next(true);
        }

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            if (newState == ProfileState.Connected)
            {
                gatt.DiscoverServices();
                return;
            }
            var was = State;
            lock (requests)
            {
                requests.Clear();
                requestRunning = false;
            }
            if (was == ConnectionState.CONNECTING)
            {
                State = ConnectionState.NOT_CONNECTED;
                var error = new SDKError(SDKError.ErrorCode.BLUETOOTH_ERROR, "Could not connect to " + Aid);
                controller.Log(LoggingType.ERROR, error.Message);
                Report(ConnectionState.FAILED, error);
            }
            else
            {
                State = closing ? ConnectionState.DISCONNECTED : ConnectionState.NOT_CONNECTED;
                Report(State);
                // A lost link is taken up again by an automatic connection, once the ear is back.
                if (!closing)
                {
                    gatt.Close();
                    this.gatt = gatt.Device.ConnectGatt(controller.Context, true, this);
                }
            }
        }

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            if (status != GattStatus.Success)
            {
                gatt.Disconnect();
                return;
            }
            foreach (var uuid in ReadOnConnect)
                Enqueue(uuid, null, null);
            Enqueue(Guid.Empty, null, _ =>
            {
                Aid.Model = System.Text.Encoding.UTF8.GetString(Bytes(Model) ?? new byte[0]);
                Aid.FirmwareVersion = System.Text.Encoding.UTF8.GetString(Bytes(Firmware) ?? new byte[0]);
                bool logs = Bytes(SimulatedHearingAid.DataLog) != null;
                Aid.UptimeSupport = logs ? FeatureSupport.SUPPORTED : FeatureSupport.NOT_SUPPORTED;
                State = ConnectionState.CONNECTED;
                var listener = controller.Listener;
                listener?.uptimeSinceLastFittingSupportDetermined(Aid, new Java.Lang.Boolean(logs));
                listener?.hearingAidConnectionStateChanged(Aid, ConnectionState.CONNECTED, null);
            });
        }

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            => Finish(status == GattStatus.Success ? characteristic.GetValue() : null, true);

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
            => Finish(null, status == GattStatus.Success);
    }
}

// Part of the Android stand-in, not of Android: the one place that says what a simulated hearing aid
// holds. It is a GN hearing instrument with the characteristics-based (Palpatine 5) interface: it
// advertises the GN service and the GN manufacturer data (BLEAdvertisementPackage's layout) and
// carries the services and characteristics of BLE's Common GATT description -- Generic Access,
// Device Information, Battery and the Hearing Instrument service -- with the values of its
// settings (the DeviceMock's kind of data); an aid that logs usage also has a data-logging service.
// Another maker's aid is the same instrument with that maker's company id. A test that needs more
// answers listens to Written and answers through Notify. Its firmware update mode is SimulatedDfu.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;

namespace Android.Host
{
    public sealed class HearingAidSettings
    {
        public string Address { get; set; } = "00:1A:7D:00:00:01";
        public string Name { get; set; } = "GN Hearing L";
        public bool IsLeft { get; set; } = true;
        public byte BatteryLevel { get; set; } = 80;
        public byte CurrentProgram { get; set; } = 0;
        /// <summary>Microphone attenuation, the volume the user sets.</summary>
        public byte MicAttenuation { get; set; } = 4;
        public byte HardwarePlatform { get; set; } = 0x61;
        public byte[] Serial { get; set; } = { 0x01, 0x23, 0x45, 0x67, 0x89 };
        public byte Brand { get; set; } = 1;
        /// <summary>The company id its manufacturer data starts with (another maker's aids carry theirs).</summary>
        public ushort CompanyId { get; set; } = 0x0089;
        /// <summary>Available Programs: GN's program mask (P1 to P4); another maker's SDK reads its program types in toggle order here.</summary>
        public byte[] AvailablePrograms { get; set; } = { 0x0F, 0, 0, 0 };
        /// <summary>Fitted Programs: the programs fitted into the aid, in the same mask.</summary>
        public byte[] FittedPrograms { get; set; } = { 0x0F, 0, 0, 0 };
        /// <summary>Program Environment IDs of the seven presets (P1-P4, AP, SAS, BTB).</summary>
        public uint[] ProgramEnvironmentIds { get; set; } = { 1, 2, 3, 4, 0, 0, 0 };
        /// <summary>The input mode of each of the eleven programs: P1-P4 adaptive directionality.</summary>
        public byte[] InputModes { get; set; } = { 10, 10, 10, 10, 0, 0, 0, 0, 0, 0, 0 };
        /// <summary>All Standard Features: eight slots for each of P1-P4, each the command id of a feature value in the model's feature database (0xFF: none); noise reduction Moderate, wind reduction Mild and speech focus (beam width ABWA Dynamic, band split High).</summary>
        public byte[] StandardFeatures { get; set; } = Enumerable.Repeat(new byte[] { 29, 66, 15, 4, 0xFF, 0xFF, 0xFF, 0xFF }, 4).SelectMany(b => b).ToArray();
        /// <summary>The product name (GN's Product ID characteristic) as Model's ProductInformation decodes it.</summary>
        public string ProductName { get; set; } = "RS.P5.Top.BeRIE312DWHO.0.0";
        /// <summary>The product version of the PnP ID.</summary>
        public ushort ProductVersion { get; set; } = 1;
        /// <summary>Usage the aid has logged since its logging was last reset; none (no data logging) by default.</summary>
        public int? UsageSeconds { get; set; }
        public DateTime LoggingResetTime { get; set; } = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        public uint ProductId { get; set; } = 1;
        public uint NetworkId { get; set; } = 0x1234;
        public uint LastFittedId { get; set; } = 1;
        public string Manufacturer { get; set; } = "GN Hearing";
        public string ModelNumber { get; set; } = "RIE 61";
        public string SerialNumber { get; set; } = "0123456789";
        public string FirmwareRevision { get; set; } = "1.0.0";
        public string HardwareRevision { get; set; } = "1.0";
        /// <summary>Remote firmware update switched on in the fitting (the Remote Control characteristic's second byte).</summary>
        public bool RemoteFirmwareUpdate { get; set; }
        /// <summary>The firmware image it runs: the flash data of its last completed update.</summary>
        public byte[] Firmware { get; set; } = new byte[0];
    }

    public static class SimulatedHearingAid
    {
        public static readonly Guid GNService = new Guid("0000fefe-0000-1000-8000-00805f9b34fb");
        public static readonly Guid P5Service = new Guid("4D56D4F5-AF39-4885-9525-9F68C18FF451");
        public static readonly Guid BatteryService = new Guid("7D74F4BD-C74A-4431-862C-CCE884371592");
        public static readonly Guid BatteryLevel = new Guid("24E1DFF3-AE90-41BF-BFBD-2CF8DF42BF87");
        public static readonly Guid CurrentActiveProgram = GN(0x1001);
        public static readonly Guid MicAttenuation = GN(0x1002);
        public static readonly Guid Passcode = GN(0x4007);
        public static readonly Guid AvailablePrograms = GN(0x1007);
        public static readonly Guid StartDfu = GN(0x6001);
        /// <summary>Data logging: seconds of operation (4 bytes) and the reset time in Unix milliseconds (8 bytes), little endian.</summary>
        public static readonly Guid DataLogService = new Guid("6e2b0001-54c1-4d5b-9d1c-5a7f0b1e2d30");
        public static readonly Guid DataLog = new Guid("6e2b0002-54c1-4d5b-9d1c-5a7f0b1e2d30");

        const GattProperty R = GattProperty.Read, W = GattProperty.Write, N = GattProperty.Notify;

        static Guid Standard(ushort uuid) => new Guid($"0000{uuid:x4}-0000-1000-8000-00805f9b34fb");

        /// <summary>The GN characteristics are numbered within one base UUID.</summary>
        static Guid GN(int number) => new Guid($"df21{number:x4}-2515-4fdb-8886-f12c4d67927c");

        // The Hearing Instrument service's other characteristics, as the description lists them;
        // they start empty.
        static readonly (Guid uuid, GattProperty properties)[] HearingInstrument =
        {
            (GN(0x1003), R | W | N), (GN(0x1004), R), (GN(0x1005), R), (GN(0x1006), R),
            (GN(0xfe2c), R), (GN(0x1009), R | W), (GN(0x100a), R | W), (GN(0x100b), R),
            (GN(0x2102), R | W | N), (GN(0x2103), R), (GN(0x2104), R | W),
            (new Guid("78e0ff21-5c70-406a-81a3-ff901b54aa94"), R), (GN(0x2106), R | N),
            (GN(0x2107), R | N), (GN(0x3001), R | N), (GN(0x3002), R | N), (GN(0x3003), R | W | N),
            (GN(0x3004), R), (GN(0x3005), R | W), (GN(0x3006), R), (GN(0x4001), R | N), (GN(0x4002), R),
            (GN(0x4004), R), (GN(0x4005), R), (GN(0x4006), R | N), (Passcode, W), (GN(0x4008), R),
            (GN(0x4009), R), (GN(0x400a), R), (GN(0x400b), R), (GN(0x400d), R),
            (GN(0x400e), R), (GN(0x5001), R | W), (GN(0x5002), R | W), (GN(0x5003), R | N),
            (GN(0x5005), R), (GN(0x5006), R | W | N), (GN(0x5007), R),
            (new Guid("ba085424-aefc-4c90-9feb-d2443bac4c6b"), R), (new Guid("12be0f0b-a198-485b-95fc-407ce1b0a900"), R | W),
            (new Guid("5a10edcf-4127-4e4f-97f8-fb327b4ea600"), R | W), (StartDfu, W | N), (GN(0x6002), W),
            (GN(0x6003), W), (GN(0x6004), N),
        };

        /// <summary>Makes the hearing aid and puts it in range of the phone.</summary>
        public static SimulatedPeripheral Add(HearingAidSettings settings)
        {
            var aid = new SimulatedPeripheral(settings.Address, settings.Name) { ScanRecord = Advertisement(settings, new byte[] { 3, 0x03, 0xFE, 0xFE }) };
            aid.AddService(Standard(0x1800))
                .Add(Standard(0x2A00), R | W, Encoding.UTF8.GetBytes(settings.Name));
            aid.AddService(Standard(0x180A))
                .Add(Standard(0x2A29), R, Encoding.UTF8.GetBytes(settings.Manufacturer))
                .Add(Standard(0x2A24), R, Encoding.UTF8.GetBytes(settings.ModelNumber))
                .Add(Standard(0x2A25), R, Encoding.UTF8.GetBytes(settings.SerialNumber))
                .Add(Standard(0x2A27), R, Encoding.UTF8.GetBytes(settings.HardwareRevision))
                .Add(Standard(0x2A26), R, Encoding.UTF8.GetBytes(settings.FirmwareRevision))
                .Add(Standard(0x2A50), R, PnPId(settings));
            aid.AddService(BatteryService)
                .Add(BatteryLevel, R | N, new[] { settings.BatteryLevel });
            // The P5 service marks the characteristics-based Palpatine 5 interface.
            aid.AddService(P5Service);
            var hi = aid.AddService(GNService)
                .Add(CurrentActiveProgram, R | W | N, new[] { settings.CurrentProgram })
                .Add(MicAttenuation, R | W | N, new[] { settings.MicAttenuation })
                .Add(GN(0x4003), R, new byte[] { (byte)(settings.IsLeft ? 0 : 1) })
                .Add(AvailablePrograms, R | N, settings.AvailablePrograms)
                .Add(GN(0x1008), R | W, settings.FittedPrograms)
                .Add(GN(0x100c), R, settings.ProgramEnvironmentIds.SelectMany(id => BitConverter.GetBytes(id)).ToArray())
                .Add(GN(0x100d), R, settings.InputModes)
                .Add(GN(0x2105), R, settings.StandardFeatures)
                .Add(GN(0x400c), R, Encoding.UTF8.GetBytes(settings.ProductName))
                .Add(GN(0x400f), R | W, BitConverter.GetBytes((ulong)settings.LastFittedId))
                .Add(GN(0x5004), R, new byte[] { 0, (byte)(settings.RemoteFirmwareUpdate ? 1 : 0) });
            foreach (var (uuid, properties) in HearingInstrument)
                hi.Add(uuid, properties);
            // Standard Features written are the current program's slots of All Standard Features (P1-P4): the aid keeps them.
            aid.Written += (c, value) =>
            {
                int program = aid.Find(CurrentActiveProgram).Value[0];
                if (c.Uuid != GN(0x2104) || value.Length != 8 || program >= 4)
                    return;
                var all = aid.Find(GN(0x2105)).Value.ToArray();
                value.CopyTo(all, program * 8);
                aid.Find(GN(0x2105)).Value = all;
            };
            if (settings.UsageSeconds != null)
                aid.AddService(DataLogService).Add(DataLog, R, BitConverter.GetBytes(settings.UsageSeconds.Value)
                    .Concat(BitConverter.GetBytes(new DateTimeOffset(settings.LoggingResetTime).ToUnixTimeMilliseconds())).ToArray());
            new SimulatedDfu(aid, settings);
            return SimulatedBluetooth.Add(aid);
        }

        /// <summary>PnP ID: the Bluetooth SIG source, the company id, the product id and version, little endian.</summary>
        static byte[] PnPId(HearingAidSettings s)
            => new byte[] { 1 }.Concat(BitConverter.GetBytes(s.CompanyId)).Concat(BitConverter.GetBytes((ushort)s.ProductId))
                .Concat(BitConverter.GetBytes(s.ProductVersion)).ToArray();

        /// <summary>Flags, the service list (the GN service in normal mode), the name and the manufacturer data in GN's layout.</summary>
        internal static byte[] Advertisement(HearingAidSettings s, byte[] services)
        {
            var record = new List<byte> { 2, 0x01, 0x06 };
            record.AddRange(services);
            var name = Encoding.UTF8.GetBytes(s.Name);
            record.Add((byte)(name.Length + 1));
            record.Add(0x09);
            record.AddRange(name);
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(s.CompanyId));
            data.Add(s.HardwarePlatform);
            data.AddRange(s.Serial);
            data.Add((byte)((s.IsLeft ? 1 : 0) | (s.Brand & 7) << 1));
            data.AddRange(new byte[6]); // config version, device options, device label
            data.AddRange(BitConverter.GetBytes(s.ProductId));
            data.AddRange(BitConverter.GetBytes(s.NetworkId));
            data.AddRange(BitConverter.GetBytes(s.NetworkId));
            data.AddRange(BitConverter.GetBytes(s.LastFittedId));
            record.Add((byte)(data.Count + 1));
            record.Add(0xFF);
            record.AddRange(data);
            return record.ToArray();
        }
    }
}

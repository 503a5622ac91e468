// Part of the Android stand-in, not of Android: the one place that says what a simulated hearing aid
// holds. It advertises the GN service and the GN manufacturer data (BLEAdvertisementPackage's
// layout), and carries the GN service (version, security, command, notify, public key, battery,
// passcode attempts; GNConstants' UUIDs), the Battery service and the Device Information service
// (the DeviceMock's values). A protocol on top listens to Written and answers through Notify.
using System;
using System.Collections.Generic;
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
        /// <summary>First byte of the GN version characteristic: 2 is the Palpatine 5 handle layout.</summary>
        public byte ProtocolVersion { get; set; } = 2;
        public byte HardwarePlatform { get; set; } = 0x61;
        public byte[] Serial { get; set; } = { 0x01, 0x23, 0x45, 0x67, 0x89 };
        public byte Brand { get; set; } = 1;
        public uint ProductId { get; set; } = 1;
        public uint NetworkId { get; set; } = 0x1234;
        public uint LastFittedId { get; set; } = 1;
        public string Manufacturer { get; set; } = "GN Hearing";
        public string ModelNumber { get; set; } = "RIE 61";
        public string SerialNumber { get; set; } = "0123456789";
        public string FirmwareRevision { get; set; } = "1.0.0";
        public string HardwareRevision { get; set; } = "1.0";
    }

    public static class SimulatedHearingAid
    {
        public static readonly Guid GNService = new Guid("0000fefe-0000-1000-8000-00805f9b34fb");
        public static readonly Guid GNVersion = new Guid("97C1C193-EA53-4312-9BD9-E52207D5E03D");
        public static readonly Guid GNSecurityCap = new Guid("12257119-DDCB-4A12-9A08-1CD4DF7921BB");
        public static readonly Guid GNTrustedAppChallenge = new Guid("ADD69BFC-EDC7-40A4-BA5E-5F0107C3B3AC");
        public static readonly Guid GNCommand = new Guid("1959A468-3234-4C18-9E78-8DAF8D9DBF61");
        public static readonly Guid GNNotify = new Guid("8B51A2CA-5BED-418B-B54B-22FE666AADD2");
        public static readonly Guid GNPublicKey = new Guid("98E3949E-D4DD-421C-87B2-5A5DDC1AC26F");
        public static readonly Guid GNBatteryLevel = new Guid("24E1DFF3-AE90-41BF-BFBD-2CF8DF42BF87");
        public static readonly Guid GNPasscodeAttemptsLeft = new Guid("6D27FE99-0BFC-4C5E-9A3F-A4A271BB3D2A");
        public static readonly Guid BatteryService = Standard(0x180F);
        public static readonly Guid BatteryLevel = Standard(0x2A19);
        public static readonly Guid DeviceInformation = Standard(0x180A);

        const ushort GNCompanyId = 0x0089;

        static Guid Standard(ushort uuid) => new Guid($"0000{uuid:x4}-0000-1000-8000-00805f9b34fb");

        /// <summary>Makes the hearing aid and puts it in range of the phone.</summary>
        public static SimulatedPeripheral Add(HearingAidSettings settings)
        {
            var aid = new SimulatedPeripheral(settings.Address, settings.Name) { ScanRecord = Advertisement(settings) };
            aid.AddService(GNService)
                .Add(GNVersion, GattProperty.Read, new[] { settings.ProtocolVersion })
                .Add(GNSecurityCap, GattProperty.Read, new byte[] { 0 })
                .Add(GNTrustedAppChallenge, GattProperty.Read | GattProperty.Write, new byte[16])
                .Add(GNCommand, GattProperty.Write | GattProperty.WriteNoResponse)
                .Add(GNNotify, GattProperty.Notify)
                .Add(GNPublicKey, GattProperty.Read | GattProperty.Write, new byte[64])
                .Add(GNBatteryLevel, GattProperty.Read | GattProperty.Notify, new[] { settings.BatteryLevel })
                .Add(GNPasscodeAttemptsLeft, GattProperty.Read, new byte[] { 3 });
            aid.AddService(BatteryService)
                .Add(BatteryLevel, GattProperty.Read | GattProperty.Notify, new[] { settings.BatteryLevel });
            aid.AddService(DeviceInformation)
                .Add(Standard(0x2A29), GattProperty.Read, Encoding.UTF8.GetBytes(settings.Manufacturer))
                .Add(Standard(0x2A24), GattProperty.Read, Encoding.UTF8.GetBytes(settings.ModelNumber))
                .Add(Standard(0x2A25), GattProperty.Read, Encoding.UTF8.GetBytes(settings.SerialNumber))
                .Add(Standard(0x2A26), GattProperty.Read, Encoding.UTF8.GetBytes(settings.FirmwareRevision))
                .Add(Standard(0x2A27), GattProperty.Read, Encoding.UTF8.GetBytes(settings.HardwareRevision));
            return SimulatedBluetooth.Add(aid);
        }

        /// <summary>Flags, the GN service, the name and the GN manufacturer data.</summary>
        static byte[] Advertisement(HearingAidSettings s)
        {
            var record = new List<byte> { 2, 0x01, 0x06, 3, 0x03, 0xFE, 0xFE };
            var name = Encoding.UTF8.GetBytes(s.Name);
            record.Add((byte)(name.Length + 1));
            record.Add(0x09);
            record.AddRange(name);
            var data = new List<byte>();
            data.AddRange(BitConverter.GetBytes(GNCompanyId));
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

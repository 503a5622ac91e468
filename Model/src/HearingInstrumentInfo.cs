using System;
using Newtonsoft.Json;

namespace Model
{
    /// <summary>
    /// What a hearing instrument tells about itself when it is discovered: its addresses, ids,
    /// firmware and the product name that ProductInfo decodes. A value type: bindings fill a copy
    /// and assign it back to the instrument, and two infos are equal when all their fields are.
    /// </summary>
    public struct HearingInstrumentInfo
    {
        /// <summary>
        /// The length of an HIID.
        /// </summary>
        const int HIIDLength = 20;

        public ulong BluetoothAddress { get; set; }

        public byte[] HIID { get; set; }

        public string FirmwareRevision { get; set; }

        public string ModelNumber { get; set; }

        public string SerialNumber { get; set; }

        public string OwnId { get; set; }

        /// <summary>
        /// The own id of the other side of a binaural pair; empty for a monaural instrument.
        /// </summary>
        public string OtherId { get; set; }

        public uint DeviceId { get; set; }

        /// <summary>
        /// The product name, e.g. "RS.P6.Top.BeBTE13DWHO.0.0", that ProductInfo decodes.
        /// </summary>
        public string DeviceName { get; set; }

        public ushort PrivateLabelId { get; set; }

        [JsonIgnore]
        public ProductInformation ProductInfo
        {
            get { return new ProductInformation(DeviceName); }
        }

        [JsonIgnore]
        public bool IsP4
        {
            get { return ProductInfo.Platform == ProductInformationPlatform.Palpatine4; }
        }

        [JsonIgnore]
        public bool IsP5
        {
            get { return ProductInfo.Platform == ProductInformationPlatform.Palpatine5; }
        }

        [JsonIgnore]
        public bool IsP6
        {
            get { return ProductInfo.Platform == ProductInformationPlatform.Palpatine6; }
        }

        [JsonIgnore]
        public bool IsD1
        {
            get { return ProductInfo.Platform == ProductInformationPlatform.Dooku1; }
        }

        /// <summary>
        /// The serial number as the instrument advertises it: its decimal digits packed two to a
        /// byte (BCD), first byte lowest, e.g. "0123456789" gives 0x8967452301. 0 when the serial
        /// number is missing or not all digits.
        /// </summary>
        [JsonIgnore]
        public ulong SerialNumberAsLong
        {
            get
            {
                string digits = SerialNumber;
                if (string.IsNullOrEmpty(digits) || digits.Length > 16)
                {
                    return 0;
                }
                if (digits.Length % 2 != 0)
                {
                    digits = "0" + digits;
                }

                byte[] longBytes = new byte[8];
                for (int i = 0; i < digits.Length / 2; ++i)
                {
                    char high = digits[2 * i], low = digits[2 * i + 1];
                    if (!char.IsDigit(high) || !char.IsDigit(low))
                    {
                        return 0;
                    }
                    longBytes[i] = (byte)(((high - '0') << 4) | (low - '0'));
                }
                return BitConverter.ToUInt64(longBytes, 0);
            }
        }

        /// <summary>
        /// A private label instrument carries a private label id other than 0.
        /// </summary>
        public bool IsPrivateLabel()
        {
            return PrivateLabelId != 0;
        }

        /// <summary>
        /// False when a stored info lacks a field: a null text or an HIID that is not 20 bytes.
        /// </summary>
        public bool SanityCheck()
        {
            return HIID != null && HIID.Length == HIIDLength &&
                FirmwareRevision != null && ModelNumber != null && SerialNumber != null &&
                OwnId != null && OtherId != null && DeviceName != null;
        }

        /// <summary>
        /// A copy that shares no array with this one.
        /// </summary>
        public HearingInstrumentInfo Clone()
        {
            HearingInstrumentInfo clone = this;
            clone.HIID = (byte[])HIID?.Clone();
            return clone;
        }

        /// <summary>
        /// The info of an instrument nothing has been read from: empty texts, ids 0 and an HIID
        /// of 20 zero bytes.
        /// </summary>
        public static HearingInstrumentInfo Default()
        {
            return new HearingInstrumentInfo
            {
                HIID = new byte[HIIDLength],
                FirmwareRevision = "",
                ModelNumber = "",
                SerialNumber = "",
                OwnId = "",
                OtherId = "",
                DeviceName = ""
            };
        }

        /// <summary>
        /// Compares two HIIDs byte by byte. Two nulls are equal; a null and an HIID are not.
        /// </summary>
        public static bool CompareHIIDs(byte[] hiid1, byte[] hiid2)
        {
            if (hiid1 == null || hiid2 == null)
            {
                return hiid1 == hiid2;
            }
            return hiid1.AsSpan().SequenceEqual(hiid2);
        }

        public static bool operator ==(HearingInstrumentInfo info1, HearingInstrumentInfo info2)
        {
            return info1.BluetoothAddress == info2.BluetoothAddress &&
                CompareHIIDs(info1.HIID, info2.HIID) &&
                info1.FirmwareRevision == info2.FirmwareRevision &&
                info1.ModelNumber == info2.ModelNumber &&
                info1.SerialNumber == info2.SerialNumber &&
                info1.OwnId == info2.OwnId &&
                info1.OtherId == info2.OtherId &&
                info1.DeviceId == info2.DeviceId &&
                info1.DeviceName == info2.DeviceName &&
                info1.PrivateLabelId == info2.PrivateLabelId;
        }

        public static bool operator !=(HearingInstrumentInfo info1, HearingInstrumentInfo info2)
        {
            return !(info1 == info2);
        }

        public override bool Equals(object obj)
        {
            return obj is HearingInstrumentInfo other && this == other;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(BluetoothAddress, SerialNumber, DeviceId);
        }
    }
}

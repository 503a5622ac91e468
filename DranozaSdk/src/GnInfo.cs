/*
 * Exposes product details and per-side identity data of the paired device, which is looked up
 * through the SDK manager on every access. It reads the main instrument or the left and right
 * instruments and maps native enums name-for-name onto SDK enums. Each property computes its value
 * on first read and caches it in a backing field. The string caches count as empty while null, so
 * a null result is fetched again next time, whereas the enum caches are nullable and keep even an
 * Undefined result. UUIDs become colon-separated hex text through GuidToAddress.
 */
using System;
using System.Text;
using SdkManager;

namespace Dranoza.Sdk
{
    public class GnInfo : Info
    {
        /// <summary>
        /// The as cast gives null when nothing is paired or the paired device is another type, and
        /// the ?. chains in Instrument and System then pass that null on.
        /// </summary>
        GnHearingSystem GnHearingSystem => BaseSDKManager.Instance.PairedDevice as GnHearingSystem;

        Model.IHearingInstrument Instrument => GnHearingSystem?.MainInstrument;

        Model.IHearingSystem System => GnHearingSystem?.HearingSystem;

		internal GnInfo(){}

        /// <summary>
        /// Null means not yet fetched; it stays null, and is fetched again, while the instrument or
        /// its model number is unavailable.
        /// </summary>
        string _ModelNumber;
        public override string ModelNumber
        {
            get
            {
                if (_ModelNumber == null)
                    _ModelNumber = Instrument?.Info.ModelNumber;

                return _ModelNumber;
            }
        }

        /// <summary>
        /// Nullable, so that the uncached state is distinct from every enum value, Undefined
        /// included.
        /// </summary>
        PricePoint? _PricePoint;
        public override PricePoint PricePoint
        {
            get
            {
                // Once set, the cached value is never recomputed, even when it is Undefined.
                if (!_PricePoint.HasValue)
                {
                    // With no instrument, the ?. chain yields a null enum, which matches no case
                    // and lands in default, giving Undefined; any native value not listed does the
                    // same.
                    switch (Instrument?.Info.ProductInfo.PricePoint)
                    {
                        case Model.ProductInformationPricePoint.TopSegment:
                            _PricePoint = PricePoint.TopSegment;
                            break;
                        case Model.ProductInformationPricePoint.PlusSegment:
                            _PricePoint = PricePoint.PlusSegment;
                            break;
                        case Model.ProductInformationPricePoint.BasicSegment:
                            _PricePoint = PricePoint.BasicSegment;
                            break;
                        case Model.ProductInformationPricePoint.BasicTop:
                            _PricePoint = PricePoint.BasicTop;
                            break;
                        case Model.ProductInformationPricePoint.BasicPlus:
                            _PricePoint = PricePoint.BasicPlus;
                            break;
                        case Model.ProductInformationPricePoint.BasicLow:
                            _PricePoint = PricePoint.BasicLow;
                            break;
                        case Model.ProductInformationPricePoint.BasicBudget:
                            _PricePoint = PricePoint.BasicBudget;
                            break;
                        case Model.ProductInformationPricePoint.BudgetSegment:
                            _PricePoint = PricePoint.BudgetSegment;
                            break;
                        case Model.ProductInformationPricePoint.BudgetTop:
                            _PricePoint = PricePoint.BudgetTop;
                            break;
                        case Model.ProductInformationPricePoint.BudgetPlus:
                            _PricePoint = PricePoint.BudgetPlus;
                            break;
                        case Model.ProductInformationPricePoint.BudgetBasic:
                            _PricePoint = PricePoint.BudgetBasic;
                            break;
                        case Model.ProductInformationPricePoint.BudgetBudgetLow:
                            _PricePoint = PricePoint.BudgetBudgetLow;
                            break;
                        default:
                            _PricePoint = PricePoint.Undefined;
                            break;
                    }
                }

                // Every branch of the switch assigns the cache, so .Value always has a value here.
                return _PricePoint.Value;
            }
        }

        HearingAidType? _HearingAidType;
        public override HearingAidType HearingAidType
        {
            get
            {
                if (!_HearingAidType.HasValue)
                {
                    // Same pattern as PricePoint: a null chain or an unlisted native form factor
                    // caches Undefined, and that cache is then kept.
                    switch (Instrument?.Info.ProductInfo.FormFactor)
                    {
                        case Model.ProductInformationFormFactor.BTE:
                            _HearingAidType = HearingAidType.BTE;
                            break;
                        case Model.ProductInformationFormFactor.RIE:
                            _HearingAidType = HearingAidType.RIE;
                            break;
                        case Model.ProductInformationFormFactor.ITE:
                            _HearingAidType = HearingAidType.ITE;
                            break;
                        case Model.ProductInformationFormFactor.ITC:
                            _HearingAidType = HearingAidType.ITC;
                            break;
                        case Model.ProductInformationFormFactor.CIC:
                            _HearingAidType = HearingAidType.CIC;
                            break;
                        case Model.ProductInformationFormFactor.IIC:
                            _HearingAidType = HearingAidType.IIC;
                            break;
                        case Model.ProductInformationFormFactor.MITE:
                            _HearingAidType = HearingAidType.MITE;
                            break;
                        case Model.ProductInformationFormFactor.MITC:
                            _HearingAidType = HearingAidType.MITC;
                            break;
                        case Model.ProductInformationFormFactor.MCIC:
                            _HearingAidType = HearingAidType.MCIC;
                            break;
                        case Model.ProductInformationFormFactor.MIH:
                            _HearingAidType = HearingAidType.MIH;
                            break;
                        case Model.ProductInformationFormFactor.PBTE:
                            _HearingAidType = HearingAidType.PBTE;
                            break;
                        case Model.ProductInformationFormFactor.MBTE:
                            _HearingAidType = HearingAidType.MBTE;
                            break;
                        case Model.ProductInformationFormFactor.MRIE:
                            _HearingAidType = HearingAidType.MRIE;
                            break;
                        case Model.ProductInformationFormFactor.HBTE:
                            _HearingAidType = HearingAidType.HBTE;
                            break;
                        default:
                            _HearingAidType = HearingAidType.Undefined;
                            break;
                    }
                }

                return _HearingAidType.Value;
            }
        }

        DeviceConfiguration? _DeviceConfiguration;
        public override DeviceConfiguration DeviceConfiguration
        {
            get
            {
                if (!_DeviceConfiguration.HasValue)
                {
                    // Unlisted or missing native configurations cache Undefined, like the other
                    // enum properties.
                    switch (Instrument?.Info.ProductInfo.DeviceConfiguration)
                    {
                        case Model.ProductInformationDeviceConfiguration.HighClosed:
                            _DeviceConfiguration = DeviceConfiguration.HighClosed;
                            break;
                        case Model.ProductInformationDeviceConfiguration.HighOpen:
                            _DeviceConfiguration = DeviceConfiguration.HighOpen;
                            break;
                        case Model.ProductInformationDeviceConfiguration.NormalClosed:
                            _DeviceConfiguration = DeviceConfiguration.NormalClosed;
                            break;
                        case Model.ProductInformationDeviceConfiguration.NormalOpen:
                            _DeviceConfiguration = DeviceConfiguration.NormalOpen;
                            break;
                        case Model.ProductInformationDeviceConfiguration.LowClosed:
                            _DeviceConfiguration = DeviceConfiguration.LowClosed;
                            break;
                        case Model.ProductInformationDeviceConfiguration.LowOpen:
                            _DeviceConfiguration = DeviceConfiguration.LowOpen;
                            break;
                        case Model.ProductInformationDeviceConfiguration.ExtendedClosed:
                            _DeviceConfiguration = DeviceConfiguration.ExtendedClosed;
                            break;
                        case Model.ProductInformationDeviceConfiguration.ExtendedOpen:
                            _DeviceConfiguration = DeviceConfiguration.ExtendedOpen;
                            break;
                        default:
                            _DeviceConfiguration = DeviceConfiguration.Undefined;
                            break;
                    }
                }

                return _DeviceConfiguration.Value;
            }
        }

        string _FirmwareRevisionLeft;
        public override string FirmwareRevisionLeft
        {
            get
            {
                // The side check runs before the cache, so a missing left side returns null even
                // when a revision was cached earlier.
                if (!System.HasLeft())
                    return null;

                // A null HILeft gives null here, and a null result is fetched again on the next
                // read.
                if (_FirmwareRevisionLeft == null)
                    _FirmwareRevisionLeft = System.HILeft?.Info.FirmwareRevision;

                return _FirmwareRevisionLeft;
            }
        }

        string _FirmwareRevisionRight;
        public override string FirmwareRevisionRight
        {
            get
            {
                // Mirrors the left side for the right instrument.
                if (!System.HasRight())
                    return null;
                
                if (_FirmwareRevisionRight == null)
                    _FirmwareRevisionRight = System.HIRight?.Info.FirmwareRevision;

                return _FirmwareRevisionRight;
            }
        }

        string _SerialNumberLeft;
        public override string SerialNumberLeft
        {
            get
            {
                // Same order as the firmware properties: side presence first, then the
                // null-checked cache.
                if (!System.HasLeft())
                    return null;
                
                if (_SerialNumberLeft == null)
                    _SerialNumberLeft = System.HILeft?.Info.SerialNumber;

                return _SerialNumberLeft;
            }
        }

        string _SerialNumberRight;
        public override string SerialNumberRight
        {
            get
            {
                if (!System.HasRight())
                    return null;
                
                if (_SerialNumberRight == null)
                    _SerialNumberRight = System.HIRight?.Info.SerialNumber;

                return _SerialNumberRight;
            }
        }

        string _UUIDLeft;
        public override string UUIDLeft
        {
            get
            {
                // There is no side check here; a missing system or side passes null to
                // GuidToAddress, which returns null, so the value is fetched again on the next
                // read.
                if (_UUIDLeft == null)
                    _UUIDLeft = GuidToAddress(System?.HILeft?.UUID);
                
                return _UUIDLeft;
            }
        }

        string _UUIDRight;
        public override string UUIDRight
        {
            get
            {
                // Same as UUIDLeft, for the right instrument.
                if (_UUIDRight == null)
                    _UUIDRight = GuidToAddress(System?.HIRight?.UUID);
                
                return _UUIDRight;
            }
        }

        /// <summary>
        /// Parses the UUID text as a Guid and formats its first six bytes, in the order
        /// Guid.ToByteArray gives them, as two-digit uppercase hex joined by colons.
        /// </summary>
        internal static string GuidToAddress(string UUID)
        {
            // Null, empty or whitespace-only input gives null without parsing.
            if (string.IsNullOrWhiteSpace(UUID))
                return null;

            try
            {
                // Text the Guid constructor can't parse throws, and the catch below turns that
                // into null.
                var guid = new Guid(UUID);
                // ToByteArray stores the first three groups little-endian, so
                // "00112233-4455-6677-8899-aabbccddeeff" gives "33:22:11:00:55:44", not the bytes
                // in text order.
                var guidBytes = guid.ToByteArray();

                var address = new StringBuilder();
                for (int i = 0; i < 6; i++)
                {
                    // A colon goes before every byte except the first, giving five colons for six
                    // bytes.
                    if (address.Length > 0)
                       address.Append(":");

                    // X2 pads to two uppercase digits, so byte 0x0A prints as "0A".
                    address.Append(guidBytes[i].ToString("X2"));
                }

                return address.ToString();
            }
            catch (Exception)
            {
                // Any failure in parsing or formatting is reported as null, the same as an empty
                // input.
                return null;
            }
        }

    }
}

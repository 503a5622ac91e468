using System;
using System.Text;
using SdkManager;

namespace Dranoza.Sdk
{
    /// <summary>
    /// Device details for the instrument paired through BaseSDKManager. Most values are read lazily
    /// from the main instrument or from one side and then cached in this instance.
    /// </summary>
    public class GnInfo : Info
    {
        /// <summary>
        /// This is null when nothing is paired or the paired device is not a GnHearingSystem. Every
        /// getter below must tolerate that.
        /// </summary>
        GnHearingSystem GnHearingSystem => BaseSDKManager.Instance.PairedDevice as GnHearingSystem;

        /// <summary>
        /// Model-wide values (model number, price point, form factor, configuration) are read from
        /// the main instrument only, not per side.
        /// </summary>
        Model.IHearingInstrument Instrument => GnHearingSystem?.MainInstrument;

        Model.IHearingSystem System => GnHearingSystem?.HearingSystem;

		internal GnInfo(){}

        string _ModelNumber;
        public override string ModelNumber
        {
            get
            {
                // A null result is not cached, so the lookup is retried on each call until a model
                // number becomes available.
                if (_ModelNumber == null)
                    _ModelNumber = Instrument?.Info.ModelNumber;

                return _ModelNumber;
            }
        }

        PricePoint? _PricePoint;
        public override PricePoint PricePoint
        {
            get
            {
                // Once set, any value is cached, including Undefined. A read made before the
                // instrument is available keeps returning Undefined for the life of this instance.
                if (!_PricePoint.HasValue)
                {
                    // With no instrument the switch value is null, which matches no case and falls
                    // through to Undefined.
                    switch (Instrument?.Info.ProductInfo.PricePoint)
                    {
                        case Model.ProductInformationPricePoint.PREMIUM:
                            _PricePoint = PricePoint.Premium;
                            break;
                        case Model.ProductInformationPricePoint.BUDGET:
                            _PricePoint = PricePoint.Budget;
                            break;
                        case Model.ProductInformationPricePoint.ULTRA_PREMIUM:
                            _PricePoint = PricePoint.UltraPremium;
                            break;
                        case Model.ProductInformationPricePoint.ESSENTIAL:
                            _PricePoint = PricePoint.Essentail;
                            break;
                        case Model.ProductInformationPricePoint.ADVANCE_FIT:
                            _PricePoint = PricePoint.AdvanceFit;
                            break;
                        case Model.ProductInformationPricePoint.BOOST:
                            _PricePoint = PricePoint.Boost;
                            break;
                        case Model.ProductInformationPricePoint.PERFORM:
                            _PricePoint = PricePoint.Perform;
                            break;
                        case Model.ProductInformationPricePoint.FINETUNE:
                            _PricePoint = PricePoint.Finetune;
                            break;
                        case Model.ProductInformationPricePoint.CRAFT:
                            _PricePoint = PricePoint.Craft;
                            break;
                        case Model.ProductInformationPricePoint.IDO:
                            _PricePoint = PricePoint.IDoIt;
                            break;
                        case Model.ProductInformationPricePoint.STRIVE:
                            _PricePoint = PricePoint.Strive;
                            break;
                        case Model.ProductInformationPricePoint.MYND:
                            _PricePoint = PricePoint.Mynd;
                            break;
                        default:
                            _PricePoint = PricePoint.Undefined;
                            break;
                    }
                }

                return _PricePoint.Value;
            }
        }

        HearingAidType? _HearingAidType;
        public override HearingAidType HearingAidType
        {
            get
            {
                // Same caching rule as PricePoint: Undefined is cached once reached.
                if (!_HearingAidType.HasValue)
                {
                    // A null instrument, or a form factor with no matching case, maps to
                    // Undefined.
                    switch (Instrument?.Info.ProductInfo.FormFactor)
                    {
                        case Model.ProductInformationFormFactor.BTE_CLASSIC:
                            _HearingAidType = HearingAidType.BTE_CLASSIC;
                            break;
                        case Model.ProductInformationFormFactor.BTE_RECEIVER_IN_THE_CANNAL:
                            _HearingAidType = HearingAidType.BTE_RECEIVER_IN_THE_CANNAL;
                            break;
                        case Model.ProductInformationFormFactor.BTE_DOME:
                            _HearingAidType = HearingAidType.BTE_DOME;
                            break;
                        case Model.ProductInformationFormFactor.BTE_RECEIVER_IN_THE_EAR:
                            _HearingAidType = HearingAidType.BTE_RECEIVER_IN_THE_EAR;
                            break;
                        case Model.ProductInformationFormFactor.BTE_HYBRID:
                            _HearingAidType = HearingAidType.BTE_HYBRID;
                            break;
                        case Model.ProductInformationFormFactor.CIC_MICRO:
                            _HearingAidType = HearingAidType.CIC_MICRO;
                            break;
                        case Model.ProductInformationFormFactor.ITC_MICRO:
                            _HearingAidType = HearingAidType.ITC_MICRO;
                            break;
                        case Model.ProductInformationFormFactor.ITC_GENERIC:
                            _HearingAidType = HearingAidType.ITC_GENERIC;
                            break;
                        case Model.ProductInformationFormFactor.ITE_GENERIC:
                            _HearingAidType = HearingAidType.ITE_GENERIC;
                            break;
                        case Model.ProductInformationFormFactor.ITE_SMALL:
                            _HearingAidType = HearingAidType.ITE_SMALL;
                            break;
                        case Model.ProductInformationFormFactor.ITH_MICRO:
                            _HearingAidType = HearingAidType.ITH_MICRO;
                            break;
                        case Model.ProductInformationFormFactor.ITH_GENERIC:
                            _HearingAidType = HearingAidType.ITH_GENERIC;
                            break;
                        case Model.ProductInformationFormFactor.ITC_TWIN:
                            _HearingAidType = HearingAidType.ITC_TWIN;
                            break;
                        case Model.ProductInformationFormFactor.ITE_TWIN:
                            _HearingAidType = HearingAidType.ITE_TWIN;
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
                // Same caching rule as PricePoint: Undefined is cached once reached.
                if (!_DeviceConfiguration.HasValue)
                {
                    switch (Instrument?.Info.ProductInfo.DeviceConfiguration)
                    {
                        case Model.ProductInformationDeviceConfiguration.MONO:
                            _DeviceConfiguration = DeviceConfiguration.Mono;
                            break;
                        case Model.ProductInformationDeviceConfiguration.MONO_STREAM:
                            _DeviceConfiguration = DeviceConfiguration.Mono_Stream;
                            break;
                        case Model.ProductInformationDeviceConfiguration.MONO_HEARING_ONLY:
                            _DeviceConfiguration = DeviceConfiguration.Mono_Hearing_Only;
                            break;
                        case Model.ProductInformationDeviceConfiguration.BINAURAL_DUAL:
                            _DeviceConfiguration = DeviceConfiguration.Binaural_Dual;
                            break;
                        case Model.ProductInformationDeviceConfiguration.BINAURAL_DUAL_STEREO_ASSISTANT:
                            _DeviceConfiguration = DeviceConfiguration.Binaural_Dual_Stereo_Assistant;
                            break;
                        case Model.ProductInformationDeviceConfiguration.BINAURAL_DUAL_MONO_ASSISTANT:
                            _DeviceConfiguration = DeviceConfiguration.Binaural_Dual_Mono_Assistant;
                            break;
                        case Model.ProductInformationDeviceConfiguration.BINAURAL_SINGLE:
                            _DeviceConfiguration = DeviceConfiguration.Binaural_Single;
                            break;
                        case Model.ProductInformationDeviceConfiguration.BINAURAL_SINGLE_HYBRID:
                            _DeviceConfiguration = DeviceConfiguration.Binaural_Single_Hybrid;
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
                // A missing left side always gives null, even if a value was cached earlier. The
                // check runs before the cache so the result follows the current pairing.
                if (!System.HasLeft())
                    return null;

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
                // A missing right side always gives null, ahead of the cache, just as on the left.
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
                // The side check comes before the cache, so an unpaired left side never returns a
                // stale serial number.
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
                // The side check comes before the cache, so an unpaired right side never returns a
                // stale serial number.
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
                // Unlike firmware and serial, there is no side check here. A missing side yields a
                // null UUID, GuidToAddress then returns null, and the lookup is retried on the
                // next call.
                if (_UUIDLeft == null)
                    _UUIDLeft = GuidToAddress(System.HILeft?.UUID);
                
                return _UUIDLeft;
            }
        }

        string _UUIDRight;
        public override string UUIDRight
        {
            get
            {
                if (_UUIDRight == null)
                    _UUIDRight = GuidToAddress(System.HIRight?.UUID);
                
                return _UUIDRight;
            }
        }

        /// <summary>
        /// Builds a colon-separated hex string from the first 6 bytes of the UUID parsed as a Guid.
        /// Null, blank or unparsable input returns null instead of throwing.
        /// </summary>
        internal static string GuidToAddress(string UUID)
        {
            if (string.IsNullOrWhiteSpace(UUID))
                return null;

            try
            {
                var guid = new Guid(UUID);
                // Guid.ToByteArray stores the first three groups little-endian. For example,
                // "00112233-4455-..." gives bytes 33 22 11 00 55 44, which becomes
                // "33:22:11:00:55:44".
                var guidBytes = guid.ToByteArray();

                var address = new StringBuilder();
                for (int i = 0; i < 6; i++)
                {
                    // Separators go only between bytes, so 6 bytes produce 5 colons.
                    if (address.Length > 0)
                       address.Append(":");

                    address.Append(guidBytes[i].ToString("X2"));
                }

                return address.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}

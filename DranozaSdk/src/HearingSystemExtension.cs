/*
 * Adds helpers used across the SDK for hearing systems and instruments. They decide whether a side
 * is present and what generation it is, choose the ADL algorithm package, combine per-side
 * remote-update flags, and convert charger states and ear sides into SDK and cloud enums. A side
 * counts as present only when its instrument exists and is not marked NotUsed, and the other
 * checks build on that. ToCloudHelperHIDataModel flattens one instrument's info into the cloud
 * data model, encoding the id and Bluetooth address as Base64.
 */
using System;
using System.Text;
using Model;
using SdkManager;
using SdkManager.FirmwareUpdate;
using IHearingSystem = Model.IHearingSystem;

namespace Dranoza.Sdk
{
    internal static class HearingSystemExtension
    {
        /// <summary>
        /// A null system, a missing instrument or one in the NotUsed state all count as absent.
        /// </summary>
        public static bool HasLeft(this IHearingSystem hearingSystem)
        {
            return hearingSystem?.HILeft != null && hearingSystem.HILeft.State != HearingInstrumentState.NotUsed;
        }

        public static bool HasRight(this IHearingSystem hearingSystem)
        {
            return hearingSystem?.HIRight != null && hearingSystem.HIRight.State != HearingInstrumentState.NotUsed;
        }

        /// <summary>
        /// The left side decides when present; the right side is checked only otherwise, and with
        /// neither side present the result is false.
        /// </summary>
        public static bool IsP4P5(this IHearingSystem hearingSystem)
        {
            if (hearingSystem.HasLeft())
            {
                return hearingSystem.HILeft.Info.IsP4P5();
            }
            else
            {
                return hearingSystem.HasRight() && hearingSystem.HIRight.Info.IsP4P5();
            }
        }

        public static bool IsP4P5(this HearingInstrumentInfo info)
        {
            return info.IsP4 || info.IsP5;
        }

        /// <summary>
        /// Only P6 maps to P6P7; every other instrument, whether D1 or not, gets D1.
        /// </summary>
        public static CyveZo.XPlatform.BleIdentifier.AlgoPackage GetAlgoPackage(this HearingInstrumentInfo info)
        {
            if (info.IsP6)
            {
                return CyveZo.XPlatform.BleIdentifier.AlgoPackage.P6P7;
            }
            else if (info.IsD1)
            {
                return CyveZo.XPlatform.BleIdentifier.AlgoPackage.D1;
            }

            return CyveZo.XPlatform.BleIdentifier.AlgoPackage.D1;
        }

        /// <summary>
        /// An absent side counts as enabled, so a one-sided system depends on its present side
        /// alone, and a system with neither side present returns true.
        /// </summary>
        public static bool IsRfuEnabled(this IHearingSystem hearingSystem)
        {
            bool leftRfuEnabled = !hearingSystem.HasLeft() || hearingSystem.HILeft.IsRFUEnabled;
            bool rightRfuEnabled = !hearingSystem.HasRight() || hearingSystem.HIRight.IsRFUEnabled;
            return leftRfuEnabled && rightRfuEnabled;
        }

        public static ChargingState ToChargingState(this HIBatteryChargerState batteryChargerState)
        {
            switch (batteryChargerState)
            {
                case HIBatteryChargerState.NotCharging:
                    return ChargingState.NotCharging;
                case HIBatteryChargerState.Charging:
                    return ChargingState.Charging;
            }

            // Every charger state other than Idle and Charging is reported as Unknown.
            return ChargingState.Unknown;
        }

        /// <summary>
        /// True only while the instrument is connected and actively charging.
        /// </summary>
        public static bool IsConnectedWhileCharging(this IHearingInstrument instrument)
        {
            return instrument.State == HearingInstrumentState.Connected && instrument.BatteryChargerState == HIBatteryChargerState.Charging;
        }

        public static CloudHelperHIDataModel ToCloudHelperHIDataModel(this IHearingInstrument hi)
        {
            var hidata = new CloudHelperHIDataModel
            {
                BrandId = (int)hi.Info.ProductInfo.Brand,
                DeviceName = hi.Info.DeviceName,
                FirmwareVersion = hi.Info.FirmwareRevision,
                HIID = CyveZo.XPlatform.Helpers.ConversionHelpers.GetBase64StringFromBytes(hi.Info.HIID),
                EarSide = hi.Side.ToCloudEarSide(),
                IsRFTEnabled = hi.IsRFTEnabled,
                IsRFUEnabled = hi.IsRFUEnabled,
                ModelName = hi.Info.ModelNumber,
                SerialNumber = hi.Info.SerialNumber,
                LastFittedID = LastFittedIDUtility.ExtractTimestampFromLastFittedID(hi.LastFittedId)
            };

            // The byte count from GetBytes depends on the type of BluetoothAddress; Array.Resize
            // then drops trailing bytes or pads with zeros to reach BluetoothAddressLength before
            // Base64 encoding.
            var brAddressBytes = BitConverter.GetBytes(hi.Info.BluetoothAddress);
            Array.Resize(ref brAddressBytes, HearingGlobals.BluetoothAddressLength);
            hidata.BTAddress = CyveZo.XPlatform.Helpers.ConversionHelpers.GetBase64StringFromBytes(brAddressBytes);
            return hidata;
        }
        /// <summary>
        /// Any side other than Left or Right throws IndexOutOfRangeException, which also passes out
        /// of ToCloudHelperHIDataModel.
        /// </summary>
        public static EarSide ToCloudEarSide(this HearingInstrumentSide side)
        {
            switch (side)
            {
                case HearingInstrumentSide.Left:
                    return EarSide.LEFT;
                case HearingInstrumentSide.Right:
                    return EarSide.RIGHT;
                default:
                    throw new IndexOutOfRangeException();
            }
        }
    }
}

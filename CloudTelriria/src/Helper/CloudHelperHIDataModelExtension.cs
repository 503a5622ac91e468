/*
 * Converts WelriLin cloud helper hearing-instrument records into CyveZo HearingInstrumentDataModel
 * objects. The list method runs each element through the single-item method. That method copies
 * the fields one by one and translates the ear side and power level enums through the two
 * switch-based helpers. Enum values that a switch does not name fall back to a default: BTE for
 * power level and NotSet for ear side.
 */
using System.Collections.Generic;
using WelriLin.Model;
using CyveZo.XPlatform.BleIdentifier;
using CyveZo.XPlatform.Common;
using CyveZo.XPlatform.CloudCommonData.Models;

namespace CloudTelriria.Helper
{
    public static class CloudHelperHIDataModelExtension
    {
        /// <summary>
        /// Builds a new list in the same order as the input, so an empty input gives an empty list;
        /// a null list fails in the foreach, and a null element fails when its fields are read.
        /// </summary>
        public static List<HearingInstrumentDataModel> ToHearingInstrumentDataModels(this List<CloudHelperHIDataModel> cloudHelperHIData)
        {
            var hearingModelList = new List<HearingInstrumentDataModel>();
            foreach (CloudHelperHIDataModel model in cloudHelperHIData)
            {
                hearingModelList.Add(model.ToHearingInstrumentDataModel());
            }
            return hearingModelList;
        }

        /// <summary>
        /// Returns a new model on every call; the strings and flags are assigned as they are, and
        /// only the two enum fields need a conversion, because they come from a different enum
        /// type.
        /// </summary>
        public static HearingInstrumentDataModel ToHearingInstrumentDataModel(this CloudHelperHIDataModel cloudHelperHIData)
        {
            var model = new HearingInstrumentDataModel();
            model.BrandId = cloudHelperHIData.BrandId;
            model.BTAddress = cloudHelperHIData.BTAddress;
            model.CustomerCode = cloudHelperHIData.CustomerCode;
            model.DeviceName = cloudHelperHIData.DeviceName;
            // EarSide and PowerLevel are WelriLin enums here and must be mapped to the CyveZo
            // enums the target model uses.
            model.EarSide = cloudHelperHIData.EarSide.ToGNEarSide();
            model.PowerLevel = cloudHelperHIData.PowerLevel.ToGNPowerLevel();
            model.FirmwareVersion = cloudHelperHIData.FirmwareVersion;
            model.HIID = cloudHelperHIData.HIID;
            model.ModelName = cloudHelperHIData.ModelName;
            model.SerialNumber = cloudHelperHIData.SerialNumber;
            model.IsRFTEnabled = cloudHelperHIData.IsRFTEnabled;
            model.IsRFUEnabled = cloudHelperHIData.IsRFUEnabled;
            model.LastFittedID = cloudHelperHIData.LastFittedID;
            return model;
        }

        public static CyveZo.XPlatform.BleIdentifier.DeviceConfiguration ToGNPowerLevel(this WelriLin.Model.DeviceConfiguration PowerLevel)
        {
            // Preset so that any WelriLin value not named in the switch below, such as an
            // undefined cast integer, returns BTE instead of throwing.
            var deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.BTE;

            // Each case maps a member to the CyveZo member of the same name, for example RIC to
            // RIC; adding a member to either enum needs a matching case here.
            switch (PowerLevel)
            {
                case WelriLin.Model.DeviceConfiguration.RITESuperPower:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.RITESuperPower;
                    break;
                case WelriLin.Model.DeviceConfiguration.RIT:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.RIT;
                    break;
                case WelriLin.Model.DeviceConfiguration.Power:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.Power;
                    break;
                case WelriLin.Model.DeviceConfiguration.RIC:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.RIC;
                    break;
                case WelriLin.Model.DeviceConfiguration.IIC:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.IIC;
                    break;
                case WelriLin.Model.DeviceConfiguration.ITE:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.ITE;
                    break;
                case WelriLin.Model.DeviceConfiguration.BTE:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.BTE;
                    break;
                case WelriLin.Model.DeviceConfiguration.CIC:
                    deviceConfiguration = CyveZo.XPlatform.BleIdentifier.DeviceConfiguration.CIC;
                    break;
            }
            return deviceConfiguration;
        }

        public static CyveZo.XPlatform.Common.EarSide ToGNEarSide(this WelriLin.Model.EarSide cloudHelperHIData)
        {
            // Preset so that a value not named in the switch comes back as NotSet rather than
            // being cast or rejected.
            var earSide = CyveZo.XPlatform.Common.EarSide.NotSet;

            switch (cloudHelperHIData)
            {
                case WelriLin.Model.EarSide.Bilateral:
                    earSide = CyveZo.XPlatform.Common.EarSide.Bilateral;
                    break;
                case WelriLin.Model.EarSide.Left:
                    earSide = CyveZo.XPlatform.Common.EarSide.Left;
                    break;
                case WelriLin.Model.EarSide.NotSet:
                    earSide = CyveZo.XPlatform.Common.EarSide.NotSet;
                    break;
                case WelriLin.Model.EarSide.Right:
                    earSide = CyveZo.XPlatform.Common.EarSide.Right;
                    break;
            }
            return earSide;
        }
    }
}

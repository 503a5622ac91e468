/*
 * Gives the app its own copy of the cloud helper's hearing-instrument data and enums, and converts
 * the SDK's firmware-update model into it. ToCommon on the model copies every property and hands
 * ear side and power level to the two enum overloads. Those overloads match values by name, so the
 * result does not depend on how the SDK numbers its enums, and any value they don't name falls
 * back to a default.
 */
namespace WelriLin.Model
{
public enum EarSide
	{
		/// <summary>
		/// The four sides take 0 to 3, and each alias below reuses one of those values, so Left and
		/// LEFT_EAR are the same value.
		/// </summary>
		NO_EARS = 0,
		LEFT_EAR, RIGHT_EAR, BOTH_EARS,
		// The names the cloud helper and the app read the same sides by.
		NotSet = NO_EARS, Left = LEFT_EAR, Right = RIGHT_EAR, Bilateral = BOTH_EARS
	}
	
	/// <summary>
	/// The eight power levels take 0 to 7, and the styles continue by implicit numbering from
	/// RITESuperPower (8) to CIC (15).
	/// </summary>
	public enum DeviceConfiguration : byte
	{
		NormalPowerClosed = 0,
		NormalPowerOpen,
		HighPowerOpen,
		HighPowerClosed,
		LowPowerLowNoiseClosed,
		LowPowerLowNoiseOpen,
		ExtendedBandWidthClosed,		
		ExtendedBandwidthOpen,
		// The instrument styles the cloud helper maps to the cloud's power levels.
		RITESuperPower, RIT, Power, RIC, IIC, ITE, BTE, CIC
	}
	
	public class CloudHelperHIDataModel
	{
        public string HIID { get; set; }
		public string BTAddress { get; set; }
		public EarSide EarSide { get; set; }
		public uint LastFittedID { get; set; }
        public bool IsRFUEnabled { get; set; }
        public bool IsRFTEnabled { get; set; }
        public string FirmwareVersion { get; set; }
		public string DeviceName { get; set; }
		public int BrandId { get; set; }
		public int CustomerCode { get; set; }
		public string ModelName { get; set; }
		public string SerialNumber { get; set; }
		public DeviceConfiguration PowerLevel { get; set; }
		public string FSWBrandLabel { get; set; }
		public string FSWVersion { get; set; }
    }

	public static class CloudHelperHIDataModelExtensions
	{
		public static CloudHelperHIDataModel ToCommon(
			this global::SdkManager.FirmwareUpdate.CloudHelperHIDataModel model)
		{
			// A null source gives null rather than an empty model, so callers must check the
			// result before reading it.
			if (model == null)
				return null;

			var commonModel = new CloudHelperHIDataModel();
			
			commonModel.BrandId = model.BrandId;
			commonModel.BTAddress = model.BTAddress;
			commonModel.CustomerCode = model.CustomerCode;
			commonModel.DeviceName = model.DeviceName;
			// Converted through the overload below, so an SDK side this app doesn't name turns
			// into NO_EARS rather than failing.
			commonModel.EarSide = model.EarSide.ToCommon();
			commonModel.FirmwareVersion = model.FirmwareVersion;
			commonModel.FSWBrandLabel = model.FSWBrandLabel;
			commonModel.FSWVersion = model.FSWVersion;
			commonModel.HIID = model.HIID;
			commonModel.IsRFTEnabled = model.IsRFTEnabled;
			commonModel.IsRFUEnabled = model.IsRFUEnabled;
			commonModel.LastFittedID = model.LastFittedID;
			commonModel.ModelName = model.ModelName;
			// Converted through the power-level overload, which only ever yields one of the first
			// eight values.
			commonModel.PowerLevel = model.PowerLevel.ToCommon();
			commonModel.SerialNumber = model.SerialNumber;

			return commonModel;
		}
		
		public static EarSide ToCommon(
			this global::SdkManager.FirmwareUpdate.EarSide side)
		{
			switch (side)
			{	
				case global::SdkManager.FirmwareUpdate.EarSide.BOTH_EARS:
					return EarSide.BOTH_EARS;
				case global::SdkManager.FirmwareUpdate.EarSide.LEFT_EAR:
					return EarSide.LEFT_EAR;
				case global::SdkManager.FirmwareUpdate.EarSide.NO_EARS:
					return EarSide.NO_EARS;
				case global::SdkManager.FirmwareUpdate.EarSide.RIGHT_EAR:
					return EarSide.RIGHT_EAR;
				// Any value outside the four named sides, such as an out-of-range cast, becomes
				// NO_EARS (0).
				default:
					return EarSide.NO_EARS;
			}
		}

		public static DeviceConfiguration ToCommon(
			this global::SdkManager.FirmwareUpdate.DeviceConfiguration conf)
		{
			switch (conf)
			{
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.ExtendedBandWidthClosed:
					return DeviceConfiguration.ExtendedBandWidthClosed;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.ExtendedBandwidthOpen:
					return DeviceConfiguration.ExtendedBandwidthOpen;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.HighPowerClosed:
					return DeviceConfiguration.HighPowerClosed;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.HighPowerOpen:
					return DeviceConfiguration.HighPowerOpen;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.LowPowerLowNoiseClosed:
					return DeviceConfiguration.LowPowerLowNoiseClosed;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.LowPowerLowNoiseOpen:
					return DeviceConfiguration.LowPowerLowNoiseOpen;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.NormalPowerClosed:
					return DeviceConfiguration.NormalPowerClosed;
				case global::SdkManager.FirmwareUpdate.DeviceConfiguration.NormalPowerOpen:
					return DeviceConfiguration.NormalPowerOpen;
				// Only the eight power levels are matched, so this conversion never returns
				// RITESuperPower through CIC (8 to 15); anything else becomes NormalPowerClosed
				// (0).
				default:
					return DeviceConfiguration.NormalPowerClosed;
			}
		}
	}
}

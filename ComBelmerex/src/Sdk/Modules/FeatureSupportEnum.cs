/*
 * Names seven feature-support states, numbered explicitly from Undetermined (0) to Unknown (6).
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum FeatureSupportEnum {
		Undetermined = 0,
		Unsupported = 1,
		Disabled = 2,
		Enabled = 3,
		Supported = 4,
		NotSupported = 5,
		Unknown = 6,
	}
}

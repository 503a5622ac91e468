/*
 * Names five pairing states; the zero default is Pairing, while None is 3.
 */
namespace Com.Belmerex.Sdk.Modules
{
	public enum PairingStateEnum {
		Pairing = 0,
		Paired = 1,
		PairingError = 2,
		None = 3,
		Failed = 4,
	}
}

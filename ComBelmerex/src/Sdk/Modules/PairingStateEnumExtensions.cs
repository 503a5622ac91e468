/*
 * Converts a Java PairingState to PairingStateEnum by name; unmatched or null input gives the
 * default value.
 */
namespace Com.Belmerex.Sdk.Modules {
	public static class PairingStateEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.PairingStateEnum ToEnum (this global::Com.Belmerex.Sdk.Modules.PairingState input)
		{
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.PairingStateEnum> ();
		}
	}
}

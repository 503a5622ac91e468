/*
 * Converts a Java PairStatus to PairStatusEnum by matching the constant's name, ignoring
 * underscores and case.
 */
namespace Com.Belmerex.Sdk.Modules {
	public static class PairStatusEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.PairStatusEnum ToEnum (this global::Com.Belmerex.Sdk.Modules.PairStatus input)
		{
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.PairStatusEnum> ();
		}
	}
}

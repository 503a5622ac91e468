/*
 * Converts the StreamingState from the Blegenericmodule models namespace into this module's
 * StreamingStateEnum by constant name.
 */
namespace Com.Belmerex.Sdk.Modules {
	public static class StreamingStateEnumExtensions {

		public static global::Com.Belmerex.Sdk.Modules.StreamingStateEnum ToEnum (this global::Com.Belmerex.Blegenericmodule.Models.StreamingState input)
		{
			return input.ToEnum<global::Com.Belmerex.Sdk.Modules.StreamingStateEnum> ();
		}
	}
}

/*
 * Converts a Java enum to the C# enum E by its constant name, with underscores dropped and case
 * ignored, so CONNECTED matches Connected. Null input or no match yields default(E), and a
 * non-enum E throws ArgumentException.
 */
namespace Com.Belmerex.Sdk.Modules {
	internal static class BelmerexEnumExtensions {

		public static E ToEnum<E> (this global::Java.Lang.Enum input) where E : struct, global::System.IConvertible
		{
			if (!typeof (E).IsEnum)
				throw new global::System.ArgumentException ("E must be an enumerated type");

			if (input == null)
				return default (E);

			var s = input?.Name ()?.Replace ("_", string.Empty);
			return global::System.Enum.TryParse (s, ignoreCase: true, out E e) ? e : default (E);
		}
	}
}

/*
 * Serves colours by name from a non-localized, region- and country-cross colors.json in the Colors
 * folder, whose model maps names to hex strings. HexString normalizes a hex string to a chosen
 * prefix. CssColor uses it to produce "#"-prefixed CSS strings, and ConvertHexString strips the
 * prefix and parses the digits into a long. The named properties index the model directly. The two
 * shadow colours use fixed literals instead of file data.
 */
using System.Collections.Generic;
using System.Globalization;
using Telriria.Providers.Base;

namespace Telriria.Providers
{
	public class ColorProvider : MyBaseProvider<Dictionary<string, string>>
	{
		private static readonly string COLORS_FILE_NAME = "colors.json";
		private static readonly string COLORS_FOLDER_NAME = "Colors";
		private static readonly bool LOCALIZED = false;

		public ColorProvider() : base(new ProviderConfig(RegionType.RegionCross, CountryType.CountryCross, LOCALIZED), COLORS_FOLDER_NAME, COLORS_FILE_NAME) { }

		public string CssColor(string name)
		{
			return HexString(HexColor(name), "#");
		}

		/// <summary>
		/// Strips one leading "0x" (any case) or "#", then adds the prefix. For example, "0xFF8800"
		/// with "#" gives "#FF8800". Without a prefix the input is returned unchanged, and null
		/// becomes "".
		/// </summary>
		public string HexString(string hex, string prefix = null)
		{
			if (hex != null && prefix != null)
			{
				if (hex.StartsWith("0x", System.StringComparison.OrdinalIgnoreCase))
					hex = hex.Substring(2);
				else if (hex.StartsWith("#", System.StringComparison.OrdinalIgnoreCase))
					hex = hex.Substring(1);
				hex = prefix + hex;
			}
			return hex ?? "";
		}

		/// <summary>
		/// Passing "" as prefix only strips: "#FF8800" becomes "FF8800", which parses to 16746496.
		/// Null gives 0. long.Parse throws FormatException on empty or non-hex text.
		/// </summary>
		public long ConvertHexString(string hex)
		{
			long v = 0;
			if (hex != null)
			{
				hex = HexString(hex, "");
				v = long.Parse(hex, NumberStyles.HexNumber);
			}
			return v;
		}

		/// <summary>
		/// An unknown or null name returns "" instead of throwing. CssColor then returns just "#",
		/// because "" is non-null and still gets the prefix.
		/// </summary>
		public string HexColor(string name)
		{
			if (name != null && Model.ContainsKey(name))
				return Model[name];
			return "";
		}

		/// <summary>
		/// These getters index Model directly, so a key missing from colors.json throws
		/// KeyNotFoundException instead of falling back as HexColor does.
		/// </summary>
		public long Color1 {
			get {
				return ConvertHexString(Model["Color1"]);
			}
		}

		public long Color2 {
			get {
				return ConvertHexString(Model["Color2"]);
			}
		}

		public long Color3 {
			get {
				return ConvertHexString(Model["Color3"]);
			}
		}

		public long Color4 {
			get {
				return ConvertHexString(Model["Color4"]);
			}
		}

		public long Color5 {
			get {
				return ConvertHexString(Model["Color5"]);
			}
		}

		public long Color6 {
			get {
				return ConvertHexString(Model["Color6"]);
			}
		}

		public long Color7 {
			get {
				return ConvertHexString(Model["Color7"]);
			}
		}

		public long Color8 {
			get {
				return ConvertHexString(Model["Color8"]);
			}
		}

		public long Color9 {
			get {
				return ConvertHexString(Model["Color9"]);
			}
		}

		public long Color10 {
			get {
				return ConvertHexString(Model["Color10"]);
			}
		}

		public long Color11 {
			get {
				return ConvertHexString(Model["Color11"]);
			}
		}

		public long Color12 {
			get {
				return ConvertHexString(Model["Color12"]);
			}
		}

		public long Color13 {
			get {
				return ConvertHexString(Model["Color13"]);
			}
		}

		public long Color14 {
			get {
				return ConvertHexString(Model["Color14"]);
			}
		}

		public long Color15 {
			get {
				return ConvertHexString(Model["Color15"]);
			}
		}

		public long Color16 {
			get {
				return ConvertHexString(Model["Color16"]);
			}
		}

		public long Color17 {
			get {
				return ConvertHexString(Model["Color17"]);
			}
		}

		public long Color18 {
			get {
				return ConvertHexString(Model["Color18"]);
			}
		}

		public long Color19 {
			get {
				return ConvertHexString(Model["Color19"]);
			}
		}

		public long ButtonInactive {
			get {
				return ConvertHexString(Model["ButtonInactive"]);
			}
		}

		public long White {
			get {
				return ConvertHexString(Model["White"]);
			}
		}

		public long Black {
			get {
				return ConvertHexString(Model["Black"]);
			}
		}

		/// <summary>
		/// This key is looked up in lower case, unlike the other keys.
		/// </summary>
		public long Black70 {
			get {
				return ConvertHexString(Model["black70"]);
			}
		}

		public long PlaceholderText {
			get {
				return ConvertHexString(Model["PlaceholderText"]);
			}
		}

		/// <summary>
		/// Fixed eight-digit literals that do not depend on colors.json.
		/// </summary>
		public long ShadowColor1{
			get
			{
				return ConvertHexString("33202d42");
			}
		}

		public long ShadowColor2{
			get
			{
				return ConvertHexString("100F2033");
			}
		}
	}
}

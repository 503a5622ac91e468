using System;
using System.Text.RegularExpressions;

namespace Model
{
    /// <summary>
    /// Decodes a product name into the product's properties. The name is dot-separated: brand,
    /// platform, price point, product code and extension references, e.g.
    /// "RS.P6.Top.BeBTE13DWHO.0.0". The product code is the project (Be), the form factor (BTE),
    /// the battery size (13), the microphones (D), wireless or not (W) and the device
    /// configuration (HO). Parts that are missing or unknown stay at their None value.
    /// </summary>
    public class ProductInformation
    {
        static readonly Regex ProductCode = new Regex(
            "^(?<project>[A-Z][a-z])(?<form>[A-Z]+)(?<battery>[0-9]+A?)(?<mic>[A-Z])(?<wireless>[WN])(?<config>[A-Z]{2})$");

        /// <summary>
        /// The price points in the order of every twelve-token family group of PricePointToken.
        /// </summary>
        const int PricePointsPerFamily = 12;

        /// <summary>
        /// The regular family's tokens come first: Top and its alias Prp, Pls and its alias Prm,
        /// then one token for each of the other price points.
        /// </summary>
        const int RegularTokens = 14;

        public ProductInformation(string productName)
        {
            string[] parts = (productName ?? "").Split('.', ' ');

            Brand = ParseBrand(parts[0]);
            if (parts.Length > 1)
            {
                Platform = ParsePlatform(parts[1]);
            }
            if (parts.Length > 2)
            {
                DecodePricePoint(Parse<PricePointToken>(parts[2]));
            }
            Match code = parts.Length > 3 ? ProductCode.Match(parts[3]) : Match.Empty;
            if (code.Success)
            {
                FormFactor = Parse<ProductInformationFormFactor>(code.Groups["form"].Value);
                BatterySize = Parse<ProductInformationBatterySize>("BAT" + code.Groups["battery"].Value);
                MicrophoneConfiguration = (ProductInformationMicrophoneConfiguration)Parse<MicrophoneConfigurationToken>(code.Groups["mic"].Value);
                DeviceConfiguration = (ProductInformationDeviceConfiguration)Parse<DeviceConfigurationToken>(code.Groups["config"].Value);
            }
            ExtensionRefB = parts.Length > 5 && TryParse(parts[5], out ExtensionToken _);
        }

        public ProductInformationBrand Brand { get; }

        public ProductInformationPlatform Platform { get; }

        public ProductInformationPricePoint PricePoint { get; private set; }

        public ProductInformationPricePointFamily PricePointFamily { get; private set; }

        public ProductInformationFormFactor FormFactor { get; }

        public ProductInformationBatterySize BatterySize { get; }

        public ProductInformationMicrophoneConfiguration MicrophoneConfiguration { get; }

        public ProductInformationDeviceConfiguration DeviceConfiguration { get; }

        /// <summary>
        /// True when the name carries a second extension reference (a letter A to O).
        /// </summary>
        public bool ExtensionRefB { get; }

        /// <summary>
        /// "RS" is the products' own brand; the other brands go by their names.
        /// </summary>
        static ProductInformationBrand ParseBrand(string token)
        {
            return token == "RS" ? ProductInformationBrand.CyveZo : Parse<ProductInformationBrand>(token);
        }

        static ProductInformationPlatform ParsePlatform(string token)
        {
            switch (token)
            {
                case "P4": return ProductInformationPlatform.Palpatine4;
                case "P5": return ProductInformationPlatform.Palpatine5;
                case "P6": return ProductInformationPlatform.Palpatine6;
                case "D1": return ProductInformationPlatform.Dooku1;
                default: return ProductInformationPlatform.None;
            }
        }

        /// <summary>
        /// Past the regular tokens, PricePointToken holds one group of twelve per family
        /// (Tinnitus, Pediatric, then the key account ones), each in price point order.
        /// </summary>
        void DecodePricePoint(PricePointToken token)
        {
            int index = (int)token;
            if (index == 0)
            {
                return;
            }
            if (index <= RegularTokens)
            {
                PricePointFamily = ProductInformationPricePointFamily.Regular;
                PricePoint = index <= 4 ? (ProductInformationPricePoint)((index + 1) / 2) : (ProductInformationPricePoint)(index - 2);
                return;
            }
            index -= RegularTokens + 1;
            PricePointFamily = (ProductInformationPricePointFamily)(index / PricePointsPerFamily + (int)ProductInformationPricePointFamily.Tinnitus);
            PricePoint = (ProductInformationPricePoint)(index % PricePointsPerFamily + 1);
        }

        static T Parse<T>(string token) where T : struct
        {
            return TryParse(token, out T value) ? value : default(T);
        }

        /// <summary>
        /// Takes the token by its name only; a number such as "0" names no token.
        /// </summary>
        static bool TryParse<T>(string token, out T value) where T : struct
        {
            value = default(T);
            return token.Length > 0 && char.IsLetter(token[0]) && Enum.TryParse(token, false, out value);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace Model
{
    /// <summary>
    /// Check whether device is supported on mobile depending on different parameters
    /// </summary>
    public class HearingInstrumentCheckerBase
    {
        /// <summary>
        /// Fixed tinnitus price points, checked independently of the JSON; the JSON list must also
        /// contain the price point, via IsPricePointSupported.
        /// </summary>
        private readonly List<ProductInformationPricePoint> TinitusPricePointList = new List<ProductInformationPricePoint>
        {
            ProductInformationPricePoint.TopSegment,
            ProductInformationPricePoint.PlusSegment,
            ProductInformationPricePoint.BasicSegment,
            ProductInformationPricePoint.BasicTop,
            ProductInformationPricePoint.BasicPlus,
            ProductInformationPricePoint.BasicLow,
            ProductInformationPricePoint.BasicBudget
        };

        /// <summary>
        /// Platforms allowed for tinnitus and sound enhancer regardless of the JSON; a platform
        /// must be in both this list and the JSON list.
        /// </summary>
        private readonly List<ProductInformationPlatform> AdvancedFeaturesPlatformList = new List<ProductInformationPlatform>
        {
            ProductInformationPlatform.Palpatine5,
            ProductInformationPlatform.Palpatine6,
            ProductInformationPlatform.Dooku1
        };

        private const ProductInformationPricePoint soundEnhancerPricePoint = ProductInformationPricePoint.TopSegment;

        /// <summary>
        /// Info from the HearingInstrument being connected to.
        /// </summary>
        public HearingInstrumentInfo HearingInstrumentInfo { get; set; }

        /// <summary>
        /// Returns if given hearing instrument info is supported
        /// </summary>
        /// <returns></returns>
        public bool IsHearingInstrumentSupported()
        {
            var hearingInstrumentInfo = HearingInstrumentInfo;
            // Private label and native brand instruments are gated by different JSON flags, so
            // only one of the two checks applies to a given instrument.
            var nativeBrancSupported = hearingInstrumentInfo.IsPrivateLabel() ? IsPrivateLabelHIsSupported() : IsNativeBrandHIsSupported();

            // Every condition must hold; HearingInstrumentInfo and the JSON data must both be set
            // beforehand, or the lookups fail.
            return IsPlatformSupported() && IsBrandSupported() && IsPricePointSupported() && nativeBrancSupported && IsModelNumberValid();
        }

        /// <summary>
        /// Checks if the given platforms is supported with given Json
        /// </summary>
        /// <returns></returns>
        public bool IsPlatformSupported()
        {
            return HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationPlatform.Contains(HearingInstrumentInfo.ProductInfo.Platform);
        }

        /// <summary>
        /// Checks if brand in json is Unknown or matches the brand of the hearing instrument
        /// </summary>
        /// <returns></returns>
        public bool IsBrandSupported()
        {
            var brand = HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationBrand;
            return brand == ProductInformationBrand.None || HearingInstrumentInfo.ProductInfo.Brand == brand;
        }             

        /// <summary>
        /// Check if price points is supported
        /// </summary>
        /// <returns></returns>
        public bool IsPricePointSupported()
        {
            var productInfo = HearingInstrumentInfo.ProductInfo;
            var pricePoint = productInfo.PricePoint;
            var platform = HearingInstrumentInfo.ProductInfo.Platform;
            var pricePointList = HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationPricePoint;
            // Palpatine4 at BasicSegment bypasses the JSON price point list entirely; support then
            // depends only on ExtensionRefB.
            if (platform == ProductInformationPlatform.Palpatine4 && pricePoint == ProductInformationPricePoint.BasicSegment)
            {
                return productInfo.ExtensionRefB;
            }
            return pricePointList.Contains(pricePoint);
        }

        /// <summary>
        /// Checks if native brand hearing instruments is supported with given Json
        /// </summary>
        /// <returns></returns>
        protected bool IsNativeBrandHIsSupported()
        {
            return HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.IsNativeBrandHIsSupported;
        }

        /// <summary>
        /// Checks if private label hearing instruments is supported with given Json
        /// </summary>
        /// <returns></returns>
        protected bool IsPrivateLabelHIsSupported()
        {
            // A blanket JSON flag allows every private label; otherwise only the listed ids pass,
            // and an empty list rejects all.
            if (HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.IsPrivateLabelHIsSupported) return true;

            foreach (int privateLabelId in HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.AllowedPrivateLabelId)
            {
                var instrumentInfo = HearingInstrumentInfo;
                if (instrumentInfo.PrivateLabelId == privateLabelId) return true;
            }

            return false;
        }
            
        /// <summary>
        /// Checks if sound enhancer feature is supported with given json.
        /// </summary>
        /// <returns></returns>
        public bool IsSoundEnhancerSupported()
        {
            // Sound enhancer requires TopSegment both in the JSON list and on the instrument, on
            // an advanced-features platform, and not a Sola.
            return  DefaultAdvancedFeaturesPlatformCheck() &&
                    IsPlatformSupported() && 
                    DefaultSoundEnhancerPricePointCheck() &&
                    IsPricePointSupported() &&               // compares identified price points with JSON's list
                    !IsSolaInstrument();                     // Sound enhancer is not supported on Sola
        }

        /// <summary>
        /// Checks if Tinnitus feature is supported with given json.
        /// </summary>
        /// <returns></returns>
        public bool IsTinnitusManagerSupported()
        {
            return  DefaultAdvancedFeaturesPlatformCheck() &&
                    IsPlatformSupported() && 
                    DefaultTinnitusManagerPricePointCheck() && 
                    IsPricePointSupported() && 
                    !IsSolaInstrument(); // Tinnitus is not supported on Sola
        }

        /// <summary>
        /// Checks if the given platforms is supported.
        /// </summary>
        /// <returns></returns>
        protected bool DefaultAdvancedFeaturesPlatformCheck()
        {
            // An instrument failing SanityCheck gets no advanced features, whatever its platform.
            if (!HearingInstrumentInfo.SanityCheck()) return false;
            
            var platform = HearingInstrumentInfo.ProductInfo.Platform;
            return AdvancedFeaturesPlatformList.Contains(platform);
        }

        /// <summary>
        /// Check whether price point is supported for sound enhancer.
        /// </summary>
        /// <returns></returns>
        protected bool DefaultSoundEnhancerPricePointCheck()
        {
            var pricePoint = HearingInstrumentInfo.ProductInfo.PricePoint;
            return HearingInstrumentCheckerJSON.HearingInstrumentCheckerData.ProductInformationPricePoint.Contains(soundEnhancerPricePoint) && pricePoint == soundEnhancerPricePoint;
        }


        ///<summary>
        /// Determines if the instrument is a Sola instrument
        /// </summary>
        public bool IsSolaInstrument()
        {
            // Sola is recognised only on Palpatine5 with KeyAccountRegular family and a model
            // number starting with "so" in any case; a null model number here would throw.
            if (HearingInstrumentInfo.ProductInfo.Platform == ProductInformationPlatform.Palpatine5)
            {
                var productInfo = HearingInstrumentInfo;
                if (productInfo.ProductInfo.PricePointFamily == ProductInformationPricePointFamily.KeyAccountRegular)
                {
                    return productInfo.ModelNumber.ToLower().StartsWith("so", StringComparison.OrdinalIgnoreCase);
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if tinnitus price point include this price point.
        /// </summary>
        /// <returns></returns>
        protected bool DefaultTinnitusManagerPricePointCheck()
        {
            ProductInformationPricePoint pricePoint = HearingInstrumentInfo.ProductInfo.PricePoint;
            return TinitusPricePointList.Contains(pricePoint);
        }

        /// <summary>
        /// Check model number is valid or not
        /// checks if model ends with "-xa"
        /// </summary>
        /// <returns></returns>
        public bool IsModelNumberValid()
        {
            // A missing or empty model number counts as valid; only a "-xa" suffix, in any case,
            // is rejected.
            var isValid = true;
            if(!string.IsNullOrEmpty(HearingInstrumentInfo.ModelNumber))
            {
                isValid = !HearingInstrumentInfo.ModelNumber.EndsWith("-xa", StringComparison.OrdinalIgnoreCase);
            }
            
            return isValid;
        }
    }
}

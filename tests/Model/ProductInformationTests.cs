/*
 * Checks how HearingInstrumentInfo turns its DeviceName into ProductInfo fields, and how the
 * instrument checker accepts or rejects an instrument against a loaded connectivity list. Info
 * builds a default info with a chosen device name, model number and private label, the three
 * inputs these tests vary.
 */
using Model;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Model
{
    [Collection("Android host")]
    public class ProductInformationTests
    {
        /// <summary>
        /// The default model number is one the checker test accepts, and the private label defaults
        /// to 0, so each test changes only what it checks.
        /// </summary>
        static HearingInstrumentInfo Info(string deviceName, string modelNumber = "LT977-DW", ushort privateLabelId = 0)
        {
            var info = HearingInstrumentInfo.Default();
            info.DeviceName = deviceName;
            info.ModelNumber = modelNumber;
            info.PrivateLabelId = privateLabelId;
            return info;
        }

        [Fact]
        public void TheDeviceNameIsDecodedIntoTheProduct()
        {
            // A well-formed dot-separated name: every decoded field is pinned, and ExtensionRefB
            // comes out false for it.
            var product = Info("RS.P6.Top.BeBTE13DWHO.0.0").ProductInfo;

            Assert.Equal(ProductInformationBrand.CyveZo, product.Brand);
            Assert.Equal(ProductInformationPlatform.Palpatine6, product.Platform);
            Assert.Equal(ProductInformationPricePoint.TopSegment, product.PricePoint);
            Assert.Equal(ProductInformationPricePointFamily.Regular, product.PricePointFamily);
            Assert.Equal(ProductInformationFormFactor.BTE, product.FormFactor);
            Assert.Equal(ProductInformationBatterySize.BAT13, product.BatterySize);
            Assert.Equal(ProductInformationMicrophoneConfiguration.Dual, product.MicrophoneConfiguration);
            Assert.Equal(ProductInformationDeviceConfiguration.HighOpen, product.DeviceConfiguration);
            Assert.False(product.ExtensionRefB);
        }

        /// <summary>
        /// Each row pins the price point and family read from the name, and whether extension B is
        /// set.
        /// </summary>
        [Theory]
        [InlineData("Obrirex.D1.TGL.LoMRIE10AQNEC.0.B", ProductInformationPricePoint.BudgetBudgetLow, ProductInformationPricePointFamily.Tinnitus, true)]
        [InlineData("RS.P5.SPB.SyITE45SWLO.0.0", ProductInformationPricePoint.BasicSegment, ProductInformationPricePointFamily.KeyAccountPediatric, false)]
        public void PricePointTokensNameTheirFamily(string name, ProductInformationPricePoint pricePoint, ProductInformationPricePointFamily family, bool extensionB)
        {
            var product = Info(name).ProductInfo;

            Assert.Equal(pricePoint, product.PricePoint);
            Assert.Equal(family, product.PricePointFamily);
            Assert.Equal(extensionB, product.ExtensionRefB);
        }

        /// <summary>
        /// An empty name, a name without the dotted layout, and a dotted name with unknown tokens
        /// must all leave platform, price point and battery at their none values instead of
        /// throwing.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("CyveZo 961 029610")]
        [InlineData("RS.P9.Xyz.bad")]
        public void WhatIsNotAProductNameLeavesTheProductUnknown(string name)
        {
            var product = Info(name).ProductInfo;

            Assert.Equal(ProductInformationPlatform.None, product.Platform);
            Assert.Equal(ProductInformationPricePoint.None, product.PricePoint);
            Assert.Equal(ProductInformationBatterySize.BATNone, product.BatterySize);
        }

        [Fact]
        public void TheCheckerAcceptsOnlyListedProducts()
        {
            // Loads a list that allows only platform Palpatine6, price point TopSegment and
            // private label 15, with native brand instruments supported.
            HearingInstrumentCheckerJSON.LoadHearingInstrumentCheckerJson(JsonConvert.DeserializeObject<Connectivity>(@"{
                ""ProductInformationPlatform"": [ ""Palpatine6"" ], ""ProductInformationPricePoint"": [ ""TopSegment"" ],
                ""AllowedPrivateLabelId"": [ 15 ], ""ProductInformationBrand"": ""None"", ""IsNativeBrandHIsSupported"": true }"));
            // A new checker for each call, so only the info differs between the asserts.
            bool Supported(HearingInstrumentInfo info) => new HearingInstrumentCheckerBase { HearingInstrumentInfo = info }.IsHearingInstrumentSupported();

            // Private label 0 passes next to the listed 15, while 16 fails. A model number with a
            // different suffix fails, and so does a name with a different platform token or a
            // different price point token and the rest unchanged.
            Assert.True(Supported(Info("RS.P6.Top.BeBTE13DWHO.0.0")));
            Assert.True(Supported(Info("RS.P6.Top.BeBTE13DWHO.0.0", privateLabelId: 15)));
            Assert.False(Supported(Info("RS.P6.Top.BeBTE13DWHO.0.0", privateLabelId: 16)));
            Assert.False(Supported(Info("RS.P6.Top.BeBTE13DWHO.0.0", "LT977-xa")));
            Assert.False(Supported(Info("RS.P5.Top.BeBTE13DWHO.0.0")));
            Assert.False(Supported(Info("RS.P6.Pls.BeBTE13DWHO.0.0")));
        }
    }
}

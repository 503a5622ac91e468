/*
 * Builds the component section of an analytics payload for Newtonsoft.Json, where every null
 * property is left out of the JSON. Build fills only the program part. Its settings string is
 * produced only on the Control Center and Personal Program pages, by reading the paired device
 * from the SDK singleton and joining volume and feature codes, and is null on every other page.
 * The other component properties stay null unless set elsewhere, so they are omitted.
 */
using Telriria.AdobeAnalytics.Request;
using Telriria.NavigationModel;
using Newtonsoft.Json;

namespace Telriria.AdobeAnalytics
{
    public class Component
    {
        [JsonProperty("program", NullValueHandling = NullValueHandling.Ignore)]
        public Program program { get; set; }

        [JsonProperty("searchTool", NullValueHandling = NullValueHandling.Ignore)]
        public SearchTool SearchTool { get; set; }

        [JsonProperty("filterTool", NullValueHandling = NullValueHandling.Ignore)]
        public FilterTool FilterTool { get; set; }

        [JsonProperty("storeLocator", NullValueHandling = NullValueHandling.Ignore)]
        public StoreLocator StoreLocator { get; set; }

        [JsonProperty("bookAnAppointmentForm", NullValueHandling = NullValueHandling.Ignore)]
        public BookAnAppointment BookAnAppointmentForm { get; set; }

        [JsonProperty("bookAnAppointmentOnline", NullValueHandling = NullValueHandling.Ignore)]
        public BookAnAppointment BookAnAppointmentOnline { get; set; }

        [JsonProperty("hearingTest", NullValueHandling = NullValueHandling.Ignore)]
        public HearingTest HearingTest { get; set; }

        /// <summary>
        /// A null descriptor is allowed. It leaves settings null, so the program object serialises
        /// as an empty object.
        /// </summary>
        internal static Component Build(NavigationDescriptor navigationDescriptor = null)
        {
            var data = new Component();
            data.program = Program.Build(navigationDescriptor);
            return data;
        }

        public class Program
        {
            [JsonProperty("settings", NullValueHandling = NullValueHandling.Ignore)]
            public string settings { get; set; }

            internal static Program Build(NavigationDescriptor navigationDescriptor)
            {
                var value = new Program();
                // With a null descriptor both lifted comparisons are false, so no SDK access
                // happens on any other page.
                value.settings = (navigationDescriptor?.PageId == (long)PageIds.ControlCenter || navigationDescriptor?.PageId == (long)PageIds.PersonalProgram) ? GetSettings(navigationDescriptor) : null;
                return value;
            }

            /// <summary>
            /// The result has four pipe-separated slots: volumes, speech focus, wind then noise,
            /// and the bass-middle-treble value. For example, left 5 and right 6 with speech Clear,
            /// wind Off, noise Mild and no bass-middle-treble gives L5R6|C|W0NML|, and a program
            /// with none of these features gives L5R6|||. The method returns null when no device is
            /// paired or the device has no active program.
            /// </summary>
            private static string GetSettings(NavigationDescriptor navigationDescriptor)
            {
                var aidDevice = SdkManager.SDKManager.Instance.PairedDevice;
                string settings = null;
                if (aidDevice != null)
                {
                    var program = aidDevice.ActiveProgram;
                    // A missing side yields null, which concatenation treats as empty, so a
                    // right-only device gives just R6.
                    var left = aidDevice.HasLeft ? "L" + aidDevice.LeftVolume.ToString() : null;
                    var right = aidDevice.HasRight ? "R" + aidDevice.RightVolume.ToString() : null;

                    if (program != null)
                    {
                        var noise = program.HasNoiseReduction ? "N" + TraslateFeature(program.GetFeature(SdkManager.FeatureType.Noise)) : null;
                        var wind = program.HasWindReduction ? "W" + TraslateFeature(program.GetFeature(SdkManager.FeatureType.Wind)) : null;
                        var bmt = program.HasBassMiddleTreble ? program.BassMiddleTrebleVolume.ToString() : null;
                        var seech = program.HasSpeechFocus ? TraslateFeature(program.GetFeature(SdkManager.FeatureType.SpeechFocus)) : null;
                        // settings starts as null, and += with a string treats null as empty, so
                        // the first append yields just left plus right.
                        settings += left + right;
                        settings += "|" + seech;
                        settings += "|" + wind + noise;
                        settings += "|" + bmt;
                    }

                }
                return settings;

            }

            /// <summary>
            /// Maps a feature value to a short code, and any value not listed gives an empty
            /// string. Some values share a code (Mild and MildWind both give ML, Speech and Strong
            /// both give S), so a code alone does not identify the value.
            /// </summary>
            private static string TraslateFeature(SdkManager.IFeature feature)
            {
                var settings = "";
                switch (feature.Value)
                {
                    case SdkManager.FeatureValue.Standard:
                        settings = "O";
                        break;
                    case SdkManager.FeatureValue.MildWind:
                        settings = "ML";
                        break;
                    case SdkManager.FeatureValue.MediumWind:
                        settings = "MD";
                        break;
                    case SdkManager.FeatureValue.Clear:
                        settings = "C";
                        break;
                    case SdkManager.FeatureValue.Speech:
                        settings = "S";
                        break;
                    case SdkManager.FeatureValue.Off:
                        // Off maps to the digit zero, not the letter O used for Standard.
                        settings = "0";
                        break;
                    case SdkManager.FeatureValue.Mild:
                        settings = "ML";
                        break;
                    case SdkManager.FeatureValue.Medium:
                        settings = "ME";
                        break;
                    case SdkManager.FeatureValue.Strong:
                        settings = "S";
                        break;
                    case SdkManager.FeatureValue.Double:
                        settings = "N";
                        break;
                    case SdkManager.FeatureValue.Omnidirectional:
                        settings = "ME";
                        break;
                    case SdkManager.FeatureValue.Directional:
                        settings = "W";
                        break;
                    case SdkManager.FeatureValue.Adaptive:
                        settings = "A";
                        break;
                    default:
                        break;
                }

                return settings;
            }
        }
    }
}

/*
 * Registers the platform manufacturer with the SDK. In Init it puts Android-backed factories for
 * pairing, BLE and persistence into the Singleton registry, then builds the hearing model. The
 * hearing model receives a fixed JSON demo description and the demo-program callback passed to
 * Init. Pairing work goes to a GnPairer created on first access of DevicePairer. Register is the
 * static entry point that hands a new instance to Manufacturer.Register.
 */
using Android.App;
using Common;
using Model;
using BLE;
using BLE.Droid;
using Persistence;
using Persistence.Droid;
using SdkManager;

namespace Dranoza.Sdk
{
    [global::Android.Runtime.Preserve]
    public class GnManufacturer : BaseGnManufacturer
    {
        private IDevicePairer _Pairer;

        /// <summary>
        /// The hearing-model factory's first argument is the literal true and cloud use is fixed
        /// on, regardless of what runningInDevice holds.
        /// </summary>
        protected override void Init(bool runningInDevice, GetDemoModeProgramName action)
        {
            bool useCloud = true;
            var context = Application.Context;

            // The pairing, BLE and persistence factories are registered ahead of the hearing-model
            // factory, each built with the application context.
            Singleton.Set<IPairingProvider>(new PairingProviderFactory());
            Singleton.Set<IBLEManager>(new BLEDroidManagerFactory(context));
            Singleton.Set<IPersistenceManager>(new PersistenceDroidManagerFactory(context));
            // JSON demo description with a version number and one demo instrument with its list of
            // demo programs. Each program has an index, a fitted flag and a name, and some add
            // features, a category or an accessory type. It is passed to the hearing-model factory
            // unchanged as a string.
            string valueFromTornevikManager =  "{  \"Version\": 7,   \"DemoHearingInstrumentDescriptor\": {    \"ModelNumber\": \"LT977-DW\",    \"DeviceId\": 17891584,    \"DeviceName\": \"RS.P6.Top.BeBTE13DWHO.0.0\",    \"DefaultAttenuation\": 170,     \"DemoProgramDescriptors\": [      {        \"Index\": 0,        \"IsFitted\": true,        \"EnvironmentId\": 1,        \"InputMode\": 15,        \"Name\": \"All-Around\",        \"StandardFeatures\": {          \"Tsg.LowpassCutoffFrequency\": \"5000Hz\",          \"Tsg.HighpassCutoffFrequency\": \"500Hz\",          \"Tsg.AmplitudeModulationAttenuation\": \"Moderate\",          \"Tsg.NaturalSound\": \"Off\"        }      },      {        \"Index\": 1,        \"IsFitted\": true,        \"EnvironmentId\": 2,        \"InputMode\": 10,        \"Name\": \"Restaurant\",        \"StandardFeatures\": {          \"Pnr.Mode\": \"Medium\",          \"Directionality.BeamwidthLevel\": \"ABWA Dynamic\",          \"Directionality.BandsplitLevel\": \"Medium\",          \"Tsg.LowpassCutoffFrequency\": \"5000Hz\",          \"Tsg.HighpassCutoffFrequency\": \"500Hz\",          \"Tsg.AmplitudeModulationAttenuation\": \"Off\",          \"Tsg.NaturalSound\": \"Idyllic beach-Left\"        }      },      {        \"Index\": 2,        \"IsFitted\": true,        \"EnvironmentId\": 4,        \"InputMode\": 8,        \"Name\": \"Outdoor\",        \"StandardFeatures\": {          \"Pnr.Mode\": \"Medium\",          \"WindNoiseReduction\": \"Mild\"        }      },      {        \"Index\": 3,        \"IsFitted\": true,        \"EnvironmentId\": 3,        \"InputMode\": 8,        \"Name\": \"Music\",        \"StandardFeatures\": {          \"Pnr.Mode\": \"Off\",        }      },      {        \"Index\": 5,        \"IsFitted\": true,        \"Name\": \"PhoneNow\",        \"Category\": 200,      },      {        \"Index\": 6,        \"IsFitted\": true,        \"Name\": \"TV\",        \"AccessoryType\": 1,      },      {        \"Index\": 7,        \"IsFitted\": true,        \"Name\": \"TV\",        \"AccessoryType\": 3,      },      {        \"Index\": 8,        \"IsFitted\": true,        \"Name\": \"Multi Mic\",        \"AccessoryType\": 4,      },      {        \"Index\": 9,        \"IsFitted\": true,        \"Name\": \"iPhone\",      },      {        \"Index\": 10,        \"IsFitted\": true,        \"Name\": \"PhoneClip+\",      }    ]  }}";

            Singleton.Set<IHearingModel>(new HearingModelFactory(true,
                                                      useCloud,
                                                      valueFromTornevikManager,
                                                      action,
                                                      new HearingInstrumentCheckerFactory()));
        }

        public override bool IsHAFromBTSettingsRemovalSupported => true;

        public override MfiType MfiSupportType => MfiType.NATIVE;

        /// <summary>
        /// The pairer is created on the first read and reused for every later read.
        /// </summary>
        public override IDevicePairer DevicePairer => _Pairer ?? (_Pairer = new GnPairer());

        /// <summary>
        /// Carries the same linker-preserve attribute as the class; it hides any base Register and
        /// passes a fresh instance to Manufacturer.Register.
        /// </summary>
        [global::Android.Runtime.Preserve]
        public static new void Register() => Manufacturer.Register(new GnManufacturer());
    }
}

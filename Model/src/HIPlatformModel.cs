/*
 * Defines concrete pipes that convert between device properties and HearingInstrument fields, and
 * a static registry that dispatches to them in both directions. From device to model,
 * PipeToModelInstrument finds the pipe by the property's runtime type, sets that pipe's bit in a
 * per-instrument BitVector, calls InvokeValueChanged through reflection and then clears the bit.
 * From model to device, PipeToPhysicalInstrument finds the pipe by model property name and calls
 * InvokeApplyValue only while that bit is clear, so a model change raised while a device value is
 * being piped in is not written back. All tables and bit vectors are shared static state filled
 * once by the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using BLE.HI;
using Common;
using Persistence;
using System.Linq;
using Nito.AsyncEx;

namespace Model
{
    /// <summary>
    /// Each endpoint has n number of bits. In order to invoke physical writes once, you should
    /// send in changes as a batch...
    /// </summary>
    public class HIMicrophoneAttenuationPipe : HIPlatformInstrumentPipe<GNMicAttenuation>
    {
        /// <summary>
        /// This name is the key under which HearingInstrument.MicrophoneVolume changes reach
        /// ApplyValue.
        /// </summary>
        public override string[] ModelProperties => new[] { nameof(HearingInstrument.MicrophoneVolume) };

        public override void ValueChanged(GNMicAttenuation property, HearingInstrument instrument)
        {
            byte attenuation = property.GetAttenuation();
            byte programIndex = property.GetProgramIndex();
            // Attenuation 0 becomes a muted Volume; e.g. a device report of 0 for program 2 stores
            // Volume(0, muted) under program 2, while 5 stores an unmuted volume of 5.
            instrument.SetMicrophoneVolumeForProgram((ProgramIndex)programIndex, new Volume(attenuation, attenuation == 0));
        }

        public override async Task ApplyValue(GNMicAttenuation property, HearingInstrument instrument)
        {
            Volume vol = instrument.MicrophoneVolume;
            // Mute is sent as attenuation 0, the reverse of ValueChanged; e.g. a muted volume of 7
            // writes 0, an unmuted one writes 7.
            int attenuation = vol.Muted ? 0 : vol.CurrentVolume;
            // The write is skipped when the device already holds the value, so an echoed change
            // causes no device write.
            if (property.GetAttenuation() != attenuation)
                await property.SetAttenuation((byte)attenuation);
        }
    }

    /// <summary>
    /// Same mapping as the microphone pipe, applied to DeviceVolume and the stream attenuation
    /// property.
    /// </summary>
    public class HIStreamAttenuationPipe : HIPlatformInstrumentPipe<GNStreamAttenuation>
    {
        public override string[] ModelProperties => new[] { nameof(HearingInstrument.DeviceVolume) };

        public override void ValueChanged(GNStreamAttenuation property, HearingInstrument instrument)
        {
            byte attenuation = property.GetAttenuation();
            byte programIndex = property.GetProgramIndex();
            instrument.SetDeviceVolumeForProgram((ProgramIndex)programIndex, new Volume(attenuation, attenuation == 0));
        }

        public override async Task ApplyValue(GNStreamAttenuation property, HearingInstrument instrument)
        {
            Volume vol = instrument.DeviceVolume;
            int attenuation = vol.Muted ? 0 : vol.CurrentVolume;
            if (property.GetAttenuation() != attenuation)
                await property.SetAttenuation((byte)attenuation);
        }
    }

    public class HIGainDataPipe : HIPlatformInstrumentPipe<GNGainData>
    {
        public override string[] ModelProperties => new[] { nameof(HearingInstrument.GainInfo) };
        /// <summary>
        /// Both types are registered as keys for this one pipe, so either kind of gain property
        /// reported by the device is routed here.
        /// </summary>
        public override Type[] InstrumentProperties => new[] { typeof(GNGainData), typeof(GNGainDataP6) };

        public override void ValueChanged(GNGainData property, HearingInstrument instrument)
        {
            instrument.SetGainInfo(property.GetGainInfo().ToModel(), false);
        }

        public override async Task ApplyValue(GNGainData property, HearingInstrument instrument)
        {
            GainInfoBLE gainInfo = instrument.GainInfo.ToBLE();
            if (property.GetGainInfo() != gainInfo)
                await property.SetGainInfo(gainInfo);
        }
    }

    public class HIStandardFeaturesPipe : HIPlatformInstrumentPipe<GNAllStdFeatures>
    {
        /// <summary>
        /// With no model property names this pipe is never reached from PipeToPhysicalInstrument,
        /// only from the device side.
        /// </summary>
        public override string[] ModelProperties => new string[] { };

        public override Task ApplyValue(GNAllStdFeatures property, HearingInstrument instrument)
        {
            // Returns an already completed task, so applying does nothing for this property.
            return Task.FromResult(default(object));
        }

        public override void ValueChanged(GNAllStdFeatures property, HearingInstrument instrument)
        {
            StandardFeaturesBLE[] std = property.GetAllStdFeatures();
            // Features are assigned by position: entry i goes to AllPrograms[i]. More entries than
            // programs, or a slot that is not a Program, ends in an exception that
            // InvokeValueChanged catches.
            int i = 0;
            foreach (var p in std)
                (instrument.AllPrograms[i++] as Program).SetStandardFeatures(new StandardFeatures(p));
        }
    }

    public class HIAvailableProgramsPipe : HIPlatformInstrumentPipe<GNAvailablePrograms>
    {
        /// <summary>
        /// No model property names, so only device-side changes pass through this pipe.
        /// </summary>
        public override string[] ModelProperties => new string[] { };

        public override void ValueChanged(GNAvailablePrograms property, HearingInstrument instrument)
        {
            BitVector vec = property.GetAvailablePrograms();
            // The device's bit vector of available programs is handed to the instrument unchanged.
            instrument.ApplyAvailablePrograms(vec);
        }

        public override Task ApplyValue(GNAvailablePrograms property, HearingInstrument instrument)
        {
            return Task.FromResult(default(object));
        }
    }

    /// <summary>
    /// A HI platform pipe is necessary to handle the flow of properties from the platform devices (Android/iOS),
    /// to "HearingInstrument" model object.
    /// </summary>
    public static class HIPlatformPiping
    {
        /// <summary>
        /// Maps each device property type to its pipe; a pipe with several InstrumentProperties
        /// appears under each, and a type claimed by two pipes makes Add throw inside the static
        /// constructor.
        /// </summary>
        static private Dictionary<Type, object> pipes = new Dictionary<Type, object>();
        /// <summary>
        /// Maps model property names to pipes for PipeToPhysicalInstrument.
        /// </summary>
        static private Dictionary<string, object> physicalPipes = new Dictionary<string, object>();

        /// <summary>
        /// Caches the found InvokeValueChanged method per device property type, so the reflection
        /// search runs once per type.
        /// </summary>
        static private Dictionary<Type, MethodInfo> valueChangedMethodMap = new Dictionary<Type, MethodInfo>();
        /// <summary>
        /// One BitVector per instrument UUID with one bit per registered pipe; a set bit means that
        /// pipe is pushing a device value into the model.
        /// </summary>
        static private Dictionary<string, BitVector> updateFlagMap = new Dictionary<string, BitVector>();
        /// <summary>
        /// Same caching as valueChangedMethodMap, keyed by model property name instead.
        /// </summary>
        static private Dictionary<string, MethodInfo> applyChangedMethodMap = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// Pipe to registration order; the same number is stored in the pipe's Index.
        /// </summary>
        static private Dictionary<object, int> propertyToIndex = new Dictionary<object, int>();
        /// <summary>
        /// After the static constructor this equals the number of registered pipes and sizes every
        /// new BitVector.
        /// </summary>
        static private int lastPipeIndex = 0;

        /// <summary>
        /// Registration order fixes the bit indices: the first pipe gets bit 0 and the fourteenth
        /// gets bit 13.
        /// </summary>
        static HIPlatformPiping()
        {
            Register(new HIAvailableProgramsPipe());
            Register(new HIBatteryPipe());
            Register(new HICurrentActiveProgramPipe());
            Register(new HIGainDataPipe());
            Register(new HIAttenuationDefaults());
            Register(new HILedPipe());
            Register(new HIMelodyPipe());
            Register(new HIMicrophoneAttenuationPipe());
            Register(new HIStandardFeaturePipe());
            Register(new HIStandardFeaturesPipe());
            Register(new HIStatePipe());
            Register(new HIStreamAttenuationPipe());
            Register(new HIStreamStatusPipe());
            Register(new HIStreamTypePipe());
        }

        static private void Register<T>(HIPlatformInstrumentPipe<T> pipe) where T : class, IHIProperty
        {
            foreach (var property in pipe.InstrumentProperties)
                pipes.Add(property, pipe);
            foreach (string str in pipe.ModelProperties)
                physicalPipes.Add(str, pipe);
            // With 3 pipes already registered, this pipe is stored as 3, lastPipeIndex becomes 4
            // and Index is set to 4 - 1 = 3.
            propertyToIndex.Add(pipe, lastPipeIndex++);
            pipe.Index = lastPipeIndex - 1;
        }

        static internal void PipeToModelInstrument(IPlatformHolder root, IHIProperty property, HearingInstrument instrument)
        {
            {
                if (pipes.TryGetValue(property.GetType(), out var pipe))
                {
                    var bitVector = GetBitVectorForInstrument(instrument);
                    int bitIndex = propertyToIndex[pipe];
                    // The gate bit stays set for the whole synchronous call below, blocking apply
                    // calls for this pipe on this instrument.
                    bitVector[bitIndex] = true;

                    if (!valueChangedMethodMap.TryGetValue(property.GetType(), out var method))
                    {
                        // The method is found by name among the pipe's runtime methods and the
                        // first match is cached for this property type.
                        foreach (var method2 in pipe.GetType().GetRuntimeMethods())
                        {
                            if (method2.Name == nameof(HIPlatformInstrumentPipe<IHIProperty>.InvokeValueChanged))
                            {
                                method = method2;
                                valueChangedMethodMap.Add(property.GetType(), method);
                                break;
                            }
                        }
                    }

                    // When the method exists, InvokeValueChanged itself refreshes the holder's
                    // cached bytes; the else branch does only that refresh.
                    if (method != null)
                        method?.Invoke(pipe, new object[] { root, property, instrument });
                    else
                    {
                        var r = root.LookupProperty(property.GetType());
                        r?.ValueChanged();
                    }

                    // Only the synchronous part of the pipe's ValueChanged runs under the gate;
                    // work after an await inside it runs with the bit already cleared.
                    bitVector[bitIndex] = false;
                }
                else
                {
                    // Properties with no registered pipe still get their cached bytes refreshed in
                    // the holder tree.
                    var r = root.LookupProperty(property.GetType());
                    r?.ValueChanged();
                }
            }
        }

        /// <summary>
        /// Communicate changes in value to instrument that doesn't have a corresponding physical endpoint
        /// </summary>
        /// <param name="platform"></param>
        /// <param name="instrument"></param>
        /// <param name="property"></param>
        static internal void PipeToPhysicalInstrument(IHIPlatform platform, HearingInstrument instrument, string property)
        {
            // Model property names with no pipe are ignored.
            if (physicalPipes.TryGetValue(property, out var pipe))
            {
                var bitVector = GetBitVectorForInstrument(instrument);
                int bitIndex = propertyToIndex[pipe];

                // Check to see if operation is gated by a receving ValueChanged
                if (!bitVector[bitIndex])
                {
                    // Cached per model property name, so two names mapped to the same pipe each do
                    // their own search once.
                    if (!applyChangedMethodMap.TryGetValue(property, out var method))
                    {
                        foreach (var method2 in pipe.GetType().GetRuntimeMethods())
                        {
                            if (method2.Name == nameof(HIPlatformInstrumentPipe<IHIProperty>.InvokeApplyValue))
                            {
                                method = method2;
                                applyChangedMethodMap.Add(property, method);
                                break;
                            }
                        }
                    }

                    // InvokeApplyValue is async void, so this returns before the device write
                    // completes and its exceptions stay inside that method.
                    method?.Invoke(pipe, new object[] { platform, instrument });
                }
            }
        }

        static internal BitVector GetBitVectorForInstrument(HearingInstrument instrument)
        {
            if (!updateFlagMap.TryGetValue(instrument.UUID, out var bitVector))
            {
                // Created on first use per UUID, sized to the pipe count; instruments with the
                // same UUID share one set of gates.
                bitVector = new BitVector(lastPipeIndex);
                updateFlagMap.Add(instrument.UUID, bitVector);
            }
            return bitVector;
        }
    }
}

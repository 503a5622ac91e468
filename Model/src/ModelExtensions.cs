/*
 * Converts gain settings between the model GainInfo and GainInfoBLE in both directions, choosing
 * the short form of bass, treble and one cutoff selector when IsP4P5 is set and otherwise the full
 * form with middle band, two crossover selectors and gain handles. It also finds a method by name
 * and parameter types.
 */
using Nito.AsyncEx;
using System;
using System.Linq;
using System.Reflection;
using BLE.HI;

namespace Model
{
    public static class ModelExtensions
    {
        public static BLE.HI.GainInfoBLE ToBLE(this GainInfo gain)
        {
            // Model values are narrowed by casts: bass, middle and treble to sbyte, selectors to
            // byte.
            if (gain.IsP4P5)
                return new BLE.HI.GainInfoBLE((sbyte)gain.Bass, (sbyte)gain.Treble, (byte)gain.CutoffFrequencySelector);
            else
                return new BLE.HI.GainInfoBLE((sbyte)gain.Bass, (sbyte)gain.Middle, (sbyte)gain.Treble, (byte)gain.CrossoverFrequencyLowSelector, (byte)gain.CrossoverFrequencyHighSelector, gain.GainHandles.ToArray());
        }

        public static GainInfo ToModel(this BLE.HI.GainInfoBLE gainInfoBLE)
        {
            // The selector bytes are cast straight into the model's selector enums without
            // checking that the value is defined.
            if (gainInfoBLE.IsP4P5)
                return new GainInfo(
                    gainInfoBLE.Bass,
                    gainInfoBLE.Treble,
                    (GainInfo.CutoffFrequencySelectorType)gainInfoBLE.CutoffFrequencySelector
                );
            else
                return new GainInfo(
                    gainInfoBLE.Bass,
                    gainInfoBLE.Middle,
                    gainInfoBLE.Treble,
                    (GainInfo.CrossoverFrequencySelectorType)gainInfoBLE.CrossoverFrequencyLowSelector,
                    (GainInfo.CrossoverFrequencySelectorType)gainInfoBLE.CrossoverFrequencyHighSelector,
                    gainInfoBLE.GainHandles.ToList()
                );
        }

        public static void Log(this object all, string logString) { }
        public static void LogD(this object all, string logString) { }

        // This is really written for Android - they are stripping away some of the reflection methods that are used
        public static MethodInfo GetRuntimeMethodsExt(this Type type, string name, params Type[] types)
        {
            // Parameters are compared by simple type name, not full type, and in order; the first
            // match is returned, or null when no method matches.
            return (from ele in type.GetRuntimeMethods().Where(ele => ele.Name.Equals(name))
                let param = ele.GetParameters()
                where param.Length == types.Length &&
                      param.Select(p => p.ParameterType.Name).SequenceEqual(types.Select(t => t.Name))
                select ele).FirstOrDefault();
        }
    }
}

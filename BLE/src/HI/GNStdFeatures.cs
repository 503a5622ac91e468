/*
 * Tracks standard feature settings. A read builds a StandardFeaturesBLE from an 8- or 9-byte
 * payload and caches it. A write caches the given value and sends it, with the current program
 * number placed first when IsD1 is true.
 */
using System;
using System.Threading.Tasks;

namespace BLE.HI
{
    public class GNStdFeatures : PlatformProperty
    {
        private StandardFeaturesBLE? lastKnownValue = null;

        public StandardFeaturesBLE? GetLastKnownStdFeatures()
        {
            // Other lengths leave the previous cached value, which is null before the first valid
            // read or set.
            if (Data != null && (Data.Length == 8 || Data.Length == 9))
            {
                lastKnownValue = new StandardFeaturesBLE(Data);
            }
            return lastKnownValue;
        }

        public override string ToString()
        {
            StandardFeaturesBLE? stdFeatures = GetLastKnownStdFeatures();

            // Without a cached value the local stdFeatures is null as well, so the method returns
            // before using it.
            if (!lastKnownValue.HasValue)
                return "N/A";

            // A ninth column header, F9, is added only for the IsD1 form.
            return "F1 F2 F3 F4 F5 F6 F7 F8" + ((this.lastKnownValue.Value.IsD1) ? " F9":"")+ "\n" + stdFeatures.ToString();
        }

        public async Task SetStdFeatures(StandardFeaturesBLE stdFeatures)
        {
            this.lastKnownValue = stdFeatures;

            if (stdFeatures.IsD1)
            {
                // For IsD1, the payload is the active program byte followed by the features; with
                // 8 features that makes 9 bytes.
                byte[] data = new byte[stdFeatures.NbOfStandardFeatures + 1]; // +1 for the program number
                GNCurrentActiveProgram currentActiveProgram = await this.platform.Get<GNCurrentActiveProgram>();
                data[0] = currentActiveProgram.GetCurrentActiveProgram();
                Array.Copy(stdFeatures.StandardFeaturesArray, 0, data, 1, stdFeatures.NbOfStandardFeatures);
                await Write(data);
            }
            else
                await Write(stdFeatures.StandardFeaturesArray);
        }
    }


}

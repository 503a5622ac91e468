/*
 * Reads and writes an attenuation value in one of two layouts, chosen by the length of the
 * last-read Data. The one-byte layout holds only the attenuation; the two-byte layout holds a
 * program index followed by the attenuation. In the two-byte layout, the program byte always comes
 * from the GNCurrentActiveProgram property, which is fetched from the platform on first need and
 * then cached.
 */
using System;
using System.Threading.Tasks;

namespace BLE.HI
{
    public class AttenuationProperty : PlatformProperty {
        GNCurrentActiveProgram currentProgram;

        public byte GetAttenuation() {

            if (Data != null && Data.Length != 0) {
                if (Data.Length == 2) // P6
                    return Data[1];

                return Data[0]; // P5
            }

            return 0;
        }

        /// <summary>
        /// The layout follows the cached Data, so before any read Data is null and the one-byte
        /// form is sent.
        /// </summary>
        public async Task SetAttenuation(byte attenuation) {
            if (currentProgram == null)
                currentProgram = await platform.Get<BLE.HI.GNCurrentActiveProgram>();

            if (Data != null && Data.Length == 2) // P6
            { 
                await Write(new byte[] { currentProgram.GetCurrentActiveProgram(), attenuation });
            }
            else {
                await Write(new byte[] { attenuation });
            }

        }

        /// <summary>
        /// Loads the program property before reading, so later synchronous calls such as
        /// GetProgramIndex usually find it cached.
        /// </summary>
        public override async Task<byte[]> InternalRead() {
            if (currentProgram == null)
                currentProgram = await platform.Get<BLE.HI.GNCurrentActiveProgram>();

            return await base.InternalRead();
        }

        public byte GetProgramIndex() {
            if (Data != null && Data.Length == 2) // P6
                return Data[0];

            if (currentProgram == null)
                currentProgram = platform.Get<BLE.HI.GNCurrentActiveProgram>().Result;

            return currentProgram.GetCurrentActiveProgram();
        }

        public override string ToString() {
            return GetAttenuation().ToString();
        }

        public override async Task Write(byte[] data) {

            if (Data != null && Data.Length == 2) // P6
            {
                if (currentProgram == null)
                    currentProgram = await platform.Get<BLE.HI.GNCurrentActiveProgram>(); 
                    
                // Overwrites the first byte of the caller's array with the current program, so the
                // array passed in is modified.
                data[0] = currentProgram.GetCurrentActiveProgram();
            }

            await base.Write(data);
        }

        public override async Task InternalWrite(byte[] data) {

            // Compares against the cached Data so that an identical value is not sent again. Other
            // lengths, or a null argument, always go through.
            if (data != null && Data != null) {
                // P5
                if (data.Length == 1 && Data.Length == 1 && data[0] == Data[0])
                    return;

                // P6
                if (data.Length == 2 && Data.Length == 2 && data[0] == Data[0] && data[1] == Data[1])
                    return;
            }

            await base.InternalWrite(data);
        }
    }
}

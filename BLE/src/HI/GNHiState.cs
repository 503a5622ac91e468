/*
 * Decodes a one-byte status as five named flags held in bitPattern. State builds a new BitVector
 * from bitPattern on each access, and each flag property reads one index of it, in the order of
 * the labels.
 */
using System;
using System.Threading.Tasks;
using Common;

namespace BLE.HI {
    public class GNHiState : PlatformProperty {
        private BitVector bitPattern = new BitVector(new byte[1], 5, new string[] {"Host conn", "In charg.", "Fit allow", "Streaming", "In DFU"});
        
        public async Task<BitVector> ReadPattern() {
            await this.Read();
            return this.State;
        }
        
        public BitVector State {
            get { return new BitVector(this.bitPattern); }
        }
        
        public override byte[] Data {
            get {
                return base.Data;
            }

            internal set {
                // Only a one-byte value rewraps the flags; PlatformProperty.Read and DataChanged
                // assign Data, so both reach this setter, while values of other lengths are stored
                // but leave the previous flags in place.
                if ((value != null) && (value.Length == 1)) {
                    this.bitPattern.Wrap(value);
                }

                base.Data = value;
            }
        }

        public bool HostConnected {
            get { return this.State[0]; }
        }

        public bool InCharger {
            get { return this.State[1]; }
        }

        public bool FittingEnabled {
            get { return this.State[2]; }
        }

        public bool StreamingAudio {
            get { return this.State[3]; }
        }

        public bool InDFUMode {
            get { return this.State[4]; }
        }

        public override string ToString() {
            return this.State.ToString();
        }
    }
}

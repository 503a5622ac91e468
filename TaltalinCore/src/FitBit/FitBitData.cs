/*
 * Holds the received fit-bit packages; OperationTimeCounter is the last package's counter, or null
 * when FitBitPackages is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Taltalin.Core.FitBit
{
    public class FitBitData
    {
        public IEnumerable<FitBitPackage> FitBitPackages { get; set; }

        public int? OperationTimeCounter
        {
            get { return FitBitPackages?.Last().OperationTimeCounter; }
        }
    }
}

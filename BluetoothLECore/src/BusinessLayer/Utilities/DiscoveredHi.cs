/*
 * Holds one HI's ear side, name, id, monaural flag, GUID list and signal strengths, set once by
 * the constructor and exposed as public mutable fields.
 */
using System.Collections.Generic;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Utilities
{
    public class DiscoveredHi
    {
        public EnumEarSide EarSide;
        public string HiName;
        public int Id;
        public bool IsMonaural;
        public IList<string> Guids;
        /// <summary>
        /// Signal strength keyed by ear side; the dictionary passed in is stored as given.
        /// </summary>
        public IDictionary<EnumEarSide, int> RssiSignalStrengths;

        public DiscoveredHi(EnumEarSide earSide, string hiName, int id, bool isMonaural, IList<string> guids, IDictionary<EnumEarSide, int> rssiSignalStrengths)
        {
            EarSide = earSide;
            HiName = hiName;
            Id = id;
            IsMonaural = isMonaural;
            Guids = guids;
            RssiSignalStrengths = rssiSignalStrengths;
        }
    }
}

/*
 * A plain data holder for one connectable entry: the constructor sets every field in one step (id,
 * own and partner ids, ear side, name, guid and RSSI signal strength), and all fields stay public
 * and writable afterwards.
 */
namespace BluetoothLE.Droid.ApplicationLayer.Uitilities
{
    using Configuration = Foundation.Core.BusinessLayer.Configuration;

    public class ConnectableHi
    {
        public string Guid;
        public string HiId;
        public string HiName;
        public int Id;
        public string PartnerHiId;
        public int RssiSignalStrength;

        public Configuration.EnumEarSide EarSide;

        public ConnectableHi(int id, string hiId, string partnerHiId, Configuration.EnumEarSide earSide, string hiName,
            string guid, int rssiSignalStrength)
        {
            Id = id;
            HiId = hiId;
            PartnerHiId = partnerHiId;
            EarSide = earSide;
            HiName = hiName;
            Guid = guid;
            RssiSignalStrength = rssiSignalStrength;
        }
    }
}

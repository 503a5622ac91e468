using System.Globalization;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Utilities;

namespace Foundation.Core.BusinessLayer.Manager
{
    /// <summary>
    /// Keeps each ear's acoustic pairing address in the platform's shared preferences, one key
    /// per ear (by its number); an empty value means none is kept.
    /// </summary>
    public class SharedPairingChannel : ISharedPairingChannel
    {
        private const string KeyPrefix = "SharedPairingId_";

        private readonly ISharedPreference _sharedPreference;

        public SharedPairingChannel(ISharedPreference sharedPreference)
        {
            _sharedPreference = sharedPreference;
        }

        public void SavePairingId(int pairingId, EnumEarSide earSide)
        {
            _sharedPreference.SetString(KeyPrefix + (int)earSide, ((byte)pairingId).ToString(CultureInfo.InvariantCulture));
        }

        public byte GetPairingId(EnumEarSide earSide)
        {
            return byte.TryParse(_sharedPreference.GetString(KeyPrefix + (int)earSide), out var pairingId) ? pairingId : (byte)0;
        }

        public bool IsPairingIdExists(EnumEarSide earSide)
        {
            return !string.IsNullOrEmpty(_sharedPreference.GetString(KeyPrefix + (int)earSide));
        }
    }
}

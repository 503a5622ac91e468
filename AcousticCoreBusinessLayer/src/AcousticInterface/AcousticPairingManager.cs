/*
 * Builds a one-byte pairing address from a random low part, 0 to 14, plus the configured app brand
 * times 16 in the high part. Pair does nothing.
 */
#region

using System;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;

#endregion

namespace Acoustic.Core.BusinessLayer.AcousticInterface
{
    public class AcousticPairingManager : IAcousticPairingManager
    {
        #region Member Variables

        private readonly IFoundationConfigurationManager _configurationManager;

        #endregion

        #region Constructor

        public AcousticPairingManager(IFoundationConfigurationManager configManager)
        {
            _configurationManager = configManager;
        }

        #endregion

        #region Public and Internal Methods

        public void Pair()
        {}

        public byte GetPairingAddress()
        {
            // The upper bound of Next is exclusive, so 15 is never drawn.
            var pairingAddress = new Random().Next(0, 15);
            return GetBrandedPairingAddress((byte) pairingAddress);
        }

        #endregion

        #region Private Methods

        private byte GetBrandedPairingAddress(byte addr)
        {
            var brand = _configurationManager.AppBrand;
            // For example, brand 2 and addr 5 give 5 + 32 = 37 (0x25); a sum above 255 wraps in
            // the byte cast.
            return (byte) (addr + (byte) brand*16);
        }

        #endregion
    }
}

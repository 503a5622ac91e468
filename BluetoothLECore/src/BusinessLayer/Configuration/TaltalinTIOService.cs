/*
 * UUID strings for a TIO service: a protocol choice plus credit and data characteristics, each as
 * a Tx and Rx pair.
 */
namespace BluetoothLE.Core.BusinessLayer.Configuration
{
    public static class TaltalinTioService
    {
        public const string ProtocolChoice = "8B82CD2D-0F0C-40BB-B422-3770FA72A864";

        public const string CreditsTx = "8B82A76F-0F0C-40BB-B422-3770FA72A864";
        public const string CreditsRx = "8B82F3B9-0F0C-40BB-B422-3770FA72A864";

        public const string DataTx = "8B82B999-0F0C-40BB-B422-3770FA72A864";
        public const string DataRx = "8B822409-0F0C-40BB-B422-3770FA72A864";

        /// <summary>
        /// This and FitBit4Hearing are plain text labels, not in UUID form.
        /// </summary>
        public const string ConfigFile = "CONFIGURATION-FILE";

        public const string FitBit4Hearing = "FIT-BIT-FOR-HEARING";
    }
}

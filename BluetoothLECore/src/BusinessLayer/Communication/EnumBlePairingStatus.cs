/*
 * Lists the outcomes a pairing attempt can report for Hi devices, from phone radio state through
 * discovery, bonding, connection, validation and authentication checks to a final pairing result.
 * The Pair methods of IBleDeviceAccess, IAndroidPairingManager and IBlePairingManager return it.
 */
namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public enum EnumBlePairingStatus
    {
        /// <summary>
        /// No member has an explicit value, so FlightModeOn is 0 and each later member is one more,
        /// e.g. PairingSuccess is 27. Adding a member anywhere but the end renumbers every member
        /// after it.
        /// </summary>
        FlightModeOn,
        BluetoothOff,
        HiDiscoveySuccess,
        HiDiscoveyFailed,
        HiDiscoveryCountExceded,
        HiBondingFailed,
        HiConnectFailed,
        HiConnectSuccess,
        SameEarSideConnected,
        InvalidHiPairConnected,
        HiValidationFailed,
        HiValidationSuccess,
        ConfigFileIsValid,
        ConfigFileIsInValid,
        CrcAuthenticationFailed,
        CrcAuthenticationSuccess,
        BrandAuthenticationFailed,
        BrandAuthenticationSuccess,
        AcousticPairingFailed,
        AcousticPairingSuccess,
        ConfigMergeFailed,
        ActiveProgramInfoReadFailed,
        NotificationRegistrationFailed,
        PairingTimeOut,
        PairingCancelled,
        PairingInProgress,
        PairingFailed,
        PairingSuccess,
        FirmwareValidationFailed,
        FirmwareValidationSuccess,
        NeutralBrandAuthenticationSucess,
        NeutralBrandAuthenticationFailed,
        NeutralHi,
        QuanotixFlashHi,
        HIPairingFail,
        HIConnectionFail,
        HIPairingOrConnectionFail,
    }
}

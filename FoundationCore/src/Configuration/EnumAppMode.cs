namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Mode the application runs in. Talrotro is the connected Bluetooth LE mode (also named
    /// CONNECTED and New), Acoustic controls the hearing instruments by tones. A command may carry
    /// its own mode, which the command processor uses instead of the configured one.
    /// </summary>
    public enum EnumAppMode
    {
        None = 0,
        Default,
        Start,
        Pairing,
        Talrotro,
        Acoustic,
        BleOff,
        Demo,
        OnlyPreview,
        Mono,
        E_APP_Normal,
        ModeMaintainAssist,
        ClinicalMode,
        TinnitusAcousticPairing,

        PAIRING = Pairing,
        CONNECTED = Talrotro,
        New = Talrotro
    }
}

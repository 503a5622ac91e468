namespace CyveZo.XPlatform.CloudCommonData
{
    /// <summary>
    /// The patient's answer to a consent and the state the cloud reports for it. TIMEOUT means no
    /// answer yet, ACCEPT and STOP are what the app sends; the others are what the service reports.
    /// </summary>
    public enum ConsentStatus
    {
        TIMEOUT = 0,
        ACCEPT = 1,
        STOP = 2,
        NotAccepted = 3,
        WaitingForDocumentResponse = 4,
        InconsistentState = 5,
        ClinicIsRequested = 6,
        Accepted = 7
    }

    public enum RFTStatus
    {
        New = 0,
        Downloaded = 1,
        Applied = 2,
        Rejected = 3
    }

    public enum RSRStatus
    {
        New = 0,
        InProgress = 1,
        Completed = 2,
        Cancelled = 3
    }

    /// <summary>
    /// The kind of client a licence is issued to.
    /// </summary>
    public enum ClientID
    {
        Unknown = 0,
        MobileApp = 1
    }

    public enum Platform
    {
        Unknown = 0,
        Android = 1,
        iPhoneOS = 2
    }

    /// <summary>
    /// The steps of a remote firmware update that the app reports for a hearing instrument.
    /// </summary>
    public enum RFUStatus
    {
        Available = 0,
        PatientStartUpdate = 1,
        PatientFinishedUpdate = 2
    }

    public enum RemotePackageDataTypeRFU
    {
        NewFirmware = 0,
        OldFirmware = 1
    }

    public enum RemotePackageDataTypeRSR
    {
        Generic = 0,
        Specific = 1
    }

    public enum RemotePackageDataTypeContent
    {
        ADL = 0,
        DHR = 1,
        MyUsage = 2
    }
}

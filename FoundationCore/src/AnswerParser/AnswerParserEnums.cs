namespace Foundation.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// How the hearing instruments are being paired; it names the step a configuration parser is
    /// asked for (reading one file over Bluetooth LE, or merging the files of a pair).
    /// </summary>
    public enum PairingType
    {
        Normal = 0,
        BluetoothLE,
        TrueWirelessStereo
    }

    public enum EnumConfigFileMergeStatus
    {
        ConfigFilesMergedSuccessfully = 0,
        NoConfigFile,
        BrandMismatch,
        ProgramMismatch,

        MergeSucessful = ConfigFilesMergedSuccessfully
    }
}

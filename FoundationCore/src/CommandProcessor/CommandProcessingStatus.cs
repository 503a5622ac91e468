namespace Foundation.Core.BusinessLayer.CommandProcessor
{
    /// <summary>
    /// How the processing of a command ended. None means nothing to report yet.
    /// </summary>
    public enum CommandProcessingStatus
    {
        None = 0,
        ProcessFinished,
        InProcess,
        BluetoothError
    }
}

namespace BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser
{
    /// <summary>
    /// Turns the active program info answer of one firmware generation into the consumer model.
    /// </summary>
    public interface IActiveProgramInfoParser
    {
        DataStructures.ActiveProgramInfo.ActiveProgramInfo ParseActiveProgramInfo(byte[] answerData);
    }
}

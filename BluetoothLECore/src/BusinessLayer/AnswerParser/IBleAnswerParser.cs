namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// Parses a characteristic's answer by the characteristic UUID. The result's type depends on
    /// the characteristic (a string, an int, a bonded device …), so callers take it as they need it.
    /// </summary>
    public interface IBleAnswerParser
    {
        dynamic Parse(string uuid, byte[] answerData);
    }
}

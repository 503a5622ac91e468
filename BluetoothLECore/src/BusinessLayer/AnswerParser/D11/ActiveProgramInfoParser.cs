/*
 * The D11 parser reuses the D10 version-5 active program parser unchanged and adds no members.
 */
namespace BluetoothLE.Core.BusinessLayer.AnswerParser.D11
{
    public class ActiveProgramInfoParser: global::BluetoothLE.Core.BusinessLayer.AnswerParser.ActiveProgramInfoParser.D10.V5.ActiveProgramInfoParser
    {
        public ActiveProgramInfoParser()
        {
        }
    }
}

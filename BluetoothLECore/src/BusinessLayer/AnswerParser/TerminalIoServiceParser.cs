/*
 * Parses answers from a terminal I/O service, with each method taking raw bytes and returning an
 * object. The protocol choice becomes an integer, while FB4H data is handed to the shared
 * Fb4HParser.
 */
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    public class TerminalIoServiceParser
    {
        private const string LogTag = "TerminalIoServiceParser";

        private readonly AnswerParserUtils _answerParserUtils;
        private readonly Fb4HParser _fb4HParser;

        public TerminalIoServiceParser(AnswerParserUtils answerParserUtils, Fb4HParser fb4HParser)
        {
            _answerParserUtils = answerParserUtils;
            _fb4HParser = fb4HParser;
        }

        public object ParseProtocolChoice(byte[] answerData)
        {
            try
            {
                // The conversion result is cast to int and boxed, so callers must unbox it as int.
                // Only an AnswerParserException from the conversion is rewrapped.
                var protocolChoice = (int) _answerParserUtils.ByteArrayToInt(answerData);
                Log.Message(string.Format("{0} ParseProtocolChoice =  {1}", LogTag, protocolChoice));
                return protocolChoice;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseProtocolChoice() throwed an AnswerParserException", e);
            }
        }

        public object ParseConfigFile(byte[] answerData)
        {
            try
            {
                return null;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseConfigFile() throwed an AnswerParserException", e);
            }
        }

        public object ParseFb4H(byte[] answerData)
        {
            try
            {
                return _fb4HParser.ParseFb4H(answerData);
            }
            catch (System.Exception e)
            {
                // Every exception is caught here, so Fb4HParser's own AnswerParserException
                // arrives wrapped one more level, with this class's message outermost.
                throw new AnswerParserException("ParseFb4H() throwed an AnswerParserException", e);
            }
        }
    }
}

/*
 * Turns a battery-level answer into an int rounded up to the next multiple of ten. The injected
 * AnswerParserUtils does the byte conversion, and the result is logged and returned boxed as
 * object. Returning object lets the method sit in BleAnswerParser's table of byte[]-to-object
 * parsers, keyed by the battery-level UUID.
 */
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    public class BatteryServiceParser
    {
        #region Constants

        private const string LogTag = "BatteryServiceParser";

        #endregion

        #region Members

        private readonly AnswerParserUtils _answerParserUtils;

        #endregion

        #region Construction

        public BatteryServiceParser(AnswerParserUtils answerParserUtils)
        {
            this._answerParserUtils = answerParserUtils;
        }

        #endregion

        #region IAnswerParser

        public object ParseBatteryLevel(byte[] answerData)
        {
            try
            {
               // Only an AnswerParserException from the conversion is caught and wrapped; any
               // other exception leaves this method unchanged.
               int BatteryLevel = this._answerParserUtils.ByteArrayToInt(answerData);
                // Rounds up to the next multiple of ten; exact tens stay, for example 47 gives 50
                // and 50 stays 50. 100 stays 100.
                if(BatteryLevel%10!=0)
                {
                    BatteryLevel = ((BatteryLevel / 10) + 1) * 10;
                }
                Log.Message(string.Format("{0} BatteryLevel {1}", LogTag, BatteryLevel));

                return BatteryLevel;
            }
            catch (AnswerParserException asException)
            {
                throw new AnswerParserException("ParseDeviceName() throwed an AnswerParserException", asException);
            }
        }

        #endregion
    }
}

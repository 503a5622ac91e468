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
               // The level is expected as a percentage.
               int BatteryLevel = this._answerParserUtils.ByteArrayToInt(answerData);
                // Rounds up to the next multiple of ten. Exact tens also go up when the tens digit
                // is 3, 5 or 7, for example 47 gives 50, 50 gives 60 and 40 stays 40. 100 stays
                // 100.
                if((BatteryLevel%10!=0)||(BatteryLevel/10==5)||(BatteryLevel/10==3)||(BatteryLevel / 10 == 7))
                {
                    BatteryLevel = ((BatteryLevel / 10) + 1) * 10;
                }
                Log.Message(string.Format("{0} BatteryLevel {1}", LogTag, BatteryLevel));

                return BatteryLevel;
            }
            catch (AnswerParserException asException)
            {
                // The message names ParseDeviceName even though it is thrown from the battery
                // parser.
                throw new AnswerParserException("ParseDeviceName() throwed an AnswerParserException", asException);
            }
        }

        #endregion
    }
}

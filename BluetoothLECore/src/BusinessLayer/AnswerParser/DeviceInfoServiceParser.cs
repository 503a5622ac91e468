/*
 * Turns raw characteristic values from a device-information service into strings. Each of the
 * seven public methods decodes its byte array with the shared string conversion, logs the result
 * under this class's tag, and returns it typed as object, so all share one byte-array-to-object
 * shape. Only AnswerParserException is caught; it is rethrown wrapped, with the failing method's
 * name in the message, while any other exception type escapes unchanged.
 */
using Foundation.Core.BusinessLayer.AnswerParser;
using Foundation.Core.BusinessLayer.Logger;

namespace BluetoothLE.Core.BusinessLayer.AnswerParser
{
    public class DeviceInfoServiceParser
    {
        private const string LogTag = "DeviceInfoServiceParser";

        /// <summary>
        /// This shared decoder is supplied by the constructor and every parse method depends on it.
        /// A null here surfaces as a NullReferenceException, which the AnswerParserException
        /// handlers do not catch.
        /// </summary>
        private readonly AnswerParserUtils _answerParserUtils;

        public DeviceInfoServiceParser(AnswerParserUtils answerParserUtils)
        {
            _answerParserUtils = answerParserUtils;
        }

        /// <summary>
        /// Returns the decoded string boxed as object, so callers must cast it back to string. The
        /// decoded text is logged verbatim, so whatever the device reports ends up in the log.
        /// </summary>
        public object ParseDeviceName(byte[] answerData)
        {
            try
            {
                string deviceName = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} deviceName {1}", LogTag, deviceName));
                return deviceName;
            }
            catch (AnswerParserException e)
            {
                // Wrapping keeps the original exception as InnerException, so the decoding
                // failure's details stay reachable while the message names this method.
                throw new AnswerParserException("ParseDeviceName() throwed an AnswerParserException", e);
            }
        }

        public object ParseManufacturerName(byte[] answerData)
        {
            try
            {
                string manufacturerName = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} manufacturerName {1}", LogTag, manufacturerName));
                return manufacturerName;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseManufacturerName() throwed an AnswerParserException", e);
            }
        }

        public object ParseModelName(byte[] answerData)
        {
            try
            {
                string modelName = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} modelName {1}", LogTag, modelName));
                return modelName;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseModelName() throwed an AnswerParserException", e);
            }
        }

        /// <summary>
        /// Follows the same decode, log and rewrap sequence as the device name; only the log label
        /// and the exception message differ.
        /// </summary>
        public object ParseHardwareRevision(byte[] answerData)
        {
            try
            {
                string hardwareRevision = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} hardwareRevision {1}", LogTag, hardwareRevision));
                return hardwareRevision;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseHardwareRevision() throwed an AnswerParserException", e);
            }
        }

        public object ParseFirmwareRevision(byte[] answerData)
        {
            try
            {
                string firmwareRevision = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} firmwareRevision {1}", LogTag, firmwareRevision));
                return firmwareRevision;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseFirmwareRevision() throwed an AnswerParserException", e);
            }
        }

        public object ParseSoftwareRevision(byte[] answerData)
        {
            try
            {
                string softwareRevision = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} softwareRevision {1}", LogTag, softwareRevision));
                return softwareRevision;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseSoftwareRevision() throwed an AnswerParserException", e);
            }
        }

        /// <summary>
        /// The serial number is handled as plain text like the other fields, and this method does
        /// no trimming or validation before returning it.
        /// </summary>
        public object ParseSerialNumber(byte[] answerData)
        {
            try
            {
                string serialNumber = _answerParserUtils.ByteArrayToString(answerData);
                Log.Message(string.Format("{0} serialNumber {1}", LogTag, serialNumber));
                return serialNumber;
            }
            catch (AnswerParserException e)
            {
                throw new AnswerParserException("ParseSerialNumber() throwed an AnswerParserException", e);
            }
        }
    }
}

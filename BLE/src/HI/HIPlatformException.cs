/*
 * Exception for a device error that carries a one-byte code. ErrorMessage turns known codes into
 * text through the private constants, and ToString joins both, e.g. code 0x82 gives ErrorCode=130,
 * ErrorMessage=Resource busy.
 */
namespace BLE.HI
{
    using System;

    public class HIPlatformException : BLEDeviceException
    {
        /// <summary>
        /// Only the device goes to the base constructor; the code is kept here and the text is
        /// built on demand by ErrorMessage.
        /// </summary>
        public HIPlatformException(IBLEDevice device, byte error) : base(device)
        {
            this.errorCode = error;
        }

        /// <summary>
        /// The error code of the Platform Exception
        /// </summary>
        private const byte ErrorInvalidHandle = 0x01;
        /// <summary>
        /// The constants are private, so callers see only ErrorCode and the text from ErrorMessage.
        /// </summary>
        private const byte ErrorReadNotPermitted = 0x02;
        private const byte ErrorWriteNotPermitted = 0x03;
        private const byte ErrorInvalidPDU = 0x04;
        private const byte ErrorCommandNotRecognized = 0x06;
        private const byte ErrorInvalidOffset = 0x07;
        private const byte ErrorTooManyErrorsBufferOverflow = 0x09;
        private const byte ErrorInvalidAttributeValueLength = 0x0D;
        private const byte ErrorChallengeMustBeTaken = 0x81;
        private const byte ErrorResourceBusy = 0x82;

        private byte errorCode;

        public byte ErrorCode
        {
            get
            {
                return this.errorCode;
            }
        }

        public string ErrorMessage
        {
            get
            {
                switch (errorCode)
                {
                    case ErrorInvalidHandle:
                        return "Invalid handle";
                    case ErrorReadNotPermitted:
                        return "Read not permitted";
                    case ErrorWriteNotPermitted:
                        return "Write not permitted";
                    case ErrorInvalidPDU:
                        return "Invalid PDU";
                    case ErrorCommandNotRecognized:
                        return "Command not recognized";
                    case ErrorInvalidOffset:
                        return "Invalid offset";
                    case ErrorTooManyErrorsBufferOverflow:
                        return "Too many errors - buffer overflow";
                    case ErrorInvalidAttributeValueLength:
                        return "Attribute value length";
                    case ErrorChallengeMustBeTaken:
                        return "Challenge must be taken";
                    case ErrorResourceBusy:
                        return "Resource busy";
                }
                // Unmapped codes, e.g. 0x05, 0x08, 0x0A to 0x0C or 0x80, print in decimal, so 0x0A
                // gives Undefined error 10.
                return string.Format("Undefined error {0}", errorCode);
            }
        }

        /// <summary>
        /// The code prints in decimal, e.g. 0x0D as 13.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ErrorCode={0}, ErrorMessage={1}", this.ErrorCode, this.ErrorMessage);
        }
    }
}

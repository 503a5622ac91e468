using System;

namespace Foundation.Core.BusinessLayer.AnswerParser
{
    /// <summary>
    /// An answer of the hearing instrument could not be parsed.
    /// </summary>
    public class AnswerParserException : Exception
    {
        public AnswerParserException(string message) : base(message)
        {
        }

        public AnswerParserException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

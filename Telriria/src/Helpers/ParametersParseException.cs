/*
 * Exception type with only a parameterless constructor, carrying no custom message or data.
 */
using System;
namespace Telriria.Helpers
{
    public class ParametersParseException : Exception
    {
        public ParametersParseException() : base()
        {
        }
    }
}

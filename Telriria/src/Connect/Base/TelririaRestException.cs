/*
 * Adds to RestException an ErrorCode taken from the response's X-OnAir-Error header.
 */
using System;
using System.Linq;
using System.Net.Http;

namespace Telriria.Connect.Base
{
    public class TelririaRestException : RestException
    {
        public TelririaRestException(string message, HttpResponseMessage response) : base(message, response)
        {
        }

        public TelririaRestException(string message, HttpResponseMessage response, Exception innerException) : base(message, response, innerException)
        {
        }

        public string ErrorCode
        {
            get
            {
                try
                {
                    // GetValues throws when the header is absent, and the catch turns that into
                    // null; a missing response also gives null.
                    var errorList = Response?.Headers?.GetValues("X-OnAir-Error");
                    // The first header value is cut at its first '-' and trimmed, so "E42 - Not
                    // found" gives "E42".
                    return errorList?.ElementAtOrDefault(0)?.Split('-')?.FirstOrDefault()?.Trim();
                }
                catch (Exception)
                {

                    return null;
                }
            }
        }

    }
}

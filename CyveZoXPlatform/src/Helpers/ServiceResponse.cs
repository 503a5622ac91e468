using System;
using System.Collections.Generic;
using System.Net;

namespace CyveZo.XPlatform.Helpers
{
    /// <summary>
    /// Base of the cloud's reply bodies: the status and, on failure, the error codes with their
    /// messages.
    /// </summary>
    public class BaseResponse
    {
        public HttpStatusCode StatusCode { get; set; } = HttpStatusCode.OK;
        public string Message { get; set; }
        public Dictionary<string, string> Errors { get; set; }
    }

    public class ServiceResponse : BaseResponse
    {
        public bool IsSuccess()
        {
            return (int)StatusCode >= 200 && (int)StatusCode < 300 && (Errors == null || Errors.Count == 0);
        }
    }

    /// <summary>
    /// A failed cloud call: the HTTP status and the error codes the service sent (e.g. SEC_05).
    /// </summary>
    public class ServiceException : Exception
    {
        public ServiceException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
        public Dictionary<string, string> Errors { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// A REST exchange that gave no usable answer (for example a login without a token).
    /// </summary>
    public class HttpHelpersRestException : Exception
    {
        public HttpHelpersRestException(string message) : base(message)
        {
        }
    }
}

/*
 * Exception subclass that adds no members; its three constructors pass an optional message and
 * inner exception straight to Exception.
 */
using System;

namespace BluetoothLE.Core.BusinessLayer.DataFetchingService
{
    public class DataFetchingException : Exception
    {
        public DataFetchingException()
        {
        }

        public DataFetchingException(string message)
            : base(message)
        {
        }

        public DataFetchingException(string messge, Exception exception)
            : base(messge, exception)
        {
        }
    }
}

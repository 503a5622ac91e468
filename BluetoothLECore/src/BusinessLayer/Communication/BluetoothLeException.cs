/*
 * Exception type that BleAdapter uses to wrap library and argument failures; the two-argument
 * constructor keeps the original failure as InnerException.
 */
using Autofac.Core;
using System;

namespace BluetoothLE.Core.BusinessLayer.Communication
{
    public class BluetoothLeException : Exception
    {
        public BluetoothLeException()
        { }

        public BluetoothLeException(string message)
            : base(message)
        {

        }

        public BluetoothLeException(string messge, Exception exception)
            : base(messge, exception)
        {

        }
    }
}

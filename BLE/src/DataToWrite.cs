/*
 * Callback producing the bytes for the IBLECharacteristics.Write overload that takes a data
 * source.
 */
using System;

namespace BLE
{
    public delegate Byte[] DataToWrite();
}

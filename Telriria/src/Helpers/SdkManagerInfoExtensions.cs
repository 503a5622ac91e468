/*
 * Gives ManufacturerName for display as its text form in upper case, using the invariant culture.
 */
using System;
using SdkManager;

namespace Telriria.Helpers
{
    public static class SdkManagerInfoExtensions
    {
        public static string GetDisplayManufacturerName(this Info info)
        {
            return info.ManufacturerName.ToString().ToUpperInvariant();
        }
    }
}

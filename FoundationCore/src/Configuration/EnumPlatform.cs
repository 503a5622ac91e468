/*
 * Droid, Ios and IOs are alias spellings that share the Android and iOS values.
 */
namespace Foundation.Core.BusinessLayer.Configuration
{
    public enum EnumPlatform
    {
        Unknown = 0,
        Android,
        iOS,

        Droid = Android,
        Ios = iOS,
        IOs = iOS
    }
}

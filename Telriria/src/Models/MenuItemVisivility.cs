/*
 * Menu item visibility conditions: Always, or based on pairing, account, languages, Rfu and
 * hearing-aid type.
 */
namespace Telriria.Models
{
    public enum MenuItemVisivility
    {
        Always,
        HasMultiLanguages,
        Paired,
        NeverPaired,
        AccountSaved,
        AccountNotSaved,
        RfuEnabled,
        UndefinedHearingAidType
    }
}

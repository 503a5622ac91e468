namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// User interface language; Default follows the device. Several callers name the same language
    /// differently, those spellings are the same member.
    /// </summary>
    public enum EnumLanguage
    {
        Default = 0,
        English,
        German,
        French,
        Italian,
        Spanish,
        Dutch,
        Danish,
        Swedish,
        NorwegianBokmål,
        Finnish,
        Polish,
        Czech,
        Hungarian,
        Portuguese,
        Russian,
        Turkish,
        Japanese,
        Korean,
        SimplifiedChinese,
        TraditionalChinese,
        Hindi,

        en_GB = English,
        Netherlands = Dutch,
        Norwegian = NorwegianBokmål,
        ChineseS = SimplifiedChinese,
        ChineseT = TraditionalChinese
    }
}

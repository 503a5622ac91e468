/*
 * Loads a caller-named rule-engine file from the region- and country-dependent, non-localized
 * ruleEngine folder, keeping its model as an untyped object.
 */
namespace Telriria.Providers
{
    using System;
    using Telriria.Providers.Base;
    

    public class RuleProvider : MyBaseProvider<object>
    {
        static readonly string FOLDER_NAME = "ruleEngine";
        static readonly bool LOCALIZED = false;

        public StaticNavigationType Type { get; set; }

        public RuleProvider(string fileName) : 
            base(new ProviderConfig(RegionType.RegionDependent, CountryType.CountryDependent, LOCALIZED), FOLDER_NAME, fileName)
        {
        }
    }
}

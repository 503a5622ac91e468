namespace Telriria.Providers.Base
{
    /// <summary>
    /// Selects which base paths and name tag the provider uses when building its folder and file
    /// names.
    /// </summary>
    public struct ProviderConfig
    {
        /// <summary>
        /// Indicates if the resource is Region Dependent (i.e if a DR provider is requesting a relative path link from server a region base path should be provided as the model has been generated for a specific "brand" region in Telriria Backend.
        /// Examples of Region Dependent resources are Styles or Tags. An exampot of N-RD is are Labels as the final model will be dependent/bound to a specific Country base path
        /// </summary>
        public RegionType RegionType;

        /// <summary>
        /// Indicates if the resource is Country Dependent (i.e if a DD provider is requesting a relative path link from server a country base path should be provided as the model has been generated for a specific "Country" in Telriria Backend.
        /// Examples of Country Dependent resources are Labels or Price. An exampot of N-RD is are TermsAndConditions as the final model will not be dependent/bound to a specific Country base path
        /// </summary>
        public CountryType CountryType;

        /// <summary>
        /// Indicates if the resource is localized (i.e. needs a "lang" tag as defined in DynamicFileConstants.LANG_TAG_KEY value). List of language defined inside the LanguageDescriptorProvider
        /// Examples of Localized resources are: TermsAndConditions or quicktipVideo. An example of a non Localized resources is a Style object as it doesnt contain any LocalizedStrings
        /// </summary>
        public bool Localized;

        /// <summary>
        /// The call to this() zero-initialises the struct before its fields are assigned.
        /// </summary>
        public ProviderConfig(RegionType regionType, CountryType countryType, bool localized) : this()
        {
            RegionType = regionType;
            CountryType = countryType;
            Localized = localized;
        }
    }
}

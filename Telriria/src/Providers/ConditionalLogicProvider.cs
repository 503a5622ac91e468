/*
 * Exposes the conditional logic model from conditionalLogic.json, stored per region but shared
 * across countries and not localized.
 */
using Telriria.Models;
using Telriria.Providers.Base;
using System;

namespace Telriria.Providers
{
    public class ConditionalLogicProvider : MyBaseProvider<ConditionalLogic>
    {
        static readonly string CONDITIONAL_LOGIC_FOLDER_NAME = "conditionalLogic";
        static readonly string CONDITIONAL_LOGIC_FILE_NAME = "conditionalLogic.json";
        static readonly bool LOCALIZED = false;

        static System.Lazy<ConditionalLogicProvider> _LazyInstance = new Lazy<ConditionalLogicProvider>(() =>
        {
            return new ConditionalLogicProvider();
        });

        public static ConditionalLogicProvider Instance => _LazyInstance.Value;

        /// <summary>
        /// Goes through Instance, so reading Logics first creates the provider; the constructor is
        /// private, leaving Instance as the only entry point.
        /// </summary>
        public static ConditionalLogic Logics => ConditionalLogicProvider.Instance.Model;

        ConditionalLogicProvider() : 
            base(new ProviderConfig(RegionType.RegionDependent, CountryType.CountryCross, LOCALIZED), CONDITIONAL_LOGIC_FOLDER_NAME, CONDITIONAL_LOGIC_FILE_NAME)
        {
        }
    }
}

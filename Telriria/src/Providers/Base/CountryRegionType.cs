/*
 * Scope markers: region-cross or region-dependent, and country-cross or country-dependent.
 */
namespace Telriria.Providers.Base
{
   public enum RegionType
   {
       RegionCross,
       RegionDependent
    }

   public enum CountryType
   {
       CountryCross,
       CountryDependent
   }

}

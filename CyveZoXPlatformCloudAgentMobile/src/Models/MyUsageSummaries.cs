/*
 * Carries usage summary lines with culture, country, manufacturer and client GUIDs and a locale.
 * GetMyUsages receives it as the Setups payload.
 */
using System;
using System.Collections.Generic;

namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    public class MyUsageSummaries
    {
        public Guid CultureId { get; set; }
        public Guid CountryId { get; set; }
        public Guid GenesysManufacturerId { get; set; }
        public Guid ClientId { get; set; }
        public string Locale { get; set; }
        public List<string> MyUsageSummary { get; set; }
    }
}

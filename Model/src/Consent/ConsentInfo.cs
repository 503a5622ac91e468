/*
 * Data holder for one consent record: its id, origin, given flags, dates, HTML parts, status and
 * checkboxes.
 */
using System;
using System.Collections.Generic;

namespace Model.Consent
{
    public class ConsentInfo
    {
        /// <summary>
        /// Starts as an empty list and cannot be replaced from outside, so callers add checkboxes
        /// to this same instance.
        /// </summary>
        public List<ConsentCheckboxInfo> Checkboxes { get; private set; } = new List<ConsentCheckboxInfo>();
        public string ConsentId { get; set; }
        public ConsentOrigin Origin { get; set; }
        public bool IsConsentGiven { get; set; }
        public bool IsAnalyticsGiven { get; set; }
        public DateTimeOffset Date { get; set; }
        public DateTimeOffset ExpirationDate { get; set; }
        public string BodyHtml { get; set; }
        public CyveZo.XPlatform.CloudCommonData.ConsentStatus Status { get; set; }
        public string FooterHtml { get; set; }
        public bool IsNewVersionAvailable { get; set; }
    }
}

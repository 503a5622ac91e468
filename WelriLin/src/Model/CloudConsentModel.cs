/*
 * Holds plain data for a consent: which party it belongs to, its status as the cloud reports it,
 * its dates and its optional sub-consents. The string OptionalConsents and the list
 * OptionalConsentsList are separate properties, set independently.
 */
using System;
using System.Collections.Generic;

namespace WelriLin.Model
{
	public enum ConsentTypes
	{
		Undefined = 0,
		FittingSoftware = 1,
		App = 2
	}
	
	public enum CloudConsentStatus
	{
		/// <summary>
		/// Zero is the default, so a model whose Status was never set reads as undefined.
		/// </summary>
		undefined = 0,
		Accepted = 1,
		Renewed = 2,
		Withdrawn = 3,
		Expired= 4,
        Denied=5,
		// The states the cloud reports for a consent, and one for a state it doesn't know.
		NotAccepted = 6,
		WaitingForDocumentResponse = 7,
		InconsistentState = 8,
		ClinicIsRequested = 9,
		UnknownCloudError = 10
	}

	public class CloudConsentModel
	{
		public ConsentTypes ConsentType { get; set; }
		public string ConsentID { get; set; }
		public string ConsentPackage { get; set; }
		public CloudConsentStatus Status { get; set; }
		public string OptionalConsents { get; set; }
		/// <summary>
		/// DateTimeOffset is a struct, so dates that were never set hold DateTimeOffset.MinValue,
		/// not null.
		/// </summary>
		public DateTimeOffset AcceptedDate { get; set; }
		public DateTimeOffset StatusChangedDate { get; set; }
		public DateTimeOffset ExpirationDate { get; set; }
        /// <summary>
        /// Starts null; callers must create the list before adding to it.
        /// </summary>
        public List<OptionalConsentModel> OptionalConsentsList { get; set; }
        public bool IsNewVersionAvailable { get; set; }
	}
	
	public class OptionalConsentModel
	{
        public string OptionalName { get; set; }
        public bool OptionalValue { get; set; }
		public bool IsActive { get; set; }
		public DateTimeOffset StatusChangedDate { get; set; }
    }
}

/*
 * Page entry id strings, mostly equal to their member names. Two differ: Home is "HomePage" and
 * ServicesStoreContact is "ServicesStoreAndContact", so code comparing against these ids must use
 * the values, not the names.
 */
namespace Telriria.ViewModels
{
    public static class PageEntryTypeIdConstant
    {
        public const string ServicesForYou = "ServicesForYou";
		public const string ServicesStoreContact = "ServicesStoreAndContact";
		public const string Onboarding = "Onboarding";
		public const string Settings = "Settings";
        public const string Services = "Services";
		public const string Home = "HomePage";
        public const string ServicesForYouHA = "ServicesForYouHA";
        /// <summary>
        /// A StartsWith("ServicesForYou") test matches four ids here, not just ServicesForYou.
        /// </summary>
        public const string ServicesForYouHAChangeHASingle = "ServicesForYouHAChangeHASingle";
        public const string ServicesForYouHAChangeHAList = "ServicesForYouHAChangeHAList";
		public const string MyAppointments = "MyAppointments";
		public const string BookAppointmentsSummary = "BookAppointmentsSummary";
		public const string BookAppointmentsPersonalDetails = "BookAppointmentsPersonalDetails";
		public const string BookAppointmentTYP = "BookAppointmentTYP";
		public const string StoreLocatorStoreDetails = "StoreLocatorStoreDetails";
		public const string ControlCenter = "ControlCenter";
		public const string Tips = "Tips";
		public const string BookAnAppointment = "BookAnAppointment";


    }
}

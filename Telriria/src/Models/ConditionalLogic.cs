namespace Telriria.Models
{
    /// <summary>
    /// Class that contains all the project specific properties which can be different depending on the build variant
    /// </summary>
    public class ConditionalLogic
    {
        /// <summary>
        /// Per build variant flag for whether appointments carry a comment field.
        /// </summary>
        public bool AppointmentHasComment { get; set; }
        public bool ShouldUseSyleVoAPI { get; set; }
        public bool ShouldUseAPACAPI { get; set; }
        /// <summary>
        /// When set, the privacy policy is shown with a single mandatory consent flag.
        /// </summary>
        public bool SingleMandatoryFlagPrivacyPolicy { get; set; }
        /// <summary>
        /// Returns The Brand corresponding to the cuurent BleBrand
        /// </summary>
        public SdkManager.Brand SdkManagerBrand { get; set; }

        /// <summary>
        /// Returns true if User can cancel his appointment
        /// </summary>
        public bool CanCancelAppointment { get; set; }

        /// <summary>
        /// Returns true if device has manufacturer
        /// </summary>
        public bool HasManufacturer { get; set; }

        /// <summary>
        /// Returns true if device has sponsor distributor text
        /// </summary>
        public bool HasSponsorDistributor { get; set; }

        /// <summary>
        /// Return ture if device has manufacturer CE Mark
        /// </summary>
        public bool HasManufacturerCEMark { get; set; }

        /// <summary>
        /// Return ture if device has manufacturer REF
        /// </summary>
        public bool HasManufacturerREF { get; set; }

        /// <summary>
        /// Return ture if device has manufacturer GTIN
        /// </summary>
        public bool HasManufacturerGTIN { get; set; }

        /// <summary>
        /// Return ture if device has manufacturer warning icon
        /// </summary>
        public bool HasManufacturerWarningIcon { get; set; }

        /// <summary>
        /// Time format of the country
        /// </summary>
        public string TimeFormat { get; set; }

        /// <summary>
        /// Information page should see manufacturer name from device's info or not.
        /// </summary>
        public bool InformationPageShoudSeeManufacturerName { get; set; }

        /// <summary>
        /// Date format of the country
        /// </summary>
        public string DateFormat { get; set; }
    }
}

/*
 * Holds the fixed category strings passed as the first argument of TrackHelper.Event, so every
 * call site sends the same spelling for the same kind of event. Each static property returns a
 * literal on every read. A struct instance carries no data, so the type is used only through its
 * static members. ProgramTracker uses SelectProgram and QuickButtonTracker uses QuickButton.
 */
namespace Common.Tracking
{
    public struct EventCategory
    {
        /// <summary>
        /// The text sent differs from the property name: reading SelectProgram yields
        /// "ProgramSelected", and QuickButton below yields "QuickButtonSelected".
        /// </summary>
        public static string SelectProgram { get { return "ProgramSelected"; } }

        public static string QuickButton { get { return "QuickButtonSelected"; } }

        public static string VolumeChanged { get { return "VolumeChanged"; } }

        public static string StreamerVolumeChange { get { return "StreamerVolumeChange"; } }

        public static string SplitVolumeAccessed { get { return "SplitVolumeAccessed"; } }

        public static string SoundEnhancerEdited { get { return "SoundEnhancerEdited"; } }

        public static string SoundEnhancerAccessed { get { return "SoundEnhancerAccessed"; } }

        /// <summary>
        /// ProgramOverViewAccessed and ProgramOverView below are separate strings, so they reach
        /// the tracker as different categories.
        /// </summary>
        public static string ProgramOverViewAccessed { get { return "ProgramOverViewAccessed"; } }

        public static string ProgramOverView { get { return "ProgramOverView"; } }

        public static string ProgramEdited { get { return "ProgramEdited"; } }

        /// <summary>
        /// The name and value differ here too: the category sent for Favorites is "FavoriteEdited",
        /// so reports must be searched by the value, not by the property name.
        /// </summary>
        public static string Favorites { get { return "FavoriteEdited"; } }

        public static string CloseTermsAndConditions { get { return "CloseTermsAndConditions"; } }

        public static string FittingRequestFinished { get { return "FittingRequestFinished"; } }

        public static string NotificationOpened { get { return "NotificationOpened"; } }

        public static string FirmwareUpdateInstalled { get { return "FirmwareUpdateInstalled"; } }

        public static string FineTuningInstalled { get { return "FineTuningInstalled"; } }

        public static string GuidingTips { get { return "GuidingTips"; } }

        public static string Onboarding { get { return "Onboarding"; } }

        public static string VolumeMuted { get { return "VolumeMuted"; } }

        public static string DemoMode { get { return "DemoMode"; } }

        public static string TSGEdited { get { return "TSGEdited"; } }

        public static string Watch { get { return "Watch"; } }

        public static string PackageReceived { get { return "PackageReceived"; } }

        public static string ChargingStatusChanged { get { return "ChargingStatusChanged"; } }

        public static string MixinStatusChanged { get { return "MixinStatusChanged"; } }

        public static string FindMyHearingAids { get { return "FindMyHearingAids"; } }

        public static string FittingRating { get { return "FittingRating"; } }

        public static string OptimizeMFI { get { return "OptimizeMFI"; } }
    }
}

/*
 * Holds the string keys under which user, cloud and nudging settings are stored, along with the
 * feature database filename. It also holds a SQL template that GetFeaturesSQL completes with a
 * caller's WHERE criteria to list the feature values available for a price point, platform and
 * environment.
 */
using System;

namespace Persistence
{
    public static class PersistenceGlobals
    {
        /// <summary>
        /// Preference keys 
        /// </summary>
        public const string BLEDeviceStorage = "ble.device.storage";

        /// <summary>
        /// These string values are the keys actually persisted, so changing one leaves any setting
        /// already stored under the old key unread.
        /// </summary>
        public const string AdvanceFeatureHasShownPricePointDifferentiation = "state.has.displayed.price.point.differentiation";
        public const string IsNotFirstApplicationRun = "splash.is.first.time.application.run";
        public const string UserTrackingShown = "settings.entry.flow.usertracking";
        public const string EntryFlowCompleted = "settings.entry.flow.completed";
        public const string OnBoardingShown = "settings.nboarding.shown";
        public const string DemoMode = "settings.demo.mode";
        public const string HideDemoLabel = "settings.hide.demo.label";
        public const string AutoProgramChange = "settings.auto.program.change";
        public const string AutoProgramChangeDemo = "settings.auto.program.change.demo";
        public const string AutoProgramChangeDialogShown = "settings.auto.program.change.dialog.shown";
        public const string FittingId = "settings.fitting.id";
        public const string WhatsNewStatus = "settings.whats.new.status";
        public const string NumberOfConsentDeclines = "settings.consent.numberofdeclines";
        public const string LastKnownConsentState = "settings.consent.lastknownconsentstate";
        public const string AppUtcStartTimeKey = "Alrafen.Consent.ConsentRule.AppUtcStartTimeKey";
        public const string OnBoardingPromptAllowedKey = "settings.onboarding.isallowed";
        public const string FinderFirstTimeDialogShown = "settings.finder.first.time.dialog.shown";

        /// <summary>
        /// Declared static rather than const, so unlike the keys around it this value can be
        /// reassigned at runtime.
        /// </summary>
        public static string FeatureDatabaseFilename = "featuredbP5D1";

        /// <summary>
        /// Cloud settings key
        /// </summary>
        public static class CloudSettings
        {
            /// <summary>
            /// The first two keys start with testSettings while the last two start with settings.
            /// </summary>
            public const string IsRfuAvailableKey = "testSettings.cloud.isRfuAvailable";
            public const string IsRosAvailableKey = "testSettings.cloud.isRosAvailable";
            public const string IsAnalyticsAvailableKey = "settings.cloud.isAnalyticsAvaliable";
            public const string LatestUserConsentKey = "settings.cloud.latestUserConsent";
        }

        /// <summary>
        /// Nudging settings keys
        /// </summary>
        public static class NudgeSettings
        {
            /// <summary>
            /// Every key in this group starts with settings.nudging.
            /// </summary>
            public const string NudgingLevel = "settings.nudging.level";
            public const string NudgingTimeStamp = "settings.nudging.time.stamp";
            public const string NudgingStatus = "settings.nudging.status";
            public const string NudgingLevelOnDemoMode = "settings.nudging.status.on.demo.mode";
            public const string NudgingAcceleratedMode = "settings.nudging.accelerated.mode";
            public const string RestartIntroScreenMode = "settings.nudging.restart.intro.screens";
            public const string NudgingInDemoMode = "settings.nudging.in.demo.mode";
            public const string NudgingLastFittedID = "settings.nudging.last.fitted.id";
        }

        /// <summary>
        /// Walks from each feature value through its price point mapping, its feature, the
        /// environment mapping, the product and the platform to the environment. It returns
        /// distinct rows aliased to match Feature's properties, ordered by environment id, feature
        /// id and command id.
        /// </summary>
        private static readonly string featureSQLTemplate =
"select distinct Feature.Name as \"name\", FeatureValue.Name as \"value\", FeatureValue.CommandId as \"id\", Environment.EnvironmentId as \"environment\" from FeatureValue\n" +
"join PricePointFeatureValueMapping on PricePointFeatureValueMapping.FeatureValueId=FeatureValue.Id \n" +
"join PricePoint on PricePoint.Id= PricePointFeatureValueMapping.PricePointId\n" +
"join Feature on FeatureValue.FeatureId=Feature.Id \n" +
"join EnvironmentFeatureMapping on EnvironmentFeatureMapping.FeatureId=Feature.ID \n" +
"join Product on Product.Id=EnvironmentFeatureMapping.ProductId \n" +
"join Platform on Platform.Id=Product.PlatformId \n" +
"join Environment on Environment.Id = EnvironmentFeatureMapping.EnvironmentId \n" +
"where {0} \n" +
"order by Environment.EnvironmentId, Feature.Id, FeatureValue.CommandId;";

        /// <summary>
        /// The criteria text replaces {0} verbatim, with no quoting or escaping, and must be a SQL
        /// condition over the joined tables. For example, "Environment.EnvironmentId in (1,2)"
        /// produces "where Environment.EnvironmentId in (1,2)". Braces inside criteria are safe
        /// because only the template is parsed for placeholders.
        /// </summary>
        public static string GetFeaturesSQL(string criteria)
        {
            return string.Format(featureSQLTemplate, criteria);
        }

        /// <summary>
        /// Unlike the dotted keys above, these three are plain underscore-separated names.
        /// </summary>
        public const string kHapticFeedbackKey = "haptic_feedback_preference";
        public const string kCrownAdjustmentKey = "crown_adjustment_preference";
        public const string kSoundEnhancerKey = "sound_enhancer_preference";

        public const string DebugMode = "settings.debug.mode";

    }
}

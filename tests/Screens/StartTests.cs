/*
 * Checks what a launch opens and that opening the app again in the same process adds no second
 * listener to the pairing helper.
 */
using System.Reflection;
using Android.Host;
using Telriria.Helpers;
using Telriria.Droid.Activities.GetStarted;
using Xunit;

namespace Tests.Screens
{
    [Collection("Android host")]
    public class StartTests
    {
        [Fact]
        public void TheFirstStartOpensTheOnboarding()
        {
            // With onboarding not started, the launch must return the get-started activity.
            Assert.IsType<GetStartedActivity>(AppScreens.Launch(onboardingStarted: false, pairingEnded: false));
            AppScreens.Shows("onboarding_get_started_btn: Button");
        }

        /// <summary>The app opened again in its live process: the position tracker and the app hear the pairing helper once.</summary>
        [Fact]
        public void AnAppOpenedAgainHearsThePairingHelperOnce()
        {
            AppScreens.Launch(onboardingStarted: false, pairingEnded: false);
            AppScreens.Launch(onboardingStarted: false, pairingEnded: false);

            // Reflection reads the private delegate behind the HelperStateChanged event so its
            // subscribers can be counted after two launches.
            var handlers = (System.Delegate)typeof(SDKManagerPairingHelper).GetField("HelperStateChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SDKManagerPairingHelper.Instance);
            // Exactly one handler may target the position tracker and exactly one may be declared
            // by the App type; a second launch that subscribed again would leave two.
            Assert.Single(handlers.GetInvocationList(), h => h.Target == HearingAidPositionTracker.Instance);
            Assert.Single(handlers.GetInvocationList(), h => h.Method.DeclaringType == typeof(Telriria.App));
        }
    }
}

using Android.Host;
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
            Assert.IsType<GetStartedActivity>(AppScreens.Launch(onboardingStarted: false, pairingEnded: false));
            AppScreens.Shows("onboarding_get_started_btn: Button");
        }
    }
}

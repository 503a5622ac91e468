// The parts share process-wide state (the simulated radio, the Android host, the IoC container,
// SDKManager.Instance), so the test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class TestSettings
    {
        /// <summary>
        /// The app's private folders (Personal, MyDocuments, and the host's data folder) lie under HOME:
        /// each test run gets its own, as a fresh install does, shared with no other process. A folder an
        /// earlier run left under the same process id (ids are reused) is removed first.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void PrivateHome()
        {
            var home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telriria-tests-" + System.Environment.ProcessId);
            if (System.IO.Directory.Exists(home))
                System.IO.Directory.Delete(home, true);
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(home, "Documents"));
            System.Environment.SetEnvironmentVariable("HOME", home);
            Android.Host.HostEnvironment.DataDirectory = System.IO.Path.Combine(home, "appdata");
        }
    }
}

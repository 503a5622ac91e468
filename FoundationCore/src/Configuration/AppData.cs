namespace Foundation.Core.BusinessLayer.Configuration
{
    /// <summary>
    /// Application-wide settings, filled once by the foundation bootstrapper. The contexts are the
    /// platform's objects (an Android Context or Activity); they are held dynamically so that the
    /// platform layers can cast them or call into them.
    /// </summary>
    public static class AppData
    {
        public static dynamic ApplicationContext { get; set; }

        public static dynamic ActivityContext { get; set; }

        public static EnumApplication ApplicationName { get; set; }

        public static EnumBrand ApplicationBrand { get; set; }

        public static EnumPlatform ApplicationPlatform { get; set; }

        public static EnumAppState AppState { get; set; }

        public static string DbPath { get; set; }

        public static string DbPassword { get; set; }
    }
}

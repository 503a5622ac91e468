namespace CloudTelriria
{
    public class MyClass
    {
        public MyClass()
        {
        }
    }

    public class RFUProgressStatus
    {
        public RFUProgressStatus()
        {

        }

        /// <summary>
        /// Values are explicit and skip 1; renumbering changes integer casts.
        /// </summary>
        public enum RFUInstallationProgress
        {
            Downloaded = 0,
            Installed = 2,
            // The names the app reports the same two steps by.
            Downloading = Downloaded,
            Success = Installed,
        }
    }


}

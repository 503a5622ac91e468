/*
 * Reports page views to TrackHelper.Page, either from a tab index mapped to a fixed page name or
 * from a name the caller supplies unchanged.
 */
namespace Common.Tracking
{
    public static class NavigationTracker
    {
        public static void Navigation(int index)
        {
            string pageName;
            switch (index)
            {
                case 0:
                    pageName = "Home";
                    break;
                case 1:
                    pageName = "Connectivity";
                    break;
                case 2:
                    pageName = "MyMenu";
                    break;
                case 3:
                    pageName = "MoreMenu";
                    break;
                // Any index outside 0 to 3, including a negative one, is reported as "Unknown
                // page" instead of failing; for example, 4 sends "Unknown page".
                default:
                    pageName = "Unknown page";
                    break;
            }

            TrackHelper.Page(pageName);
        }

        public static void Navigation(string pageName)
        {
            TrackHelper.Page(pageName);
        }
    }
}

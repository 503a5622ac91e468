/*
 * Keeps one brand settings object in a static property; LoadCommonCheckerJson replaces it, and it
 * is null until something assigns it.
 */
namespace Model
{
    public class CommonBrand
    {
        public bool AIAssistantEnabled { get; set; }
    }

    public static class CommonCheckerJSON
    {
        public static CommonBrand CommonBrandData { get; set; }

        public static void LoadCommonCheckerJson(CommonBrand JSON)
        {
            CommonBrandData = JSON;
        }
    }

}

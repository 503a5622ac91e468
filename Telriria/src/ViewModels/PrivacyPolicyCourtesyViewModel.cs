/*
 * Supplies the title, message and button text of the privacy-policy courtesy screen from labels;
 * Init sets the page title to an empty string.
 */
namespace Telriria.ViewModels
{
    public class PrivacyPolicyCourtesyViewModel : MyBaseViewModel
    {
        public string CourtesyTitle {get => LabelProvider.Get("SET_74"); }
        public string CourtesyMessage {get => LabelProvider.Get("SET_75"); }
        public string CourtesyButtonTitle {get => LabelProvider.Get("SET_76"); }

        public void Init()
        {
            Title = "";
        }
    }
}

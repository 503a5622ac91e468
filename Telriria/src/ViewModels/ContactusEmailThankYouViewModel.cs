/*
 * Supplies the thank-you screen shown after a contact message is sent: a title and three localized
 * strings, each looked up by label key on every read.
 */
namespace Telriria.ViewModels
{
    public class ContactUsEmailThankYouViewModel : MyBaseViewModel
    {
        public ContactUsEmailThankYouViewModel()
        {
            Title = LabelProvider.Get("CU_01");
        }

        public string TitlePage { get => LabelProvider.Get("CU_17"); }
        public string Subtitle { get => LabelProvider.Get("CU_18"); }
        public string ButtonSubmit { get => LabelProvider.Get("CU_19"); }

        public void SendAnalyticsAction(NavigationModel.NavigationDescriptor nd)
        {
        }
    }
}

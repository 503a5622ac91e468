/*
 * Supplies a contact screen with its data and actions: localized titles and texts from
 * LabelProvider keys, the contact mail address from app configuration, analytics tracking for the
 * send-mail and call-me actions, and modal navigation to the email screen. Each tracking method
 * picks one of two analytics actions from the descriptor's destination. It passes the last entry
 * of the navigation stack as tracking context.
 */
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.NavigationModel;
using Telriria.Providers;

namespace Telriria.ViewModels
{
    public class ContactUsViewModel : MyBaseViewModel
    {
        public ContactUsViewModel()
        {
            Title = LabelProvider.Get("SER_03");
        }

        public string TitlePage => LabelProvider.Get(LabelKeys.SER_22);
        public string Enquiry => LabelProvider.Get(LabelKeys.SER_23);

        public string EnquiryInfo => LabelProvider.Get(LabelKeys.SER_24);

        public string ButtonSendMail => LabelProvider.Get(LabelKeys.SER_25);

        public string CustomService => LabelProvider.Get(LabelKeys.SER_26);

        public string CustomServiceInfo => LabelProvider.Get(LabelKeys.SER_27);

        public string Number => LabelProvider.Get(LabelKeys.SER_28);

        public string WriteUs => LabelProvider.Get(LabelKeys.SER_29);

        public string WriteUsInfo => LabelProvider.Get(LabelKeys.SER_30);

        public void SendMailAnalyticsAction(NavigationDescriptor nd)
        {
            // A null descriptor or any destination other than services_contact_us falls to the
            // generic ContactUsSendMail action. The tracking context is null when the navigation
            // view model or its stack is missing.
            if (nd?.Destination == "services_contact_us")
                Action.Services_StoreContact_ContactUs_SendMail.Track((NavigationViewModel?.NavigationStack?.LastOrDefault()));
            else
                Action.ContactUsSendMail.Track((NavigationViewModel?.NavigationStack?.LastOrDefault()));
        }

        public void CallMeAnalyticsAction(NavigationDescriptor nd)
        {
            // Same destination test as the send-mail tracking, choosing between the two call-me
            // actions.
            if (nd?.Destination == "services_contact_us")
                Action.Services_StoreContact_ContactUs_CallMe.Track((NavigationViewModel?.NavigationStack?.LastOrDefault()));
            else
                Action.ContactUsCallMe.Track((NavigationViewModel?.NavigationStack?.LastOrDefault()));
        }

        public string Email
        {
            get
            {
                return AppConfigurationProvider.Instance.Get(AppConfigurationItemKey.ContactMail);
            }
            private set
            {
                Set(() => Email, ref _Email, value);
            }
        }

        string _Email;

        public void GoToContactUs()
        {
            // NavigationViewModel is dereferenced without a null check, so it must be assigned
            // before this is called.
            NavigationViewModel.GoTo("services_contact_us_email", NavigationType.Modal);
        }
    }
}

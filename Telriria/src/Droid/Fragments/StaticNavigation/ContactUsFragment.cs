/*
 * Fills a contact page from ContactUsViewModel and wires two actions. Every label and the mail
 * button text are bound once through the HTML converter. Tapping the button records a send-mail
 * analytics event with this page's NavigationDescriptor and then lets the view model navigate to
 * the contact form. Tapping the number records a call analytics event and opens the phone dialer
 * with that number filled in.
 */
using System;
using System.Runtime;
using Android.Support.V7.Widget;
using GalaSoft.MvvmLight.Helpers;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Telriria.Droid.Helpers;
using Android.OS;
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.Content;
using Android.Net;

namespace Telriria.Droid.Fragments.StaticNavigation
{
    public class ContactUsFragment : BaseFragment<ContactUsViewModel>
    {
        private TextView TitlePage;
        private TextView Enquiry;
        private TextView EnquiryInfo;
        private TextView CustomService;
        private TextView CustomServiceInfo;
        private TextView Number;
        private TextView WriteUs;
        private TextView WriteUsInfo;
        private Button SendMail;

        protected override int LayoutResource => Resource.Layout.screen_contact_us;

        public static ContactUsFragment NewInstance()
        {
            return new ContactUsFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TitlePage = view.FindViewById<TextView>(Resource.Id.titlePage);
            Enquiry = view.FindViewById<TextView>(Resource.Id.enquiryTextView);
            EnquiryInfo = view.FindViewById<TextView>(Resource.Id.enquiryInfoTextView);
            CustomService = view.FindViewById<TextView>(Resource.Id.customServiceTextView);
            CustomServiceInfo = view.FindViewById<TextView>(Resource.Id.customServiceInfoTextView);
            Number = view.FindViewById<TextView>(Resource.Id.number);
            WriteUs = view.FindViewById<TextView>(Resource.Id.writeUsTextView);
            WriteUsInfo = view.FindViewById<TextView>(Resource.Id.writeUsInfoTextView);
            SendMail = view.FindViewById<Button>(Resource.Id.send_mail_button);

            // OneTime bindings read each value once when set up. Later changes in the view model
            // do not update these views.
            this.AddBinding(() => Vm.TitlePage, () => TitlePage.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Enquiry, () => Enquiry.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.EnquiryInfo, () => EnquiryInfo.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.CustomService, () => CustomService.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.CustomServiceInfo, () => CustomServiceInfo.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.Number, () => Number.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.WriteUs, () => WriteUs.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.WriteUsInfo, () => WriteUsInfo.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.ButtonSendMail, () => SendMail.TextFormatted, BindingMode.OneTime).ConvertSourceToTarget(HtmlToTextConverter);

            // Handlers are attached in OnViewCreated, so each newly created view gets its own
            // subscriptions.
            SendMail.Click += SendMail_Click;
            Number.Click += Call_Click;
        }

        private void SendMail_Click(object sender, EventArgs e)
        {
            // The analytics event is sent before navigating, while NavigationDescriptor still
            // describes this page.
            Vm.SendMailAnalyticsAction(NavigationDescriptor);
            Vm.GoToContactUs();
        }

        private void Call_Click(object sender, EventArgs e)
        {
            Vm.CallMeAnalyticsAction(NavigationDescriptor);
            // ActionDial only opens the dialer with the number ready and does not place the call
            // itself.
            Intent intent = new Intent(Intent.ActionDial);
            // The tel: URI uses the raw Vm.Number string rather than its converted display text. A
            // number "12345" becomes "tel:12345".
            intent.SetData(Android.Net.Uri.Parse("tel:" + Vm.Number));
            Activity.StartActivity(intent);
        }
    }
}

/*
 * Gives the base main fragment the contact layout, toolbar and child container ids, then pushes
 * the "services_contact_us" page through the view model once the view exists; no arguments are
 * read, so every instance opens the same page.
 */
using Telriria.Droid.Base;
using Telriria.Helpers;
using System.Linq.Expressions;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Android.Support.V4.Content;

namespace Telriria.Droid.Fragments.Main
{
    /// <summary>
    /// Hosts the contact-us page inside its own container.
    /// </summary>
    public class ContactsMainFragment : BaseMainFragment
    {
        #region Fields

        #endregion

        #region Properties
        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_main_contacts;
            }
        }

        protected override int ToolbarResource
        {
            get
            {
                return Resource.Id.GreenBackToolbar;
            }
        }

        public override int FragmentContainerLayoutId
        {
            get
            {
                return Resource.Id.ContactsContainer;
            }
        }

        protected override string ScreenName => "ContactUs";

        #endregion

        #region Public Methods
        /// <summary>
        /// Arguments is an empty Bundle, and nothing in it is read later.
        /// </summary>
        public static ContactsMainFragment NewInstance() =>
            new ContactsMainFragment { Arguments = new Bundle() };

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Runs after the base call each time the view is created, so a recreated view pushes
            // the page again; the empty string is the navigation parameter.
            Vm.GoTo("services_contact_us", Telriria.NavigationModel.NavigationType.Push, "");
        }

        public override bool HasTransparentToolbar => true;


        #endregion
    }
}

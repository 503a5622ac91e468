/*
 * Hosts the settings section, with a modal container beside the main one; its view pushes the page
 * named by "menuItemTypeIdConstant", or "settings_hub" by default. Toasts go through a
 * ToastHandler built from the Activity.
 */
using Telriria.Droid.Base;
using Telriria.Helpers;
using System.Linq.Expressions;
using Telriria.ViewModels;
using Android.OS;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;

namespace Telriria.Droid.Fragments.Main
{
    public class SettingsMainFragment : BaseMainFragment, IToastHandlerHolder
    {
        #region Fields
        private ToastHandler _ToastHandler;
        #endregion

        #region Properties
        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_main_settings;
            }
        }

        protected override int ToolbarResource
        {
            get
            {
                return Resource.Id.ServiceTransparentToolbar;
            }
        }

        public override int FragmentContainerLayoutId
        {
            get
            {
                return Resource.Id.ServiceContainer;
            }
        }
        public override int FragmentContainerModalLayoutId
        {
            get
            {
                return Resource.Id.ServiceContainerModal;
            }
        }

        #endregion

        #region Public Methods
        public static SettingsMainFragment NewInstance(string menuItemTypeIdConstant = null)
        {
            var bnd = new Bundle();
            bnd.PutString("menuItemTypeIdConstant", menuItemTypeIdConstant);
            return new SettingsMainFragment { Arguments = bnd };
        }

        ToastHandler ToastHandler
        {
            get
            {
                // Builds a new ToastHandler from the current Activity on each access and stores it
                // in the field, so each ShowToast uses a fresh handler.
                _ToastHandler = new ToastHandler(this.Activity);
                return _ToastHandler;
            }
        }

        protected override string ScreenName => "Settings";

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // A missing bundle and a null constant, e.g. from NewInstance() with no argument, both
            // give "settings_hub".
            var menuItemTypeIdConstant = this.Arguments?.GetString("menuItemTypeIdConstant") ?? "settings_hub";
            Vm.GoTo(menuItemTypeIdConstant, Telriria.NavigationModel.NavigationType.Push, "");
        }

        public void ShowToast(string message)
        {
            ToastHandler.ShowToast(message);
        }
        #endregion  
    }
}

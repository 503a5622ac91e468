/*
 * Hosts the services section: its view pushes the page named by the "menuItemTypeIdConstant"
 * argument, or "services_hub" when none was given. As IToastHandlerHolder it shows toasts through
 * a ToastHandler created on first use and reused afterwards.
 */
using Telriria.Droid.Base;
using Telriria.Helpers;
using System.Linq.Expressions;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.Graphics;
using Android.Views;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.App;

namespace Telriria.Droid.Fragments.Main
{
    public class ServiceMainFragment : BaseMainFragment, IToastHandlerHolder
    {
        #region Fields
        private ToastHandler _ToastHandler;
        #endregion

        #region Properties
        protected override int LayoutResource
        {
            get
            {
                return Resource.Layout.fragment_main_service;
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

        public override bool HasTransparentToolbar
        {
            get
            {
                return true;
            }
        }
        #endregion
        protected override string ScreenName => "Services";
        #region Public Methods
        public static ServiceMainFragment NewInstance(string menuItemTypeIdConstant = null)
        {
            var bnd = new Android.OS.Bundle();
            // A null constant is stored as is; OnViewCreated turns it into the default hub.
            bnd.PutString("menuItemTypeIdConstant", menuItemTypeIdConstant);
            return new ServiceMainFragment { Arguments = bnd };
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.GreenBackToolbar);

            // Missing arguments and a null value both give "services_hub"; e.g. NewInstance() with
            // no argument opens the hub.
            var menuItemTypeIdConstant = this.Arguments?.GetString("menuItemTypeIdConstant") ?? "services_hub";
            Vm.GoTo(menuItemTypeIdConstant, Telriria.NavigationModel.NavigationType.Push, "");
        }

        ToastHandler ToastHandler
        {
            get
            {
                // Built from the Activity current at first access and kept for all later toasts.
                if (_ToastHandler == null)
                {
                    _ToastHandler = new ToastHandler(this.Activity);
                }
                return _ToastHandler;
            }
        }

        public void ShowToast(string message)
        {
            ToastHandler.ShowToast(message);
        }
        #endregion
    }
}

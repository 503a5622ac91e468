/*
 * Hosts the tips section and, once its view exists, pushes the page named by the first navigation
 * descriptor parameter.
 */
using System.Linq.Expressions;
using Telriria.Droid.Base;

namespace Telriria.Droid.Fragments.Main
{
    public class TipsmainFragment : BaseMainFragment
    {
        #region Fields

        #endregion

        #region Properties

        protected override int LayoutResource => Resource.Layout.fragment_main_tips;

        protected override int ToolbarResource => Resource.Id.ServiceTransparentToolbar;

        public override int FragmentContainerLayoutId => Resource.Id.TipsContainer;

        #endregion

        #region Public Methods

        public static TipsmainFragment NewInstance(string menuItemTypeIdConstant = null)
        {
            var bnd = new Android.OS.Bundle();
            // The constant goes into Arguments, while OnViewCreated takes the page from
            // NavigationDescriptor.
            bnd.PutString("menuItemTypeIdConstant", menuItemTypeIdConstant);
            return new TipsmainFragment() { Arguments = bnd };
        }

        protected override string ScreenName => "Tips";

        public override void OnViewCreated(Android.Views.View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Needs NavigationDescriptor to carry at least one parameter; a non-string first value
            // throws InvalidCastException, and a null one reaches GoTo as null.
            var urlConstant = (string) NavigationDescriptor.Parameters[0];

            Vm.GoTo(urlConstant, Telriria.NavigationModel.NavigationType.Push, "");

        }
        #endregion 
    }
}

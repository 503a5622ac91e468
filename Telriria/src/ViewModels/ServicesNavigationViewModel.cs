/*
 * Services-provider navigation view model that puts the "services_hub" descriptor at the root of
 * an empty NavigationViewModel stack when that model is assigned.
 */
using Telriria.Helpers;
using Telriria.NavigationModel;
using Telriria.Providers;
using MockManager;

namespace Telriria.ViewModels
{
    public class ServicesNavigationViewModel : StaticNavigationViewModel
    {
        protected override StaticNavigationProvider Provider => App.ServicesNavigationProvider;

        public override NavigationViewModel NavigationViewModel
        {
            get => base.NavigationViewModel;
            set
            {
                base.NavigationViewModel = value;
                // A null stack compares unequal to zero and is skipped; a stack that already holds
                // pages is left untouched.
                if (NavigationViewModel.NavigationStack?.Count == 0)
                {
                    NavigationViewModel.NavigationStack.Add(
                        NavigationDescriptionBuilder.NavigationDescriptorBy("services_hub")
                    );
                }
            }
        }
    }
}

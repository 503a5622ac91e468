/*
 * Home-provider navigation view model that seeds an empty NavigationViewModel stack with the
 * "home_page" descriptor whenever the navigation model is assigned.
 */
using Telriria.Helpers;
using Telriria.NavigationModel;
using Telriria.Providers;
using MockManager;

namespace Telriria.ViewModels
{
    public class HomeNavigationViewModel : StaticNavigationViewModel
    {
        protected override StaticNavigationProvider Provider => App.HomeNavigationProvider;

        public override NavigationViewModel NavigationViewModel
        {
            get => base.NavigationViewModel;
            set
            {
                base.NavigationViewModel = value;
                // This check runs on every assignment, but only an existing, empty stack is
                // seeded; a non-empty stack keeps its pages.
                if (NavigationViewModel.NavigationStack?.Count == 0)
                {
                    NavigationViewModel.NavigationStack.Add(
                        NavigationDescriptionBuilder.NavigationDescriptorBy("home_page")
                    );
                }
            }
        }
    }
}

/*
 * Settings-provider navigation view model that seeds an empty NavigationViewModel stack with the
 * "find_hearing_aid" descriptor as its root page.
 */
using Telriria.Helpers;
using Telriria.NavigationModel;
using Telriria.Providers;

namespace Telriria.ViewModels
{
    public class FMANavigationViewModel : StaticNavigationViewModel
    {
        protected override StaticNavigationProvider Provider => App.SettingsNavigationProvider;
        public override NavigationViewModel NavigationViewModel
        {
            get => base.NavigationViewModel;
            set
            {
                base.NavigationViewModel = value;
                // A null stack makes this comparison false, so only an existing, empty stack gets
                // seeded.
                if (NavigationViewModel.NavigationStack?.Count == 0)
                {
                    NavigationViewModel.NavigationStack.Add(
                        NavigationDescriptionBuilder.NavigationDescriptorBy("find_hearing_aid")
                    );
                }
            }
        }
    }
}

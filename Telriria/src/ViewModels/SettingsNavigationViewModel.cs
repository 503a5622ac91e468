/*
 * Settings-provider navigation view model that puts the "settings_hub" descriptor at the root of
 * an empty NavigationViewModel stack when that model is assigned.
 */
using Telriria.Helpers;
using Telriria.NavigationModel;
using Telriria.Providers;
using MockManager;

namespace Telriria.ViewModels
{
    public class SettingsNavigationViewModel : StaticNavigationViewModel
    {
        protected override StaticNavigationProvider Provider => App.SettingsNavigationProvider;

        public override NavigationViewModel NavigationViewModel
        {
            get => base.NavigationViewModel;
            set
            {
                base.NavigationViewModel = value;
                // The hub is added only when the stack exists and is empty, so reassigning a model
                // with pages on it changes nothing.
                if (NavigationViewModel.NavigationStack?.Count == 0)
                {
                    NavigationViewModel.NavigationStack.Add(
                        NavigationDescriptionBuilder.NavigationDescriptorBy("settings_hub")
                    );
                }
            }
        }
    }
}

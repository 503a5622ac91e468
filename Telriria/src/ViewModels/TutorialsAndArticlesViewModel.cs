/*
 * Supplies the two button texts and, in Init, takes the page title from the menu item of the last
 * navigation stack entry.
 */
using System.Linq;

namespace Telriria.ViewModels
{
    public class TutorialsAndArticlesViewModel : MyBaseViewModel
    {
        public string TutorialsButtonText { get => LabelProvider.Get("AT_05"); }
        public string ArticlesButtonText { get => LabelProvider.Get("AT_06"); }

        internal void Init()
        {
            Title = NavigationViewModel.NavigationStack.LastOrDefault().MenuItem.Title;
        }
    }
}

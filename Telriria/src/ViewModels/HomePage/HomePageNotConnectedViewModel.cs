/*
 * Supplies the top and bottom sections of the not-connected home screen, each with a title,
 * message and button text looked up by label key on every read; it holds no state.
 */
namespace Telriria.ViewModels.HomePage
{
    public class HomePageNotConnectedViewModel : MyBaseViewModel
    {
        public HomePageNotConnectedViewModel()
        {
        }

        public string TopTitle { get => LabelProvider.Get("HP_00"); }
        public string TopMessage { get => LabelProvider.Get("HP_01"); }
        public string TopButtonTitle { get => LabelProvider.Get("HP_02"); }
        public string BottomTitle { get => LabelProvider.Get("HP_03"); }
        public string BottomMessage { get => LabelProvider.Get("HP_04"); }
        public string BottomButtonTitle { get => LabelProvider.Get("HP_05"); }
    }
}

/*
 * Backs a usage card with a title, a message and a button. The button's command is created in the
 * constructor and pushes the book appointment page onto the navigation stack.
 */
using Telriria.NavigationModel;
using GalaSoft.MvvmLight.Command;

namespace Telriria.ViewModels.HomePage.Usage
{
    public class UsageNotEnabledViewModel : MyBaseViewModel
    {
        public RelayCommand BookAappointmentButtonCommand { get; set; }

        public string UsageTitle
        {
            get
            {
                // Uses HP_06, the same title key as HearingAidUsageViewModel's LabelTitle.
                return LabelProvider.Get("HP_06");
            }
        }

        public string MessageText
        {
            get
            {
                return LabelProvider.Get("HP_13");
            }
        }

        public string BookAppointmentButtonText
        {
            get
            {
                return LabelProvider.Get("BA_63");
            }
        }

        public UsageNotEnabledViewModel()
        {
            BookAappointmentButtonCommand = new RelayCommand(GoToBookAppointmentAction);
        }

        private void GoToBookAppointmentAction()
        {
            GoTo("book_appointment", NavigationType.Push);
        }
    }
}

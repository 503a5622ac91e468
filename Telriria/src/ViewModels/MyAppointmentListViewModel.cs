/*
 * Loads saved appointments from local storage, orders them by date and splits them into past and
 * upcoming against the current UTC time. The isFirstTime flag separates a fresh load from later
 * reloads: a later reload that finds fewer appointments in a group raises
 * AppointmentDeletedOrCanceled with a message, and every reload ends with
 * AppointmentsLoadingDidFinish. Initialize sets the flag, so the next reload replaces both lists
 * without any message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telriria.AdobeAnalytics;
using Telriria.Models;
using GalaSoft.MvvmLight.Command;
using Action = Telriria.AdobeAnalytics.Action;

namespace Telriria.ViewModels
{
    public class MyAppointmentListViewModel: MyBaseViewModel
    {
        private bool isFirstTime;

  
        public List<AppointmentFlow> SortedAppointment = new List<AppointmentFlow>();

        public List<AppointmentFlow> PastAppointment = new List<AppointmentFlow>();

        public List<AppointmentFlow> NextAppointment = new List<AppointmentFlow>();
        
        public MyAppointmentListViewModel()
        {
            Title = LabelProvider.Get("SER_18");
        }

        public void Initialize()
        {
            isFirstTime = true;
        }

        public event System.Action AppointmentsLoadingDidFinish;
        public event Action<string> AppointmentDeletedOrCanceled;

        public void ReloadData()
        {
            var SavedAppointments = MyStorageManager.RetrieveSavedAppointments(true);
            // OrderBy is stable, so appointments with equal times keep their stored order.
            SortedAppointment = SavedAppointments.OrderBy(d => d.Datetime).ToList();
            var LocalPastAppointment = new List<AppointmentFlow>();
            var LocalNextAppointment = new List<AppointmentFlow>();

            var now = DateTime.UtcNow;

            foreach (var appointment in SortedAppointment)
            {
                // Both sides are compared in UTC: an appointment at 09:00 UTC with now at 10:00
                // UTC is past, and one exactly at now counts as upcoming.
                if (appointment.Datetime.ToUniversalTime() < now)
                {
                    LocalPastAppointment.Add(appointment);
                }
                else
                {
                    LocalNextAppointment.Add(appointment);
                }
            }

            if (isFirstTime)
            {
                PastAppointment = LocalPastAppointment;
                NextAppointment = LocalNextAppointment;
            }
            else
            {
                // Only a drop in count is detected: 3 upcoming before and 2 now raises
                // CancelMessage, and a smaller past list raises DeleteMessage. If both shrink, the
                // event is raised twice.
                if (PastAppointment.Count() > LocalPastAppointment.Count())
                {
                    PastAppointment = LocalPastAppointment;
                    AppointmentDeletedOrCanceled?.Invoke(DeleteMessage);
                }
                else
                {
                    PastAppointment = LocalPastAppointment;
                }

                if (NextAppointment.Count() > LocalNextAppointment.Count())
                {
                    NextAppointment = LocalNextAppointment;
                    AppointmentDeletedOrCanceled?.Invoke(CancelMessage);
                }
                else
                {
                    NextAppointment = LocalNextAppointment;
                }
            }
            isFirstTime = false;
            AppointmentsLoadingDidFinish?.Invoke();
        }

        public string NextHeaderText => LabelProvider.Get("BA_43");

        public string PastHeaderText => LabelProvider.Get("BA_44");

        public string BookButtonTitle => LabelProvider.Get("BA_63");

        public string DeleteMessage => LabelProvider.Get("BA_47");

        public string CancelMessage => LabelProvider.Get("BA_48");

        public string NoAppointmentMessage => LabelProvider.Get("BA_46");

        public string HeaderDescritpion => LabelProvider.Get("BA_52");

        public void GoToStoreLocator()
        {
            Action.BookAnAppointmentBookAppointment.Track(NavigationViewModel?.NavigationStack?.LastOrDefault());
            // Pushes the store locator with entry "MyAppointments", which the appointment view
            // models check to report "My Appointments Flow".
            GoTo("services_store_locator", Telriria.NavigationModel.NavigationType.Push, "MyAppointments");
        }
    }
}

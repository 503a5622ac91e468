/*
 * Drives an appointment-booking calendar screen. Refresh fetches each employee's free slots for
 * the current store, starting tomorrow, fills the employee list and selects the no-preference
 * entry. SelectEmployee turns that employee's slots-by-date into grid cells padded to whole weeks,
 * updates CurrentCalendarItems in place, and selects the first day that has slots.
 * SelectedItemAtIndex then refills ListOfSlots, the date labels and CalendarDisplayState, which
 * the view switches on, while events ask the view to move its selection, bracket slot updates and
 * show network errors. Chosen slots and employees go into the shared AppointmentFlow singleton,
 * and Initialize must create the collections before any of this runs.
 */
using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using Telriria.Models;
using System.Linq;
using Telriria.Providers;
using System.Globalization;
using Telriria.Connect.Base;
using Telriria.Connect.CustomException;
using Telriria.AdobeAnalytics;
using Telriria.Helpers;
using Telriria.NavigationModel;

namespace Telriria.ViewModels
{
    /// <summary>
    /// One cell of the calendar grid: a day with its availability, the end-of-calendar marker, or a
    /// filler that pads the last row to seven cells.
    /// </summary>
    public class CalendarItem
    {
        public CalendarItemType ItemType;
        public DateTime Date;
        /// <summary>
        /// CalendarItemsForEmployee sets this on every item it builds, giving filler and end items
        /// a new instance, so code that reads Slots on any cell finds an object there.
        /// </summary>
        public AvailabilityForDate AvailabilityForDate;
    }

    public class BookAppointmentCalendarViewModel : MyBaseViewModel
    {
        /// <summary>
        /// Raised with the cell index after this view model picks a date itself (first available
        /// day or next availability), so the view can move its visible selection to match.
        /// </summary>
        public event Action<int> MustSelectCalendarAtIndex;

        /// <summary>
        /// Carries the localized title and message, and is raised only from Refresh, for errors
        /// that are not treated as no availability.
        /// </summary>
        public event Action<string, string> ShouldPresentNetworkErrorAlert;

        /// <summary>
        /// Raised just before ListOfSlots is cleared and refilled; SlotsUpdateDidEnd follows after
        /// the last slot is added, so the view can handle the per-item changes as one batch.
        /// </summary>
        public event System.Action SlotsUpdateWillStart;

        public event System.Action SlotsUpdateDidEnd;

        #region Private Things

        /// <summary>
        /// Built again on each access from the app's current language formatter, so the day-name
        /// headers follow that formatter.
        /// </summary>
        private DateTimeFormatInfo DateFormatForCurrentCulture => DateTimeFormatInfo.GetInstance(App.LanguageCodeProvider.Formatter);

        #endregion

        #region Constructor, Initializers and Refresh

        public BookAppointmentCalendarViewModel()
        {
            Title = LabelProvider.Get("BA_45");
        }

        /// <summary>
        /// On a repeat call the calendar items are copied into a new collection so the binding sees
        /// a fresh instance, and the method returns there; slots, employees and the initial
        /// selection are set up only on the first call, when all three are null.
        /// </summary>
        public void Initialize()
        {
            //Refresh from XAML binding in case of OnlyCalendarChanged
            if(CurrentCalendarItems != null)
            {
                var list = CurrentCalendarItems.ToList();
                CurrentCalendarItems = new ObservableCollection<CalendarItem>(list);
                return;
            }
            else //First time
            {
                CurrentCalendarItems = new ObservableCollection<CalendarItem>();
            }

            if (ListOfSlots != null)
            {
                var list = ListOfSlots.ToList();
                ListOfSlots = new ObservableCollection<BaseSlot>(list);
                return;
            }
            else //First time
            {
                ListOfSlots = new ObservableCollection<BaseSlot>();
            }

            if (ListOfEmployees != null)
            {
                var list = ListOfEmployees.ToList();
                ListOfEmployees = new ObservableCollection<Employee>(list);
                return;
            }
            else //First time
            {
                ListOfEmployees = new ObservableCollection<Employee>();
            }

            // On the first call CurrentCalendarItems is still empty here, so this only sets
            // SelectedDateIndex to 0 and returns.
            SelectedItemAtIndex(0);
        }

        /// <summary>
        /// Fills analytics context data for this page: booking step 1, the online-booking type when
        /// the store allows it, and a booking flow decided by the first Calendar or MyAppointment
        /// page found in the navigation stack.
        /// </summary>
        public override void HandleApplyArguments(ContextData ctxData)
        {
            base.HandleApplyArguments(ctxData);
            ctxData.Component.BookAnAppointmentOnline = new BookAnAppointment();
            ctxData.Component.BookAnAppointmentOnline.Step = "1";
            if (AppointmentFlow.Instance.Store.OnLineBookingStatus)
            {
                ctxData.Page.PageInfo.BookingType = "Online Booking";
            }

            foreach(var navigation in NavigationViewModel.NavigationStack)
            {
                if (navigation.PageId == (long)ConditionalLogicInfo.Calendar)
                {
                    ctxData.Page.PageInfo.BookingFlow = "Book An Appointment Flow";
                    break;
                }
                else if (navigation.PageId == (long)ConditionalLogicInfo.MyAppointment)
                {
                    // A MyAppointment page reached from any entry other than MyAppointments counts
                    // as the store locator flow.
                    if (navigation.PageEntry == "MyAppointments")
                    {
                        ctxData.Page.PageInfo.BookingFlow = "My Appointments Flow";
                        break;
                    }
                    ctxData.Page.PageInfo.BookingFlow = "Store Locator Flow";
                    break;
                }
            }
            
        }

        #endregion

        #region Properties and their backing fields

        /// <summary>
        /// Last result of GetSlots, keyed by employee; SelectEmployee and AudiologistIDForSlot
        /// index into it, so a successful Refresh must have set it before either runs.
        /// </summary>
        public FreeSlotsByAudiologist Free;

        // Index of the selected date in the calendar
        public int SelectedDateIndex;

        /// <summary>
        /// Replaced only in Initialize; everywhere else it is changed in place, so the bound view
        /// keeps the same instance.
        /// </summary>
        public ObservableCollection<CalendarItem> CurrentCalendarItems { get; private set; }

        public ObservableCollection<BaseSlot> ListOfSlots { get; private set; }
   
        public ObservableCollection<Employee> ListOfEmployees { get; private set; }
 
        #endregion

        #region Implemented View Contract

        public string TitleText => LabelProvider.Get("BA_00"); 

        public string SorryLabel => LabelProvider.Get("BA_02");

        /// <summary>
        /// NumberOfDaysInCalendar fills the label's placeholder, for example 44.
        /// </summary>
        public string LongPeriodLabel1 => string.Format(LabelProvider.Get("BA_03"), NumberOfDaysInCalendar);

        public string LongPeriodLabel2 => LabelProvider.Get("BA_04");

        public string WithoutAvailabilityLabel => LabelProvider.Get("BA_07");

        /// <summary>
        /// SelectedItemAtIndex sets this and BigTimeGapLabel together, from the same format string
        /// and the same next-availability date.
        /// </summary>
        public string _WithAvailabilityLabel;
        public string WithAvailabilityLabel
        {
            get => _WithAvailabilityLabel;
            set => Set(() => WithAvailabilityLabel, ref _WithAvailabilityLabel, value);
        }

        public string _BigTimeGapLabel;
        public string BigTimeGapLabel
        {
            get => _BigTimeGapLabel;
            set => Set(() => BigTimeGapLabel, ref _BigTimeGapLabel, value);
        }

        public string EndOfCalendarLabel => LabelProvider.Get("BA_11");

        public string GiveUsACallLabel => LabelProvider.Get("BA_10");

        private string _PhoneNumberText;
        public string PhoneNumberText
        {
            get => _PhoneNumberText;
            set => Set(() => PhoneNumberText, ref _PhoneNumberText, value);
        }

        public string SelectAnotherStoreButtonText => LabelProvider.Get("BA_05");

        public string RequestACallBackButtonText => LabelProvider.Get("BA_06");

        public string ShowNextAvailabilityButtonText => LabelProvider.Get("BA_09");

        // Audiologist selection texts
        public string ChangeAudiologistButtonTitle => LabelProvider.Get("BA_53");

        public string CallUsButtonTitle => LabelProvider.Get("BA_54");

        // In the mockups there is no header in calendar page,
        // we use this label in the other view, audiologist selection one 
        public string AudiologistTitleText => LabelProvider.Get("BA_01"); 

        /// <summary>
        /// Headers for a seven-column grid starting on Monday, each using the shortest day name of
        /// the current language.
        /// </summary>
        public string FirstDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Monday);

        public string SecondDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Tuesday);

        public string ThirdDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Wednesday);

        public string FourthDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Thursday);

        public string FifthDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Friday);

        public string SixthDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Saturday);

        public string SeventhDay => DateFormatForCurrentCulture.GetShortestDayName(DayOfWeek.Sunday);
       
        private string _SelectedDateTimeLabel;
        public string SelectedDateTimeLabel
        {
            get => _SelectedDateTimeLabel;
            set => Set(() => SelectedDateTimeLabel, ref _SelectedDateTimeLabel, value);
        }

        private string _SelectedEmployeeLabel;
        public string SelectedEmployeeLabel
        {
            get => _SelectedEmployeeLabel;
            set => Set(() => SelectedEmployeeLabel, ref _SelectedEmployeeLabel, value);
        }

        /// <summary>
        /// Becomes -1 when the selected employee is not in ListOfEmployees, since that is what
        /// IndexOf returns.
        /// </summary>
        private int _SelectedEmployeeIndex;
        public int SelectedEmployeeIndex
        {
            get => _SelectedEmployeeIndex;
            set => Set(() => SelectedEmployeeIndex, ref _SelectedEmployeeIndex, value);
        }

        //Calendar is composed of 2 main parts: calendar and slot lists.
        //These views behaviour are bound to the selection of an item in the calendar 
        //When selecting an item in the calendar, 
        //a different set of views could be displayed, based on different reasons:
        // - the line could be the same as the one currently displayed;
        // - there could be no slot
        // - there could be slots
        private CalendarDisplayStatus _CalendarDisplayState;
        public CalendarDisplayStatus CalendarDisplayState
        {
            get => _CalendarDisplayState;
            set => Set(() => CalendarDisplayState, ref _CalendarDisplayState, value);
        }

        bool _SelectEmployButtonState;
        /// <summary>
        /// Refresh sets this true when at least one employee was loaded and false in its general
        /// error path; the NullSlotException path leaves it unchanged.
        /// </summary>
        public bool SelectEmployButtonState 
        {
            get => _SelectEmployButtonState;
            set => Set(nameof(SelectEmployButtonState), ref _SelectEmployButtonState, value);
        }

        public static int BigTimeGap = 3;

        public static int NumberOfDaysInCalendar = 44;

        #endregion

        #region View interaction business logic

        // Fetch Slots from server
        // and populate the needed data structures
        public async void Refresh()
        {
            // Slots are requested from tomorrow onward, never for today.
            DateTime startDate = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local).AddDays(1);
            // Drops the time of day: at 14:30 on the 10th, dateStart becomes the 11th at 00:00.
            DateTime dateStart = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);

            Store store = AppointmentFlow.Instance.Store;

            try
            {
                // Inside async void, so callers cannot await completion and a failure surfaces
                // only through the catch blocks below.
                Free = await App.ConnectionHandler.GetSlots(AppointmentFlow.Instance, dateStart, store.ShopNumber);

                // Cleared rather than replaced when it exists, which keeps the instance the view
                // is bound to.
                if (ListOfEmployees != null)
                {
                    ListOfEmployees.Clear();
                } else
                {
                    ListOfEmployees = new ObservableCollection<Employee>();
                }

                foreach (var employee in Free.Availability.Keys)
                {
                    ListOfEmployees.Add(employee);
                }

                // Rebuilds the calendar for no preference and selects its first day with slots;
                // SelectEmployee indexes Free.Availability directly, so NoPreference must be one
                // of its keys.
                SelectEmployee(Employee.NoPreference);

                PhoneNumberText = store.DisplayPhones;

                SelectEmployButtonState = ListOfEmployees.Count > 0;
            }
            catch(NullSlotException)
            {
                // Missing slot data turns online booking off for the store and shows the long
                // no-availability state, with no alert.
                AppointmentFlow.Instance.Store.IsOnLineBookingStatus = false;
                CalendarDisplayState = CalendarDisplayStatus.NoAvailabilityLongPeriod;
            }
            catch(Exception e)
            {
                SelectEmployButtonState = false;

                if(e is TelririaRestException restException)
                {
                    // Bad request and server error are handled like missing slots: booking is
                    // turned off and the method returns before any logging or alert.
                    if(restException.StatusCode == System.Net.HttpStatusCode.BadRequest || restException.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        AppointmentFlow.Instance.Store.IsOnLineBookingStatus = false;
                        CalendarDisplayState = CalendarDisplayStatus.NoAvailabilityLongPeriod;
                        return;
                    }
                }

                // Every other failure, including other HTTP statuses, is logged and reported
                // through the alert event.
                this.Log($"Network Error: {e}");
                ShouldPresentNetworkErrorAlert?.Invoke(LabelProvider.Get("AL_15") /* Error title */, LabelProvider.Get("AL_16") /* Error message */);
            }
        }

        // Cleared when performing next availability and when adding / selecting / removing employees
        public void ClearAll()
        {
            // Both collections must already exist, so Initialize must have run first;
            // CalendarDisplayState and the labels keep their current values.
            ListOfSlots.Clear();
            CurrentCalendarItems.Clear();
        }

        // Transform from the data structure that comes from the business logic layer
        // to the one which will be used in the presentation layer outlined by this view model
        public List<CalendarItem> CalendarItemsForEmployee(AudiologistAvailabilityList availability)
        {
            // Day cells follow the enumeration order of the SlotsByDate keys, which are tick
            // counts turned back into dates; nothing is sorted here.
            List<CalendarItem> list = new List<CalendarItem>();

            foreach (var date in availability.SlotsByDate.Keys)
            {
                CalendarItem item = new CalendarItem
                {
                    ItemType = CalendarItemType.Day,
                    Date = new DateTime(date),
                    AvailabilityForDate = availability.SlotsByDate[date]
                };
                list.Add(item);
            }

            // A single end marker follows the days, and its default date makes SelectedItemAtIndex
            // show an empty date label.
            CalendarItem calendarItem = new CalendarItem
            {
                ItemType = CalendarItemType.EndOfCalendar,
                Date = new DateTime(),
                AvailabilityForDate = new AvailabilityForDate()
            };

            list.Add(calendarItem);

            // Pads to whole weeks: 10 days plus the end item make 11, 11 % 7 is 4, so 3 fillers
            // bring it to 14; a count already divisible by 7, such as 14, gets 7 more.
            var fillerItemsCount = 7 - list.Count() % 7;
            for (var index = 0; index < fillerItemsCount; index++)
            {
                CalendarItem itemToAdd = new CalendarItem
                {
                    ItemType = CalendarItemType.Filler,
                    Date = new DateTime(),
                    AvailabilityForDate = new AvailabilityForDate()
                };
                list.Add(itemToAdd);
            }

            return list;
        }

        // Selects one employee and updates the whole view state
        public void SelectEmployee(Employee employee)
        {
            SelectedEmployeeIndex = ListOfEmployees.IndexOf(employee);


            // Indexes Free.Availability directly, so an employee that is not one of its keys makes
            // this throw.
            List<CalendarItem> newItems = CalendarItemsForEmployee(Free.Availability[employee]);

            // Replacing items in place keeps the collection instance bound to the view; extra new
            // items are appended and leftover old items beyond the new count are removed.
            if (CurrentCalendarItems.Count() == 0)
            {
                foreach (var item in newItems)
                {
                    CurrentCalendarItems.Add(item);
                }
            }
            else
            {
                for (int index = 0; index < newItems.Count(); index++)
                {
                    if (index < CurrentCalendarItems.Count)
                    {
                        CurrentCalendarItems[index] = newItems[index];
                    }
                    else
                    {
                        CurrentCalendarItems.Add(newItems[index]);
                    }
                }
                while (CurrentCalendarItems.Count > newItems.Count)
                {
                    CurrentCalendarItems.RemoveAt(CurrentCalendarItems.Count - 1);
                }
            }

            // Finds the first cell with slots: if cells 0 and 1 have none and cell 2 has some,
            // index 2 is selected and the view is told to move there.
            int firstAvailableIndex = 0;
            bool selectionDone = false;
            foreach (var item in CurrentCalendarItems)
            {
                if (item.AvailabilityForDate.Slots.Count() > 0)
                {
                    selectionDone = true;
                    break;
                }

                firstAvailableIndex += 1;
            }

            if (selectionDone)
            {
                SelectedItemAtIndex(firstAvailableIndex);
                MustSelectCalendarAtIndex?.Invoke(firstAvailableIndex);
            }
            else
            {
                // With no slots in any cell, only the long no-availability state is set;
                // SelectedItemAtIndex is not called, so the selection and slot list are not
                // updated.
                CalendarDisplayState = CalendarDisplayStatus.NoAvailabilityLongPeriod;
            }

            // Update view interactor state
            SelectedEmployeeLabel = employee.Name;
            // Records the choice in the shared AppointmentFlow singleton alongside the chosen
            // slot.
            AppointmentFlow.Instance.Employee = employee;
        }

        // Based on the selected index of one item in the calendar, update the state of this bridge from the business logic 
        // to the view code, to the point that updates result in a change in the visual showing correspondent views 
        public void SelectedItemAtIndex(int index)
        {
            // Stored before the empty check, so the index is kept even when there are no items.
            SelectedDateIndex = index;

            if (!CurrentCalendarItems.Any())
            {
                return;
            }

            try
            {
                // An index outside the collection throws here and ends in the empty catch at the
                // bottom, leaving the slots, labels and display state as they were.
                CalendarItem item = CurrentCalendarItems[index];

                SlotsUpdateWillStart?.Invoke();
                ListOfSlots.Clear();
                foreach (var slot in item.AvailabilityForDate.Slots)
                {
                    ListOfSlots.Add(slot);
                }
                SlotsUpdateDidEnd?.Invoke();

                // Filler and end cells carry the default DateTime, so they get an empty date
                // label.
                if (item.Date == new DateTime())
                {
                    SelectedDateTimeLabel = "";
                }
                else
                {
                    SelectedDateTimeLabel = item.Date.ToString(ConditionalLogicProvider.Logics.DateFormat, App.LanguageCodeProvider.Formatter);
                }

                // SelectedDateIndex equals index at this point, so this reads the same cell as
                // item.
                DateTime nextAvailability = CurrentCalendarItems[SelectedDateIndex].AvailabilityForDate.NextAvailability;
                var nextavailability = nextAvailability.ToString(ConditionalLogicProvider.Logics.DateFormat, App.LanguageCodeProvider.Formatter);

                WithAvailabilityLabel = string.Format(LabelProvider.Get("BA_08"), nextavailability);
                BigTimeGapLabel = string.Format(LabelProvider.Get("BA_08"), nextavailability);

                // Order matters: the end marker is checked first, then slots on the day, then
                // whether a next date is known, where a default NextAvailability means none.
                if (item.ItemType == CalendarItemType.EndOfCalendar)
                {
                    CalendarDisplayState = CalendarDisplayStatus.EndOfCalendar;
                }
                else if (item.AvailabilityForDate.Slots.Count() > 0)
                {
                    CalendarDisplayState = CalendarDisplayStatus.AvailabilityPresentToday;
                }
                else if (item.AvailabilityForDate.NextAvailability == new DateTime())
                {
                    CalendarDisplayState = CalendarDisplayStatus.NoAvailabilityOneDayWithoutNextAvailability;
                }
                else
                {
                    CalendarDisplayState = CalendarDisplayStatus.NoAvailabilityOneDayWithNextAvailability;
                }
            }
            catch (Exception) { }
        }

        // When picking a slot at this viewmodel level, we pick a slot that can be ambiguous in choosing an audiologist
        // (in case a date does not present many audiologist)
        // therefore, a traversal of these slots made by all the available audiologists in order to retrieve the audiologist ID
        public void UpdateAppointmentFlowSlot(BaseSlot slot)
        {
            // The slot is stored exactly as picked, and the employee is worked out separately
            // because several employees may offer the same slot.
            AppointmentFlow.Instance.Slot = slot;
            //Advertise which employee to select on next screen
            AppointmentFlow.Instance.AutoSelectedEmployee = AudiologistIDForSlot(slot);
        }

        // When picking a slot at this viewmodel level, we pick a slot that can be ambiguous in choosing an audiologist
        // (in case a date does not present many audiologist)
        // therefore, a traversal of these slots made by all the available audiologists in order to retrieve the audiologist ID
        private Employee AudiologistIDForSlot(BaseSlot selectedSlot)
        {
            var availabilities = new List<KeyValuePair<Employee, AudiologistAvailabilityList>>();
            // When the AppointmentHCPWhenUnique item is hidden, the list stays empty and the
            // result is always NoPreference.
            if (!AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.AppointmentHCPWhenUnique))
            {
                // Keeps every employee other than NoPreference whose availability has the slot's
                // day, keyed by the date's ticks, and a slot equal to the selected one.
                availabilities = Free.Availability.ToList()
                                                  .Where(available => !available.Key.Equals(Employee.NoPreference))
                                                  .Where(audiologist => audiologist.Value.SlotsByDate.Keys.Contains(selectedSlot.StartTime.Date.Ticks))
                                                  .Where(audiologist => audiologist.Value.SlotsByDate[selectedSlot.StartTime.Date.Ticks].Slots.Count(slot => slot.Equals(selectedSlot)) > 0)
                                                .ToList();
            }

            // Only a single match names the employee; with no match, or a slot offered by two
            // audiologists, the result is NoPreference.
            if (availabilities.Count() == 1)
            {
                return availabilities.First().Key;
            }

            return Employee.NoPreference;
        }

        // Select the next availability, based on the next availability exposed by the business logic layer
        public void GotoNextAvailability()
        {
            // Jumps to the cell whose Date equals the current cell's NextAvailability; if no cell
            // matches, index ends at the item count, SelectedItemAtIndex swallows the out-of-range
            // access, and the view is still sent that index.
            DateTime nextAvailability = CurrentCalendarItems[SelectedDateIndex].AvailabilityForDate.NextAvailability;

                int index = 0;
            foreach(CalendarItem item in CurrentCalendarItems)
            {
                if (item.Date == nextAvailability)
                {
                    break;
                }
                index += 1;
            }
            SelectedItemAtIndex(index);
            MustSelectCalendarAtIndex?.Invoke(index);
        }

        /// <summary>
        /// Only sets the shared flag; no state of this view model changes.
        /// </summary>
        public void setNoAvailability() 
        {
            AppointmentFlow.Instance.BookNotAvailable = true;
        }
        #endregion

        public string PositiveButtonText => LabelProvider.Get("AL_05");

        public string NegativeButtonText => LabelProvider.Get("AL_04");

        /// <summary>
        /// Confguration items
        /// </summary>
        public bool AudiologistSelectionEnabled => !AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.AppointmentHCPSelection);

        /// <summary>
        /// Navigation takes no arguments; the chosen slot and employee reach the next page through
        /// AppointmentFlow.
        /// </summary>
        public void GoToAddPersonalInformation()
        {
                GoTo("book_appointment_details", NavigationType.Push);
        }
    }
}

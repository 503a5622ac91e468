/*
 * Drives the first step of booking an appointment: a week-by-week day picker, an employee spinner
 * and a list of time slots, all fed from BookAppointmentCalendarViewModel. OnCreate initializes
 * and refreshes the view model; OnViewCreated then finds the views, binds view-model texts and
 * flags to them, and wires the buttons, the spinner and both lists. The view model's flat
 * CurrentCalendarItems list is cut into rows of seven. DaysPagerAdapter gives each ViewPager page
 * one row with its own DaysRecyclerAdapter, so a day's flat index is its page times seven plus its
 * column. Tapping a day sets the view model's selected date, tapping a slot hands that slot to the
 * view model and calls GoToAddPersonalInformation, and CalendarDisplayState changes swap which
 * panels are visible. The fragment, the pager adapter and every live page adapter subscribe to
 * view-model and spinner events, and OnDestroyView and DestroyItem remove those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using Android.Support.V4.App;
using Android.Net;

namespace Telriria.Droid.Fragments
{
    /// <summary>
    /// All widgets below are looked up in OnViewCreated, so touching any of these fields before
    /// that point finds them null.
    /// </summary>
    public class BookAppointmentFragment : BaseFragment<BookAppointmentCalendarViewModel>
    {
        /// <summary>
        /// Backing field for SelectedEmployeeIndex; the TwoWay binding to Vm.SelectedEmployeeIndex
        /// keeps it in step with the view model.
        /// </summary>
        private int _SelectedEmployeeIndex;
        //Tabs
        ViewPager ViewPagerDays;
        /// <summary>
        /// Vertical list of the selected day's time slots, filled from Vm.ListOfSlots.
        /// </summary>
        RecyclerView RecyclerHours;
        /// <summary>
        /// Hidden only in the long-period state, where the employee picker is not offered.
        /// </summary>
        View AudiologistContainer;
        
        TextView TextSelectedDay;
        TextView FirstDay;
        TextView SecondDay;
        TextView ThirdDay;
        TextView FourthDay;
        TextView FifthDay;
        TextView SixthDay;
        TextView SeventhDay;
        TextView AudiologistTitle;

        Spinner AudiologistSpinner;
        TextView EditSpinner_textview;
        LinearLayout NoDateLinearLayoutBigTimeGap;
        LinearLayout NoDateLinearLayoutEndOfCalendar;
        LinearLayout NoDateLinearLayoutLongPeriod;
        LinearLayout NoDateLinearLayoutWithAvailability;
        LinearLayout NoDateLinearLayoutWithoutAvailability;
        LinearLayout linearlayout_days;
        LinearLayout linearlayout_scroll;
        LinearLayout linearlayout_info_selected_day;

        //Linear Layout Manager
        LinearLayoutManager linearLayoutManager;

        //Titles
        TextView titleDateTime;

        //Sorry Labels
        TextView SorryLabel1;
        TextView SorryLabel2;
        TextView SorryLabel3;

        //Long Period
        TextView LongPeriodLabel1; 
        TextView LongPeriodLabel2;

        //WithoutAvailability
        TextView WithoutAvailabilityLabel;

        //WithAvailability
        TextView WithAvailabilityLabel;

        TextView EndOfCalendarLabel;

        //Labels
        TextView GiveUsCallLabel_without;
        TextView GiveUsCallLabel_with;
        TextView GiveUsCallLabel_endof;
        TextView GiveUsCallLabel_bigtime;
        TextView BigTimeGapLabel;

        //ColoredLabels
        TextView PhoneNumberLabelNoAvailability_without;
        TextView PhoneNumberLabelNoAvailability_with;
        TextView PhoneNumberLabelNoAvailability_endof;
        TextView PhoneNumberLabelNoAvailability_bigtime;
        LinearLayout PhoneNumberLinearLayout;

        //Buttons
        Button ShowAppointmentBtn1;
        Button ShowAppointmentBtn2;
        Button SelectAnotherStoreBtn;
        Button RequestACallbackBtn;

        //Action Buttons
        Button CallUsBtn;

        protected override int LayoutResource => Resource.Layout.fragment_book_appointment_step_one;
        /// <summary>
        /// Row of the hours list currently marked selected; -1 means none, which is the value after
        /// every slot-list change.
        /// </summary>
        private int SelectedPositionHours = -1;
        /// <summary>
        /// The last network alert shown, kept so the negative button can dismiss it.
        /// </summary>
        private Android.App.AlertDialog _dialog;
        /// <summary>
        /// Arguments is set to an empty Bundle so that code reading the fragment's arguments finds
        /// a bundle rather than null.
        /// </summary>
        public static BookAppointmentFragment NewInstance()
        {
            return new BookAppointmentFragment { Arguments = new Bundle() };
        }


        /// <summary>
        /// Target of the TwoWay binding with Vm.SelectedEmployeeIndex: a view-model change flows in
        /// here and moves the spinner.
        /// </summary>
        public int SelectedEmployeeIndex
        {
            get => this._SelectedEmployeeIndex;
            set
            {
                // The equality check stops a repeated value from calling SetSelection again.
                if (_SelectedEmployeeIndex == value)
                    return;

                this._SelectedEmployeeIndex = value;
                // SetSelection raises the spinner's ItemSelected; the handler in OnViewCreated
                // ignores a position equal to Vm.SelectedEmployeeIndex, so a change pushed from
                // the view model does not bounce back as a new selection.
                this.AudiologistSpinner.SetSelection(value);

            }
        }
        /// <summary>
        /// Flat index into Vm.CurrentCalendarItems of the chosen day, read straight from the view
        /// model; a negative value is passed through by the page helpers below.
        /// </summary>
        public int SelectedVmDayIndex
        {
            get => Vm.SelectedDateIndex;
            set
            {
                if (value == Vm.SelectedDateIndex)
                    return;

                // Only a changed index reaches the view model, so the simulated click made while
                // rebinding the already-selected cell does not select it again.
                Vm.SelectedItemAtIndex(value);
            }
        }
        /// <summary>
        /// Pager page that holds the selected day, e.g. index 17 gives 17 / 7 = page 2; a negative
        /// index is returned unchanged.
        /// </summary>
        public int SelectedDayPage
        {
            get
            {
                if (SelectedVmDayIndex < 0)
                    return SelectedVmDayIndex;
                else
                    return SelectedVmDayIndex / 7;
            }
        }
        /// <summary>
        /// Column within its week row of the selected day, e.g. index 17 gives 17 % 7 = column 3; a
        /// negative index is returned unchanged.
        /// </summary>
        public int SelectedDayPageIndex
        {
            get
            {
                if (SelectedVmDayIndex < 0)
                    return SelectedVmDayIndex;
                else
                    return SelectedVmDayIndex % 7;
            }
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Console.WriteLine("BookAppointmentFragment::Refresh");
            // Initialize runs before Refresh, and both run in OnCreate, before any view exists;
            // the bindings made later in OnViewCreated pick up whatever state the view model
            // already holds.
            Vm.Initialize();
            Vm.Refresh();
        }
        private void OnScroll_RecyclerDays(object sender, View.ScrollChangeEventArgs e)
        {
            var recycler = sender as RecyclerView;
        }
        /// <summary>
        /// All view lookups must come first, because the bindings and handlers that follow use
        /// these fields straight away.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            titleDateTime = view.FindViewById<TextView>(Resource.Id.titleDateTime);
            ViewPagerDays = view.FindViewById<ViewPager>(Resource.Id.pageViewerDays);
            AudiologistContainer = view.FindViewById<View>(Resource.Id.AudiologistContainer);
            RecyclerHours = view.FindViewById<RecyclerView>(Resource.Id.time_recycler_view);
            TextSelectedDay = view.FindViewById<TextView>(Resource.Id.TextSelectedDay);
            AudiologistSpinner = view.FindViewById<Spinner>(Resource.Id.AudiologisSpinner);
            EditSpinner_textview = view.FindViewById<TextView>(Resource.Id.EditSpinner_textview);
            NoDateLinearLayoutBigTimeGap = view.FindViewById<LinearLayout>(Resource.Id.NoDateLinearLayoutBigTimeGap);
            NoDateLinearLayoutEndOfCalendar = view.FindViewById<LinearLayout>(Resource.Id.NoDateLinearLayoutEndOfCalendar);
            NoDateLinearLayoutLongPeriod = view.FindViewById<LinearLayout>(Resource.Id.NoDateLinearLayoutLongPeriod);
            NoDateLinearLayoutWithAvailability = view.FindViewById<LinearLayout>(Resource.Id.NoDateLinearLayoutWithAvailability);
            NoDateLinearLayoutWithoutAvailability = view.FindViewById<LinearLayout>(Resource.Id.NoDateLinearLayoutWithoutAvailability);
            linearlayout_days = view.FindViewById<LinearLayout>(Resource.Id.linearlayout_days);
            linearlayout_scroll = view.FindViewById<LinearLayout>(Resource.Id.linearlayout_scroll);
            linearlayout_info_selected_day = view.FindViewById<LinearLayout>(Resource.Id.linearlayout_info_selected_day);
            FirstDay = view.FindViewById<TextView>(Resource.Id.FirstDay);
            SecondDay = view.FindViewById<TextView>(Resource.Id.SecondDay);
            ThirdDay = view.FindViewById<TextView>(Resource.Id.ThirdDay);
            FourthDay = view.FindViewById<TextView>(Resource.Id.FourthDay);
            FifthDay = view.FindViewById<TextView>(Resource.Id.FifthDay);
            SixthDay = view.FindViewById<TextView>(Resource.Id.SixthDay); 
            SeventhDay = view.FindViewById<TextView>(Resource.Id.SeventhDay);
            AudiologistTitle = view.FindViewById<TextView>(Resource.Id.AudiologistTitle);
            SorryLabel1 = view.FindViewById<TextView>(Resource.Id.SorryLabel1);
            SorryLabel2 = view.FindViewById<TextView>(Resource.Id.SorryLabel2);
            SorryLabel3 = view.FindViewById<TextView>(Resource.Id.SorryLabel3);
            LongPeriodLabel1 = view.FindViewById<TextView>(Resource.Id.LongPeriodLabel1);
            LongPeriodLabel2 = view.FindViewById<TextView>(Resource.Id.LongPeriodLabel2);
            WithoutAvailabilityLabel = view.FindViewById<TextView>(Resource.Id.WithoutAvailabilityLabel);
            WithAvailabilityLabel = view.FindViewById<TextView>(Resource.Id.WithAvailabilityLabel);
            EndOfCalendarLabel = view.FindViewById<TextView>(Resource.Id.EndOfCalendarLabel);
            GiveUsCallLabel_with = view.FindViewById<TextView>(Resource.Id.GiveUsCallLabel_with);
            GiveUsCallLabel_without = view.FindViewById<TextView>(Resource.Id.GiveUsCallLabel_without);
            GiveUsCallLabel_endof = view.FindViewById<TextView>(Resource.Id.GiveUsCallLabel_endof);
            GiveUsCallLabel_bigtime = view.FindViewById<TextView>(Resource.Id.GiveUsCallLabel_bigtime);
            BigTimeGapLabel = view.FindViewById<TextView>(Resource.Id.BigTimeGapLabel);
            PhoneNumberLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.PhoneNumberLinearLayout);
            ShowAppointmentBtn1 = view.FindViewById<Button>(Resource.Id.ShowAppointmentBtn1);
            ShowAppointmentBtn2 = view.FindViewById<Button>(Resource.Id.ShowAppointmentBtn2);
            SelectAnotherStoreBtn = view.FindViewById<Button>(Resource.Id.SelectAnotherStoreBtn);
            RequestACallbackBtn = view.FindViewById<Button>(Resource.Id.RequestACallbackBtn);
            PhoneNumberLabelNoAvailability_without = view.FindViewById<TextView>(Resource.Id.PhoneNumberLabelNoAvailability_without);
            PhoneNumberLabelNoAvailability_with = view.FindViewById<TextView>(Resource.Id.PhoneNumberLabelNoAvailability_with);
            PhoneNumberLabelNoAvailability_endof = view.FindViewById<TextView>(Resource.Id.PhoneNumberLabelNoAvailability_endof);
            PhoneNumberLabelNoAvailability_bigtime = view.FindViewById<TextView>(Resource.Id.PhoneNumberLabelNoAvailability_bigtime);
            CallUsBtn = view.FindViewById<Button>(Resource.Id.CallUsBtn);

            // Bindings
            this.AddBinding(() => Vm.SelectedDateTimeLabel, () => TextSelectedDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            
            // TwoWay: the view model's selected employee drives the spinner through the
            // SelectedEmployeeIndex property above, and the property's value is carried back to
            // the view model.
            this.AddBinding(() => Vm.SelectedEmployeeIndex, () => SelectedEmployeeIndex, BindingMode.TwoWay);
            // The seven day headers each show one of the view model's day labels converted by
            // HtmlToTextConverter, like most of the texts bound below.
            this.AddBinding(() => Vm.FirstDay, () => FirstDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.SecondDay, () => SecondDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.ThirdDay, () => ThirdDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.FourthDay, () => FourthDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.FifthDay, () => FifthDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.SixthDay, () => SixthDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.SeventhDay, () => SeventhDay.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            // One view-model text fills three separate labels, one inside each no-date panel, so
            // whichever panel is visible shows it.
            this.AddBinding(() => Vm.SorryLabel, () => SorryLabel1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.SorryLabel, () => SorryLabel2.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.SorryLabel, () => SorryLabel3.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.LongPeriodLabel1, () => LongPeriodLabel1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.LongPeriodLabel2, () => LongPeriodLabel2.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.WithoutAvailabilityLabel, () => WithoutAvailabilityLabel.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.WithAvailabilityLabel, () => WithAvailabilityLabel.TextFormatted, BindingMode.TwoWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.EndOfCalendarLabel, () => EndOfCalendarLabel.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.GiveUsACallLabel, () => GiveUsCallLabel_with.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.GiveUsACallLabel, () => GiveUsCallLabel_without.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.GiveUsACallLabel, () => GiveUsCallLabel_endof.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.GiveUsACallLabel, () => GiveUsCallLabel_bigtime.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.BigTimeGapLabel, () => BigTimeGapLabel.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.PhoneNumberText, () => PhoneNumberLabelNoAvailability_with.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.PhoneNumberText, () => PhoneNumberLabelNoAvailability_without.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.PhoneNumberText, () => PhoneNumberLabelNoAvailability_endof.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.PhoneNumberText, () => PhoneNumberLabelNoAvailability_bigtime.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.ChangeAudiologistButtonTitle, () => EditSpinner_textview.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            // With employee selection turned off, the underlined edit label is hidden and the
            // spinner stops reacting to taps.
            this.AddBinding(() => Vm.AudiologistSelectionEnabled, () => EditSpinner_textview.Visibility, BindingMode.OneWay, false, false).ConvertSourceToTarget(d => BoolToVisibilityConverter(d));
            this.AddBinding(() => Vm.AudiologistSelectionEnabled, () => AudiologistSpinner.Clickable, BindingMode.OneWay, false, false);
            this.AddBinding(() => Vm.AudiologistSelectionEnabled, () => AudiologistSpinner.Enabled, BindingMode.OneWay, false, false);
            this.AddBinding(() => Vm.TitleText, () => titleDateTime.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.AudiologistTitleText, () => AudiologistTitle.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.CallUsButtonTitle, () => CallUsBtn.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.RequestACallBackButtonText, () => RequestACallbackBtn.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.SelectAnotherStoreButtonText, () => SelectAnotherStoreBtn.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.ShowNextAvailabilityButtonText, () => ShowAppointmentBtn1.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));
            this.AddBinding(() => Vm.ShowNextAvailabilityButtonText, () => ShowAppointmentBtn2.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(d => HtmlToTextConverter(d));

            // NotDetermined is passed as both fallback values; every state change calls
            // OnCalendarDisplayStateChanged, which rearranges the panels.
            this.AddBinding(() => Vm.CalendarDisplayState, BindingMode.OneWay, CalendarDisplayStatus.NotDetermined, CalendarDisplayStatus.NotDetermined)
                .WhenSourceChanges(OnCalendarDisplayStateChanged);

            // Underlines the edit label and the phone number labels so they read as tappable
            // links.
            EditSpinner_textview.PaintFlags |= PaintFlags.UnderlineText;
            PhoneNumberLabelNoAvailability_with.PaintFlags |= PaintFlags.UnderlineText;
            // These three labels take the _with label's flags, which already include the
            // underline, so they end up with the same paint flags as that label.
            PhoneNumberLabelNoAvailability_without.PaintFlags = PhoneNumberLabelNoAvailability_with.PaintFlags | PaintFlags.UnderlineText;
            PhoneNumberLabelNoAvailability_bigtime.PaintFlags = PhoneNumberLabelNoAvailability_with.PaintFlags | PaintFlags.UnderlineText;
            PhoneNumberLabelNoAvailability_endof.PaintFlags = PhoneNumberLabelNoAvailability_with.PaintFlags | PaintFlags.UnderlineText;


            // Both "show next availability" buttons share this handler and ask the view model to
            // jump to the next available date.
            void ShowAppointmentBtn_Click(object sender, EventArgs e)
            {
                Vm.GotoNextAvailability();
            }
            ShowAppointmentBtn1.Click += ShowAppointmentBtn_Click;
            ShowAppointmentBtn2.Click += ShowAppointmentBtn_Click;
            RequestACallbackBtn.Click += RequestACallbackBtn_Click;
            SelectAnotherStoreBtn.Click += SelectAnotherStoreBtn_Click;
            // Network errors reported by the view model surface as an alert whose positive button
            // calls Refresh again.
            Vm.ShouldPresentNetworkErrorAlert += PresentNetworkAlert;

            // Turns the view model's flat day index into a pager page, e.g. index 10 gives page 10
            // / 7 = 1, and scrolls there smoothly; each live DaysRecyclerAdapter also listens to
            // this event and rebinds, which marks the newly selected cell.
            Vm.MustSelectCalendarAtIndex += indexOfNextAvailability =>
            {
                int destinationPage = indexOfNextAvailability / 7;
                ViewPagerDays.SetCurrentItem(destinationPage, true);
                
                var childView = ViewPagerDays.GetChildAt(ViewPagerDays.CurrentItem);
            };


            // Spinner
            var Adapter = Vm.ListOfEmployees.GetAdapter(GetSpinnerTemplate);
            // The adapter builds each spinner row through GetSpinnerTemplate.
            AudiologistSpinner.Adapter = Adapter;
            // The drop-down width is given in pixels, not dp.
            AudiologistSpinner.DropDownWidth = 1000;

            //RecyclerView Hours
            linearLayoutManager = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
            // The hours list scrolls vertically; the horizontal manager stored in
            // linearLayoutManager is not the one attached here.
            RecyclerHours.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false)
            );
            // Each slot row is drawn by BindViewHolderHours, and a tap lands in ResultClickHours.
            var hoursAdapter = Vm.ListOfSlots.GetRecyclerAdapter(BindViewHolderHours, Resource.Layout.item_history_sessions, ResultClickHours);
            // Any change to the slot list drops the highlighted row, because old positions no
            // longer match the new slots.
            Vm.ListOfSlots.CollectionChanged += ListOfSlots_CollectionChanged;
            RecyclerHours.SetAdapter(hoursAdapter);

            // Pager Days
            var pagerAdapter = new
                DaysPagerAdapter(Context, Vm.CurrentCalendarItems, this);
            // The pager adapter watches Vm.CurrentCalendarItems and rebuilds its pages when the
            // list changes.
            this.ViewPagerDays.Adapter = pagerAdapter;
            // Keeps up to four pages on each side of the visible one alive, so their day adapters
            // stay subscribed and rebind on view-model events.
            ViewPagerDays.OffscreenPageLimit = 4;

            // The underlined edit label opens the spinner's drop-down as if the spinner itself had
            // been tapped.
            EditSpinner_textview.Click += (object sender, EventArgs e) => { AudiologistSpinner.PerformClick(); };
            // Every phone number label and the call button open the dialer with
            // Vm.PhoneNumberText.
            PhoneNumberLabelNoAvailability_without.Click += CallBtn_Click;
            PhoneNumberLabelNoAvailability_with.Click += CallBtn_Click; 
            PhoneNumberLabelNoAvailability_endof.Click += CallBtn_Click;
            PhoneNumberLabelNoAvailability_bigtime.Click += CallBtn_Click;
            CallUsBtn.Click += CallBtn_Click;

            // Only a user pick that differs from the view model's current employee is reported; a
            // position equal to Vm.SelectedEmployeeIndex is ignored, which also absorbs the
            // ItemSelected raised by SetSelection.
            AudiologistSpinner.ItemSelected += (object sender, AdapterView.ItemSelectedEventArgs args) =>
               {
                   if (args.Position == Vm.SelectedEmployeeIndex)
                   {
                       return;
                   }
                   // Looks up the employee by spinner position, so the spinner order must match
                   // Vm.ListOfEmployees.
                   Vm.SelectEmployee(Vm.ListOfEmployees[args.Position]);
               };
        }

        /// <summary>
        /// Unsubscribes what this fragment and its pages attached, so the long-lived view model
        /// does not call back into views that no longer exist.
        /// </summary>
        public override void OnDestroyView()
        {
            // The view model's own events are cleared by base.OnDestroyView; the slot list's are not.
            Vm.ListOfSlots.CollectionChanged -= ListOfSlots_CollectionChanged;
            // Clearing the adapter destroys the live week pages, so their adapters unsubscribe too.
            ViewPagerDays.Adapter = null;
            // The base call comes last, after the adapters have been taken down.
            base.OnDestroyView();
        }

        private void ListOfSlots_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Resetting to -1 means the next bind leaves every hour row unselected.
            SelectedPositionHours = -1;
        }

        /// <summary>
        /// Maps each calendar state to a set of visible panels; every handled case sets all ten
        /// views, so no visibility left over from an earlier state survives.
        /// </summary>
        private void OnCalendarDisplayStateChanged()
        {
            // NotDetermined and any other value not listed fall through to default and leave the
            // current layout untouched.
            switch (Vm.CalendarDisplayState)
            {
                // Normal case: the day strip, the selected-day info, the employee picker and the
                // slot list are shown, and every no-date panel is hidden.
                case CalendarDisplayStatus.AvailabilityPresentToday:
                    {
                        AudiologistContainer.Visibility = ViewStates.Visible;
                        RecyclerHours.Visibility = ViewStates.Visible;
                        NoDateLinearLayoutBigTimeGap.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutEndOfCalendar.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutLongPeriod.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithAvailability.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithoutAvailability.Visibility = ViewStates.Gone;
                        linearlayout_days.Visibility = ViewStates.Visible;
                        linearlayout_scroll.Visibility = ViewStates.Visible;
                        linearlayout_info_selected_day.Visibility = ViewStates.Visible;

                    }
                    break;
                // The long-period panel replaces the day strip, the selected-day info and the
                // employee picker, while the slot list stays visible.
                case CalendarDisplayStatus.NoAvailabilityLongPeriod:
                    {
                        AudiologistContainer.Visibility = ViewStates.Gone;
                        RecyclerHours.Visibility = ViewStates.Visible;
                        NoDateLinearLayoutBigTimeGap.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutEndOfCalendar.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutLongPeriod.Visibility = ViewStates.Visible;
                        NoDateLinearLayoutWithAvailability.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithoutAvailability.Visibility = ViewStates.Gone;
                        linearlayout_days.Visibility = ViewStates.Gone;
                        linearlayout_scroll.Visibility = ViewStates.Gone;
                        linearlayout_info_selected_day.Visibility = ViewStates.Gone;
                    }
                    break;
                // The selected day has no slots but a later day does: the slot list gives way to
                // the panel carrying the "show next availability" button.
                case CalendarDisplayStatus.NoAvailabilityOneDayWithNextAvailability:
                    {
                        AudiologistContainer.Visibility = ViewStates.Visible;
                        RecyclerHours.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutBigTimeGap.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutEndOfCalendar.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutLongPeriod.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithAvailability.Visibility = ViewStates.Visible;
                        NoDateLinearLayoutWithoutAvailability.Visibility = ViewStates.Gone;
                        linearlayout_days.Visibility = ViewStates.Visible;
                        linearlayout_scroll.Visibility = ViewStates.Visible;
                        linearlayout_info_selected_day.Visibility = ViewStates.Visible;
                    }
                    break;
                // The selected day has no slots and none follow, so the panel without a
                // next-availability button is shown.
                case CalendarDisplayStatus.NoAvailabilityOneDayWithoutNextAvailability:
                    {
                        AudiologistContainer.Visibility = ViewStates.Visible;
                        RecyclerHours.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutBigTimeGap.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutEndOfCalendar.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutLongPeriod.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithAvailability.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithoutAvailability.Visibility = ViewStates.Visible;
                        linearlayout_days.Visibility = ViewStates.Visible;
                        linearlayout_scroll.Visibility = ViewStates.Visible;
                        linearlayout_info_selected_day.Visibility = ViewStates.Visible;
                    }
                    break;
                // The day strip stays visible so the user can pick another day, while the
                // end-of-calendar panel replaces the slot list.
                case CalendarDisplayStatus.EndOfCalendar:
                    {
                        AudiologistContainer.Visibility = ViewStates.Visible;
                        RecyclerHours.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutBigTimeGap.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutEndOfCalendar.Visibility = ViewStates.Visible;
                        NoDateLinearLayoutLongPeriod.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithAvailability.Visibility = ViewStates.Gone;
                        NoDateLinearLayoutWithoutAvailability.Visibility = ViewStates.Gone;
                        linearlayout_days.Visibility = ViewStates.Visible;
                        linearlayout_scroll.Visibility = ViewStates.Visible;
                        // Unlike the other states that show the day strip, this one hides the
                        // selected-day info line.
                        linearlayout_info_selected_day.Visibility = ViewStates.Gone;
                    }
                    break;
                default:
                    break;
            }


        }

        private void RequestACallbackBtn_Click(object sender, EventArgs e)
        {
            // The flag is set before navigating, so the personal details step is reached in
            // callback mode rather than with a chosen slot.
            AppointmentFlow.Instance.BookNotAvailable = true;
            var fragment = PersonalDetailsFragmentBookAppointment.NewInstance();
            ParentMainFragment.GoTo(fragment, true, true, false, false);
        }

        private void SelectAnotherStoreBtn_Click(object sender, EventArgs e)
        {
            var fragment = StoreLocatorFragment.NewInstance();
            ParentMainFragment.GoTo(fragment, true, true, false, false);
        }

        private void CallBtn_Click(object sender, EventArgs e)
        {
            // ActionDial opens the dialer with the number filled in and leaves placing the call to
            // the user, so no call permission is needed.
            var intent = new Intent(Intent.ActionDial);
            intent.SetData(Android.Net.Uri.Parse("tel:" + Vm.PhoneNumberText));
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// Builds or reuses a spinner row showing the employee's Name.
        /// </summary>
        private View GetSpinnerTemplate(int position, Employee model, View convertView)
        {
            var view = convertView as TextView;
            // With no recycled view, the spinner_item layout is inflated and only its employee_id
            // TextView is kept as the row view.
            if (convertView == null)
            {
                LayoutInflater inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater;
                var getview = inflater.Inflate(Resource.Layout.spinner_item, null);
                var employee_id = getview.FindViewById<TextView>(Resource.Id.employee_id);
                convertView = employee_id;
            }

            // At this point convertView is either the recycled row or the freshly taken TextView;
            // a recycled view that is not a TextView would make view null.
            view = convertView as TextView;

            view.Text = model.Name;
            return view;
        }
        /// <summary>
        /// Called for each slot row; the row is marked selected only when its position equals
        /// SelectedPositionHours, so after a reset to -1 none are.
        /// </summary>
        private void BindViewHolderHours(CachingViewHolder holder, BaseSlot slot, int myPosition)
        {
            var textView = holder.FindCachedViewById<TextView>(Resource.Id.textViewHour);
            textView.Text = slot.DisplayDateForSlotList;
            holder.ItemView.Selected = myPosition == SelectedPositionHours;
        }

        /// <summary>
        /// Handles a tap on a slot row: remembers the row, hands the slot to the view model, fixes
        /// the highlight, and then calls GoToAddPersonalInformation.
        /// </summary>
        private void ResultClickHours(int oldIndex, View oldView, int newIndex, View newView)
        {
            SelectedPositionHours = newIndex;
            // The slot is read from the currently selected calendar day by the tapped index, so
            // Vm.SelectedDateIndex must point at a valid day whose slots line up with the rows on
            // screen.
            var list = new List<BaseSlot>(Vm.CurrentCalendarItems[Vm.SelectedDateIndex].AvailabilityForDate.Slots);
            // The slot is recorded before navigation starts, so the next step sees it.
            Vm.UpdateAppointmentFlowSlot(list[newIndex]);
            newView.Selected = true;

            // Clears the highlight on the row that was tapped before, unless the same row was
            // tapped again.
            if (oldView != null && oldView != newView)
            {
                oldView.Selected = false;
                var oldHourText = oldView.FindViewById<TextView>(Resource.Id.textViewHour);
                oldHourText.Selected = false;
            }
            var newHourText = newView.FindViewById<TextView>(Resource.Id.textViewHour);
            newHourText.Selected = true;
            // A full rebind makes BindViewHolderHours reapply the selection to every row, which
            // also clears rows that were recycled while highlighted.
            RecyclerHours.GetAdapter().NotifyDataSetChanged();
            // Navigation comes last, after the chosen slot is stored and the highlight is drawn.
            Vm.GoToAddPersonalInformation();

        }

        /// <summary>
        /// Shows the view model's network error; the positive button retries with Refresh and the
        /// negative one dismisses the dialog.
        /// </summary>
        private void PresentNetworkAlert(string title, string message)
        {
            var builder = new Android.App.AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton(Vm.PositiveButtonText, (sender, e) =>
            {
                Vm.Refresh();
            });
            builder.SetNegativeButton(Vm.NegativeButtonText, (sender, e) =>
            {
                CloseDialog();
            });

            // Only the latest dialog is kept, so CloseDialog always dismisses the most recent one.
            _dialog = builder.Show();
        }

        /// <summary>
        /// Relies on PresentNetworkAlert having set _dialog, which is always true when called from
        /// that dialog's negative button.
        /// </summary>
        private void CloseDialog()
        {
            _dialog.Dismiss();
        }
        #region Pager Adapter
        /// <summary>
        /// Pages the flat calendar list in weeks: page n covers items n*7 through n*7+6, each shown
        /// by its own DaysRecyclerAdapter.
        /// </summary>
        class DaysPagerAdapter : PagerAdapter
        {
            Context context;
            ObservableCollection<CalendarItem> currentCalendarItems;
            public BookAppointmentFragment fragment;
            /// <summary>
            /// The day cell marked selected most recently across all pages, so choosing a day on
            /// one page can clear the highlight on another.
            /// </summary>
            View oldView;
            public DaysPagerAdapter(Context context, ObservableCollection<CalendarItem> currentCalendarItems, BookAppointmentFragment bookAppointmentFragment)
            {
                this.context = context;
                this.currentCalendarItems = currentCalendarItems;
                this.fragment = bookAppointmentFragment;
                // A calendar change updates the page count, e.g. growing from 14 to 21 items adds
                // a third page.
                this.currentCalendarItems.CollectionChanged += (sender, e) =>
                {
                    this.NotifyDataSetChanged();
                };
            }
            /// <summary>
            /// Whole weeks only: integer division drops a partial row, so 30 items give 4 pages and
            /// the last 2 items are never shown.
            /// </summary>
            public override int Count
            {
                get
                {
                    if (currentCalendarItems != null)
                        return currentCalendarItems.Count / 7;
                    return 0;
                }
            }
            /// <summary>
            /// InstantiateItem returns the page view itself as the page key, so a plain reference
            /// comparison identifies it.
            /// </summary>
            public override bool IsViewFromObject(View view, Java.Lang.Object obj)
            {
                return view == obj;
            }
            /// <summary>
            /// Inflates one week page, gives it a seven-column grid so the row's items sit side by
            /// side, and attaches a day adapter for that page number.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                var inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater;
                var view = inflater.Inflate(Telriria.Droid.Resource.Layout._fragment_book_appointment_step_one_calendar_page, null);
                var recyclerView = view.FindViewById<RecyclerView>(Resource.Id.TApageViewerRecycler);

                //LayoutManager
                RecyclerView.LayoutManager gridLayoutManager = new GridLayoutManager(context, 7);
                // Seven columns match the fixed ItemCount of 7, so each page is a single row.
                recyclerView.SetLayoutManager(gridLayoutManager);
                //Adapter
                var mAdapter = new DaysRecyclerAdapter(this, recyclerView, currentCalendarItems, position);
                recyclerView.SetAdapter(mAdapter);

                // The page must be added to the pager by hand; it is inflated with a null parent,
                // so nothing has attached it yet.
                var viewPager = Android.Runtime.Extensions.JavaCast<Android.Support.V4.View.ViewPager>(container);
                viewPager.AddView(view);
                return view;
            }
            /// <summary>
            /// Called by a page's day adapter when a cell is tapped or when the selected cell is
            /// rebound.
            /// </summary>
            private void OnItemClick(View itemView, int positon, int viewPagerPage)
            {
                // Converts page and column back to the flat index, e.g. page 1 column 4 gives 11,
                // and hands it to the fragment, which passes it on to the view model only if it
                // changed.
                fragment.SelectedVmDayIndex = GetVmDayIndex(viewPagerPage, positon);

                itemView.Selected = true;
                // Unselects the previous cell unless it is the same one, then remembers the new
                // cell for the next tap.
                if (oldView != null && oldView != itemView)
                {
                    oldView.Selected = false;
                }
                oldView = itemView;
            }
            /// <summary>
            /// Inverse of the page/column split: e.g. page 2, position 3 gives 3 + 2 * 7 = 17.
            /// </summary>
            public int GetVmDayIndex(int viewPagerPage, int recycerViewPosition)
            {
                return recycerViewPosition + (viewPagerPage * 7);
            }
            /// <summary>
            /// Detaching the page's RecyclerView adapter first runs OnDetachedFromRecyclerView,
            /// which removes that adapter's view-model, calendar and spinner subscriptions before
            /// the page view is dropped.
            /// </summary>
            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
            {
                var viewPager = Android.Runtime.Extensions.JavaCast<Android.Support.V4.View.ViewPager>(container);
                (view as View)?.FindViewById<RecyclerView>(Resource.Id.TApageViewerRecycler)?.SetAdapter(null);
                viewPager.RemoveView(view as View);
            }
            #region DaysRecyclerAdapter
            /// <summary>
            /// Shows the seven days of one pager page and rebinds them whenever the calendar list,
            /// the selected-date event or the employee spinner changes.
            /// </summary>
            public class DaysRecyclerAdapter : RecyclerView.Adapter, Telriria.Droid.Helpers.IItemClickListener
            {
                private DaysPagerAdapter daysPagerAdapter;
                ObservableCollection<CalendarItem> currentCalendarItems;
                /// <summary>
                /// Pager page this adapter shows; a cell's flat index is its position plus Page *
                /// 7.
                /// </summary>
                public int Page;
                RecyclerView view;
                Spinner spinner;
                public DaysRecyclerAdapter(
                    DaysPagerAdapter daysPagerAdapter,
                    RecyclerView view,
                    ObservableCollection<CalendarItem> currentCalendarItems,
                    int page)
                {
                    this.daysPagerAdapter = daysPagerAdapter;
                    this.currentCalendarItems = currentCalendarItems;
                    this.Page = page;

                    // All three subscriptions are removed in OnDetachedFromRecyclerView; each only
                    // triggers a full rebind.
                    this.currentCalendarItems.CollectionChanged += CurrentCalendarItems_CollectionChanged;
                    daysPagerAdapter.fragment.Vm.MustSelectCalendarAtIndex += Vm_MustSelectCalendarAtIndex;
                    this.spinner = daysPagerAdapter.fragment.AudiologistSpinner;
                    // Changing the employee rebinds the cells so their colors follow the new
                    // employee's availability.
                    this.spinner.ItemSelected += AudiologistSpinner_ItemSelected;
                    this.view = view;
                }
                /// <summary>
                /// Inflates one day cell; the holder does the click wiring.
                /// </summary>
                public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
                {
                    var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_calendar, parent, false);
                    var viewHolder = new DaysViewHolder(view, daysPagerAdapter);
                    // Holders are never recycled, so each of the seven cells keeps its own holder
                    // and its selected state.
                    viewHolder.IsRecyclable = false;
                    return viewHolder;
                }

                /// <summary>
                /// The requested index itself is not used here; the rebind lets OnBindViewHolder
                /// find the newly selected day and mark it.
                /// </summary>
                private void Vm_MustSelectCalendarAtIndex(int obj)
                {
                    this.NotifyDataSetChanged();
                }

                private void CurrentCalendarItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
                {
                    this.NotifyDataSetChanged();
                }

                private void AudiologistSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
                {
                    this.NotifyDataSetChanged();
                }

                /// <summary>
                /// Runs when DestroyItem clears this adapter, and is the one place where the three
                /// handlers attached in the constructor are removed.
                /// </summary>
                public override void OnDetachedFromRecyclerView(RecyclerView recyclerView)
                {
                    this.currentCalendarItems.CollectionChanged -= CurrentCalendarItems_CollectionChanged;
                    daysPagerAdapter.fragment.Vm.MustSelectCalendarAtIndex -= Vm_MustSelectCalendarAtIndex;
                    this.spinner.ItemSelected -= AudiologistSpinner_ItemSelected;
                    base.OnDetachedFromRecyclerView(recyclerView);
                }

                /// <summary>
                /// Fills one day cell from the flat list at position + Page * 7; filler cells are
                /// blanked, days show their number, other item types show the end-of-calendar
                /// image.
                /// </summary>
                public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
                {
                    // An empty calendar list leaves the cells blank instead of failing on the
                    // index below.
                    if (currentCalendarItems.Count() == 0)
                        return;
                    DaysViewHolder myHolder = holder as DaysViewHolder;
                    // E.g. page 3, position 2 gives flat index 23.
                    var index = position + Page * 7;
                    CalendarItem calendarItem = currentCalendarItems[index];

                    // Filler cells pad a week row; the method returns before the click listener is
                    // attached, so a filler cell's holder never gets one.
                    if (calendarItem.ItemType == CalendarItemType.Filler)
                    {
                        myHolder.Day.Visibility = ViewStates.Visible;
                        myHolder.ImageEndOFCalendar.Visibility = ViewStates.Gone;
                        myHolder.Day.Text = "";
                        myHolder.DayLayout.Clickable = false;
                        return;
                    }
                    else if (calendarItem.ItemType.Equals(CalendarItemType.Day))
                    {
                        myHolder.Day.Visibility = ViewStates.Visible;
                        myHolder.ImageEndOFCalendar.Visibility = ViewStates.Gone;
                        // Shows only the day of the month, e.g. 5 for the fifth.
                        myHolder.Day.Text = currentCalendarItems[index].Date.Day.ToString();
                    }
                    else
                    {
                        // Any type other than Filler and Day is drawn as the end-of-calendar image
                        // with the cell background removed.
                        myHolder.Day.Visibility = ViewStates.Gone;
                        myHolder.ImageEndOFCalendar.Visibility = ViewStates.Visible;
                        myHolder.DayLayout.Background = null;
                    }

                    // Days with at least one slot get one color-state list and days without slots
                    // get the other, both loaded from XML resources.
                    if (calendarItem.AvailabilityForDate.Slots.Count > 0)
                    {
                        try
                        {
                            // Any failure in loading or parsing the resource is caught and the
                            // cell keeps its previous text color.
                            var xml = (Android.Runtime.XmlResourceParserReader)daysPagerAdapter.fragment.Context.Resources.GetXml(Resource.Xml.textview_calendarday_fills);

                            var colors = ColorStateList.CreateFromXml(daysPagerAdapter.fragment.Context.Resources, xml);
                            myHolder.Day.SetTextColor(colors);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // Same loading as above, with the color list for days that have no slots.
                        try
                        {
                            var xml = (Android.Runtime.XmlResourceParserReader)daysPagerAdapter.fragment.Context.Resources.GetXml(Resource.Xml.textview_calendarday_nofills);

                            var colors = ColorStateList.CreateFromXml(daysPagerAdapter.fragment.Context.Resources, xml);
                            myHolder.Day.SetTextColor(colors);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // The listener is attached on every bind, after the filler check, so only day
                    // and end-of-calendar cells forward taps.
                    myHolder.SetItemClickListener(this);
                    var vmIndex = daysPagerAdapter.GetVmDayIndex(Page, position);
                    // Rebinding the view model's selected day simulates a tap on it, so its cell
                    // is marked selected and becomes the pager adapter's oldView; the fragment's
                    // setter sees an unchanged index and does not reselect it.
                    if (daysPagerAdapter.fragment.SelectedVmDayIndex == vmIndex)
                    {
                        myHolder.OnClick(myHolder.ItemView);
                    }
                }
                /// <summary>
                /// Forwards a cell tap with this adapter's page, so the pager adapter can rebuild
                /// the flat index.
                /// </summary>
                public void OnClick(View itemView, int positon)
                {
                    daysPagerAdapter.OnItemClick(itemView, positon, this.Page);
                }
                /// <summary>
                /// Always seven cells, one week row, whatever the size of the list; the pager's
                /// Count keeps page numbers inside whole rows.
                /// </summary>
                public override int ItemCount => 7;
                /// <summary>
                /// Holds the day text, the end-of-calendar image and the cell layout, and turns a
                /// tap on the cell into a call on its item listener.
                /// </summary>
                public class DaysViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
                {
                    public TextView Day { get; private set; }
                    public ImageView ImageEndOFCalendar { get; private set; }
                    public LinearLayout DayLayout { get; private set; }
                    Telriria.Droid.Helpers.IItemClickListener itemClickListener;

                    public DaysViewHolder(View itemView, DaysPagerAdapter daysPagerAdapter) : base(itemView)
                    {
                        Day = itemView.FindViewById<TextView>(Resource.Id.txtDate);
                        DayLayout = itemView.FindViewById<LinearLayout>(Resource.Id.dayLayout);
                        ImageEndOFCalendar = itemView.FindViewById<ImageView>(Resource.Id.imgEndOFCalendar);
                        // The holder itself handles clicks on the whole cell and forwards them
                        // only once a listener has been set.
                        itemView.SetOnClickListener(this);
                    }
                    /// <summary>
                    /// Set from OnBindViewHolder; until then taps on the cell do nothing.
                    /// </summary>
                    public void SetItemClickListener(Telriria.Droid.Helpers.IItemClickListener i)
                    {
                        this.itemClickListener = i;
                    }
                    public void OnClick(View v) 
                    {
                        // AdapterPosition is the cell's column on its page, 0 to 6, which the
                        // adapter combines with its page number.
                        if (itemClickListener != null)
                        {
                            itemClickListener?.OnClick(v, AdapterPosition);

                        }
                    }
                }

            }

            #endregion DaysRecyclerAdapter
        }

        #endregion Pager Adapter
    }

}

/*
 * Shows the user's appointments in one vertical RecyclerView, with upcoming appointments first and
 * past ones after them. OnViewCreated loads the view model, builds an adapter over
 * Vm.SortedAppointment, and shows either the list or the empty-list message. BindViewHolder and
 * ResultClick both turn a flat list position into an entry of NextAppointment or PastAppointment.
 * Positions below NextAppointment.Count are upcoming; the rest are past, shifted down by that
 * count. Tapping a row loads that appointment into the shared AppointmentFlow.Instance, works out
 * whether it is new or past, and pushes the thank-you page with those flags.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Base;

namespace Telriria.Droid.Fragments
{
    public class MyAppointmentFragment : BaseFragment<MyAppointmentListViewModel>
    {
        private RecyclerView RecyclerAppointents;
        private TextView EmptyList;
        private Button BookAppointment;
        /// <summary>
        /// These three flags are sent as navigation parameters by ResultClick. ResultClick sets
        /// IsNewAppointment and IsPastAppointment; FromSummary is only ever set from outside
        /// through its property.
        /// </summary>
        private bool _FromSummary;
        private bool _IsNewAppointment;
        private bool _IsPastAppointment;
        #region Properties

        protected override int LayoutResource => Resource.Layout.MyAppointment;

        #endregion
        #region Public methods

        /// <summary>
        /// The empty Bundle ensures Arguments is never null for code that reads it later.
        /// </summary>
        public static MyAppointmentFragment NewInstance()
        {
            var myAppointmentFragment = new MyAppointmentFragment { Arguments = new Bundle() };

            return myAppointmentFragment;
        }
        #endregion
        #region Properties
        public bool FromSummary { get => _FromSummary; set => _FromSummary = value; }
        public bool IsNewAppointment { get => _IsNewAppointment; set => _IsNewAppointment = value; }
        public bool IsPastAppointment { get => _IsPastAppointment; set => _IsPastAppointment = value; }
        #endregion
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.RecyclerAppointents = view.FindViewById<RecyclerView>(Resource.Id.MyAppointmentsRecyclerView);
            this.EmptyList = view.FindViewById<TextView>(Resource.Id.emptyListTextView);
            this.BookAppointment = view.FindViewById<Button>(Resource.Id.btn_booknow);

            // Initialize and ReloadData must run first, because the counts tested below and the
            // list handed to the adapter are read right after these calls.
            this.Vm.Initialize();
            this.Vm.ReloadData();

            this.RecyclerAppointents.SetLayoutManager(new LinearLayoutManager(this.Context, LinearLayoutManager.Vertical, false));
            List<AppointmentFlow> sortedAppointment = this.Vm.SortedAppointment;
            // The adapter inflates cell_appointment for each item, fills it through BindViewHolder
            // and sends taps to ResultClick. BindViewHolder reads the view model's lists by
            // position rather than using the item it is given.
            var adapter = ExtensionsAndroid2.GetRecyclerAdapter<AppointmentFlow>(this.Vm.SortedAppointment, this.BindViewHolder,
                                                                                 Resource.Layout.cell_appointment, ResultClick);

            this.RecyclerAppointents.SetAdapter(adapter);

            // These are one-way bindings from the view model to the views. HtmlToTextConverter
            // turns the HTML strings into formatted text before they are assigned.
            this.AddBinding(() => this.Vm.NoAppointmentMessage, () => this.EmptyList.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(this.HtmlToTextConverter);
            this.AddBinding(() => this.Vm.BookButtonTitle, () => this.BookAppointment.TextFormatted, BindingMode.OneWay)
                .ConvertSourceToTarget(this.HtmlToTextConverter);

            // This choice is made once, when the view is created. If the lists change later, the
            // recycler and the empty message are not shown or hidden again here.
            if (this.Vm.PastAppointment.Count == 0 && this.Vm.NextAppointment.Count == 0)
            {
                this.AddBinding(() => this.Vm.NoAppointmentMessage, () => this.EmptyList.TextFormatted, BindingMode.OneWay)
                    .ConvertSourceToTarget(this.HtmlToTextConverter);
                this.RecyclerAppointents.Visibility = ViewStates.Gone;
            }
            else
            {
                // With appointments present, EmptyList is bound to the header description but is
                // set to Gone straight after, so the text stays hidden.
                this.AddBinding(() => this.Vm.HeaderDescritpion, () => this.EmptyList.TextFormatted, BindingMode.OneWay)
                    .ConvertSourceToTarget(this.HtmlToTextConverter);
                this.RecyclerAppointents.Visibility = ViewStates.Visible;
                this.EmptyList.Visibility = ViewStates.Gone;
            }
            this.BookAppointment.Click += this.BookAppointment_Click;

        }

        private void BookAppointment_Click(object sender, EventArgs e)
        {
            this.Vm.GoToStoreLocator();
        }

        /// <summary>
        /// Only newindex is used. Example: with 2 upcoming and 3 past appointments, newindex 3 is
        /// not below 2, so the tap is treated as past and selects PastAppointment[3 - 2] =
        /// PastAppointment[1].
        /// </summary>
        private void ResultClick(int oldIndex, View oldView, int newindex, View newView)
        {
            int nextCount = this.Vm.NextAppointment.Count;
            int pastCount = this.Vm.PastAppointment.Count;

            // When both lists have entries, the index decides the section. When only one list has
            // entries, every row belongs to that list.
            if (nextCount > 0 && pastCount > 0)
            {
                if (newindex < nextCount)
                {
                    this.IsNewAppointment = true;
                    this.IsPastAppointment = false;
                }
                else
                {
                    this.IsNewAppointment = false;
                    this.IsPastAppointment = true;
                }
            }
            else if (nextCount == 0 && pastCount > 0)
            {
                this.IsNewAppointment = false;
                this.IsPastAppointment = true;
            }
            else if (nextCount > 0 && pastCount == 0)
            {
                this.IsNewAppointment = true;
                this.IsPastAppointment = false;
            }

            if (this.IsNewAppointment)
            {
                // The tapped appointment replaces the contents of the shared AppointmentFlow
                // singleton, so later steps of the flow work on this item.
                AppointmentFlow.Instance.ResetWithItem(this.Vm.NextAppointment[newindex]);
            }
            else
            {
                // Past rows come after the upcoming ones, so subtracting nextCount turns the flat
                // position back into an index into PastAppointment.
                AppointmentFlow.Instance.ResetWithItem(this.Vm.PastAppointment[newindex - nextCount]);
            }

            // The order FromSummary, IsNewAppointment, IsPastAppointment is positional, so the
            // receiving page depends on it.
            var parameters = new object[]
            {
                this.FromSummary,
                this.IsNewAppointment,
                this.IsPastAppointment
            };

            // This pushes the thank-you page by its route key and passes "MyAppointments" as the
            // origin.
            this.Vm.GoTo("book_appointment_thankyoupage", NavigationType.Push, "MyAppointments", parameters);
        }

        /// <summary>
        /// Each cell is filled from NextAppointment or PastAppointment according to myPosition. A
        /// section header is shown on the first row of each section. The separator bar (greenBar)
        /// is hidden on the last row of a section.
        /// </summary>
        private void BindViewHolder(GalaSoft.MvvmLight.Helpers.CachingViewHolder holder, AppointmentFlow appointment,
                                    int myPosition)
        {

            FrameLayout NewMessLayout = holder.FindCachedViewById<FrameLayout>(Resource.Id.frame_element);
            TextView NewAppointMessage = holder.FindCachedViewById<TextView>(Resource.Id.cell_newAppointMessage);
            // Every cell gets the header description, but the frame that holds it is made visible
            // only on row 0.
            NewAppointMessage.Text = this.Vm.HeaderDescritpion;
            View greenBar = holder.FindCachedViewById<View>(Resource.Id.blackbar);
            View bottomBar = holder.FindCachedViewById<View>(Resource.Id.cell_appointment_bottombar);


            // The counts are read on every bind, so the mapping follows the view model's current
            // lists.
            var nextAppoint = this.Vm.NextAppointment.Count;
            var pastAppoint = this.Vm.PastAppointment.Count;
            var totalAppoint = nextAppoint + pastAppoint;

            var btnnn = holder.FindCachedViewById<Button>(Resource.Id.cell_appointment_cancel_appointment);
            btnnn.Click += Btnnn_Click;

            // Row 0 starts whichever section comes first. That is upcoming when any upcoming
            // appointments exist; otherwise it is past, and the header uses PastHeaderText.
            if (myPosition == 0)
            {
                NewMessLayout.Visibility = ViewStates.Visible;
                if (nextAppoint > 0)
                {
                    holder.FindCachedViewById<LinearLayout>(Resource.Id.hedarTitleLabel).Visibility = ViewStates.Visible;
                    holder.FindCachedViewById<TextView>(Resource.Id.HeaderTitleLabe).Text = this.Vm.NextHeaderText;
                    bottomBar.Visibility = ViewStates.Gone;
                    greenBar.Visibility = ViewStates.Visible;
                    holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_shop_locator).Text = this.Vm.NextAppointment[myPosition].Store?.DisplayStoreName;
                    holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_date).Text = this.Vm.NextAppointment[myPosition].DateLabel;
                    holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_hour).Text = this.Vm.NextAppointment[myPosition].HourLabel;

                    // If there is only one upcoming appointment, row 0 is also the last upcoming
                    // row, so its bar is hidden.
                    if (myPosition == nextAppoint - 1)
                    {
                        greenBar.Visibility = ViewStates.Gone;
                    }
                }
                else if (pastAppoint > 0)
                {
                    holder.FindCachedViewById<LinearLayout>(Resource.Id.hedarTitleLabel).Visibility = ViewStates.Visible;
                    holder.FindCachedViewById<TextView>(Resource.Id.HeaderTitleLabe).Text = this.Vm.PastHeaderText;
                    bottomBar.Visibility = ViewStates.Gone;
                    greenBar.Visibility = ViewStates.Visible;
                    holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_shop_locator).Text = this.Vm.PastAppointment[myPosition].Store?.DisplayStoreName;
                    holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_date).Text = this.Vm.PastAppointment[myPosition].DateLabel;
                    holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_hour).Text = this.Vm.PastAppointment[myPosition].HourLabel;

                    if (myPosition == pastAppoint - 1)
                    {
                        greenBar.Visibility = ViewStates.Gone;
                    }
                }
            }
            else
            {
                NewMessLayout.Visibility = ViewStates.Gone;
                // From here, rows 1 to nextAppoint-1 are upcoming, and the rows after them are
                // past, offset by nextAppoint.
                if (nextAppoint > 0)
                {
                    if (myPosition < nextAppoint)
                    {
                        holder.FindCachedViewById<LinearLayout>(Resource.Id.hedarTitleLabel).Visibility = ViewStates.Gone;
                        bottomBar.Visibility = ViewStates.Gone;

                        // The check below at myPosition == nextAppoint - 1 runs after this block
                        // and hides the bar anyway. As a result, the last upcoming row ends with
                        // greenBar hidden whether or not past rows follow.
                        if (myPosition == nextAppoint - 1 && pastAppoint != 0)
                        {
                            greenBar.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            greenBar.Visibility = ViewStates.Visible;
                        }

                        holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_shop_locator).Text = this.Vm.NextAppointment[myPosition].Store?.DisplayStoreName;
                        holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_date).Text = this.Vm.NextAppointment[myPosition].DateLabel;
                        holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_hour).Text = this.Vm.NextAppointment[myPosition].HourLabel;
                    }
                    else if (pastAppoint > 0)
                    {
                        // The first past row carries the past section header. Example: with 2
                        // upcoming and 3 past, position 2 shows PastHeaderText and
                        // PastAppointment[0].
                        if (myPosition == nextAppoint)
                        {
                            holder.FindCachedViewById<LinearLayout>(Resource.Id.hedarTitleLabel).Visibility = ViewStates.Visible;
                            holder.FindCachedViewById<TextView>(Resource.Id.HeaderTitleLabe).Text = this.Vm.PastHeaderText;
                            bottomBar.Visibility = ViewStates.Gone;
                            greenBar.Visibility = ViewStates.Visible;
                            holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_shop_locator).Text = this.Vm.PastAppointment[myPosition - nextAppoint].Store?.DisplayStoreName;
                            holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_date).Text = this.Vm.PastAppointment[myPosition - nextAppoint].DateLabel;
                            holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_hour).Text = this.Vm.PastAppointment[myPosition - nextAppoint].HourLabel;
                        }
                        else
                        {
                            holder.FindCachedViewById<LinearLayout>(Resource.Id.hedarTitleLabel).Visibility = ViewStates.Gone;
                            bottomBar.Visibility = ViewStates.Gone;
                            greenBar.Visibility = ViewStates.Visible;

                            holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_shop_locator).Text = this.Vm.PastAppointment[myPosition - nextAppoint].Store?.DisplayStoreName;
                            holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_date).Text = this.Vm.PastAppointment[myPosition - nextAppoint].DateLabel;
                            holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_hour).Text = this.Vm.PastAppointment[myPosition - nextAppoint].HourLabel;
                        }
                    }
                    if (myPosition == nextAppoint - 1)
                    {
                        greenBar.Visibility = ViewStates.Gone;
                    }
                }
                else if (pastAppoint > 0)
                {
                    // With no upcoming appointments, positions index PastAppointment directly.
                    if (myPosition < pastAppoint)
                    {
                        holder.FindCachedViewById<LinearLayout>(Resource.Id.hedarTitleLabel).Visibility = ViewStates.Gone;
                        bottomBar.Visibility = ViewStates.Gone;
                        greenBar.Visibility = ViewStates.Visible;
                        holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_shop_locator).Text = this.Vm.PastAppointment[myPosition].Store?.DisplayStoreName;
                        holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_date).Text = this.Vm.PastAppointment[myPosition].DateLabel;
                        holder.FindCachedViewById<TextView>(Resource.Id.cell_appointment_hour).Text = this.Vm.PastAppointment[myPosition].HourLabel;
                    }
                    // The last past row hides its separator bar.
                    if (myPosition == pastAppoint - 1)
                    {
                        greenBar.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        private void Btnnn_Click(object sender, EventArgs e)
        {
        }
    }
}

/*
 * Android screen where the user enters rule-test inputs (dates, device attributes, changed-setting
 * flags, mean daily usage) and submits them through the view model. OnViewCreated finds seventeen
 * EditText fields, binds each field's hint one-way and its text two-way to view-model properties,
 * and attaches click handlers that open either a date picker or a NumberPicker dialog. Save runs
 * the view model's SaveButtonCommand. When the view model raises PresentAlert, a two-button dialog
 * appears, and its positive button leaves this screen and opens a modal built from Request.
 * Request is bound two-way to the view model's Request, so the modal gets whatever value the view
 * model last set.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Telriria.Droid.Activities;
using Telriria.Droid.Base;
using Telriria.Droid.Fragments.Main;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using RuleEngine;
using Switch = Android.Widget.Switch;

namespace Telriria.Droid.Fragments.Home
{
    public class TestRuleFragment : BaseFragment<TestRuleViewModel>
    {

        /// <summary>
        /// Backing field for Request, filled through the two-way binding in OnViewCreated and read
        /// by showTeaser when the modal is opened.
        /// </summary>
        RuleRequest _Request;

        /// <summary>
        /// Creates the fragment with an empty argument bundle, so no input is passed in at
        /// construction.
        /// </summary>
        public static TestRuleFragment NewInstance()
        {

            var args = new Bundle();
            return new TestRuleFragment() { Arguments = args };
        }
        public RuleRequest Request
        {
            get
            {
                return _Request;
            }
            set
            {
                _Request = value;

            }
        }
        protected override int LayoutResource => Resource.Layout.fragment_rule_test;

        public override bool UseFullscreenPadding => false;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var todayDate = view.FindViewById<EditText>(Resource.Id.TestRuleTodayDate);
            var onboardingCompletionDate = view.FindViewById<EditText>(Resource.Id.TestRuleOnboardingCompletion);
            var fittingDate = view.FindViewById<EditText>(Resource.Id.TestRuleFittingDate);
            var dateOfAppointment = view.FindViewById<EditText>(Resource.Id.TestRuleDateOfAppointment);
            var deviceType = view.FindViewById<EditText>(Resource.Id.TestRuleDeviceType);
            var appLocation = view.FindViewById<EditText>(Resource.Id.TestRuleAppLocation);
            var homeCountry = view.FindViewById<EditText>(Resource.Id.TestRuleHomeCountry);
            var connectionType = view.FindViewById<EditText>(Resource.Id.TestRuleConnectionType);
            var programChanged = view.FindViewById<EditText>(Resource.Id.TestRuleProgramChanged);
            var hearingDirectionChanged = view.FindViewById<EditText>(Resource.Id.TestRuleHearingDirectionChanged);
            var bassChanged = view.FindViewById<EditText>(Resource.Id.TestRuleBassChanged);
            var trebleChanged = view.FindViewById<EditText>(Resource.Id.TestRuleTrebleChanged);
            var noiseChanged = view.FindViewById<EditText>(Resource.Id.TestRuleNoiseChanged);
            var windChanged = view.FindViewById<EditText>(Resource.Id.TestRuleWindChanged);
            var volumeChanged = view.FindViewById<EditText>(Resource.Id.TestRuleVolumeChanged);
            var articleTagging = view.FindViewById<EditText>(Resource.Id.TestRuleArticleTagging);
            var meanDailyUsage = view.FindViewById<EditText>(Resource.Id.TestRuleMeanDailyUsage);

            var btnSave = view.FindViewById<Button>(Resource.Id.registerDataButton);
            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            // One-way bindings copy view-model texts into each field's Hint. EtGenericPicker_Click
            // compares these hints to choose its value list, so the hint strings decide which
            // choices a field offers.
            AddBinding(() => Vm.TodayDate, todayDate, () => todayDate.Hint);
            AddBinding(() => Vm.OnBoardingCompletionDate, onboardingCompletionDate, () => onboardingCompletionDate.Hint);
            AddBinding(() => Vm.FittingDate, fittingDate, () => fittingDate.Hint);
            AddBinding(() => Vm.DateOfAppointment, dateOfAppointment, () => dateOfAppointment.Hint);
            AddBinding(() => Vm.DeviceType, deviceType, () => deviceType.Hint);
            AddBinding(() => Vm.AppLocation, appLocation, () => appLocation.Hint);
            AddBinding(() => Vm.HomeCountry, homeCountry, () => homeCountry.Hint);
            AddBinding(() => Vm.ConnectionType, connectionType, () => connectionType.Hint);
            AddBinding(() => Vm.ProgramChanged, programChanged, () => programChanged.Hint);
            AddBinding(() => Vm.HearingDirectionChanged, hearingDirectionChanged, () => hearingDirectionChanged.Hint);
            AddBinding(() => Vm.BassChanged, bassChanged, () => bassChanged.Hint);
            AddBinding(() => Vm.TrebleChanged, trebleChanged, () => trebleChanged.Hint);
            AddBinding(() => Vm.NoiseChanged, noiseChanged, () => noiseChanged.Hint);
            AddBinding(() => Vm.WindChanged, windChanged, () => windChanged.Hint);
            AddBinding(() => Vm.VolumeChanged, volumeChanged, () => volumeChanged.Hint);
            AddBinding(() => Vm.ArticleTagging, articleTagging, () => articleTagging.Hint);
            AddBinding(() => Vm.MeanDailyUsage, meanDailyUsage, () => meanDailyUsage.Hint);
            // Two-way bindings keep the typed or picked text in sync with the view model's *Text
            // properties. Text set by the picker dialogs therefore reaches the view model without
            // extra code.
            AddBinding(() => Vm.TodayDateText, todayDate, () => todayDate.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.OnBoardingCompletionDateText, onboardingCompletionDate, () => onboardingCompletionDate.Text,
                BindingMode.TwoWay);
            AddBinding(() => Vm.FittinDateText, fittingDate, () => fittingDate.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.DateOfAppointmentText, dateOfAppointment, () => dateOfAppointment.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.DeviceTypeText, deviceType, () => deviceType.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.AppLocationText, appLocation, () => appLocation.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.HomeCountryText, homeCountry, () => homeCountry.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.ConnectionTypeText, connectionType, () => connectionType.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.ProgramChangedText, programChanged, () => programChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.HearingDirectionChangedText, hearingDirectionChanged, () => hearingDirectionChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.BassChangedText, bassChanged, () => bassChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.TrebleChangedText, trebleChanged, () => trebleChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.NoiseChangedText, noiseChanged, () => noiseChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.WindChangedText, windChanged, () => windChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.VolumeChangedText, volumeChanged, () => volumeChanged.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.ArticleTaggingText, articleTagging, () => articleTagging.Text, BindingMode.TwoWay);
            AddBinding(() => Vm.MeanDailyUsageText, meanDailyUsage, () => meanDailyUsage.Text, BindingMode.TwoWay);
            // Binds the fragment's own Request property rather than a view, so the view model's
            // Request is readable here when the alert's positive button is pressed.
            AddBinding(() => Vm.Request, () => Request, BindingMode.TwoWay);
            btnCancel.Click += BtnCancel_Click;
            // Ties the button's Click event to the view model's save command through MvvmLight.
            btnSave.SetCommand("Click", Vm.SaveButtonCommand);

            Vm.PresentAlert += Vm_PresentAlert;
            // The four date fields open a date picker. The other fields below open the generic
            // list picker, and meanDailyUsage gets no picker handler.
            todayDate.Click += EtDatePicker_Click;
            onboardingCompletionDate.Click += EtDatePicker_Click;
            fittingDate.Click += EtDatePicker_Click;
            dateOfAppointment.Click += EtDatePicker_Click;
            deviceType.Click += EtGenericPicker_Click;
            appLocation.Click += EtGenericPicker_Click;
            homeCountry.Click += EtGenericPicker_Click;
            connectionType.Click += EtGenericPicker_Click;
            programChanged.Click += EtGenericPicker_Click;
            hearingDirectionChanged.Click += EtGenericPicker_Click;
            bassChanged.Click += EtGenericPicker_Click;
            trebleChanged.Click += EtGenericPicker_Click;
            noiseChanged.Click += EtGenericPicker_Click;
            windChanged.Click += EtGenericPicker_Click;
            volumeChanged.Click += EtGenericPicker_Click;
            articleTagging.Click += EtGenericPicker_Click;

        }

        /// <summary>
        /// Shows a DatePickerDialog that starts on today's date and writes the chosen date back
        /// into the EditText that was clicked. Clicks from any other view type are ignored.
        /// </summary>
        void EtDatePicker_Click(object sender, EventArgs e)
        {
            var et = sender as EditText;
            if (et == null) return;

            DateTime time = DateTime.Today;
            var date = new DatePickerDialog(Activity,
                delegate (object sender1, DatePickerDialog.DateSetEventArgs e1)
                {
                    // Writes the date as day/month/four-digit year with zero padding, so day 5 of
                    // month 3 becomes "05/03/" followed by the year.
                    et.Text = e1.Date.ToString("dd/MM/yyyy");
                },
                time.Year, time.Month - 1, time.Day);

            date.DatePicker.MinDate = (long)time.Millisecond;

            date.Show();
        }

        /// <summary>
        /// Builds a new dialog on each click with a NumberPicker whose choices depend on the
        /// clicked field's hint. OK copies the selected choice into the field and Clear empties it,
        /// and both dismiss the dialog.
        /// </summary>
        void EtGenericPicker_Click(object sender, EventArgs e)
        {
            string[] values;

            var et = sender as EditText;
            if (et == null) return;
            Dialog dialog = new Dialog(Activity);
            dialog.SetTitle("Test");
            dialog.SetContentView(Resource.Layout.generic_picker);
            Button dialogButton = (Button)dialog.FindViewById(Resource.Id.btnPickerOk);
            Button dialogButtonClear = (Button)dialog.FindViewById(Resource.Id.btnPickerClear);
            NumberPicker picker = (NumberPicker)dialog.FindViewById(Resource.Id.genericPicker);


            // The hint is compared ignoring case, so "device type" also matches here.
            if (et.Hint.Equals("Device Type", StringComparison.OrdinalIgnoreCase))
            {
                values = new String[] { "ITE", "IIC", "BTE", "RIC", "ITC" };
            }
            else if (et.Hint.Equals("Connection Type", StringComparison.OrdinalIgnoreCase))
            {
                values = new String[] { "Connected", "notConnected" };
            } else
            {
                // Any field whose hint matches neither case above is treated as a true/false flag.
                values = new String[] { "true", "false" };
            }

            // Populate NumberPicker values from minimum and maximum value range
            // Set the minimum value of NumberPicker
            picker.MinValue = 0; //from array first value
                                 //Specify the maximum value/number of NumberPicker
            picker.MaxValue = values.Length - 1; //to array last value
            // With MinValue 0 and MaxValue Length - 1, the picker's Value is an index into values.
            // For Device Type there are five entries, MaxValue is 4, and Value 2 shows "BTE".
            picker.SetDisplayedValues(values);
            //Specify the NumberPicker data source as array elements
            var formatter = new Formatter(values);
            // The formatter maps each index to the same array entry, so it agrees with the
            // displayed values.
            picker.SetFormatter(formatter);

            // The lambdas capture et and values, so each dialog writes only to the field that
            // opened it.
            dialogButton.Click += (sender1, e1) => { et.Text = values[picker.Value]; dialog.Dismiss(); };
            // Clear sets an empty string rather than null, and the two-way binding passes that
            // empty text on to the view model.
            dialogButtonClear.Click += (sender2, e2) => { et.Text = "";  dialog.Dismiss(); };
            dialog.Show();

        }
        /// <summary>
        /// Cancel goes back through the base class's OnBackPressed without running the save
        /// command.
        /// </summary>
        void BtnCancel_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
        /// <summary>
        /// Casts the host Activity to HomeActivity, so hosting this fragment in any other activity
        /// throws InvalidCastException when an alert is raised.
        /// </summary>
        void Vm_PresentAlert(string title, string body)
        {
            PresentAlert(title, body, (HomeActivity)Activity);
        }

        /// <summary>
        /// Holds the most recently shown alert so the button callbacks can hide or dismiss it. Each
        /// new PresentAlert call replaces it.
        /// </summary>
        AlertDialog alert;
        void PresentAlert(string title, string message, HomeActivity homeActivity)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(Context);
            builder.SetTitle(title);
            builder.SetMessage(message);


            // The negative button only hides the alert and leaves the user on this screen.
            builder.SetNegativeButton(Vm.KoButtonText,
                 new EventHandler<DialogClickEventArgs>((sender, e) =>
                 {
                     closeAlert();
                 })
            );


            // The positive button closes this screen and opens the follow-up modal.
            builder.SetPositiveButton(Vm.OkButtonText,
                 new EventHandler<DialogClickEventArgs>((sender, e) =>
                 {
                     showTeaser(homeActivity);
                 })
            );

            // builder.Show creates and displays the dialog in one step, and its result is stored
            // for closeAlert and showTeaser.
            alert = builder.Show();
        }

        /// <summary>
        /// Hides the current alert instead of dismissing it.
        /// </summary>
        void closeAlert()
        {
            alert.Hide();
        }

        /// <summary>
        /// Dismisses the alert first, then goes back from this screen, and finally asks the parent
        /// to open a modal built from the current Request.
        /// </summary>
        void showTeaser(HomeActivity homeActivity)
        {
            alert.Dismiss();
            OnBackPressed();
            ParentMainFragment.OpenModal(CompanionModalMainFragment.NewInstance(Request), true, true);

        }
    }

    /// <summary>
    /// Supplies NumberPicker with the text for each index. It extends Java.Lang.Object so that this
    /// C# class can implement the Android Java interface.
    /// </summary>
    class Formatter : Java.Lang.Object, NumberPicker.IFormatter
    {
        /// <summary>
        /// The same array that the picker displays. Its length must cover the picker's MaxValue.
        /// </summary>
        public string[] values;
        public Formatter(string[] values)
        {
            this.values = values;
        }
        /// <summary>
        /// Returns the entry at the given index. Any index outside 0 to values.Length - 1 throws,
        /// and the picker's MinValue and MaxValue keep the index inside that range.
        /// </summary>
        public string Format(int value)
        {
            return values[value];
        }
    }
}

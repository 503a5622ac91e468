/*
 * Builds a rule-engine request from text typed on a test screen, runs the rules loaded from a file
 * against it, and reports the outcome through an alert event. The save command calls
 * SaveButtonPressed, which copies the bound Text properties, parses dates, flags and usage into a
 * new request stored in Request, and gathers watched-teaser history through RetrieveAppliedRules.
 * It then evaluates the request against the rules file and raises PresentAlert with a title and
 * message. A parse failure throws out of the command before any alert is raised, so the view sees
 * nothing unless it handles the exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Telriria.Models;
using FileProviderLib;
using GalaSoft.MvvmLight.Command;
using RuleEngine;
using RuleEngine.Model;
using RuleEngine.Service;

namespace Telriria.ViewModels
{
	public class TestRuleViewModel : MyBaseViewModel
	{
        /// <summary>
        /// Created without a can-execute check, so the button stays enabled and every press runs a
        /// full parse and evaluation.
        /// </summary>
        public RelayCommand SaveButtonCommand { get; set; }
        /// <summary>
        /// Arguments are title then message; it is raised once per run that gets through parsing
        /// and evaluation.
        /// </summary>
        public event Action<string, string> PresentAlert;

        public TestRuleViewModel()
        {
            // Binding the command here means the save handler is wired before the view can touch
            // it.
            SaveButtonCommand = new RelayCommand(SaveButtonPressed);

            Title = "Test rule";
        }

        /// <summary>
        /// Starts as an empty request so Request is non-null before the first save; each save
        /// replaces it with a new object.
        /// </summary>
        RuleRequest _Request = new RuleRequest();

        void SaveButtonPressed()
        {
            // All field values are copied before the request is built, so the whole evaluation
            // works from one snapshot of the inputs.
            string todayDateTextTMP = TodayDateText;
            string onboardingCompletionDateTextTMP = OnBoardingCompletionDateText;
            string fittingDateTextTMP = FittinDateText;
            string dateOfAppointmentTextTMP = DateOfAppointmentText;
            string deviceTypeTextTMP = DeviceTypeText;
            string appLocationTextTMP = AppLocationText;
            string homeCountryTextTMP = HomeCountryText;
            string connectionTypeTextTMP = ConnectionTypeText;
            // An empty or blank flag field counts as true; any other text must be "true" or
            // "false" (any case), or bool.Parse throws.
            bool programChangedTextTMP = string.IsNullOrWhiteSpace(ProgramChangedText) ? true : bool.Parse(ProgramChangedText);
            bool hearingDirectionChangedTextTMP = string.IsNullOrWhiteSpace(HearingDirectionChangedText) ? true : bool.Parse(HearingDirectionChangedText);
            bool bassChangedTextTMP = string.IsNullOrWhiteSpace(BassChangedText) ? true : bool.Parse(BassChangedText);
            bool trebleChangedTextTMP = string.IsNullOrWhiteSpace(TrebleChangedText) ? true : bool.Parse(TrebleChangedText);
            bool noiseChangedTextTMP = string.IsNullOrWhiteSpace(NoiseChangedText) ? true : bool.Parse(NoiseChangedText);
            bool windChangedTextTMP = string.IsNullOrWhiteSpace(WindChangedText) ? true : bool.Parse(WindChangedText);
            bool volumeChangedTextTMP = string.IsNullOrWhiteSpace(VolumeChangedText) ? true : bool.Parse(VolumeChangedText);
            string articleTaggingTextTMP = ArticleTaggingText;
            // Mean daily usage stays as text here and is converted only further down, and only
            // when it is not blank.
            string meanDailyUsageTextTMP = MeanDailyUsageText;

            // A fresh request each time, so a date or usage left blank now does not keep the value
            // from an earlier run.
            Request = new global::RuleEngine.RuleRequest();

            // A blank date leaves that property as the new RuleRequest sets it; the same pattern
            // applies to the next three dates.
            if (!String.IsNullOrWhiteSpace(todayDateTextTMP))
            {
                // Dates must be typed exactly as dd/MM/yyyy, e.g. "05/03/2021"; parsing uses the
                // invariant culture and throws on any other form.
                Request.TodayDate = DateTime.ParseExact(todayDateTextTMP, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
            if (!String.IsNullOrWhiteSpace(onboardingCompletionDateTextTMP))
            {
                Request.OnboardingCompletionDate = DateTime.ParseExact(onboardingCompletionDateTextTMP, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
            if (!String.IsNullOrWhiteSpace(fittingDateTextTMP))
            {
                Request.FittingDate = DateTime.ParseExact(fittingDateTextTMP, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            }
            if (!String.IsNullOrWhiteSpace(dateOfAppointmentTextTMP))
            {
                Request.DateOfNextUpcomingAppointmentDate = DateTime.ParseExact(dateOfAppointmentTextTMP, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            }

            // Text values go in exactly as typed, with no trimming or checks, so null, empty or
            // padded input reaches the engine unchanged.
            Request.FormFactor = deviceTypeTextTMP;
            Request.AppLocation = appLocationTextTMP;
            Request.HomeCountry = homeCountryTextTMP;
            Request.ConnectionType = connectionTypeTextTMP;
            // Flag examples from the parsing above: blank gives true, "False" gives false, and
            // "no" has already thrown a FormatException.
            Request.ProgramChangedWithinAppBool = programChangedTextTMP;
            Request.HearingDirectionChangedWithinAppBool = hearingDirectionChangedTextTMP;
            Request.BassChangedWithinAppBool = bassChangedTextTMP;
            Request.TrebleChangedWithinAppBool = trebleChangedTextTMP;
            Request.NoiseChangedWithinAppBool = noiseChangedTextTMP;
            Request.WindChangedWithinAppBool = windChangedTextTMP;
            Request.VolumeChangedWithinAppBool = volumeChangedTextTMP;
            Request.ArticleTagging = articleTaggingTextTMP;

            if (!String.IsNullOrWhiteSpace(meanDailyUsageTextTMP))
            {
                // Parsed with the current culture, so the decimal separator follows the device
                // locale.
                Request.MeanDailyUsage = Decimal.Parse(meanDailyUsageTextTMP);
            }

            // Teasers already watched are passed in as applied rules, so the test run sees the
            // same history as real evaluation.
            Dictionary<string, AppliedRule> tmpAppliedRuleDictionary = RetrieveAppliedRules();
            // The rules file is chosen by the region and country base paths, e.g.
            // "<region>/<country>/ruleEngine/Rules.json".
            string rulePath = App.RegionDependentBasePath + "/" + App.CountryDependentBasePath + "/ruleEngine/Rules.json";
            // The whole rules file is read as one string, which becomes the rule set for this run
            // only.
            string fileContent = new FileProvider().Load(rulePath);
            // The rule text and the watched history go to a new service on each press, so edits to
            // storage or the file take effect on the next save.
            RuleService ruleService = new RuleService(fileContent, tmpAppliedRuleDictionary);
            // The request is read through the property, so this is the same object the bindings
            // now see.
            RuleResponse result = ruleService.Execute(Request);

            string title = "Rule Result";
            string message = "";
            // A null result means no rule matched; otherwise the alert names the rule and its
            // teaser.
            if (result != null)
            {
                // Example message for a match: "Rule R1, Teaser: T1" when the result carries
                // identifier R1 and teaser T1.
                message = "Rule " + result.RuleIdentifier + ", Teaser: " + result.TeaserId;
            }
            else
            {
                message = "No match rules";
            }

            // With no subscriber the null-conditional call drops the result silently.
            PresentAlert?.Invoke(title, message);
        }

		/// <summary>
		/// Converts stored watched teasers into applied rules keyed by rule identifier, keeping
		/// each teaser's applied time.
		/// </summary>
		Dictionary<string, AppliedRule> RetrieveAppliedRules()
		{
			// Each key of the stored watched-teaser dictionary is used as a rule identifier.
			Dictionary<string, WatchedTeaser> tmpWatchedTeaserDictionary = MyStorageManager.RetrieveWatchedTeasers();
			Dictionary<string, AppliedRule> tmpAppliedRuleDictionary = new Dictionary<string, AppliedRule>();
			foreach (KeyValuePair<string, WatchedTeaser> kvp in tmpWatchedTeaserDictionary)
			{
				// The watched teaser's AppliedTime becomes the applied rule's time, so the engine
				// sees when each rule last applied.
				AppliedRule tmpAppliedRule = new AppliedRule(kvp.Key, kvp.Value.AppliedTime);
				// Keys come from a dictionary, so Add cannot meet a duplicate here.
				tmpAppliedRuleDictionary.Add(tmpAppliedRule.RuleIdentifier, tmpAppliedRule);
			}

			// Empty storage yields an empty dictionary, so the engine runs with no history;
			// storage itself is never changed here.
			return tmpAppliedRuleDictionary;
		}

		#region Strings
		/// <summary>
		/// The plain string properties are fixed captions for the screen; each paired Text property
		/// holds what was typed.
		/// </summary>
		public string TodayDate => "Today Date";
		/// <summary>
		/// Set raises change notification, so replacing the request on save refreshes anything
		/// bound to Request.
		/// </summary>
		public RuleRequest Request
		{
			get { return _Request; }
			set { Set(() => Request, ref _Request, value); }
		}

		/// <summary>
		/// Every Text field starts null; null counts as blank in each IsNullOrWhiteSpace check, so
		/// an untouched date stays unset and an untouched flag becomes true.
		/// </summary>
		string _TodayDateText;
		public string TodayDateText
		{
			get { return _TodayDateText; }
			set { Set(() => TodayDateText, ref _TodayDateText, value); }
		}
		public string OnBoardingCompletionDate => "Onboarding Completion Date";
		string _OnBoardingCompletionDateText;
		public string OnBoardingCompletionDateText
		{
			get { return _OnBoardingCompletionDateText; }
			set { Set(() => OnBoardingCompletionDateText, ref _OnBoardingCompletionDateText, value); }
		}
		public string FittingDate => "Fitting Date";
		string _FittinDateText;
		/// <summary>
		/// Bound to the Fitting Date caption above; its value fills FittingDate on the request.
		/// </summary>
		public string FittinDateText
		{
			get { return _FittinDateText; }
			set { Set(() => FittinDateText, ref _FittinDateText, value); }
		}
		public string DateOfAppointment => "Date Of Appointment";
		string _DateOfAppointmentText;
		public string DateOfAppointmentText
		{
			get { return _DateOfAppointmentText; }
			set { Set(() => DateOfAppointmentText, ref _DateOfAppointmentText, value); }
		}
		public string DeviceType => "Device Type";
		string _DeviceTypeText;
		public string DeviceTypeText
		{
			get { return _DeviceTypeText; }
			set { Set(() => DeviceTypeText, ref _DeviceTypeText, value); }
		}
		public string AppLocation => "App Location";
		string _AppLocationText;
		public string AppLocationText
		{
			get { return _AppLocationText; }
			set { Set(() => AppLocationText, ref _AppLocationText, value); }
		}
		public string HomeCountry => "Home Country";
		string _HomeCountryText;
		public string HomeCountryText
		{
			get { return _HomeCountryText; }
			set { Set(() => HomeCountryText, ref _HomeCountryText, value); }
		}
		public string ConnectionType => "Connection Type";
		string _ConnectionTypeText;
		public string ConnectionTypeText
		{
			get { return _ConnectionTypeText; }
			set { Set(() => ConnectionTypeText, ref _ConnectionTypeText, value); }
		}
		public string ProgramChanged => "Program Changed Within App";
		string _ProgramChangedText;
		/// <summary>
		/// This and the other six flag Text properties accept only blank, "true" or "false" in any
		/// case.
		/// </summary>
		public string ProgramChangedText
		{
			get { return _ProgramChangedText; }
			set { Set(() => ProgramChangedText, ref _ProgramChangedText, value); }
		}
		public string HearingDirectionChanged => "Hearing Direction Changed Within App";
		string _HearingDirectionChangedText;
		public string HearingDirectionChangedText
		{
			get { return _HearingDirectionChangedText; }
			set { Set(() => HearingDirectionChangedText, ref _HearingDirectionChangedText, value); }
		}
		public string BassChanged => "Bass Changed Within App";
		string _BassChangedText;
		public string BassChangedText
		{
			get { return _BassChangedText; }
			set { Set(() => BassChangedText, ref _BassChangedText, value); }
		}
		public string TrebleChanged => "Treble Changed Within App";
		string _TrebleChangedText;
		public string TrebleChangedText
		{
			get { return _TrebleChangedText; }
			set { Set(() => TrebleChangedText, ref _TrebleChangedText, value); }
		}
		public string NoiseChanged => "Noise Changed Within App";
		string _NoiseChangedText;
		public string NoiseChangedText
		{
			get { return _NoiseChangedText; }
			set { Set(() => NoiseChangedText, ref _NoiseChangedText, value); }
		}
		public string WindChanged => "Wind Changed Within App";
		string _WindChangedText;
		public string WindChangedText
		{
			get { return _WindChangedText; }
			set { Set(() => WindChangedText, ref _WindChangedText, value); }
		}
		public string VolumeChanged => "Volume Changed Within App";
		string _VolumeChangedText;
		public string VolumeChangedText
		{
			get { return _VolumeChangedText; }
			set { Set(() => VolumeChangedText, ref _VolumeChangedText, value); }
		}
		public string ArticleTagging => "Article Tagging";
		string _ArticleTaggingText;
		public string ArticleTaggingText
		{
			get { return _ArticleTaggingText; }
			set { Set(() => ArticleTaggingText, ref _ArticleTaggingText, value); }
		}
		public string MeanDailyUsage => "Mean Daily Usage";
		string _MeanDailyUsageText;
		/// <summary>
		/// Decimal text for MeanDailyUsage; blank leaves the request's value unset.
		/// </summary>
		public string MeanDailyUsageText
		{
			get { return _MeanDailyUsageText; }
			set { Set(() => MeanDailyUsageText, ref _MeanDailyUsageText, value); }
		}
		/// <summary>
		/// Caption for the button bound to SaveButtonCommand.
		/// </summary>
		public string OkButtonText => "Save";
		public string KoButtonText => "Cancel";
		#endregion
	}
}

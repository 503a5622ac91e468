/*
 * Chooses and serves promotional teasers: it loads teaser definitions into a dictionary keyed by
 * TeaserCode, runs the rule engine over a region and country specific Rules.json together with the
 * rules already shown, and exposes the matching teaser. The rule response from GetTeaser or
 * SetPreviousDisplayedTeaser is kept in a field and later used by DisplayedTeaser to store the
 * display time under that rule, so one of them must run first. Each teaser change starts the
 * shared close timer in TeaserTimerHolder, whose close event this view model only forwards. Helper
 * methods turn the teaser's type and call-to-action buttons into layout enums and actions for the
 * view.
 */
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.NavigationModel;
using Telriria.Providers;
using GalaSoft.MvvmLight;
using RuleEngine;
using RuleEngine.Model;
using RuleEngine.Service;

namespace Telriria.ViewModels
{
    public class TeaserViewModel : MyBaseViewModel
    {

        /// <summary>
        /// Last rule engine result; DisplayedTeaser(TeaserModel) and the close timer read its rule
        /// identifier and recurrence.
        /// </summary>
        private RuleResponse ruleResponse;

        /// <summary>
        /// Teaser definitions keyed by TeaserCode, rebuilt by LoadTeaser; lookups below search its
        /// values by code.
        /// </summary>
        private Dictionary<string, TeaserModel> TeaserDictionary = new Dictionary<string, TeaserModel>();

        TeaserModel _Teaser;

        ObservableRangeCollection<WatchedTeaser> _WatchedTeaserList = new ObservableRangeCollection<WatchedTeaser>();

        public event Action<string> UserWantGoToAppPage;

        /// <summary>
        /// Subscriptions go to the shared TeaserTimerHolder singleton, so a handler stays attached
        /// there until it is removed through this event.
        /// </summary>
        public event Action ForceCloseTeaserAction
        {
            add { TeaserTimerHolder.Instance.ForceCloseTeaserAction += value; }
            remove { TeaserTimerHolder.Instance.ForceCloseTeaserAction -= value; }
        }

        WatchedTeaser _WatchedTeaser;

        public TeaserViewModel()
        {
            LoadTeaser();
            LoadWatchedTeaser();
            Title = LabelProvider.Get("SER_01");
        }

        public override string[] GetStateParameters()
        {
            // The teaser code is the only state parameter; without a current teaser or code the
            // result is null, not an empty array.
            return Teaser?.TeaserCode != null ? new string[] { Teaser.TeaserCode } : null;
        }

        public ObservableRangeCollection<WatchedTeaser> WatchedTeaserList
        {
            get => _WatchedTeaserList;
            // Replacing the collection raises no change notification; LoadWatchedTeaser refills
            // the existing instance instead.
            set
            {
                _WatchedTeaserList = value;
            }
        }

        /// <summary>
        /// Refreshes the list of already shown teasers from storage, clearing and refilling the
        /// same collection so bound views follow.
        /// </summary>
        public void LoadWatchedTeaser()
        {
            var storedRules = MyStorageManager.RetrieveWatchedTeasers();
            var watchedTeaserList = new List<WatchedTeaser>();

            foreach (var item in storedRules)
            {
                watchedTeaserList.Add(item.Value);
            }

            WatchedTeaserList.Clear();
            WatchedTeaserList.AddRange(watchedTeaserList);
        }


        public string Description
        {
            get
            {
                return LabelProvider.Get("SER_34");
            }
        }

        public string TitlePage
        {
            get
            {
                return LabelProvider.Get("SER_33");
            }
        }

        /// <summary>
        /// Rebuilds the dictionary from the teaser provider; a null result gives an empty
        /// dictionary, and when two teasers share a code the later one wins.
        /// </summary>
        public void LoadTeaser()
        {
            var rules = App.TeaserProvider.Get();

            var rulesList = new Dictionary<string, TeaserModel>();
            if (rules != null)
            {
                foreach (var item in rules.TeaserList)
                {
                    rulesList[item.TeaserCode] = item;
                }
            }

            TeaserDictionary = new Dictionary<string, TeaserModel>(rulesList);
        }


        public TeaserModel Teaser
        {
            get => _Teaser;
            set => Set(() => Teaser, ref _Teaser, value);
        }

        public WatchedTeaser WatchedTeaser
        {
            get => _WatchedTeaser;
            set => Set(() => WatchedTeaser, ref _WatchedTeaser, value);
        }

        public void SetPreviousDisplayedTeaser(TeaserModel teaser, RuleResponse response)
        {
            Teaser = teaser;
            this.ruleResponse = response;
        }

        /// <summary>
        /// Saves that the teaser was shown now under the current rule response's identifier and
        /// recurrence; a null teaser saves nothing.
        /// </summary>
        public void DisplayedTeaser(TeaserModel teaser)
        {
            if (teaser != null)
            {
                MyStorageManager.SaveTeaser(ruleResponse.RuleIdentifier, ruleResponse.Recurrent, teaser, DateTime.Now);
            }
        }

        public void DisplayedTeaser(WatchedTeaser watchedTeaser)
        {
            MyStorageManager.SaveTeaser(watchedTeaser.RuleId, watchedTeaser.Recurrent, watchedTeaser.Teaser, DateTime.Now);
        }

        /// <summary>
        /// Returns the teaser the rule engine picks for the request, or null when the companion is
        /// disabled, no rule applies or no loaded teaser has the returned id.
        /// </summary>
        public TeaserModel GetTeaser(RuleRequest ruleRequest)
        {
            var companionDisabled = AppConfigurationExtensions.HasCompanionDisabled();
            if (companionDisabled)
            {
                // When disabled, neither Teaser nor the timer is touched.
                return null;
            }

            // Rules already shown, with their applied times, go to the rule service so it can take
            // earlier displays into account.
            var appliedRules = RetrieveAppliedRules();
            var fileName = App.RegionDependentBasePath + "/" + App.CountryDependentBasePath + "/ruleEngine/Rules.json";
            var rulesString = new FileProviderLib.FileProvider(null).Load(fileName);

            var service = new RuleService(rulesString, appliedRules);
            ruleResponse = service.Execute(ruleRequest);
            TeaserModel teaser = null;

            if (ruleResponse != null)
            {
                foreach (var item in TeaserDictionary)
                {
                    if (item.Value.TeaserCode.Equals(ruleResponse.TeaserId))
                    {
                        teaser = item.Value;
                        break;
                    }
                }
            }

            // Teaser is set and the close timer started even when no teaser matched, so a null
            // result also replaces the current teaser.
            Teaser = teaser;

            StartTimerForCloseTeaser();

            return teaser;
        }

        public TeaserModel GetNextTeaser(string teaserIdentifier)
        {
            var teaser = GetNextTeaserByIdentifier(teaserIdentifier);
            Teaser = teaser;

            StartTimerForCloseTeaser();

            return teaser;
        }

        /// <summary>
        /// Builds the next teaser in a chain under the same rule: the new teaser inherits RuleId
        /// and Recurrent from the current watched teaser, so saving it records it against that
        /// rule. Returns null and clears WatchedTeaser when the destination code is unknown.
        /// </summary>
        public WatchedTeaser GetNextWatchedTeaser(string destination, WatchedTeaser watchedTeaser)
        {
            var teaser = GetNextTeaserByIdentifier(destination);

            WatchedTeaser newTeaser = null;
            if (teaser != null)
            {
                newTeaser = new WatchedTeaser();
                newTeaser.Teaser = teaser;
                newTeaser.RuleId = watchedTeaser.RuleId;
                newTeaser.Recurrent = watchedTeaser.Recurrent;
            }

            WatchedTeaser = newTeaser;

            return newTeaser;
        }

        /// <summary>
        /// Maps the teaser type string to the enum; any unlisted value, including null, becomes
        /// Type6.
        /// </summary>
        public TeaserType GetTeaserByType(TeaserModel item)
        {
            switch (item.Type)
            {
                case "type1":
                    return TeaserType.Type1;
                case "type2":
                    return TeaserType.Type2;
                case "type3":
                    return TeaserType.Type3;
                case "type4":
                    return TeaserType.Type4;
                case "type5":
                    return TeaserType.Type5;
                default:
                    return TeaserType.Type6;
            }
        }

        /// <summary>
        /// Buttons styled "linkButton"; GetButtons returns the rest, so the two lists split
        /// item.cta between them.
        /// </summary>
        public List<CtaTeaser> GetLinkButtons(TeaserModel item)
        {
            var buttonList = new List<CtaTeaser>();

            foreach (var button in item.cta)
            {
                if ("linkButton".Equals(button.Style))
                {
                    buttonList.Add(button);
                }
            }

            return buttonList;
        }

        /// <summary>
        /// Picks a button layout from the non-link buttons: none gives Default, an image button
        /// first gives ImageButton, one button is left aligned for type1, type2, type5 and type6
        /// and centered otherwise, two give TwoButtons, and three or more fall back to ImageButton.
        /// For example a type3 teaser with a single "redButton" gives OneButtonCenter.
        /// </summary>
        public NumberOfButtons GetNumberOfButtons(TeaserModel item)
        {
            var buttons = GetButtons(item);

            switch (buttons.Count)
            {
                case 0:
                    return NumberOfButtons.Default;
                case 1:
                    {
                        if ("imageButton".Equals(buttons[0].Style))
                        {
                            return NumberOfButtons.ImageButton;
                        }
                        else if (Array.IndexOf(new string[] { "type1", "type2", "type5", "type6" }, item.Type) > -1)
                        {
                            return NumberOfButtons.OneButtonLeft;
                        }

                        return NumberOfButtons.OneButtonCenter;
                    }
                case 2:
                    {
                        if ("imageButton".Equals(buttons[0].Style))
                        {
                            return NumberOfButtons.ImageButton;
                        }

                        return NumberOfButtons.TwoButtons;
                    }
                default:
                    return NumberOfButtons.ImageButton;
            }
        }

        /// <summary>
        /// A button whose Style is null is not equal to "linkButton", so it lands here.
        /// </summary>
        public List<CtaTeaser> GetButtons(TeaserModel item)
        {
            var buttonList = new List<CtaTeaser>();

            foreach (var button in item.cta)
            {
                if (!"linkButton".Equals(button.Style))
                {
                    buttonList.Add(button);
                }
            }

            return buttonList;
        }

        /// <summary>
        /// Style strings are matched exactly as written; anything else gets the default style.
        /// </summary>
        public ButtonStyle GetButtonStyle(CtaTeaser ctaTeaser)
        {
            switch (ctaTeaser.Style)
            {
                case "trasparentRedButton":
                    return ButtonStyle.TransparentRedButton;
                case "trasparentGreyButton":
                    return ButtonStyle.TransparentGreyButton;
                case "redButton":
                    return ButtonStyle.RedButton;
                case "imageButton":
                    return ButtonStyle.Icon;
                default:
                    return ButtonStyle.Default;
            }
        }

        public void GoToAppPage(string pageIdentifier)
        {
            UserWantGoToAppPage?.Invoke(pageIdentifier);
        }

        /// <summary>
        /// Tracks the button press, then maps its type to an action; unknown types give None.
        /// </summary>
        public TeaserAction GetTeaserAction(CtaTeaser button)
        {
            // The tracked teaser code comes from WatchedTeaser, not Teaser, and is null when no
            // watched teaser is set.
            AdobeAnalytics.Action.Companion_TeaserCode__Cta_.Track(NavigationViewModel.NavigationStack?.LastOrDefault(),
                CallHandleApplyArguments,
                new string[] { WatchedTeaser?.Teaser?.TeaserCode,
                    button.Type });

            switch (button.Type)
            {
                case "internalPage":
                    return TeaserAction.InternalPage;
                case "teaser":
                    return TeaserAction.Teaser;
                case "close":
                    return TeaserAction.Close;
                default:
                    return TeaserAction.None;
            }
        }

        public void StopTimerForCloseTeaser()
        {
            TeaserTimerHolder.Instance.StopTimerForCloseTeaser();
        }

        private void StartTimerForCloseTeaser()
        {
            TeaserTimerHolder.Instance.StartTimerForCloseTeaser(Teaser, ruleResponse);
        }

        /// <summary>
        /// Finds a loaded teaser by code, or null when none matches.
        /// </summary>
        private TeaserModel GetNextTeaserByIdentifier(string identifier)
        {
            TeaserModel teaser = null;

            foreach (var item in TeaserDictionary)
            {
                if (item.Value.TeaserCode.Equals(identifier))
                {
                    teaser = item.Value;
                    break;
                }
            }

            return teaser;
        }

        /// <summary>
        /// Turns stored watched teasers into applied rules keyed by rule identifier, each with the
        /// time it was shown.
        /// </summary>
        private Dictionary<string, AppliedRule> RetrieveAppliedRules()
        {
            var storedRules = MyStorageManager.RetrieveWatchedTeasers();
            var appliedRules = new Dictionary<string, AppliedRule>();

            foreach (var item in storedRules)
            {
                var rule = new AppliedRule(item.Key, item.Value.AppliedTime);
                appliedRules.Add(rule.RuleIdentifier, rule);
            }

            return appliedRules;
        }
    }
}

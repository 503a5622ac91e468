/*
 * Loads rules from JSON text in the constructor and evaluates them against a RuleRequest. Load
 * reads the "simpleRules" and "complexRules" arrays into models; Generate turns each simple rule
 * into an EqualRule and each complex rule that passes FilterRule (not expired, not already
 * applied) into a LogicRule tree whose leaves are simple rules named by identifier. Execute
 * compiles and runs those LogicRules in turn and answers with the teaser data of the first that
 * holds. Loading failures are only logged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using RuleEngine.Enum;
using RuleEngine.Model;
using RuleEngine.Rule;

namespace RuleEngine.Service
{
    public class RuleService
    {
        /// <summary>
        /// Holds the JSON text itself, not a path: Load passes it straight to
        /// JsonConvert.DeserializeObject.
        /// </summary>
        private string ConfigFile;

        // {<identifier, ruleModel>}
        private Dictionary<string, SimpleRuleModel> SimpleRule;

        // {<identifier, ruleModel>}
        private Dictionary<string, ComplexRuleModel> ComplexRule;

        /// <summary>
        /// Simple rule identifier to its comparison rule; GetLogicRules resolves complex rule
        /// leaves through this table.
        /// </summary>
        private Dictionary<string, EqualRule> EqualsRules;

        /// <summary>
        /// Complex rule identifier to its LogicRule, filled in FilterRule's sorted order; null
        /// until Generate runs.
        /// </summary>
        private Dictionary<string, LogicRule> LogicRules;

        /// <summary>
        /// Identifier to the record of a complex rule's last application, read only by FilterRule.
        /// It must not be null when rules are generated, or Load's catch logs the failure and
        /// LogicRules stays empty.
        /// </summary>
        private Dictionary<string, AppliedRule> AppliedRules;

        public RuleService(string configFile, Dictionary<string, AppliedRule> AppliedRules)
        {
            this.ConfigFile = configFile;
            this.AppliedRules = AppliedRules;
            // Loading happens only here, so expiry and applied rules are judged as of construction
            // time.
            this.Load();
        }

        /// <summary>
        /// Execute rule engine with data.
        /// </summary>
        /// <param name="Data">RuleEngine dataset, please refer to the following example for more details
        /// <example>
        /// FormFactor             string    "BTE"
        /// AppLocation            string    "NSH"
        /// HomeCountry            string    "GBR"
        /// ConnectionType         string    "Bluetooth" 
        /// ProgramChangedWithinApp                    bool true
        /// HearingDirectionChangedWithinApp           bool false
        /// BassChangedWithinApp                       bool false
        /// TrebleChangedWithinApp                     bool false
        /// NoiseChangedWithinApp                      bool false
        /// WindChangedWithinApp                       bool false
        /// VolumeChangedWithinApp                     bool false
        /// ArticleTagging         string    "Stress;Alcohol_Stroke" 
        /// MeanDailyUsage         Decimal    1.25 
        /// Today                  Decimal    (Decimal)1511144400000 
        /// OnboardingCompletion   Decimal    1511120400000 
        /// Fitting                Decimal    1511364000000 
        /// DateOfAppointment      Decimal    1513148400000 
        /// FirstDayOfMonth        Decimal    1506808800000
        /// </example>
        /// </param>
        /// <returns>Response for the first matching rule, or null if no rule matches</returns>
        public RuleResponse Execute(RuleRequest Data)
        {
            RuleResponse response = null;
            // Returns null when Data is null or loading never reached Generate.
            if (Data != null && this.LogicRules != null)
            {
                // Rules are tried in the dictionary's enumeration order and the first match wins.
                foreach (var rule in LogicRules)
                {
                    try
                    {
                        string expressionStr;
                        // Each rule is compiled again on every Execute call before being run
                        // against Data.
                        Func<RuleRequest, bool> fucntion = rule.Value.CompileRule<RuleRequest>(out expressionStr);
                        bool isValid = fucntion.Invoke(Data);
                        if (isValid)
                        {
                            // LogicRules and ComplexRule share identifiers as keys, so this finds
                            // the model the rule was built from.
                            ComplexRuleModel model = this.ComplexRule[rule.Key];
                            response = new RuleResponse(model.TeaserID, model.Identifier, model.Recurrent);
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A rule that fails to compile or run is logged and skipped; later rules
                        // are still tried.
                        Console.WriteLine(string.Format("Error while compiling rule:\n{0}", ex));
                    }
                }
            }
            return response;
        }

        private void Load()
        {
            if (this.ComplexRule == null || this.ComplexRule.Count == 0)
            {
                try
                {
                    // The top level must be an object of arrays of objects; nested objects in each
                    // entry arrive as JObject values, which the casts below rely on.
                    Dictionary<string, List<Dictionary<string, object>>> RuleJson = JsonConvert.DeserializeObject<Dictionary<string, List<Dictionary<string, object>>>>(this.ConfigFile);
                    // If either key is missing nothing is built and LogicRules stays null.
                    if (RuleJson.ContainsKey("simpleRules") && RuleJson.ContainsKey("complexRules"))
                    {
                        List<Dictionary<string, object>> SimpleRule = RuleJson["simpleRules"];
                        List<Dictionary<string, object>> ComplexRule = RuleJson["complexRules"];
                        this.SimpleRule = new Dictionary<string, SimpleRuleModel>();
                        this.ComplexRule = new Dictionary<string, ComplexRuleModel>();
                        foreach (Dictionary<string, object> simpleRule in SimpleRule)
                        {
                            // A missing key throws KeyNotFoundException, which ends the whole load
                            // in the catch below.
                            string identifier = simpleRule["identifier"].ToString();
                            string name = simpleRule["name"].ToString();
                            Dictionary<string, object> rule = GetDictionaryFromJson((JObject)simpleRule["rule"]);
                            BaseRuleModel baseRule = ParseRule(rule);
                            SimpleRuleModel model = new SimpleRuleModel(identifier, name, baseRule);
                            // Add throws on a repeated simple rule identifier and aborts the load.
                            this.SimpleRule.Add(identifier, model);
                        }
                        foreach (Dictionary<string, object> complexRule in ComplexRule)
                        {
                            string identifier = complexRule["identifier"].ToString();
                            string name = complexRule["name"].ToString();

                            int priority;
                            // An unparsable priority or duration becomes 0, and an unparsable
                            // recurrent flag becomes false, without any error.
                            int.TryParse(complexRule["priority"].ToString(), out priority);
                            int duration;
                            int.TryParse(complexRule["duration"].ToString(), out duration);
                            string expires = complexRule["expires"].ToString();
                            string teaserId = complexRule["teaser_ID"].ToString();
                            bool recurrent;
                            bool.TryParse(complexRule["recurrent"].ToString(), out recurrent);

                            Dictionary<string, object> rule = GetDictionaryFromJson((JObject)complexRule["rule"]);
                            BaseRuleModel baseRule = ParseRule(rule);
                            // Expiry must be written as dd-MM-yyyy; any other form throws
                            // FormatException and aborts the load.
                            DateTime expiresDate = DateTime.ParseExact(expires, "dd-MM-yyyy", CultureInfo.InvariantCulture);
                            ComplexRuleModel model = new ComplexRuleModel(identifier, name, priority, duration, expiresDate, teaserId, recurrent, baseRule);
                            // A repeated complex rule identifier keeps the first definition and
                            // drops later ones.
                            if (!this.ComplexRule.ContainsKey(identifier))
                            {
                                this.ComplexRule.Add(identifier, model);
                            }
                        }
                        // Runs after both collections are complete, since complex rules refer to
                        // simple rules by identifier.
                        this.Generate();

                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(string.Format("Error while loading rules:\n{0}", ex));
                }
            }
        }

        /// <summary>
        /// Generate compiled Rule Engine from Json model that loaded from configuration
        /// </summary>
        private void Generate()
        {
            // Order matters: GetLogicRules resolves leaves through EqualsRules, so those must
            // exist first.
            this.GenerateEqualRulesWithMathOperation();
            this.GenerateLogicRules();
        }

        /// <summary>
        /// Fill the equal rules, keyed by identifier, from the simple rules
        /// </summary>
        private void GenerateEqualRulesWithMathOperation()
        {
            this.EqualsRules = new Dictionary<string, EqualRule>();
            foreach (KeyValuePair<string, SimpleRuleModel> item in SimpleRule)
            {
                string identifier = item.Key;
                BaseRuleModel baseRule = item.Value.BaseRule;
                // In a simple rule Left and Right are operand strings and the operator must have
                // parsed as an EqualOperationEnum; a null Left or Right throws here.
                EqualRule equalRule = new EqualRule(baseRule.Left.ToString(), (EqualOperationEnum)baseRule.Operator_, baseRule.Right.ToString());
                this.EqualsRules.Add(identifier, equalRule);
            }
        }

        private void GenerateLogicRules()
        {
            this.LogicRules = new Dictionary<string, LogicRule>();
            // Only rules that survive the filter get a LogicRule, so only they can ever be
            // returned by Execute.
            ComplexRuleModel[] SortedRule = this.FilterRule();
            foreach (ComplexRuleModel item in SortedRule)
            {
                string identifier = item.Identifier;
                BaseRuleModel baseRule = item.BaseRule;
                LogicRule logicRule = this.GetLogicRules(baseRule);
                // Complex rules whose tree cannot be resolved against EqualsRules are left out
                // without an error.
                if (logicRule != null)
                {
                    this.LogicRules.Add(identifier, logicRule);
                }
            }
        }

        private ComplexRuleModel[] FilterRule()
        {
            // Local date at generation time; a rule that expires today is still kept.
            var todayDate = DateTime.Now.Date;
            var filteredResult = ComplexRule.Values.ToList().ToArray().Where(c => c.Expires.Date >= todayDate).ToArray();
            List<ComplexRuleModel> afterReachingRule = new List<ComplexRuleModel>();
            foreach (var complexRule in filteredResult)
            {
                bool isReach = false;
                if (AppliedRules.ContainsKey(complexRule.Identifier))
                {
                    var applliedRule = AppliedRules[complexRule.Identifier];
                    // A non-recurrent rule is dropped once applied at all, a recurrent one only if
                    // applied today; e.g. a recurrent rule last applied yesterday stays in.
                    if (!complexRule.Recurrent || (complexRule.Recurrent && applliedRule.AppliedTime.Date == todayDate))
                    {
                        isReach = true;
                    }
                }
                if (!isReach)
                {
                    afterReachingRule.Add(complexRule);
                }
            }
            ComplexRuleModel[] sortedResult = afterReachingRule.ToArray();
            // Sorted by ComplexRuleModel's default comparison, which becomes the insertion order
            // of LogicRules.
            Array.Sort(sortedResult);
            return sortedResult;
        }

        /// <summary>
        /// In a complex rule Left and Right name simple rule identifiers, while LeftRule and
        /// RightRule hold nested parts. Three shapes resolve: both sides named, e.g. left "A",
        /// operator "And", right "B" gives A And B; a named left with a nested right; or a nested
        /// left with a named right, recursing into the nested side.
        /// </summary>
        private LogicRule GetLogicRules(BaseRuleModel baseRule)
        {
            if (baseRule == null)
            {
                return null;
            }
            if (baseRule.Left != null && baseRule.Right != null && ((EqualsRules.ContainsKey(baseRule.Left) && EqualsRules.ContainsKey(baseRule.Right))))
            {
                EqualRule primaryRule = this.EqualsRules[baseRule.Left];
                EqualRule secondaryRule = this.EqualsRules[baseRule.Right];
                return new LogicRule(primaryRule, (LogicOperationEnum)baseRule.Operator_, secondaryRule);
            }
            else if (baseRule.Left != null && this.EqualsRules.ContainsKey(baseRule.Left))
            {
                EqualRule primaryRule = this.EqualsRules[baseRule.Left];
                LogicRule secondaryRule = this.GetLogicRules(baseRule.RightRule);
                // An unresolvable nested side makes this whole rule unresolvable.
                if (secondaryRule == null)
                {
                    return null;
                }
                return new LogicRule(primaryRule, (LogicOperationEnum)baseRule.Operator_, secondaryRule);
            }
            else if (baseRule.Right != null && this.EqualsRules.ContainsKey(baseRule.Right))
            {
                LogicRule primaryRule = this.GetLogicRules(baseRule.LeftRule);
                if (primaryRule == null)
                {
                    return null;
                }
                EqualRule secondaryRule = this.EqualsRules[baseRule.Right];
                return new LogicRule(primaryRule, (LogicOperationEnum)baseRule.Operator_, secondaryRule);
            }
            // Returns null when neither side names a known simple rule. A null branch from the
            // nested cases also returns null.
            return null;
        }

        /// <summary>
        /// Recursively builds a BaseRuleModel from one rule object; left, right, leftRule and
        /// rightRule are optional, but a missing "operator" key throws KeyNotFoundException, and
        /// nested parts must be JSON objects for the JObject casts.
        /// </summary>
        private BaseRuleModel ParseRule(Dictionary<string, object> json)
        {
            if (json != null)
            {
                string left = null;
                if (json.ContainsKey("left"))
                {
                    left = json["left"].ToString();
                }
                BaseRuleModel leftRule = null;
                if (json.ContainsKey("leftRule"))
                {
                    leftRule = this.ParseRule(GetDictionaryFromJson((JObject)json["leftRule"]));
                }
                object opr = this.ParseOperator(Convert.ToString(json["operator"]));
                string right = null;
                if (json.ContainsKey("right"))
                {
                    right = json["right"].ToString();
                }
                BaseRuleModel rightRule = null;
                if (json.ContainsKey("rightRule"))
                {
                    rightRule = this.ParseRule(GetDictionaryFromJson((JObject)json["rightRule"]));
                }
                return new BaseRuleModel(left, leftRule, opr, right, rightRule);
            }
            return null;
        }

        /// <summary>
        /// Tries the comparison names first, then the logic names, and returns null for anything
        /// else; this Enum.TryParse overload is case-sensitive.
        /// </summary>
        private object ParseOperator(string operator_)
        {
            EqualOperationEnum eEnum;
            if (System.Enum.TryParse(operator_, out eEnum))
            {
                return eEnum;
            }
            LogicOperationEnum lEnum;
            if (System.Enum.TryParse(operator_, out lEnum))
            {
                return lEnum;
            }
            return null;
        }

        /// <summary>
        /// Turns a nested JSON object into a plain dictionary so ParseRule can read its keys; null
        /// in, null out.
        /// </summary>
        private Dictionary<string, object> GetDictionaryFromJson(JObject jsonObject)
        {
            if (jsonObject != null)
            {
                return jsonObject.ToObject<Dictionary<string, object>>();
            }
            return null;
        }
    }
}

/*
 * Builds rule configs as JSON strings and checks what RuleService.Execute returns for a request.
 * Simple rules compare one request field with a value. Complex rules join two simple rules by
 * identifier with And or Or, and carry a priority, an expiry, a teaser and a recurrence flag.
 * Service seeds the applied-rule history with shown as applied now.
 */
using System;
using System.Collections.Generic;
using RuleEngine;
using RuleEngine.Model;
using RuleEngine.Service;
using Xunit;

namespace Tests.RuleEngine
{
    public class RuleServiceTests
    {
        /// <summary>
        /// Braces are doubled to escape them in the interpolated string; the result is one simple
        /// rule object.
        /// </summary>
        private static string Simple(string id, string left, string op, string right) =>
            $"{{\"identifier\":\"{id}\",\"name\":\"{id}\",\"rule\":{{\"left\":\"{left}\",\"operator\":\"{op}\",\"right\":\"{right}\"}}}}";

        /// <summary>
        /// The expiry is written day-month-year. Recurrent is written as a bare JSON true or false.
        /// </summary>
        private static string Complex(string id, int priority, string expires, string left, string op, string right, bool recurrent = false) =>
            $"{{\"identifier\":\"{id}\",\"name\":\"{id}\",\"priority\":{priority},\"duration\":1,\"expires\":\"{expires}\",\"teaser_ID\":\"T-{id}\",\"recurrent\":{(recurrent ? "true" : "false")}," +
            $"\"rule\":{{\"left\":\"{left}\",\"operator\":\"{op}\",\"right\":\"{right}\"}}}}";

        private static readonly string Config = "{\"simpleRules\":[" +
            Simple("usage", "MeanDailyUsage", "GreaterThan", "1") + "," +
            Simple("bte", "FormFactor", "Equal", "BTE") + "," +
            Simple("ric", "FormFactor", "Equal", "RIC") + "," +
            Simple("country", "HomeCountry", "LessThan", "GBR") + "],\"complexRules\":[" +
            Complex("expired", 0, "01-01-2000", "usage", "Or", "bte") + "," +
            Complex("shown", 0, "31-12-2999", "usage", "And", "bte") + "," +
            Complex("ric", 1, "31-12-2999", "ric", "And", "usage") + "," +
            Complex("broken", 2, "31-12-2999", "country", "Or", "bte") + "," +
            Complex("bte", 3, "31-12-2999", "usage", "And", "bte") + "]}";

        private static RuleService Service(string config) =>
            new RuleService(config, new Dictionary<string, AppliedRule> { ["shown"] = new AppliedRule("shown", DateTime.Now) });

        [Fact]
        public void GivesTheTeaserOfTheFirstMatchingRuleByPriority()
        {
            // BTE with usage 1.5 satisfies several complex rules; the one returned is bte, which
            // has the highest priority among those that hold.
            var response = Service(Config).Execute(new RuleRequest { FormFactor = "BTE", MeanDailyUsage = 1.5m });

            Assert.Equal("T-bte", response.TeaserId);
            Assert.Equal("bte", response.RuleIdentifier);
            // For a RIC aid with usage 2, ric is the only unexpired rule whose two sides both
            // hold, so its teaser comes back.
            Assert.Equal("T-ric", Service(Config).Execute(new RuleRequest { FormFactor = "RIC", MeanDailyUsage = 2m }).TeaserId);
        }

        [Fact]
        public void RecurrentRuleIsDroppedOnlyOnTheDayItWasApplied()
        {
            // A recurrent rule that joins usage with itself by Or, so it matches whenever usage
            // exceeds 1.
            var config = "{\"simpleRules\":[" + Simple("usage", "MeanDailyUsage", "GreaterThan", "1") + "],\"complexRules\":[" +
                Complex("daily", 1, "31-12-2999", "usage", "Or", "usage", true) + "]}";
            var request = new RuleRequest { MeanDailyUsage = 2m };
            RuleResponse Applied(DateTime when) =>
                new RuleService(config, new Dictionary<string, AppliedRule> { ["daily"] = new AppliedRule("daily", when) }).Execute(request);

            // Applied yesterday, the rule is given again and marked Recurrent; applied today,
            // nothing is returned.
            Assert.True(Applied(DateTime.Now.AddDays(-1)).Recurrent);
            Assert.Null(Applied(DateTime.Now));
        }

        [Fact]
        public void NoMatchOrUnreadableConfigGivesNull()
        {
            // With usage 0.5 no And rule holds. Expired and broken each join the matching bte rule
            // with Or, yet neither is returned, so the result is null.
            Assert.Null(Service(Config).Execute(new RuleRequest { FormFactor = "BTE", MeanDailyUsage = 0.5m }));
            // A config that cannot be parsed makes Execute return null instead of throwing.
            Assert.Null(Service("{ not json").Execute(new RuleRequest()));
        }
    }
}

/*
 * Holds a rule's identifier, name and root BaseRuleModel tree, like ComplexRuleModel but without
 * priority, duration, expiry, teaser or recurrence fields.
 */
namespace RuleEngine.Model
{
    public class SimpleRuleModel
    {
        public string Identifier;
        public string Name;
        public BaseRuleModel BaseRule;

        public SimpleRuleModel()
        {
           
        }

        public SimpleRuleModel(string identifier, string name, BaseRuleModel baseRule)
        {
            Identifier = identifier;
            Name = name;
            BaseRule = baseRule;
        }
    }
}

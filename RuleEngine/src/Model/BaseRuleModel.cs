using System;

namespace RuleEngine.Model
{
    /*root object on the json, contains left right and opreator and may contain subrules in those fields (left,right) if a complex 
    operator is needed*/
    public class BaseRuleModel {

        public String Left;
        public BaseRuleModel LeftRule;
        /// <summary>
        /// Typed as object so any of the three operator kinds fits. When read back from JSON it
        /// arrives as a string or number, not an enum.
        /// </summary>
        public object Operator_;
        public String Right;
        public BaseRuleModel RightRule;
        public BaseRuleModel()
        {
           
        }

        public BaseRuleModel(string left, BaseRuleModel LeftRule, object operator_, string right, BaseRuleModel RightRule)
        {
            this.Left = left;
            this.LeftRule = LeftRule;
            this.Operator_ = operator_;
            this.Right = right;
            this.RightRule = RightRule;
        }
    }
}

using System;

namespace RuleEngine.Model
{
    //complex rule model, that contains everything needed in a basic and a complex rule.
    public class ComplexRuleModel : IComparable
    {
        public string Identifier;
        public string Name;
        public int Priority;
        public int Duration;
        public DateTime Expires;
        public string TeaserID;
        public bool Recurrent;
        public BaseRuleModel BaseRule;
        public ComplexRuleModel()
        {
            
        }

        public ComplexRuleModel(string Identifier, string Name, int Priority, int Duration, DateTime Expires, string TeaserId, bool Recurrent, BaseRuleModel BaseRule)
        {
            this.Identifier = Identifier;
            this.Name = Name;
            this.Priority = Priority;
            this.Duration = Duration;
            this.Expires = Expires;
            this.TeaserID = TeaserId;
            this.Recurrent = Recurrent;
            this.BaseRule = BaseRule;
        }
        //this class implements the IComparable method. Rules are compared by their priority
        public int CompareTo(object obj)
        {
            // A null argument also fails this check, so it throws too.
            if(obj is ComplexRuleModel)
            {
                // Ascending order, so a sort puts priority 1 before priority 5. Equal priorities
                // return 0, which leaves their relative order to the sort.
                return this.Priority.CompareTo((obj as ComplexRuleModel).Priority);
            }
            else
            {
                throw new ArgumentException("Object is not a ComplexRuleModel");
            }
        }
    }
}

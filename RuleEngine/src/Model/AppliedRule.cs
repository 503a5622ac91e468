using System;

namespace RuleEngine.Model
{
    /*This is the model that is stored on the file. It contains the identifier of the rule and the time has been applied, 
    in order to check for reccurent limitations*/
    public class AppliedRule
    {
        public string RuleIdentifier;
        public DateTime AppliedTime;
        /// <summary>
        /// Newtonsoft.Json needs this parameterless constructor to create the instance before it
        /// fills the public fields from the file.
        /// </summary>
        public AppliedRule()
        {
         
        }

        public AppliedRule(string RuleIdentifier, DateTime AppliedTime)
        {
            this.RuleIdentifier = RuleIdentifier;
            this.AppliedTime = AppliedTime;
        }
       
    }
}

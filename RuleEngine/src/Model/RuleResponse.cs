namespace RuleEngine.Model
{
    /*Response in the api call, contains which teaserID should send an event and the RuleIdentifier to store the time 
     if the rule is reccurent and reccurent is set to true*/
    public class RuleResponse
    {
        public string TeaserId;
        public string RuleIdentifier;
        /// <summary>
        /// Tells the caller whether to store an AppliedRule for RuleIdentifier with the time it was
        /// applied.
        /// </summary>
        public bool Recurrent;
        public RuleResponse()
        {
            
        }

        public RuleResponse(string TeaserId, string RuleIdentifier, bool Recurrent)
        {
            this.TeaserId = TeaserId;
            this.RuleIdentifier = RuleIdentifier;
            this.Recurrent = Recurrent;
        }

    }
}

/*
 * Records a teaser shown under a rule id, whether it recurs, and when it was applied.
 */
using System;

namespace Telriria.Models
{
    public class WatchedTeaser
    {
        public string RuleId { get; set; }
        public TeaserModel Teaser { get; set; }
        public bool Recurrent { get; set; }
        public DateTime AppliedTime  { get; set; }
    }
}

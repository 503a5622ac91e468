/*
 * Plain data holder for one hearing-aid setting: its title, current value, a modified flag, the
 * previous value and its type.
 */
using Telriria.MVVM;

namespace Telriria.Models
{
    public class HearingAidFeature
    {
        public string Title { get; set; }
        public string Value { get; set; }
        public bool IsModified { get; set; }
        public string OldValue { get; set; }
        public HearingAidFeatureType FeatureType;
    }
}

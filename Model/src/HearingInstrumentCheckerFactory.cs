/*
 * Each call creates a fresh HearingInstrumentCheckerBase, with no HearingInstrumentInfo set, and
 * returns it in an already completed task.
 */
using Common;
using System.Threading.Tasks;

namespace Model
{
    public class HearingInstrumentCheckerFactory : ICreator<HearingInstrumentCheckerBase>
    {
        public Task<HearingInstrumentCheckerBase> CreateInstance()
        {
            return Task.FromResult(new HearingInstrumentCheckerBase());
        }
    }
}

/*
 * Public contract for reading the stored hearing system, wrapped in Maybe, and clearing it.
 */
using Taltalin.Core.Devices;

namespace Taltalin.Core.Data
{
    public interface ITelririaHearingSystemRepository
    {
        Maybe<HearingSystem> GetStoredHearingSystem();
        void ClearStoredHearingSystemInStorage();
    }
}

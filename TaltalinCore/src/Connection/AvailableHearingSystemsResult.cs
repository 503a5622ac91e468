/*
 * Outcome of a hearing system search: a state plus the systems found.
 */
using System.Collections.Generic;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Connection
{
    public struct AvailableHearingSystemsResult
    {
        private GetAvailableHearingSystemsState _state;
        private IEnumerable<HearingSystem> _availableHearingSystems;

        public GetAvailableHearingSystemsState State { get => _state; set => _state = value; }
        /// <summary>
        /// The getter never yields null: when nothing or null was set, it stores an empty list and
        /// returns that.
        /// </summary>
        public IEnumerable<HearingSystem> AvailableHearingSystems { get => _availableHearingSystems = _availableHearingSystems ?? new List<HearingSystem>(); set => _availableHearingSystems = value; }

    }
}

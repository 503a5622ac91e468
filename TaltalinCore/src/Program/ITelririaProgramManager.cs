/*
 * Public contract for reading and setting a hearing system's selected program, subscribing to
 * selected program changes, and listing or naming programs per HearingAidBrand. A program to set
 * is passed as a byte, while GetProgramName takes an int value.
 */
using System;
using System.Collections.Generic;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Program
{
    public interface ITelririaProgramManager
    {
        Maybe<HearingSystemProgram> GetSelectedProgramInHearingSystem(HearingSystem hearingSystem);
        void SetProgramInHearingSystem(byte program, HearingSystem hearingSystem);
        void RegisterSelectedProgramChanged(Action<SelectedProgramChangedArgs> action);
        void UnregisterSelectedProgramChanged(Action<SelectedProgramChangedArgs> action);
        IEnumerable<Program> GetListOfSelectablePrograms(HearingAidBrand brand);
        Program GetProgramName(HearingAidBrand brand, int value);
    }
}

namespace Taltalin.Core.Program
{
    /// <summary>
    /// One program entry of the hearing system configuration; ProgramManager flips IsSelected on
    /// these objects as notifications arrive.
    /// </summary>
    public class HearingSystemProgram
    {
        /// <summary>
        /// ID of the program in the PSAP
        /// </summary>
        public byte ProgramId { get; set; }

        /// <summary>
        /// ID of the name of the program in the PSAP
        /// </summary>
        public byte ProgramNameLabel { get; set; }

        /// <summary>
        /// True, when this program is selected in the PSAP
        /// </summary>
        public bool IsSelected { get; set; }
    }
}

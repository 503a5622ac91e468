namespace Taltalin.Core.Program
{
    /// <summary>
    /// Passed to selected program listeners; either side may be null when no matching program entry
    /// was found.
    /// </summary>
    public class SelectedProgramChangedArgs
    {
        /// <summary>
        /// Old selected program
        /// </summary>
        public HearingSystemProgram OldProgram { get; internal set; }

        /// <summary>
        /// New selected program
        /// </summary>
        public HearingSystemProgram NewProgram { get; internal set; }
    }
}

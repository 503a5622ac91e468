namespace Taltalin.Core.Program
{
    /// <summary>
    /// Brand-specific program name paired with its numeric label, as built by ProgramManager.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Id of the program name
        /// </summary>
        public int ProgramNameLabel { get; internal set; }

        public string ProgramName { get; internal set; }
    }
}

using System.Collections.Generic;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Program;
using Taltalin.Core.Sound;

namespace Taltalin.Core.Devices
{
	/// <summary>
	/// Represents a configuration state for a hearing system to be valid. Information
	/// which are depending on the configuration are also here.
	/// </summary>
	public class HearingSystemConfiguration
	{
        /// <summary>
        /// Gets or sets the property coupled state.
        /// If the hearing system is {Coupled.RightLeft, Coupled.LeftRight or Coupled.Binaural}
        /// all programs,intellizoom, sidelook or other techniques in the sound group are coupled.
        /// </summary>
        /// <value>The state of the coupled.</value>
        public Coupled CoupledState { get; set; }

        /// <summary>
        /// Gets or sets the property program list.
        /// It describes the hearign system programs and its configurations.
        /// <seealso cref="T:Taltalin.Core.Program.HearingSystemProgram"/>
        /// </summary>
        /// <value>The program list.</value>
        public IEnumerable<HearingSystemProgram> ProgramList { get; set; }

	    /// <summary>
	    /// when true configuration of volume is coupled to state property
	    /// </summary>
	    public bool IsVolumeCoupled { get; set; }

	    /// <summary>
	    /// when true configuration of Tinnitys is coupled to state property
	    /// </summary>
	    public bool IsTinnitusCoupled { get; set; }



        /// <summary>
        /// ProgramList starts empty rather than null, so callers can enumerate it without a null
        /// check.
        /// </summary>
        public HearingSystemConfiguration()
        {
            ProgramList = new List<HearingSystemProgram>();
        }
	}
}

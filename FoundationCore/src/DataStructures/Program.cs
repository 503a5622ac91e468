using SQLite;

namespace Foundation.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// One hearing program as the configuration file describes it, with the user's last settings
    /// in it. ProgramID is the program number the hearing instrument reports as its current
    /// program; program 0 is the generic program.
    /// </summary>
    public class Program
    {
        [PrimaryKey]
        public int ProgramID { get; set; }

        public int ProgramNameLabel { get; set; }

        public bool ScAvailable { get; set; }

        public bool TinitusMaskerVcAvailable { get; set; }

        public int SoundControlShape { get; set; }

        public bool CrosEnabledLeft { get; set; }

        public bool CrosEnabledRight { get; set; }

        public int VcValueLeft { get; set; }

        public int VcValueRight { get; set; }

        public int TinnitusValueLeft { get; set; }

        public int TinnitusValueRight { get; set; }

        public int ScValue { get; set; }

        public int CrossVcValue { get; set; }

        public override string ToString()
        {
            return $"ProgramID={ProgramID}; ProgramNameLabel={ProgramNameLabel}; " +
                   $"CrosEnabledLeft={CrosEnabledLeft}; CrosEnabledRight={CrosEnabledRight}; " +
                   $"VcValueLeft={VcValueLeft}; VcValueRight={VcValueRight}; ScValue={ScValue}";
        }
    }
}

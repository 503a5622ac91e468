using System.Collections.Generic;
using SQLite;

namespace Foundation.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// The fitting configuration of the paired hearing instruments: what the fitting allows (brand,
    /// binaural fitting, ARC pairing, spatial features, decoupled controls) and its programs.
    /// CrcLeft and CrcRight are the checksums of the two instruments' files, by which a changed
    /// fitting is noticed. Stored as one row; the programs are stored by the program manager.
    /// </summary>
    public class ConfigFile
    {
        [PrimaryKey]
        public int Id { get; set; } = 1;

        public int CrcLeft { get; set; }

        public int CrcRight { get; set; }

        public int BrandCode { get; set; }

        public bool NeutralBrandFlag { get; set; }

        public bool NeleAvailable { get; set; }

        public bool BinuaralFitted { get; set; }

        public bool OwnVoiceDetectionTraining { get; set; }

        public bool ArcEnabled { get; set; }

        public bool ArcPairingOverRfDisabled { get; set; }

        public bool IntelliLookAvailable { get; set; }

        public bool SideLookAvailable { get; set; }

        public bool VcDecoupled { get; set; }

        public bool TinnitusDecoupled { get; set; }

        public bool Aad { get; set; }

        public bool Fb4H { get; set; }

        /// <summary>
        /// The left instrument leads a binaural pair (it is the one whose program counts).
        /// </summary>
        public bool WlsMasterDeviceLeft { get; set; }

        [Ignore]
        public List<Program> ProgramList { get; set; } = new List<Program>();

        public override string ToString()
        {
            return $"CrcLeft={CrcLeft}; CrcRight={CrcRight}; BrandCode={BrandCode}; NeutralBrandFlag={NeutralBrandFlag}; " +
                   $"BinuaralFitted={BinuaralFitted}; ArcEnabled={ArcEnabled}; ArcPairingOverRfDisabled={ArcPairingOverRfDisabled}; " +
                   $"VcDecoupled={VcDecoupled}; TinnitusDecoupled={TinnitusDecoupled}; Aad={Aad}; Fb4H={Fb4H}; " +
                   $"WlsMasterDeviceLeft={WlsMasterDeviceLeft}; Programs={ProgramList?.Count ?? 0}";
        }
    }
}

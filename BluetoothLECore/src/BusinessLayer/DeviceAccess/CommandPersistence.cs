/*
 * Writes control values reported by the hearing aid either into the configuration manager or into
 * the stored program that the configuration's CurrentProgram selects. Every setter except
 * SaveLowBatteryIntervalValue checks AppMode first and does nothing in OnlyPreview. The
 * program-level setters fetch the Program for CurrentProgram, change one or two fields and pass it
 * back to SaveProgram. They therefore depend on CurrentProgram being set beforehand, and a volume
 * saved before a program change stays with the old program.
 */
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DBManager;
using Foundation.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.DeviceAccess
{
    /// <summary>
    /// Stores control values from the hearing aid in configuration and in the current program,
    /// except in preview mode.
    /// </summary>
    public class CommandPersistence : ICommandPersistence
    {
        /// <summary>
        /// Holds AppMode, CurrentProgram, IsReceiverMuted and LowBatteryInterval; CurrentProgram is
        /// the shared key that every program setter reads.
        /// </summary>
        private readonly IFoundationConfigurationManager _foundationConfigurationManager;
        /// <summary>
        /// GetProgram loads a program by number, SaveProgram writes it back, and the count from
        /// GetPrograms is the upper bound for CurrentProgram.
        /// </summary>
        private readonly IProgramManager _programManager;

        public CommandPersistence(IFoundationConfigurationManager foundationConfigurationManager, IProgramManager programManager)
        {
            this._foundationConfigurationManager = foundationConfigurationManager;
            this._programManager = programManager;
        }

        public void SaveProgramValue(byte value)
        {
            // Preview mode keeps the stored settings unchanged.
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                // The raw byte is stored before the range check, so the stored value is the
                // clamped one only after the next lines run; 0 is never reset.
                _foundationConfigurationManager.CurrentProgram = value;
                // Any program number above the stored program count resets to 0. Example: with 4
                // programs, 5 resets to 0 while 4 is kept.
                if (_foundationConfigurationManager.CurrentProgram > _programManager.GetPrograms().Count)
                {
                    _foundationConfigurationManager.CurrentProgram = 0;
                }
            }
        }

        public void SaveReceiverMuteValue(byte value)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                // Only 1 counts as muted; every other byte means not muted.
                _foundationConfigurationManager.IsReceiverMuted = (value == 1);
            }
        }

        /// <summary>
        /// Both ears get the same value from one byte; the Program is read and saved as a whole, so
        /// its other fields are written back as they were loaded.
        /// </summary>
        public void SaveVolumeValue(byte value)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                // If no stored program matches the current program number, nothing is saved.
                Program programData = _programManager.GetProgram(_foundationConfigurationManager.CurrentProgram);
                if (null != programData)
                {
                    programData.VcValueRight = programData.VcValueLeft = value;
                    _programManager.SaveProgram(programData);
                }
            }
        }

        /// <summary>
        /// Per-ear variant for when each side reports its own value; only the named side's field
        /// changes.
        /// </summary>
        public void SaveVolumeValue(byte value, EnumEarSide hiSide)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                Program programData = _programManager.GetProgram(_foundationConfigurationManager.CurrentProgram);
                if (null != programData)
                {
                    // A side other than Left or Right changes no value, but the program is still
                    // saved.
                    if (EnumEarSide.Left == hiSide)
                    {
                        programData.VcValueLeft = value;
                    }
                    else if (EnumEarSide.Right == hiSide)
                    {
                        programData.VcValueRight = value;
                    }
                    _programManager.SaveProgram(programData);
                }
            }
        }

        /// <summary>
        /// Mirrors SaveVolumeValue but targets the tinnitus fields of the same program record.
        /// </summary>
        public void SaveTinnitusVolumeValue(byte value)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                Program programData = _programManager.GetProgram(_foundationConfigurationManager.CurrentProgram);
                if (null != programData)
                {
                    programData.TinnitusValueRight = programData.TinnitusValueLeft = value;
                    _programManager.SaveProgram(programData);
                }
            }
        }

        /// <summary>
        /// As in the per-ear volume setter, a side other than Left or Right still calls SaveProgram
        /// with the record unchanged.
        /// </summary>
        public void SaveTinnitusVolumeValue(byte value, EnumEarSide hiSide)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                Program programData = _programManager.GetProgram(_foundationConfigurationManager.CurrentProgram);
                if (null != programData)
                {
                    if (EnumEarSide.Left == hiSide)
                    {
                        programData.TinnitusValueLeft = value;
                    }
                    else if (EnumEarSide.Right == hiSide)
                    {
                        programData.TinnitusValueRight = value;
                    }
                    _programManager.SaveProgram(programData);
                }
            }
        }

        /// <summary>
        /// ScValue is a single field, so this setter has no per-ear overload.
        /// </summary>
        public void SaveSoundControlValue(byte value)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                Program programData = _programManager.GetProgram(_foundationConfigurationManager.CurrentProgram);
                if (null != programData)
                {
                    programData.ScValue = value;
                    _programManager.SaveProgram(programData);
                }
            }
        }

        /// <summary>
        /// CrossVcValue is stored as given, with no range check, under the same preview and
        /// missing-program rules as the other program setters.
        /// </summary>
        public void SaveCrossControlValue(byte value)
        {
            if (EnumAppMode.OnlyPreview != _foundationConfigurationManager.AppMode)
            {
                Program programData = _programManager.GetProgram(_foundationConfigurationManager.CurrentProgram);
                if (null != programData)
                {
                    programData.CrossVcValue = value;
                    _programManager.SaveProgram(programData);
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one also saves in preview mode.
        /// </summary>
        public void SaveLowBatteryIntervalValue(byte value)
        {
            // Written straight to configuration with no range check and no dependence on
            // CurrentProgram.
            this._foundationConfigurationManager.LowBatteryInterval = value;
        }
    }
}

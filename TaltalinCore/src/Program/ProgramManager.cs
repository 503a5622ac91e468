using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BluetoothLE.Core.BusinessLayer.Communication;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.DeviceAccess;
using Foundation.Core.BusinessLayer.CommandProcessor;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Configuration;
using Taltalin.Core.Devices;
using Taltalin.Core.Utils;

namespace Taltalin.Core.Program
{
    /// <summary>
    /// Keeps the selected flag in the stored program list in step with active program
    /// notifications, and sends program selection commands.
    /// </summary>
    public class ProgramManager: ITelririaProgramManager
    {

        #region Fields

        /// <summary>
        /// Command processor to send commands to the PSAP
        /// </summary>
        ICommandProcessor _commandProcessor;
        ICommandPersistence _commandPersistence;

        /// <summary>
        /// Callback to get notifications about the active program information
        /// </summary>
        IActiveProgramInfoChangedCallback _activeProgramInfoChangedCallback;

        /// <summary>
        /// Stored active program info for retrieving the latest known values of the active program which are automatically set by the notifications while it is registered
        /// </summary>
        IActiveProgramInfoManager _activeProgramInfoManager;

        /// <summary>
        /// Manager that stores last read out values regarding the active hearing systems
        /// </summary>
        HearingSystemInformationManager _informationManager;

        #endregion

        #region Events

        /// <summary>
        /// Private event; listeners attach only through the register and unregister methods below.
        /// </summary>
        private event Action<SelectedProgramChangedArgs> ProgramChanged;

        #endregion

        #region Initializing

        /// <summary>
        /// Constructor of this manager. Resolves all container objects and registers notifications for active program changes
        /// </summary>
        public ProgramManager()
        {
            // Must run first because every later step uses the resolved services.
            ResolveContainerObjects();

            // store last active program info in manager to be able to answer "GetSelectedProgramInHearingAid" even if no notification for the selected program arrived.
            var latestInfo = _activeProgramInfoManager.GetLatestActiveProgramInfo();
            // Seeds the selection from the last known info, so a selected program can be reported
            // before any notification arrives.
            ActiveProgramInfoReceived(latestInfo);

            // register to notifications of active program info as well to manage the values stored in PSAPstatus manager
            _activeProgramInfoChangedCallback.RegisterNotifications(ActiveProgramInfoReceived);
        }

        /// <summary>
        /// Resolves all container objects
        /// </summary>
        private void ResolveContainerObjects()
        {
            _activeProgramInfoManager = TelririaAutofacContainer.Resolve<IActiveProgramInfoManager>();
            _activeProgramInfoChangedCallback = TelririaAutofacContainer.Resolve<IActiveProgramInfoChangedCallback>();
            _informationManager = TelririaAutofacContainer.Resolve<HearingSystemInformationManager>();
            _commandPersistence = TelririaAutofacContainer.Resolve<ICommandPersistence>();
            _commandProcessor = TelririaAutofacContainer.Resolve<ICommandProcessor>();
        }

        #endregion

        #region Program related methods
    
        /// <summary>
        /// Called when active program info are received. Programs get selected in the hearing system manager.
        /// </summary>
        private void ActiveProgramInfoReceived(Dictionary<EnumEarSide, ActiveProgramInfo> data)
        {
            // Without a read out hearing system there is no program list to update.
            var hearingSystem = _informationManager.GetLastReadoutHearingSystem();
            if (!hearingSystem) return;

            var listOfActiveProgrammInfo = hearingSystem.Object;

            // Only the first ear's entry is used, because both ears are expected to run the same
            // program.
            var firstActiveProgramInfo = data?.Select(x => x.Value).FirstOrDefault();
            if (firstActiveProgramInfo == null) return;

            var oldSelectedProgram = listOfActiveProgrammInfo.Configuration.ProgramList.FirstOrDefault(x => x.IsSelected == true);
            // Null when the reported program id is not in the list, and the old selection is then
            // cleared without a new one.
            var newSelectedProgram = listOfActiveProgrammInfo.Configuration.ProgramList.FirstOrDefault(x => x.ProgramId == firstActiveProgramInfo.UserControl.CurrentProgram);

            // Equal ids, including both null, mean nothing changed, so no event is fired.
            if (oldSelectedProgram?.ProgramId == newSelectedProgram?.ProgramId) return;

            // Clear the old flag before setting the new one so at most one entry stays selected.
            if (oldSelectedProgram != null) oldSelectedProgram.IsSelected = false;
            if (newSelectedProgram != null) newSelectedProgram.IsSelected = true;

            var programChangedArgs = new SelectedProgramChangedArgs() { OldProgram = oldSelectedProgram, NewProgram = newSelectedProgram };

            // Fire event to inform listener
            ProgramChanged?.Invoke(programChangedArgs);
        }

        /// <summary>
        /// Gets program name for given hearing aid brand and given program name label id
        /// </summary>
        /// <param name="brand">hearing aid brand for which the program name should be looked up</param>
        /// <param name="programNameLabel">programNameLabel of interest</param>
        /// <returns>name of the program</returns>
        public Program GetProgramName(HearingAidBrand brand, int programNameLabel)
        {
            // Stays null for brands with no case, which the caller gets back as a null result.
            string programName = null;
            switch (brand)
            {
                case HearingAidBrand.Telriria:
                    // A label with no matching enum member becomes its digits, for example 42
                    // gives "42".
                    programName = ((ProgramNamesTelriria)programNameLabel).ToString();
                    break;
                case HearingAidBrand.SyleVo:
                    programName = ((ProgramNamesSyleVo)programNameLabel).ToString();
                    break;
            }

            if (programName == null) return null;

            return new Program()
            {
                ProgramNameLabel = programNameLabel,
                ProgramName = programName
            };
        }

        /// <summary>
        /// Gets the list of selectable programs for given hearing aid brand
        /// </summary>
        /// <param name="brand">hearing aid brand for which the programs should be looked up</param>
        /// <returns>list of selectable programs</returns>
        public IEnumerable<Program> GetListOfSelectablePrograms(HearingAidBrand brand)
        {
            var programsList = new List<Program>();
            // Stays null for brands with no case, which leads to a null return instead of an empty
            // list.
            IEnumerable programsNamesList = null;
            switch (brand)
            {
                case HearingAidBrand.Telriria:
                    programsNamesList = Enum.GetValues(typeof(ProgramNamesTelriria)).Cast<ProgramNamesTelriria>();
                    break;
                case HearingAidBrand.SyleVo:
                    programsNamesList = Enum.GetValues(typeof(ProgramNamesSyleVo)).Cast<ProgramNamesSyleVo>();
                    break;
            }

            // check if one of the previous mapping was applied
            if (programsNamesList == null) return null;

            // Enum values are boxed, so the cast to int gives the label and ToString gives the
            // member name.
            foreach (object programName in programsNamesList)
            {
                programsList.Add(new Program()
                {
                    ProgramNameLabel = (int)programName,
                    ProgramName = programName.ToString()
                });
            }

            return programsList;
        }

        /// <summary>
        /// Returns the id and name of the currently activated program in given hearing aid
        /// </summary>
        /// <param name="hearingAid">for which the selected program should be looked up</param>
        /// <returns>the selected hearing system program</returns>
        public Maybe<HearingSystemProgram> GetSelectedProgramInHearingAid(HearingAid hearingAid)
        {
            if (!_informationManager.ValidateHearingAid(hearingAid))
            {
                return Maybe<HearingSystemProgram>.CreateNonValid();
            }

            // The hearing aid is only validated; the program is read from the last read out
            // system, because both ears share one program list.
            return new Maybe<HearingSystemProgram>(_informationManager.GetLastReadoutHearingSystem().Object.Configuration.ProgramList.FirstOrDefault(x => x.IsSelected), true);
        }

        /// <summary>
        /// Returns the id and name of the currently activated program in given hearing system
        /// </summary>
        /// <param name="hearingSystem">for which the selected program should be looked up</param>
        /// <returns>the selected hearing system program</returns>
        public Maybe<HearingSystemProgram> GetSelectedProgramInHearingSystem(HearingSystem hearingSystem)
        {
            if (!_informationManager.ValidateHearingSystem(hearingSystem))
            {
                return Maybe<HearingSystemProgram>.CreateNonValid();
            }

            // The Maybe is valid even with no selected program; its value is then null.
            return new Maybe<HearingSystemProgram>(_informationManager.GetLastReadoutHearingSystem().Object.Configuration?.ProgramList?.FirstOrDefault(x => x.IsSelected), true);
        }

        /// <summary>
        /// Selects the program with the given program id in the given hearing aid
        /// </summary>
        /// <param name="programId">id of the program to set</param>
        /// <param name="hearingAid">hearing aid for which the program id should be set</param>
        public void SetProgramInHearingAid(byte programId, HearingAid hearingAid)
        {
            // The SDK ear side is mapped to the BLE layer's ear side before the command is built.
            var earSide = Converter.ConvertToFoundationEarSide(hearingAid.Side);
            SetProgram(programId, earSide);
        }

        /// <summary>
        /// Selects the program with the given program id in the given hearing system
        /// </summary>
        /// <param name="programId">id of the program to set</param>
        /// <param name="hearingSystem">hearing system for which the program id should be set</param>
        public void SetProgramInHearingSystem(byte programId, HearingSystem hearingSystem)
        {
            // left and right ear share the same program
            SetProgram(programId, EnumEarSide.Both);
        }

        /// <summary>
        /// Selects a program in the PSAP
        /// </summary>
        /// <param name="id">id of the program to set</param>
        /// <param name="earSide">instance of the hearing aid for which the hearing loss program should be set</param>
        private void SetProgram(byte id, EnumEarSide earSide)
        {
            // The program is sent first and then persisted. The selected flag is not set here; it
            // changes only when the device notifies the new program.
            var setActiveProgramCommand = new Command(EnumCommand.SetProgram, id, earSide, EnumAppMode.ModeMaintainAssist);
            _commandProcessor.Process(setActiveProgramCommand);

            // perform a save
            _commandPersistence.SaveProgramValue(id);
        }

        #endregion

        #region RegisterUnregisterSelectedProgram

        /// <summary>
        /// Register for selected program change notifications
        /// </summary>
        /// <param name="action">Action which should be performed when event is received</param>
        public void RegisterSelectedProgramChanged(Action<SelectedProgramChangedArgs> action)
        {
            // Removing first keeps a handler from being added twice.
            ProgramChanged -= action;
            ProgramChanged += action;
        }

        /// <summary>
        /// Unregister for selected program change notifications
        /// </summary>
        /// <param name="action">Action that should be unregistered</param>
        public void UnregisterSelectedProgramChanged(Action<SelectedProgramChangedArgs> action)
        {
            ProgramChanged -= action;
        }

        /// <summary>
        /// Unregister for all selected program change notifications
        /// </summary>
        public void UnregisterAllSelectedProgramChanged()
        {
            var invocations = ProgramChanged?.GetInvocationList();
            if (invocations == null)
            {
                return;
            }

            foreach (var action in invocations)
            {
                ProgramChanged -= action as Action<SelectedProgramChangedArgs>;
            }
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Removes this manager's handler from the callback so it no longer receives active program
        /// data after finalization.
        /// </summary>
        ~ProgramManager()
        {
            _activeProgramInfoChangedCallback.UnregisterNotifications(ActiveProgramInfoReceived);
        }

        #endregion
    }
}

/*
 * Activity-driven program control: it holds location and motion permission flags and the current
 * activity, starts and stops detection, and sends an activity as a command. ActivityTypeChanged
 * carries the new EnumActivityType.
 */
using System;
using Foundation.Core.BusinessLayer.Commands;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using Foundation.Core.BusinessLayer.Configuration;

namespace BluetoothLE.Core.BusinessLayer.Manager
{

    public interface IAadManager
    {
        bool IsLocationAuthorized { get; set; }
        bool IsMotionActivityAuthorized { get; set; }
        EnumActivityType CurrentActivity { get; set; }
        bool IsAadAvailable();
        bool IsAadAllowed();
        void Initialize();
        void StartAad();
        void StopAad();
        /// <summary>
        /// Maps an activity passed as a plain object to EnumActivityType.
        /// </summary>
        EnumActivityType GetActivity(object activityType);
        string GetActivityName(EnumActivityType activityType);
        void SendAadCommand(EnumActivityType activityType);
        void RunAad(bool isProgramChanged = false);

        event EventHandler<EnumActivityType> ActivityTypeChanged;
        
        /// <summary>
        /// Per-side variant that also takes that side's ActiveProgramInfo.
        /// </summary>
        void SendAadCommandPeriodically(EnumEarSide earSide, ActiveProgramInfo activeProgramInfo);
    }
}

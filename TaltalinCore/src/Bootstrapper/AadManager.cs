/*
 * Implements the IAadManager contract without doing any work. The availability and permission
 * checks return false, the activity lookups always answer STILL whatever they are given, and every
 * command and lifecycle method returns without acting.
 */
using System;
using BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo;
using BluetoothLE.Core.BusinessLayer.Manager;
using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;

namespace Taltalin.Core.Bootstrapper
{
    internal class AadManager : IAadManager
    {
        public AadManager()
        {
        }

        public bool IsAadAvailable()
        {
            return false;
        }

        public bool IsAadAllowed()
        {
            return false;
        }

        public void Initialize()
        {
            //Nothing
        }

        public void StartAad()
        {
            //Nothing
        }

        public void StopAad()
        {
            //Nothing
        }

        public EnumActivityType GetActivity(object activityType)
        {
            return EnumActivityType.STILL;
        }

        /// <summary>
        /// Ignores its argument, so the name is always that of STILL.
        /// </summary>
        public string GetActivityName(EnumActivityType activityType)
        {
            return EnumActivityType.STILL.ToString();
        }

        public void SendAadCommand(EnumActivityType activityType)
        {
            //Nothing
        }

        public void RunAad(bool isProgramChanged = false)
        {
           //Nothing;
        }

        public void SendAadCommandPeriodically(EnumEarSide earSide, ActiveProgramInfo activeProgramInfo)
        {
            //Nothing;
        }

        /// <summary>
        /// Nothing in this class raises this event, so handlers attached to it are never called
        /// from here.
        /// </summary>
        public event EventHandler<EnumActivityType> ActivityTypeChanged;

        /// <summary>
        /// These three properties are plain storage, and no method in this class reads or changes
        /// them.
        /// </summary>
        public bool IsLocationAuthorized { get; set; }

        public bool IsMotionActivityAuthorized { get; set; }

        public EnumActivityType CurrentActivity { get; set; }
    }
}

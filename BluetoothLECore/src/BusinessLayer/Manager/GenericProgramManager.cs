using Foundation.Core.BusinessLayer.Commands;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.DataStructures;
using Foundation.Core.BusinessLayer.DBManager;

using System.Collections.Generic;

using BluetoothLE.Core.BusinessLayer.DeviceAccess;

namespace BluetoothLE.Core.BusinessLayer.Manager
{
    /// <summary>
    /// Selects a generic listening program by switching to program 0 and sending that program's
    /// iZoom value.
    /// </summary>
    public class GenericProgramManager
    {
        #region private variables

        private readonly IHiStatus _hiStatus;
        private GenericProgram _currentGenericPrgoram;
        private readonly IBleDeviceAccess _bleDeviceAccess;

        /// <summary>
        /// Only RESTAURANT, GROUP_SETTING and OUTDOOR are filled in. Any other program maps to
        /// iZoom 0.
        /// </summary>
        private Dictionary<GenericProgram, int> _genericProgramIzoomValuMapping = new Dictionary<GenericProgram, int>();

        #endregion

        public GenericProgramManager(IHiStatus hiStatus,IBleDeviceAccess bleDeviceAccess)
        {
            _hiStatus = hiStatus;

            _bleDeviceAccess = bleDeviceAccess;

            // The mapping must be built here, because later lookups depend on it.
            SetIzoomValueForGenericProgram();
        }

        #region public methods

        public GenericProgram GetCurrentGenericProgram()
        {
            return _currentGenericPrgoram;
        }

        /// <summary>
        /// Set Generic program
        /// </summary>
        /// <param name="genericProgram"></param>
        public void SetGenericProgram(GenericProgram genericProgram)
        {
            // The selection is remembered before any command is sent, so isGenericProgramSetInHi
            // compares against it.
            _currentGenericPrgoram = genericProgram;
            var currentProgam = _hiStatus.CurrentProgram;

            //program 0 is Generic program and it does not have a number and its id is 0

            if (currentProgam.ProgramID != 0)
            {
                // The program command is sent only when the instrument is not already on program
                // 0. This avoids a needless switch and beep.
                _bleDeviceAccess.SendProgramCommand(0, SoundIndicator.Beep);
            }
            // The iZoom command is sent every time, because it tells the generic programs apart.
            _bleDeviceAccess.SendIZoomCommand((byte)IzoomValueForGenericProgram(genericProgram));
        }

        /// <summary>
        /// Both the program label and the iZoom value must match the remembered selection.
        /// </summary>
        public bool isGenericProgramSetInHi()
        {
            // we check izoom value also for TFT devices, since for Non TFT devices we do not get izoom value in active program info and since total zoom = local + global zoom
            // checking izoom value is enough
            if (1 == _hiStatus.CurrentProgram.ProgramNameLabel && IzoomValueForGenericProgram(_currentGenericPrgoram) == _hiStatus.CurrentIzoomValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get izoom value for Generic program
        /// </summary>
        /// <param name="genericProgram"></param>
        /// <returns></returns>
        public int IzoomValueForGenericProgram(GenericProgram genericProgram)
        {
            int izoomVal = 0;

            if (_genericProgramIzoomValuMapping != null && _genericProgramIzoomValuMapping.Count > 0)
            {
                // A missing key leaves izoomVal at 0.
                _genericProgramIzoomValuMapping.TryGetValue(genericProgram, out izoomVal);

            }

            return izoomVal;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Generic program to izoom value mapping
        /// </summary>
        private void SetIzoomValueForGenericProgram()
        {
            // Add throws on a duplicate key, so this must run only once for each instance.
            _genericProgramIzoomValuMapping.Add(GenericProgram.RESTAURANT, (int)EnumIzoomValue.ADIzoomRestaurantValue);

            _genericProgramIzoomValuMapping.Add(GenericProgram.GROUP_SETTING, (int)EnumIzoomValue.ADIzoomGroupValue);

            _genericProgramIzoomValuMapping.Add(GenericProgram.OUTDOOR, (int)EnumIzoomValue.ADIzoomOutdoorValue);
        }
        #endregion
    }
}

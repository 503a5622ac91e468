/*
 * Storage for Fb4H calculation details and summaries keyed by a date string, with bulk deletes, a
 * day-count check and weekly voice activity. Saves and deletes return an int.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.DataAccessLayer
{
    public interface IFb4HDataRepository
    {
        /// <summary>
        /// defaultItem is optional here and does not exist on IFb4HDataManager.
        /// </summary>
        int SaveFb4HCalculationDetails(Fb4HCalculationDetails fb4HCalculationDetails, bool defaultItem = false);
        int SaveFb4HSummary(Fb4HSummary fb4HSummary, bool defaultItem = false);
        Fb4HCalculationDetails GetFb4HCalculationDetails(string date);
        Fb4HSummary GetFb4HSummary(string date);
        IList<Fb4HSummary> GetAllFb4HSummary();
        int DeleteAllFb4HCalculationDetails();
        int DeleteAllFb4HSummary();
        void CheckFb4HDaysCount();
        IList<VoiceActivityWeek> GetVoiceActivityWeeks();
    }
}

/*
 * Business-side access to stored Fb4H calculation details and daily summaries. It mirrors
 * IFb4HDataRepository, except that its save methods have no defaultItem flag.
 */
using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;

namespace BluetoothLE.Core.BusinessLayer.DBManager
{
    public interface IFb4HDataManager
    {
        int SaveFb4HCalculationDetails(Fb4HCalculationDetails fb4HCalculationDetails);
        int SaveFb4HSummary(Fb4HSummary fb4HSummary);
        /// <summary>
        /// Both lookups take the date as a string, so callers must format it the same way it was
        /// saved.
        /// </summary>
        Fb4HCalculationDetails GetFb4HCalculationDetails(string date);
        Fb4HSummary GetFb4HSummary(string date);
        IList<Fb4HSummary> GetAllFb4HSummary();
        int DeleteAllFb4HCalculationDetails();
        int DeleteAllFb4HSummary();
        void CheckFb4HDaysCount();
        IList<VoiceActivityWeek> GetVoiceActivityWeeks();
    }
}

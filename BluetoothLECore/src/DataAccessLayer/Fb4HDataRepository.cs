using System.Collections.Generic;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.BusinessLayer.Fb4H;
using BluetoothLE.Core.DataLayer;

namespace BluetoothLE.Core.DataAccessLayer
{
    /// <summary>
    /// Database-backed repository. It forwards every call to BleDataBase, and it derives
    /// voice-activity weeks from the stored summaries.
    /// </summary>
    public class Fb4HDataRepository : IFb4HDataRepository
    {
        private readonly BleDataBase _database;
        private Fb4HUtils _fb4hUtils;

        public Fb4HDataRepository(BleDataBase database, Fb4HUtils fb4hUtils)
        {
            _database = database;
            _fb4hUtils = fb4hUtils;
        }

        /// <summary>
        ///     Save the Fb4H calculations details in the database
        /// </summary>
        /// <param name="fb4HCalculationDetails">
        ///     The Fb4H calculations details object
        /// </param>
        /// <returns>
        ///     The number of saved item(s) in the database
        /// </returns>
        public int SaveFb4HCalculationDetails(Fb4HCalculationDetails fb4HCalculationDetails, bool defaultItem = false)
        {
            // Both branches pass defaultItem through unchanged, so the flag's meaning is decided
            // entirely by BleDataBase.SaveFb4HCalculationDetails.
            if (defaultItem == false)
            {
                return _database.SaveFb4HCalculationDetails(fb4HCalculationDetails, false);
            }
            else
            {
                return _database.SaveFb4HCalculationDetails(fb4HCalculationDetails, true);
            }
        }

        /// <summary>
        ///     Save the Fb4H summery details in the database
        /// </summary>
        /// <param name="fb4HSummary">
        ///     The Fb4H summery object
        /// </param>
        /// <returns>
        ///     The number of saved item(s) in the database
        /// </returns>
        public int SaveFb4HSummary(Fb4HSummary fb4HSummary, bool defaultItem = false)
        {
            // Same pass-through as above: defaultItem reaches BleDataBase.SaveFb4HSummary as
            // given.
            if (defaultItem == false)
            {
                return _database.SaveFb4HSummary(fb4HSummary, false);
            }
            else
            {
                return _database.SaveFb4HSummary(fb4HSummary, true);
            }
        }

        /// <summary>
        ///     Get the Fb4H calculations details from the database for the specified date
        /// </summary>
        /// <param name="date">
        ///     Date of the report requested for the details
        /// </param>
        /// <returns>
        ///     The Fb4H calculations details object
        /// </returns>
        public Fb4HCalculationDetails GetFb4HCalculationDetails(string date)
        {
            return _database.GetFb4HCalculationDetails(date);
        }

        /// <summary>
        ///     Get the Fb4H summery report from the database for the specified date
        /// </summary>
        /// <param name="date">
        ///     Date of the report requested for the summery
        /// </param>
        /// <returns>
        ///     The Fb4H summery object
        /// </returns>
        public Fb4HSummary GetFb4HSummary(string date)
        {
            return _database.GetFb4HSummary(date);
        }

        /// <summary>
        ///     Get the all the entries of the Fb4H summery object from the database
        /// </summary>
        /// <returns>
        ///     The list of Fb4HSummery object
        /// </returns>
        public IList<Fb4HSummary> GetAllFb4HSummary()
        {
            return _database.GetAllFb4HSummary();
        }

        /// <summary>
        ///     Delete all the entries of the Fb4H calculations details object for the cache cleanup
        /// </summary>
        /// <returns>
        ///     The number os deleted item(s) from the database
        /// </returns>
        public int DeleteAllFb4HCalculationDetails()
        {
            return _database.DeleteAllFb4HCalculationDetails();
        }

        /// <summary>
        ///     Delete all the entries of the Fb4H summery object for the cache cleanup
        /// </summary>
        /// <returns>
        ///     The number os deleted item(s) from the database
        /// </returns>
        public int DeleteAllFb4HSummary()
        {
            return _database.DeleteAllFb4HSummary();
        }

        /// <summary>
        /// Delegates entirely to BleDataBase.CheckFb4HDaysCount. Any trimming or limit on stored
        /// days lives there.
        /// </summary>
        public void CheckFb4HDaysCount()
        {
            _database.CheckFb4HDaysCount();
        }

        /// <summary>
        /// Recomputed from every stored summary on each call, so the cost grows with the number of
        /// stored days and nothing is cached.
        /// </summary>
        public IList<VoiceActivityWeek> GetVoiceActivityWeeks()
        {
            // Reads all summaries, not a date range, so the week grouping sees the full history.
            var fb4HSummariesList = GetAllFb4HSummary();
            return _fb4hUtils.GetVoiceActivityWeeks(fb4HSummariesList);
        }
    }
}

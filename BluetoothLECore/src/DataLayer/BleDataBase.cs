/*
 * Stores device information and daily Fb4H calculation details and summaries in SQLite tables
 * through one SQLiteConnection, and creates the three tables when it is constructed. Each save
 * inserts a row when no matching row exists and otherwise updates it, unless the caller marks the
 * record as a default. Default data therefore never overwrites stored data. Fb4H rows are matched
 * by their Date string, while device information is treated as a single row. CheckFb4HDaysCount
 * removes one day's summary and details once more than 60 summaries are held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BluetoothLE.Core.BusinessLayer.DataStructures;
using BluetoothLE.Core.DataAccessLayer;
using SQLite;

namespace BluetoothLE.Core.DataLayer
{
    public class BleDataBase : IDeviceInformationRepository, IFb4HDataRepository
    {
        /// <summary>
        /// Every query and write goes through this connection; nothing here opens or closes it.
        /// </summary>
        private readonly SQLiteConnection _dababaseConnection;

        public BleDataBase(SQLiteConnection connection)
        {
            _dababaseConnection = connection;
            // sqlite-net's CreateTable creates a table only when it is missing, so constructing
            // over an existing database keeps its rows.
            _dababaseConnection.CreateTable<DeviceInformation>();
            _dababaseConnection.CreateTable<Fb4HCalculationDetails>();
            _dababaseConnection.CreateTable<Fb4HSummary>();
        }

        public DeviceInformation GetDeviceInformation(int id)
        {
            // The id argument is not used; the first row is returned, or null when the table is
            // empty.
            return _dababaseConnection.Table<DeviceInformation>().FirstOrDefault();
        }

        public int SaveDeviceInformation(DeviceInformation record, bool defaultRecord = false)
        {
            var result = 0;
            try
            {
                // Only a save into an empty table inserts. Later saves update the row whose
                // primary key matches the record. When defaultRecord is true, nothing is written
                // and 0 is returned.
                if (!_dababaseConnection.Table<DeviceInformation>().Any())
                    result = _dababaseConnection.Insert(record);
                else
                {
                    if (!defaultRecord)
                        result = _dababaseConnection.Update(record);
                }
            }
            catch (ArgumentNullException e)
            {
                // A caught ArgumentNullException is reported as 0 rows written.
                result = 0;
            }

            return result;
        }

        #region Fb4H section of the repository
        public int SaveFb4HCalculationDetails(Fb4HCalculationDetails fb4HCalculationDetails, bool defaultRecord = false)
        {
            var result = 0;
            try
            {
                // Rows are matched on Date: the first save for a date inserts and returns 1, and a
                // second save for the same date updates that row instead.
                if (_dababaseConnection.Table<Fb4HCalculationDetails>().Count(v => v.Date == fb4HCalculationDetails.Date) == 0){
                        result = _dababaseConnection.Insert(fb4HCalculationDetails);
                }
                else
                {
                    // A default record never overwrites details already stored for that day.
                    if (!defaultRecord)
                        result = _dababaseConnection.Update(fb4HCalculationDetails);
                }
            }
            catch (ArgumentNullException e)
            {
                result = 0;
            }

            return result;
        }

        public int SaveFb4HSummary(Fb4HSummary fb4HSummary, bool defaultRecord = false)
        {
            var result = 0;
            try
            {
                // Same insert-or-update rule as for calculation details, keyed on Date.
                if (_dababaseConnection.Table<Fb4HSummary>().Count(v => v.Date == fb4HSummary.Date) == 0)
                {
                    result = _dababaseConnection.Insert(fb4HSummary);
                }
                else
                {
                    if (!defaultRecord)
                        result = _dababaseConnection.Update(fb4HSummary);
                }
            }
            catch (ArgumentNullException e)
            {
                result = 0;
            }

            return result;
        }

        public Fb4HCalculationDetails GetFb4HCalculationDetails(string date)
        {
            try
            {
                // Returns null when no row has the given date.
                return _dababaseConnection.Table<Fb4HCalculationDetails>().FirstOrDefault(v => v.Date == date);
            }
            catch (ArgumentNullException e)
            {
                return null;
            }            
        }

        public Fb4HSummary GetFb4HSummary(string date)
        {
            try
            {
                // Unlike the details lookup, this one turns any exception into null.
                return _dababaseConnection.Table<Fb4HSummary>().FirstOrDefault(v => v.Date == date);
            }
            catch (Exception e)
            {
                return null;
            }
        }

        public IList<Fb4HSummary> GetAllFb4HSummary()
        {
            IList<Fb4HSummary> listOfFb4HSummary;
            try
            {
                var wellOrderedListOfFb4HSummary = _dababaseConnection.Table<Fb4HSummary>().Select(i => i).ToList();
                listOfFb4HSummary = wellOrderedListOfFb4HSummary;
                // Date is a string, so this sorts by string comparison; the result matches
                // calendar order only when the strings are formatted to sort that way.
                listOfFb4HSummary = listOfFb4HSummary.OrderBy(arg => arg.Date).ToList();  // If bad order, then re order
            }
            catch (ArgumentNullException e)
            {
                // On ArgumentNullException an empty list is returned instead of null.
                listOfFb4HSummary = new List<Fb4HSummary>();
            }            

            return listOfFb4HSummary;
        }

        public void CheckFb4HDaysCount()
        {
            var number = _dababaseConnection.Table<Fb4HSummary>().Count();
            // Removes at most one day per call: with 62 summaries, one call leaves 61, so the
            // count drops by one each call.
            if (number > 60)
            {
                var fb4HSummary = _dababaseConnection.Table<Fb4HSummary>().FirstOrDefault();
                if (fb4HSummary != null)
                {
                    // Delete<T> takes a primary key, so the summary's Date is used as the key for
                    // both tables, and that day's details go with its summary.
                    _dababaseConnection.Delete<Fb4HSummary>(fb4HSummary.Date);
                    _dababaseConnection.Delete<Fb4HCalculationDetails>(fb4HSummary.Date);
                }
            }
        }

        public int DeleteAllFb4HCalculationDetails()
        {
            // Returns the number of rows removed.
            return _dababaseConnection.DeleteAll<Fb4HCalculationDetails>();
        }

        public int DeleteAllFb4HSummary()
        {
            return _dababaseConnection.DeleteAll<Fb4HSummary>();
        }
        #endregion

        #region VoiceActivity section of the repository
        public IList<VoiceActivityWeek> GetVoiceActivityWeeks()
        {
            // Returns null, not a list.
            return null;
        }
        #endregion
    }
}

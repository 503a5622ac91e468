/*
 * Two SQLite stores for the hearing instruments' programs and their configuration file, both using
 * the same Program table. The program manager writes the programs; the config file manager only
 * reads them back into the file's ProgramList. A stored file therefore comes back with whatever
 * programs are stored at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Foundation.Core.BusinessLayer.DataStructures;
using SQLite;

namespace Foundation.Core.BusinessLayer.DBManager
{
    public interface IProgramManager
    {
        Program GetProgram(int programId);

        IList<Program> GetPrograms();

        void SaveProgram(Program program);

        void SavePrograms(IEnumerable<Program> programs);

        void DeleteAllPrograms();
    }

    public interface IConfigFileManager
    {
        ConfigFile GetConfigFile();

        void SaveConfigFile(ConfigFile configFile);

        void DeleteConfigFile();
    }

    /// <summary>
    /// The programs of the paired hearing instruments, by program number; an unknown number gives
    /// null.
    /// </summary>
    public class FoundationProgramManager : IProgramManager
    {
        private readonly SQLiteConnection _connection;

        public FoundationProgramManager(SQLiteConnection connection)
        {
            _connection = connection;
            _connection.CreateTable<Program>();
        }

        public Program GetProgram(int programId)
        {
            // Looks up by Program's primary key.
            return _connection.Find<Program>(programId);
        }

        public IList<Program> GetPrograms()
        {
            // Ordered by ProgramID; an empty list when no program is stored.
            return _connection.Table<Program>().OrderBy(p => p.ProgramID).ToList();
        }

        public void SaveProgram(Program program)
        {
            _connection.InsertOrReplace(program);
        }

        public void SavePrograms(IEnumerable<Program> programs)
        {
            // Runs as one transaction, so a failure leaves none of the batch written. Rows with an
            // existing key are replaced.
            _connection.RunInTransaction(() =>
            {
                foreach (var program in programs)
                {
                    _connection.InsertOrReplace(program);
                }
            });
        }

        public void DeleteAllPrograms()
        {
            _connection.DeleteAll<Program>();
        }
    }

    /// <summary>
    /// The configuration file of the paired hearing instruments (one at a time); it comes back
    /// with the stored programs, null when none is stored.
    /// </summary>
    public class ConfigFileManager : IConfigFileManager
    {
        private readonly SQLiteConnection _connection;

        public ConfigFileManager(SQLiteConnection connection)
        {
            _connection = connection;
            _connection.CreateTable<ConfigFile>();
            _connection.CreateTable<Program>();
        }

        public ConfigFile GetConfigFile()
        {
            // Only the first row is read; SaveConfigFile keeps the table at one row.
            var configFile = _connection.Table<ConfigFile>().FirstOrDefault();
            if (configFile != null)
            {
                configFile.ProgramList = _connection.Table<Program>().OrderBy(p => p.ProgramID).ToList();
            }

            return configFile;
        }

        public void SaveConfigFile(ConfigFile configFile)
        {
            // The delete and the insert share one transaction, so a failed insert keeps the
            // previous file.
            _connection.RunInTransaction(() =>
            {
                _connection.DeleteAll<ConfigFile>();
                _connection.Insert(configFile);
            });
        }

        public void DeleteConfigFile()
        {
            // Leaves the Program table as it is; removing the programs takes DeleteAllPrograms.
            _connection.DeleteAll<ConfigFile>();
        }
    }
}

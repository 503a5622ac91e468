/*
 * Stores and retrieves log records in a SQLite database through sqlite-net. Setting
 * LogItemsTracker.PathToDatabase comes first: it opens the file, lets a HandleSchemaVersion
 * subscriber migrate the schema, and writes back the version that subscriber returns. Register<T>
 * then creates the table for a LogItem subtype. Rows are added through LogItem.Log or
 * EnqueueAsync, deleted through SpoolAsync, and read through AllLogItems. Some methods open a
 * fresh connection per call, while others share one lazily created static connection under a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using SQLite;


namespace LogTracker
{
	public class LogItem 
	{
		public LogItem () {}

		/// <summary>
		/// These properties are virtual, and [Ignore] stops sqlite-net from mapping them as they
		/// are declared here.
		/// </summary>
		[Ignore]
		public virtual int ID_key { get; set; }
		[Ignore]
		public virtual string message { get; set; }

		/// <summary>
		/// Inserts this item inside its own connection and transaction and returns Insert's row
		/// count, or -1 when the insert throws, because the exception is swallowed.
		/// </summary>
		public virtual int Log ()
		{
			int retVal = -1;
			using (var connection = LogItemsTracker.CreateConnection())
			{
				retVal = -1;
				try
				{
					connection.RunInTransaction (() =>
						{
							retVal = connection.Insert (this);
						});
				} 
				catch (Exception) {}

				return (retVal);
			}
		}
	}


	public static class LogItemExtension
	{

		/// <summary>
		/// Uses the Name of a [Table] attribute found on T or a base type, and otherwise falls back
		/// to T's class name.
		/// </summary>
		public static string TableName<T> (this SQLiteConnection connection)
		{
			string tableName = null;
			var attrib = typeof(T).GetTypeInfo ().GetCustomAttributes (typeof(TableAttribute), true).FirstOrDefault() as TableAttribute;
			if (attrib == null ) {
				tableName = typeof (T).Name;
			} else {
				tableName = attrib.Name;
			}
			return tableName;
		}

		public static bool TableExists<T> (this SQLiteConnection connection)
		{
			var tableName = connection.TableName<T> ();

			// The table name is passed as a parameter, and any failure of the query is reported as
			// the table being absent.
			var cmd = connection.CreateCommand ("SELECT name FROM sqlite_master WHERE type='table' AND name=?", tableName);
			try { 
				return cmd.ExecuteScalar<string> () != null;
			}
			catch (Exception) {
				return false;
			}
		}
	}


	public sealed class LogItemsTracker
	{
		private static string _pathToDatabase = null;    

		/// <summary>
		/// Every piece of state is static, so the single instance returned by Instance only serves
		/// as a receiver for the instance methods.
		/// </summary>
		private static readonly Lazy<LogItemsTracker> lazy = new Lazy<LogItemsTracker>(() => new LogItemsTracker()); 
		private static SQLiteConnection _connection;
		/// <summary>
		/// Stays null until a path is set, and is then created once and reused; the locks in the
		/// async methods serialize access to this one connection.
		/// </summary>
		private static SQLiteConnection Connection {
			get { 
				if (_connection == null && PathToDatabase != null) {
					_connection = new SQLiteConnection (PathToDatabase, true);
				}
				return _connection; 
			}
		}


		public static SQLiteConnection CreateConnection()
		{
			return new SQLiteConnection (PathToDatabase, true);
		}


		public static SQLiteAsyncConnection CreateAsyncConnection()
		{
			return new SQLiteAsyncConnection(PathToDatabase, true);
		}



		public static event Func<int, SQLiteConnection, int> HandleSchemaVersion;
		public static event Action OnUnrecoverableError;

		public static string PathToDatabase {
			get { return _pathToDatabase; }
			set {
				_pathToDatabase = value;
				using (var connection = new SQLiteConnection (_pathToDatabase, true))
				{
					try {
						var curr_version = connection.ExecuteScalar<int> ("pragma user_version;", "");
						int? new_version = HandleSchemaVersion?.Invoke (curr_version, connection);
						if (new_version != null) {
							connection.Execute (string.Format ("pragma user_version = {0};", new_version));
						}
						connection.Close ();
					}
					catch (Exception) {
						// fail in an otherwise OK way
						connection.Close ();
						OnUnrecoverableError?.Invoke ();
					}
				}
			}
		}

		public static LogItemsTracker Instance
		{
			get 
			{ 
				return lazy.Value; 
			}
		}


		/// <summary>
		/// Does nothing until a path has been set, because Connection is null before then; errors
		/// from CreateTable are ignored.
		/// </summary>
		public static void Register<T>()
		{
			// on demand
			if (Connection != null)
			{
				using (var connection = new SQLiteConnection (PathToDatabase, true))
				{
					try
					{
						connection.CreateTable<T> ();
					}
					catch (Exception) {}
					finally
					{
						connection.Close ();
					}
				}
			}
		}


		/// <summary>
		/// Resolves to 0 if the insert throws, because the exception is caught inside the task.
		/// </summary>
		public async Task<int> EnqueueAsync (LogItem item)
		{
			return await Task.Factory.StartNew<int> (() =>
			{
				var count = 0;
				using (var connection = new SQLiteConnection (PathToDatabase, true))
				{
					try
					{
						count = connection.Insert (item);
					}
					catch (Exception) {}
					finally
					{
						connection.Close ();
					}

					return count;
				}
			});
		}


		/// <summary>
		/// Unlike the single-item overload, any exception here faults the returned task.
		/// </summary>
		public async Task<int> EnqueueAsync (List<LogItem> items)
		{
			return await Task.Factory.StartNew<int> (() =>
				{
					lock (Connection) {
						return Connection.InsertAll (items);
					}
				});
		}


		public async Task<int> SpoolAsync<T> (T item) where T : LogItem, new()
		{
			return await Task.Factory.StartNew<int> (() =>
				{
					lock (Connection) {
						return Connection.Delete (item);
					}
				});
		}


		/// <summary>
		/// Collects the ID_key of each given item and deletes the rows of T whose ID_key is in that
		/// set; a null or empty list returns 0 without touching the database.
		/// </summary>
		public Task<int> SpoolAsync<T> (List<T> items) where T : LogItem, new()
		{
			return Task.Factory.StartNew<int> (() => 
				{
					if (items != null && items.Count > 0) {
						List<int> checkValues = new List<int> ();
						foreach (var item in items) {
							var logItem = item as LogItem;
							checkValues.Add (logItem.ID_key);
						}

						var count = 0;
						lock (Connection) {
							count = Connection.Table<T> ().Delete (item => checkValues.Contains (item.ID_key));
							return count;
						}
					} else {
						return 0;
					}
				}
			);
		}


		/// <summary>
		/// Returns null rather than an empty list when the table is missing or the query fails.
		/// Because whereCond and orderBy are Func delegates, the filtering and sorting run in
		/// memory over the rows already loaded.
		/// </summary>
		public List<T> AllLogItems<T> (Func<T, bool> whereCond=null, Func<T, IComparable> orderBy=null) where T: LogItem, new()
		{
			List<T> result = null;

			using (var connection = new SQLiteConnection (PathToDatabase, true))
			{
				if (whereCond == null)
				{
					whereCond = (arg) => { return true; };
				}
				if (connection.TableExists<T> ())
				{
					try
					{
						var list = connection.Table<T> ().Where (whereCond);
						if (orderBy != null)
						{
							list = list.OrderBy (orderBy);
						}
						result = list.ToList ();
					} 
					catch (Exception) {}
					finally
					{
						connection.Close ();
					}
				}
			}
			return result;
		}


		/// <summary>
		/// Does the same work on the shared connection under its lock, with no catch, so a query
		/// error faults the task.
		/// </summary>
		public Task<List<T>> AllLogItemsAsync<T> (Func<T, bool> whereCond=null, Func<T, IComparable> orderBy=null) where T: LogItem, new()
		{
			return Task.Factory.StartNew<List<T>>(() => {
				if (whereCond == null)
				{
					whereCond = (arg) => { return true; };
				}
				List<T> allItems = null;
				lock (Connection) {
					if (Connection.TableExists<T> ())
					{
						var list = Connection.Table<T> ().Where (whereCond);
						if (orderBy != null)
						{
							list = list.OrderBy (orderBy);
						}
						allItems = list.ToList ();
					}
				}
				return allItems;
			});
		}
	}
}

/*
 * Exercises LogItemsTracker end to end on a temporary SQLite file. Static state is cleared by
 * reflection, then a schema-version handler and a log type are registered. Items are stored
 * through the instance and through Log(), read back sorted and filtered, and finally spooled out
 * of the table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LogTracker;
using SQLite;
using Xunit;

namespace Tests.LogTracker
{
    public class LogItemsTrackerTests
    {
        /// <summary>
        /// Gives ID_key the PrimaryKey and AutoIncrement attributes, so the table assigns each
        /// row's key itself.
        /// </summary>
        public class UsageLog : LogItem
        {
            [PrimaryKey, AutoIncrement]
            public override int ID_key { get; set; }
            public override string message { get; set; }
        }

        /// <summary>
        /// Never passed to Register, so reading it returns null rather than an empty list.
        /// </summary>
        public class NeverRegistered : LogItem { }

        [Fact]
        public async Task EnqueuesReadsBackAndSpoolsLogItems()
        {
            // The tracker is process-wide: the app's start (its tests) may have bound its connection and
            // handlers to the app's database already; this test starts from a fresh tracker.
            foreach (var field in new[] { "_connection", "HandleSchemaVersion", "OnUnrecoverableError" })
                typeof(LogItemsTracker).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The handler gets the database's current version and returns the version to store;
            // starting from 0, this gives the user_version of 1 that is read at the end.
            LogItemsTracker.HandleSchemaVersion += (version, connection) => version + 1;
            LogItemsTracker.PathToDatabase = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            LogItemsTracker.Register<UsageLog>();
            var tracker = LogItemsTracker.Instance;

            Assert.Equal(1, await tracker.EnqueueAsync(new UsageLog { message = "b" }));
            Assert.Equal(1, new UsageLog { message = "a" }.Log());
            var items = tracker.AllLogItems<UsageLog>(orderBy: item => item.message);
            Assert.Equal(new[] { "a", "b" }, items.Select(item => item.message));
            Assert.Equal(new[] { "b" }, (await tracker.AllLogItemsAsync<UsageLog>(item => item.message == "b")).Select(item => item.message));

            // Spooling the two items returns 2 and leaves the table empty.
            Assert.Equal(2, await tracker.SpoolAsync(items));
            Assert.Empty(tracker.AllLogItems<UsageLog>());
            Assert.Null(tracker.AllLogItems<NeverRegistered>());
            using (var connection = LogItemsTracker.CreateConnection())
                Assert.Equal(1, connection.ExecuteScalar<int>("pragma user_version;"));
        }
    }
}

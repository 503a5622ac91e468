/*
 * Sends locally stored log records to the server in batches of 30 and then prunes the local
 * tables. FlushAsync and FlushStatsAsync share one async lock, so their calls run one at a time.
 * Upload reads one type's rows that are not yet uploaded, oldest first, and picks the send call
 * from the first item's runtime type. On a success status it marks that batch uploaded by
 * timestamp. Afterwards uploaded or old rows are deleted, or every table is emptied when the
 * caller chooses to drop unsent logs.
 */
using Telriria.LogTracker.Entities;
using Telriria.LogTracker.Entities.Cloud;
using Telriria.LogTracker.Entities.Dwh;
using Telriria.LogTracker.Entities.Stats;
using Telriria.Providers;
using LogTracker;
using Nito.AsyncEx;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Telriria.Helpers;
using Newtonsoft.Json;
using Store = Telriria.LogTracker.Entities.Dwh.Store;
using ControlCenterEvent = Telriria.LogTracker.Entities.Dwh.ControlCenterEvent;
using Connection = Telriria.LogTracker.Entities.Dwh.Connection;
using HttpFailure = Telriria.LogTracker.Entities.Dwh.HttpFailure;
using PrivacyPolicy = Telriria.LogTracker.Entities.Dwh.PrivacyPolicy;

namespace Telriria.LogTracker
{
    public class Uploader
    {
        private static readonly AsyncLock _mutex = new AsyncLock();
		/// <summary>
		/// Starts at DateTime.MinValue, so the first FlushAsync always uploads.
		/// </summary>
		private static DateTime _lastFlush;
		private static readonly int _flushSkipping = 5;

		public static async Task FlushAsync(bool deleteNotUploaded = false)
        {
			var now = DateTime.Now;
			using ( await _mutex.LockAsync())
            {
                try
                {
					// Example: with deleteNotUploaded false and a last flush 3 minutes ago, 3 > 5
					// fails, so uploads are skipped, but the finally block still prunes.
					if (deleteNotUploaded || (now - _lastFlush).TotalMinutes > _flushSkipping)
                    {
						await Upload<Store>();
						await Upload<ControlCenterEvent>();
						await Upload<Connection>();
						await Upload<HttpFailure>();
						await Upload<PrivacyPolicy>();
						await Upload<CloudLogItem>();
						await Upload<UsageItem>();
						// Reached only when no upload throws, so after a failure the next call
						// retries without waiting out the interval.
						_lastFlush = now;
					}
                }
                catch (Exception ex) { }
                finally {
					// Runs even when uploads were skipped or threw; with deleteNotUploaded every
					// table is emptied, including rows that were never sent.
					if (deleteNotUploaded)
					{
						DeleteAll();
					}
					else
                    {
						DeleteUploadedOrExpiredLogs();
					}
				}
                
            }
        }

		public static void DeleteAll()
        {
			Uploader.TruncateTable<Store>();
			Uploader.TruncateTable<ControlCenterEvent>();
			Uploader.TruncateTable<Connection>();
			Uploader.TruncateTable<HttpFailure>();
			Uploader.TruncateTable<PrivacyPolicy>();
			Uploader.TruncateTable<CloudLogItem>();
			Uploader.TruncateTable<UsageItem>();
		}

		/// <summary>
		/// UsageItem is left out here; its table is only cleared by DeleteAll or FlushStatsAsync.
		/// </summary>
		public static void DeleteUploadedOrExpiredLogs()
		{
			Uploader.DeleteUploadedOrExpiredLogs<Store>();
			Uploader.DeleteUploadedOrExpiredLogs<ControlCenterEvent>();
			Uploader.DeleteUploadedOrExpiredLogs<Connection>();
			Uploader.DeleteUploadedOrExpiredLogs<HttpFailure>();
			Uploader.DeleteUploadedOrExpiredLogs<PrivacyPolicy>();
			Uploader.DeleteUploadedOrExpiredLogs<CloudLogItem>();
		}

		/// <summary>
		/// The usage table is truncated whether or not the upload succeeded.
		/// </summary>
		public static async Task FlushStatsAsync()
		{
			using (await _mutex.LockAsync())
			{
				try
				{
					await Upload<UsageItem>();
				}
				catch (Exception ex) { }
				finally { TruncateTable<UsageItem>(); }

			}
		}

		private static async Task Upload<T>() where T : BaseLogItem, new()
        {
			// When the configuration hides usage sending, usage rows are not sent at all.
			if (typeof(T) == typeof(UsageItem) && AppConfigurationProvider.Instance.IsHidden(AppConfigurationItemKey.EstimatedUsageLogSend))
			{
				AppConfigurationProvider.Instance.Log("UploadUsage() Disabled");
				return;
			}

			var bLogs = LogItemsTracker.Instance.AllLogItems<T>(x => !x.Uploaded, arg => arg.LogTimestamp);
			
			if (bLogs == null || bLogs.Count <= 0)
				return;

			bLogs.Log($"[LogTrackerUploader] {typeof(T).Name} - Starting Upload of {bLogs.Count} items: {string.Join(";", bLogs.Select(x => x.LogTimestamp.Ticks))}");

			const int batchsize = 30;
			var skip = 0;
			while (skip < bLogs.Count())
			{
				// Example: 65 rows give batches of 30, 30 and 5 as skip goes 0, 30, 60.
				var batch = bLogs.Skip(skip).Take(batchsize).Cast<BaseLogItem>().ToList();
				bLogs.Log($"[LogTrackerUploader] {typeof(T).Name} - Uploading {batch.Count} items: {string.Join(";", batch.Select(x => x.LogTimestamp.Ticks))}");
				try
				{
					HttpResponseMessage response = null;
					var firstItem = batch.FirstOrDefault();
					// The whole batch is cast to the first item's type, which holds because every
					// row comes from the single table for T.
					if (firstItem is CloudLogItem)
					{
						var cloudLogItems = batch.Cast<CloudLogItem>().ToList();
						response = await App.ConnectionHandler.SendLogs(cloudLogItems);
					}
					else if (firstItem is DwhLogItem)
					{
						var dwhLogItems = batch.Cast<DwhLogItem>().ToList();
						response = await App.ConnectionHandler.SendLogs(dwhLogItems);
					}
					else if (firstItem is UsageItem)
					{
						var emLogItems = batch.Cast<UsageItem>().ToList();
						response = await App.ConnectionHandler.SendUsageStats(emLogItems);
					}

					// A failed or non-success batch stays unmarked and is picked up again on a
					// later flush.
					if (response != null && response.IsSuccessStatusCode)
					{
						batch.Log($"[LogTrackerUploader] {typeof(T).Name} - Marking Uploaded for tags: {string.Join(";", batch.Select(x => x.LogTimestamp.Ticks))}");
						MarkLogUploaded<T>(batch?.Cast<BaseLogItem>().ToList());
					}
				}
				catch (Exception ex)
				{
					bLogs.Log($"[LogTrackerUploader] {typeof(T).Name} - Error");
				}
				// Advances even after an error, so one bad batch does not block the rest.
				skip += batchsize;
			}
        }
        /// <summary>
        /// Rows are matched by log_timestamp ticks, so every row of T sharing a timestamp with the
        /// batch is marked. It returns false when nothing was updated or the update threw.
        /// </summary>
        private static bool MarkLogUploaded<T>(List<BaseLogItem> bLogs) where T : BaseLogItem, new()
        {
            var result = -1;
            var markLogTag = string.Join(", ", bLogs.Select(x => x.LogTimestamp.Ticks));
            try
			{
	            using (var conn = LogItemsTracker.CreateConnection())
	            {
		            var markLogUploadedQuery = $"UPDATE {conn.TableName<T>()} SET uploaded = 1 WHERE log_timestamp IN ({markLogTag});";
		            result = conn.Execute(markLogUploadedQuery);
				}
			}
            catch (Exception ex) 
            { }
            return result > 0;
        }
        /// <summary>
        /// Deletes every row of T on the caller's connection and returns the number removed.
        /// </summary>
        private static int TruncateTable<T>(SQLiteConnection conn) where T : BaseLogItem
        {
            var deleteQuery = $"DELETE FROM {conn.TableName<T>()};";
            return conn.Execute(deleteQuery);
        }
		private static int DeleteUploadedOrExpiredLogs<T>() where T : BaseLogItem, new()
		{
			var retVal = 0;
			try
			{
				const long dayTicks = 36000000000L;
				const int days = 120;

				using (var conn = LogItemsTracker.CreateConnection())
				{
					// Removes rows already uploaded, plus rows whose age in ticks, divided by
					// dayTicks, exceeds days.
					var deleteQuery = $"DELETE FROM {conn.TableName<T>()} WHERE uploaded = 1 OR ({DateTime.Now.Ticks} - log_timestamp) / {dayTicks} > {days};";
					retVal = conn.Execute(deleteQuery);
				}
			}
			catch (Exception ex)
			{ }
			return retVal;
		}

		/// <summary>
		/// True when the delete ran, since any count including zero is &gt;= 0; false only if it
		/// threw.
		/// </summary>
		private static bool TruncateTable<T>() where T : BaseLogItem, new()
        {
            int retval = -1;
            try
            {
                using (var conn = LogItemsTracker.CreateConnection())
                {
                    conn.RunInTransaction(() => retval = TruncateTable<T>(conn));
                }
            }
            catch (Exception ex)
            {}
            return retval >= 0;
        }
    }
}

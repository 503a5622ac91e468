/*
 * Splits a 64-bit last-fitted ID into a Unix timestamp (high half) and a dotted four-part version
 * (low half). Both methods first pass the ID through SwapDWordsIfNeeded.
 */
using System;

namespace BLE.HI
{
	public static class LastFittedIDUtility
	{
		// 2013-01-01 00:00:00 UTC
		private const uint MinTimestamp = 1356998400u;
		// Current time UTC
		private static uint MaxTimestamp { get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		/// <summary>
		/// A low half between MinTimestamp and the current time is taken to be a timestamp stored
		/// in the wrong half, so the halves are swapped. Zero, and any ID whose low half is outside
		/// that window, is returned unchanged.
		/// </summary>
		private static ulong SwapDWordsIfNeeded(ulong lastFittedID)
		{
			if (lastFittedID != 0)
			{
				var timestamp = (uint)(lastFittedID & 0x00000000FFFFFFFF);
				if (timestamp >= MinTimestamp && timestamp <= MaxTimestamp)
				{
					// Swap DWords if needed
					return ((lastFittedID & 0x00000000FFFFFFFF) << 32) + ((lastFittedID & 0xFFFFFFFF00000000) >> 32);	
				}
			}
			return lastFittedID;
		}

		public static uint ExtractTimestampFromLastFittedID(ulong lastFittedID)
		{
			var fixedLastFittedID = SwapDWordsIfNeeded(lastFittedID);
			return (uint)((fixedLastFittedID & 0xFFFFFFFF00000000) >> 32);
		}

		public static string ExtractFSWVersionFromLastFittedID(ulong lastFittedID)
		{
			var fixedLastFittedID = SwapDWordsIfNeeded(lastFittedID);
			byte[] versionBytes = BitConverter.GetBytes((uint)(fixedLastFittedID & 0x00000000FFFFFFFF));

			// Version bytes are stored in little endian order: byte3.byte2.byte1.byte0
			var byte0 = versionBytes[3];
			var byte1 = versionBytes[2];
			var byte2 = versionBytes[1];
			var byte3 = versionBytes[0];
			return String.Format("{0}.{1}.{2}.{3}", byte0, byte1, byte2, byte3);
		}
	}
}

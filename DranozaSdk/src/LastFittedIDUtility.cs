/*
 * Splits a 64-bit last-fitted id into a timestamp in the high 32 bits and a four-part version in
 * the low 32 bits. It first swaps the halves when the low half looks like a timestamp.
 */
using System;
using System.Text;

namespace Dranoza.Sdk
{
    internal static class LastFittedIDUtility
    {
        private static ulong SwapDWordsIfNeeded(ulong lastFittedID)
        {
            if (lastFittedID != 0)
            {
                uint highestWord = (uint)(lastFittedID & 0xFFFFFFFF);
                // highestWord holds the low half and counts as a timestamp only between the fixed
                // bound and the current Unix time; for example, 0x0102030460000000 becomes
                // 0x6000000001020304.
                if (highestWord >= 1356998400 && highestWord <= (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                {
                    ulong swappedWords = ((lastFittedID & 0xFFFFFFFF) << 32) + (lastFittedID >> 32);
                    return swappedWords;
                }
            }

            return lastFittedID;
        }

        internal static uint ExtractTimestampFromLastFittedID(ulong lastFittedID)
        {
            lastFittedID = SwapDWordsIfNeeded(lastFittedID);

            // Shift to discard first 4 bytes containing the FSW 
            return (uint)(lastFittedID >> 32);
        }

        internal static string ExtractFSWVersionFromLastFittedID(ulong lastFittedID)
        {
            lastFittedID = SwapDWordsIfNeeded(lastFittedID);

            uint lsw = (uint)(lastFittedID & 0xFFFFFFFF);
            byte[] fsw = BitConverter.GetBytes(lsw);
            return $"{fsw[3]}.{fsw[2]}.{fsw[1]}.{fsw[0]}";
        }
    }
}

/*
 * Logs one usage row per slot by reusing a single item, created once with the side and the current
 * timestamp, and refilling its fields from each slot before calling Log.
 */
using UsageStatistics.Models;

namespace Telriria.LogTracker.Entities.Stats
{
	public static class Usage
	{
		
		public static void LogUsage(IEstimatedUsageForSlot[] slots, SideType side, string distributionId, string oem) {
			var item = UsageItem.CreateItem(side);
			foreach(var slot in slots) {
				item.DistributionId = distributionId;
				item.Oem = oem;
				item.Usage = slot.Usage;
				item.Day = slot.Day;
				item.Hour = slot.Hour;
				item.Log();
			}
		}
	}
}

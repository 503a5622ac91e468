using System;
using System.Collections.Generic;

namespace BLE.HI
{
	/// <summary>
	/// The HI's handle table as the handle-based platform's discover command reports it: one
	/// PlatformHandle per discovered handle. Listeners are told when the last response came in.
	/// </summary>
	public class DiscoverProperties : PlatformProperty
	{
		private readonly List<PlatformHandle> handles = new List<PlatformHandle>();

		public IReadOnlyList<PlatformHandle> Handles {
			get { lock (handles) { return handles.ToArray(); } }
		}

		/// <summary>
		/// The attribute type is not kept; the size comes from the server description when it
		/// knows the UUID.
		/// </summary>
		internal void DiscoveredService(int handle, Guid uuid, byte attributeType, PlatformHandleOperation operations)
		{
			var description = platform.ServerDescription != null ? platform.ServerDescription.LookupCharacteristicsByUUID(uuid) : null;
			lock (handles) {
				handles.RemoveAll(h => h.Handle == handle);
				handles.Add(new PlatformHandle(handle, uuid, description != null ? description.Size : 0, operations));
			}
		}

		internal void DiscoveryEnded()
		{
			NotifyListeners(this);
		}
	}
}

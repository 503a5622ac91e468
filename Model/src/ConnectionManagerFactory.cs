/*
 * Builds and asynchronously initializes a connection manager, choosing the fast variant when a
 * pairing provider type is installed, and maps pairing configurations to device counts.
 */
using Common;
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace Model
{
	public class ConnectionManagerFactory : IManagerFactory
	{
		/// <summary>
		/// Passed to Initialize on whichever manager CreateInstance builds; the parameterless
		/// constructor sets it false.
		/// </summary>
		private bool clearDeviceStorage;

		public ConnectionManagerFactory():this(false)
		{
		}

		public ConnectionManagerFactory(bool clear)
		{
			clearDeviceStorage = clear;
		}

		public async Task<IManager> CreateInstance()
		{
			IConnectionManager manager;
			// The fast manager is built only when IPairingProvider is among the installed manager
			// types.
			if(Singleton.ManagerTypesInstalled.Any(e => e == typeof(IPairingProvider)))//condition to initialize advanced IConnectionManager
			{
				manager = new FastConnectionManager();
				await (manager as FastConnectionManager).Initialize(clearDeviceStorage);
			}
			else
			{
				manager = new ConnectionManager();
				await (manager as ConnectionManager).Initialize(clearDeviceStorage);
			}
			return manager;
		}

		public List<Type> Dependencies { get { return null; } }

		public ManagerInitializationMode InitializationMode { get { return ManagerInitializationMode.Strict; } }
	}

	public static class PairingConfigurationExtension
	{
		/// <summary>
		/// None gives 0, Left or Right gives 1, Both gives 2.
		/// </summary>
		public static int DeviceCount( this PairingConfiguration e )
		{
			switch(e)
			{
				case PairingConfiguration.None:
					return 0;
				case PairingConfiguration.Left: case PairingConfiguration.Right:
					return 1;
				case PairingConfiguration.Both:
					return 2;
				default:
					// Any value other than None, Left, Right or Both counts as one device.
					return 1;
			}
		}
	}
}

/*
 * Builds a GATTDescriptionManager and awaits its InitializeService before handing it out, so
 * callers only receive an initialized manager. It declares no dependencies (null, not an empty
 * list) and asks for Strict initialization mode.
 */
namespace BLE.GATT
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Common;

    public class BLENameManagerFactory : IManagerFactory
    {
        public async Task<IManager> CreateInstance() {
            GATTDescriptionManager manager = new GATTDescriptionManager();
            await manager.InitializeService();
            return manager;
        }

        public List<System.Type> Dependencies { 
            get {
                return null;
            } 
        }

        public ManagerInitializationMode InitializationMode
        {
            get
            {
                return ManagerInitializationMode.Strict;
            }
        }

    }
}

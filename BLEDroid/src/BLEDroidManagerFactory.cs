/*
 * Builds the Android BLE manager for a caller-supplied context; CreateInstance returns a new
 * BLEDroidManager on each call, completing synchronously, and the factory reports null
 * dependencies and strict initialization.
 */
using Android.Content;
using Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLE.Droid
{
    public class BLEDroidManagerFactory : IManagerFactory
    {
        Context context;
        public BLEDroidManagerFactory(Context context)
        {
            this.context = context;
        }
        public Task<IManager> CreateInstance()
        {
            return Task.FromResult((IManager)new BLEDroidManager(context));
        }

        public List<Type> Dependencies
        {
            get
            {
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

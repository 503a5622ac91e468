/*
 * File provider contract: config, last update time, existence checks, and clearing internal
 * storage or the model.
 */
using System;

namespace Telriria.Providers.Base
{

        public interface IDynamicFileProvider{
        ProviderConfig Config { get; }

        DateTime LastUpdate { get; set; }

        bool ExistsInInternalStorage();

        bool Exists();

        void ClearInternalStorage();
        void ClearModel();

    }
}

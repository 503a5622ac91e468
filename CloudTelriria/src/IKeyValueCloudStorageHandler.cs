/*
 * Contract for saving and loading string values by key, and for registering the device.
 */
using System.Threading.Tasks;

namespace CloudTelriria
{
    public interface IKeyValueCloudStorageHandler
    {
        void Save(string key, string value);

        string Load(string key);

        Task<bool> RegisterDevice();
    }
}

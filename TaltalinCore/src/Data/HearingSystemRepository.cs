using System.Linq;
using Taltalin.Core.Bootstrapper;
using Taltalin.Core.Devices;
using Newtonsoft.Json;

namespace Taltalin.Core.Data
{
    /// <summary>
    /// Saves the paired hearing system as JSON in one file through the resolved file manager.
    /// </summary>
    public class HearingSystemRepository : ITelririaHearingSystemRepository
    {

        #region Fields And Constants

        /// <summary>
        /// Resolved once per app domain, so the container must be built before this type is first
        /// used.
        /// </summary>
        private static readonly IFileManager FileManager;

        private const string FileName = "Taltalin_MobileSDK_Telriria_HearingSystemRepository";

        #endregion

        #region Initializing

        /// <summary>
        /// Static constructor to resolve constant components from the container
        /// </summary>
        static HearingSystemRepository()
        {
            FileManager = TelririaAutofacContainer.Resolve<IFileManager>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a stored hearing system from the storage
        /// </summary>
        /// <returns>a stored hearing system from the storage</returns>
        public Maybe<HearingSystem> GetStoredHearingSystem()
        {
            var fileData = FileManager.LoadFile(FileName);
            // A stored null serializes as "null" and deserializes back to null, which gives a
            // non-valid result.
            var serializedHearingSystem = JsonConvert.DeserializeObject<HearingSystem>(fileData);

            if (serializedHearingSystem == null) return Maybe<HearingSystem>.CreateNonValid();
            return new Maybe<HearingSystem>(serializedHearingSystem, true);
        }

        /// <summary>
        /// Stores the hearing system in the storage
        /// </summary>
        /// <param name="hearingSystem">hearing system to store in the storage</param>
        public static void StoreHearingSystem(HearingSystem hearingSystem)
        {
            var json = JsonConvert.SerializeObject(hearingSystem);
            FileManager.SaveFile(FileName, json);
        }

        /// <summary>
        /// Clears the stored hearing system in storage
        /// </summary>
        public void ClearStoredHearingSystemInStorage()
        {
            // Clearing writes the JSON "null" instead of deleting the file.
            StoreHearingSystem(null);
        }

        #endregion

    }
}

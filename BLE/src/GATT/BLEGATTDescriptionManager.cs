using Common;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.IO;

namespace BLE.GATT
{
	/// <summary>
	/// Chooses which per-model service description GetDescription loads. The member order differs
	/// from HIInterfaceType, so the two enums cannot be converted by their numeric values.
	/// </summary>
	public enum GATTDescriptionPlatform
	{
		/// <summary>
		/// Palpatine 4.x hearing instruments
		/// </summary>
		Palpatine4,
		/// <summary>
		/// Palpatine 5.x hearing instruments
		/// </summary>
		Palpatine5,
		/// <summary>
		/// Palpatine 4.x hearing instruments with the handle-based command interface
		/// </summary>
		Palpatine4Handles,
		/// <summary>
		/// Palpatine 5.x hearing instruments with the handle-based command interface
		/// </summary>
		Palpatine5Handles,
		/// <summary>
		/// Palpatine 6.x hearing instruments.
		/// </summary>
		Palpatine6,
		/// <summary>
		/// Palpatine 6.x hearing instruments in DFU mode.
		/// </summary>
		Palpatine6DFU,
		/// <summary>
		/// Dooku 1.x hearing instruments.
		/// </summary>
		Dooku1,
		/// <summary>
		/// Hearing instruments from another manufacturer.
		/// </summary>
		NonGN
	}

	/// <summary>
	/// A manager for creating GATT services from BLE GATT descriptions.
	/// </summary>
	public interface IGATTDescriptionManager : IManager
	{
		/// <summary>
		/// Loads the description.
		/// </summary>
		/// <returns>The description.</returns>
		/// <param name="stream">Stream.</param>
		Task<GATTServerDescription> Load (Stream stream);
		/// <summary>
		/// Returns the built-in description for one platform. Load builds a description from a
		/// caller-supplied stream instead.
		/// </summary>
		Task<GATTServerDescription> GetDescription (GATTDescriptionPlatform platform);
	}
}

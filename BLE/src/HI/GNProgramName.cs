using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// Program name
	/// </summary>
	public class GNProgramName : StringProperty
	{
		public string GetProgramName()
		{
			return GetString();
		}

		public async Task SetProgramName(string name)
		{
			var firmware = await platform.Get<DevInfoFWRevision>();
			// Only firmware ending in P451 gets a terminating null, and only when the name
			// contains multibyte UTF-8 characters.
			if (firmware.GetString().EndsWith("P451"))
			{
                if (System.Text.Encoding.UTF8.GetByteCount(name) > name.Length)
                {
                    name += "\0"; // Add null character if some special character is in the name
                }
			}
			await SetString(name);
		}
	}
}

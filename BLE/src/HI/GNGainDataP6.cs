/*
 * Presents the active program's gain data as this characteristic's value, taken from the combined
 * GNAllGainData table rather than read directly. A read fetches the whole table, slices out the
 * active program's block and notifies listeners. A write patches that block into the cached table
 * before the underlying write. Changes or writes of GNCurrentActiveProgram trigger the same
 * slicing, so Data follows program switches. A 132-byte table holds 12-byte blocks, and a 117-byte
 * table holds 13-byte blocks that are stored with the program index in front.
 */
using System;
using System.Threading.Tasks;

namespace BLE.HI
{
	/// <summary>
	/// Gain Data Characteristic V2 for P6 devices
	/// 
	/// UUID: df212102-2515-4fdb-8886-f12c4d67927c
	/// Length = 14 bytes
	/// </summary>
	public class GNGainDataP6 : GNGainData
	{
		/// <summary>
		/// Set once the active-program handlers are attached, so later reads do not subscribe
		/// again.
		/// </summary>
		bool didAttachListener = false;

		public override async Task<byte[]> InternalRead()
		{
			try
			{
				var allGainData = await platform.Get<GNAllGainData>();
				var activeProgram = await platform.Get<GNCurrentActiveProgram>();
				if (!didAttachListener)
				{
					didAttachListener = true;
					// The active program is read once before subscribing, so its index is known
					// for the first slice.
					await activeProgram.InternalRead();
					activeProgram.OnPropertyChanged += PropertyChanged;
					activeProgram.OnPropertyWritten += PropertyChanged;
				}

				var allGainDataBytes = await allGainData.InternalRead();
				var activeProgramIndex = activeProgram.GetCurrentActiveProgram();

				// If the table is missing or has another length, Data becomes 12 zero bytes.
				var gainDataBytes = new byte[12];
				if (allGainDataBytes != null)
				{
					if (allGainDataBytes.Length == 132) // Data for P5 & P6
					{
						// For example, active program 3 in a 132-byte table copies bytes 36 to 47.
						Array.Copy(allGainDataBytes, activeProgramIndex * 12, gainDataBytes, 0, 12);
					}
					else if (allGainDataBytes.Length == 117) // Data for D1 with 9 programs
					{
						gainDataBytes = new byte[14]; // For storing the program index also
						gainDataBytes[0] = activeProgramIndex;
						// For example, program 2 copies table bytes 26 to 38 into positions 1 to
						// 13, giving a 14-byte value with the index at byte 0.
						Array.Copy(allGainDataBytes, activeProgramIndex * 13, gainDataBytes, 1, 13);
					}
				}
				Data = gainDataBytes;
				NotifyListeners(this);
			}
			catch (BLEDeviceException) { }
			// Device errors are swallowed, so the previous Data is returned.
			return Data;
		}

		public override async Task InternalWrite(byte[] data)
		{
			var allGainData = await platform.Get<GNAllGainData>();
			var activeProgram = await platform.Get<GNCurrentActiveProgram>();
			// Without a cached table, only the base write happens; otherwise the cached copy is
			// patched in place so later slices match what was written.
			if (allGainData.Data != null)
			{
				var activeProgramIndex = activeProgram.GetCurrentActiveProgram();
				var allGainDataBytes = allGainData.Data;
				if (allGainDataBytes.Length == 132) // Data for P5 & P6
				{
					Array.Copy(data, 0, allGainDataBytes, activeProgramIndex * 12, 12);
				}
				else if (allGainDataBytes.Length == 117) // Data for D1 with 9 programs
				{
					// The D1 form expects 14 bytes, the index plus 13 gain bytes; any other length
					// is replaced by zeros before copying.
					if (data.Length != 14)
						data = new byte[14];
					Array.Copy(data, 1, allGainDataBytes, activeProgramIndex * 13, 13);
				}
				allGainData.Data = allGainDataBytes;
			}
			await base.InternalWrite(data);
		}

		/// <summary>
		/// Rebuilds Data from a fresh table read whenever the active program changes or is written,
		/// repeating the slicing done in InternalRead.
		/// </summary>
		private async void PropertyChanged(IHIProperty property)
		{
			try
			{
				var allGainData = await platform.Get<GNAllGainData>();
				var activeProgram = await platform.Get<GNCurrentActiveProgram>();
				if (!didAttachListener)
				{
					didAttachListener = true;
					activeProgram.OnPropertyChanged += PropertyChanged;
				}

				var allGainDataBytes = await allGainData.InternalRead();
				var activeProgramIndex = activeProgram.GetCurrentActiveProgram();
				byte[] gainDataBytes = new byte[12];

				if (allGainDataBytes != null)
				{
					if (allGainDataBytes.Length == 132) // Data for P5 & P6
					{
						Array.Copy(allGainDataBytes, activeProgramIndex * 12, gainDataBytes, 0, 12);
					}
					else if (allGainDataBytes.Length == 117) // Data for D1 with 9 programs
					{
						gainDataBytes = new byte[14]; // For storing the program index also
						gainDataBytes[0] = activeProgramIndex;
						Array.Copy(allGainDataBytes, activeProgramIndex * 13, gainDataBytes, 1, 13);
					}
				}

				Data = gainDataBytes;
				NotifyListeners(this);
			}
			catch (BLEDeviceException) { }
		}

		public override bool MiddleSupported { get { return true; } }

		public override bool CutoffFrequencySelectorSupported { get { return false; } }

		public override bool CrossoverFrequencySelectorsSupported { get { return true; } }

		public override GainInfoBLE GetGainInfo()
		{
			// A 14-byte Data comes from the 117-byte layout, and dropping byte 0 leaves the 13
			// bytes the D1 decoder takes.
			if (Data != null && Data.Length == 14) // D1 - Data for gain change notifications has the selected program number at the start
			{
				var gainDataBytes = new byte[13];
				Array.Copy(Data, 1, gainDataBytes, 0, 13);
				return GainDataUtility.CreateGainInfoFromGainDataD1(gainDataBytes);
			}
			return GainDataUtility.CreateGainInfoFromGainDataP6(Data);
		}

		public override async Task SetGainInfo(GainInfoBLE value)
		{
			// For D1 the active program index is put first, so the value matches the 14-byte form
			// that InternalWrite splits back into the table.
			if (value.IsD1)
			{
				var gainDataByteArray = GainDataUtility.CreateGainDataFromGainInfo(value);
				var byteArray = new byte[gainDataByteArray.Length + 1];
				var activeProgram = await platform.Get<GNCurrentActiveProgram>();
				byteArray[0] = activeProgram.GetCurrentActiveProgram();
				Array.Copy(gainDataByteArray, 0, byteArray, 1, gainDataByteArray.Length);
				await Write(byteArray);
			}
			else
			{
				await Write(GainDataUtility.CreateGainDataFromGainInfo(value));
			}
		}
	}
}

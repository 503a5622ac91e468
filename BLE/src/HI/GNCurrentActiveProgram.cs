using System;
using System.Threading.Tasks;
using System.Threading;

namespace BLE.HI
{
	/// <summary>
	/// This enum is used to indicate the current active program to external devices.
	/// If this characteristics is written the HI will get this program as currently active program.
	/// If this characteristics is read the HI will return the current active program (internal index).
	/// 
	/// The writing of an unavailable program will be ignored by the HA, though 
	/// no error will be returned as the program will not be changed.
	/// 
	/// UUID: df211001-2515-4fdb-8886-f12c4d67927c
	/// Length = 2 bytes
	/// </summary>
	public class GNCurrentActiveProgram : ProgramIndexSelectorProperty
	{
		private ManualResetEvent waitingForChange = new ManualResetEvent(false);
		private const uint TimeoutWaitingForResponseInMs = 3000;

		public byte GetCurrentActiveProgram()
		{
			return GetProgramIndexSelector();
		}

		protected override void DataChanged(Guid uuid, byte[] newValue)
		{
			// The old index is saved before the base class updates Data, so the event is set only
			// when the notified value leaves the program unchanged.
			byte currentActiveProgram = GetCurrentActiveProgram();
			base.DataChanged(uuid, newValue);
			if (currentActiveProgram == GetCurrentActiveProgram())
				waitingForChange.Set();
		}

		public Task SetCurrentActiveProgram(byte programIndex)
		{
			return SetProgramIndexSelector(programIndex);
		}

		/// <summary>
		/// Reset comes before the write so an earlier signal cannot end the wait; the wait gives up
		/// after 3000 ms with no error.
		/// </summary>
		public override async Task InternalWrite(byte[] data)
		{
			waitingForChange.Reset();
			await base.InternalWrite(data);
			await Task.Run(() => waitingForChange.WaitOne((int)TimeoutWaitingForResponseInMs));
		}
	}
}

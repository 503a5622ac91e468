using System;
using System.Runtime.CompilerServices;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;

namespace Taltalin.Core.Devices
{
	/// <summary>
	/// A single hearing aid which is connectable. Represents a serial number of a single haring aid.
	/// For binaural mode, a pair of hearing aids is necessary
	/// </summary>
	public class HearingAid
	{
		/// <summary>
		/// The brand.
		/// </summary>
		public HearingAidBrand Brand { get; set; }

		/// <summary>
		/// Model name of the hearing aid.
		/// </summary>
		public string Model { get; set; }
		/// <summary>
		/// Abbreviation of name for GUI display. es, HG
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// The serial number of the hearing aid. 
		/// </summary>

		public string SerialNumber { get; set; }
		/// <summary>
		/// The side of the hearing aid.
		/// </summary>
		public EarSide Side { get; set; }
		/// <summary>
		/// The guid of the hearing aid, id for bluetooth api
		/// </summary>

		public Guid Guid { get; set; }

		/// <summary>
		/// Equality rests on SerialNumber alone, and a null SerialNumber on this instance throws.
		/// GetHashCode is not overridden, so hash-based collections do not follow this equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			HearingAid ha = obj as HearingAid;
			if (ha == null)
			{
				return false;
			}
			return this.SerialNumber.Equals(ha.SerialNumber);
		}
	}
}

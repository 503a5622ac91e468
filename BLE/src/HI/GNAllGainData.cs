/*
 * Splits a gain payload into eleven per-program GainInfoBLE entries and picks the layout from the
 * payload length. Data is cleared on disconnect, so GetGainInfos returns defaults until the
 * property holds data again. GetGainInfo and ToString both decode the whole payload on every call.
 */
using System;
using System.Text;
using System.Linq;
using System.Threading.Tasks;

namespace BLE.HI
{
	public class GNAllGainData : PlatformProperty
	{

		public override Task<byte[]> InternalRead ()
		{
			return base.InternalRead ();
		}

		internal override void DeviceDisconnected()
		{
			Data = null;
			base.DeviceDisconnected();
		}

		/// <summary>
		/// Holds one label per slot that GetGainInfos returns. ToString indexes this array by slot,
		/// so it must keep eleven entries.
		/// </summary>
		private readonly string[] LABELS_FOR_PROGRAMS = new string[] { "P1", "P2", "P3", "P4", "--", "AP", "SA", "SB", "SC", "IP", "BT" };
		private const int NB_OF_HI_PROGRAMS = 11;

		public virtual GainInfoBLE[] GetGainInfos ()
		{
			// A 132-byte payload is 11 programs of 12 bytes each, decoded with the P6 layout.
			if (Data != null && Data.Length == NB_OF_HI_PROGRAMS*12) 
			{
				var infos = new GainInfoBLE[NB_OF_HI_PROGRAMS];
				for (int i = 0; i < infos.Length; ++i) 
				{
					var chunk = new byte[12];
					Array.Copy (Data, i * 12, chunk, 0, 12);
					infos [i] = GainDataUtility.CreateGainInfoFromGainDataP6 (chunk);
				}
				return infos;
			}

			// A 117-byte payload is 9 programs of 13 bytes each (9 × 13 = 117), decoded with the
			// D1 layout. Slots 9 and 10 have no data and get defaults.
			if (Data != null && Data.Length == 117) 
			{
				var infos = new GainInfoBLE[NB_OF_HI_PROGRAMS];
				for (int i = 0; i < infos.Length-2; ++i) 
				{
					var chunk = new byte[13];
					Array.Copy (Data, i * 13, chunk, 0, 13);
					infos [i] = GainDataUtility.CreateGainInfoFromGainDataD1 (chunk);
				}
				infos[9] = GainInfoBLE.Default(true, 10);
				infos[10] = GainInfoBLE.Default(true, 10);
				return infos;
			}

			// Any other length, including a null payload, gives eleven default entries.
			return new[] {
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
				GainInfoBLE.Default(true, 9),
			};
		}


		/// <summary>
		/// There is no range check, so an index of 11 or more throws at the array access.
		/// </summary>
		public GainInfoBLE GetGainInfo(byte programIndex)
		{
			 return GetGainInfos()[programIndex];
		}

		public override string ToString()
		{
			var infos = GetGainInfos();
			var sb = new StringBuilder();
			for (int i = 0; i < infos.Length; i++) 
			{
				if (sb.Length > 0) 
				{
					sb.Append ("\n");
				}
				sb.Append (string.Format ("{0}: ", LABELS_FOR_PROGRAMS [i]));
				// Each continuation line of a multi-line entry is indented four spaces under its
				// label.
				var gainInfoStr = infos [i].ToString().Split (new char[]{'\n'});
				for (int j = 0; j < gainInfoStr.Length; j++) {
					if (j > 0) 
					{
						sb.Append ("\n");
					}
					sb.Append (string.Format ("{0}{1}", j == 0 ? "" : "    ", gainInfoStr [j]));
				}
				 
			}
			return sb.ToString ();
		}
	}
}

using System;
using Foundation.Core.BusinessLayer.Configuration;
using Taltalin.Core.Devices;

namespace Taltalin.Core.Utils
{
	/// <summary>
	/// Maps between the Foundation and Taltalin.Core.Devices ear-side and brand enums.
	/// </summary>
	static class Converter
	{
		internal static EnumEarSide ConvertToFoundationEarSide(this EarSide side)
		{
			var foundationEarSide = EnumEarSide.Unknown;
			switch (side)
			{
				case Devices.EarSide.Left:
					foundationEarSide = EnumEarSide.Left;
					break;
				case Devices.EarSide.Right:
					foundationEarSide = EnumEarSide.Right;
					break;
				default:
					break;
			}
			return foundationEarSide;
		}

		/// <summary>
		/// Any value other than Left, including Unknown, maps to Right.
		/// </summary>
		internal static EarSide ConvertToTelririaEarSide(EnumEarSide earSide)
		{
			return EnumEarSide.Left == earSide ? EarSide.Left : EarSide.Right;
		}

		internal static HearingAidBrand ConvertToHearingAidBrand(EnumBrand foundationBrand)
		{
			// Taltalin and every unmatched brand map to Unknown, so None is never returned.
			var brand = HearingAidBrand.None;
			switch (foundationBrand)
			{
				case EnumBrand.TelririaSyleVo:
					brand = HearingAidBrand.SyleVo;
					break;
				case EnumBrand.Telriria:
					brand = HearingAidBrand.Telriria;
					break;
				default:
					brand = HearingAidBrand.Unknown;
					break;
			}

			return brand;
		}
	}
}

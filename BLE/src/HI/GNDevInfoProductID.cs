/*
 * Returns the product ID string with trailing spaces removed.
 */
using System;

namespace BLE.HI
{
	public class GNDevInfoProductID : StringProperty
	{
		public string GetDevInfoProductID()
		{
			return GetString().TrimEnd(new char[] { ' ' });
		}
	}
}

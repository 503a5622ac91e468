/*
 * Writes trace lines prefixed with seconds since StartUpTime, to two decimals, only when
 * TraceEnable is true.
 */
using System;
namespace BLE.Droid
{
	public static class Tracer
	{
		static DateTime StartUpTime = DateTime.Now;
		/// <summary>
		/// As a const false, Trace currently writes nothing.
		/// </summary>
		const bool TraceEnable = false;
		public static void Trace(string info)
		{
			if (TraceEnable)
			System.Diagnostics.Trace.WriteLine($"{DateTime.Now.Subtract(StartUpTime).TotalSeconds.ToString("0.00")}s {info}");
		}
	}
}

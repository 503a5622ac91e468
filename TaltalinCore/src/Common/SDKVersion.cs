using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Taltalin.Core.Common
{
	// gets automatically the version tags from Properties/AssemblyInfo.cs
	/// <summary>
	/// Abstraction for the SDK version. Major, minor, internal and revision identifier can be accessed.
	/// </summary>
	public class SDKVersion
	{
		/// <summary>
		/// Gets the version composited of major, minor, internal and revision identifier.
		/// E.g. 1.0.2.12
		/// </summary>
		/// <value>The version.</value>
		public string Version
		{
			// Reads the version from the assembly's full name, giving four dotted parts such as
			// 1.0.2.12.
			get
			{
				return new AssemblyName(typeof(SDKVersion).GetTypeInfo().Assembly.FullName).Version.ToString();
			}
		}

		/// <summary>
		/// Overriding to avoid casting in every line of code when using the sdk version as string
		/// </summary>
		/// <param name="version"></param>
		public static implicit operator string(SDKVersion version)
		{
			return version.Version;
		}

		/// <summary>
		/// Overriding for comfortable string output
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return (string)this;
		}
	}
}

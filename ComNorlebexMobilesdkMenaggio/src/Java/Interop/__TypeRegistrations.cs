/*
 * Registers the binding's two Java package prefixes with the runtime type manager, each with a
 * lookup function that maps a Java class name to its managed type. Each lookup builds its mapping
 * table on first use. It then resolves the managed type name through Type.GetType and returns null
 * for classes that are not listed.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {

		static string[] package_com_norlebex_mobilesdk_chiavenna_mappings;

		static string[] package_com_norlebex_mobilesdk_chiavenna_internal_mappings;

		public static void RegisterPackages ()
		{
			// The two arrays are paired by position, so each package name must stay at the same
			// index as its lookup function.
			global::Java.Interop.TypeManager.RegisterPackages (
					new[]{
						"com/norlebex/mobilesdk/chiavenna",
						"com/norlebex/mobilesdk/chiavenna/internal",
					},
					new Converter<string, Type>[] {
						lookup_com_norlebex_mobilesdk_chiavenna_package,
						lookup_com_norlebex_mobilesdk_chiavenna_internal_package,
					}
			);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			// Returns null when the Java name has no mapping; otherwise it loads the managed type
			// by its full name.
			string t = global::Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			if (t == null)
				return null;
			return Type.GetType (t);
		}

		static Type lookup_com_norlebex_mobilesdk_chiavenna_package (string klass)
		{
			if (package_com_norlebex_mobilesdk_chiavenna_mappings == null) {
				// Each entry has the form "java/class/Name:Managed.Type.Name". The table is built
				// only when the first lookup arrives, not at registration.
				package_com_norlebex_mobilesdk_chiavenna_mappings = new string [] {
					"com/norlebex/mobilesdk/chiavenna/ConnectionFailureReason:Com.Norlebex.Mobilesdk.Menaggio.ConnectionFailureReason",
					"com/norlebex/mobilesdk/chiavenna/DisconnectReason:Com.Norlebex.Mobilesdk.Menaggio.DisconnectReason",
					"com/norlebex/mobilesdk/chiavenna/HdConnectionState:Com.Norlebex.Mobilesdk.Menaggio.HdConnectionState",
					"com/norlebex/mobilesdk/chiavenna/HDFittingType:Com.Norlebex.Mobilesdk.Menaggio.HDFittingType",
					"com/norlebex/mobilesdk/chiavenna/HDSide:Com.Norlebex.Mobilesdk.Menaggio.HDSide",
					"com/norlebex/mobilesdk/chiavenna/PairingFailedReason:Com.Norlebex.Mobilesdk.Menaggio.PairingFailedReason",
					"com/norlebex/mobilesdk/chiavenna/RemoteControlReadoutResult:Com.Norlebex.Mobilesdk.Menaggio.RemoteControlReadoutResult",
					"com/norlebex/mobilesdk/chiavenna/Norlebex:Com.Norlebex.Mobilesdk.Menaggio.Norlebex",
				};
			}
			return Lookup (package_com_norlebex_mobilesdk_chiavenna_mappings, klass);
		}

		static Type lookup_com_norlebex_mobilesdk_chiavenna_internal_package (string klass)
		{
			if (package_com_norlebex_mobilesdk_chiavenna_internal_mappings == null) {
				// Single mapping for the internal package, used to wrap the Java SDK
				// implementation as Internal.SdkApiImpl.
				package_com_norlebex_mobilesdk_chiavenna_internal_mappings = new string [] {
					"com/norlebex/mobilesdk/chiavenna/internal/SdkApiImpl:Com.Norlebex.Mobilesdk.Menaggio.Internal.SdkApiImpl",
				};
			}
			return Lookup (package_com_norlebex_mobilesdk_chiavenna_internal_mappings, klass);
		}
	}
}

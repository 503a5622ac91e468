namespace BLE.HI
{
	/// <summary>
	/// Connection type sent in the auth message (P6TrustKeyHandler.GenerateAuth, byte 4): what the
	/// app asks the HI for with this authentication.
	/// </summary>
	internal enum AuthTypes : byte
	{
		/// <summary>Connect with an existing trusted bond (shared app index and key).</summary>
		AC_CONNECT = 0,
		/// <summary>Start a trusted bond confirmed by rebooting the HI.</summary>
		AC_INITBOND = 1,
		/// <summary>Finish a boot-confirmed trusted bond after the reboot.</summary>
		AC_REBOND = 2,
		/// <summary>Create a trusted bond with the HI's passcode.</summary>
		AC_INITBOND_PASSCODE = 3,
		/// <summary>Bond for a firmware update in DFU mode.</summary>
		AC_INITBOND_DFU = 4
	}
}

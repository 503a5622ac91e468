/*
 * Maps each EnumPermission value to the Android manifest permission strings that must be requested
 * together; PermissionManager asks GetPermissions for the array, checks each entry and passes it
 * to RequestPermissions.
 */
using Foundation.Core.BusinessLayer.Manager;

namespace Foundation.Droid.ApplicationLayer.Manager
{
    /// <summary>
    /// Stores Permission Group to be requested by the Application
    /// </summary>
    public class PermissionGroup
    {
        public readonly string[] CameraPermission = {
            Android.Manifest.Permission.Camera
        };

        public readonly string[] ContactsPermission = {
            Android.Manifest.Permission.GetAccounts
        };

        public readonly string[] LocationPermission = {
            Android.Manifest.Permission.AccessFineLocation
        };

        public readonly string[] MicrophonePermission = {
            Android.Manifest.Permission.RecordAudio
        };

        /// <summary>
        /// Storage is the only group with two entries, so a check over it must pass for both.
        /// </summary>
        public readonly string[] StoragePermission = {
            Android.Manifest.Permission.ReadExternalStorage,
            Android.Manifest.Permission.WriteExternalStorage
        };

        public readonly string[] PhoneStatePermission =
        {
            Android.Manifest.Permission.ReadPhoneState
        };

        /// <summary>
        /// Returns the field's own array, not a copy; readonly fixes only the reference, so writing
        /// into the returned array changes the group for later callers.
        /// </summary>
        public string[] GetPermissions(EnumPermission requestedPermission)
        {
            // Any EnumPermission value without a case below returns this empty array.
            string[] permissions = new string[0];

            switch (requestedPermission)
            {
                case EnumPermission.Camera:
                    permissions = CameraPermission;
                    break;
                case EnumPermission.Contacts:
                    permissions = ContactsPermission;
                    break;
                case EnumPermission.Location:
                    permissions = LocationPermission;
                    break;
                case EnumPermission.Microphone:
                    permissions = MicrophonePermission;
                    break;
                case EnumPermission.Storage:
                    permissions = StoragePermission;
                    break;
                case EnumPermission.PhoneState:
                    permissions = PhoneStatePermission;
                    break;
            }

            return permissions;
        }
    }
}

using System;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Foundation.Core.ApplicationLayer.Utilities;
using Foundation.Core.BusinessLayer.Configuration;
using Foundation.Core.BusinessLayer.Manager;
using Permission = Android.Content.PM.Permission;

namespace Foundation.Droid.ApplicationLayer.Manager
{
    /// <summary>
    /// Gives the Ability to Ask for runtime permissions in android 6.0
    /// </summary>
    public class PermissionManager : IPermissionManager
    {
        /// <summary>
        /// Only the most recent handler is kept; each AskPermission call replaces it, so a pending
        /// result is delivered to the latest caller.
        /// </summary>
        private event EventHandler<CustomEventArgs> PermissionEventHandler;

        readonly PermissionGroup _permissionCategory;

        public PermissionManager()
        {
            _permissionCategory = new PermissionGroup();
        }

        public void AskPermission(EnumPermission requestedPermission, EventHandler<CustomEventArgs> permissionEventHandler, bool isFirstRequest = true)
        {
            PermissionEventHandler = permissionEventHandler;

            // Runtime permissions exist only from Android 6.0 (M). Older versions grant at
            // install, so success is reported at once.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.M)
            {
                var permissions = _permissionCategory.GetPermissions(requestedPermission);
                bool hasPermission = false;

                // The loop stops at the first permission not granted. For multi-permission groups
                // such as Storage, the result is true only when every entry is granted.
                foreach (string permission in permissions)
                {
                    hasPermission = ((Activity)AppData.ActivityContext).CheckSelfPermission(permission) == Permission.Granted;
                    if (!hasPermission)
                    {
                        break;
                    }
                }

                if (!hasPermission)
                {
                    // On a repeat request, a false rationale flag means the user chose not to be
                    // asked again. The second CustomEventArgs flag tells the caller to send the
                    // user to settings.
                    if (!isFirstRequest)
                    {
                        // previously denied and user checked do not ask again
                        // user should go to phone settings

                        if (!((Activity)AppData.ActivityContext).ShouldShowRequestPermissionRationale(permissions[0]))
                        {
                            // This check reads permissions[0], so an empty group would throw here.
                            PermissionEventHandler?.Invoke(this, new CustomEventArgs(false, true));
                            return;
                        }

                        ((Activity)AppData.ActivityContext).RequestPermissions(permissions, (int)requestedPermission);
                    }
                    else
                    {
                        ((Activity)AppData.ActivityContext).RequestPermissions(permissions, (int)requestedPermission);
                    }
                }
                else
                {
                    PermissionEventHandler?.Invoke(this, new CustomEventArgs(true));
                    return;
                }
            }
            else
            {
                PermissionEventHandler?.Invoke(this, new CustomEventArgs(true));
                return;
            }
        }

        /// <summary>
        /// Raises the request permissions result event.
        /// </summary>
        public void OnRequestPermissionsResult(EnumPermission requestedPermission, string[] permissions, object[] grantResults)
        {
            // An empty result means the request was interrupted, so no outcome is raised.
            if (grantResults == null || grantResults.Length == 0)
            {
                return;
            }

            bool permissionGranted = false;

            // Results arrive boxed, and dynamic lets the int cast work whatever enum type is
            // boxed. Granted gives true; any -1 (Denied) entry gives false and ends the loop.
            foreach (dynamic result in grantResults)
            {
                int resultValue = (int)result;

                if (resultValue == (int)Permission.Granted)
                {
                    permissionGranted = true;
                }
                else if (-1 == resultValue)
                {
                    permissionGranted = false;
                    break;
                }
            }

            PermissionEventHandler?.Invoke(this, new CustomEventArgs(permissionGranted));
        }
    }
}

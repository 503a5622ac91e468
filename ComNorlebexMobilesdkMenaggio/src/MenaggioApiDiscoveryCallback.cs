/*
 * Adapts three optional delegates to the Java-bound discovery callback interface, so managed
 * lambdas can receive discovery events. Each On* method forwards its result to the matching
 * delegate, and does so only when that delegate is non-null.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Object = Java.Lang.Object;

namespace Com.Norlebex.Mobilesdk.Menaggio
{
    public partial class MenaggioApiDiscoveryCallback
    {
        /// <summary>
        /// Derives from Java.Lang.Object, so an instance has a Java peer and can be passed to
        /// StartDiscovery.
        /// </summary>
        public class LambdaFuncImpl : Object, IMenaggioApiDiscoveryCallback
        {
            Action<IMenaggioApiDiscoveryResult> onDeviceDiscoveredAction;
            Action<IMenaggioApiDiscoveryResult> onDeviceDisappearedAction;
            Action<IMenaggioApiDiscoveryResult> onDeviceButtonPressedAction;

            /// <summary>
            /// The flag is static, so setting it affects every LambdaFuncImpl at once. While it is
            /// true, disappearance events are dropped instead of forwarded.
            /// </summary>
            public static bool ZeroIsAlwaysDiappear { get; set; } = false;

            /// <summary>
            /// Any argument may be null; the matching event is then ignored rather than throwing.
            /// </summary>
            public LambdaFuncImpl(Action<IMenaggioApiDiscoveryResult> onDeviceDiscovered, Action<IMenaggioApiDiscoveryResult> onDeviceDisappeared, Action<IMenaggioApiDiscoveryResult> onDeviceButtonPressed)
            {
                this.onDeviceDiscoveredAction = onDeviceDiscovered;
                this.onDeviceDisappearedAction = onDeviceDisappeared;
                this.onDeviceButtonPressedAction = onDeviceButtonPressed;
            }

            public void OnDeviceDiscovered(IMenaggioApiDiscoveryResult deviceInfo)
            {
                if (this.onDeviceDiscoveredAction != null)
                {
                    this.onDeviceDiscoveredAction.Invoke(deviceInfo);
                }
            }

            public void OnDeviceDisappeared(IMenaggioApiDiscoveryResult deviceInfo)
            {
                // Both checks must pass. If the delegate is null or the static flag is true, the
                // disappeared result never reaches the caller.
                if (this.onDeviceDisappearedAction != null && !ZeroIsAlwaysDiappear)
                {
                    this.onDeviceDisappearedAction.Invoke(deviceInfo);
                }
            }

            public void OnDeviceButtonPressed(IMenaggioApiDiscoveryResult deviceInfo)
            {
                if (this.onDeviceButtonPressedAction != null)
                {
                    this.onDeviceButtonPressedAction.Invoke(deviceInfo);
                }
            }
        }
    }
}

/*
 * Declares a VolumeSeekBarController subtype that adds no members or bindings of its own, so its
 * controls behave only as the base class sets them up.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Telriria.Droid.Helpers;
using Telriria.ViewModels;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Views;
using Newtonsoft.Json;
using SdkManager;
using System.Linq.Expressions;
using CheckBox = Android.Support.V7.Widget.SwitchCompat;
using TextView = Android.Widget.TextView;

namespace Telriria.Droid.Controllers
{
    public class WidgetHearingAidVolumeController : VolumeSeekBarController
    {
        /// <summary>
        /// Passes every argument to the base unchanged and does nothing else.
        /// </summary>
        public WidgetHearingAidVolumeController(string tag, View rootLayout, string title, int seekbarMax, HearingSystemFittingConfiguration fittingConfiguration, bool isFromWidget, TelririaVolumeControlState initialState = TelririaVolumeControlState.Default, Activity activity = null) : base(tag, rootLayout, title, seekbarMax, fittingConfiguration, isFromWidget, initialState, activity)
        {

        }
    }
}

/*
 * Extension helpers for Android views and activities. They show or hide the soft keyboard, render
 * HTML into text views, look up drawable IDs by name, turn on clickable links, and enable or
 * disable a whole view tree on the UI thread.
 */
using System;
using System.Linq;
using System.Reflection;
using Telriria.Droid.Base;
using Telriria.Helpers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Org.Xml.Sax;
using SdkManager;
using static Android.Text.Html;

namespace Telriria.Droid.Helpers
{
    public static class AndroidExtensions
    {
        public static void HideSoftKeyboard(this Activity activity)
        {
            InputMethodManager inputMethodManager = activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // Returns early when no view has focus, because the keyboard is hidden using the
            // focused view's window token.
            if (activity.CurrentFocus?.WindowToken == null) return;
            inputMethodManager?.HideSoftInputFromWindow(activity.CurrentFocus?.WindowToken, 0);
        }

        public static void ShowSoftKeyboard(this Activity activity, EditText editText)
        {
            InputMethodManager inputMethodManager = activity?.GetSystemService(Context.InputMethodService) as InputMethodManager;
            // This also needs a focused view somewhere in the activity, even though the keyboard
            // is shown for editText.
            if (activity.CurrentFocus?.WindowToken == null) return;
            inputMethodManager?.ShowSoftInput(editText, 0);
        }

        public static  void FromHtml(this TextView textView, string input)
        {
            // A null input is turned into an empty string, so the text view is cleared instead of
            // failing.
            textView.TextFormatted = Html.FromHtml(input ?? "", null, new MyTagHandler());
        }

        public static  int GetDrawableResourceId(this string drawableName)
        {
            return Application.Context.Resources.GetIdentifier(drawableName, "drawable", Application.Context.PackageName);
        }

        public static  int[] GetImageFramesIDs(this string imageBaseName)
        {
            // Matches by prefix against the names of the generated drawable fields, so "spin"
            // matches "spin_1" and "spin_2" but also "spinner". Each matching name is then
            // resolved to its ID again at runtime. The array order is the order in which
            // reflection returns the fields.
            return typeof(Resource.Drawable).GetFields().Where(x => x.Name.StartsWith(imageBaseName)).Select(x => GetDrawableResourceId(x.Name)).ToArray();
        }

        /// <summary>
        /// Setting the clickable state of complex widgets does not work so this method explicits wich widget can and can't be enabled avoiding to break app functionalit.
        /// </summary>
        public static  void SetEnabledWithChildrenPropagation(this View view, bool enabled) // view can't be null.
        {
            // The whole walk runs through UiThreadRunner. Each recursive call goes through Run
            // again, and any exception is logged against the view instead of being thrown.
            SdkManager.UiThreadRunner.Run(() =>
            {
                try
                {
                    // images need the clickable property.
                    if (view is ImageView)
                    {
                        // Image views are made clickable whether they are being enabled or
                        // disabled.
                        view.Clickable = true;
                    }
                    // a SEEKBAR can't be enabled.
                    if (!(view is SeekBar))
                    {
                        view.Enabled = enabled;
                    }

                    // apply to all childs.
                    if (view is ViewGroup)
                    {
                        // Children get the same value depth first. A SeekBar is not a ViewGroup,
                        // so the recursion stops there.
                        var children = (ViewGroup)view;
                        for (int i = 0; i < children.ChildCount; i++)
                        {
                            var child = children.GetChildAt(i);
                            // Recursively set the same value.
                            SetEnabledWithChildrenPropagation(child, enabled);
                        }
                    }
                }
                catch(Exception e)
                {
                    view.Log(e.ToString());
                }
            });
        }

        public static  void MakeLinksClickable(this TextView textView, int? linkColorResource = null, bool scrollable = true)
        {
            textView.Clickable = true;

            // LinkMovementMethod is what makes the link spans respond to taps, so with scrollable
            // false the links are drawn but do not react.
            if (scrollable)
                textView.MovementMethod = LinkMovementMethod.Instance;
            
            if (linkColorResource != null)
            { 
                // The value is a color resource ID, not a color. It is resolved through
                // ContextCompat using the text view's context.
                var col = new Color(Android.Support.V4.Content.ContextCompat.GetColor(textView.Context, (int)linkColorResource));
                textView.SetLinkTextColor(col);
            }
        }
    }
}

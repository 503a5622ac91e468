/*
 * Opens a modal whose content is the page named at creation, pushed onto its view model's
 * navigation once the view exists.
 */
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using System.Timers;
using Telriria.Droid.Fragments.Companion;
using Telriria.Helpers;
using Telriria.Models;
using Telriria.ViewModels;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Newtonsoft.Json;
using RuleEngine;
using RuleEngine.Model;

namespace Telriria.Droid.Fragments.Main
{
    public class GenericModalMainFragment : BaseHomeModalMainFragment
    {
        /// <summary>
        /// Held in a field and in Arguments, so it can be restored if the system recreates the
        /// fragment.
        /// </summary>
        private string GoToPage;
        public static GenericModalMainFragment NewInstance(string nextPage)
        {
            GenericModalMainFragment frag = new GenericModalMainFragment { Arguments = new Android.OS.Bundle() };
            frag.GoToPage = nextPage;
            frag.Arguments.PutString("GoToPage", nextPage);
            return frag;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The field is empty after the system recreates the fragment, so the name is read back
            // from Arguments; if both are missing GoTo receives null.
            GoToPage = GoToPage ?? Arguments?.GetString("GoToPage");
            Vm.GoTo(GoToPage, Telriria.NavigationModel.NavigationType.Push, "");
        }
    }
}

/*
 * Hosts the onboarding screens and the FAQ screen as fragments that inflate a layout, look up
 * their views in OnViewCreated and bind view-model properties to those views. Each onboarding page
 * first records its page type on the OnboardingViewModel. It then binds its title, body and button
 * texts one-way through HtmlToTextConverter and routes its underlined skip link to the view
 * model's skip command. Forward movement goes through Vm.GoNextPage or Vm.GoTo, so the view model
 * decides which page follows. Each onboarding page handles back itself and returns true. The FAQ
 * fragment builds an ExpandableListAdapter over the view model's FAQ list, keeps at most one group
 * open and shows a placeholder when the view model reports an empty list.
 */
using System;
using Telriria.AdobeAnalytics;
using Telriria.Droid.Base;
using Telriria.Droid.Helpers;
using Telriria.NavigationModel;
using Telriria.ViewModels;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Helpers;
using System.Linq;
using static Telriria.ViewModels.OnboardingViewModel;

namespace Telriria.Droid.Fragments
{
    public class OnboardingPersonalDetailFragment : BaseFragment<OnboardingViewModel>
    {
        TextView TitleTextView;
        EditText firstname_edittext;
        EditText lastname_edittext;
        TextInputLayout fistname_textinputlayout;
        TextInputLayout lastname_textinputlayout;
        Button continue_btn;
        TextView skip_textview;
        LinearLayout RootView;

        protected override int LayoutResource => Resource.Layout.fragment_onboarding_personal_detail;

        public static OnboardingPersonalDetailFragment NewInstance()
        {
            return new OnboardingPersonalDetailFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Set on every view creation so the view model's current page type matches the page
            // now on screen.
            this.Vm.Onboarding_PageType = Onboarding_PageType.PersonalDetail;

            RootView = view.FindViewById<LinearLayout>(Resource.Id.onboarding_personaldetail_rootview);

            TitleTextView = view.FindViewById<TextView>(Resource.Id.onboarding_personaldetail_title_textview);

            firstname_edittext = view.FindViewById<EditText>(Resource.Id.onboarding_personaldetails_firstname_edittext);
            lastname_edittext = view.FindViewById<EditText>(Resource.Id.onboarding_personaldetails_lastname_edittext);

            continue_btn = view.FindViewById<Button>(Resource.Id.onboarding_personaldetails_continue_btn);
            skip_textview = view.FindViewById<TextView>(Resource.Id.onboarding_personaldetails_skip_textview);

            fistname_textinputlayout = view.FindViewById<TextInputLayout>(Resource.Id.onboarding_personaldetail_firstname_textinputlayout);
            lastname_textinputlayout = view.FindViewById<TextInputLayout>(Resource.Id.onboarding_personaldetail_lastname_textinputlayout);

            firstname_edittext.TextChanged += (sender, e) => { };
            lastname_edittext.TextChanged += (sender, e) => { };

            // The converter's output goes to TextFormatted rather than Text, so the view receives
            // the converted formatted text.
            this.AddBinding(() => this.Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // These hints come only from the view model, so changing the placeholder strings there
            // updates the floating labels.
            this.AddBinding(() => this.Vm.Onboarding_personaldetails_firstname_placeholder, () => fistname_textinputlayout.Hint, BindingMode.OneWay);
            this.AddBinding(() => this.Vm.Onboarding_personaldetails_lastname_placeholder, () => lastname_textinputlayout.Hint, BindingMode.OneWay);

            this.AddBinding(() => this.Vm.ButtonTextString, () => continue_btn.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => this.Vm.Button2TextString, () => skip_textview.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            // Two-way: typing writes into Vm.Name and Vm.Surname, and view-model changes refill
            // the fields.
            this.AddBinding(() => this.Vm.Name, () => firstname_edittext.Text, BindingMode.TwoWay);
            this.AddBinding(() => this.Vm.Surname, () => lastname_edittext.Text, BindingMode.TwoWay);

            continue_btn.Click += Continue_btn_Click;
            // A tap on the background moves focus to the continue button and dismisses the soft
            // keyboard.
            RootView.Click += HideKeyboard;

            // Taps on the skip text run the view model's OpenSkipDialog command.
            skip_textview.SetCommand("Click", Vm.OpenSkipDialog);


            // The view model raises FieldsAreFull with a flag. Vm_FieldsAreFull copies that flag
            // straight into the continue button's Enabled state.
            Vm.FieldsAreFull += Vm_FieldsAreFull;

            skip_textview.PaintFlags |= PaintFlags.UnderlineText;


            // Pressing Done on the last-name field moves focus off the fields, hides the keyboard
            // using the field's window token, and then asks the view model to re-check the field
            // status.
            lastname_edittext.EditorAction += (sender, e) =>
            {
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    continue_btn.RequestFocus();
                    Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
                    imm.HideSoftInputFromWindow(lastname_edittext.WindowToken, 0);

                    Vm.FieldsStatus();

                }
            };
        }


        void HideKeyboard(object sender, EventArgs e)
        {
            continue_btn.RequestFocus();
            Activity.HideSoftKeyboard();
        }

        private void Continue_btn_Click(object sender, EventArgs e)
        {
            // Passes -1, whereas the fitting page passes the index of the tapped row.
            Vm.GoNextPage(-1);
        }

        /// <summary>
        /// Opens the skip dialog and returns true, so the back press goes no further.
        /// </summary>
        public override bool OnBackPressed()
        {
            Vm.SkipDialog();
            return true;
        }

        private void Vm_FieldsAreFull(bool obj)
        {
            continue_btn.Enabled = obj;
        }
    }

    public class OnboardingFittingFragment : BaseFragment<OnboardingViewModel>
    {
        TextView TitleTextView;
        TextView skip_textview;

        RecyclerView Recycler;

        protected override int LayoutResource => Resource.Layout.fragment_onboarding_fitting;

        public static OnboardingFittingFragment NewInstance()
        {
            return new OnboardingFittingFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.Vm.Onboarding_PageType = Onboarding_PageType.Fitting;

            TitleTextView = view.FindViewById<TextView>(Resource.Id.onboarding_fitting_title_textview);
            skip_textview = view.FindViewById<TextView>(Resource.Id.onboarding_fitting_skip_textview);

            Recycler = view.FindViewById<RecyclerView>(Resource.Id.onboarding_fitting_recycler);
            // The adapter comes from the view model's FitTimeCollection. Each row is filled by
            // BindViewHolderItem, and taps are reported to ResultClick.
            var layoutManager = new LinearLayoutManager(Context);
            Recycler.SetLayoutManager(layoutManager);
            var adapter = Vm.FitTimeCollection.GetRecyclerAdapter(
                                BindViewHolderItem,
                                Resource.Layout.item_onboarding_fitting,
                                ResultClick);
            Recycler.SetAdapter(adapter);

            this.AddBinding(() => this.Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            
            this.AddBinding(() => this.Vm.Button2TextString, () => skip_textview.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            skip_textview.SetCommand("Click", Vm.OpenSkipDialog);

            skip_textview.PaintFlags |= PaintFlags.UnderlineText;
        }

        /// <summary>
        /// Only the newly tapped index is used. It goes to GoNextPage so the view model knows which
        /// fit-time row was chosen.
        /// </summary>
        private void ResultClick(int oldIndex, View oldView, int newIndex, View newView)
        {
            Vm.GoNextPage(newIndex);
        }

        void BindViewHolderItem(CachingViewHolder holder, FitTime item, int position)
        {
            var txtType = holder.FindCachedViewById<TextView>(Resource.Id.item_onboarding_fitting_type);

            // Hides the divider only under the last row. With three items, only position 2 loses
            // its divider.
            if (position == Vm.FitTimeCollection.Count - 1)
            {
                View itemdivider = holder.FindCachedViewById<View>(Resource.Id.item_measures_divider);
                itemdivider.Visibility = ViewStates.Gone;
            }

            // One-way binding of the item's Title into the row's text view, held by the view
            // holder.
            holder.AddBinding(item, () => item.Title,
                            txtType, () => txtType.Text,
                            BindingMode.OneWay);
        }


        public override bool OnBackPressed()
        {
            Vm.SkipDialog();
            return true;
        }
    }


    public class OnboardingLocationServicesFragment : BaseFragment<OnboardingViewModel>
    {
        TextView TitleTextView;
        TextView TextTextView;

        Button enable_btn;
        TextView skip_textview;

        protected override int LayoutResource => Resource.Layout.fragment_onboarding_locationservices;

        public static OnboardingLocationServicesFragment NewInstance()
        {
            return new OnboardingLocationServicesFragment { Arguments = new Bundle() };
        }

        /// <summary>
        /// Passed to RequestPermissions when the enable button finds fine location not yet granted.
        /// </summary>
        readonly string[] LocationPermissions =
        {
            Android.Manifest.Permission.AccessFineLocation
        };
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.Vm.Onboarding_PageType = Onboarding_PageType.LocationServices;

            TitleTextView = view.FindViewById<TextView>(Resource.Id.onboarding_locationservices_title_textview);
            TextTextView = view.FindViewById<TextView>(Resource.Id.onboarding_locationservices_text_textview);
            skip_textview = view.FindViewById<TextView>(Resource.Id.onboarding_locationservices_skip_textview);

            enable_btn = view.FindViewById<Button>(Resource.Id.enable_btn);


            this.AddBinding(() => this.Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => this.Vm.TextString, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => this.Vm.ButtonTextString, () => enable_btn.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => this.Vm.Button2TextString, () => skip_textview.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            skip_textview.SetCommand("Click", Vm.OpenSkipDialog);


            enable_btn.Click += Enable_Btn_Click;


            skip_textview.PaintFlags |= PaintFlags.UnderlineText;
        }

        public override bool OnBackPressed()
        {
            Vm.SkipDialog();
            return true;
        }


        private void Enable_Btn_Click(object sender, EventArgs e)
        {
            // Checks the current grant first. If it is already granted, the prompt is skipped and
            // the flow moves to the next page. Otherwise it asks with request code 99, which
            // OnRequestPermissionsResult matches.
            int status = (int)Activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation);


            if (status != (int)Permission.Granted)
            {
                //request permission
                RequestPermissions(LocationPermissions, 99);
            }
            else
            {
                Vm.GoNextPage(-1);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Only results for code 99 are handled. A grant jumps directly to the "OnboardingTYP"
            // page. A denial or an empty result array leaves the user on this page with no further
            // action.
            if (requestCode == 99)
            {
                if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                {
                    Vm.GoTo("OnboardingTYP");
                }
            }
        }
    }

    
    public class OnboardingDoneFragment : BaseFragment<OnboardingViewModel>
    {       
        TextView TitleTextView;
        TextView TextTextView;

        Button launch_app_btn;

        protected override int LayoutResource => Resource.Layout.fragment_onboarding_done;

        public static OnboardingDoneFragment NewInstance()
        {
            return new OnboardingDoneFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.Vm.Onboarding_PageType = Onboarding_PageType.Done;

            TitleTextView = view.FindViewById<TextView>(Resource.Id.onboarding_done_title_textview);
            TextTextView = view.FindViewById<TextView>(Resource.Id.onboarding_done_text_textview);

            launch_app_btn = view.FindViewById<Button>(Resource.Id.launch_app_btn);

            this.AddBinding(() => this.Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => this.Vm.TextString, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            this.AddBinding(() => this.Vm.ButtonTextString, () => launch_app_btn.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);

            launch_app_btn.Click += Launch_app_btn_Click;

        }

        /// <summary>
        /// Overridden without calling base, so this fragment writes nothing into outState.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
        }

        private void Launch_app_btn_Click(object sender, EventArgs e)
        {
            // Runs in this order: save the onboarding flow, set the app tour visibility flag,
            // record the analytics action, then launch.
            Vm.SaveFlow();

            MyStorageManager.SetVisibilityAppTour(true);

            // The null-conditional chain passes null to Track when the navigation view model or
            // its stack is missing, or when the stack is empty.
            Telriria.AdobeAnalytics.Action.OnboardingTYPLaunchApp.Track(Vm.NavigationViewModel?.NavigationStack?.LastOrDefault());

            // Launching happens only when the parent main fragment implements Main.ILaunchApp.
            // Otherwise the click saves and tracks but stays on this page.
            if (ParentMainFragment is Main.ILaunchApp mainTab)
            {
                mainTab.LaunchApp();
            }
        }

        public override bool OnBackPressed()
        {
            // Back runs the same launch sequence. The null sender and args are never read by the
            // handler.
            Launch_app_btn_Click(null, null);
            return true;
        }
    }


    public class FaqFragment : BaseFragment<FaqViewModel>
    {
        ExpandableListAdapter listAdapter;
        ExpandableListView expListView;

        TextView Placeholder;

        /// <summary>
        /// -1 means no group has been expanded yet.
        /// </summary>
        int previousGroup = -1;

        protected override int LayoutResource => Resource.Layout.fragment_faq;

        internal static Android.Support.V4.App.Fragment NewInstance()
        {
            return new FaqFragment { Arguments = new Bundle() };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // get the listview
            expListView = view.FindViewById<ExpandableListView>(Resource.Id.exlstv_faq);
            Placeholder = view.FindViewById<TextView>(Resource.Id.txt_placeholder);

            // setting list adapter
            listAdapter = new ExpandableListAdapter(this, ParentMainFragment.Activity, Vm.FaqList);
            expListView.SetAdapter(listAdapter);

            FnClickEvents();

            // When the view model reports an empty list, its message is shown in the placeholder
            // text view.
            Vm.FaqListEmpty += Vm_FaqListEmpty;

        }

        private void Vm_FaqListEmpty(string obj)
        {
            Placeholder.Visibility = ViewStates.Visible;
            Placeholder.Text = obj;
        }

        private void FnClickEvents()
        {
            // Listview on child click listener
            expListView.ChildClick += (object sender, ExpandableListView.ChildClickEventArgs ChildClickEventArgs) =>
            {
            };
            //Listview on group expanded listener
            expListView.GroupExpand += (sender, ExpandableListView) =>
            {
                // Keeps at most one group open. Example: expanding group 2 and then group 5
                // collapses 2 and records 5. Expanding the already recorded group skips the
                // collapse.
                if (ExpandableListView.GroupPosition != previousGroup)
                    expListView.CollapseGroup(previousGroup);
                previousGroup = ExpandableListView.GroupPosition;
            };
            //Listview on group collapsed listener
            expListView.GroupCollapse += (sender, ExpandableListView) =>
            {
            };
        }
    }
}

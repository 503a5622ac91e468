/*
 * Shows a title, a text and a button whose labels come from RemoteFirmwareUpdateViewModel through
 * one-way bindings. The bindings pass through HtmlToTextConverter, so the strings can carry HTML
 * markup. A tap on the button goes to Vm.ButtonAction.
 */
using Telriria.Droid.Base;
using Telriria.ViewModels;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Telriria.Droid.Fragments.RemoteFirmwareUpdate
{
    public class RemoteFirmwareListPointsFragment : BaseFragment<RemoteFirmwareUpdateViewModel>
    {
        private TextView TitleTextView;
        private TextView TextTextView;
        private Button Button;

        protected override int LayoutResource => Resource.Layout.fragment_point_list;

        public static RemoteFirmwareListPointsFragment NewInstance()
        {
            return new RemoteFirmwareListPointsFragment { Arguments = new Bundle() };
        }

        /// <summary>
        /// This override and the one below only call the base class.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Init runs before the bindings so their first values come from the initialised view
            // model.
            Vm.Init();

            TitleTextView = view.FindViewById<TextView>(Resource.Id.title);
            TextTextView = view.FindViewById<TextView>(Resource.Id.text);
            Button = view.FindViewById <Button>(Resource.Id.button);

            this.AddBinding(() => Vm.TitleString, () => TitleTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            this.AddBinding(() => Vm.TextString, () => TextTextView.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
            // The button caption follows Vm.Buttontext through the same HTML conversion as the
            // other two texts.
            this.AddBinding(() => Vm.Buttontext, () => Button.TextFormatted, BindingMode.OneWay).ConvertSourceToTarget(HtmlToTextConverter);
   
            // The click handler is attached once for each view creation; the view model decides
            // what the button does.
            Button.Click += (sender, e) =>
            {
                Vm.ButtonAction();
            };
        }
    }
}

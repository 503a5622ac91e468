/*
 * Base for modal fragments that notifies the host activity, when it implements ModalInterface,
 * after the view is built and after it is destroyed. The activity is captured in OnCreate so both
 * later callbacks can reach it. When the activity does not implement the interface, both
 * notifications are skipped.
 */
using Telriria.ViewModels;
using Android.OS;
using Android.Views;

namespace Telriria.Droid.Base
{
    public abstract class BaseModalFragment<T> : BaseFragment<T> where T : MyBaseViewModel, new()
    {
        ModalInterface modalInterface;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            modalInterface = Activity as ModalInterface;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            modalInterface?.OnModalCreated();

            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            modalInterface?.OnModalDestroyed();
        }
    }
}

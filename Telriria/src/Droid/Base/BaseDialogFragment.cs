/*
 * Base for dialog-styled fragments. It inflates a shared dialog frame and can push that frame
 * below the title bar. It then fills the frame's content stub with the subclass's LayoutResource.
 * TrackState forwards a navigation descriptor to the state tracker.
 */
using Telriria.AdobeAnalytics;
using Telriria.ViewModels;
using Android.Views;
using Android.Widget;

namespace Telriria.Droid.Base
{
    public abstract class BaseDialogFragment<T> : BaseFragment<T> where T : MyBaseViewModel, new()
    {
        protected readonly int IDTitle = Resource.Id.title;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_layout, container, false);
            // The top margin can only be grown when the layout params carry margins. Adding to the
            // margin keeps whatever margin the layout file already sets.
            if (UseFullscreenPadding && view.LayoutParameters is ViewGroup.MarginLayoutParams)
            {                
                ViewGroup.MarginLayoutParams lp = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
                lp.TopMargin += (int)Resources.GetDimension(Resource.Dimension.titleBarHeight);
                view.RequestLayout();
            }

            ViewStub stub = view.FindViewById<ViewStub>(Resource.Id.dialog_main_content);
            TextView txt = view.FindViewById<TextView>(Resource.Id.title);
            // The stub's layout must be assigned before Inflate, which swaps the stub out of the
            // hierarchy for the inflated content.
            stub.LayoutResource = LayoutResource;
            stub.Inflate();

            return view;
        }

        public void TrackState(Telriria.NavigationModel.NavigationDescriptor nd)
        {
            IStateTracker t = GetStateTracker();
            t.SendViewStateTrack(nd);
        }
    }
}

using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V7.Widget;

namespace Telriria.Droid.Helpers
{
    /// <summary>
    /// Raises LoadMoreEvent when a downward scroll brings the end of the list within view.
    /// </summary>
    public class OnScrollListener : RecyclerView.OnScrollListener
    {
        readonly LinearLayoutManager LayoutManager;
        /// <summary>
        /// Kept but never read; the trigger condition is the last item being visible.
        /// </summary>
        readonly int ElementUntilEnd;

        public delegate Task LoadMoreEventHandler(object sender, EventArgs e);
        public event LoadMoreEventHandler LoadMoreEvent;

        public bool IsLoading { get; set; }

        public OnScrollListener(LinearLayoutManager layoutManager, int elementUntilEnd = 2)
        {
            LayoutManager = layoutManager;
            ElementUntilEnd = elementUntilEnd;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy) // RecyclerView implementation
        {
            base.OnScrolled(recyclerView, dx, dy);

            int visibleItemCount = recyclerView.ChildCount;
            int totalItemCount = recyclerView.GetAdapter().ItemCount;
            int firstVisiblesItem = LayoutManager.FindFirstVisibleItemPosition();

            // For example 5 visible from position 15 of 20 gives 20 >= 20, so it loads; dy > 0
            // ignores upward scrolls and layout passes.
            if (visibleItemCount + firstVisiblesItem >= totalItemCount
                && firstVisiblesItem >= 0 // It happened on the remove 
                && !IsLoading
                && dy > 0)
            {
                // The handler's returned Task is not awaited, so IsLoading is cleared as soon as
                // the synchronous part returns; handlers that set IsLoading themselves keep the
                // guard active.
                IsLoading = true;

                LoadMoreEvent?.Invoke(this, null);

                IsLoading = false;
            }
        }
    }
}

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

        public override async void OnScrolled(RecyclerView recyclerView, int dx, int dy) // RecyclerView implementation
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
                // The handler's returned Task is awaited, so IsLoading stays set until the
                // load completes. As before, a failed load is not rethrown here (this method is
                // async void); the guard is released either way.
                IsLoading = true;

                var loadTask = LoadMoreEvent?.Invoke(this, null);
                try
                {
                    if (loadTask != null)
                        await loadTask;
                }
                catch (Exception)
                {
                }

                IsLoading = false;
            }
        }
    }
}

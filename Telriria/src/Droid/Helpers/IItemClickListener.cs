/*
 * Callback for a click on an item view at a given position.
 */
using Android.Views;

namespace Telriria.Droid.Helpers
{
    public interface IItemClickListener
    {
        void OnClick(View itemView, int positon);
    }
}

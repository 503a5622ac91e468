// Stand-in for Calligraphy's CalligraphyContextWrapper (Calligraphy). Nothing is drawn here, so no
// font is applied: Wrap accepts the activity's base context.
using Android.Content;
using Android.Runtime;

namespace Calligraphy
{
    [Register("uk/co/chrisjenx/calligraphy/CalligraphyContextWrapper")]
    public class CalligraphyContextWrapper : ContextWrapper
    {
        public CalligraphyContextWrapper(Context @base) { }

        public static ContextWrapper Wrap(Context @base) => new CalligraphyContextWrapper(@base);
    }
}

// Stand-in for Calligraphy's CalligraphyContextWrapper (Calligraphy). Nothing is drawn here, so no
// font is applied: the wrapper answers as the context it wraps.
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace Calligraphy
{
    [Register("uk/co/chrisjenx/calligraphy/CalligraphyContextWrapper")]
    public class CalligraphyContextWrapper : ContextWrapper
    {
        readonly Context baseContext;

        public CalligraphyContextWrapper(Context @base) { baseContext = @base; }

        public static ContextWrapper Wrap(Context @base) => new CalligraphyContextWrapper(@base);

        public override Java.Lang.Object GetSystemService(string name) => baseContext.GetSystemService(name);
        public override Context ApplicationContext => baseContext.ApplicationContext;
        public override string PackageName => baseContext.PackageName;
        public override Resources Resources => baseContext.Resources;
        public override AssetManager Assets => baseContext.Assets;
        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => baseContext.GetSharedPreferences(name, mode);
        public override void StartActivity(Intent intent) => baseContext.StartActivity(intent);
    }
}

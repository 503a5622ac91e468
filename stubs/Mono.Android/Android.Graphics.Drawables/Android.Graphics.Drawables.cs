// Stand-in for Android.Graphics.Drawables (Mono.Android): drawables as the values a view shows -- a
// drawable resource by its id, or a colour -- with the alpha and colour filter set on them. No drawing.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public virtual int Alpha { get; set; } = 255;
        public ColorFilter ColorFilter { get; private set; }

        public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
        public void SetTint(int tintColor) => ColorFilter = new PorterDuffColorFilter(new Color(tintColor), PorterDuff.Mode.SrcIn);
        public int Level { get; private set; }
        public Rect Bounds { get; } = new Rect();

        public bool SetLevel(int level)
        {
            bool changed = level != Level;
            Level = level;
            return changed;
        }

        /// <summary>A drawable of an image file; null when the file does not exist, as on Android.</summary>
        public static Drawable CreateFromPath(string pathName)
        {
            var path = pathName.StartsWith("file://") ? new System.Uri(pathName).LocalPath : pathName;
            return System.IO.File.Exists(path) ? new FileDrawable(path) : null;
        }
    }

    /// <summary>The drawable of a res/drawable or res/mipmap resource.</summary>
    internal sealed class ResourceDrawable : Drawable
    {
        public ResourceDrawable(int id) { Id = id; }
        public int Id { get; }
        public override string ToString() => "drawable " + (Android.Content.Res.Resources.EntryName("Drawable", Id) ?? Id.ToString());
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }

    internal sealed class FileDrawable : Drawable
    {
        public FileDrawable(string path) { Path = path; }
        public string Path { get; }
    }

    /// <summary>Drawables by view state: the first whose states all match (a negative id: that state off) is the one shown.</summary>
    public class StateListDrawable : Drawable
    {
        readonly System.Collections.Generic.List<(int[] states, Drawable drawable)> items = new System.Collections.Generic.List<(int[], Drawable)>();

        public void AddState(int[] stateSet, Drawable drawable) => items.Add((stateSet, drawable));

        internal Drawable For(System.Collections.Generic.ICollection<int> on)
        {
            foreach (var (states, drawable) in items)
                if (System.Linq.Enumerable.All(states, s => s > 0 ? on.Contains(s) : !on.Contains(-s)))
                    return drawable;
            return null;
        }
    }
}

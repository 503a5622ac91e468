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
        public Drawable Mutate() => this;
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
}

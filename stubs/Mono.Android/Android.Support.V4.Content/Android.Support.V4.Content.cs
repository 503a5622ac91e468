// Stand-in for Android.Support.V4.Content (the support library's content helpers): ContextCompat
// reading colours, colour state lists and drawables from the context's resources.
namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Android.Graphics.Drawables.Drawable GetDrawable(Android.Content.Context context, int id) => context.Resources.GetDrawable(id);

        public static Android.Graphics.Color GetColor(Android.Content.Context context, int id) => context.Resources.GetColor(id);

        public static Android.Content.Res.ColorStateList GetColorStateList(Android.Content.Context context, int id)
            => Android.Content.Res.Resources.EntryName("Color", id) != null ? new Android.Content.Res.ColorStateList(id)
                : throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
    }
}

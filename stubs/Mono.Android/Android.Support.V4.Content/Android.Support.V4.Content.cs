// Stand-in for Android.Support.V4.Content (the support library's content helpers): ContextCompat
// reading colours, colour state lists and drawables from the context's resources.
namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Android.Graphics.Drawables.Drawable GetDrawable(Android.Content.Context context, int id) => context.Resources.GetDrawable(id);

        public static Android.Graphics.Color GetColor(Android.Content.Context context, int id) => context.Resources.GetColor(id);

        /// <summary>A selector of res/color, or a plain colour of the values.</summary>
        public static Android.Content.Res.ColorStateList GetColorStateList(Android.Content.Context context, int id)
            => Android.Content.Res.ColorStateList.FromResource(context.Resources, id)
                ?? Android.Content.Res.ColorStateList.Of(id, context.Resources.GetColor(id));
    }
}

/*
 * Shows images named through App.ImageProvider. The descriptor it returns says whether the picture
 * is a drawable resource found by name (Assets), a file in internal storage, or a default. An
 * ImageView receives the picture as its image through SetDynamicImageSafe, which catches
 * OutOfMemoryError and logs it instead of crashing. A ViewGroup receives it as its background.
 * When a resource name resolves to 0 or a file does not exist, the view is left unchanged.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Support.V4.Content;
using Android.Content.Res;
using Telriria.Models;
using Java.IO;
using static Android.Graphics.BitmapFactory;
using Android.Media;
using Android.Content;
using static Android.Support.V7.Widget.RecyclerView;
using Android.Support.V7.Widget;
using Telriria.Helpers;

namespace Telriria.Droid.Helpers
{
    public static class ImageProviderExtensions
	{
        public static void SetDynamicImageSafe(this ImageView image, string imageName, string placeHolderName = null)
        {
            try
            {
                image.SetDynamicImage(imageName, placeHolderName);
            }
            catch (Java.Lang.OutOfMemoryError ex)
            {
                ex.Log(ex.ToString());
            }
        }
		/// <summary>
		/// Private, so it is reached only through SetDynamicImageSafe.
		/// </summary>
		private static void SetDynamicImage(this ImageView image, string imageName, string placeHolderName)
		{
            var descriptor = App.ImageProvider.GetImage(imageName);

			switch (descriptor.ImageSource)
			{
				case Telriria.Providers.FileVersioning.ImageDescriptor.Source.Assets:
					var resourceId = AndroidExtensions.GetDrawableResourceId(descriptor.Path);
					if (resourceId != 0)
					{
						var drawable = ContextCompat.GetDrawable(image.Context, resourceId);
						image.SetImageDrawable(drawable);
					}
					break;

				case Telriria.Providers.FileVersioning.ImageDescriptor.Source.InternalStorage:
					// The path is first normalized by App.ImageManager and then loaded by URI; the
					// ViewGroup variant uses the raw descriptor path instead.
					var path = App.ImageManager.NormalizePath(descriptor.Path);
					var internalFile = new Java.IO.File(path);
					if (internalFile.Exists())
					{
						var uriFromFileImage = Android.Net.Uri.FromFile(internalFile);
						image.SetImageURI(uriFromFileImage);
					}
					break;

				case Telriria.Providers.FileVersioning.ImageDescriptor.Source.Default:
					// Default here means the placeholder file path given by the caller; without
					// one, nothing is shown.
					if (placeHolderName == null)
						break;

					var defaultFile = new Java.IO.File(placeHolderName);
					if (defaultFile.Exists())
					{
						var uriFromFileImage = Android.Net.Uri.FromFile(defaultFile);
						image.SetImageURI(uriFromFileImage);
					}
					break;
			}
		}

		public static void SetDynamicImage(this ViewGroup view, string imageName, string placeHolderName = null)
		{
			var descriptor = App.ImageProvider.GetImage(imageName);

			switch (descriptor.ImageSource)
			{
				// For a ViewGroup, Default is handled like Assets: the descriptor path is treated
				// as a drawable resource name.
				case Telriria.Providers.FileVersioning.ImageDescriptor.Source.Default:
					var defaultResourceId = AndroidExtensions.GetDrawableResourceId(descriptor.Path);
					if (defaultResourceId != 0)
					{
						var drawable = ContextCompat.GetDrawable(view.Context, defaultResourceId);
						view.Background = drawable;
					}
					break;


				case Telriria.Providers.FileVersioning.ImageDescriptor.Source.Assets:
				    var resourceId = AndroidExtensions.GetDrawableResourceId(descriptor.Path);
					if (resourceId != 0)
					{
						var drawable = ContextCompat.GetDrawable(view.Context, resourceId);
						view.Background = drawable;
					}
					break;

				case Telriria.Providers.FileVersioning.ImageDescriptor.Source.InternalStorage:

					Java.IO.File internalFile = new Java.IO.File(descriptor.Path);
					if (internalFile.Exists())
					{
						var drawable = Drawable.CreateFromPath(internalFile.AbsolutePath);
						view.Background = drawable;
					}
					break;
			}
		}
	}
}

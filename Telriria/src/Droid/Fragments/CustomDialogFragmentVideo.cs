/*
 * Shows a dialog with the alert_video layout, which holds a video view and a close button that
 * dismisses the dialog. The class also implements the media player's prepared callback and the
 * surface holder callbacks. Of these, only SurfaceCreated acts: it hands the new surface to the
 * mediaPlayer field as its display. The title bar is removed when the view is created.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;
using Telriria.Droid;
using GalaSoft.MvvmLight.Helpers;
using Telriria.Models;
using SdkManager;
using Telriria.ViewModels;
using Telriria.NavigationModel;
using Android.Media;

namespace Telriria.Droid.Fragments
{
    public class CustomDialogFragmentVideo : DialogFragment, MediaPlayer.IOnPreparedListener, ISurfaceHolderCallback
    {
        /// <summary>
        /// Read by SurfaceCreated, which attaches it to the surface; it has to hold a player before
        /// that callback fires.
        /// </summary>
        MediaPlayer mediaPlayer;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.alert_video, container);
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);


            ImageButton close_btn = view.FindViewById<ImageButton>(Resource.Id.fragmentAlertVideo_closeBtn_imageButton);

            VideoView videoView = view.FindViewById<VideoView>(Resource.Id.fragmentAlertVideo_videoView);

            close_btn.Click += Close_Btn_Click;

            return view;
        }

        void Close_Btn_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        public void OnPrepared(MediaPlayer mp)
        {
           
        }

        public void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height)
        {
            
        }

        public void SurfaceCreated(ISurfaceHolder holder)
        {
            System.Console.WriteLine("SurfaceCreated");
            mediaPlayer.SetDisplay(holder);
        }

        public void SurfaceDestroyed(ISurfaceHolder holder)
        {
        }
    }
}

/*
 * Shows a one-time popup once the SDK connection has stayed up for one second. Init subscribes to
 * reconnection state changes unless the popup is already recorded as shown. Each Connected state
 * restarts a one-shot timer, and any other state stops it. When the timer fires, the subscription
 * is dropped, the stored flag is checked again and ShowPopupFirstTime is raised on the UI thread.
 */
using System;
using System.Timers;
using Telriria.Providers;
using LogTracker;
using SdkManager;

namespace Telriria.Helpers
{
    public class PopupHelper
    {

        private static readonly Lazy<PopupHelper> lazy = new Lazy<PopupHelper>(() => new PopupHelper());
        public static PopupHelper Instance => lazy.Value;

        public PopupHelper()
        {

        }

        public void Init()
        {
            if (ShouldShowPopup())
            {
                // Removing the handler before adding it keeps a single subscription when Init runs
                // more than once.
                SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= Instance_ReconnectionHelperStateChanged;
                SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged += Instance_ReconnectionHelperStateChanged;
            }
        }

        private void Instance_ReconnectionHelperStateChanged(ReconnectionHelperState obj)
        {
            if (obj == ReconnectionHelperState.Connected)
            {                
                // Stop followed by Start restarts the full one-second countdown, so repeated
                // Connected events push the popup back.
                ShopPopupTime?.Stop();
                ShopPopupTime?.Start();
            }
            else
            {                
                ShopPopupTime?.Stop();
            }
        }

        Timer _ShopPopupTime;

        public bool ShouldShowPopup()
        {
             return !MyStorageManager.AreShowedPopupFirstTime();
        }

        public string DidYouKnowTitle
        {
            get { return App.LabelProvider.Get("CC_39"); }
        }

        public string DidYouKnowContent
        {
            get { return App.LabelProvider.Get("CC_40"); }
        }

        public void StopTimer()
        {
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= Instance_ReconnectionHelperStateChanged;
            ShopPopupTime?.Stop();
        }

        public event Action ShowPopupFirstTime;

        public void SetShowedPopup()
        {
            MyStorageManager.SetShowedPopupFirstTime();         
            SDKManagerReconnectionHelper.Instance.ReconnectionHelperStateChanged -= Instance_ReconnectionHelperStateChanged;
        }

        private void _ShopPopupTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.Log($"{sender} _ShopPopupTimer_Elapsed");
            StopTimer();
            // Checked again because SetShowedPopup may have stored the flag while the timer was
            // running.
            if (!ShouldShowPopup())
                return;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so subscribers are
            // invoked on the UI thread instead.
            UiThreadRunner.Run(() =>
            {
                ShowPopupFirstTime?.Invoke();
            });
                
        }

        private Timer ShopPopupTime
        {
            get
            {
                if (_ShopPopupTime == null)
                {
                    // Enabled is set at creation, so the first access starts the countdown;
                    // AutoReset false makes it fire once per start.
                    _ShopPopupTime = new Timer();
                    _ShopPopupTime.Interval = 1000;
                    _ShopPopupTime.Enabled = true;
                    _ShopPopupTime.AutoReset = false;
                    _ShopPopupTime.Elapsed -= _ShopPopupTimer_Elapsed;
                    _ShopPopupTime.Elapsed += _ShopPopupTimer_Elapsed;
                }
                return _ShopPopupTime;
            }
        }
    }
}

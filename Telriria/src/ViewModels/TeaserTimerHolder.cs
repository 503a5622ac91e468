/*
 * Holds one app-wide teaser and its rule response and closes the teaser after its Duration. A
 * one-shot thread-pool timer raises ForceCloseTeaserAction and then clears both values.
 */
using System;

namespace Telriria.ViewModels
{
	public sealed class TeaserTimerHolder
	{
        System.Threading.Timer closeTimer;

        public static TeaserTimerHolder Instance
        {
            get { return _LazyInstance.Value; }
        }

        TeaserTimerHolder()
        {
        }

        public event Action ForceCloseTeaserAction;

        public Models.TeaserModel Teaser { get; set; }
        public global::RuleEngine.Model.RuleResponse Response { get; set; }

        /// <summary>
        /// The old timer is disposed but the field is not reset, and the teaser and response are
        /// cleared even when no timer existed.
        /// </summary>
        public void StopTimerForCloseTeaser()
        {
            if(closeTimer != null) {
                closeTimer.Dispose();
            }

            Teaser = null;
            Response = null;
        }

        public void StartTimerForCloseTeaser(Models.TeaserModel teaser, global::RuleEngine.Model.RuleResponse response)
        {
            // Stopping first means only one close timer is pending at a time.
            StopTimerForCloseTeaser();

            Teaser = teaser;
            Response = response;

            if (Teaser != null)
            {
                if (Teaser.Duration != null)
                {
                    // Duration is read as whole hours: "2" gives 2*1000*60*60 = 7,200,000 ms.
                    // Non-numeric text makes int.Parse throw, and values above 596 overflow the
                    // int.
                    int milliseconds = int.Parse(Teaser.Duration) * 1000 * 60 * 60;

                    closeTimer = new System.Threading.Timer((obj) => {
                        // The event fires before the state is cleared, so handlers can still read
                        // Teaser and Response. It runs on a thread-pool thread.
                        ForceCloseTeaserAction?.Invoke();
                        StopTimerForCloseTeaser();
                    }, null, milliseconds, System.Threading.Timeout.Infinite);
                }
            }
        }
        
        /// <summary>
        /// Lazy creates the single instance on first access of Instance.
        /// </summary>
        static readonly Lazy<TeaserTimerHolder> _LazyInstance = new Lazy<TeaserTimerHolder>(() => new TeaserTimerHolder());
    }
}

/*
 * Fans each ITracker call out to the given trackers in array order. Calls that send data
 * (authentication, events, pages, push tokens, Set and ForEveryEvent) reach only trackers whose
 * TrackInDemoMode returns true. Initialize, custom dimensions, user profile and opt-in reach every
 * tracker. An exception from one tracker ends the loop, so the trackers after it miss that call.
 */
using System.Collections.Generic;

namespace Common.Tracking
{
    public class MultiTracker: ITracker
    {
        /// <summary>
        /// The caller's array is kept by reference, and a null array makes every call throw.
        /// </summary>
        private ITracker[] trackers;

        public MultiTracker(ITracker[] trackers)
        {
            this.trackers = trackers;
        }
        
        public string CreateAuthentication(string firstName, string lastName, string email, string phoneNumber)
        {
            foreach (ITracker tracker in trackers)
            {
                if(tracker.TrackInDemoMode())
                    tracker.CreateAuthentication(firstName, lastName,email,phoneNumber);
            } 
            // Whatever the inner trackers return is discarded, and the caller always gets "" back.
            return "";
        } 

        public void Event(string category, string activityType, string attrib, Dictionary<string, string> eventData = null)
        {
            foreach (ITracker tracker in trackers)
            {
                if(tracker.TrackInDemoMode())
                    tracker.Event(category, activityType, attrib, eventData);
            }
        } 

        public void ForEveryEvent(string name, string value)
        {
            foreach (ITracker tracker in trackers)
            {
                if(tracker.TrackInDemoMode())
                    tracker.ForEveryEvent(name, value);
            }
        }

        /// <summary>
        /// Initialization skips the TrackInDemoMode check, so every tracker is initialized.
        /// </summary>
        public void Initialize()
        {
            foreach (ITracker tracker in trackers)
            {
                tracker.Initialize();
            }          
        }

        public void Page(string PageNameToTrack)
        {
            foreach (ITracker tracker in trackers)
            {
                if(tracker.TrackInDemoMode())
                    tracker.Page(PageNameToTrack);
            }
        }

        public void PushToken(object token)
        {
            foreach (ITracker tracker in trackers)
            {
                if(tracker.TrackInDemoMode())
                    tracker.PushToken(token);
            }
        }

        public void Set(string name, string value)
        {
            foreach (ITracker tracker in trackers)
            {
                if (tracker.TrackInDemoMode())
                    tracker.Set(name, value);
            }
        }

        /// <summary>
        /// Like SetUserProfile and SetOptedIn, this skips the TrackInDemoMode check.
        /// </summary>
        public void SetCustomDimension(string val, UserDimension dimension)
        {
            foreach (ITracker tracker in trackers)
            {
                tracker.SetCustomDimension(val, dimension);
            }
        }

        public void SetUserProfile(string val, string attrib)
        {
            foreach (ITracker tracker in trackers)
            {
                tracker.SetUserProfile(val, attrib);
            }
        }

        public void SetOptedIn(bool analyticsAvailable)
        {
             foreach (ITracker tracker in trackers)
            {
                tracker.SetOptedIn(analyticsAvailable);
            }
        }
        
        /// <summary>
        /// Always false, so a MultiTracker nested inside another MultiTracker receives only the
        /// unfiltered calls.
        /// </summary>
        public bool TrackInDemoMode()
        {
            return false;
        }
    }
}

/*
 * Defines the analytics tracker contract and the UserDimension slots used with SetCustomDimension;
 * their explicit values 0 to 7 fix each dimension's number.
 */
using System.Collections.Generic;

namespace Common.Tracking
{

    public enum UserDimension
    {
        DemoMode = 0,
        TSG = 1,
        ExperinceLevel = 2,
        NumberOfPrograms = 3,
        Watch = 4,
        NotificationStatus = 5,
        OptimizeMFI = 6,
        NumberOfFavorites = 7
    }

    public interface ITracker
    {
		void Initialize();

       	string CreateAuthentication (string firstName, string lastName, string email, string phoneNumber);

      	void Event(string category, string activityType, string attrib, Dictionary<string,string> eventData = null);
            	
      	void Page(string PageNameToTrack);
      
      	void ForEveryEvent(string name,string value);
      
       	void PushToken(object token);

       	void Set(string name, string value);

		/// <summary>
		/// MultiTracker forwards events, pages, push tokens, Set, ForEveryEvent and authentication
		/// only to trackers that return true here.
		/// </summary>
		bool TrackInDemoMode();

        void SetCustomDimension(string val, UserDimension dimension);

        void SetUserProfile(string val, string attrib);

        void SetOptedIn(bool analyticsAvailable);
    }
}

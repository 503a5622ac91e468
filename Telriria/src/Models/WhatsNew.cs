using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telriria.Helpers;
using Telriria.Providers.FileVersioning;
using Newtonsoft.Json;

namespace Telriria.Models
{
	/// <summary>
	/// Persisted state that limits the what's-new screen to MAX_VISIBILTY showings after an app
	/// update.
	/// </summary>
	[Serializable]
	public class WhatsNew
	{
		const int MAX_VISIBILTY = 2;
		/// <summary>
		/// Static, so it holds for the session although SavedWhatsNew loads a new instance from
		/// storage on every access, and is never serialized, so it resets with each run.
		/// </summary>
		static bool AlreadySeenInThisSession;
		public static WhatsNew SavedWhatsNew { get { return MyStorageManager.GetVisibilityWhatsNew(); } }
		public static List<WhatsNewModel> WhatsNewList { get; private set; }

		[JsonProperty]
		int _NumberofShowTimes;
		/// <summary>
		/// Every assignment writes the whole object to storage at once, so ++ persists as well.
		/// </summary>
		int NumberOfShownTimes
		{
			get { return _NumberofShowTimes; }
			set
			{
				_NumberofShowTimes = value;
				MyStorageManager.SaveVisibilityWhatsNew(this);
			}
		}

		bool IsCompleted
		{
			get { return (NumberOfShownTimes >= MAX_VISIBILTY); }
		}

		bool CanIPresentWhatsNew
		{
			get { return !IsCompleted && !AlreadySeenInThisSession && AppWasUpdated; }
		}


		[JsonProperty]
		bool _AppWasUpdated = false;

		bool AppWasUpdated
		{
			get { return _AppWasUpdated; }
			set
			{
				_AppWasUpdated = value;
				MyStorageManager.SaveVisibilityWhatsNew(this);
			}
		}



		/// <summary>
		/// Marks the screen as seen on this instance and counts one more showing.
		/// </summary>
		public void UpdateShownTime()
		{
			AlreadySeenInThisSession = true;
			NumberOfShownTimes++;
		}

		/// <summary>
		/// Jumps straight to the limit so the screen never shows again.
		/// </summary>
		public void SetCompleted()
		{
			NumberOfShownTimes = MAX_VISIBILTY;
		}

        /// <summary>
        /// Returns true only when the list loads. On a network error the attempt still counts as a
        /// showing, so two failures use up the limit.
        /// </summary>
        public static async Task<bool> ShouldPresentWhatsNew()
		{
			if (SavedWhatsNew.CanIPresentWhatsNew)
			{
				try
				{
					WhatsNewList = await App.ConnectionHandler.GetWhatsNew();
                    return true;
				}
				catch (Exception e)
				{
					SavedWhatsNew.UpdateShownTime();
					Console.WriteLine($"Network error {e}");
				}
			}
			return false;
		}


		/// <summary>
		/// Call this at startup so a stored object exists; SavedWhatsNew has no null fallback.
		/// </summary>
		public static void Setup()
		{
			var savedWhatsNew = MyStorageManager.GetVisibilityWhatsNew();
			if (savedWhatsNew == null)
			{
				savedWhatsNew = new WhatsNew();
			}
			// Once set, the updated flag is never cleared here, so only the counter stops the
			// screen from showing again. Every launch in the updated process runs this, so the
			// counter is reset only until the screen has been seen in this process.
			if(App.AppHasBeenUpdated && !AlreadySeenInThisSession)
			{
				savedWhatsNew.NumberOfShownTimes = 0;
				savedWhatsNew.AppWasUpdated = true;
			}
			MyStorageManager.SaveVisibilityWhatsNew(savedWhatsNew);
		}
	}
}

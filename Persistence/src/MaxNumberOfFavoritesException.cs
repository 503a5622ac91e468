using Common;

namespace Persistence
{
	/// <summary>
	/// Represents errors that occur during favorites creation, when max number have been reached
	/// </summary>
	public class MaxNumberOfFavoritesException : CommonException
	{
		/// <summary>
		/// Exception constructor
		/// </summary>
		public MaxNumberOfFavoritesException ()
			: base ()
		{
		}
 
 
		/// <summary>
		/// Exception constructor
		/// </summary>
		/// <param name = "message">Error message</param>
		public MaxNumberOfFavoritesException (string message)
			: base (message)
		{
		}
 
 
		/// <summary>
		/// Exception constructor
		/// </summary>
		/// <param name = "message">Error message</param>
		/// <param name = "innerException">Inner exception</param>
		public MaxNumberOfFavoritesException(
			string message,
			System.Exception innerException)
			: base (message, innerException)
		{
		}
	}
}

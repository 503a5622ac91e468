/*
 * Holds the current reading status and notifies subscribers of each assignment with the old and
 * new values.
 */
using System;


namespace Taltalin.Core.Configuration
{
	public class ReadingStatusChangedArgs
	{
		public ReadingStatus OldStatus { get; internal set; }
		public ReadingStatus NewStatus { get; internal set; }
	}

	internal class ReadingStatusCallback
	{
		private event Action<ReadingStatusChangedArgs> ReadingStatusChanged;

		private ReadingStatus _readingStatus;

		public ReadingStatus ReadingStatus
		{
			get { return _readingStatus; }
			// Unlike the battery setters, there is no equality check: assigning the same status
			// again still raises ReadingStatusChanged, and the field is updated before subscribers
			// are notified.
			set
			{
				var oldReadingStatus = _readingStatus;
				_readingStatus = value;

				ReadingStatusChanged?.Invoke(
					new ReadingStatusChangedArgs
					{
						OldStatus = oldReadingStatus,
						NewStatus = value,
					});
			}
		}

		internal void RegisterReadingStatusChanged(Action<ReadingStatusChangedArgs> action)
		{
			// Remove-then-add keeps at most one subscription per delegate.
			ReadingStatusChanged -= action;
			ReadingStatusChanged += action;
		}

		internal void UnregisterReadingStatusChanged(Action<ReadingStatusChangedArgs> action)
		{
			ReadingStatusChanged -= action;
		}

		internal void UnregisterAllReadingStatusChanged()
		{
			var invocationList = ReadingStatusChanged?.GetInvocationList();
			if (invocationList == null)
			{
				return;
			}
		

			foreach (var @delegate in invocationList)
			{
				ReadingStatusChanged -= @delegate as Action<ReadingStatusChangedArgs>;
			}
		}
	}
}

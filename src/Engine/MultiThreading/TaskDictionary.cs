/*
 * Wraps a string-keyed Dictionary with an AutoResetEvent that serves as a lock. The event starts
 * signalled, so the first Lock succeeds at once. Each Safe method takes the lock, does one
 * operation, and releases it in a finally block.
 */
using System.Collections.Generic;
using System.Threading;

namespace Engine.MultiThreading
{
	public class TaskDictionary<T>
	{
		public static int WaitTime = TaskShared.LockWaitTime;
		private Dictionary<string, T> dictionary;
		private AutoResetEvent locker;

		/// <summary>
		/// Returns the raw dictionary without locking, so callers that read or change it must
		/// bracket the access with Lock and UnLock themselves.
		/// </summary>
		public Dictionary<string, T> Dictionary
		{
			get { return dictionary; }
		}

		public void SafeAdd(string key, T value)
		{
			Lock();
			try
			{
				dictionary.Add(key, value);
			}
			finally
			{
				UnLock();
			}
		}

		public int SafeCount()
		{
			int res = 0;
			Lock();
			try
			{
				res = dictionary.Count;
			}
			finally
			{
				UnLock();
			}
			return res;
		}

		public void SafeClear()
		{
			Lock();
			try
			{
				dictionary.Clear();
			}
			finally
			{
				UnLock();
			}
		}
		
		/// <summary>
		/// Retries WaitOne in LockWaitTime slices until the event is taken, so this blocks with no
		/// overall limit.
		/// </summary>
		public void Lock()
		{
			while ( !locker.WaitOne( TaskShared.LockWaitTime, false ) ) ;
		}

		public void UnLock()
		{
			locker.Set();
		}

		public TaskDictionary()
		{
			dictionary = new Dictionary<string, T>();
			locker = new AutoResetEvent( true );
		}
	}
}

/*
 * Runs a background thread that starts every registered TaskProcessor and then moves finished
 * tasks out of each processor's output queue through PassToNextProcessor, which subclasses
 * override. The loop keeps going while the state is Run and totalTasksCount, changed through
 * IncTotalTasksCount and DecTotalTasksCount, is above zero. Processors share ExecuteLoopLocker to
 * wake it, and Stop sets it too. When the loop ends, it stops each processor, waits for each to
 * finish, raises OnAfterFinish or OnAfterAbort, and signals ExecuteLoopFinished. A caller's
 * progress request reaches the loop thread through progressInfoRequested and progressInfoCallback,
 * and progressInfoLocker allows only one request at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Engine.MultiThreading
{
	public class TaskDispatcher<T> : IDisposable
	{
		private object stateLock;
		private object countLock;
		private Thread executeThread;
		private bool progressInfoRequested;
		protected int totalTasksCount;
		private AutoResetEvent executeLoopLocker;
		private AutoResetEvent executeLoopFinished;
		private Dictionary<string, TaskProcessor> taskProcessors;
		private TaskSettings settings;
		private Dictionary<string, ActiveTask> activeTasks;
		protected DispatcherProgressInfo dispatcherProgressInfo;
		private EventHandler onBeforeStart;
		private EventHandler onAfterFinish;
		private EventHandler onAfterAbort;
		private string dispatcherState;
		/// <summary>
		/// Starts unsignalled and is first set when ExecuteLoop begins, so AsyncCollectProgressInfo
		/// accepts no request before the loop runs.
		/// </summary>
		private AutoResetEvent progressInfoLocker;
		private AsyncCallback progressInfoCallback;

		public TaskDispatcher()
		{
			stateLock = new object();
			countLock = new object();
			executeThread = new Thread( new ThreadStart( ExecuteLoop ) );
			executeLoopLocker = new AutoResetEvent( false );
			executeLoopFinished = new AutoResetEvent( false );
			progressInfoLocker = new AutoResetEvent( false );
			taskProcessors = new Dictionary<string, TaskProcessor>();
			settings = new TaskSettings();
			activeTasks = new Dictionary<string, ActiveTask>();
			dispatcherProgressInfo = new DispatcherProgressInfo();
			dispatcherState = TaskShared.GenericState.None;
		}

		public int TotalTasksCount
		{
			get { return totalTasksCount; }
		}

		public AutoResetEvent ExecuteLoopLocker
		{
			get { return executeLoopLocker; }
		}

		public AutoResetEvent ExecuteLoopFinished
		{
			get { return executeLoopFinished; }
		}

		public Dictionary<string, TaskProcessor> TaskProcessors
		{
			get { return taskProcessors; }
		}

		public TaskSettings Settings
		{
			get { return settings; }
		}

		public Dictionary<string, ActiveTask> ActiveTasks
		{
			get { return activeTasks; }
		}

		public event EventHandler OnBeforeStart
		{
			add { onBeforeStart += value; }
			remove { onBeforeStart -= value; }
		}

		public event EventHandler OnAfterFinish
		{
			add { onAfterFinish += value; }
			remove { onAfterFinish -= value; }
		}

		public event EventHandler OnAfterAbort
		{
			add { onAfterAbort += value; }
			remove { onAfterAbort -= value; }
		}

		public void AddProcessor( string dispatcherStateName, Type processorType )
		{
			// The processor type needs a constructor that takes a string and an AutoResetEvent;
			// otherwise Activator throws and nothing is added. A duplicate state name makes the
			// Add call throw.
			TaskProcessor processor = ( TaskProcessor )Activator.CreateInstance( processorType, new object[] { dispatcherStateName, ExecuteLoopLocker } );
			TaskProcessors.Add( dispatcherStateName, processor );
		}

		private void ExecuteLoop()
		{
			try
			{
				TaskLog.Message( "[TaskDispatcher.ExecuteLoop] Started!" );
				// Opens the gate for progress requests now that the loop exists to serve them.
				progressInfoLocker.Set();
				executeLoopFinished.Reset();
				executeLoopFinished.Reset();

				if ( onBeforeStart != null )
				{
					try
					{
						onBeforeStart( this, new ProgressInfoEventArgs( GetProgressInfo() ) );
					}
					catch ( Exception ex )
					{
						TaskLog.Exception( ex );
					}
				}

				foreach ( TaskProcessor taskProcessor in taskProcessors.Values )
				{
					taskProcessor.Start();
				}

				// If totalTasksCount is already zero at start, the body never runs and the state
				// moves straight to Done below.
				while ( State == TaskShared.GenericState.Run && totalTasksCount > 0 )
				{
					if ( progressInfoRequested )
					{
						InvokeProgressInfoCallback();
					}

					try
					{
						bool hasOutput;
						// Each pass forwards at most one task per processor. The pass repeats
						// while any queue still holds output, so a burst is drained before the
						// thread sleeps.
						do
						{
							hasOutput = false;
							foreach ( TaskProcessor taskProcessor in taskProcessors.Values )
							{
								if ( taskProcessor.QueueOutput.SafeCount() > 0 )
								{
									Task task = taskProcessor.QueueOutput.SafeDequeue();
									PassToNextProcessor( task );
								}

								// A Stop during a pass ends draining at once instead of finishing
								// the other processors.
								if ( State != TaskShared.GenericState.Run )
								{
									hasOutput = false;
									break;
								}
								else
								{
									hasOutput |= taskProcessor.QueueOutput.SafeCount() > 0;
								}
							}
						}
						while ( hasOutput );
					}
					finally
					{
						if ( State == TaskShared.GenericState.Run )
						{
							// Sleeps until a processor or Stop signals the event, or until
							// WaitTimeDefault passes. A non-Run state skips the wait so the outer
							// condition can exit right away.
							executeLoopLocker.WaitOne( TaskShared.WaitTimeDefault, false );
						}
					}
				}

				// Only a normal finish becomes Done. After Stop the state stays Abort, and that
				// selects the abort event below.
				if ( totalTasksCount == 0 && State == TaskShared.GenericState.Run )
				{
					lock ( stateLock )
					{
						dispatcherState = TaskShared.GenericState.Done;
					}
				}

				foreach ( TaskProcessor taskProcessor in taskProcessors.Values )
				{
					try
					{
						TaskLog.Message( "[TaskDispatcher.ExecuteLoop] Send lock signal to " + taskProcessor.Name + " " );
						taskProcessor.Stop();
						while ( !taskProcessor.ExecuteLoopFinished.WaitOne( TaskShared.LockWaitTime, false ) ) ;
						TaskLog.Message( "[TaskDispatcher.ExecuteLoop] Signal take from " + taskProcessor.Name + " " );
					}
					catch ( Exception ex )
					{
						TaskLog.Exception( ex );
					}
				}

				if ( State == TaskShared.GenericState.Done )
				{
					if ( onAfterFinish != null )
					{
						try
						{
							onAfterFinish( this, new ProgressInfoEventArgs( GetProgressInfo() ) );
						}
						catch ( Exception ex )
						{
							TaskLog.Exception( ex );
						}
					}
				}
				else if ( State == TaskShared.GenericState.Abort )
				{
					if ( onAfterAbort != null )
					{
						try
						{
							onAfterAbort( this, new ProgressInfoEventArgs( GetProgressInfo() ) );
						}
						catch ( Exception ex )
						{
							TaskLog.Exception( ex );
						}
					}
				}
				
				// Drops any progress request the loop accepted but did not serve before it ended.
				progressInfoCallback = null;
				executeLoopFinished.Set();
				TaskLog.Message( "[TaskDispatcher.ExecuteLoop] Exit from dispatcher g thread" );
			}
			catch ( Exception ex )
			{
				TaskLog.Exception( ex );
			}
		}

		protected virtual void PassToNextProcessor( Task task )
		{
		}

		public void AddActiveTask( Task task )
		{
			ActiveTask activeTask = new ActiveTask();
			activeTask.Task = task;
			ActiveTasks.Add( activeTask.Task.UniqueName, activeTask );
		}

		public void RemoveActiveTask( string uniqueName )
		{
			activeTasks.Remove( uniqueName );
		}

		public string State
		{
			get { return dispatcherState; }
		}

		/// <summary>
		/// A Thread object cannot be restarted, so a stopped one is replaced. If the thread is
		/// still running, neither branch starts another, and that loop simply sees the Run state.
		/// </summary>
		public virtual void Start()
		{
			progressInfoRequested = false;
			progressInfoCallback = null;
			dispatcherState = TaskShared.GenericState.Run;

			if ( executeThread.ThreadState == System.Threading.ThreadState.Stopped )
			{
				executeThread = new Thread( new ThreadStart( ExecuteLoop ) );
			}

			if ( executeThread.ThreadState == System.Threading.ThreadState.Unstarted )
			{
				executeThread.Start();
			}
		}

		public virtual void Stop()
		{
			// The state change and the wake-up happen together, so the loop wakes and sees Abort
			// rather than waiting out its timeout.
			lock ( stateLock )
			{
				dispatcherState = TaskShared.GenericState.Abort;
				executeLoopLocker.Set();
			}
		}

		/// <summary>
		/// Returns the value after the change: from 3, IncTotalTasksCount returns 4 and
		/// DecTotalTasksCount returns 2.
		/// </summary>
		public int IncTotalTasksCount()
		{
			int res = 0;
			lock ( countLock )
			{
				res = totalTasksCount = totalTasksCount + 1;
			}
			return res;
		}

		public int DecTotalTasksCount()
		{
			int res = 0;
			lock ( countLock )
			{
				res = totalTasksCount = totalTasksCount - 1;
			}
			return res;
		}

		/// <summary>
		/// Non-blocking: WaitOne(0) claims the gate only if it is free. A claimed gate stays taken
		/// until ProgressInfoCallbackCompleted sets it after the callback runs. While a callback is
		/// outstanding, or the state is not Run, the request is silently ignored.
		/// </summary>
		public void AsyncCollectProgressInfo( object state, AsyncCallback asyncCallback )
		{
			if ( dispatcherState == TaskShared.GenericState.Run )
			{
				if ( progressInfoLocker.WaitOne( 0, false ) )
				{
					if ( !progressInfoRequested )
					{
						// The callback is in place before the flag, so the loop never sees the
						// request without it.
						progressInfoCallback = asyncCallback;
						progressInfoRequested = true;
					}
					else
					{
						// A request is already pending, so the gate is handed back without
						// replacing its callback.
						progressInfoLocker.Set();
					}
				}
			}
		}

		/// <summary>
		/// Runs on the loop thread and builds the snapshot there. It then runs the callback
		/// asynchronously through delegate BeginInvoke, and completion reopens the gate. The
		/// finally clears the request even if building the snapshot throws.
		/// </summary>
		private void InvokeProgressInfoCallback()
		{
			try
			{
				if ( progressInfoCallback != null )
				{
					AsyncProgressInfoResult asyncProgressInfoResult = new AsyncProgressInfoResult( GetProgressInfo() );
					progressInfoCallback.BeginInvoke( asyncProgressInfoResult, new AsyncCallback( ProgressInfoCallbackCompleted ), null );
				}
			}
			finally
			{
				progressInfoRequested = false;
				progressInfoCallback = null;
			}
		}

		private void ProgressInfoCallbackCompleted( IAsyncResult ar )
		{
			progressInfoLocker.Set();
		}

		/// <summary>
		/// Carries the progress snapshot as AsyncState and reports itself already complete with no
		/// wait handle, so a callback just reads AsyncState.
		/// </summary>
		public class AsyncProgressInfoResult : IAsyncResult
		{
			private object asyncState;

			public AsyncProgressInfoResult( object asyncState )
			{
				this.asyncState = asyncState;
			}

			public object AsyncState
			{
				get { return asyncState; }
			}

			public WaitHandle AsyncWaitHandle
			{
				get { return null; }
			}

			public bool CompletedSynchronously
			{
				get { return true; }
			}

			public bool IsCompleted
			{
				get { return true; }
			}
		}

		/// <summary>
		/// Refills and returns the same DispatcherProgressInfo instance each time, so a result from
		/// an earlier call changes on the next one. For each processor it locks ExecutionList and
		/// then QueueOutput and releases them in reverse order. Running tasks are marked IsExecuted
		/// and queued output is not.
		/// </summary>
		protected virtual DispatcherProgressInfo GetProgressInfo()
		{
			dispatcherProgressInfo.TaskProgressInfoList.Clear();
			foreach ( TaskProcessor taskProcessor in TaskProcessors.Values )
			{
				taskProcessor.ExecutionList.Lock();
				taskProcessor.QueueOutput.Lock();
				try
				{
					foreach ( Task task in taskProcessor.ExecutionList.List )
					{
						TaskProgressInfo taskProgressInfo = task.PrepareProgressInfo();
						taskProgressInfo.IsExecuted = true;
						dispatcherProgressInfo.TaskProgressInfoList.Add( taskProgressInfo );
					}

					foreach ( Task task in taskProcessor.QueueOutput.Queue )
					{
						TaskProgressInfo taskProgressInfo = task.PrepareProgressInfo();
						dispatcherProgressInfo.TaskProgressInfoList.Add( taskProgressInfo );
					}
				}
				finally
				{
					taskProcessor.QueueOutput.UnLock();
					taskProcessor.ExecutionList.UnLock();
				}
			}
			return dispatcherProgressInfo;
		}

		~TaskDispatcher()
		{
			Dispose( false );
		}

		/// <summary>
		/// Both the finalizer and Dispose close the three wait handles and null them, so a second
		/// call does nothing.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if ( progressInfoLocker != null )
			{
				progressInfoLocker.Close();
				progressInfoLocker = null;
			}

			if ( executeLoopFinished != null )
			{
				executeLoopFinished.Close();
				executeLoopFinished = null;
			}

			if ( executeLoopLocker != null )
			{
				executeLoopLocker.Close();
				executeLoopLocker = null;
			}
		}

		public void Dispose()
		{
			GC.SuppressFinalize( this );
			Dispose( true );
		}

		public void Close()
		{
	    Dispose();
		}
		
		/// <summary>
		/// Sets the worker maximum to twice the estimate while keeping the completion-port maximum,
		/// and sets both minimums to the estimate. For example, 4 gives a worker maximum of 8 and
		/// minimums of 4 and 4.
		/// </summary>
		protected static void ConfigureThreadPool( int estimatedWorkerThreads )
		{
			int maxWorkerThreads;
			int maxCompletionPortThreads;
			ThreadPool.GetMaxThreads( out maxWorkerThreads, out maxCompletionPortThreads );
			ThreadPool.SetMaxThreads( estimatedWorkerThreads*2, maxCompletionPortThreads );
			ThreadPool.SetMinThreads( estimatedWorkerThreads, estimatedWorkerThreads );
		}

		/// <summary>
		/// Logs the pool's minimum, maximum and currently available worker and completion-port
		/// thread counts, one pair per line.
		/// </summary>
		protected static void WriteThreadPoolStateToLog()
		{
			TaskLog.Message( "Thread pool state:" );
			TaskLog.BlockBegin();
			int minWorkerThreads;
			int minCompletionPortThreads;
			ThreadPool.GetMinThreads( out minWorkerThreads, out minCompletionPortThreads );
			TaskLog.Message( "minWorkerThreads: " + minWorkerThreads + " minCompletionPortThreads: " + minCompletionPortThreads );
			
			int maxWorkerThreads;
			int maxCompletionPortThreads;
			ThreadPool.GetMaxThreads( out maxWorkerThreads, out maxCompletionPortThreads );
			TaskLog.Message( "maxWorkerThreads: " + maxWorkerThreads + " maxCompletionPortThreads: " + maxCompletionPortThreads );
			
			int currentWorkerThreads;
			int currentCompletionPortThreads;
			ThreadPool.GetAvailableThreads( out currentWorkerThreads, out currentCompletionPortThreads );
			TaskLog.Message( "currentWorkerThreads: " + currentWorkerThreads + " currentCompletionPortThreads: " + currentCompletionPortThreads );
			TaskLog.BlockEnd();
		}
	}
}

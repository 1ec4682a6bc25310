/*
 * Runs one stage of a pipeline. A dedicated background thread moves tasks from QueueInput to
 * ExecutionList and hands them to the thread pool until MaxExecutingTasks are running. Each
 * finished task leaves ExecutionList, goes into QueueOutput and wakes both the dispatcher and the
 * loop. Start must precede any execution. Stop ends the loop but does not wait for tasks already
 * running.
 */
using System;
using System.Threading;

namespace Engine.MultiThreading
{
	/// <summary>
	/// One stage of a TaskDispatcher: tasks put into QueueInput run Execute on the thread pool, at
	/// most MaxExecutingTasks at a time, and then wait in QueueOutput for the dispatcher to pass
	/// them on.
	/// </summary>
	public abstract class TaskProcessor : IDisposable
	{
		private string name;
		/// <summary>
		/// Shared with the dispatcher; it is set after each finished task so the dispatcher
		/// collects from QueueOutput.
		/// </summary>
		private AutoResetEvent dispatcherLoopLocker;
		/// <summary>
		/// Wakes the loop on new input, on a freed slot, or on Stop.
		/// </summary>
		private AutoResetEvent inputLocker = new AutoResetEvent( false );
		/// <summary>
		/// Starts signaled, so waiting on ExecuteLoopFinished before Start returns immediately.
		/// </summary>
		private ManualResetEvent executeLoopFinished = new ManualResetEvent( true );
		private Thread executeThread;
		private volatile bool run;

		public int MaxExecutingTasks = 1;
		public TaskQueue<Task> QueueInput = new TaskQueue<Task>();
		public TaskQueue<Task> QueueOutput = new TaskQueue<Task>();
		public TaskList<Task> ExecutionList = new TaskList<Task>();

		public TaskProcessor( string stateName, AutoResetEvent dispatcherLoopLocker )
		{
			name = stateName;
			this.dispatcherLoopLocker = dispatcherLoopLocker;
		}

		public string Name
		{
			get { return name; }
		}

		public WaitHandle ExecuteLoopFinished
		{
			get { return executeLoopFinished; }
		}

		protected abstract void Execute( Task task );

		public void AddTask( Task task )
		{
			QueueInput.SafeEnqueue( task );
			inputLocker.Set();
		}

		public void Start()
		{
			run = true;
			executeLoopFinished.Reset();
			executeThread = new Thread( ExecuteLoop );
			executeThread.IsBackground = true;
			executeThread.Start();
		}

		public void Stop()
		{
			run = false;
			inputLocker.Set();
		}

		private void ExecuteLoop()
		{
			try
			{
				while ( run )
				{
					// Fills only the free slots, e.g. with MaxExecutingTasks 2, one task running
					// and three queued, one task is dequeued and the loop then waits.
					while ( run && QueueInput.SafeCount() > 0 && ExecutionList.SafeCount() < MaxExecutingTasks )
					{
						Task task = QueueInput.SafeDequeue();
						ExecutionList.SafeAdd( task );
						ThreadPool.QueueUserWorkItem( ExecuteTask, task );
					}
					// The timeout bounds the delay at WaitTimeDefault if a signal is missed.
					inputLocker.WaitOne( TaskShared.WaitTimeDefault, false );
				}
			}
			catch ( Exception ex )
			{
				TaskLog.Exception( ex );
			}
			finally
			{
				executeLoopFinished.Set();
			}
		}

		private void ExecuteTask( object state )
		{
			Task task = ( Task )state;
			try
			{
				Execute( task );
			}
			catch ( Exception ex )
			{
				TaskLog.Exception( ex );
			}
			finally
			{
				// The task is removed before inputLocker is set, so the woken loop counts the slot
				// as free.
				ExecutionList.Lock();
				try
				{
					ExecutionList.List.Remove( task );
				}
				finally
				{
					ExecutionList.UnLock();
				}
				QueueOutput.SafeEnqueue( task );
				dispatcherLoopLocker.Set();
				inputLocker.Set();
			}
		}

		public void Dispose()
		{
			Stop();
		}
	}
}

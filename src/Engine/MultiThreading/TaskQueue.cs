/*
 * Guards a Queue<T> with the same AutoResetEvent scheme as TaskList: the event starts signalled,
 * Lock waits for it and UnLock sets it, so there is one holder at a time. Each Safe method wraps
 * one queue operation; the raw Queue property needs Lock and UnLock around it. Name is a free
 * label, empty by default.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading
{
    public class TaskQueue<T>:IDisposable
    {
        public static int WaitTime=TaskShared.LockWaitTime;
        public string Name;
        Queue<T> m_queue;
        public Queue<T> Queue
        {
            get { return m_queue; }

        }
        AutoResetEvent m_lock;

        public TaskQueue()
        {
            Name = string.Empty;
            m_queue = new Queue<T>();
            m_lock = new AutoResetEvent(true);
        }

        public void SafeEnqueue(T task)
        {
            Lock();
            try
            {
                m_queue.Enqueue(task);
            }
            finally
            {
                UnLock();
            }
        }
        public T SafeDequeue()
        {
            T task = default(T);
            Lock();
            try
            {

                // Queue<T>.Dequeue throws InvalidOperationException when empty, and the finally
                // still releases the lock. A SafeCount check made beforehand is not held under
                // this lock, so another thread may empty the queue in between.
                task = m_queue.Dequeue();
            }
            finally
            {
                UnLock();
            }
            return task;

        }
        public int SafeCount()
        {
            int count=0;
            Lock();
            try
            {

                count = m_queue.Count;
            }
            finally
            {
                UnLock();
            }
            return count;
        }
        public void SafeClear()
        {
            Lock();
            try
            {

                m_queue.Clear();
            }
            finally
            {
                UnLock();
            }
        }
        public void Lock()
        {

            int LockErrorCounter = 0;
            // Each failed wait lasts TaskShared.LockWaitTime ms and increments LockErrorCounter.
            // The loop has no limit, and the counter stays local to this call.
            while( !m_lock.WaitOne(TaskShared.LockWaitTime,false)) 
            {
              LockErrorCounter++;
            }
        }
        public void UnLock()
        {
            m_lock.Set();

        }
        #region IDisposable Members

        ~TaskQueue()
        {
            Dispose(false);
        }
        private void Dispose(bool disposing)
        {
            // The guard allows Dispose and the finalizer to both run; afterwards the queue must
            // not be locked again.
            if (m_lock != null)
            {
                m_lock.Close();
                m_lock = null;
            }

        }
        /// <summary>
        /// Disposes of the resources.
        /// </summary>
        public void Dispose()
        {
            // no need for further finalization
            GC.SuppressFinalize(this);
            // call the real cleanup function
            Dispose(true);
        }
        /// <summary>
        /// Closes this instance of the <see cref="TaskQueue{T}"/> class, which calls <see cref="Dispose()"/> to free resources.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        #endregion

    }
}

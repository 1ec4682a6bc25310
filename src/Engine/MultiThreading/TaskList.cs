/*
 * Wraps a List<T> with a lock built on an AutoResetEvent that starts signalled, so one caller at a
 * time passes Lock until UnLock signals it again. The Safe methods take and release the lock
 * around a single operation; callers using List directly must bracket it with Lock and UnLock
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Engine.MultiThreading
{
    public class TaskList<T>:IDisposable
    {
        public static int WaitTime=TaskShared.LockWaitTime;
        List<T> m_list;
        public List<T> List
        {
            get { return m_list; }

        }
        AutoResetEvent m_lock;

        public TaskList()
        {
            m_list = new List<T>();
            m_lock = new AutoResetEvent(true);
        }

        public void SafeAdd(T task)
        {
            Lock();
            try
            {
                m_list.Add(task);
            }
            finally
            {
                UnLock();
            }
        }
        public int SafeCount()
        {
            int count=0;
            Lock();
            try
            {

                count = m_list.Count;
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

                m_list.Clear();
            }
            finally
            {
                UnLock();
            }
        }
        public void Lock()
        {
            // Retries in slices of TaskShared.LockWaitTime milliseconds, so it waits without
            // limit. The event has no owning thread: a second Lock on the thread already holding
            // it blocks forever, and any thread may call UnLock.
            while( !m_lock.WaitOne(TaskShared.LockWaitTime,false)) 
            {
              
            }
        }
        public void UnLock()
        {
            m_lock.Set();

        }
        #region IDisposable Members

        ~TaskList()
        {
            Dispose(false);
        }
        private void Dispose(bool disposing)
        {
            // The null check lets Dispose and the finalizer both run without closing twice;
            // afterwards Lock and UnLock must not be used.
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
        /// Closes this instance of the <see cref="TaskList{T}"/> class, which calls <see cref="Dispose()"/> to free resources.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        #endregion

    }
}

/*
 * Runs a delegate on the user-interface thread when called from another thread, or directly
 * otherwise, and logs any exception instead of throwing it.
 */
using System;
using System.ComponentModel;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public static class GUIInvoker
    {
        static int _GUIManagedThreadId = 0;
        public static int GUIManagedThreadId { get { return _GUIManagedThreadId; } set { _GUIManagedThreadId = value; } }

        static GUIInvoker()
        {
            LicenseManager.Validate(typeof(GUIInvoker));
        }

        public static void Invoke(ISynchronizeInvoke synchronizeInvokeObject, Delegate method, params Object[] args)
        {
            try
            {
                // An id of 0 means no UI thread was recorded, so the delegate runs on the caller's
                // thread; ISynchronizeInvoke.Invoke blocks until the UI thread has run it.
                if (GUIManagedThreadId != 0)
                {
                    if (System.Threading.Thread.CurrentThread.ManagedThreadId != GUIManagedThreadId)
                        synchronizeInvokeObject.Invoke(method, args);
                    else
                        method.DynamicInvoke(args);
                }
                else
                {
                    method.DynamicInvoke(args);
                }
            }
            catch (Exception ex)
            {
                TaskLog.Exception(ex);
            }
        }
    }
}

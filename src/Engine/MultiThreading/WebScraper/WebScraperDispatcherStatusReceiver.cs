/*
 * Receives dispatcher status snapshots and rebuilds their map of processing items for display. It
 * stamps the end of the processing interval with the current time and keys each task by its
 * redirected URL, or by its original URL when the redirect is empty. The snapshot then goes to the
 * GUI object, as do the start, finish and abort events.
 */
using System;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.WebScraper.Override;

namespace Engine.MultiThreading.WebScraper
{
    public class WebScraperDispatcherStatusReceiver : IDispatcherStatusReceiver
    {
        IDispatcherStatusReceiverGUI _guiObject = null;

        public WebScraperDispatcherStatusReceiver(IDispatcherStatusReceiverGUI guiObject)
        {
            _guiObject = guiObject;
        }

        #region IDispatcherStatusReceiver Members

        public void OnBeforeStart(object sender, EventArgs e)
        {
            _guiObject.OnBeforeStart(e as ProgressInfoEventArgs);
        }

        public void OnAfterFinish(object sender, EventArgs e)
        {
            _guiObject.OnAfterFinish(e as ProgressInfoEventArgs);
        }

        public void OnAfterAbort(object sender, EventArgs e)
        {
            _guiObject.OnAfterAbort(e as ProgressInfoEventArgs);
        }

        public void OnGetStatusInfo(DispatcherProgressInfo statusInfo)
        {
            // The cast is outside the try, so a status of another type throws to the caller
            // instead of being logged.
            WebScraperDispatcherStatusInfo webStatusInfo = (WebScraperDispatcherStatusInfo)statusInfo;

            try
            {
                webStatusInfo.ProcessingTimeInterval.End = DateTime.Now;
                webStatusInfo.ProcessingItems.Clear();

                foreach (WebScraperTaskStatusInfo taskInfo in webStatusInfo.TaskProgressInfoList)
                {
                    var url = taskInfo.RedirectedUrl;
                    if (url == String.Empty)
                    {
                        url = taskInfo.Url;
                    }

                    // When several tasks share a URL, the first one in TaskProgressInfoList is kept.
                    if (!webStatusInfo.ProcessingItems.ContainsKey(url))
                    {
                        webStatusInfo.ProcessingItems.Add(url, taskInfo);
                    }
                }

                _guiObject.ShowProgressInfo(webStatusInfo);
            }
            catch (Exception caught)
            {
                // Failures while rebuilding are logged and not rethrown, so the map may be left
                // partly filled.
                TaskLog.Exception(caught);
            }
        }
        #endregion
    }
}

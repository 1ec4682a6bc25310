/*
 * Wraps one page download as a task whose WebPageData holds a downloader with the request,
 * response and body-file details. PrepareProgressInfo copies those details into a
 * WebScraperTaskStatusInfo snapshot for display, including a percent estimated from elapsed
 * connect time against the request timeout. Close releases the downloader and records the host's
 * request and download time with HTTPUtils when site activity tracking is on. It can also write a
 * debug copy of the body, then deletes the body file unless the behaviour settings keep it.
 * Disposing calls Close and then clears data, so a second dispose returns at once.
 */
using System;
using System.Data.Sql;
using System.IO;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Web.Model.Requester;
using System.IO.Compression;
using System.Text;

namespace Engine.MultiThreading.WebScraper.Override
{
	public class WebPageTask : Task, Storage.IPersistableEntity
	{
		/// <summary>
		/// Static, so it applies to every task in the process; assigning this field directly skips
		/// the statistics switch that the IsDebug setter also flips.
		/// </summary>
		public static bool isDebug;

		public static bool IsDebug
		{
			get { return isDebug; }
			set
			{
				isDebug = value;
				// Debug mode and HTTPUtils statistics collection are switched on and off together.
				HTTPUtils.IsCollectStatistics = value;
			}
		}
		/// <summary>
		/// Each task gets a freshly generated unique name, and the parent name ties it to the task
		/// that spawned it.
		/// </summary>
		public WebPageTask(string parentUniqueName)
			: base(TaskUtils.GenerateUniqueName(), parentUniqueName)
		{
			data = new WebPageData();
		}

		public override TaskProgressInfo PrepareProgressInfo()
		{
			WebScraperTaskStatusInfo taskStatusInfo = new WebScraperTaskStatusInfo();

			IWebPageData webPageData = Data as IWebPageData;

			// Address, title, level and size fields are only copied once request info exists.
			if (webPageData.WebPageInfo.Downloader.RequestInfo != null)
			{
				taskStatusInfo.Url = webPageData.WebPageInfo.Downloader.RequestInfo.URL;

				// Without a redirect the original URL is shown as the redirected one, so that
				// column is never left empty for a started request.
				if (webPageData.WebPageInfo.Downloader.RequestInfo.RedirectedURL != String.Empty)
				{
					taskStatusInfo.RedirectedUrl = webPageData.WebPageInfo.Downloader.RequestInfo.RedirectedURL;
				}
				else
				{
					taskStatusInfo.RedirectedUrl = webPageData.WebPageInfo.Downloader.RequestInfo.URL;
				}

				taskStatusInfo.Title = webPageData.WebPageInfo.Downloader.Title;

				taskStatusInfo.Level = webPageData.WebPageInfo.Downloader.RequestInfo.Level;

				taskStatusInfo.UrlSize = webPageData.WebPageInfo.Downloader.Size;

				taskStatusInfo.DownloadedSize = webPageData.WebPageInfo.Downloader.DownloadedSize;
			}

			taskStatusInfo.StateDescription = webPageData.WebPageInfo.StateDescription;

			taskStatusInfo.Percent = 0;

			if (webPageData.WebPageInfo.Downloader.Request != null)
			{
				// A percent is only estimated while the state is Connecting and a start time is
				// known; otherwise it stays 0.
				if (webPageData.WebPageInfo.Downloader.RequestInfo.RequestStarted.HasValue &&
					taskStatusInfo.StateDescription == HttpStatusCode.Connecting)
				{
					TimeSpan timeSpan = DateTime.Now - webPageData.WebPageInfo.Downloader.RequestInfo.RequestStarted.Value;
					// Timeout is in milliseconds and is converted with integer division, so 1500
					// becomes 1 second.
					int timeout = webPageData.WebPageInfo.Downloader.Request.Timeout / 1000;
					// Example: a 30000 ms timeout gives 30 s; after 12 s this is 40, and after 45
					// s it is 150, clamped to 100 below.
					int percent = (int)((timeSpan.TotalSeconds / (double)timeout) * 100);
					bool isOverflow = percent > 100;
					if (isOverflow) percent = 100;
					if (percent > 0)
					{
						taskStatusInfo.Percent = percent;
					}
				}

				// proxy
				System.Net.WebProxy proxy = webPageData.WebPageInfo.Downloader.Request.Proxy as System.Net.WebProxy;

				// Only a WebProxy instance yields a name, written as host:port.
				if (proxy != null)
				{
					taskStatusInfo.ProxyName = String.Format("{0}:{1}", proxy.Address.Host, proxy.Address.Port);
				}
			}

			// These fields are copied whatever the connection state.
			taskStatusInfo.TaskUniqueName = base.UniqueName;
			taskStatusInfo.ParentTaskUniqueName = base.ParentUniqueName;
			taskStatusInfo.ReferrerUrl = webPageData.WebPageInfo.Downloader.RequestInfo != null ? webPageData.WebPageInfo.Downloader.RequestInfo.Referer : String.Empty;
			taskStatusInfo.ErrorMessage = webPageData.WebPageInfo.ErrorMessage;
			taskStatusInfo.BodyFileName = webPageData.WebPageInfo.Downloader.FileName;
			taskStatusInfo.BodyCharacterSet = webPageData.WebPageInfo.Downloader.CharacterSet;
			taskStatusInfo.LastModified = webPageData.WebPageInfo.Downloader.LastModified;
			taskStatusInfo.Date = webPageData.WebPageInfo.Downloader.Date;
			taskStatusInfo.Expires = webPageData.WebPageInfo.Downloader.Expires;
			taskStatusInfo.IsSaveCookie = webPageData.WebPageInfo.Downloader.IsSaveCookie;
			taskStatusInfo.IsXml = webPageData.WebPageInfo.Downloader.IsXml;
			taskStatusInfo.ResponseTime = webPageData.WebPageInfo.Downloader.ResponseTime;

			return taskStatusInfo;
		}

		/// <summary>
		/// Closes the downloader for this task's unique name and swallows any error; unlike Close
		/// it records no site activity and leaves the body file alone.
		/// </summary>
		public void MarkAsPersisted()
		{
			IWebPageData webPageData = Data as IWebPageData;

			if (webPageData == null) return;

			// dispose request data
			try
			{
				webPageData.WebPageInfo.Downloader.Close(UniqueName);
			}
			catch
			{
			}
		}
		protected override void Disposing()
		{
			// A null data field means the task was already disposed, which makes repeat calls
			// harmless.
			if (data == null) return;

			// Close must run before data is cleared, because it reads everything through Data.
			Close();

			data = null;

			base.Disposing();
		}

		public override void Close()
		{
			IWebPageData webPageData = Data as IWebPageData;

			if (webPageData == null)
			{
				return;
			}

			// Any failure while closing is swallowed, so disposal always continues.
			try
			{


				webPageData.WebPageInfo.Downloader.Close(UniqueName);

				// if site activity is less than max time
				// then add host info to protect from banning without reason
				if (HTTPUtils.MAX_SITE_ACTIVITY_TIME > 0)
				{
					// The site activity time is the request interval plus the download interval,
					// e.g. 2 s + 3 s = 5 s.
					TimeSpan timeSpan = webPageData.WebPageInfo.Downloader.RequestInterval.Interval.Add(webPageData.WebPageInfo.Downloader.DownloadInterval.Interval);
					// The redirected host is credited when there is one, otherwise the original
					// host.
					HTTPUtils.AddSiteActivityHost(webPageData.WebPageInfo.Downloader.RequestInfo.RedirectedHost != String.Empty ? webPageData.WebPageInfo.Downloader.RequestInfo.RedirectedHost :
						webPageData.WebPageInfo.Downloader.RequestInfo.Host, timeSpan);
				}

				// Write request info followed by the downloaded body to a debug copy of the file
				if (webPageData.WebPageInfo.Downloader.BodyUniqueName != String.Empty)
				{
					if (webPageData.WebPageInfo.Downloader.FileName != String.Empty)
					{
						// In debug mode the URL header and the whole body are written to the body
						// file name plus ".txt"; the writer's buffer is sized to body length plus
						// header length, and failures are logged without stopping the deletion
						// below.
						if (IsDebug)
						{
							if (File.Exists(webPageData.WebPageInfo.Downloader.FileName))
							{
								try
								{
									using (StreamReader sr = new StreamReader(webPageData.WebPageInfo.Downloader.FileName, new UTF8Encoding(false)))
									{
										string header = String.Format("URL: {0}" + Environment.NewLine +
												"REDIRECTED: {1}" + Environment.NewLine +
												"REFERRER: {2}" + Environment.NewLine + Environment.NewLine,
												webPageData.WebPageInfo.Downloader.RequestInfo.URL,
												webPageData.WebPageInfo.Downloader.RequestInfo.RedirectedURL,
												webPageData.WebPageInfo.Downloader.RequestInfo.Referer);

										using (StreamWriter sw = new StreamWriter(webPageData.WebPageInfo.Downloader.FileName + ".txt", false,
											new UTF8Encoding(false), (int)sr.BaseStream.Length + header.Length))
										{
											sw.Write(header + sr.ReadToEnd());
										}
									}
								}
								catch (Exception ex)
								{
									TaskLog.Exception(ex);
								}
							}
						}

						try
						{
							// delete downloaded file
							if (!(EngineGlobal.Behaviour.ShouldNonDeleteBodyFile &&
								webPageData.WebPageInfo.StateDescription != HttpStatusCode.Done &&
								webPageData.WebPageInfo.StateDescription != HttpStatusCode.Matched) ||
								webPageData.WebPageInfo.StateDescription == HttpStatusCode.Filtered)
							{
								// Deleted when keeping is off, when the state is Done or Matched,
								// or when the state is Filtered; a body is kept only if keeping is
								// on and the state is none of those three.
								File.Delete(webPageData.WebPageInfo.Downloader.FileName);
							}
						} 
						catch
						{
						}
					}
				}

			}
			catch
			{
			}
		}
	}
}

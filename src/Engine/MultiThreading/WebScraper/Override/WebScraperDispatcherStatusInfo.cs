/*
 * The dispatcher's status snapshot as the scraper shows it: task counts, times, downloaded bytes,
 * the processing items by URL (WebScraperDispatcherStatusReceiver fills them) and the speed sample.
 */
using System;
using System.Collections.Generic;
using Engine.MultiThreading.Web.Model.Requester;

namespace Engine.MultiThreading.WebScraper.Override
{
	public class WebScraperDispatcherStatusInfo : DispatcherProgressInfo
	{
		public int TotalTasksCount;
		public int CurrentTasksCount;
		public TimeInterval ProcessingTimeInterval = new TimeInterval();
		public TimeSpan PausedTime;
		public long DownloadedSize;
		public Dictionary<string, WebScraperTaskStatusInfo> ProcessingItems = new Dictionary<string, WebScraperTaskStatusInfo>();
		/// <summary>
		/// Null until something is downloaded.
		/// </summary>
		public TimeInterval DownloadedTimeInterval;
		public SpeedSample SpeedSample = new SpeedSample();
	}
}

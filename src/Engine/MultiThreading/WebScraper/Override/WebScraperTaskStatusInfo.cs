/*
 * Holds a snapshot of one page task's state for display: WebPageTask fills the public fields, Init
 * resets them to empty defaults, and Clone hands out a shallow copy.
 */
using System;
using System.Collections.Generic;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper.Override
{
	public class WebScraperTaskStatusInfo : TaskProgressInfo, ICloneable
	{
		public string Url;
		public string Title;
		public string RedirectedUrl;
		public int	  Level;
		public string TaskUniqueName;
		public string ParentTaskUniqueName;
		public string ReferrerUrl;
		public string StateDescription;
		public int	   Percent;
		public string ProxyName;
		public long	  UrlSize;
		public long DownloadedSize;
		public string BodyFileName;
		public string BodyCharacterSet;
		public bool IsSaveCookie;
		public bool IsXml;

		public string Date;

		public string Expires;
		public string LastModified;

		public TimeSpan ResponseTime;

		public string ErrorMessage;

		/// <summary>
		/// Only this class can replace the dictionary; Init leaves it as it is.
		/// </summary>
		public Dictionary<string, List<HashAndValue>> ParsedData { get; private set; }

		public override void Init()
		{
			Url = String.Empty;
			Title = String.Empty;
			Level = 0;
			RedirectedUrl = String.Empty;
			TaskUniqueName = String.Empty;
			ParentTaskUniqueName = String.Empty;
			ReferrerUrl = String.Empty;
			StateDescription = String.Empty;
			// Size resets to -1 rather than 0, so a reset entry can be told apart from a
			// zero-length body.
			UrlSize = -1;
			DownloadedSize = 0;
			Percent = 0;
			ProxyName = String.Empty;
			ErrorMessage = String.Empty;
			BodyFileName = String.Empty;
			BodyCharacterSet = String.Empty;
			IsSaveCookie = false;
			IsXml = false;
			Date = String.Empty;
			Expires = String.Empty;
			LastModified = String.Empty;
			// MinValue rather than zero, so a reset entry can be told apart from a measured
			// response time.
			ResponseTime = TimeSpan.MinValue;
		}

		public object Clone()
		{
			// MemberwiseClone is shallow: strings and value fields are copied, but the ParsedData
			// dictionary is shared between the clone and the original.
			return this.MemberwiseClone();
		}
	}
}

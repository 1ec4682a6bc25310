/*
 * The settings a session has, with the value each starts with; WebScraperEngine.InitSessionData
 * gives a session the ones it has not set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.Search;
using SettingNames = Engine.MultiThreading.WebScraper.Consts.SessionSettingNames;

namespace Engine.MultiThreading.WebScraper
{
	public static class SessionSettingTable
	{
		/// <summary>
		/// Every key of Consts.SessionSettingNames.
		/// </summary>
		public static readonly string[] Names = typeof(SettingNames).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => f.IsLiteral).Select(f => (string)f.GetRawConstantValue()).ToArray();

		public static TaskSettings PersistentTable
		{
			get
			{
				TaskSettings table = new TaskSettings();
				// Every name except DataTree starts as an empty string. DataTree is left out so
				// the table has no such key, and Start then builds the tree because Settings lacks
				// it.
				foreach (string name in Names.Where(n => n != SettingNames.DataTree))
				{
					table[name] = string.Empty;
				}
				// This pass must run after the empty-string pass. Otherwise the "Is" flags would
				// stay strings and the (bool) casts in the run would fail.
				foreach (string name in Names.Where(n => n.StartsWith("Is")))
				{
					table[name] = false;
				}
				// The values below overwrite the blanket defaults above; IsSearchEmail, for
				// example, is set to false first and then to true.
				table[SettingNames.SessionId] = 0;
				table[SettingNames.SessionGroup] = "Default";
				table[SettingNames.UserAgent] = "Mozilla/5.0 (Windows NT 10.0; Win64; x64)";
				table[SettingNames.UrlDepth] = Consts.UrlDepth.Clone;
				table[SettingNames.UrlDepthType] = Consts.UrlDepthType.LocalPagesOnly;
				// The page count applies only when IsFixedNumberOfPages is true. With it on,
				// Schedule stops adding pages once 100 have been scheduled.
				table[SettingNames.FixedNumberOfPages] = 100;
				table[SettingNames.FixedNumberOfPagesProcessed] = 0;
				table[SettingNames.ActiveAddin] = null;
				// PrepareSources casts these indexes with (int), so they must stay int values; the
				// file positions are read through Convert.ToInt64.
				table[SettingNames.CurrentSearchEngineIndex] = -1;
				table[SettingNames.CurrentKeywordIndexForSearchEngines] = -1;
				table[SettingNames.CurrentUrlListIndex] = -1;
				table[SettingNames.UrlListCurrentFilePosition] = 0L;
				table[SettingNames.UrlListNextFilePosition] = 0L;
				table[SettingNames.UrlFilter] = new UrlFilter();
				table[SettingNames.EmailFilter] = new EmailFilter();
				table[SettingNames.FaxPhoneFilter] = new FaxPhoneFilter();
				table[SettingNames.IsSearchEmail] = true;
				table[SettingNames.SearchCustomDataCollection] = new SearchCustomDataCollection();
				// OpenResults writes UTF-8 only for this value and Unicode for any other.
				table[SettingNames.CSVEncoding] = Consts.ResultCSVEncoding.UTF8;
				table[SettingNames.ConnectionSpeed] = Consts.ConnectionSpeed.Mb1;
				// Start clamps the downloader count with Math.Max(1, ...), so zero or a negative
				// value still gives one download thread.
				table[SettingNames.CustomThreadsRequester] = Consts.MaxThreadsRequester;
				table[SettingNames.CustomThreadsDownloader] = Consts.MaxThreadsDownloader;
				table[SettingNames.CustomThreadsParser] = Consts.MaxThreadsParser;
				table[SettingNames.CustomDownloaderBufferSize] = 65536;
				return table;
			}
		}
	}

	public static class WSEResources
	{
		public const string ResultsFolderName = "Results";
	}
}

/*
 * Runs a session: its pages are WebPageTasks that the Download processor fetches on the thread
 * pool; PassToNextProcessor, on the dispatcher's thread, reads each page, stores what the data tree
 * finds in it (unique per kind of data, in the result file too) and schedules the links the depth,
 * the depth type, the URL filter and the page count allow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkCredential = System.Net.NetworkCredential;
using WebUtility = System.Net.WebUtility;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Engine.MultiThreading.Abstract;
using Engine.MultiThreading.Web;
using Engine.MultiThreading.Web.Model.Proxy;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper.Batch;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.Override;
using Engine.MultiThreading.WebScraper.Search;
using Keywords;
using LineReader;
using WDEPro.Addin.Common;
using WDEPro.Addin.Common.Model;
using WDEPro.Addin.Common.Model.Abstract;
using Names = Engine.MultiThreading.WebScraper.Consts.SessionSettingNames;

namespace Engine.MultiThreading.WebScraper
{
	public partial class WebScraperEngine : IStatusPort
	{
		private const string DownloadState = "Download";

		private readonly WebScraperDispatcherStatusInfo statusInfo = new WebScraperDispatcherStatusInfo();
		private readonly HashSet<string> scheduledUrls = new HashSet<string>();
		private readonly List<string> stopUrls = new List<string>();
		private readonly List<string> stopSites = new List<string>();
		private Dictionary<string, ResultsStorableDataTable> results;
		private StreamWriter resultWriter;
		private List<ParsedText> dataTree;
		private UrlFilter urlFilter;
		private string startHost;
		private string cookie;
		private int maxDepth;
		private Consts.UrlDepthType depthType;
		private List<ProxyServer> proxies;
		private int proxyIndex;
		private int scheduledCount;
		/// <summary>
		/// The search engines' or the add-in's emitter of a session that uses them; it judges the
		/// pages and links the run reads.
		/// </summary>
		private ISearchEngineUrlEmitter urlEmitter;
		private Timer progressTimer;

		public int TaskSavedStatesInPercents { get { return 100; } }
		public int TaskLoadedStatesInPercents { get { return 100; } }
		public ITaskRouter TaskRouter { get; set; }
		public IDispatcherStatusReceiver DispatcherStatusReceiver { get; set; }

		/// <summary>
		/// Where the progress of batch sessions goes, and whether they use the proxy list; the engine
		/// running one is BatchEngine.
		/// </summary>
		public static IDispatcherStatusReceiver BatchStatusReceiver;
		public static bool IsBatchUseProxyServers;
		public static WebScraperEngine BatchEngine { get; private set; }
		private BatchSession batchSession;

		/// <summary>
		/// Names of the kinds of data the run found, with their values in the order found.
		/// </summary>
		public Dictionary<string, List<string>> FoundData { get; private set; }

		/// <summary>
		/// Checks the session, stores it and starts downloading its first pages; the run ends by
		/// itself when no page is left, or by Stop.
		/// </summary>
		public override void Start()
		{
			InitSessionData();
			if (!Settings.Contains(Names.DataTree) || Settings[Names.DataTree] == null)
			{
				Settings[Names.DataTree] = BuildDataTree();
			}
			CheckSession();
			if ((string)Settings[Names.SessionGuid] == string.Empty)
			{
				Settings[Names.SessionGuid] = Guid.NewGuid().ToString();
			}
			if (TaskProcessors.Count == 0)
			{
				AddProcessor(DownloadState, typeof(DownloadProcessor));
				OnBeforeStart += (sender, e) => { if (DispatcherStatusReceiver != null) DispatcherStatusReceiver.OnBeforeStart(sender, e); };
				OnAfterFinish += (sender, e) => FinishRun(sender, e, false);
				OnAfterAbort += (sender, e) => FinishRun(sender, e, true);
			}
			DownloadProcessor processor = (DownloadProcessor)TaskProcessors[DownloadState];
			processor.Engine = this;
			processor.MaxExecutingTasks = Math.Max(1, (int)Settings[Names.CustomThreadsDownloader]);
			dispatcherProgressInfo = statusInfo;
			statusInfo.ProcessingTimeInterval.Begin = statusInfo.ProcessingTimeInterval.End = DateTime.Now;
			SaveSession();
			OpenResults();
			PrepareSources();
			progressTimer = new Timer(state => AsyncCollectProgressInfo(this, ProgressInfoCollected), null, 0, TaskShared.ProgressInfoPeriod);
			base.Start();
		}

		/// <summary>
		/// Handles BatchSessions.OnNextSessionMustStarted: runs the batch session file it is handed
		/// (none, when the batch is over) in a new engine.
		/// </summary>
		public static void RunBatchSession(object sender, EventArgs e)
		{
			BatchEngine = null;
			BatchSession session = sender as BatchSession;
			if (session != null)
			{
				WebScraperEngine engine = new WebScraperEngine(true);
				engine.SetXml(File.ReadAllText(session.FileName));
				engine.Settings[Names.SessionGuid] = NewSessionGuid((string)engine.Settings[Names.SessionGuid]);
				engine.Settings[Names.IsUseProxyServers] = IsBatchUseProxyServers;
				engine.batchSession = session;
				engine.DispatcherStatusReceiver = BatchStatusReceiver;
				BatchEngine = engine;
				engine.Start();
			}
		}

		/// <summary>
		/// Keeps the page from being downloaded, if it has not been yet.
		/// </summary>
		public void AddUrlToStopList(string url)
		{
			lock (stopUrls) stopUrls.Add(url);
		}

		/// <summary>
		/// Keeps the pages of the site from being downloaded.
		/// </summary>
		public void AddSiteToStopList(string host)
		{
			lock (stopSites) stopSites.Add(host.ToLower());
		}

		private bool IsStopped(string url)
		{
			lock (stopUrls) lock (stopSites)
			{
				return stopUrls.Contains(url) || stopSites.Contains(HTTPUtils.GetHost(url));
			}
		}

		/// <summary>
		/// Throws, naming the field in quotes, when the session lacks what its source needs.
		/// </summary>
		private void CheckSession()
		{
			if (((string)Settings[Names.SessionTitle]).Trim() == string.Empty)
			{
				throw new Exception("The field 'Session Name' is empty.");
			}
			if ((bool)Settings[Names.IsUseUrlList])
			{
				if (!File.Exists((string)Settings[Names.UrlListFile]))
				{
					throw new Exception("The file of the field 'Url List' does not exist.");
				}
			}
			else if ((bool)Settings[Names.IsUseSearchEngines] || (bool)Settings[Names.IsUseAddins])
			{
				if ((bool)Settings[Names.IsUseSearchEngines] && ((string)Settings[Names.KeywordsForSearchEngines]).Trim() == string.Empty)
				{
					throw new Exception("The field 'Keywords' is empty.");
				}
			}
			else if (!Uri.IsWellFormedUriString(PureUrl((string)Settings[Names.StartUrl]), UriKind.Absolute))
			{
				throw new Exception("The field 'Start Url' holds no address.");
			}
		}

		private static string PureUrl(string url)
		{
			string pureUrl = url, urlCookie = string.Empty;
			HTTPUtils.ExtractCookieFromURL(url, ref pureUrl, ref urlCookie);
			return pureUrl;
		}

		/// <summary>
		/// A table per kind of data in the storage folder, and the result file when the session
		/// writes one.
		/// </summary>
		private void OpenResults()
		{
			dataTree = (List<ParsedText>)Settings[Names.DataTree];
			results = new Dictionary<string, ResultsStorableDataTable>();
			FoundData = new Dictionary<string, List<string>>();
			if ((bool)Settings[Names.IsEnabledWriteToResultFile])
			{
				string file = Path.Combine(GetResultFolderIncludeSessionGroup((string)Settings[Names.SessionGroup]), (string)Settings[Names.ResultFileName] + ".csv");
				bool isNew = !File.Exists(file);
				Encoding encoding = (Consts.ResultCSVEncoding)Settings[Names.CSVEncoding] == Consts.ResultCSVEncoding.UTF8 ? Encoding.UTF8 : Encoding.Unicode;
				resultWriter = new StreamWriter(file, true, encoding);
				if (isNew)
				{
					WriteResultLine("Data", "Value", "Url", "Domain", "Title");
				}
			}
		}

		/// <summary>
		/// Writes what the run found to a CSV file, a line per value with its kind of data.
		/// </summary>
		public void ExportResults(string fileName)
		{
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				writer.WriteLine("\"Data\",\"Value\"");
				foreach (KeyValuePair<string, List<string>> found in FoundData)
				{
					foreach (string value in found.Value)
					{
						writer.WriteLine("\"" + found.Key + "\",\"" + value.Replace("\"", "\"\"") + "\"");
					}
				}
			}
		}

		private void WriteResultLine(string kind, string value, string url, string domain, string title)
		{
			List<string> fields = new List<string>();
			if ((bool)Settings[Names.IsIncludeUrlsInResults]) fields.Add(url);
			if ((bool)Settings[Names.IsIncludeDomainsInResults]) fields.Add(domain);
			if ((bool)Settings[Names.IsIncludeTitlesInResults]) fields.Add(title);
			fields.Add(kind);
			fields.Add(value);
			resultWriter.WriteLine(string.Join(",", fields.Select(f => "\"" + f.Replace("\"", "\"\"") + "\"")));
			resultWriter.Flush();
		}

		/// <summary>
		/// Schedules the first pages: the start URL, the URL list's lines, or the search engines'
		/// URLs for the keywords; and the proxies when the session uses them.
		/// </summary>
		private void PrepareSources()
		{
			urlFilter = (UrlFilter)Settings[Names.UrlFilter];
			urlFilter.Init();
			depthType = (Consts.UrlDepthType)Settings[Names.UrlDepthType];
			Consts.UrlDepth depth = (Consts.UrlDepth)Settings[Names.UrlDepth];
			maxDepth = depth == Consts.UrlDepth.Depth11 ? 100 : depth >= Consts.UrlDepth.Depth1 ? depth - Consts.UrlDepth.Depth1 : depth == Consts.UrlDepth.Offsite ? 1 : 0;
			proxies = new List<ProxyServer>();
			if ((bool)Settings[Names.IsUseProxyServers])
			{
				ProxyServers proxyServers = new ProxyServers();
				proxyServers.FileWithProxyServers = ProxyServersFile;
				proxyServers.Init();
				proxyServers.Load();
				proxies.AddRange(proxyServers.GetAllProxies().Where(p => p.IsEnabled));
			}

			if ((bool)Settings[Names.IsUseUrlList])
			{
				long currentPosition = Convert.ToInt64(Settings[Names.UrlListCurrentFilePosition]);
				long nextPosition = Convert.ToInt64(Settings[Names.UrlListNextFilePosition]);
				LineFileCache lines = new LineFileCache();
				lines.FilePath = (string)Settings[Names.UrlListFile];
				int index = (int)Settings[Names.CurrentUrlListIndex];
				string line;
				while ((line = lines.ReadLineAt(index, out index, ref currentPosition, ref nextPosition).Trim()) != string.Empty)
				{
					Schedule(line, string.Empty, 0);
				}
				Settings[Names.CurrentUrlListIndex] = index;
				Settings[Names.UrlListCurrentFilePosition] = currentPosition;
				Settings[Names.UrlListNextFilePosition] = nextPosition;
			}
			else if ((bool)Settings[Names.IsUseSearchEngines] || (bool)Settings[Names.IsUseAddins])
			{
				maxDepth = 1;
				depthType = Consts.UrlDepthType.PagesAndOffsite;
				ISearchEngineUrlEmitter emitter = urlEmitter = SearchEngineUrlEmitter();
				emitter.ResultParsing += result => FollowResult(result, string.Empty);
				for (string[] urls = emitter.EmitSearchEngineUrls(); urls.Length > 0; urls = emitter.EmitSearchEngineUrls())
				{
					foreach (string url in urls)
					{
						Schedule(url, string.Empty, 0);
					}
				}
				Settings[Names.CurrentKeywordIndexForSearchEngines] = emitter.KeywordGenerator.GetCurrentKeywordIndex();
			}
			else
			{
				string startUrl = (string)Settings[Names.StartUrl];
				string pureUrl = startUrl;
				cookie = string.Empty;
				HTTPUtils.ExtractCookieFromURL(startUrl, ref pureUrl, ref cookie);
				startHost = HTTPUtils.GetHost(pureUrl);
				Schedule(pureUrl, string.Empty, 0);
			}
		}

		/// <summary>
		/// The search engines' emitter for the session's keywords, or the active add-in's.
		/// </summary>
		private ISearchEngineUrlEmitter SearchEngineUrlEmitter()
		{
			SearchEngines searchEngines = new SearchEngines();
			searchEngines.FileWithEngines = SearchEnginesFileForSession((string)Settings[Names.SessionGuid]);
			searchEngines.Init();
			searchEngines.Load();
			KeywordGenerator keywordGenerator = new KeywordGenerator((string)Settings[Names.KeywordsForSearchEngines], (int)Settings[Names.CurrentKeywordIndexForSearchEngines], false, false, false, false);
			ISearchEngineUrlEmitter emitter = new DefaultSearchEngineUrlEmitter(keywordGenerator, (int)Settings[Names.CurrentSearchEngineIndex], searchEngines);
			CommonAddin addin = Settings[Names.ActiveAddin] as CommonAddin;
			if ((bool)Settings[Names.IsUseAddins] && addin != null)
			{
				ISearchEngineUrlEmitter addinEmitter = addin.SearchEngineUrlEmitter;
				addinEmitter.KeywordGenerator = keywordGenerator;
				addinEmitter.DefaultUrlEmitter = emitter;
				emitter = addinEmitter;
			}
			return emitter;
		}

		/// <summary>
		/// Adds a page to download unless it was scheduled before or the page count is reached.
		/// </summary>
		private void Schedule(string url, string referer, int level)
		{
			if ((bool)Settings[Names.IsFixedNumberOfPages] && scheduledCount >= (int)Settings[Names.FixedNumberOfPages])
			{
				return;
			}
			if (!scheduledUrls.Add(url))
			{
				return;
			}
			scheduledCount++;
			WebPageTask task = new WebPageTask(string.Empty);
			RequestInfo requestInfo = ((IWebPageData)task.Data).WebPageInfo.Downloader.RequestInfo;
			requestInfo.URL = cookie != string.Empty && HTTPUtils.GetHost(url) == startHost ? HTTPUtils.AddCookieToUrl(url, cookie) : url;
			requestInfo.Referer = referer;
			requestInfo.Level = level;
			IncTotalTasksCount();
			statusInfo.TotalTasksCount++;
			TaskProcessors[DownloadState].AddTask(task);
		}

		/// <summary>
		/// Downloads the page of a task on the thread pool.
		/// </summary>
		private class DownloadProcessor : TaskProcessor
		{
			public WebScraperEngine Engine;

			public DownloadProcessor(string stateName, AutoResetEvent dispatcherLoopLocker)
				: base(stateName, dispatcherLoopLocker)
			{
			}

			protected override void Execute(Task task)
			{
				WebPageInfo info = ((IWebPageData)task.Data).WebPageInfo;
				RequestInfo requestInfo = info.Downloader.RequestInfo;
				if (Engine.IsStopped(PureUrl(requestInfo.URL)))
				{
					info.StateDescription = HttpStatusCode.Filtered;
					return;
				}
				ProxyServer proxy = null;
				lock (Engine.proxies)
				{
					if (Engine.proxies.Count > 0)
					{
						proxy = Engine.proxies[Engine.proxyIndex++ % Engine.proxies.Count];
					}
				}
				NetworkCredential credentials = (requestInfo.Level == 0 && (bool)Engine.Settings[Names.IsFirstPageAuthentification]) || (Engine.urlEmitter != null && Engine.urlEmitter.DoesUrlRequireAuthorization(requestInfo.URL)) ?
					new NetworkCredential((string)Engine.Settings[Names.UserName], (string)Engine.Settings[Names.UserPassword]) : null;
				info.Download(requestInfo.URL, requestInfo.Referer, requestInfo.Level, proxy, (string)Engine.Settings[Names.UserAgent], credentials);
			}
		}

		/// <summary>
		/// A downloaded page: its data stored, its links scheduled; then the task is done.
		/// </summary>
		protected override void PassToNextProcessor(Task task)
		{
			WebPageInfo info = ((IWebPageData)task.Data).WebPageInfo;
			try
			{
				statusInfo.DownloadedSize += info.Downloader.DownloadedSize;
				if (info.Downloader.DownloadedSize > 0)
				{
					if (statusInfo.DownloadedTimeInterval == null)
					{
						statusInfo.DownloadedTimeInterval = new TimeInterval();
						statusInfo.DownloadedTimeInterval.Begin = info.Downloader.DownloadInterval.Begin;
					}
					statusInfo.DownloadedTimeInterval.End = DateTime.Now;
				}
				if (info.StateDescription == HttpStatusCode.Done && State == TaskShared.GenericState.Run)
				{
					ProcessPage(info);
				}
			}
			catch (Exception ex)
			{
				TaskLog.Exception(ex);
			}
			finally
			{
				task.Dispose();
				DecTotalTasksCount();
				Settings[Names.FixedNumberOfPagesProcessed] = (int)Settings[Names.FixedNumberOfPagesProcessed] + 1;
			}
		}

		private void ProcessPage(WebPageInfo info)
		{
			Downloader downloader = info.Downloader;
			string url = PureUrl(downloader.RequestInfo.RedirectedURL != string.Empty ? downloader.RequestInfo.RedirectedURL : downloader.RequestInfo.URL);
			string text;
			using (FileStream stream = new FileStream(downloader.FileName, FileMode.Open, FileAccess.Read))
			{
				text = HTTPUtils.GetHtmlPageFromStream(stream, 65536, ref downloader.CharacterSet, true);
			}
			if (urlEmitter != null && urlEmitter.DoesUrlRequireAuthorization(downloader.RequestInfo.URL) && !urlEmitter.DidBodyAuthorize(url, text))
			{
				info.StateDescription = System.Net.HttpStatusCode.Unauthorized.ToString();
				return;
			}
			string bodyRedirect = null;
			if (urlEmitter != null && urlEmitter.HasBodyRedirect(url, text, ref bodyRedirect))
			{
				Schedule(bodyRedirect, url, downloader.RequestInfo.Level);
				return;
			}
			foreach (string remove in urlFilter.RemoveTheseTextsFromWebPage.Where(r => r.Trim() != string.Empty))
			{
				text = text.Replace(remove.Trim(), string.Empty);
			}

			if (IsPageTextAccepted(text))
			{
				bool isMatched = false;
				foreach (ParsedText node in dataTree)
				{
					foreach (ParsedMatch match in node.Rule is EmailRule ? ((EmailRule)node.Rule).ParsePage(node, text, url, downloader.Title) : node.Parse(text))
					{
						isMatched |= StoreMatch(match, url, downloader.Title);
					}
				}
				if (isMatched)
				{
					info.StateDescription = HttpStatusCode.Matched;
				}
			}
			else
			{
				info.StateDescription = HttpStatusCode.Filtered;
			}

			bool isResultPage = urlEmitter != null && downloader.RequestInfo.Level == 0;
			if (isResultPage)
			{
				FollowResult(urlEmitter.Parse(HTTPUtils.CreateUri(downloader.RequestInfo.URL), HTTPUtils.CreateUri(url), downloader.FileName, text), url);
			}
			if (downloader.RequestInfo.Level < maxDepth && depthType != Consts.UrlDepthType.NoPages)
			{
				Uri baseUri = HTTPUtils.CreateUri(url);
				foreach (Match link in Regex.Matches(text, @"href\s*=\s*[""']?([^""'\s>#]+)", RegexOptions.IgnoreCase))
				{
					Uri linkUri;
					if (Uri.TryCreate(baseUri, WebUtility.HtmlDecode(link.Groups[1].Value), out linkUri) && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps) &&
						(!isResultPage || IsResultLinkValid(ref linkUri)) &&
						IsLinkAccepted(linkUri, downloader.RequestInfo.Host))
					{
						Schedule(linkUri.AbsoluteUri, url, downloader.RequestInfo.Level + 1);
					}
				}
			}
		}

		/// <summary>
		/// The emitter's word on a link of a search engine's result page: false keeps it from being
		/// followed, and a URL it gives replaces the link.
		/// </summary>
		private bool IsResultLinkValid(ref Uri link)
		{
			string updatedUrl;
			return urlEmitter.IsValidHyperLinkFromSearchEngineResultPage(new AddinHyperLink { Url = link.AbsoluteUri }, out updatedUrl) &&
				(updatedUrl == null || Uri.TryCreate(link, updatedUrl, out link));
		}

		/// <summary>
		/// Follows the pages the emitter read from a search engine's result page.
		/// </summary>
		private void FollowResult(SearchEngineResult result, string referer)
		{
			foreach (string url in result == null ? new string[0] : result.Urls)
			{
				Schedule(url, referer, 1);
			}
		}

		/// <summary>
		/// The URL filter's page texts: any of them, or all, in the page or only in its meta tags.
		/// </summary>
		private bool IsPageTextAccepted(string text)
		{
			List<string> texts = urlFilter.PageMustContainsText.Where(t => t.Trim() != string.Empty).Select(t => t.Trim().ToUpper()).ToList();
			if (texts.Count == 0)
			{
				return true;
			}
			string searched = (urlFilter.IsSearchOnlyInMetaTags ? string.Join(" ", Regex.Matches(text, "<meta[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Value)) : text).ToUpper();
			return urlFilter.IsMatchAllTexts ? texts.All(t => searched.Contains(t)) : texts.Any(t => searched.Contains(t));
		}

		/// <summary>
		/// The depth type against the page's site, then the URL filter's sites, keywords and domains.
		/// </summary>
		private bool IsLinkAccepted(Uri link, string pageHost)
		{
			string host = link.Host.ToLower();
			string siteHost = startHost ?? pageHost;
			bool isLocal = host == siteHost;
			if ((depthType == Consts.UrlDepthType.LocalPagesOnly && !isLocal) || (depthType == Consts.UrlDepthType.OffsitePagesOnly && isLocal))
			{
				return false;
			}
			string address = link.AbsoluteUri.ToUpper();
			string keywordsIn = urlFilter.IsMustContainsKeywordsOnlyInDomains ? host.ToUpper() : address;
			List<string> mustContain = urlFilter.MustContainsKeywords.Where(k => k.Trim() != string.Empty).ToList();
			return !urlFilter.ExcludeTheseSites.Any(s => s.Trim() != string.Empty && host.Contains(s.Trim().ToLower())) &&
				(mustContain.Count == 0 || mustContain.Any(k => keywordsIn.Contains(k.Trim().ToUpper()))) &&
				!urlFilter.MustNotContainsKeywords.Any(k => k.Trim() != string.Empty && address.Contains(k.Trim().ToUpper())) &&
				(!urlFilter.IsMustHaveValidRootDomain || urlFilter.ValidDomains.Any(d => host.EndsWith("." + d.Trim().TrimStart('.').ToLower())));
		}

		/// <summary>
		/// Stores a value the tree found (for a node with children, what they found in it) in the
		/// table of its kind, once; a new one also goes into the result file. True when something
		/// new was stored.
		/// </summary>
		private bool StoreMatch(ParsedMatch match, string url, string title)
		{
			if (match.Childs.Count > 0)
			{
				bool isStored = false;
				foreach (ParsedMatch child in match.Childs)
				{
					isStored |= StoreMatch(child, url, title);
				}
				return isStored;
			}
			ResultsStorableDataTable table;
			if (!results.TryGetValue(match.Name, out table))
			{
				table = ResultsStorableDataTable.CreateDefaultObject();
				table.ForcedStorageFolder = StorageFolder;
				table.ListUniqueID = Settings[Names.SessionGuid] + "_" + Common.EngineUtils.GetSafeFileName(match.Name);
				table.Init();
				table.OpenStreams();
				results.Add(match.Name, table);
				FoundData.Add(match.Name, new List<string>());
			}
			int id;
			if (!table.AddHashValueToHashList(match.Value, out id))
			{
				return false;
			}
			table.UpdateHashValue(match.Value, table.AddItem(id.ToString(), string.Empty, new List<string> { match.Value }).ToString());
			FoundData[match.Name].Add(match.Value);
			if (resultWriter != null)
			{
				WriteResultLine(match.Name, match.Value, url, HTTPUtils.GetHost(url), title);
			}
			return true;
		}

		private void ProgressInfoCollected(IAsyncResult result)
		{
			if (DispatcherStatusReceiver != null && result.AsyncState != null)
			{
				DispatcherStatusReceiver.OnGetStatusInfo((DispatcherProgressInfo)result.AsyncState);
			}
		}

		protected override DispatcherProgressInfo GetProgressInfo()
		{
			base.GetProgressInfo();
			statusInfo.CurrentTasksCount = TotalTasksCount;
			return statusInfo;
		}

		/// <summary>
		/// Ends the run: progress stops, the results are closed, the session is stored with its
		/// stop time, and the receiver hears of the end.
		/// </summary>
		private void FinishRun(object sender, EventArgs e, bool isAborted)
		{
			if (progressTimer != null)
			{
				progressTimer.Dispose();
				progressTimer = null;
			}
			if (resultWriter != null)
			{
				resultWriter.Close();
				resultWriter = null;
			}
			foreach (ResultsStorableDataTable table in results.Values)
			{
				table.CloseStreams();
				table.Dispose();
			}
			if (ActiveSessionInfo != null)
			{
				ActiveSessionInfo.DateTimeStopped = DateTime.Now;
			}
			SaveSession();
			if (batchSession != null && !isAborted)
			{
				foreach (KeyValuePair<string, List<string>> found in FoundData)
				{
					BatchSessions.AppendToResultFile(found.Key, string.Concat(found.Value.Select(v => v + Environment.NewLine)));
				}
			}
			if (DispatcherStatusReceiver != null)
			{
				statusInfo.CurrentTasksCount = TotalTasksCount;
				DispatcherStatusReceiver.OnGetStatusInfo(statusInfo);
				if (isAborted)
				{
					DispatcherStatusReceiver.OnAfterAbort(sender, e);
				}
				else
				{
					DispatcherStatusReceiver.OnAfterFinish(sender, e);
				}
			}
			if (batchSession != null && !isAborted)
			{
				BatchSessions.Next();
			}
		}
	}
}

/*
 * The scraper's engine: a session's settings (keyed by Consts.SessionSettingNames), their XML
 * form, the stored sessions, the folders of the program's data, and the tree of expressions a
 * session extracts. WebScraperEngine.Run.cs runs a session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Engine.MultiThreading.Web;
using Engine.MultiThreading.Web.Expressions;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.Web.Rules;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.Override;
using Engine.MultiThreading.WebScraper.Search;
using SessionStorage;
using WDEPro.Addin.Common;
using Names = Engine.MultiThreading.WebScraper.Consts.SessionSettingNames;

namespace Engine.MultiThreading.WebScraper
{
	[LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
	public partial class WebScraperEngine : TaskDispatcher<WebPageTask>
	{
		public static readonly string ApplicationTitle = "Web Scraper";

		/// <summary>
		/// Set while the program closes, so batch and recovery work stop.
		/// </summary>
		public static bool IsDisposing;

		private static string dataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationTitle);

		private readonly bool isPersistent;

		public SessionInfo ActiveSessionInfo { get; private set; }

		static WebScraperEngine()
		{
			LicenseManager.Validate(typeof(WebScraperEngine));
		}

		/// <summary>
		/// A persistent engine stores the sessions it runs in the session database.
		/// </summary>
		public WebScraperEngine(bool isPersistent)
		{
			this.isPersistent = isPersistent;
		}

		#region Folders

		/// <summary>
		/// The program's data folder, under which every other folder lives; created when missing.
		/// </summary>
		public static string DataFolder
		{
			get { return CreatedFolder(dataFolder); }
			set { dataFolder = value; }
		}

		public static string BatchFolder
		{
			get { return CreatedFolder(Path.Combine(DataFolder, "Batch")); }
		}

		public static string StorageFolder
		{
			get { return CreatedFolder(Path.Combine(DataFolder, "Storage")); }
		}

		public static string GetBatchFolderIncludeSessionGroup(string group)
		{
			return CreatedFolder(Path.Combine(BatchFolder, Common.EngineUtils.GetSafeFileName(group)));
		}

		public static string GetResultFolderIncludeSessionGroup(string group)
		{
			return CreatedFolder(Path.Combine(DataFolder, WSEResources.ResultsFolderName, Common.EngineUtils.GetSafeFileName(group)));
		}

		/// <summary>
		/// The session's own copy of the search-engine list, made from the program's list.
		/// </summary>
		public static string SearchEnginesFileForSession(string sessionGuid)
		{
			string file = Path.Combine(CreatedFolder(Path.Combine(DataFolder, "Sessions", sessionGuid)), SearchEngines.FileNameWithEngines);
			CopyIfMissing(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", SearchEngines.FileNameWithEngines), file);
			return file;
		}

		/// <summary>
		/// A new GUID for a session given one (a batch run, a session file loaded), with a copy of
		/// the session's search-engine list.
		/// </summary>
		public static string NewSessionGuid(string sessionGuid)
		{
			string newGuid = Guid.NewGuid().ToString();
			File.Copy(SearchEnginesFileForSession(sessionGuid), SearchEnginesFileForSession(newGuid), true);
			return newGuid;
		}

		/// <summary>
		/// The user's proxy list, made from the list the program ships.
		/// </summary>
		public static string ProxyServersFile
		{
			get
			{
				string file = Path.Combine(DataFolder, "ProxyServers.txt");
				CopyIfMissing(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "ProxyServers.txt"), file);
				return file;
			}
		}

		private static string CreatedFolder(string folder)
		{
			Directory.CreateDirectory(folder);
			return folder;
		}

		private static void CopyIfMissing(string source, string file)
		{
			if (!File.Exists(file))
			{
				File.Copy(source, file);
			}
		}

		#endregion

		/// <summary>
		/// The add-ins in the program's Addins folder: every CommonAddin type of the assemblies there.
		/// </summary>
		public static IEnumerable<CommonAddin> GetAvailableAddins()
		{
			List<CommonAddin> addins = new List<CommonAddin>();
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Addins");
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*.dll"))
				{
					foreach (Type type in Assembly.LoadFrom(file).GetTypes().Where(t => typeof(CommonAddin).IsAssignableFrom(t) && !t.IsAbstract))
					{
						addins.Add((CommonAddin)Activator.CreateInstance(type));
					}
				}
			}
			return addins;
		}

		#region Session settings

		public string KeywordsForSearchEngines
		{
			set { Settings[Names.KeywordsForSearchEngines] = value; }
		}

		/// <summary>
		/// Gives every setting the session has not set its default.
		/// </summary>
		public void InitSessionData()
		{
			TaskSettings defaults = SessionSettingTable.PersistentTable;
			foreach (string name in SessionSettingTable.Names)
			{
				if (!Settings.Contains(name) && defaults.Contains(name))
				{
					Settings[name] = defaults[name];
				}
			}
		}

		/// <summary>
		/// The session as XML: each setting with its type; filters, custom data and the add-in in
		/// their own form. The data tree is built again from them when read.
		/// </summary>
		public string GetXml()
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement("Session");
			document.AppendChild(root);
			foreach (string name in SessionSettingTable.Names)
			{
				if (!Settings.Contains(name) || Settings[name] == null || name == Names.DataTree)
				{
					continue;
				}
				object value = Settings[name];
				XmlElement setting = document.CreateElement("Setting");
				setting.SetAttribute("Name", name);
				setting.SetAttribute("Type", value is CommonAddin ? typeof(CommonAddin).FullName : value.GetType().FullName);
				if (value is Filter)
				{
					((Filter)value).GetXml(document, setting);
				}
				else if (value is SearchCustomDataCollection)
				{
					setting.InnerText = ((SearchCustomDataCollection)value).GetXml();
				}
				else if (value is CommonAddin)
				{
					setting.InnerText = ((CommonAddin)value).Name;
				}
				else
				{
					setting.InnerText = value.ToString();
				}
				root.AppendChild(setting);
			}
			return document.OuterXml;
		}

		public void SetXml(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			foreach (XmlElement setting in document.DocumentElement.SelectNodes("Setting"))
			{
				string name = setting.GetAttribute("Name");
				Type type = Type.GetType(setting.GetAttribute("Type"));
				object value;
				if (typeof(Filter).IsAssignableFrom(type))
				{
					Filter filter = (Filter)Activator.CreateInstance(type);
					filter.SetXml(setting.FirstChild);
					value = filter;
				}
				else if (type == typeof(SearchCustomDataCollection))
				{
					SearchCustomDataCollection collection = new SearchCustomDataCollection();
					collection.SetXml(setting.InnerText);
					value = collection;
				}
				else if (type == typeof(CommonAddin))
				{
					value = GetAvailableAddins().FirstOrDefault(a => a.Name == setting.InnerText);
				}
				else if (type.IsEnum)
				{
					value = Enum.Parse(type, setting.InnerText);
				}
				else
				{
					value = Convert.ChangeType(setting.InnerText, type);
				}
				Settings[name] = value;
			}
			InitSessionData();
			Settings[Names.DataTree] = BuildDataTree();
		}

		#endregion

		#region Stored sessions

		/// <summary>
		/// Opens the session database in the data folder.
		/// </summary>
		private static void OpenSessionDatabase()
		{
			SessionDatabase.GetConnection().Settings["FilePath"] = Path.Combine(DataFolder, "Sessions.db");
			SessionDatabase.GetConnection().Settings["IsExclusive"] = false;
			if (SessionDatabase.GetConnection().Open() == DataAccessAbstractions.DatabaseBase.OpenResult.Created || !SessionDatabase.IsConnected)
			{
				SessionDatabase.IsConnected = true;
				SessionDatabase.UpgradeSchema();
				SessionDatabase.RunMigrations();
			}
		}

		/// <summary>
		/// Reads the stored session into this engine and makes it the active one.
		/// </summary>
		public void LoadSession(int id)
		{
			SessionInfo sessionInfo = new SessionInfo();
			sessionInfo.Id = id;
			GetSessionData(sessionInfo);
			SetXml(sessionInfo.SessionData);
			Settings[Names.SessionId] = id;
			ActiveSessionInfo = sessionInfo;
		}

		public void GetSessionData(SessionInfo sessionInfo)
		{
			OpenSessionDatabase();
			SessionDatabase.LoadSession(sessionInfo);
		}

		/// <summary>
		/// Stores the session: a new one gets its id first.
		/// </summary>
		private void SaveSession()
		{
			if (!isPersistent)
			{
				return;
			}
			OpenSessionDatabase();
			if (ActiveSessionInfo == null)
			{
				ActiveSessionInfo = new SessionInfo();
				ActiveSessionInfo.Id = SessionDatabase.InsertSession((string)Settings[Names.SessionTitle]);
				ActiveSessionInfo.SessionId = ActiveSessionInfo.Id;
				ActiveSessionInfo.DateTimeStarted = DateTime.Now;
				Settings[Names.SessionId] = ActiveSessionInfo.Id;
			}
			ActiveSessionInfo.SessionGroup = (string)Settings[Names.SessionGroup];
			ActiveSessionInfo.SessionTitle = (string)Settings[Names.SessionTitle];
			ActiveSessionInfo.SessionData = GetXml();
			SessionDatabase.SaveSession(ActiveSessionInfo);
		}

		#endregion

		#region Data tree

		/// <summary>
		/// The session's tree from its settings: the kinds of data it searches, and a
		/// "&lt;name&gt;_Prepare" node per custom-data item with the item's data inside it.
		/// </summary>
		private List<ParsedText> BuildDataTree()
		{
			UrlFilter urlFilter = (UrlFilter)Settings[Names.UrlFilter];
			List<ParsedText> tree = BuildParsedTextTree((bool)Settings[Names.IsSearchEmail], (EmailFilter)Settings[Names.EmailFilter], (FaxPhoneFilter)Settings[Names.FaxPhoneFilter], urlFilter,
				(bool)Settings[Names.IsSearchUrl], (bool)Settings[Names.IsSearchDomain], (bool)Settings[Names.IsSearchMetaTag], (bool)Settings[Names.IsSearchPhone], (bool)Settings[Names.IsSearchFax],
				(bool)Settings[Names.IsSearchProxy], urlFilter.IsTextOnPageAddInResults, (bool)Settings[Names.IsUseSearchEngines], (bool)Settings[Names.IsUseAddins], (string)Settings[Names.KeywordsForSearchEngines]);
			if ((bool)Settings[Names.IsSearchCustomData])
			{
				foreach (SearchCustomData item in ((SearchCustomDataCollection)Settings[Names.SearchCustomDataCollection]).SearchCustomDataList)
				{
					ParsedText block = new ParsedText(new RegularExpression(item.DataName + "_Prepare", Common.EngineUtils.NormalizeCustomDataRegex(item.DataBlockAsRegExp)), true, false, item.IsRemoveHtmlTags, false, null, true);
					block.Childs.Add(new ParsedText(new RegularExpression(item.DataName, Common.EngineUtils.NormalizeCustomDataRegex(item.ContainsAsRegExp)), false, false, false, false, null, true));
					tree.Add(block);
				}
			}
			return tree;
		}

		/// <summary>
		/// A node for each kind of data the session searches, named as its results are; the
		/// e-mail and phone/fax filters decide through their rules which values are kept. With
		/// isTextOnPageAddInResults, the texts the URL filter requires of a page are found too.
		/// </summary>
		public static List<ParsedText> BuildParsedTextTree(bool isSearchEmail, EmailFilter emailFilter, FaxPhoneFilter faxPhoneFilter, UrlFilter urlFilter, bool isSearchUrl,
			bool isSearchDomain, bool isSearchMetaTag, bool isSearchPhone, bool isSearchFax, bool isSearchProxy, bool isTextOnPageAddInResults, bool isUseSearchEngines,
			bool isUseAddins, string keywords)
		{
			List<ParsedText> tree = new List<ParsedText>();
			if (isSearchEmail)
			{
				emailFilter.Init();
				tree.Add(new ParsedText(new RegularExpression("Email", @"[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(?:\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,}"), false, false, false, false, AddRule(new EmailRule(emailFilter)), true));
			}
			if (isSearchUrl)
			{
				tree.Add(new ParsedText(new RegularExpression("Url", @"https?://[^\s""'<>]+"), false, false, false, false, null, true));
			}
			if (isSearchDomain)
			{
				tree.Add(new ParsedText(new RegularExpression("Domain", @"https?://([A-Za-z0-9.-]+)"), false, false, false, false, null, true));
			}
			if (isSearchMetaTag)
			{
				tree.Add(new ParsedText(new RegularExpression("MetaTag", @"<meta\s[^>]*?name\s*=\s*[""'][^""']*[""'][^>]*?content\s*=\s*[""']([^""']*)[""']"), false, false, false, false, null, true));
			}
			if (isSearchPhone || isSearchFax)
			{
				faxPhoneFilter.Init();
			}
			if (isSearchPhone)
			{
				tree.Add(new ParsedText(new RegularExpression("Phone", @"(?:phone|tel)[a-z]*\.?\s*:?\s*(\+?[0-9(][0-9 ().-]{5,}[0-9])"), false, false, true, false,
					AddRule(new DigitsRule(faxPhoneFilter.PhoneMustContain, faxPhoneFilter.IsPhoneDigitsNumber ? faxPhoneFilter.PhoneDigitsNumber : 0, faxPhoneFilter.IsRemoveDuplicates)), true));
			}
			if (isSearchFax)
			{
				tree.Add(new ParsedText(new RegularExpression("Fax", @"fax[a-z]*\.?\s*:?\s*(\+?[0-9(][0-9 ().-]{5,}[0-9])"), false, false, true, false,
					AddRule(new DigitsRule(faxPhoneFilter.FaxMustContain, faxPhoneFilter.IsFaxDigitsNumber ? faxPhoneFilter.FaxDigitsNumber : 0, faxPhoneFilter.IsRemoveDuplicates)), true));
			}
			if (isSearchProxy)
			{
				tree.Add(new ParsedText(new RegularExpression("Proxy", @"\b(\d{1,3}(?:\.\d{1,3}){3}:\d{2,5})\b"), false, false, false, false, null, true));
			}
			if (isTextOnPageAddInResults && urlFilter.PageMustContainsText.Any(t => t.Trim() != string.Empty))
			{
				tree.Add(new ParsedText(new RegularExpression("PageText", "(?i)" + (urlFilter.IsSearchOnlyInMetaTags ? "<meta[^>]*?" : "") +
					"(" + string.Join("|", urlFilter.PageMustContainsText.Where(t => t.Trim() != string.Empty).Select(t => Regex.Escape(t.Trim()))) + ")"), false, false, false, false, null, true));
			}
			return tree;
		}

		private static ParsedTextAdditionalRule AddRule(ParsedTextAdditionalRule rule)
		{
			ParsedText.AllSessionRules[rule.GetType()] = rule;
			return rule;
		}

		/// <summary>
		/// Keeps the e-mails the filter's lists allow: none of a left-out domain, none with a word to
		/// remove, only those with a word to include, and when so set only those of the page's site
		/// (its host, "www." aside, under it or ending it) and of a page whose title holds a word; with no
		/// duplicate domains, one e-mail per domain but for mail services and preferred ones; with
		/// no duplicate URL domains, one per page host; with remove duplicates, none that differs
		/// from a kept one only in case.
		/// </summary>
		private class EmailRule : ParsedTextAdditionalRule
		{
			private readonly EmailFilter filter;
			private readonly HashSet<string> domains = new HashSet<string>();
			private readonly HashSet<string> hosts = new HashSet<string>();
			private readonly HashSet<string> emails = new HashSet<string>();
			private string pageHost = string.Empty;
			private string pageTitle = string.Empty;

			public EmailRule(EmailFilter filter)
			{
				this.filter = filter;
			}

			/// <summary>
			/// What the node finds in the page of the URL and title; with "collect domains w/o
			/// e-mails", a page of which no e-mail is kept gives its host as a domain.
			/// </summary>
			public List<ParsedMatch> ParsePage(ParsedText node, string text, string url, string title)
			{
				string host = HTTPUtils.GetHost(url);
				pageHost = Regex.Replace(host.ToUpper(), @"^WWW\.", "");
				pageTitle = title.ToUpper();
				List<ParsedMatch> matches = node.Parse(text);
				if (matches.Count == 0 && filter.IsCollectDomainsWithoutEmails)
				{
					matches.Add(new ParsedMatch("Domain", host));
				}
				return matches;
			}

			public override bool IsValid(string value)
			{
				string email = value.ToUpper();
				string domain = email.Substring(email.IndexOf('@') + 1);
				if ((filter.IsRemoveAddressInTheseDomains && Upper(filter.RemoveAddressInTheseDomains).Any(s => domain.EndsWith(s))) ||
					(filter.IsRemoveAddressIfItContainsWords && Upper(filter.RemoveAddressIfItContainsWords).Any(s => email.Contains(s))) ||
					(filter.IsIncludeAddressIfItContainsWords && !Upper(filter.IncludeAddressIfItContainsWords).Any(s => email.Contains(s))) ||
					(filter.IsEachEmailMustMatchUrlDomain && !("." + domain).EndsWith("." + pageHost) && !("." + pageHost).EndsWith("." + domain)) ||
					(filter.IsIncludeAddressIfPageTitleContainsWords && !Upper(filter.IncludeAddressIfPageTitleContainsWords).Any(s => pageTitle.Contains(s))))
				{
					return false;
				}
				lock (domains)
				{
					bool isDuplicateDomain = filter.IsNoDuplicateDomains && domains.Contains(domain) &&
						!(filter.IsExceptMailServices && Upper(filter.ExceptMailServices).Any(s => domain.Contains(s))) && !(filter.IsPreferences && Upper(filter.Preferences).Any(s => email.Contains(s)));
					if (isDuplicateDomain || (filter.IsNoDuplicateUrlDomains && hosts.Contains(pageHost)) || (filter.RemoveDuplicates && !emails.Add(email)))
					{
						return false;
					}
					domains.Add(domain);
					hosts.Add(pageHost);
					return true;
				}
			}

			private List<string> Upper(List<string> list)
			{
				return (List<string>)filter.UpperLists[list];
			}
		}

		/// <summary>
		/// Keeps the numbers that hold one of the texts (when there are any) and at most the
		/// number of digits (when one is set); with remove duplicates, none with the digits of a
		/// kept one.
		/// </summary>
		private class DigitsRule : ParsedTextAdditionalRule
		{
			private readonly List<string> mustContain;
			private readonly int digits;
			private readonly bool isRemoveDuplicates;
			private readonly HashSet<string> numbers = new HashSet<string>();

			public DigitsRule(List<string> mustContain, int digits, bool isRemoveDuplicates)
			{
				this.mustContain = mustContain;
				this.digits = digits;
				this.isRemoveDuplicates = isRemoveDuplicates;
			}

			public override bool IsValid(string value)
			{
				string number = Regex.Replace(value, @"\D", "");
				lock (numbers)
				{
					return (mustContain.Count == 0 || mustContain.Any(s => value.Contains(s.Trim()))) && (digits == 0 || number.Length <= digits) && (!isRemoveDuplicates || numbers.Add(number));
				}
			}
		}

		#endregion
	}
}

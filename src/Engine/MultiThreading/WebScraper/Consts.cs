/*
 * Gathers engine-wide constants: limits for three worker thread pools, the key strings under which
 * session settings are read and written, and the enumerations whose numeric values those settings
 * hold. Each static class checks its license in a static constructor. Reading a const member does
 * not trigger that check, because const values are compiled into the calling code.
 */
using System.ComponentModel;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public static class Consts
    {
        /// <summary>
        /// Fixed thread-count limits for the requester, downloader and parser stages; because they
        /// are const, callers in other assemblies keep the old values until recompiled.
        /// </summary>
        public const int MaxThreadsRequester = 32;
        public const int MaxThreadsDownloader = 32;
        public const int MaxThreadsParser = 6;

        /// <summary>
        /// Runs once, before the first access to a non-const static member or the first instance
        /// creation; as every member here is const or a nested type, code using these members alone
        /// may never run it.
        /// </summary>
        static Consts()
        {
            LicenseManager.Validate(typeof(Consts));
        }

        /// <summary>
        /// The string value, not the constant's name, is the setting key, so changing a value makes
        /// settings written under the old key unreachable through it.
        /// </summary>
        [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
        public static class SessionSettingNames
        {
            public const string SessionId = "SessionId";
            public const string SessionGuid = "SessionGuid";
            public const string SessionGroup = "SessionGroup";
            public const string SessionTitle = "SessionTitle";
            public const string IsContinueSavedSession = "IsContinueSavedSession";
            public const string UserAgent = "UserAgent";
            public const string StartUrl = "StartUrl";
            public const string Url = "Url";
            public const string UrlDepth = "UrlDepth";
            public const string UrlDepthType = "UrlDepthType";
            public const string IsFixedNumberOfPages = "IsFixedNumberOfPages";
            public const string FixedNumberOfPages = "FixedNumberOfPages";
            public const string FixedNumberOfPagesProcessed = "FixedNumberOfPagesProcessed";
            public const string IsUseProxyServers = "IsUseProxyServers";
            public const string IsUseSearchEngines = "IsUseSearchEngines";
            public const string IsUseAddins = "IsUseAddins";

            /// <summary>
            /// Names the add-in in use; kept apart from IsUseAddins, which is the on or off switch.
            /// </summary>
            public const string ActiveAddin = "ActiveAddin";

            public const string CurrentSearchEngineIndex = "CurrentSearchEngineIndex";
            public const string CurrentKeywordIndexForSearchEngines = "CurrentKeywordIndexForSearchEngines";
            public const string KeywordsForSearchEngines = "KeywordsForSearchEngines";


            /// <summary>
            /// Keys for reading URLs from a list file; the current and next position keys let
            /// reading stop and later resume within the same file.
            /// </summary>
            public const string IsUseUrlList = "IsUseUrlList";
            public const string CurrentUrlListIndex = "CurrentUrlListIndex";
            public const string UrlListCurrentFilePosition = "UrlListCurrentFilePosition";
            public const string UrlListNextFilePosition = "UrlListNextFilePosition";
            public const string UrlListFile = "UrlListFile";            

            public const string UrlFilter = "UrlFilter"; 
            public const string EmailFilter = "EmailFilter";
            public const string FaxPhoneFilter = "FaxPhoneFilter";
            public const string DataTree = "DataTree";
            public const string ResultFileName = "ResultFileName";

            public const string IsEnabledWriteToResultFile = "IsEnabledWriteToResultFile";

            public const string IsIncludeUrlsInResults = "IsIncludeUrlsInResults";
            public const string IsIncludeDomainsInResults = "IsIncludeDomainsInResults";
            public const string IsIncludeTitlesInResults = "IsIncludeTitlesInResults";
            /// <summary>
            /// The only key whose text differs from its constant name: it is "ResultCSVEncoding",
            /// the same text as the enum type declared below.
            /// </summary>
            public const string CSVEncoding = "ResultCSVEncoding";

            public const string ConnectionSpeed = "ConnectionSpeed";

            public const string IsUseProxy = "IsUseProxy";
            public const string MarkNonRespondingProxiesLikeInactiveAutomatically = "MarkNonRespondingProxiesLikeInactiveAutomatically";

            /// <summary>
            /// Keys for a sign-in on the first page; IsAuthentificated is a separate flag from
            /// IsFirstPageAuthentification.
            /// </summary>
            public const string IsFirstPageAuthentification = "IsFirstPageAuthentification";
            public const string UserName = "UserName";
            public const string UserPassword = "UserPassword";            
            public const string IsAuthentificated = "IsAuthentificated";

            // options
            public const string IsSearchEmail = "IsSearchEmail";
            /// <summary>
            /// Each IsSearch key is a separate switch, and SearchCustomDataCollection holds the
            /// items that go with IsSearchCustomData.
            /// </summary>
            public const string IsSearchUrl = "IsSearchUrl";
            public const string IsSearchDomain = "IsSearchDomain";
            public const string IsSearchMetaTag = "IsSearchMetaTag";
            public const string IsSearchPhone = "IsSearchPhone";
            public const string IsSearchFax = "IsSearchFax";
            public const string IsSearchProxy = "IsSearchProxy";
            public const string IsSearchCustomData = "IsSearchCustomData";
            public const string SearchCustomDataCollection = "SearchCustomDataCollection";
            public const string IsSessionWithoutContinuation = "IsSessionWithoutContinuation";

            // advanced
            public const string CustomThreadsRequester = "CustomThreadsRequester";
            public const string CustomThreadsDownloader = "CustomThreadsDownloader";
            public const string CustomThreadsParser = "CustomThreadsParser";
            /// <summary>
            /// Per-session counterparts to the thread limits above, plus a downloader buffer size.
            /// </summary>
            public const string CustomDownloaderBufferSize = "CustomDownloaderBufferSize";

            /// <summary>
            /// Only the nested class's own static members would trigger this check; the keys above
            /// are const and are inlined at every use.
            /// </summary>
            static SessionSettingNames()
            {
                LicenseManager.Validate(typeof(SessionSettingNames));
            }
        }

        /// <summary>
        /// UrlDepth.None, UrlDepth.OnePage, UrlDepth.Offsite
        /// </summary>
        public enum UrlDepth { 
            /// <summary>
            /// None is -1 and OnePage is 0; each Description attribute holds the display text for
            /// its value.
            /// </summary>
            [System.ComponentModel.Description("None")]
            None=-1, 
            [System.ComponentModel.Description("One Page")]
            OnePage=0, 
            [System.ComponentModel.Description("Any Address")]
            Offsite=1,
            /// <summary>
            /// From Depth1 on, each value is one more than its depth: Depth1 is 2 and Depth11 is
            /// 12, so a stored integer n of 2 or more means depth n - 1.
            /// </summary>
            [System.ComponentModel.Description("1")]
            Depth1=2,
            [System.ComponentModel.Description("2")]
            Depth2=3,
            [System.ComponentModel.Description("3")]
            Depth3=4,
            [System.ComponentModel.Description("4")]
            Depth4=5,
            [System.ComponentModel.Description("5")]
            Depth5=6,
            [System.ComponentModel.Description("6")]
            Depth6=7,
            [System.ComponentModel.Description("7")]
            Depth7=8,
            [System.ComponentModel.Description("8")]
            Depth8=9,
            [System.ComponentModel.Description("9")]
            Depth9=10,
            [System.ComponentModel.Description("10")]
            Depth10=11,
            [System.ComponentModel.Description("11")]
            Depth11=12,
            /// <summary>
            /// A new session's depth: the whole site, the deepest choice.
            /// </summary>
            Clone=Depth11,
        }

        /// <summary>
        /// UrlDepthType.None, UrlDepthType.Positive, UrlDepthType.Negative, UrlDepthType.Both
        /// </summary>
        public enum UrlDepthType { None = 0, Positive = 1, Negative = 2, Both = 3,
            NoPages = None, LocalPagesOnly = Positive, OffsitePagesOnly = Negative, PagesAndOffsite = Both }

        /// <summary>
        /// bNone is -1, so an unset field or a stored 0 maps to Kb512Speed, not bNone.
        /// </summary>
        public enum ConnectionSpeed { bNone = -1, Kb512Speed = 0, Mb1 = 1, Mb4 = 2, Custom = 3 }

        /// <summary>
        /// Null is -1, so default(ResultCSVEncoding) is Unicode, whose value is 0.
        /// </summary>
        public enum ResultCSVEncoding { Null = -1, Unicode = 0, UTF8 = 1 }       

        /// <summary>
        /// Columns of ResultsStorableDataTable. The parent item index is the storage's own
        /// column name, which StorableDataTable.ExportToFile leaves out without parents; an item
        /// added with no parent gets ParentItemIndexAsRootProcess, text of a number because that
        /// column is int.
        /// </summary>
        public const string ColumnNameItemIndex = "ItemIndex";
        public const string ColumnNameParentItemIndex = Storage.ServiceDataColumns.ParentItemIndexColumnName;
        public const string ColumnNameParentItemIndexShort = "ParentIndex";
        public const string ColumnNameItem = "Item";
        public const string ParentItemIndexAsRootProcess = "-1";
    }
}

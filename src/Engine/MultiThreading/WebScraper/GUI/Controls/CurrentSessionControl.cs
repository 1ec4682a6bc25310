/*
 * Binds the session editor's controls to a scraping session's settings. It moves those settings
 * between the controls, the engine's Settings table and XML files. SessionId drives the editing
 * state: -1 means not yet assigned, 0 is a new session whose fields are all editable, and a
 * positive id is a stored session where most fields are locked. LoadSession and
 * UpdateCurrentControlFromSessionData copy engine settings into the properties, while
 * UpdateSessionDataFromCurrentControl writes them back and rebuilds the parse tree through
 * BuildDataTree. The three filter objects live here and are edited in modal dialogs opened by
 * ShowFilterControl and closed by HideFilterControl. Sessions can be written to XML files, split
 * per keyword for batch runs, and reloaded as fresh sessions, including automatically when a
 * command-line session is active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper.Filters;
using Engine.MultiThreading.WebScraper.GUI.Controls.Addins;
using Engine.MultiThreading.WebScraper.GUI.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls {
    public partial class CurrentSessionControl : UserControl {
        /// <summary>
        /// Set on the first Load during an active command-line session, so the input file is loaded
        /// and started only once.
        /// </summary>
        bool isRunningFromCmdSession = false;
        /// <summary>
        /// Backing field for SessionId. It stays -1 until the setter first runs, and that first run
        /// applies the default check states.
        /// </summary>
        int sessionId = -1;
        public string SessionGuid = string.Empty;

        /// <summary>
        /// The filter dialogs edit these objects in place. They are replaced on load and on clean
        /// new sessions, and stored into engine settings after Init.
        /// </summary>
        private UrlFilter urlFilter = new UrlFilter();
        private EmailFilter emailFilter = new EmailFilter();
        private FaxPhoneFilter faxPhoneFilter = new FaxPhoneFilter();
        /// <summary>
        /// Non-null only while a filter dialog opened by ShowFilterControl is showing.
        /// </summary>
        private BaseFilterControl currentFilterControl = null;
        public int SessionId {
            get { return sessionId; }
            set {
                // Runs only on the first assignment. It resets the result and extraction
                // checkboxes to their defaults: emails on, everything else off, and the start URL
                // mode selected.
                if (sessionId == -1) {
                    IsEnabledWriteToResultFile = false;
                    IsIncludeUrlsInResults = false;
                    IsIncludeDomainsInResults = false;
                    IsIncludeTitlesInResults = false;

                    IsSearchEmail = true;
                    IsSearchUrl = false;
                    IsSearchDomain = false;
                    IsSearchMetaTag = false;
                    IsSearchPhone = false;
                    IsSearchFax = false;
                    IsSearchProxy = false;
                    IsSearchCustomData = false;
                    IsUseSearchEngines = false;
                    IsUseUrlList = false;
                    IsUseStartUrl = true;
                }

                sessionId = value;
                if (sessionId == 0) {
                    edtSessionInfo.Text = "New Session";
                }

                // In batch mode a new or unassigned session writes a result file with domains
                // included. For example, with value 0 writing is turned on here, and since the
                // write checkbox is enabled for 0 below, the include checkboxes become usable too.
                if (EngineGlobal.Behaviour.ShouldUseBatchSessions && sessionId < 1) {
                    IsEnabledWriteToResultFile = true;
                    IsIncludeUrlsInResults = false;
                    IsIncludeDomainsInResults = true;
                    IsIncludeTitlesInResults = false;
                }

                // From here on, 0 unlocks every field and a positive id locks them, so a started
                // session keeps its source, extraction and result choices.
                edtStartUrl.ReadOnly = (sessionId > 0);
                edtSessionGroup.ReadOnly = (sessionId > 0);
                edtSessionTitle.ReadOnly = (sessionId > 0);
                chbIsEnabledWriteToResultFile.Enabled = (sessionId == 0);
                // The include options follow the write checkbox and are usable only when it is
                // both enabled and checked.
                chbResultsIncludeTitles.Enabled = (chbIsEnabledWriteToResultFile.Enabled && chbIsEnabledWriteToResultFile.Checked);
                chbResultsIncludeUrls.Enabled = chbResultsIncludeTitles.Enabled;
                chbResultsIncludeDomains.Enabled = chbResultsIncludeTitles.Enabled;
                gbGeneral.Enabled = (sessionId == 0);

                foreach (Control item in gbURL.Controls) {
                    // The depth controls and the URL filter button stay editable for started
                    // sessions.
                    if (item == cmbDepth || item == lblDepth || item == chbDepthPositive || item == chbDepthNegative || item == btnUrlFilter)
                        { continue; }
                    item.Enabled = (sessionId == 0);
                }
                gbAuthentification.Enabled = (sessionId == 0);

                foreach (Control item in gbExtractionData.Controls) {
                    // The email and phone/fax filter buttons also stay usable for started
                    // sessions.
                    if (item == btnEmailFilter || item == btnPhoneFaxFilter) { continue; }
                    item.Enabled = (sessionId == 0);
                }
                chbSearchCustomData.Enabled = (sessionId == 0);
                gbDataSearchers.Enabled = (sessionId == 0);
                gbResults.Enabled = (sessionId == 0);

                // Opening results needs a stored session that writes a result file.
                btnOpenFileResults.Enabled = (sessionId > 0 && chbIsEnabledWriteToResultFile.Checked);
                btnOpenFolderResults.Enabled = (sessionId > 0 && chbIsEnabledWriteToResultFile.Checked);

                chbSearchCustomData.Enabled = (sessionId == 0);
                searchCustomDataCollectionControl.Enabled = (sessionId == 0);
                // The warning banner about locked parameters shows only for stored sessions.
                warningControl.Visible = (sessionId > 0);
            }
        }
        /// <summary>
        /// An empty group box stands for the group named Default in both directions: reading an
        /// empty box gives Default, and writing Default empties the box.
        /// </summary>
        public string Group {
            get {
                if (edtSessionGroup.Text == string.Empty) { return "Default"; } else { return edtSessionGroup.Text; }
            }
            set {
                if (value == "Default") { edtSessionGroup.Text = string.Empty; } else { edtSessionGroup.Text = value; }
            }
        }
        public string Title {
            get { return edtSessionTitle.Text; }
            set { edtSessionTitle.Text = value; }
        }
        public string StartUrl {
            get { return edtStartUrl.Text; }
            set { edtStartUrl.Text = value; }
        }
        /// <summary>
        /// The enum is cast straight from and to SelectedIndex, so the combo items must stay in the
        /// same order as the Consts.UrlDepth values.
        /// </summary>
        public Consts.UrlDepth Depth {
            get { return (Consts.UrlDepth)cmbDepth.SelectedIndex; }
            set { cmbDepth.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// Also toggles the page count editor and its label, matching
        /// chbFixedNumber_CheckedChanged.
        /// </summary>
        public bool IsFixedNumber {
            get { return chbFixedNumber.Checked; }
            set {
                chbFixedNumber.Checked = value;
                numFixedNumber.Visible = value;
                lblFixedNumber.Visible = value;
            }
        }
        /// <summary>
        /// Maps the two checkboxes to a depth type: both checked gives PagesAndOffsite, only
        /// positive gives LocalPagesOnly, only negative gives OffsitePagesOnly, and none gives
        /// NoPages. The setter applies the inverse mapping.
        /// </summary>
        public Consts.UrlDepthType DepthType {
            get {
                Consts.UrlDepthType result = Consts.UrlDepthType.NoPages;
                if (chbDepthPositive.Checked && chbDepthNegative.Checked) {
                    result = Consts.UrlDepthType.PagesAndOffsite;
                } else if (chbDepthPositive.Checked) {
                    result = Consts.UrlDepthType.LocalPagesOnly;
                } else if (chbDepthNegative.Checked) {
                    result = Consts.UrlDepthType.OffsitePagesOnly;
                }
                return result;
            }
            set {
                switch (value) {
                    case Consts.UrlDepthType.NoPages:
                        chbDepthPositive.Checked = false;
                        chbDepthNegative.Checked = false;
                        break;
                    case Consts.UrlDepthType.LocalPagesOnly:
                        chbDepthPositive.Checked = true;
                        chbDepthNegative.Checked = false;
                        break;
                    case Consts.UrlDepthType.OffsitePagesOnly:
                        chbDepthPositive.Checked = false;
                        chbDepthNegative.Checked = true;
                        break;
                    case Consts.UrlDepthType.PagesAndOffsite:
                        chbDepthPositive.Checked = true;
                        chbDepthNegative.Checked = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Each mode property sets its radio button and then recomputes the mode-dependent
        /// visibility. Setting Checked to the value it already has raises no CheckedChanged, so the
        /// handler's call back into this setter does not loop.
        /// </summary>
        public bool IsUseStartUrl {
            get { return rbUseStartUrl.Checked; }
            set {
                rbUseStartUrl.Checked = value;
                VisibleOfModeControls();
            }
        }
        public bool IsUseSearchEngines {
            get { return rbUseSearchEngines.Checked; }
            set {
                rbUseSearchEngines.Checked = value;
                VisibleOfModeControls();
            }
        }
        public bool IsUseUrlList {
            get { return rbUseUrlList.Checked; }
            set {
                rbUseUrlList.Checked = value;
                VisibleOfModeControls();
            }
        }
        public bool IsUseAddins {
            get { return rbUseAddins.Checked; }
            set { rbUseAddins.Checked = value; VisibleOfModeControls(); }
        }
        /// <summary>
        /// A null addin, as when the stored setting holds none, selects the first available addin,
        /// or null when no addins exist.
        /// </summary>
        public WDEPro.Addin.Common.CommonAddin ActiveAddin {
            get {
                return addinsControl.ActiveAddin;
            }
            set { addinsControl.ActiveAddin = value ?? WebScraperEngine.GetAvailableAddins().FirstOrDefault(); }
        }
        public string KeywordsForSearchEngines {
            get { return edtSearchEngineKeywords.Text; }
            set { edtSearchEngineKeywords.Text = value; }
        }
        public string UrlListFile {
            get { return edtUrlList.Text; }
            set { edtUrlList.Text = value; }
        }
        private bool isTitleManuallyChanged = false;

        [NonSerialized]
        private List<Engine.MultiThreading.Web.ParsedText> rootDataTree;
        public List<Engine.MultiThreading.Web.ParsedText> SearcherDataTree { get { return rootDataTree; } set { rootDataTree = value; } }
        /// <summary>
        /// Setting Checked here raises CheckedChanged when the value changes, and its handler calls
        /// this setter again with the same value. That nested call changes nothing further.
        /// </summary>
        public bool IsEnabledWriteToResultFile {
            get { return chbIsEnabledWriteToResultFile.Checked; }
            set {
                edtResultFileName.Enabled = value;

                // The open buttons need writing turned on and a stored session that can have
                // results.
                btnOpenFileResults.Enabled = (value && sessionId > 0);
                btnOpenFolderResults.Enabled = (value && sessionId > 0);
                chbIsEnabledWriteToResultFile.Checked = value;

                chbResultsIncludeTitles.Enabled = chbIsEnabledWriteToResultFile.Enabled && chbIsEnabledWriteToResultFile.Checked;
                chbResultsIncludeUrls.Enabled = chbResultsIncludeTitles.Enabled;
                chbResultsIncludeDomains.Enabled = chbResultsIncludeTitles.Enabled;
            }
        }
        
        public bool IsIncludeUrlsInResults {
            get { return chbResultsIncludeUrls.Checked; }
            set { chbResultsIncludeUrls.Checked = value; }
        }
        public bool IsIncludeDomainsInResults {
            get { return chbResultsIncludeDomains.Checked; }
            set { chbResultsIncludeDomains.Checked = value; }
        }
        public bool IsIncludeTitlesInResults {
            get { return chbResultsIncludeTitles.Checked; }
            set { chbResultsIncludeTitles.Checked = value; }
        }
        
        public string ResultFileName {
            get { return edtResultFileName.Text; }
            set { edtResultFileName.Text = value; }
        }

        public bool IsFirstPageAuthentification {
            get { return chbFirstPageAuthentification.Checked; }
            set { chbFirstPageAuthentification.Checked = value; }
        }
        public string UserName {
            get { return edtUserName.Text; }
            set { edtUserName.Text = value; }
        }
        public string UserPassword {
            get { return edtUserPassword.Text; }
            set { edtUserPassword.Text = value; }
        }
        public bool IsSearchEmail {
            get { return chbSearchEmails.Checked; }
            set { chbSearchEmails.Checked = value; }
        }
        public bool IsSearchUrl {
            get { return chbSearchUrls.Checked; }
            set { chbSearchUrls.Checked = value; }
        }
        public bool IsSearchDomain {
            get { return chbSearchDomains.Checked; }
            set { chbSearchDomains.Checked = value; }
        }
        public bool IsSearchMetaTag {
            get { return chbSearchMetaTags.Checked; }
            set { chbSearchMetaTags.Checked = value; }
        }
        public bool IsSearchPhone {
            get { return chbSearchPhones.Checked; }
            set { chbSearchPhones.Checked = value; }
        }
        public bool IsSearchFax {
            get { return chbSearchFaxes.Checked; }
            set { chbSearchFaxes.Checked = value; }
        }
        public bool IsSearchProxy {
            get { return chbSearchProxy.Checked; }
            set { chbSearchProxy.Checked = value; }
        }
        public bool IsSearchCustomData {
            get { return chbSearchCustomData.Checked; }
            set { chbSearchCustomData.Checked = value; }
        }

        public Search.SearchCustomDataCollection CustomDataCollection {
            get { return searchCustomDataCollectionControl.CustomDataCollection; }
            set { searchCustomDataCollectionControl.CustomDataCollection = value; searchCustomDataCollectionControl.BuildControls(); }
        }

        /// <summary>
        /// Derived from the first-page authentication flag. Assigning it leaves the controls
        /// unchanged, so restoring it from settings has no visible effect.
        /// </summary>
        public bool IsSessionWithoutContinuation {
            get {
                return IsFirstPageAuthentification;
            }
            set {
            }
        }

        /// <summary>
        /// Raised at the end of NewSession with null event args.
        /// </summary>
        public event EventHandler NewSessionCreated;

        #region Public methods
        /// <summary>
        /// The addins mode is configured after InitializeComponent, so the addin list and the radio
        /// button already exist.
        /// </summary>
        public CurrentSessionControl() {
            InitializeComponent();
            btnSaveSessionToFile.Visible = EngineGlobal.Behaviour.UsesSaveSessionToFile;
            ConfigureAddinsTab();
        }
        /// <summary>
        /// Builds the parse tree from the current extraction flags and filters, then adds one
        /// branch per custom data entry when custom data search is on. The static rule dictionary
        /// on ParsedText is replaced first, so rules from an earlier build are dropped.
        /// </summary>
        public void BuildDataTree() {
            Engine.MultiThreading.Web.ParsedText.AllSessionRules = new Dictionary<Type, Engine.MultiThreading.Web.Rules.ParsedTextAdditionalRule>();
            rootDataTree = WebScraperEngine.BuildParsedTextTree(IsSearchEmail, emailFilter, faxPhoneFilter, urlFilter, IsSearchUrl, IsSearchDomain, IsSearchMetaTag, IsSearchPhone,
                                                                IsSearchFax, IsSearchProxy, urlFilter.IsTextOnPageAddInResults, IsUseSearchEngines, IsUseAddins, KeywordsForSearchEngines);
            if (IsSearchCustomData) {
                // The collection control's GetXml runs before CustomDataCollection is read.
                searchCustomDataCollectionControl.GetXml();
                foreach (SearchCustomData item in CustomDataCollection.SearchCustomDataList) {
                    // Each custom entry becomes a parent expression named DataName plus _Prepare
                    // that matches the data block, with a child named DataName that matches the
                    // contained value. For an entry named Price, the parent is Price_Prepare and
                    // the child is Price.
                    Engine.MultiThreading.Web.ParsedText o1 = new Engine.MultiThreading.Web.ParsedText(
                        new Web.Expressions.RegularExpression(item.DataName + "_Prepare", Engine.MultiThreading.Common.EngineUtils.NormalizeCustomDataRegex(item.DataBlockAsRegExp)), true, false, item.IsRemoveHtmlTags, false, null, true);
                    Engine.MultiThreading.Web.ParsedText o2 = new Engine.MultiThreading.Web.ParsedText(
                        new Web.Expressions.RegularExpression(item.DataName, Engine.MultiThreading.Common.EngineUtils.NormalizeCustomDataRegex(item.ContainsAsRegExp)), false, false, false, false, null, true);
                    o1.Childs.Add(o2);
                    rootDataTree.Add(o1);
                }
            }
        }
        /// <summary>
        /// Resets every field, the filters and the custom data tabs to a blank new session, then
        /// finishes through NewSession.
        /// </summary>
        public void NewSessionWithCleanControls()
        {
            searchCustomDataCollectionControl.ClearTabs();
            searchCustomDataCollectionControl.AddNextTab();
            IsSearchEmail = true;
            urlFilter = new UrlFilter(); emailFilter = new EmailFilter(); faxPhoneFilter = new FaxPhoneFilter();
            IsSearchUrl = false; IsSearchDomain = false; IsSearchMetaTag = false; IsSearchPhone = false; IsSearchFax = false; IsSearchProxy = false;
            IsUseSearchEngines = false; IsUseStartUrl = true;
            KeywordsForSearchEngines = "";
            edtSessionTitle.Text = ""; StartUrl = "";
            // Writes the field directly, so the SessionId setter's first-use defaults are skipped
            // and NewSession sees 0 and resets the depth.
            sessionId = 0;
            searchCustomDataCollectionControl.SetXml("");
            IsSearchCustomData = false;
            BuildDataTree();
            NewSession();
        }
        public void NewSession(){
            // Depth resets to Clone only when the control already holds a new session; for a
            // stored session the previous depth is kept.
            if (SessionId == 0) Depth = Consts.UrlDepth.Clone;
            Group = "Default";
            SessionId = 0;
            SessionGuid = Guid.NewGuid().ToString();
            isTitleManuallyChanged = false;
            IsFirstPageAuthentification = false;
            ChangeEnabledUserNameAndPassword();
            UpdateSearchCustomData();
            // Group is first set to Default, which leaves the box empty. The getter then reads
            // Default back, and this line keeps the box empty.
            if (Group == "Default") { Group = string.Empty; }
            if (NewSessionCreated != null) {
                NewSessionCreated(this, null);
            }
        }
        /// <summary>
        /// Loads the session into the engine. If the control already shows that same session, it
        /// pushes the control's values into the engine; otherwise it fills the control from the
        /// engine. Any exception during that exchange is logged, the control reverts to a new
        /// session and false is returned. SessionId is set only on success, and exceptions from the
        /// engine's own LoadSession are not caught here.
        /// </summary>
        public bool LoadSession(int sessionId, WebScraperEngine webScraperEngine)
        {
            bool result = true;
            webScraperEngine.LoadSession(sessionId);
            try {
                ShowSessionInfo(webScraperEngine);
                if (this.sessionId != 0 && this.sessionId == sessionId) {
                    UpdateSessionDataFromCurrentControl(webScraperEngine);
                }
                else {
                    UpdateCurrentControlFromSessionData(webScraperEngine);
                }
            }
            catch (Exception ex) {
                TaskLog.Exception(ex);
                result = false;
                btnNewSession_Click(null, null);
            }
            if (result) { SessionId = sessionId; }
            return result;
        }
        /// <summary>
        /// When the engine has no active session info, a fresh SessionInfo is filled by the engine.
        /// That object carries this control's current id, not the id being loaded.
        /// </summary>
        public void ShowSessionInfo(WebScraperEngine webScraperEngine) {
            SessionInfo sessionInfo = webScraperEngine.ActiveSessionInfo;
            if (sessionInfo == null)
            {
                sessionInfo = new SessionInfo();
                sessionInfo.Id = sessionId;
                webScraperEngine.GetSessionData(sessionInfo);
            }

            if (sessionInfo.Id > 0) {
                StringBuilder result = new StringBuilder("Started: " + sessionInfo.DateTimeStarted.ToString());
                // A paused time with zero ticks counts as never paused, so the stop time is shown
                // instead, giving text such as Started: X, Stopped: Y.
                if (sessionInfo.DateTimePaused.Ticks > 0) {
                    result.Append(", Paused: " + sessionInfo.DateTimePaused.ToString());
                } else {
                    result.Append(", Stopped: " + sessionInfo.DateTimeStopped.ToString());
                }
                edtSessionInfo.Text = result.ToString();
            }
        }

        /// <summary>
        /// Copies every setting from the engine's table into the control. Keys are cast directly,
        /// so a missing key for a value type raises an exception on unboxing. Only IsUseUrlList and
        /// UrlListFile have defaults when absent.
        /// </summary>
        private void UpdateCurrentControlFromSessionData(WebScraperEngine webScraperEngine) {
            // An open filter dialog is closed as cancelled before its filter object is replaced
            // below.
            if (currentFilterControl != null) {
                HideFilterControl(currentFilterControl, false);
            }
            SessionGuid = (string)webScraperEngine.Settings["SessionGuid"];
            Group = (string)webScraperEngine.Settings["SessionGroup"];
            Title = (string)webScraperEngine.Settings["SessionTitle"];
            StartUrl = (string)webScraperEngine.Settings["StartUrl"];
            Depth = (Consts.UrlDepth)webScraperEngine.Settings["UrlDepth"];
            DepthType = (Consts.UrlDepthType)webScraperEngine.Settings["UrlDepthType"];
            IsFixedNumber = (bool)webScraperEngine.Settings["IsFixedNumberOfPages"];
            numFixedNumber.Value = (int)webScraperEngine.Settings["FixedNumberOfPages"];
            IsUseSearchEngines = (bool)webScraperEngine.Settings["IsUseSearchEngines"];
            IsUseAddins = (bool)webScraperEngine.Settings["IsUseAddins"];
            ActiveAddin = (WDEPro.Addin.Common.CommonAddin)webScraperEngine.Settings["ActiveAddin"];
            KeywordsForSearchEngines = (string)webScraperEngine.Settings["KeywordsForSearchEngines"];
            IsUseUrlList = webScraperEngine.Settings.Contains("IsUseUrlList") ? (bool)webScraperEngine.Settings["IsUseUrlList"] : false;
            UrlListFile = webScraperEngine.Settings.Contains("UrlListFile") ? (string)webScraperEngine.Settings["UrlListFile"] : string.Empty;
            // Start URL mode is chosen when none of the other three modes was stored as true, so
            // this line must follow their restoration.
            IsUseStartUrl = !IsUseSearchEngines && !IsUseUrlList && !IsUseAddins;
            urlFilter = ((UrlFilter)webScraperEngine.Settings["UrlFilter"]);
            emailFilter = (EmailFilter)webScraperEngine.Settings["EmailFilter"];
            faxPhoneFilter = (FaxPhoneFilter)webScraperEngine.Settings["FaxPhoneFilter"];
            IsFirstPageAuthentification = (bool)webScraperEngine.Settings["IsFirstPageAuthentification"];
            UserName = (string)webScraperEngine.Settings["UserName"];
            UserPassword = (string)webScraperEngine.Settings["UserPassword"];
            IsSearchEmail = (bool)webScraperEngine.Settings["IsSearchEmail"];
            IsSearchUrl = (bool)webScraperEngine.Settings["IsSearchUrl"];
            IsSearchDomain = (bool)webScraperEngine.Settings["IsSearchDomain"];
            IsSearchMetaTag = (bool)webScraperEngine.Settings["IsSearchMetaTag"];
            IsSearchPhone = (bool)webScraperEngine.Settings["IsSearchPhone"];
            IsSearchFax = (bool)webScraperEngine.Settings["IsSearchFax"];
            IsSearchProxy = (bool)webScraperEngine.Settings["IsSearchProxy"];
            IsSearchCustomData = (bool)webScraperEngine.Settings["IsSearchCustomData"];
            CustomDataCollection = (Search.SearchCustomDataCollection)webScraperEngine.Settings["SearchCustomDataCollection"];
            ResultFileName = (string)webScraperEngine.Settings["ResultFileName"];
            // Set after ResultFileName and before the include flags, because its setter updates
            // the enabled state of those include checkboxes.
            IsEnabledWriteToResultFile = (bool)webScraperEngine.Settings["IsEnabledWriteToResultFile"];
            IsIncludeUrlsInResults = (bool)webScraperEngine.Settings["IsIncludeUrlsInResults"];
            IsIncludeDomainsInResults = (bool)webScraperEngine.Settings["IsIncludeDomainsInResults"];
            IsIncludeTitlesInResults = (bool)webScraperEngine.Settings["IsIncludeTitlesInResults"];
            SearcherDataTree = (List<Engine.MultiThreading.Web.ParsedText>)webScraperEngine.Settings["DataTree"];
            IsSessionWithoutContinuation = (bool)webScraperEngine.Settings["IsSessionWithoutContinuation"];
        }
        /// <summary>
        /// Writes every control value into the engine's settings table, under the same keys that
        /// UpdateCurrentControlFromSessionData reads.
        /// </summary>
        public void UpdateSessionDataFromCurrentControl(WebScraperEngine webScraperEngine) {
            webScraperEngine.Settings["SessionGuid"] = SessionGuid;
            webScraperEngine.Settings["SessionGroup"] = Group;
            webScraperEngine.Settings["SessionTitle"] = Title;
            webScraperEngine.Settings["StartUrl"] = StartUrl;
            webScraperEngine.Settings["UrlDepth"] = Depth;
            webScraperEngine.Settings["UrlDepthType"] = DepthType;
            webScraperEngine.Settings["IsFixedNumberOfPages"] = IsFixedNumber;
            webScraperEngine.Settings["FixedNumberOfPages"] = (int)numFixedNumber.Value;
            webScraperEngine.Settings["IsUseSearchEngines"] = IsUseSearchEngines;
            webScraperEngine.Settings["IsUseAddins"] = IsUseAddins;
            webScraperEngine.Settings["ActiveAddin"] = ActiveAddin;
            webScraperEngine.Settings["KeywordsForSearchEngines"] = KeywordsForSearchEngines;
            webScraperEngine.Settings["IsUseUrlList"] = IsUseUrlList;
            webScraperEngine.Settings["UrlListFile"] = UrlListFile;
            // Proxy use comes from the application settings, not from this control.
            webScraperEngine.Settings["IsUseProxyServers"] = Properties.Settings.Default.UseProxy;
            // Each filter is initialised before it is stored.
            urlFilter.Init();
            webScraperEngine.Settings["UrlFilter"] = urlFilter;
            emailFilter.Init();
            webScraperEngine.Settings["EmailFilter"] = emailFilter;
            faxPhoneFilter.Init();
            webScraperEngine.Settings["FaxPhoneFilter"] = faxPhoneFilter;
            webScraperEngine.Settings["IsFirstPageAuthentification"] = IsFirstPageAuthentification;
            webScraperEngine.Settings["UserName"] = UserName;
            webScraperEngine.Settings["UserPassword"] = UserPassword;
            webScraperEngine.Settings["IsSearchEmail"] = IsSearchEmail;
            webScraperEngine.Settings["IsSearchUrl"] = IsSearchUrl;
            webScraperEngine.Settings["IsSearchDomain"] = IsSearchDomain;
            webScraperEngine.Settings["IsSearchMetaTag"] = IsSearchMetaTag;
            webScraperEngine.Settings["IsSearchPhone"] = IsSearchPhone;
            webScraperEngine.Settings["IsSearchFax"] = IsSearchFax;
            webScraperEngine.Settings["IsSearchProxy"] = IsSearchProxy;
            webScraperEngine.Settings["IsSearchCustomData"] = IsSearchCustomData;
            webScraperEngine.Settings["SearchCustomDataCollection"] = CustomDataCollection;
            webScraperEngine.Settings["ResultFileName"] = ResultFileName;
            webScraperEngine.Settings["IsEnabledWriteToResultFile"] = IsEnabledWriteToResultFile;
            webScraperEngine.Settings["IsIncludeUrlsInResults"] = IsIncludeUrlsInResults;
            webScraperEngine.Settings["IsIncludeDomainsInResults"] = IsIncludeDomainsInResults;
            webScraperEngine.Settings["IsIncludeTitlesInResults"] = IsIncludeTitlesInResults;
            // Rebuilt here so the stored tree reflects the flags and filters written above.
            BuildDataTree();
            webScraperEngine.Settings["DataTree"] = SearcherDataTree;
            webScraperEngine.Settings["IsSessionWithoutContinuation"] = IsSessionWithoutContinuation;
        }
        /// <summary>
        /// Chooses the field to focus by looking for a quoted field name, such as 'Start Url', in
        /// the exception message. A message that matches none of them changes nothing.
        /// </summary>
        public void FocusControlByException(Exception ex)
        {
            if (ex.Message.Contains("'Session Name'")) { edtSessionTitle.Focus(); }
            else if (ex.Message.Contains("'Url List'")) { btnUrlListBrowse.Focus(); }
            else if (ex.Message.Contains("'Start Url'")) { edtStartUrl.Focus(); }
            else if (ex.Message.Contains("'Keywords'")) { edtSearchEngineKeywords.Focus(); edtSearchEngineKeywords_Enter(null, null); }
        }
        #endregion

        #region GUI events
        private void btnNewSession_Click(object sender, EventArgs e) {
            NewSession();
        }
        private void btnOpenResults_Click(object sender, EventArgs e) {
            btnOpenFileResults.Enabled = false;
            try {
                // Opens the result CSV in Notepad. The path is the group's result folder plus
                // ResultFileName and .csv, with double quotes stripped and the whole path quoted.
                // The button is disabled while starting, errors are ignored, and the button is
                // re-enabled in finally.
                System.Diagnostics.Process.Start("notepad.exe", ("\"" + Path.Combine(WebScraperEngine.GetResultFolderIncludeSessionGroup(Group), ResultFileName + ".csv").Replace("\"", string.Empty) + "\""));
            } catch {

            } finally {
                btnOpenFileResults.Enabled = true;
            }
        }
        private void btnOpenFolderResult_Click(object sender, EventArgs e) {
            btnOpenFolderResults.Enabled = false;
            try {
                System.Diagnostics.Process.Start(WebScraperEngine.GetResultFolderIncludeSessionGroup(Group));
            } catch {

            } finally {
                btnOpenFolderResults.Enabled = true;
            }
        }
        private void edtStartUrl_TextChanged(object sender, EventArgs e) {
            // Typing a start URL proposes a title from it, unless the title was typed by hand.
            AutoSetupSessionTitle(StartUrl);
        }
        private void edtStartUrl_KeyDown(object sender, KeyEventArgs e) {
            // Ctrl+A selects all of the start URL.
            if (e.Control && e.KeyCode == Keys.A) {
                edtStartUrl.SelectAll();
            }
        }
        private void edtSearchEngineKeywords_TextChanged(object sender, EventArgs e) {
            AutoSetupSessionTitle(KeywordsForSearchEngines);
        }
        private void edtSearchEngineKeywords_Enter(object sender, EventArgs e) {
            // Turns the session form's default button off while the keyword box has focus; the
            // Leave handler turns it back on. Outside a CurrentSessionForm nothing happens.
            if (GetSessionForm() != null) {
                GetSessionForm().EnabledDefaultButton(false);
            }
        }
        private void edtSearchEngineKeywords_Leave(object sender, EventArgs e) {
            if (GetSessionForm() != null) {
                GetSessionForm().EnabledDefaultButton(true);
            }
        }
        private void edtSessionTitle_TextChanged(object sender, EventArgs e) {
            // Titles of stored sessions are not tracked.
            if (sessionId > 0) { return; }
            // AutoSetupSessionTitle detaches this handler while it writes, so a call here is a
            // change that counts as manual.
            if (sender != null) { isTitleManuallyChanged = true; }

            // The result file name follows the title through GetSafeFileName.
            ResultFileName = Engine.MultiThreading.Common.EngineUtils.GetSafeFileName(Title);
            // Clearing the title hands naming back to AutoSetupSessionTitle.
            if (Title == string.Empty) { isTitleManuallyChanged = false; }
        }

        private void cmbDepth_SelectedIndexChanged(object sender, EventArgs e) {
            // Items 0 and 2 hide the positive and negative checkboxes, and any index above 1
            // checks both. For example, choosing item 5 shows and checks both, so DepthType reads
            // PagesAndOffsite; item 2 checks both but leaves them hidden.
            bool isVisible = ((cmbDepth.SelectedIndex != 0) && (cmbDepth.SelectedIndex != 2));
            chbDepthPositive.Visible = isVisible;
            chbDepthNegative.Visible = isVisible;
            if (cmbDepth.SelectedIndex > 1) {
                chbDepthPositive.Checked = true;
                chbDepthNegative.Checked = true;
            }
        }

        private void chbFirstPageAuthentification_CheckedChanged(object sender, EventArgs e) {
            ChangeEnabledUserNameAndPassword();
        }
        private void chbSearchCustomData_CheckedChanged(object sender, EventArgs e) {
            UpdateSearchCustomData();
        }
        private void rbUseStartUrl_CheckedChanged(object sender, EventArgs e) {
            // Switching modes also raises this event for the radio being unchecked, so the mode
            // controls are recomputed once per radio involved.
            IsUseStartUrl = rbUseStartUrl.Checked;
            chbSearchCustomData.Enabled = true;
            edtStartUrl.Focus();
        }
        private void rbUseSearchEngines_CheckedChanged(object sender, EventArgs e) {
            IsUseSearchEngines = rbUseSearchEngines.Checked;
            // Search engine mode disables the depth combo and checkboxes, and leaving the mode
            // enables them again.
            cmbDepth.Enabled = !rbUseSearchEngines.Checked;
            chbDepthPositive.Enabled = !rbUseSearchEngines.Checked;
            chbDepthNegative.Enabled = !rbUseSearchEngines.Checked;
            // The Enter handler is also called directly, turning the form's default button off.
            edtSearchEngineKeywords.Focus(); edtSearchEngineKeywords_Enter(null, null);
        }
        private void rbUseAddins_CheckedChanged(object sender, EventArgs e) {
            IsUseAddins = rbUseAddins.Checked; addinsControl.Focus();
        }

        private void rbUseUrlList_CheckedChanged(object sender, EventArgs e) {
            IsUseUrlList = rbUseUrlList.Checked; btnUrlListOpen.Focus();
        }

        private void chbIsEnabledWriteToResultFile_CheckedChanged(object sender, EventArgs e) {
            IsEnabledWriteToResultFile = chbIsEnabledWriteToResultFile.Checked;
        }

        private void btnUrlFilter_Click(object sender, EventArgs e) {
            ShowFilterControl(new UrlFilterControl(), urlFilter);
        }
        private void btnEmailFilter_Click(object sender, EventArgs e) {
            ShowFilterControl(new EmailFilterControl(), emailFilter);
        }
        private void btnPhoneFaxFilter_Click(object sender, EventArgs e) {
            // The phone/fax filter dialog receives the current phone and fax check states.
            ShowFilterControl(new FaxPhoneFilterControl(chbSearchPhones.Checked, chbSearchFaxes.Checked), faxPhoneFilter);
        }
        /// <summary>
        /// ShowFilterControl attaches both handlers; the sender is the filter control that raised
        /// the event.
        /// </summary>
        private void filterControl_Cancelled(object sender, EventArgs e) {
            HideFilterControl(sender as BaseFilterControl, false);
        }
        private void filterControl_Applied(object sender, EventArgs e) {
            HideFilterControl(sender as BaseFilterControl, true);
        }

        private void btnSaveSessionToFile_Click(object sender, EventArgs e) {
            using (SaveFileDialog sfd = new SaveFileDialog()) {
                sfd.AddExtension = true;
                sfd.Filter = "*.xml|*.xml";
                if (sfd.ShowDialog() == DialogResult.OK) {
                    string fileName = sfd.FileName;
                    // An empty keyword list writes one file with no keyword override.
                    SaveCurrentSessionToFiles(fileName, new string[] { });
                    MessageBox.Show("The session is saved.", FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Loads a session XML as a new session. It then refreshes the controls whose state depends
        /// on the loaded values: the credentials, the depth combo and the custom data tabs.
        /// </summary>
        private void button2_Click(object sender, EventArgs e) {
            using (OpenFileDialog ofd = new OpenFileDialog()) {
                ofd.AddExtension = true;
                ofd.Filter = "*.xml|*.xml";
                if (ofd.ShowDialog() == DialogResult.OK) {
                    string fileName = ofd.FileName;
                    LoadCurrentSessionFromFile(fileName);
                    ChangeEnabledUserNameAndPassword();
                    UpdateDepthControl();
                    UpdateSearchCustomData();
                }
            }
        }
        #endregion

        private void chbFixedNumber_CheckedChanged(object sender, EventArgs e) {
            numFixedNumber.Visible = chbFixedNumber.Checked;
            lblFixedNumber.Visible = chbFixedNumber.Checked;
        }

        private void btnSearchEngines_Click(object sender, EventArgs e) {
            SearchEnginesControl control = new SearchEnginesControl();
            // The search engine settings are read from a per-session file chosen by SessionGuid.
            control.LoadSettings(WebScraperEngine.SearchEnginesFileForSession(SessionGuid));
            new ShellForm(control) { FormBorderStyle = FormBorderStyle.FixedDialog, Text = "Search engines" }.ShowDialog();
        }

        private void btnUrlListBrowse_Click(object sender, EventArgs e) {
            if (ofdUrlListFile.ShowDialog() == DialogResult.OK) {
                UrlListFile = ofdUrlListFile.FileName;
            }
        }

        private void btnUrlListOpen_Click(object sender, EventArgs e) {
            try {
                // Opens the URL list file with the shell's default program; failures are ignored.
                System.Diagnostics.Process.Start(UrlListFile);
            }
            catch {

            }
        }

        private void chbSearchEmails_CheckedChanged(object sender, EventArgs e) {

        }

        private void chbSearchProxy_CheckedChanged(object sender, EventArgs e) {

        }

        private void btnCaptureCookie_Click(object sender, EventArgs e) {
            // Opens the cookie grabber on the start URL. On OK, the grabbed cookie is appended to
            // the start URL through HTTPUtils.AddCookieToUrl.
            using (GrabCookieForm ff = new GrabCookieForm())
            {
                ff.Url = edtStartUrl.Text;
                ff.Go();
                if (ff.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    edtStartUrl.Text = HTTPUtils.AddCookieToUrl(edtStartUrl.Text, ff.GrabbedCookie);
                    MessageBox.Show("Cookie is grabbed. The captured cookie is added\r\nto the end of the 'Start Url'.", "Cookie Grappber", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void ConfigureAddinsTab() {
            // Moves the addin selector into the area used by the other modes' fields, since it is
            // shown only in addins mode.
            addinsControl.Location = new Point(12, 44);
            addinsControl.Size = new Size(515, 63);
            
            // The addins mode is offered only when at least one addin exists.
            rbUseAddins.Visible = WebScraperEngine.GetAvailableAddins().Count() > 0;
            if (rbUseAddins.Visible) { addinsControl.Fill(WebScraperEngine.GetAvailableAddins()); }
        }
        private void ChangeEnabledUserNameAndPassword() {
            // Credentials are editable only for a new session with first-page authentication on,
            // and the user name box then receives focus.
            edtUserName.Enabled = IsFirstPageAuthentification && sessionId == 0;
            edtUserPassword.Enabled = edtUserName.Enabled;
            if (edtUserName.Enabled) { edtUserName.Focus(); }
        }
        private void UpdateDepthControl() {
            // NoPages forces the first combo item and disables the combo; the other depth types
            // enable it.
            switch (DepthType) {
                case Consts.UrlDepthType.NoPages:
                    cmbDepth.SelectedIndex = 0;
                    cmbDepth.Enabled = false;
                    break;
                case Consts.UrlDepthType.LocalPagesOnly:
                    cmbDepth.Enabled = true;
                    break;
                case Consts.UrlDepthType.OffsitePagesOnly:
                    cmbDepth.Enabled = true;
                    break;
                case Consts.UrlDepthType.PagesAndOffsite:
                    cmbDepth.Enabled = true;
                    break;
            }
        }
        private void UpdateSearchCustomData() {
            // The custom data editor follows its checkbox, and turning it on adds a first tab when
            // there is none.
            searchCustomDataCollectionControl.Enabled = chbSearchCustomData.Checked;
            if (chbSearchCustomData.Checked) { if (searchCustomDataCollectionControl.TabCount == 0) searchCustomDataCollectionControl.AddNextTab(); }
        }

        /// <summary>
        /// Saves the current session into its group's batch folder and registers each written file
        /// as a batch session. Returns false only when the user declines to load a keyword file in
        /// search engine mode. Save errors are logged and shown, and true is still returned.
        /// </summary>
        public bool ToBatchListClick() {
            if (Title.Trim() == String.Empty) {
                // An empty title gets an automatic one built from the timestamp alone, unless the
                // title was typed by hand.
                AutoSetupSessionTitle(string.Empty);
            }

            // The file name is the title plus .xml, placed in the group's batch folder.
            string fileNameToSave = Path.Combine(WebScraperEngine.GetBatchFolderIncludeSessionGroup(Group), edtSessionTitle.Text + ".xml");
            string[] keywordsList = new string[] { KeywordsForSearchEngines };
            //getting keywords list from file if search engines
            if (IsUseSearchEngines) {
                if (MessageBox.Show("Do you want to load keywords list from file?",
                    WebScraperEngine.ApplicationTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    if (ofdSelectKeywordsFile.ShowDialog() == DialogResult.OK) {                       
                        using(StreamReader streamReader = new StreamReader(ofdSelectKeywordsFile.FileName, Encoding.UTF8)){
                            // Each non-empty line of the UTF-8 file becomes one keyword, which
                            // later yields one session file per keyword. If the dialog is
                            // cancelled, the keyword box's text stays the single keyword.
                            keywordsList = streamReader.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                } else { return false; }
            }

            try {
                //saving sessions
                string[] fileNames = SaveCurrentSessionToFiles(fileNameToSave, keywordsList);
                //adding session to the batch list
                foreach (string item in fileNames) {
                    // A group that is blank after trimming is registered as Default.
                    string group = Group.Trim() != string.Empty ? Group.Trim() : "Default";
                    BatchSessions.AddBatchSession(group, item);
                }
                MessageBox.Show("Session was saved successfully.", WebScraperEngine.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) {
                TaskLog.Exception(ex);
                MessageBox.Show("Exception: " + ex.Message, WebScraperEngine.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return true;
        }
        /// <summary>
        /// Unless the title was typed by hand, builds a new one and also uses it as the result
        /// name. The title is the current time in the yyyy-MM-dd--HH-mm-ss pattern, three hyphens
        /// and the given text, passed through GetSafeFileName. The title handler is detached
        /// meanwhile so the change is not taken as manual.
        /// </summary>
        private void AutoSetupSessionTitle(string title) {
            if (!isTitleManuallyChanged) {
                edtSessionTitle.TextChanged -= new EventHandler(edtSessionTitle_TextChanged);
                Title = Engine.MultiThreading.Common.EngineUtils.GetSafeFileName(DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss") + "---" + title);
                ResultFileName = Title;
                edtSessionTitle.TextChanged += new EventHandler(edtSessionTitle_TextChanged);
            }
        }
        /// <summary>
        /// In search engine mode with several keywords, writes one XML file per keyword; otherwise
        /// writes a single file. All files go through one engine instance, and the method returns
        /// the names it listed.
        /// </summary>
        public string[] SaveCurrentSessionToFiles(string fileName, string[] keywordsList) {
            List<string> listFileNames = new List<string>();
            using (WebScraperEngine webScraperEngine = new WebScraperEngine(false)) {
                // The given name is listed when search engines are off or only one keyword exists.
                // For example, with search engines on, Shop.xml and the keywords red and blue give
                // Shop - red.xml and Shop - blue.xml in the same folder, and Shop.xml itself is
                // neither written nor listed.
                if (!IsUseSearchEngines || keywordsList.Length == 1) {
                    listFileNames.Add(fileName);
                }
                FileInfo fi = new FileInfo(fileName);
                if (keywordsList.Length > 0) {
                    //using list of keywords 
                    foreach (string item in keywordsList) {
                        //forming keywords names like Serach Engines - keyword.xml
                        if (IsUseSearchEngines && keywordsList.Length > 1) {
                            string sfileNameKeyword = Path.Combine(fi.DirectoryName,
                                Engine.MultiThreading.Common.EngineUtils.GetSafeFileName(fi.Name.Replace(fi.Extension, " - " + item)) + fi.Extension);
                            listFileNames.Add(sfileNameKeyword);
                            SaveWebScraperEngineToXmlFile(webScraperEngine, sfileNameKeyword, item);
                        }
                        else {
                            // With search engines off, or with a single keyword, the keyword is
                            // written into the given file.
                            SaveWebScraperEngineToXmlFile(webScraperEngine, fileName, item);
                        }
                    }
                }
                else {
                    // With no keywords at all, the file is written once without a keyword
                    // override.
                    SaveWebScraperEngineToXmlFile(webScraperEngine, fileName, string.Empty);
                }
            }
            return listFileNames.ToArray();
        }
        /// <summary>
        /// Pushes the control values into the engine and lets it initialise its session data. It
        /// then overrides the keywords when one is given and overwrites the file with the engine's
        /// XML in UTF-8.
        /// </summary>
        private void SaveWebScraperEngineToXmlFile(WebScraperEngine webScraperEngine, string fileName, string keywords) {
            using (StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.UTF8)) {
                UpdateSessionDataFromCurrentControl(webScraperEngine);
                webScraperEngine.InitSessionData();
                if (keywords != string.Empty) { webScraperEngine.KeywordsForSearchEngines = keywords; }
                string xml = webScraperEngine.GetXml();
                streamWriter.Write(xml);
            }
        }
        /// <summary>
        /// Group is cleared, the title becomes the file name without its extension, and results go
        /// to that title. For example, "Shop.xml" gives title "Shop" and result name
        /// GetSafeFileName("Shop").
        /// </summary>
        public void LoadCurrentSessionFromFile(string fileName) {
            using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8)) {
                string xml = sr.ReadToEnd();
                using (WebScraperEngine webScraperEngine = new WebScraperEngine(false)) {
                    webScraperEngine.SetXml(xml);
                    FileInfo fi = new FileInfo(fileName);
                    string group = "";
                    string title = fi.Name.Replace(fi.Extension, "");

                    webScraperEngine.Settings["SessionGroup"] = group;
                    webScraperEngine.Settings["SessionTitle"] = title;
                    // The stored guid is replaced with the result of NewSessionGuid, so the loaded
                    // session does not reuse the guid saved in the file.
                    webScraperEngine.Settings["SessionGuid"] = WebScraperEngine.NewSessionGuid((string)webScraperEngine.Settings["SessionGuid"]);
                    webScraperEngine.Settings["ResultFileName"] = Engine.MultiThreading.Common.EngineUtils.GetSafeFileName(title); 
                    
                    // SessionId is set to 0 before the values are copied, so the control is
                    // treated as a new, editable session.
                    SessionId = 0; SessionGuid = Guid.NewGuid().ToString(); // Session shalln't coinside with saved file
                         
                    UpdateCurrentControlFromSessionData(webScraperEngine);
                }
            }
        }
        #region Filters control's visualization
        /// <summary>
        /// Shows the filter editor modally inside a ShellForm sized to the control plus 8 pixels
        /// each way, with the filter's description as caption. The control edits the given filter
        /// object, loaded through LoadSettings. Applied or Cancelled then closes the dialog through
        /// HideFilterControl.
        /// </summary>
        private void ShowFilterControl(BaseFilterControl control, Filter filter) {
            currentFilterControl = control;
            using (Form f = new ShellForm(control))
            {
                f.Text = filter.Description;
                f.Width = control.Width + 8; f.Height = control.Height + 8; control.Dock = System.Windows.Forms.DockStyle.Fill;
                control.Filter = filter;
                control.LoadSettings();
                control.IsReadOnly = false;
                control.Applied += new EventHandler(filterControl_Applied);
                control.Cancelled += new EventHandler(filterControl_Cancelled);
                f.ShowDialog();
            }
        }
        /// <summary>
        /// Detaches both handlers, saves the control's settings into its filter only when applied,
        /// and sets the parent form's DialogResult, which closes the modal dialog. Removing with a
        /// new delegate works because delegates to the same method on the same object compare
        /// equal.
        /// </summary>
        private void HideFilterControl(BaseFilterControl control, bool isApplied) {
            currentFilterControl = null;
            control.Applied -= new EventHandler(filterControl_Applied);
            control.Cancelled -= new EventHandler(filterControl_Cancelled);
            warningControl.Visible = (sessionId > 0);
            if (isApplied) { control.SaveSettings(); }
            
            if (control.Parent != null) {
                (control.Parent as Form).DialogResult = isApplied ? DialogResult.OK : DialogResult.Cancel;
            }
        }
        #endregion

        /// <summary>
        /// Recomputes which data source fields are visible from the four mode flags. Depth controls
        /// show for start URL and URL list modes, with the positive and negative checkboxes hidden
        /// for combo items 0 and 2, as in cmbDepth_SelectedIndexChanged. The page count shows in
        /// every mode except addins, and authentication is enabled only in start URL mode.
        /// </summary>
        private void VisibleOfModeControls() {
            lblStartUrl.Visible = IsUseStartUrl; edtStartUrl.Visible = IsUseStartUrl;
            btnSearchEngines.Visible = IsUseSearchEngines; lblSearchEngineKeywords.Visible = IsUseSearchEngines; edtSearchEngineKeywords.Visible = IsUseSearchEngines;
            lblDepth.Visible = IsUseStartUrl || IsUseUrlList; cmbDepth.Visible = IsUseStartUrl || IsUseUrlList; chbDepthPositive.Visible = IsUseStartUrl || IsUseUrlList; chbDepthNegative.Visible = IsUseStartUrl || IsUseUrlList;
            if (IsUseStartUrl || IsUseUrlList) {
                bool isVisible = ((cmbDepth.SelectedIndex != 0) && (cmbDepth.SelectedIndex != 2));
                chbDepthPositive.Visible = isVisible;
                chbDepthNegative.Visible = isVisible;
            }

            chbFixedNumber.Visible = (IsUseStartUrl || IsUseUrlList) || IsUseSearchEngines;
            lblFixedNumber.Visible = ((IsUseStartUrl || IsUseUrlList || IsUseSearchEngines) && chbFixedNumber.Checked);
            numFixedNumber.Visible = ((IsUseStartUrl || IsUseUrlList || IsUseSearchEngines) && chbFixedNumber.Checked);

            lblUrlList.Visible = IsUseUrlList; edtUrlList.Visible = IsUseUrlList; btnUrlListBrowse.Visible = IsUseUrlList; btnUrlListOpen.Visible = IsUseUrlList;

            gbAuthentification.Enabled = IsUseStartUrl;

            addinsControl.Visible = IsUseAddins;
        }
        #region Helpers
        /// <summary>
        /// The control counts as hosted by a session form when its parent's parent is a
        /// CurrentSessionForm; otherwise this returns null.
        /// </summary>
        private CurrentSessionForm GetSessionForm() {
            return (this.Parent != null && this.Parent.Parent is CurrentSessionForm) ? this.Parent.Parent as CurrentSessionForm : null;
        }
        #endregion

        /// <summary>
        /// On the first load with an active command-line session, loads the input file as a new
        /// session and refreshes the dependent controls. It then re-enables the default button and
        /// clicks the form's AcceptButton to start the session. A missing file shows a not-found
        /// message, and any exception along the way shows the bad file name message.
        /// </summary>
        private void CurrentSessionControl_Load(object sender, EventArgs e)
        {
            chbSearchCustomData.Enabled = true;
            if (isRunningFromCmdSession) { }
            else if(CmdSession.IsActive) {
                isRunningFromCmdSession = true;
                try {
                    if (System.IO.File.Exists(CmdSession.InputSessionFileName)) {
                        LoadCurrentSessionFromFile(CmdSession.InputSessionFileName);
                        ChangeEnabledUserNameAndPassword();
                        UpdateDepthControl();
                        UpdateSearchCustomData();
                        edtSearchEngineKeywords_Leave(null, null);
                        this.FindForm().AcceptButton.PerformClick();
                    } else {
                        MessageBox.Show("File ''" + CmdSession.InputSessionFileName + "'' not found", this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
                catch (Exception) {
                    MessageBox.Show("Bad file name ''" + CmdSession.InputSessionFileName + "''", this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}

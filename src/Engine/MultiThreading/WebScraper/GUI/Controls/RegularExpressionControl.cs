/*
 * A Windows Forms editor builds a scraping pattern from Begins, Contains and Ends fields and tests
 * it live against a downloaded page. LoadFromUrl fetches the URL on a pool thread while the visual
 * builder loads the same address. The text reaches edtText through Invoke, and a load counter lets
 * only the newest load through. Edits to the fields arm a 2-second timer whose tick runs
 * LightText. LightText runs the block regex under a time limit, filters groups by the Contains
 * pattern, and has LightSubstring paint each match, its markers and any sub-item hits.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Web;
using Engine.MultiThreading.Web.Expressions;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.Web.Model.Requester.Web;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Properties;
using SmartBrowser;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// The control reads and writes static state that lives on other classes:
    /// CustomDataEditorForm.ExitProc, BrowserForm.ItemsIsSubItemsBuild and
    /// SearchCustomDataCollectionControl.RegExprPatt. It also looks up open forms by the names
    /// "BrowserForm" and "ShellForm", so what it paints depends on those forms at the time of each
    /// call.
    /// </summary>
    public class RegularExpressionControl : BaseControl
    {
        /// <summary>
        /// The leading spaces push the caption text past btnPrev, the counter and btnNext, which
        /// sit over the top-left corner of gbText.
        /// </summary>
        private const string pageContent = "                                  Page content ";

        /// <summary>
        /// Each array holds a label in element 0; "Price" and "Old price" get special handling.
        /// Elements 1 onward are patterns, matched case-insensitively inside each highlighted
        /// match. The list is static, so every instance sees the same list.
        /// </summary>
        public static List<string[]> SubItemsRegExpr = new List<string[]>();
        /// <summary>
        /// This is a 1-based match number. It survives relights so the same match can be
        /// reselected.
        /// </summary>
        public static int BackLightIndex = 1;

        /// <summary>
        /// This is a write-only entry point for navigation. Assigning a new address loads it at
        /// once, the same way the Load button does.
        /// </summary>
        public string GoToSmartBrowserUrl
        {
            set
            {
                // Trailing slashes are ignored, so "a/" and "a" do not trigger a reload. A
                // different URL clears all three markers before loading.
                if (Url.TrimEnd('/') != value.TrimEnd('/'))
                {
                    // The markers are cleared before loading, so EndLoadFromUrlSafe finds an empty
                    // Begins field and skips highlighting the new page with the old pattern.
                    DataStarts = "";
                    DataContains = "";
                    DataEnds = "";
                    Url = value;
                    // Null arguments are fine here because the handler reads neither. It is the
                    // same path the Load button and the Enter key take.
                    btnGo_Click(null, null);
                }
            }
        }
        /// <summary>
        /// This is static and shared by all instances. Only the UI thread writes it: a load's
        /// worker keeps its own text, which becomes this one when the load ends, unless a later
        /// load has started since.
        /// </summary>
        private static string downloadedPage = "";
        /// <summary>
        /// This is the sequence number of the latest load and is only changed on the UI thread.
        /// LoadFromUrl increments it and hands the new value to the worker, and EndLoadFromUrl
        /// drops any result whose number no longer matches. For example, with loads 1 and 2 started
        /// quickly, a late finish from load 1 is discarded.
        /// </summary>
        private int loadCount = 0;

        /// <summary>
        /// The Plain text check box is shown only when the global behaviour setting enables the
        /// advanced editor. IsRemoveHtmlTags still reads its state while it is hidden.
        /// </summary>
        public RegularExpressionControl()
        {
            InitializeComponent();
            chbPlainText.Visible = EngineGlobal.Behaviour.UsesAdvancedVisualCustomDataEditor;
            Disposed += RegularExpressionControl_Disposed;
        }

        void RegularExpressionControl_Disposed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the splitter's Y coordinate is applied, because splitter1 is docked to the top and
        /// only its vertical position matters for the layout.
        /// </summary>
        public override void LoadSettings()
        {
            RegExp = Settings.Default.RegExpEditorRegExp;
            splitter1.SplitPosition = Settings.Default.splitter1Location.Y;
        }

        /// <summary>
        /// RegExp returns the generated block regex, so the saved value is the built pattern, not
        /// the raw Begins text. The splitter position is not written here, because
        /// splitter1.Location is data-bound to the same setting with OnPropertyChanged in
        /// InitializeComponent.
        /// </summary>
        public override void SaveSettings()
        {
            Settings.Default.RegExpEditorLoadFromUrl = Url;
            Settings.Default.RegExpEditorRegExp = RegExp;
        }

        #region Events

        /// <summary>
        /// This is backed directly by the URL text box with no trimming. LoadFromUrl trims when it
        /// starts a load.
        /// </summary>
        public string Url
        {
            get { return edtUrl.Text; }
            set { edtUrl.Text = value; }
        }

        /// <summary>
        /// Reading this combines Begins, Ends and the two match check boxes through
        /// GenerateBlockRegex, and the Contains field takes no part. Assigning a value leaves all
        /// fields as they are.
        /// </summary>
        public string RegExp
        {
            get { return GenerateBlockRegex(); }
            set
            {
            }
        }
        public string DataStarts
        {
            get { return edtCustomDataStarts.Text; }
            set { edtCustomDataStarts.Text = value; }
        }
        public string DataContains
        {
            get { return edtCustomDataContains.Text; }
            set { edtCustomDataContains.Text = value; }
        }
        public string DataEnds
        {
            get { return edtCustomDataEnds.Text;  }
            set { edtCustomDataEnds.Text = value; }
        }
        public bool IsMatchCase
        {
            get { return chbIsMatchCase.Checked; }
            set { chbIsMatchCase.Checked = value; }
        }
        public bool IsMatchNewLine
        {
            get { return chbIsMatchNewLine.Checked; }
            set { chbIsMatchNewLine.Checked = value; }
        }

        /// <summary>
        /// LightText reads this flag to skip matches that contain only whitespace. It has no effect
        /// on how the page is downloaded.
        /// </summary>
        public bool IsRemoveHtmlTags
        {
            get { return chbPlainText.Checked; }
            set { chbPlainText.Checked = value; }
        }

        /// <summary>
        /// LoadFromUrl fills these on the UI thread before it queues the worker, and
        /// BeginLoadFromUrl reads pureUrl on the pool thread. Both hold whatever
        /// ExtractCookieFromURL left in them.
        /// </summary>
        private string pureUrl = string.Empty;
        private string cookie = string.Empty;

        #endregion

        /// <summary>
        /// This is a per-instance snapshot of the static SubItemsRegExpr. LightSubItems compares
        /// the two lists to decide whether the sub-item highlighting must be repainted.
        /// </summary>
        private List<string[]> SubItemsRegExprMem = new List<string[]>();

        /// <summary>
        /// Prev, Next and the counter stay disabled until a search has painted at least one match.
        /// </summary>
        private void RegularExpressionControl_Load(object sender, EventArgs e)
        {
            btnPrev.Enabled = false;
            btnNext.Enabled = false;
            
            // ExitProc is cleared here because LightText returns at once while it is true.
            CustomDataEditorForm.ExitProc = false;
            LoadSettings();
            Form f = FindForm();
            // Load assumes the control already sits on a form. Every activation of that form
            // rechecks the sub-items.
            f.FormClosing += f_FormClosing;
            // Each activation calls LightSubItems, which repaints only when the sub-item lists or
            // the search pattern differ from the stored copies.
            FindForm().Activated += RegularExpressionControl_Activated;
            // This paints the three marker fields in their highlight colours and records the
            // colours that SetColors later compares against.
            SetEdtCustomDataColors();
        }

        /// <summary>
        /// ExitProc makes LightText and the regex wait loop stop.
        /// </summary>
        void f_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                CustomDataEditorForm.ExitProc = true;
            }
            catch (Exception)
            {
                
                
            }
        }

        /// <summary>
        ///     Highlights the edited fields.
        /// </summary>
        /// <param name="index">
        ///     The index.
        /// </param>
        public void LightSubItems(int index)
        {
            // When the browser form is closed, the sub-item lists are reset. Otherwise the current
            // lists are compared with the stored copy. The stored copy is refreshed and a repaint
            // is requested only when they differ or the search pattern changed.
            Form browserForm = Application.OpenForms["BrowserForm"];

            // Only this flag decides whether anything is repainted. It stays false in the
            // closed-browser branch, so that reset paints nothing.
            bool changed = false;
            if (browserForm == null)
            {
                SubItemsRegExpr = new List<string[]>();
                SubItemsRegExprMem = new List<string[]>();
                BrowserForm.ItemsIsSubItemsBuild = new int[0];
            }
            else
            {
                // A different number of groups counts as a change, and the contents are not
                // compared.
                if (SubItemsRegExpr.Count != SubItemsRegExprMem.Count)
                {
                    SubItemsRegExprMem.Clear();
                    SubItemsRegExprMem.AddRange(SubItemsRegExpr);
                    changed = true;
                }
                else
                {
                    // Groups are compared in order, first by length and then element by element,
                    // and the first difference refreshes the snapshot and ends the scan. For
                    // example, {"Price","\d+"} against {"Price","\d+\.\d+"} has equal lengths but
                    // a different element 1, so changed becomes true.
                    for (int i = 0; i < SubItemsRegExpr.Count; i++)
                    {
                        // RegExprPattMem is checked inside this per-group loop, so a new search
                        // pattern is only noticed when the two lists have the same count and at
                        // least one group. When the counts differ, the branch above refreshes the
                        // lists but leaves RegExprPattMem unchanged.
                        if (SubItemsRegExpr[i].Length != SubItemsRegExprMem[i].Length
                            || SearchCustomDataCollectionControl.RegExprPatt != RegExprPattMem)
                        {
                            SubItemsRegExprMem.Clear();
                            SubItemsRegExprMem.AddRange(SubItemsRegExpr);
                            RegExprPattMem = SearchCustomDataCollectionControl.RegExprPatt;

                            changed = true;
                            break;
                        }
                        string[] str1 = SubItemsRegExprMem[i];
                        string[] str2 = SubItemsRegExpr[i];
                        if (str1.Length != str2.Length)
                        {
                            SubItemsRegExprMem.Clear();
                            SubItemsRegExprMem.AddRange(SubItemsRegExpr);
                            changed = true;
                            break;
                        }

                        for (int j = 0; j < SubItemsRegExpr[i].Length; j++)
                        {
                            string s1 = str1[j];
                            string s2 = str2[j];
                            if (s1 == s2)
                            {
                                continue;
                            }

                            SubItemsRegExprMem.Clear();
                            SubItemsRegExprMem.AddRange(SubItemsRegExpr);
                            changed = true;
                            break;
                        }
                        if (changed)
                        {
                            break;
                        }
                    }
                }
            }


            // This is stored even when nothing changed, so the next relight reselects the same
            // match. For example, index 2 stores 3, and LightText then restores the counter to the
            // third match.
            BackLightIndex = index + 1;

            if (changed)
            {
                // If there is a start marker but nothing has been collected yet, a full search
                // runs. Otherwise the existing matches are only repainted.
                if (!string.IsNullOrEmpty(edtCustomDataStarts.Text) && matchesSubstringsList.Count == 0)
                {
                    // Calling the tick handler directly starts a full search only when
                    // isRelightComplete is true and some child of this control has focus.
                    // Otherwise the call does nothing.
                    tmRelight_Tick(null, null);
                }
                else
                {
                    // This repaints the stored matches with the current sub-item patterns and does
                    // not run a new regex search.
                    LightText(false);
                }
                // The counter is turned back on. DeselectAll drops the match selection that
                // LightText left behind, and the colours stay.
                nUpDBackLightItemCount.Enabled = true;
                edtText.DeselectAll();
            }
        }

        private void RegularExpressionControl_Activated(object sender, EventArgs e)
        {
            // index + 1 is stored, so passing BackLightIndex - 1 leaves the stored number
            // unchanged.
            LightSubItems(BackLightIndex - 1);
        }

        /// <summary>
        /// Copy is offered only while part of the page text is selected.
        /// </summary>
        private void cmsText_Opening(object sender, CancelEventArgs e)
        {
            tsmiCopy.Enabled = edtText.SelectionLength > 0;
        }

        private void tsmiCopy_Click(object sender, EventArgs e)
        {
            edtText.Copy();
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            // This keeps timer ticks from relighting while the page is being replaced.
            isRelightComplete = false;
            LoadFromUrl();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter in the URL box starts a load through the same path as the Load button.
        /// </summary>
        private void edtUrl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') btnGo_Click(null, null);
        }

        /// <summary>
        ///     Loads html text from URL
        /// </summary>
        public void LoadFromUrl()
        {
            // The Load button stays disabled until EndLoadFromUrlSafe re-enables it. Its caption
            // is reused as a byte counter that starts at "0", and Refresh paints it before the
            // download begins.
            btnGo.Enabled = false;
            gbText.Text = pageContent;
            btnGo.Text = "0";
            btnGo.Refresh();
            btnPrev.Enabled = false;
            btnNext.Enabled = false;
            nUpDBackLightItemCount.Enabled = false;

            // A new list is assigned and downloadedPage is emptied, so matches from the previous
            // page are gone before the new text arrives.
            matchesSubstringsList = new List<KeyValuePair<string, int>>();
            // ExitProc is cleared so that highlighting can run again once this load finishes.
            CustomDataEditorForm.ExitProc = false;
            downloadedPage = "";
            // pureUrl starts as the trimmed URL. The helper may then rewrite it and fill cookie by
            // ref.
            pureUrl = Url.Trim();
            HTTPUtils.ExtractCookieFromURL(Url, ref pureUrl, ref cookie);
            // Until the worker finishes, edits to the markers do not arm the relight timer.
            isPageDownloaded = false;

            // The visual builder loads the same URL and cookie at the same time as the raw
            // download.
            ThreadPool.QueueUserWorkItem(BeginLoadFromUrl, ++loadCount);
            // The builder gets the cookie as well as the address, while the worker's request uses
            // only pureUrl. Both loads are started without waiting for each other.
            visualExpressionBuilderControl.Url = pureUrl;
            visualExpressionBuilderControl.Cookie = cookie;
            visualExpressionBuilderControl.Go();
        }

        /// <summary>
        /// This runs on a pool thread. Controls are reached only through Invoke. Any failure turns
        /// the page text into "Error message:" plus the exception message, so EndLoadFromUrl still
        /// runs and the UI is re-enabled.
        /// </summary>
        private void BeginLoadFromUrl(object state)
        {
            // page stays empty unless the whole body is read and decoded, or the catch below fills
            // in the error text.
            string page = string.Empty;
            WebContext webContext = null;
            TimeSpan timeSpan = default(TimeSpan);
            try
            {
                WebRequest webRequest = null;
                WebResponse response = null;

                try
                {
                    if (EngineGlobal.IsAborted)
                        EngineGlobal.IsAborted = false;

                    // A new context is built for each load, with a GET request to the address left
                    // in pureUrl.
                    webContext = HTTPUtils.CreateWebContext(pureUrl, WebRequestMethod.GET);

                    webRequest = webContext.GetRequest(string.Empty, false);
                    response = webContext.GetResponse(ref webRequest, false, out timeSpan, null);

                    HttpWebResponse httpWebResponse = response as HttpWebResponse;

                    // Only HTTP responses supply a header charset; anything else passes an empty
                    // one. The value is passed by ref to GetHtmlPageFromStream.
                    string characterSet = httpWebResponse != null ? httpWebResponse.CharacterSet : string.Empty;

                    // The whole body is buffered in memory before any decoding, and the running
                    // byte count feeds the progress caption.
                    var buffSize = 512;
                    var buff = new byte[buffSize];

                    int bytes = 0;
                    int total_DownloadedResourceSize = 0;

                    using (var outStream = new MemoryStream())
                    {
                        using (var inStream = response.GetResponseStream())
                        {
                            while (true)
                            {
                                bytes = inStream.Read(buff, 0, buffSize);
                                if (bytes == 0)
                                    break;
                                outStream.Write(buff, 0, bytes);
                                total_DownloadedResourceSize += bytes;

                                // Invoke blocks this worker until the UI has shown the count, once
                                // per 512-byte chunk. A 1 MB page makes 2048 round trips.
                                ProgressLoadFromUrl(total_DownloadedResourceSize);
                            }
                        }
                        // Decoding happens once, after the stream has ended, from all buffered
                        // bytes. characterSet is passed by ref, so the helper may change it.
                        page = HTTPUtils.GetHtmlPageFromStream(outStream, 65536, ref characterSet, true).ToString();
                    }
                }
                finally
                {
                    // Cleanup errors are swallowed so they cannot replace the text that was
                    // already read.
                    try
                    {
                        // Abort and Close run whether the read succeeded or threw.
                        if (webRequest != null)
                            webRequest.Abort();

                        if (response != null)
                            response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged, and its message becomes the text shown in edtText.
                TaskLog.Exception(e);
                page = "Error message:\n" + e.Message;
            }
            
            // Escape symbols are replaced in the real page and in the error text alike before the
            // hand-off.
            page = EngineUtils.ReplaceEscapeSymbols(page, false);
            // state is the load number that LoadFromUrl queued, and it is passed on so
            // EndLoadFromUrl can compare it with loadCount.
            EndLoadFromUrl(page, (int)state);
        }

        private void ProgressLoadFromUrl(int downloadedSize)
        {
            // The size travels as the boxed sender and is unboxed on the UI thread.
            Invoke(new EventHandler(ProgressLoadFromUrlSafe), downloadedSize, EventArgs.Empty);
        }

        /// <summary>
        /// This runs on the UI thread while the worker waits in Invoke. The worker resumes only
        /// after this method returns.
        /// </summary>
        private void ProgressLoadFromUrlSafe(object sender, EventArgs e)
        {
            int size = (int)sender;
            btnGo.Text = size.ToString();
            btnGo.Refresh();
            // DoEvents lets the form handle input and paint between chunks, because the UI thread
            // would otherwise be busy with one Invoke after another.
            Application.DoEvents();
        }

        private void EndLoadFromUrl(string page, int load)
        {
            try
            {
                // Invoke throws once the control's handle is gone, for example after closing. That
                // is ignored, and the page is still marked as downloaded.
                Invoke(new MethodInvoker(delegate
                {
                    // The comparison runs on the UI thread, the same thread that changes
                    // loadCount, so a stale load's page never reaches downloadedPage.
                    if (load == loadCount)
                    {
                        downloadedPage = page;
                        EndLoadFromUrlSafe(null, EventArgs.Empty);
                    }
                }));
            }
            catch
            {
            }
            // This is set even for a stale or failed hand-off, so marker edits arm the relight
            // timer again once any worker has ended.
            isPageDownloaded = true;
        }

        private void EndLoadFromUrlSafe(object sender, EventArgs e)
        {
            // The text box and the visual builder both get the static downloadedPage that the
            // Invoke above has just written.
            edtText.Text = downloadedPage;
            btnGo.Text = "Load";
            btnGo.Enabled = true;
            
            visualExpressionBuilderControl.DocumentText = downloadedPage;

            // When the page is empty nothing is highlighted and isRelightComplete keeps its value.
            // After btnGo_Click that value is false, so timer ticks do nothing until another path
            // sets it.
            if (edtText.Text != "")
            {
                // A minimized form skips highlighting.
                if (FindForm().WindowState != FormWindowState.Minimized)
                {
                    if (edtCustomDataStarts.Text != "")
                    {
                        LightText();
                    }
                    else
                    {
                        // With no start marker there is nothing to highlight. The flag is marked
                        // done so later edits can relight through the timer.
                        isRelightComplete = true;
                    }
                }
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // The button is disabled while the counter changes and re-enabled afterwards, even
            // when there was no earlier match to move to.
            btnPrev.Enabled = false;
            
            // Setting Value raises ValueChanged, which selects the match and scrolls to it.
            if (CurrentMatchIndex > 0)
            {
                // At index 0 nothing moves. There is no wrap around to the last match.
                CurrentMatchIndex--;
                nUpDBackLightItemCount.Value = CurrentMatchIndex + 1;
            }
            btnPrev.Enabled = true;
            edtText.Focus();
        }

        /// <summary>
        /// This is a 0-based index into matchesPosList and matchesLengthList. The counter shows
        /// this value plus one.
        /// </summary>
        private int CurrentMatchIndex = 0;

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The upper bound is the last painted match. For example, with 5 matches and index 4
            // the click changes nothing, so there is no wrap to the first match.
            if (CurrentMatchIndex < matchesPosList.Count - 1)
            {
                CurrentMatchIndex++;
                nUpDBackLightItemCount.Value = CurrentMatchIndex + 1;
            }

            edtText.Focus();
        }

        /// <summary>
        /// This is false from LoadFromUrl until the worker calls EndLoadFromUrl. While it is false,
        /// edits to the markers never start tmRelight.
        /// </summary>
        private bool isPageDownloaded = false;
        /// <summary>
        /// LightSubstring sets this for any non-empty painted match, and a new search resets it.
        /// LightText copies it into the enabled state of Prev, Next and the counter.
        /// </summary>
        private bool isMatch = false;

        /// <summary>
        /// One handler serves the three marker fields and both match check boxes. Recolouring runs
        /// first, so newly typed text in a marker field takes that field's highlight colours.
        /// </summary>
        private void edtRegExp_TextChanged(object sender, EventArgs e)
        {
            if (isPageDownloaded)
            {
                SetEdtCustomDataColors();
                tmRelight.Enabled = false;
                // Switching the timer off and on restarts its 2000 ms interval. The relight
                // therefore runs 2 s after the last edit, not after every keystroke. Edits made
                // before the page has loaded never arm it.
                tmRelight.Enabled = true;
            }
        }

        /// <summary>
        /// This is a depth-first search. It returns null when no control in the tree has focus.
        /// </summary>
        private Control FindFocused(Control control)
        {
            if (control.Focused)
            {
                return control;
            }

            Control returnControl = null;

            foreach (Control childControl in control.Controls)
            {
                returnControl = FindFocused(childControl);

                if (returnControl != null)
                {
                    return returnControl;
                }
            }
            return null;
        }

        /// <summary>
        /// This flag marks idle against busy, and it also serves as a cancel signal. It is false
        /// while a search or repaint runs and true when idle. LightText sets it at its end,
        /// EndLoadFromUrlSafe sets it when there is no start marker, and the tick sets it when
        /// nothing is focused. btnGo_Click, the tick and a repaint clear it.
        /// </summary>
        private bool isRelightComplete = false;

        /// <summary>
        /// This is a one-shot tick. It does nothing while a relight is running, because
        /// isRelightComplete is false from here until LightText ends. LightText's loops also stop
        /// early if the flag turns true during their DoEvents calls.
        /// </summary>
        private void tmRelight_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each burst of edits gives at most one relight.
            tmRelight.Enabled = false;
            if (isRelightComplete)
            {
                isRelightComplete = false;

                Control focusedControl = FindFocused(this);
                // If nothing in the control has focus, the flag is restored and no relight
                // happens.
                if (focusedControl == null) isRelightComplete = true;
                else
                {
                    try
                    {
                        LightText();
                    }
                    finally
                    {
                        // LightText moves focus to edtText, so focus is handed back to the field
                        // the user was typing in.
                        focusedControl.Focus();
                    }
                }
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // This assumes the menu was opened from a RichTextBox; all three marker fields use
            // this menu.
            ContextMenuStrip ctrlStrip = (ContextMenuStrip) sender;
            System.Windows.Forms.RichTextBox ctrl = (System.Windows.Forms.RichTextBox) ctrlStrip.SourceControl;

            if (ctrl.Text == "")
            {
                // Item positions follow InitializeComponent's order: 0 is Select All, 1 is Copy
                // and 2 is Paste.
                contextMenuStrip1.Items[0].Enabled = false;
                contextMenuStrip1.Items[1].Enabled = false;
            }
            else
            {
                ctrl.Focus();

                contextMenuStrip1.Items[0].Enabled = true;
                contextMenuStrip1.Items[1].Enabled = true;
            }
            // This overrides the Copy state set just above. Copy depends only on whether any text
            // is selected.
            if (ctrl.SelectedText == "") contextMenuStrip1.Items[1].Enabled = false;
            else contextMenuStrip1.Items[1].Enabled = true;

            // Paste is offered only when the clipboard holds text.
            string text = Clipboard.GetText();
            contextMenuStrip1.Items[2].Enabled = !string.IsNullOrEmpty(text);
        }

        private void selectAllCtrlcToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item's Owner is the shared strip, and SourceControl tells which of the three
            // marker fields opened it.
            var menu = (ToolStripMenuItem) sender;
            var ctrlStrip = (ContextMenuStrip) menu.Owner;
            var ctrl = (System.Windows.Forms.RichTextBox) ctrlStrip.SourceControl;
            ctrl.SelectAll();
        }

        private void copyCtrlCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects an empty string, and any such clipboard failure is caught
            // and ignored here.
            try
            {
                var menu = (ToolStripMenuItem) sender;
                var ctrlStrip = (ContextMenuStrip) menu.Owner;
                var ctrl = (System.Windows.Forms.RichTextBox) ctrlStrip.SourceControl;
                Clipboard.SetText(ctrl.SelectedText);
            }
            catch (Exception)
            {
            }
        }

        private void pasteCtrlPToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menu = (ToolStripMenuItem) sender;
            var ctrlStrip = (ContextMenuStrip) menu.Owner;
            var ctrl = (System.Windows.Forms.RichTextBox) ctrlStrip.SourceControl;
            ctrl.Paste();
        }

        private void edtText_SelectionChanged(object sender, EventArgs e)
        {
            // An empty selection drops "selected N" from the caption. flWordWrap skips the single
            // SelectionChanged that toggling word wrap raises.
            if (string.IsNullOrEmpty(edtText.SelectedText) && !flWordWrap)
                GbTextTextComplete(-1);
            // The flag is cleared on every selection change, so only the first change after a wrap
            // toggle is skipped.
            flWordWrap = false;
        }

        bool flWordWrap = false;

        private void chbWordWrap_CheckedChanged(object sender, EventArgs e)
        {
            // The flag must be set before WordWrap changes, because that change raises
            // SelectionChanged before this handler returns.
            flWordWrap = true;
            edtText.WordWrap = chbWordWrap.Checked;
        }

        private void readOnly_CheckedChanged(object sender, EventArgs e)
        {
            // The page box starts read-only. If it is unchecked, the user can edit the loaded
            // text, and later searches use the edited text, because LightText reads edtText.Text.
            edtText.ReadOnly = readOnly.Checked;
        }

        private void chbPlainText_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// oldPos is the end of the last painted match. LightSubstring uses it to bound the
        /// backward search for the start marker.
        /// </summary>
        private int oldPos = 0;
        /// <summary>
        /// This list and matchesLengthList run in parallel, with one entry per painted match, in
        /// page order.
        /// </summary>
        private List<int> matchesPosList = new List<int>();
        private List<int> matchesLengthList = new List<int>();
        /// <summary>
        /// This is a list of pairs of match text and start index in edtText. Duplicate texts are
        /// kept.
        /// </summary>
        public List<KeyValuePair<string, int>> matchesSubstringsList = new List<KeyValuePair<string, int>>();
        /// <summary>
        /// This holds the last SearchCustomDataCollectionControl.RegExprPatt that LightSubItems
        /// saw. A difference from the current value counts as a sub-item change.
        /// </summary>
        private string RegExprPattMem = "";


        private void nUpDBackLightItemCount_ValueChanged(object sender, EventArgs e)
        {
            try
            {
               if (nUpDBackLightItemCount.Value > nUpDBackLightItemCount.Maximum)
                {
                    nUpDBackLightItemCount.Value = nUpDBackLightItemCount.Maximum;
                }

                // The counter is 1-based; the list index is 0-based.
                CurrentMatchIndex = (int)nUpDBackLightItemCount.Value - 1;

                // Maximum is set to count + 1 during highlighting, so the counter can point past
                // the last match.
                if (matchesPosList.Count - 1 < CurrentMatchIndex)
                {
                    return;
                }
                // Selecting scrolls edtText to the match. HideSelection is turned off in
                // InitializeComponent, so the selection stays visible while the counter has focus.
                edtText.Select(matchesPosList[CurrentMatchIndex], matchesLengthList[CurrentMatchIndex]);
                edtText.ScrollToCaret();

                // The caption gains ", selected N" with the same 1-based number the counter shows.
                GbTextTextComplete(CurrentMatchIndex);
            }
            finally
            {
                
            }
        }

        private void nUpDBackLightItemCount_MouseClick(object sender, MouseEventArgs e)
        {
            // If the caption already shows "selected", the click is left to ValueChanged, which
            // has already handled it.
            if (gbText.Text.IndexOf("sel") >= 0) return;

            nUpDBackLightItemCount_ValueChanged(null, null);
        }

        private void btnPrev_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The change handlers are detached so filling in the fields does not arm the 2 s timer.
        /// The relight then runs once, directly, at the end. The Contains field is neither detached
        /// nor set.
        /// </summary>
        private void visualExpressionBuilderControl_Builded(object sender, EventArgs e)
        {
            // BuildedResult supplies the text before and after the element chosen in the visual
            // builder, and these become the Begins and Ends markers.
            VisualExpressionBuilderResult result = visualExpressionBuilderControl.BuildedResult;

            edtCustomDataStarts.TextChanged -= edtRegExp_TextChanged;
            edtCustomDataEnds.TextChanged -= edtRegExp_TextChanged;
            chbIsMatchCase.CheckedChanged -= edtRegExp_TextChanged;
            chbIsMatchNewLine.CheckedChanged -= edtRegExp_TextChanged;

            // Setting Text while the handlers are detached still raises TextChanged, but
            // edtRegExp_TextChanged does not run, so the fields keep their old colours until
            // SetEdtCustomDataColors runs again.
            edtCustomDataStarts.Text = result.RegexGUIPatternBefore;
            edtCustomDataEnds.Text = result.RegexGUIPatternAfter;
            chbIsMatchCase.Checked = true;
            chbIsMatchNewLine.Checked = true;
            // Tab 0 is Raw Html, so the user sees the new markers painted in the page text.
            tcRawOrVisualBuilder.SelectedIndex = 0;

            edtCustomDataStarts.TextChanged += edtRegExp_TextChanged;
            edtCustomDataEnds.TextChanged += edtRegExp_TextChanged;
            chbIsMatchCase.CheckedChanged += edtRegExp_TextChanged;
            chbIsMatchNewLine.CheckedChanged += edtRegExp_TextChanged;

            // The tick runs now instead of after 2 s, but it still needs isRelightComplete to be
            // true and a focused child control.
            tmRelight_Tick(null, null);
        }


        /// <summary>
        /// This rewrites the match caption to show the current selection. For example, "Page
        /// content (12 matches)" is cut after "hes". It then becomes "... (12 matches)" for -1, or
        /// "... (12 matches, selected 3)" for index 2.
        /// </summary>
        private void GbTextTextComplete(int currentMatchIndex)
        {
            int index = gbText.Text.IndexOf("hes");

            // A caption without "hes", such as the bare pageContent or "(processing)", is left
            // unchanged.
            if (index >= 0)
            {
                gbText.Text = gbText.Text.Substring(0, index + "hes".Length);

                if (currentMatchIndex < 0)
                    gbText.Text = gbText.Text + ")";
                else
                    gbText.Text = gbText.Text + ", selected " + (currentMatchIndex + 1) + ")";
            }
        }

        /// <summary>
        /// This polls the thread every 200 ms, at most 50 times. It aborts the thread when the form
        /// is closing or when the limit is hit. It sets regExTimeOut only in the limit case.
        /// </summary>
        private void FonRegExStart()
        {

            // As a background thread, it does not keep the process alive on its own.
            FonMatchCalc.FonRegEx.IsBackground = true;
            // The timeout flag is reset before each start, so an earlier timeout does not carry
            // over.
            FonMatchCalc.regExTimeOut = false;
            FonMatchCalc.FonRegEx.Start();
            int i = 50; // 10 сек.
            try
            {
                while (FonMatchCalc.FonRegEx.IsAlive)
                {
                    // Join(200) returns as soon as the thread ends, or after 200 ms at most.
                    FonMatchCalc.FonRegEx.Join(200);
                    if (!FonMatchCalc.FonRegEx.IsAlive) break;
                    if (CustomDataEditorForm.ExitProc)
                    {
                        FonMatchCalc.FonRegEx.Abort();
                        break;
                    }
                    // This keeps the form responsive while the thread is waited on.
                    Application.DoEvents();

                    i -= 1;
                    if (i == 0)
                    {
                        FonMatchCalc.regExTimeOut = true;
                        FonMatchCalc.FonRegEx.Abort();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while waiting also aborts the thread.
                FonMatchCalc.FonRegEx.Abort();
            }
        }

        /// <summary>
        /// The dialog shows the generated block regex, not the text the user typed, so escaping and
        /// wildcards are visible in it.
        /// </summary>
        void MessageTimeOut(string regexBlockText)
        {
            MessageBox.Show(
                string.Format("Timeout while processing regexp: {0}", regexBlockText),
                WebScraperEngine.ApplicationTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error
                );
            // This drops "(processing)" from the caption.
            gbText.Text = pageContent;
        }

        /// <summary>
        ///     Selects matched text.
        /// </summary>
        private void LightText()
        {
            LightText(true);
        }
        /// <summary>
        /// Selects matched text.
        /// </summary>
        /// <param name="findNewMatches">Find new matches.</param>
        private void LightText(bool findNewMatches)
        {
            // Once the form is closing, no relight runs.
            if (CustomDataEditorForm.ExitProc)
                return;

            try
            {
                // matchescount counts only what this run paints. entireTextMemory holds the page
                // text for the timed search and stays empty on a repaint.
                int matchescount = 0;
                // oldPos restarts at 0, so the first match's backward marker search begins at the
                // top of the page.
                oldPos = 0;
                string entireTextMemory = "";
                if (findNewMatches)
                {
                    gbText.Text = pageContent + "(processing)";
                    matchesPosList.Clear();
                    matchesLengthList.Clear();
                    matchesSubstringsList.Clear();
                    // CurrentMatchIndex returns to the first match, but BackLightIndex is kept, so
                    // the previous match number can be restored at the end.
                    CurrentMatchIndex = 0;
                    btnPrev.Enabled = false;
                    btnPrev.Refresh();
                    btnNext.Enabled = false;
                    btnNext.Refresh();
                    isMatch = false;

                    entireTextMemory = edtText.Text;

                    // The counter text is blanked so no stale number shows during the search.
                    nUpDBackLightItemCount.Text = "";
                    // This lets the "(processing)" caption paint before the search starts.
                    Application.DoEvents();
                }
                try
                {
                    // All earlier coloring is cleared before anything is repainted.
                    edtText.SelectAll();
                    edtText.SelectionColor = edtText.ForeColor;
                    edtText.SelectionBackColor = edtText.BackColor;
                    edtText.Select(0, 0);

                    if (findNewMatches)
                    {
                        // With all three fields empty there is nothing to search. The finally
                        // block still runs on an empty list and keeps the "(no filter)" caption.
                        if (edtCustomDataStarts.Text == "" && edtCustomDataContains.Text == "" && edtCustomDataEnds.Text == "")
                        {
                            gbText.Text = pageContent + "(no filter)";
                            return;
                        }

                        // The block regex comes from Begins, Ends and the two check boxes. The
                        // data regex comes from Contains and is "" when Contains is empty.
                        string regexBlockText = GenerateBlockRegex();

                        string regexDataText = GenerateDataRegex();

                        try
                        {
                            MatchCollection matches = null;
                            
                            
                            // A pattern that fails to build throws here. The catch below then only
                            // clears the colours, and the finally block turns "(processing)" into
                            // "(0 matches)".
                            Regex regexBlock = new Regex(regexBlockText);
                            Action<string> action = t =>
                                {
                                    matches = regexBlock.Matches(t);
                                    // Reading Count evaluates all matches inside the timed call.
                                    int count = matches.Count;
                                };
                            try
                            {
                                // The block search gets 5000 ms. Any exception, including a
                                // timeout, is reported as a timeout and ends the search.
                                EngineUtils.RunTimed(action, entireTextMemory, 5000);
                            }
                            catch
                            {
                                MessageTimeOut(regexBlockText);
                                return;
                            }

                            // The "(no matches)" caption survives, because the finally block
                            // rewrites only "(processing)". GbTextTextComplete can still append to
                            // it because it contains "hes".
                            if (matches.Count == 0)
                            {
                                gbText.Text = pageContent + "(no matches)";
                                return;
                            }

                            // regexData is built once per search, and every group lambda below
                            // shares it.
                            Regex regexData = new Regex(regexDataText);
                            foreach (Match match in matches)
                            {
                                // If the flag turns true here, it is still true when the painting
                                // loop in the finally block checks it. That loop then clears the
                                // colours at once and paints nothing from this run.
                                Application.DoEvents();
                                if (isRelightComplete)
                                {
                                    break;
                                }

                                // A regex with no capture groups keeps the whole match. Otherwise
                                // each group is kept only if the Contains pattern finds something
                                // in it. An empty Contains gives the pattern "", which matches any
                                // string, so every group is kept.
                                if (match.Groups.Count == 1)
                                {
                                    // Group 0 is the whole block match, and its own start index is
                                    // where it gets painted.
                                    string v = match.Groups[0].Value;
                                    matchesSubstringsList.Add(new KeyValuePair<string, int>(v, match.Groups[0].Index));
                                }
                                else if (match.Groups.Count > 1)
                                {
                                    Action<string> actionValue = null;
                                    for (int i = 1; i < match.Groups.Count; i++)
                                    {
                                        actionValue = value =>
                                            {
                                            MatchCollection matchCollection = regexData.Matches(value);
                                            if (matchCollection.Count > 0)
                                            {
                                                // The pair stores the group's own text and start
                                                // index, so only the captured part is painted, not
                                                // the whole block.
                                                matchesSubstringsList.Add(new KeyValuePair<string, int>(value, match.Groups[i].Index));
                                            }
                                            };
                                        try
                                        {
                                            // Each group gets its own 5000 ms limit. A timeout or
                                            // failure drops just that group.
                                            EngineUtils.RunTimed(actionValue, match.Groups[i].Value, 5000);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            // These are enabled here but set again in the finally block from
                            // isMatch.
                            btnPrev.Enabled = true;
                            btnNext.Enabled = true;
                            nUpDBackLightItemCount.Text = nUpDBackLightItemCount.Value.ToString();
                        }
                        catch
                        {
                            // A failure while running the regexes only clears the colouring. Pairs
                            // collected before the failure are still painted by the finally block.
                            edtText.SelectAll();
                            edtText.SelectionColor = edtText.ForeColor;
                            edtText.SelectionBackColor = edtText.BackColor;
                            edtText.Select(0, 0);
                        }
                    }
                    else
                    {
                        // A repaint starts with the flag false, so the painting loop below does
                        // not stop at its first pass.
                        isRelightComplete = false;
                        // The repaint adds each match's position again.
                        matchesPosList.Clear();
                        matchesLengthList.Clear();
                    }
                }
                finally
                {
                    try
                    {
                        // This is a temporary upper bound. It is lowered to the painted count at
                        // the end.
                        nUpDBackLightItemCount.Maximum = matchesSubstringsList.Count + 1;
                        foreach (var pair in matchesSubstringsList)
                        {
                            Application.DoEvents();
                            if (isRelightComplete)
                            {
                                edtText.SelectAll();
                                edtText.SelectionColor = edtText.ForeColor;
                                edtText.SelectionBackColor = edtText.BackColor;
                                edtText.Select(0, 0);
                                break;
                            }
                            string matchesSubstring = pair.Key;

                            // With plain text on, a match that is only whitespace is skipped and
                            // not counted. The unstripped text is still what gets painted.
                            if (IsRemoveHtmlTags)
                            {
                                matchesSubstring = Regex.Replace(matchesSubstring, @"\s", "");
                                if (string.IsNullOrEmpty(matchesSubstring))
                                {
                                    continue;
                                }
                            }

                            // matchescount counts painted matches, so it can be lower than the
                            // number of collected pairs.
                            matchescount++;
                            LightSubstring(entireTextMemory, pair.Key, pair.Value);
                        }

                        // Clearing the colours at an empty selection changes only the insertion
                        // colours, not any existing text.
                        edtText.Select(0, 0);
                        edtText.SelectionColor = edtText.ForeColor;
                        edtText.SelectionBackColor = edtText.BackColor;

                        if (matchesPosList.Count > 0)
                        {
                            // The caret moves to the start of the first painted match, so the view
                            // begins there.
                            edtText.Select(matchesPosList[0], 0);
                        }

                        // isMatch turns true in LightSubstring for any non-empty match.
                        btnPrev.Enabled = isMatch;
                        btnNext.Enabled = isMatch;
                        nUpDBackLightItemCount.Enabled = isMatch;
                        if (!nUpDBackLightItemCount.Enabled)  nUpDBackLightItemCount.Text = "";

                        edtText.Focus();
                    }
                    catch
                    {
                    }

                    // The caption must end in "matches)". GbTextTextComplete finds "hes" to append
                    // the selected number to it. A search that ended early keeps its own caption
                    // ("no filter", "no matches", or none after a timeout).
                    if (!findNewMatches || gbText.Text == pageContent + "(processing)")
                    {
                        gbText.Text = string.Format(pageContent + "({0} matches)", matchescount);
                    }
                    // Every run that reaches this point ends idle, whether it finished, found
                    // nothing or was cancelled.
                    isRelightComplete = true;
                    // Here btnPrev.Enabled equals isMatch, so the match number is restored only
                    // when something was painted.
                    if (btnPrev.Enabled)
                    {
                        // This brings back the match number chosen before the relight, if it still
                        // exists. Value is set before Maximum is lowered. Maximum is still count +
                        // 1 at that point, so the value fits. After that, Maximum drops to
                        // matchescount, which is never below Value.
                        if (BackLightIndex <= matchescount)
                        {
                            // For example, BackLightIndex 3 with 5 painted matches gives Value 3
                            // and then Maximum 5. With only 2 matches this block is skipped and
                            // Maximum stays at the collected count plus one.
                            try
                            {
                                nUpDBackLightItemCount.Value = BackLightIndex;
                                nUpDBackLightItemCount.Maximum = matchescount;
                                // ValueChanged is not raised when Value is set to the number it
                                // already holds, so the selection is applied by hand here.
                                nUpDBackLightItemCount_ValueChanged(null, null);
                            }
                            catch (Exception)
                            {
                                
                                
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure is logged, and the final DoEvents still runs.
                TaskLog.Exception(e);
            }
            Application.DoEvents();
        }

        /// <summary>
        ///     Selects substring in text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="substring">Selected substring.</param>
        /// <param name="pos">Position of searched text.</param>
        private void LightSubstring(string text, string substring, int pos)
        {
            // An empty match is neither painted nor recorded, so it does not affect isMatch or the
            // navigation lists.
            if (substring == string.Empty) return;

            isMatch = true;
            string val = edtCustomDataEnds.Text;
            string val2 = "";

            // Only the first "|" in the Ends field is used as the alternative separator. The
            // Substring test on the character before it rejects an escaped "\|". For example,
            // "</td>|</tr>" gives val "</td>" and val2 "</tr>".
            Match match = Regex.Match(val, @"(?!\\)\|", RegexOptions.Singleline | RegexOptions.Multiline);
            if (match.Success && (match.Index == 0 || val.Substring(match.Index - 1, 1) != "\\"))
            {
                val2 = val.Remove(0, match.Index + 1); // +1 - skip |
                val = val.Substring(0, match.Index);
            }

            // Position and length are recorded before painting, which keeps the two navigation
            // lists parallel with the painted matches.
            matchesPosList.Add(pos);
            matchesLengthList.Add(substring.Length);

            // The whole match gets the middle colour first. The sub-item, search and marker
            // colours painted below overwrite parts of it.
            edtText.Select(pos, substring.Length);
            edtText.SelectionColor = ColorManager.InvertColor(ColorManager.MiddleLightColor);
            edtText.SelectionBackColor = ColorManager.MiddleLightColor;

            // The collection control is reached by the fixed child path Controls[0][0][0]. The
            // cast fails if that layout changes.
            Form shellForm = Application.OpenForms["ShellForm"];
            // If the shell form is not open, sub-item and search-pattern highlighting are skipped,
            // but the start and end markers are still painted.
            SearchCustomDataCollectionControl edtCustomDataSubItems = null;
            if (shellForm != null)
            {
                edtCustomDataSubItems =
                    (SearchCustomDataCollectionControl)
                    shellForm.Controls[0].Controls[0].Controls[0]; //search collection control

                // These three values track the "Price" and "Old price" pair within this one match
                // only. They start fresh for every call.
                int priceStartingIndex = -1;
                string priceValue = "";
                bool priceMatchOnly = false;

                // This finds where the first "Old price" pattern matches inside this match. It
                // stays at -1 if none does.
                foreach (string[] values in SubItemsRegExpr)
                {
                    if (priceStartingIndex != -1) break;
                    for (int j = 1; j < values.Length; j++)
                    {
                        string regpatt = values[j];
                        Match matchtmp = Regex.Match(substring, regpatt, RegexOptions.IgnoreCase);

                        if (!matchtmp.Success) continue;

                        if (values[0] != "Old price") continue;

                        priceStartingIndex = matchtmp.Index;
                        if (priceStartingIndex == matchtmp.Index) break;
                    }
                }

                // Only the first hit of the search pattern is painted. It is matched with the
                // default case-sensitive options, unlike the sub-item patterns.
                if (SearchCustomDataCollectionControl.RegExprPatt != "")
                {
                    Match searchRegExp =
                        Regex.Match(substring,
                                    SearchCustomDataCollectionControl.RegExprPatt);
                    if (searchRegExp.Success)
                    {
                        edtText.Select(pos + searchRegExp.Index, searchRegExp.Value.Length);
                        edtText.SelectionColor = ColorManager.InvertColor(ColorManager.subItemsLightColor);
                        edtText.SelectionBackColor = ColorManager.subItemsLightColor;
                    }
                    else
                    {
                    }
                }

                foreach (string[] values in SubItemsRegExpr)
                {
                    // Within one group, a pattern whose hit starts at an index already painted by
                    // an earlier pattern is skipped.
                    int[] matchedMemory = new int[] {};
                    for (int j = 1; j < values.Length; j++)
                    {
                        string subItem = values[j];
                        // Empty patterns are skipped, since an empty regex would match at index 0
                        // of any text.
                        if (string.IsNullOrEmpty(subItem)) continue;

                        // Only the first hit of each pattern inside the match is used.
                        Match match4 = Regex.Match(substring, subItem, RegexOptions.IgnoreCase);

                        if (!match4.Success) continue;

                        if (Array.IndexOf(matchedMemory, match4.Index)<0)
                        {
                            Array.Resize(ref matchedMemory, matchedMemory.Length + 1);
                            matchedMemory[matchedMemory.Length - 1] = match4.Index;
                        }
                        else continue;


                        // A "Price" hit at the same index as the "Old price" hit only records its
                        // value and is not painted. Any other "Price" hit sets priceMatchOnly.
                        if (values[0] == "Price")
                        {
                            if (priceStartingIndex == match4.Index)
                            {
                                priceValue = match4.Value;
                                continue;
                            }
                            priceMatchOnly = true;
                            priceValue = "";
                        }
                        if (values[0] == "Old price")
                        {
                            if (!priceMatchOnly)
                            {
                                if (priceValue != "" && priceStartingIndex == match4.Index)
                                {
                                    edtText.Select(pos + match4.Index, match4.Value.Length);
                                    edtText.SelectionColor =
                                        ColorManager.InvertColor(ColorManager.subItemsLightColor);
                                    edtText.SelectionBackColor = ColorManager.subItemsLightColor;
                                    continue;
                                }
                            }
                        }

                        edtText.Select(pos + match4.Index, match4.Value.Length);
                        edtText.SelectionColor = ColorManager.InvertColor(ColorManager.subItemsLightColor);
                        edtText.SelectionBackColor = ColorManager.subItemsLightColor;
                    }
                }
            }

            // The start marker is painted just before the match. By default its length is the
            // literal length of the Begins field. If the field holds a "*" that is not escaped,
            // the real text is found instead. The search runs backwards through the page from
            // oldPos up to pos. A "*" in the first position does not count as a wildcard here,
            // because the pattern needs some character before the "*" other than a backslash.
            int lenMatch = edtCustomDataStarts.Text.Length;
            if (Regex.Match(edtCustomDataStarts.Text, @"[^\\]\*").Success)
            {
                string txt1 = FonMatchCalc.FindAndReplaceUnescapedChar(edtCustomDataStarts.Text, "*", "<!--1-->");
                // This needs pos >= oldPos, so matches must arrive in ascending page order. oldPos
                // is the end of the previous highlighted match, which keeps the backward search
                // out of that match's text.
                string txt2 = edtText.Text.Substring(oldPos, pos - oldPos);

                txt1 = Regex.Escape(txt1);
                // The placeholder has no regex metacharacters, so it survives Regex.Escape
                // unchanged and can then be turned into a lazy wildcard. For example, "<td*>"
                // becomes "<td<!--1-->>", then stays the same after escaping, then becomes
                // "<td.*?>". The next line collapses "**" into a single ".*?".
                txt1 = txt1.Replace("<!--1-->", ".*?");
                txt1 = txt1.Replace(".*?.*?", ".*?");

                // A lazy pattern searched right to left finds the occurrence nearest to pos, the
                // one just before the match. If nothing is found, lenMatch becomes 0 and no start
                // marker is painted.
                var matchValue =
                    Regex.Match(txt2, txt1,
                                RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline |
                                RegexOptions.RightToLeft).Value;

                lenMatch = matchValue.Length;
            }

            // This assumes the start marker ends right where the match begins. For example, with
            // pos 100 and "<td>", characters 96 to 99 get the normal color.
            int posBeg = pos - lenMatch;

            edtText.Select(posBeg, lenMatch);
            edtText.SelectionColor = ColorManager.InvertColor(ColorManager.LightNormalColor);
            edtText.SelectionBackColor = ColorManager.LightNormalColor;

            // Without an alternative, the literal length of the Ends field is painted after the
            // match. With one, val is used when the following text starts with it; otherwise
            // val2's length is used.
            if (val2 == "")
            {
                // For example, Ends "</td>" with a 10-character match at 100 selects characters
                // 110 to 114.
                edtText.Select(pos + substring.Length, edtCustomDataEnds.Text.Length);
            }
            else
            {
                // This is the page text after the match. For example, with Ends "</td>|</tr>" and
                // following text "</tr><tr>", val "</td>" does not match, so val2's five
                // characters are selected.
                string textMatch = edtText.Text.Remove(0, pos + substring.Length);
                if (textMatch.StartsWith(val))
                {
                    edtText.Select(pos + substring.Length, val.Length);
                }
                else
                {
                    edtText.Select(pos + substring.Length, val2.Length);
                }
            }

            // The next match's backward search starts here.
            oldPos = pos + substring.Length;

            // The alternative colour goes to whichever end-marker range was selected above.
            edtText.SelectionColor = ColorManager.InvertColor(ColorManager.LightAlternativeColor);
            edtText.SelectionBackColor = ColorManager.LightAlternativeColor;
        }

        /// <summary>
        /// This repaints only when a ColorManager color differs from the colors recorded by
        /// SetEdtCustomDataColors. The stored matches are reused, with no new search.
        /// </summary>
        public void SetColors()
        {
            // All four recorded colours are compared, and a single difference is enough to
            // repaint.
            if (lightNormalColorMem != ColorManager.LightNormalColor || lightAlternativeColorMem != ColorManager.LightAlternativeColor || lightMiddleColorMem != ColorManager.MiddleLightColor || subItemsLightColorMem != ColorManager.subItemsLightColor)
            {
                // If the Begins field is empty, nothing is repainted and the recorded colours are
                // not updated, so this check keeps seeing a difference until the field has text.
                if (edtCustomDataStarts.Text != "")
                {
                    SetEdtCustomDataColors();
                    if (edtText.Text != "")
                    {
                        LightText(false);
                    }
                }
            }
        }

        private string GenerateBlockRegex()
        {
            return RegularExpression.GenerateBlockRegexText(edtCustomDataStarts.Text, edtCustomDataEnds.Text,
                                                            chbIsMatchCase.Checked, chbIsMatchNewLine.Checked);
        }

        private string GenerateDataRegex()
        {
            // An empty Contains gives "", which LightText uses as a pattern that keeps every
            // capture group.
            if (edtCustomDataContains.Text == "")
            {
                return "";
            }

            return RegularExpression.GenerateDataRegexText(edtCustomDataContains.Text, chbIsMatchCase.Checked,
                                                           chbIsMatchNewLine.Checked);
        }

        /// <summary>
        /// These are the colours used the last time the marker fields were painted. SetColors
        /// compares them with ColorManager's current values.
        /// </summary>
        private Color lightNormalColorMem;
        private Color lightAlternativeColorMem;
        private Color lightMiddleColorMem;
        private Color subItemsLightColorMem;

        /// <summary>
        /// Each field is painted in the same color as its part of a highlighted match: Begins in
        /// normal, Contains in middle, Ends in alternative. The caret is put back afterwards. The
        /// colors are recorded for SetColors to compare against.
        /// </summary>
        private void SetEdtCustomDataColors()
        {
            try
            {
                lightNormalColorMem = ColorManager.LightNormalColor;
                lightAlternativeColorMem = ColorManager.LightAlternativeColor;
                lightMiddleColorMem = ColorManager.MiddleLightColor;
                subItemsLightColorMem = ColorManager.subItemsLightColor;

                // The selection start is saved because SelectAll moves it. Only the caret position
                // is restored afterwards, not any earlier selection length.
                int selStart = edtCustomDataStarts.SelectionStart;
                edtCustomDataStarts.SelectAll();
                edtCustomDataStarts.SelectionColor = ColorManager.InvertColor(ColorManager.LightNormalColor);
                edtCustomDataStarts.SelectionBackColor = ColorManager.LightNormalColor;
                edtCustomDataStarts.DeselectAll();
                edtCustomDataStarts.SelectionStart = selStart;

                selStart = edtCustomDataContains.SelectionStart;
                edtCustomDataContains.SelectAll();
                edtCustomDataContains.SelectionColor = ColorManager.InvertColor(ColorManager.MiddleLightColor);
                edtCustomDataContains.SelectionBackColor = ColorManager.MiddleLightColor;
                edtCustomDataContains.DeselectAll();
                edtCustomDataContains.SelectionStart = selStart;

                selStart = edtCustomDataEnds.SelectionStart;
                edtCustomDataEnds.SelectAll();
                edtCustomDataEnds.SelectionColor = ColorManager.InvertColor(ColorManager.LightAlternativeColor);
                edtCustomDataEnds.SelectionBackColor = ColorManager.LightAlternativeColor;
                edtCustomDataEnds.DeselectAll();
                edtCustomDataEnds.SelectionStart = selStart;

                lightNormalColorMem = ColorManager.LightNormalColor;
                lightAlternativeColorMem = ColorManager.LightAlternativeColor;
            }
            catch (Exception e)
            {
                TaskLog.Exception(e);
            }
        }
        
        /// <summary>
        /// The clipboard gets the first text in the Ends field, from the selection start onward,
        /// that the selected text matches when used as a pattern. Nothing is copied when that
        /// result is empty.
        /// </summary>
        private void CopyToClipboardedtCustomDataEnds()
        {
            var selectedText = edtCustomDataEnds.SelectedText;
            var selectionStart = edtCustomDataEnds.SelectionStart;
            var clipboardText = GetOriginalSelectedText(DataEnds, selectedText, selectionStart);
            if (!string.IsNullOrEmpty(clipboardText))
            {
                Clipboard.SetText(clipboardText);
            }
        }

        /// <summary>
        /// This copies from the Begins field in the same way as the Ends version above.
        /// </summary>
        private void CopyToClipboardedtCustomDataStarts()
        {
            var selectedText = edtCustomDataStarts.SelectedText;
            var selectionStart = edtCustomDataStarts.SelectionStart;
            var clipboardText = GetOriginalSelectedText(DataStarts, selectedText, selectionStart);
            if (!string.IsNullOrEmpty(clipboardText))
            {
                Clipboard.SetText(clipboardText);
            }
        }

        /// <summary>
        /// The selected text is treated as a regex pattern after UnescapeSpaceSymbols. It is
        /// searched from selectionStart onward, and the first hit is returned. An empty source or
        /// an empty selection returns "".
        /// </summary>
        private static string GetOriginalSelectedText(string sourceText, string text, int selectionStart)
        {
            if (string.IsNullOrEmpty(sourceText) || string.IsNullOrEmpty(text))
            {
                return "";
            }
            if (!string.IsNullOrEmpty(sourceText))
            {
                // Cutting off the text before the selection makes the search begin where the
                // selection starts.
                sourceText = sourceText.Remove(0, selectionStart);
                if (string.IsNullOrEmpty(sourceText))
                {
                    return "";
                }
                text = FonMatchCalc.UnescapeSpaceSymbols(text);
                var m = Regex.Match(sourceText, text);
                return m.Value;
            }
            return "";
        }


        /// <summary>
        /// This returns the common prefix. For example, "abcX" and "abcYZ" give "abc". The swap
        /// makes Str1 the shorter string, so indexing stays in range.
        /// </summary>
        private static string GenericBegStr(string Str1, string Str2)
        {
            // Swap changes only these parameter copies, and the caller's strings are untouched.
            if (Str1.Length > Str2.Length) Swap(ref Str1, ref Str2);

            int max = 0;

            for (int i = 0; i < Str1.Length; i++)
            {
                if (Str1.Substring(i, 1) != Str2.Substring(i, 1)) break;
                max++;
            }

            return Str1.Substring(0, max);
        }

        private static void Swap(ref string a, ref string b)
        {
            string tmp = a;
            a = b;
            b = tmp;
        }


        /// <summary>
        /// This returns the common suffix. For example, "xa.htm" and "b.htm" give ".htm".
        /// </summary>
        private string GenericEndStr(string Str1, string Str2)
        {
            // Characters are compared from the right. For example, "b.htm" becomes Str1, m, t, h
            // and "." match, and then b against a stops the loop at max2 4.
            if (Str1.Length > Str2.Length) Swap(ref Str1, ref Str2);

            int max2 = 0;

            for (int i = 0; i < Str1.Length; i++)
            {
                if (Str1.Substring(Str1.Length - 1 - i, 1) != Str2.Substring(Str2.Length - 1 - i, 1)) break;
                max2++;
            }

            return Str1.Substring(Str1.Length - max2, max2);
        }


        /// <summary>
        ///     Releases unused resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container releases the two context menus, the relight timer and the
            // tooltip that were created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ContextMenuStrip cmsText;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;
        /// <summary>
        /// Its interval is 2000 ms, set in InitializeComponent. Edits start it only after a page
        /// has loaded.
        /// </summary>
        private Timer tmRelight;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem selectAllCtrlcToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyCtrlCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteCtrlPToolStripMenuItem;
        private System.Windows.Forms.GroupBox gbRegExp;
        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.RichTextBox edtCustomDataContains;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.RichTextBox edtCustomDataEnds;
        private System.Windows.Forms.GroupBox gBbeginsWith;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.RichTextBox edtCustomDataStarts;
        private System.Windows.Forms.CheckBox chbIsMatchNewLine;
        private System.Windows.Forms.CheckBox chbIsMatchCase;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panTools;
        private AdvancedButton btnGo;
        private System.Windows.Forms.Label lblUrl;
        internal System.Windows.Forms.TextBox edtUrl;
        /// <summary>
        /// Here RichTextBox resolves to the type in this control's own namespace, which is searched
        /// before the using directives. The marker fields name the Windows Forms type in full.
        /// </summary>
        public RichTextBox edtText;
        private AdvancedButton btnPrev;
        private AdvancedButton btnNext;
        private System.Windows.Forms.GroupBox gbText;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.CheckBox chbWordWrap;
        private System.Windows.Forms.Panel panel1n;
        public System.Windows.Forms.CheckBox chbPlainText;
        private System.Windows.Forms.CheckBox readOnly;
        private System.Windows.Forms.Panel panSavingData;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// The default range is 1 to 999. LightText resets Maximum on every run that gets as far as
        /// painting.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nUpDBackLightItemCount;
        /// <summary>
        /// This button is created hidden and has no click handler attached.
        /// </summary>
        private AdvancedButton advancedButton1;
        private TabControl tcRawOrVisualBuilder;
        private System.Windows.Forms.TabPage tpRawHtml;
        private System.Windows.Forms.TabPage tpVisualBuilder;
        private VisualExpressionBuilderControl visualExpressionBuilderControl;


        /// <summary>
        /// This wires every handler used above. The three marker fields and both match check boxes
        /// share edtRegExp_TextChanged, the marker fields share contextMenuStrip1, and edtText uses
        /// cmsText. The Prev and Next buttons and the counter sit in panel1n over gbText, which
        /// starts 9 pixels lower.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegularExpressionControl));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllCtrlcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyCtrlCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteCtrlPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsText = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tmRelight = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnPrev = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.btnNext = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.edtCustomDataContains = new System.Windows.Forms.RichTextBox();
            this.edtCustomDataEnds = new System.Windows.Forms.RichTextBox();
            this.edtCustomDataStarts = new System.Windows.Forms.RichTextBox();
            this.chbPlainText = new System.Windows.Forms.CheckBox();
            this.nUpDBackLightItemCount = new System.Windows.Forms.NumericUpDown();
            this.advancedButton1 = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.gbRegExp = new System.Windows.Forms.GroupBox();
            this.chbIsMatchCase = new System.Windows.Forms.CheckBox();
            this.chbIsMatchNewLine = new System.Windows.Forms.CheckBox();
            this.gBbeginsWith = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitter3 = new System.Windows.Forms.Splitter();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panTools = new System.Windows.Forms.Panel();
            this.btnGo = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.lblUrl = new System.Windows.Forms.Label();
            this.edtUrl = new System.Windows.Forms.TextBox();
            this.edtText = new Engine.MultiThreading.WebScraper.GUI.Controls.RichTextBox();
            this.gbText = new System.Windows.Forms.GroupBox();
            this.panSavingData = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chbWordWrap = new System.Windows.Forms.CheckBox();
            this.readOnly = new System.Windows.Forms.CheckBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1n = new System.Windows.Forms.Panel();
            this.tcRawOrVisualBuilder = new Engine.MultiThreading.WebScraper.GUI.Controls.TabControl();
            this.tpRawHtml = new System.Windows.Forms.TabPage();
            this.tpVisualBuilder = new System.Windows.Forms.TabPage();
            this.visualExpressionBuilderControl = new Engine.MultiThreading.WebScraper.GUI.Controls.VisualExpressionBuilderControl();
            this.contextMenuStrip1.SuspendLayout();
            this.cmsText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nUpDBackLightItemCount)).BeginInit();
            this.gbRegExp.SuspendLayout();
            this.gBbeginsWith.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panTools.SuspendLayout();
            this.gbText.SuspendLayout();
            this.panSavingData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1n.SuspendLayout();
            this.tcRawOrVisualBuilder.SuspendLayout();
            this.tpRawHtml.SuspendLayout();
            this.tpVisualBuilder.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllCtrlcToolStripMenuItem,
            this.copyCtrlCToolStripMenuItem,
            this.pasteCtrlPToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(172, 70);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // selectAllCtrlcToolStripMenuItem
            // 
            this.selectAllCtrlcToolStripMenuItem.Name = "selectAllCtrlcToolStripMenuItem";
            this.selectAllCtrlcToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.selectAllCtrlcToolStripMenuItem.Text = "Select All (Ctrl+A)";
            this.selectAllCtrlcToolStripMenuItem.Click += new System.EventHandler(this.selectAllCtrlcToolStripMenuItem_Click);
            // 
            // copyCtrlCToolStripMenuItem
            // 
            this.copyCtrlCToolStripMenuItem.Name = "copyCtrlCToolStripMenuItem";
            this.copyCtrlCToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.copyCtrlCToolStripMenuItem.Text = "Copy (Ctrl+C)";
            this.copyCtrlCToolStripMenuItem.Click += new System.EventHandler(this.copyCtrlCToolStripMenuItem_Click);
            // 
            // pasteCtrlPToolStripMenuItem
            // 
            this.pasteCtrlPToolStripMenuItem.Name = "pasteCtrlPToolStripMenuItem";
            this.pasteCtrlPToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            this.pasteCtrlPToolStripMenuItem.Text = "Paste (Ctrl+V)";
            this.pasteCtrlPToolStripMenuItem.Click += new System.EventHandler(this.pasteCtrlPToolStripMenuItem_Click);
            // 
            // cmsText
            // 
            this.cmsText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCopy});
            this.cmsText.Name = "cmsText";
            this.cmsText.Size = new System.Drawing.Size(111, 26);
            this.cmsText.Opening += new System.ComponentModel.CancelEventHandler(this.cmsText_Opening);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(110, 22);
            this.tsmiCopy.Text = "Copy";
            this.tsmiCopy.Click += new System.EventHandler(this.tsmiCopy_Click);
            // 
            // tmRelight
            // 
            this.tmRelight.Interval = 2000;
            this.tmRelight.Tick += new System.EventHandler(this.tmRelight_Tick);
            // 
            // btnPrev
            // 
            this.btnPrev.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPrev.BackgroundImage")));
            this.btnPrev.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPrev.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.btnPrev.FlatAppearance.BorderSize = 0;
            this.btnPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrev.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnPrev.ForeColor = System.Drawing.Color.Black;
            this.btnPrev.Location = new System.Drawing.Point(6, 4);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(34, 21);
            this.btnPrev.TabIndex = 0;
            this.btnPrev.Text = "<<";
            this.toolTip1.SetToolTip(this.btnPrev, "Select previous match");
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            this.btnPrev.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPrev_MouseDown);
            // 
            // btnNext
            // 
            this.btnNext.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNext.BackgroundImage")));
            this.btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.btnNext.FlatAppearance.BorderSize = 0;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnNext.ForeColor = System.Drawing.Color.Black;
            this.btnNext.Location = new System.Drawing.Point(70, 4);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(34, 21);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = ">>";
            this.toolTip1.SetToolTip(this.btnNext, "Select next match");
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // edtCustomDataContains
            // 
            this.edtCustomDataContains.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.edtCustomDataContains.ContextMenuStrip = this.contextMenuStrip1;
            this.edtCustomDataContains.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edtCustomDataContains.Location = new System.Drawing.Point(6, 16);
            this.edtCustomDataContains.Name = "edtCustomDataContains";
            this.edtCustomDataContains.Size = new System.Drawing.Size(208, 32);
            this.edtCustomDataContains.TabIndex = 0;
            this.edtCustomDataContains.Text = "";
            this.toolTip1.SetToolTip(this.edtCustomDataContains, "You can use \"*\" instead of any symbols");
            this.edtCustomDataContains.WordWrap = false;
            this.edtCustomDataContains.TextChanged += new System.EventHandler(this.edtRegExp_TextChanged);
            // 
            // edtCustomDataEnds
            // 
            this.edtCustomDataEnds.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.edtCustomDataEnds.ContextMenuStrip = this.contextMenuStrip1;
            this.edtCustomDataEnds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edtCustomDataEnds.Location = new System.Drawing.Point(6, 16);
            this.edtCustomDataEnds.Name = "edtCustomDataEnds";
            this.edtCustomDataEnds.Size = new System.Drawing.Size(223, 32);
            this.edtCustomDataEnds.TabIndex = 0;
            this.edtCustomDataEnds.Text = "";
            this.toolTip1.SetToolTip(this.edtCustomDataEnds, "You can use \"*\" instead of any symbols\r\nand use the \"|\" to denote an alternative");
            this.edtCustomDataEnds.WordWrap = false;
            this.edtCustomDataEnds.TextChanged += new System.EventHandler(this.edtRegExp_TextChanged);
            // 
            // edtCustomDataStarts
            // 
            this.edtCustomDataStarts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.edtCustomDataStarts.ContextMenuStrip = this.contextMenuStrip1;
            this.edtCustomDataStarts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edtCustomDataStarts.Location = new System.Drawing.Point(6, 16);
            this.edtCustomDataStarts.Name = "edtCustomDataStarts";
            this.edtCustomDataStarts.Size = new System.Drawing.Size(224, 32);
            this.edtCustomDataStarts.TabIndex = 0;
            this.edtCustomDataStarts.Text = "";
            this.toolTip1.SetToolTip(this.edtCustomDataStarts, "You can use \"*\" instead of any symbols");
            this.edtCustomDataStarts.WordWrap = false;
            this.edtCustomDataStarts.TextChanged += new System.EventHandler(this.edtRegExp_TextChanged);
            // 
            // chbPlainText
            // 
            this.chbPlainText.AutoSize = true;
            this.chbPlainText.Location = new System.Drawing.Point(311, -1);
            this.chbPlainText.Name = "chbPlainText";
            this.chbPlainText.Size = new System.Drawing.Size(105, 17);
            this.chbPlainText.TabIndex = 12;
            this.chbPlainText.Text = "Search plain text";
            this.toolTip1.SetToolTip(this.chbPlainText, "Search plain text or\r\n  advanced search ");
            this.chbPlainText.UseVisualStyleBackColor = true;
            this.chbPlainText.CheckedChanged += new System.EventHandler(this.chbPlainText_CheckedChanged);
            // 
            // nUpDBackLightItemCount
            // 
            this.nUpDBackLightItemCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(227)))), ((int)(((byte)(232)))));
            this.nUpDBackLightItemCount.Enabled = false;
            this.nUpDBackLightItemCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nUpDBackLightItemCount.Location = new System.Drawing.Point(23, 4);
            this.nUpDBackLightItemCount.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.nUpDBackLightItemCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nUpDBackLightItemCount.Name = "nUpDBackLightItemCount";
            this.nUpDBackLightItemCount.Size = new System.Drawing.Size(48, 21);
            this.nUpDBackLightItemCount.TabIndex = 6;
            this.nUpDBackLightItemCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nUpDBackLightItemCount.ThousandsSeparator = true;
            this.toolTip1.SetToolTip(this.nUpDBackLightItemCount, "Number of item");
            this.nUpDBackLightItemCount.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nUpDBackLightItemCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nUpDBackLightItemCount.ValueChanged += new System.EventHandler(this.nUpDBackLightItemCount_ValueChanged);
            this.nUpDBackLightItemCount.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nUpDBackLightItemCount_MouseClick);
            // 
            // advancedButton1
            // 
            this.advancedButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("advancedButton1.BackgroundImage")));
            this.advancedButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.advancedButton1.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.advancedButton1.FlatAppearance.BorderSize = 0;
            this.advancedButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.advancedButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.advancedButton1.ForeColor = System.Drawing.Color.Black;
            this.advancedButton1.Location = new System.Drawing.Point(247, -5);
            this.advancedButton1.Name = "advancedButton1";
            this.advancedButton1.Size = new System.Drawing.Size(34, 21);
            this.advancedButton1.TabIndex = 9;
            this.advancedButton1.Text = "999";
            this.toolTip1.SetToolTip(this.advancedButton1, "Select next match");
            this.advancedButton1.UseVisualStyleBackColor = true;
            this.advancedButton1.Visible = false;
            // 
            // gbRegExp
            // 
            this.gbRegExp.Controls.Add(this.chbPlainText);
            this.gbRegExp.Controls.Add(this.chbIsMatchCase);
            this.gbRegExp.Controls.Add(this.chbIsMatchNewLine);
            this.gbRegExp.Controls.Add(this.gBbeginsWith);
            this.gbRegExp.Controls.Add(this.splitter3);
            this.gbRegExp.Controls.Add(this.groupBox2);
            this.gbRegExp.Controls.Add(this.splitter2);
            this.gbRegExp.Controls.Add(this.groupBox1);
            this.gbRegExp.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbRegExp.Location = new System.Drawing.Point(8, 8);
            this.gbRegExp.Name = "gbRegExp";
            this.gbRegExp.Padding = new System.Windows.Forms.Padding(6);
            this.gbRegExp.Size = new System.Drawing.Size(711, 79);
            this.gbRegExp.TabIndex = 0;
            this.gbRegExp.TabStop = false;
            this.gbRegExp.Text = "Custom data expressions:";
            // 
            // chbIsMatchCase
            // 
            this.chbIsMatchCase.AutoSize = true;
            this.chbIsMatchCase.Checked = true;
            this.chbIsMatchCase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbIsMatchCase.Location = new System.Drawing.Point(132, -1);
            this.chbIsMatchCase.Name = "chbIsMatchCase";
            this.chbIsMatchCase.Size = new System.Drawing.Size(82, 17);
            this.chbIsMatchCase.TabIndex = 0;
            this.chbIsMatchCase.Text = "Match case";
            this.chbIsMatchCase.UseVisualStyleBackColor = true;
            this.chbIsMatchCase.CheckedChanged += new System.EventHandler(this.edtRegExp_TextChanged);
            // 
            // chbIsMatchNewLine
            // 
            this.chbIsMatchNewLine.AutoSize = true;
            this.chbIsMatchNewLine.Checked = true;
            this.chbIsMatchNewLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbIsMatchNewLine.Location = new System.Drawing.Point(214, -1);
            this.chbIsMatchNewLine.Name = "chbIsMatchNewLine";
            this.chbIsMatchNewLine.Size = new System.Drawing.Size(98, 17);
            this.chbIsMatchNewLine.TabIndex = 1;
            this.chbIsMatchNewLine.Text = "Match new line";
            this.chbIsMatchNewLine.UseVisualStyleBackColor = true;
            this.chbIsMatchNewLine.CheckedChanged += new System.EventHandler(this.edtRegExp_TextChanged);
            // 
            // gBbeginsWith
            // 
            this.gBbeginsWith.Controls.Add(this.label1);
            this.gBbeginsWith.Controls.Add(this.edtCustomDataStarts);
            this.gBbeginsWith.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gBbeginsWith.Location = new System.Drawing.Point(6, 19);
            this.gBbeginsWith.Name = "gBbeginsWith";
            this.gBbeginsWith.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.gBbeginsWith.Size = new System.Drawing.Size(236, 54);
            this.gBbeginsWith.TabIndex = 2;
            this.gBbeginsWith.TabStop = false;
            this.gBbeginsWith.Text = "Begins with:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(64, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "*";
            // 
            // splitter3
            // 
            this.splitter3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(227)))), ((int)(((byte)(232)))));
            this.splitter3.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter3.Location = new System.Drawing.Point(242, 19);
            this.splitter3.Name = "splitter3";
            this.splitter3.Size = new System.Drawing.Size(4, 54);
            this.splitter3.TabIndex = 3;
            this.splitter3.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.edtCustomDataContains);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox2.Location = new System.Drawing.Point(246, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.groupBox2.Size = new System.Drawing.Size(220, 54);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Contains:";
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(227)))), ((int)(((byte)(232)))));
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(466, 19);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(4, 54);
            this.splitter2.TabIndex = 5;
            this.splitter2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.edtCustomDataEnds);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBox1.Location = new System.Drawing.Point(470, 19);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.groupBox1.Size = new System.Drawing.Size(235, 54);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Ends with:";
            this.groupBox1.UseCompatibleTextRendering = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(56, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "*";
            // 
            // panTools
            // 
            this.panTools.Controls.Add(this.btnGo);
            this.panTools.Controls.Add(this.lblUrl);
            this.panTools.Controls.Add(this.edtUrl);
            this.panTools.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTools.Location = new System.Drawing.Point(8, 91);
            this.panTools.Name = "panTools";
            this.panTools.Size = new System.Drawing.Size(711, 38);
            this.panTools.TabIndex = 1;
            // 
            // btnGo
            // 
            this.btnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnGo.BackgroundImage")));
            this.btnGo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnGo.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.btnGo.FlatAppearance.BorderSize = 0;
            this.btnGo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGo.ForeColor = System.Drawing.Color.Black;
            this.btnGo.Location = new System.Drawing.Point(643, 7);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(60, 21);
            this.btnGo.TabIndex = 2;
            this.btnGo.Text = "Load";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // lblUrl
            // 
            this.lblUrl.AutoSize = true;
            this.lblUrl.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblUrl.Location = new System.Drawing.Point(4, 11);
            this.lblUrl.Name = "lblUrl";
            this.lblUrl.Size = new System.Drawing.Size(86, 13);
            this.lblUrl.TabIndex = 0;
            this.lblUrl.Text = "Test page URL :";
            // 
            // edtUrl
            // 
            this.edtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtUrl.Location = new System.Drawing.Point(90, 8);
            this.edtUrl.Name = "edtUrl";
            this.edtUrl.Size = new System.Drawing.Size(547, 20);
            this.edtUrl.TabIndex = 1;
            this.edtUrl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edtUrl_KeyPress);
            // 
            // edtText
            // 
            this.edtText.BackColor = System.Drawing.Color.White;
            this.edtText.ContextMenuStrip = this.cmsText;
            this.edtText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edtText.HideSelection = false;
            this.edtText.Location = new System.Drawing.Point(6, 19);
            this.edtText.Name = "edtText";
            this.edtText.ReadOnly = true;
            this.edtText.Size = new System.Drawing.Size(685, 237);
            this.edtText.TabIndex = 0;
            this.edtText.Text = "";
            this.edtText.SelectionChanged += new System.EventHandler(this.edtText_SelectionChanged);
            // 
            // gbText
            // 
            this.gbText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbText.Controls.Add(this.advancedButton1);
            this.gbText.Controls.Add(this.panSavingData);
            this.gbText.Controls.Add(this.chbWordWrap);
            this.gbText.Controls.Add(this.readOnly);
            this.gbText.Controls.Add(this.edtText);
            this.gbText.Location = new System.Drawing.Point(0, 9);
            this.gbText.Name = "gbText";
            this.gbText.Padding = new System.Windows.Forms.Padding(6);
            this.gbText.Size = new System.Drawing.Size(697, 262);
            this.gbText.TabIndex = 0;
            this.gbText.TabStop = false;
            this.gbText.Text = "                                  Page content";
            // 
            // panSavingData
            // 
            this.panSavingData.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panSavingData.BackColor = System.Drawing.Color.Transparent;
            this.panSavingData.BackgroundImage = global::Engine.MultiThreading.WebScraper.GUI.Properties.Resources.Background;
            this.panSavingData.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panSavingData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panSavingData.Controls.Add(this.label2);
            this.panSavingData.Controls.Add(this.pictureBox1);
            this.panSavingData.Location = new System.Drawing.Point(272, 111);
            this.panSavingData.Name = "panSavingData";
            this.panSavingData.Size = new System.Drawing.Size(153, 40);
            this.panSavingData.TabIndex = 4;
            this.panSavingData.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(60, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Busy...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // chbWordWrap
            // 
            this.chbWordWrap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbWordWrap.AutoSize = true;
            this.chbWordWrap.Checked = true;
            this.chbWordWrap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbWordWrap.Location = new System.Drawing.Point(610, -1);
            this.chbWordWrap.Name = "chbWordWrap";
            this.chbWordWrap.Size = new System.Drawing.Size(78, 17);
            this.chbWordWrap.TabIndex = 3;
            this.chbWordWrap.Text = "Word wrap";
            this.chbWordWrap.UseVisualStyleBackColor = true;
            this.chbWordWrap.CheckedChanged += new System.EventHandler(this.chbWordWrap_CheckedChanged);
            // 
            // readOnly
            // 
            this.readOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.readOnly.AutoSize = true;
            this.readOnly.Checked = true;
            this.readOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.readOnly.Location = new System.Drawing.Point(530, -1);
            this.readOnly.Name = "readOnly";
            this.readOnly.Size = new System.Drawing.Size(74, 17);
            this.readOnly.TabIndex = 1;
            this.readOnly.Text = "Read only";
            this.readOnly.UseVisualStyleBackColor = true;
            this.readOnly.CheckedChanged += new System.EventHandler(this.readOnly_CheckedChanged);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(227)))), ((int)(((byte)(232)))));
            this.splitter1.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::Engine.MultiThreading.WebScraper.GUI.Properties.Settings.Default, "splitter1Location", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = global::Engine.MultiThreading.WebScraper.GUI.Properties.Settings.Default.splitter1Location;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(711, 4);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // panel1n
            // 
            this.panel1n.BackColor = System.Drawing.Color.Transparent;
            this.panel1n.Controls.Add(this.btnNext);
            this.panel1n.Controls.Add(this.btnPrev);
            this.panel1n.Controls.Add(this.nUpDBackLightItemCount);
            this.panel1n.Controls.Add(this.gbText);
            this.panel1n.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1n.Location = new System.Drawing.Point(3, 3);
            this.panel1n.Name = "panel1n";
            this.panel1n.Size = new System.Drawing.Size(697, 273);
            this.panel1n.TabIndex = 3;
            // 
            // tcRawOrVisualBuilder
            // 
            this.tcRawOrVisualBuilder.Controls.Add(this.tpRawHtml);
            this.tcRawOrVisualBuilder.Controls.Add(this.tpVisualBuilder);
            this.tcRawOrVisualBuilder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcRawOrVisualBuilder.HeaderFontSize = 9.25F;
            this.tcRawOrVisualBuilder.Location = new System.Drawing.Point(8, 129);
            this.tcRawOrVisualBuilder.Name = "tcRawOrVisualBuilder";
            this.tcRawOrVisualBuilder.SelectedIndex = 0;
            this.tcRawOrVisualBuilder.Size = new System.Drawing.Size(711, 308);
            this.tcRawOrVisualBuilder.TabIndex = 7;
            // 
            // tpRawHtml
            // 
            this.tpRawHtml.BackColor = System.Drawing.Color.Transparent;
            this.tpRawHtml.Controls.Add(this.panel1n);
            this.tpRawHtml.Location = new System.Drawing.Point(4, 25);
            this.tpRawHtml.Name = "tpRawHtml";
            this.tpRawHtml.Padding = new System.Windows.Forms.Padding(3);
            this.tpRawHtml.Size = new System.Drawing.Size(703, 279);
            this.tpRawHtml.TabIndex = 0;
            this.tpRawHtml.Text = "Raw Html";
            // 
            // tpVisualBuilder
            // 
            this.tpVisualBuilder.BackColor = System.Drawing.Color.Transparent;
            this.tpVisualBuilder.Controls.Add(this.visualExpressionBuilderControl);
            this.tpVisualBuilder.Location = new System.Drawing.Point(4, 25);
            this.tpVisualBuilder.Name = "tpVisualBuilder";
            this.tpVisualBuilder.Padding = new System.Windows.Forms.Padding(3);
            this.tpVisualBuilder.Size = new System.Drawing.Size(703, 244);
            this.tpVisualBuilder.TabIndex = 1;
            this.tpVisualBuilder.Text = "Visual Builder";
            // 
            // visualExpressionBuilderControl
            // 
            this.visualExpressionBuilderControl.BackColor = System.Drawing.Color.Transparent;
            this.visualExpressionBuilderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.visualExpressionBuilderControl.Location = new System.Drawing.Point(3, 3);
            this.visualExpressionBuilderControl.Name = "visualExpressionBuilderControl";
            this.visualExpressionBuilderControl.Size = new System.Drawing.Size(697, 238);
            this.visualExpressionBuilderControl.TabIndex = 0;
            this.visualExpressionBuilderControl.Url = null;
            this.visualExpressionBuilderControl.Builded += new System.EventHandler(this.visualExpressionBuilderControl_Builded);
            // 
            // RegularExpressionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(227)))), ((int)(((byte)(232)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.tcRawOrVisualBuilder);
            this.Controls.Add(this.panTools);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.gbRegExp);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "RegularExpressionControl";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(727, 445);
            this.Load += new System.EventHandler(this.RegularExpressionControl_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.cmsText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nUpDBackLightItemCount)).EndInit();
            this.gbRegExp.ResumeLayout(false);
            this.gbRegExp.PerformLayout();
            this.gBbeginsWith.ResumeLayout(false);
            this.gBbeginsWith.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panTools.ResumeLayout(false);
            this.panTools.PerformLayout();
            this.gbText.ResumeLayout(false);
            this.gbText.PerformLayout();
            this.panSavingData.ResumeLayout(false);
            this.panSavingData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1n.ResumeLayout(false);
            this.tcRawOrVisualBuilder.ResumeLayout(false);
            this.tpRawHtml.ResumeLayout(false);
            this.tpVisualBuilder.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

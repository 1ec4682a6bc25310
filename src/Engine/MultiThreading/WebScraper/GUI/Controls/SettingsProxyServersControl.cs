/*
 * Shows the proxy server list on a settings page and lets the user check, add, copy, edit, remove
 * and import entries, or restore the list shipped with the program. LoadSettings reads the list
 * file into the in-memory proxyServers collection, and FillListView rebuilds the rows from that
 * collection through the current filter. Each row's Tag points at its ProxyServer, so checking a
 * box writes IsEnabled straight back to the collection. The host text is the key that ties a row
 * to its entry, and GetIndexOfProxyServer rejects a duplicate host before any add or edit. Edits
 * and imports stay in memory until SaveSettings writes the collection to the same file
 * LoadSettings read.
 */
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Web.Model.Proxy;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{

    /// <summary>
    /// LoadSettings and SaveSettings override the base class. Between them, changes touch only the
    /// proxyServers collection, and only restoreOriginal writes the list file directly.
    /// </summary>
    public class SettingsProxyServersControl : SettingsControl
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private AdvancedButton btnSelectAll;
        private AdvancedButton btnDeselectAll;
        /// <summary>
        /// Row checkboxes mirror each entry's IsEnabled. The row text is the host, and the
        /// sub-items follow the column order: port, user name, masked password, distrust.
        /// </summary>
        private System.Windows.Forms.ListView lvProxyServers;
        private System.Windows.Forms.ColumnHeader colhProxyServerHost;
        private System.Windows.Forms.ColumnHeader colhProxyServerPort;
        /// <summary>
        /// Its filter decides which entries FillListView shows, and its OnMustFillListView event is
        /// handled by rebuilding the rows.
        /// </summary>
        private ListViewSearcherControl listViewSearcherControl;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem restoreOriginal;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddProxyServer;
        private System.Windows.Forms.ToolStripMenuItem removeProxyServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyAndAddProxyServertoolStripMenuItem;
        private System.Windows.Forms.CheckBox cbUseProxy;
        private System.Windows.Forms.ColumnHeader colhProxyServerUserName;
        private System.Windows.Forms.ColumnHeader colhProxyServerPassword;
        private System.Windows.Forms.ColumnHeader colhProxyServerPercentOfDistrust;
        private System.Windows.Forms.ToolStripMenuItem tsmiImportProxiesFromCSV;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImportOnline;

        /// <summary>
        /// Path of the proxy list file, where empty means the engine's default file. It must be set
        /// before LoadSettings. restoreOriginal replaces an empty value with the default path.
        /// </summary>
        public string ProxyServerFileName = string.Empty;
        /// <summary>
        /// Entries being edited. List rows are rebuilt from it and hold its ProxyServer objects in
        /// Tag, so a row and its entry share one object.
        /// </summary>
        private ProxyServers proxyServers = new ProxyServers();

        /// <summary>
        /// Container the designer hands to components such as the context menu. Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public SettingsProxyServersControl()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces the transparent background the
            // designer assigns.
            this.BackColor = GUIConsts.BackgroundColor;
            // Removes the designer's sample rows "1" and "2", which have no ProxyServer in Tag.
            lvProxyServers.Items.Clear();
            // Every filter change rebuilds the rows from the collection, so hidden entries are
            // kept and not lost.
            listViewSearcherControl.OnMustFillListView += listViewSearcherControl_OnMustFillListView;
        }

        public override void LoadSettings()
        {
            // The checkbox state comes from application settings, separate from the proxy list
            // file.
            cbUseProxy.Checked = Properties.Settings.Default.UseProxy;
            // A custom file name whose file does not exist yet is seeded from the engine's default
            // proxy file. A failed copy is only logged, and Load still runs on that path.
            if (!string.IsNullOrEmpty(ProxyServerFileName) && !File.Exists(ProxyServerFileName))
            {

                try
                {
                    if (!File.Exists(ProxyServerFileName))
                    {
                        File.Copy(WebScraperEngine.ProxyServersFile, ProxyServerFileName);
                    }
                }
                catch (Exception ex)
                {
                    TaskLog.Exception(ex);
                }
            }
            // An empty file name falls back to the engine's default proxy file. SaveSettings
            // applies the same rule so both read and write the same file.
            proxyServers.FileWithProxyServers = string.IsNullOrEmpty(ProxyServerFileName) ? WebScraperEngine.ProxyServersFile : ProxyServerFileName;
            // Init followed by Load is the same pair restoreOriginal uses, so both paths rebuild
            // the collection from the file the same way.
            proxyServers.Init();
            proxyServers.Load();
            // The current filter still applies, so after loading only matching hosts appear.
            FillListView();
        }

        public override void SaveSettings()
        {
            // The checkbox goes to the application settings object, while the list itself goes to
            // its own file below.
            Properties.Settings.Default.UseProxy = cbUseProxy.Checked;
            proxyServers.FileWithProxyServers = string.IsNullOrEmpty(ProxyServerFileName) ? WebScraperEngine.ProxyServersFile : ProxyServerFileName;
            // Writes the whole in-memory list, with imports, edits and check states, to the file
            // chosen by the same rule LoadSettings used.
            proxyServers.Save();
        }

        /// <summary>
        /// Returns the position the host would take among the existing hosts in current-culture
        /// sorted order, or -1 after telling the user the host is already taken. For example, with
        /// existing hosts "b" and "d", the new host "c" sorts to [b, c, d] and gets 1. Only the
        /// host decides uniqueness.
        /// </summary>
        private int GetIndexOfProxyServer(string host, string port, string userName, string password, ProxyServer proxyServerToSkip)
        {
            // Collects the hosts of every other entry, then adds the new host and sorts them to
            // find its position.
            List<string> lines = new List<string>();
            //Проверяем на совпадение
            foreach (var ps in proxyServers.GetAllProxies())
            {
                // String equality here is exact and case-sensitive, so "Host" and "host" count as
                // different hosts.
                if (ps.Host == host)
                {
                    // When editing, a match is ignored only if the edited entry's host equals the
                    // typed host, so keeping the same host is allowed. That entry is then also
                    // left out of the sort.
                    if (proxyServerToSkip != null)
                    {
                        if (proxyServerToSkip.Host == host)
                            continue;
                    }
                    // The message is shown here, so callers only check for -1 and reopen their
                    // dialog.
                    MessageBox.Show("The host must be unique." + "\r\n" + "A host is the same as " + ps.Host + ".", FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return -1;
                }
                lines.Add(ps.Host);
            }
            lines.Add(host);
            lines.Sort();
            // Duplicates return early and a skipped entry is never added, so the host occurs once
            // in lines and IndexOf gives its sorted position. Editing "b" among "a", "b", "c"
            // without changing it gives [a, c, b], sorted to [a, b, c], so index 1.
            return lines.IndexOf(host);
        }

        private void InsertProxyServer(int index, string host, string port, string userName, string password, ProxyServer proxyServerToRemove)
        {
            // A fresh object is built from the typed fields. For a plain add, IsEnabled and
            // PercentOfDistrust keep whatever defaults ProxyServer gives them.
            ProxyServer ps = new ProxyServer();
            ps.Host = host;
            ps.Port = port;
            ps.UserName = userName;
            ps.Password = password;

            // The new entry goes in before the old one is removed, so an edit replaces the entry
            // rather than updating it in place; it keeps the old entry's check and distrust.
            proxyServers.Insert(index, ps);

            if (proxyServerToRemove != null)
            {
                ps.IsEnabled = proxyServerToRemove.IsEnabled;
                ps.PercentOfDistrust = proxyServerToRemove.PercentOfDistrust;
                proxyServers.Remove(proxyServerToRemove);
            }

            // The whole list is rebuilt instead of inserting one row, so rows follow the
            // collection's order and the filter is applied again.
            FillListView();

            // The list is rebuilt, so the entry is found again by host. Hosts are unique, so the
            // first match is the new entry. If the filter hides it, nothing gets selected.
            foreach (ListViewItem item in lvProxyServers.Items)
            {
                if (item.Text == host)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                    item.Focused = true;
                    break;
                }
            }
        }

        private void toolStripMenuItemImportOnline_Click(object sender, EventArgs e)
        {
            // Disabling the control blocks a second import while this one runs. DoEvents lets the
            // wait cursor paint before the blocking download.
            Enabled = false;
            try
            {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                try
                {
                    List<string> lines = new List<string>();
                    // FillProxiesLinesFromInternet logs and swallows its own errors, so a total
                    // failure arrives here as an empty list.
                    FillProxiesLinesFromInternet(lines);
                    // An empty result is turned into an exception so it reaches the same log and
                    // message box as other failures.
                    if (lines.Count == 0)
                    {
                          throw new Exception("Public proxies is not accessible at the moment");
                    }
                    // Imported proxies stay in memory only until SaveSettings writes them.
                    proxyServers.ImportFromLines(lines.ToArray());
                    // Rows are rebuilt so the imported entries appear through the current filter.
                    FillListView();
                }
                finally
                {
                    // The inner finally restores the cursor before the outer catch shows its
                    // message box.
                    Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                TaskLog.Exception(ex);
                MessageBox.Show(ex.Message, "Import proxies from Internet", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Reached on success and on failure, since the catch above handles every exception.
            Enabled = true;
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Each change raises ItemChecked, which updates IsEnabled. Only rows passing the
            // current filter are affected.
            foreach (ListViewItem item in lvProxyServers.Items)
            {
                item.Checked = true;
            }
        }

        private void btnDeselectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvProxyServers.Items)
            {
                // Works like select all, but clears IsEnabled on each row that passes the filter.
                item.Checked = false;
            }
        }

        private void lvProxyServers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // FillListView puts the entry in Tag, so this reaches the same object the collection
            // holds.
            var proxyServer = e.Item.Tag as ProxyServer;
            // Rows without a ProxyServer in Tag, such as designer sample rows, are ignored.
            if (proxyServer != null)
            {
                // This is the only place a checkbox change reaches the collection, and it takes
                // effect on disk only after SaveSettings.
                proxyServer.IsEnabled = e.Item.Checked;
            }
        }

        void listViewSearcherControl_OnMustFillListView(object sender, EventArgs e)
        {
            // Rows are rebuilt from the collection, so check states made before filtering are kept
            // in IsEnabled.
            FillListView();
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Add, the two imports and restore stay enabled whatever the selection is.
            removeProxyServerToolStripMenuItem.Enabled = lvProxyServers.SelectedItems.Count > 0;
            // Edit and copy need exactly one selected row. Removal accepts any non-empty
            // selection.
            editToolStripMenuItem.Enabled = lvProxyServers.SelectedItems.Count == 1;
            copyAndAddProxyServertoolStripMenuItem.Enabled = editToolStripMenuItem.Enabled;
        }

        private void restoreOriginal_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ProxyServerFileName))
            {
                // The field keeps this value afterwards, so later loads and saves name the default
                // path explicitly.
                ProxyServerFileName = WebScraperEngine.ProxyServersFile;
            }
            // File.Copy does not overwrite, so the target is deleted first. The source is the
            // list shipped in the program's Resources folder.
            File.Delete(ProxyServerFileName);
            // Exceptions from the delete or the copy are not caught here.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "ProxyServers.txt"), ProxyServerFileName);
            // Reloading from the restored file discards any unsaved in-memory edits, imports and
            // check states.
            proxyServers.Init();
            proxyServers.Load();
            FillListView();

            //Clear filter
            listViewSearcherControl.Filter = string.Empty;
        }

        private void removeProxyServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The count covers only selected rows, and these can only be rows the filter shows.
            if (MessageBox.Show(this.lvProxyServers.SelectedItems.Count.ToString() + "  proxy server(s) will be removed" + "\r\n" + "from the list to continue?", FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            List<ListViewItem> lvItems = new List<ListViewItem>();
            List<ProxyServer> proxyServersToDelete = new List<ProxyServer>();

            // Items are copied out first because removing them while enumerating SelectedItems
            // would change that collection.
            foreach (ListViewItem item in this.lvProxyServers.SelectedItems)
            {
                lvItems.Add(item);
                // Entries are matched by host text, which GetIndexOfProxyServer keeps unique.
                ProxyServer ps = this.proxyServers.FindByHost(item.Text);
                if (ps != null)
                {
                    proxyServersToDelete.Add(ps);
                }
            }

            // The collection is changed first. The view is then updated row by row to match it.
            this.proxyServers.Remove(proxyServersToDelete);

            // BeginUpdate and EndUpdate hold off repainting while rows are removed one at a time.
            this.lvProxyServers.BeginUpdate();
            foreach (ListViewItem item in lvItems)
            {
                // Removing just these rows keeps the filter and the other rows in place, so no
                // full rebuild is needed.
                this.lvProxyServers.Items.Remove(item);
            }
            this.lvProxyServers.EndUpdate();

            // If the filter hid every remaining entry, the list is refilled and the filter cleared
            // so it does not stay blank.
            if (this.lvProxyServers.Items.Count == 0)
            {
                FillListView();

                //Clear filter
                listViewSearcherControl.Filter = string.Empty;
            }
        }

        private void tsmiImportProxiesFromCSV_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(
 "CSV file can contains two columns:\r\nhost;port\r\nor\r\nhost:port\r\n\r\nor four coulmns:\r\nhost;port;user;password\r\n\r\nDo you want continue?",
                "Import proxies from CSV-file",
               MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Only an explicit No cancels. Closing the box any other way counts as Yes.
            if (dr == DialogResult.No)
                return;

            try
            {
                // The using block disposes the dialog on every path, including when the import
                // throws.
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Title = "Open CSV-file with proxy servers";
                    ofd.AddExtension = true;
                    // Three filter entries: both extensions together, then .csv only, then .txt
                    // only.
                    ofd.Filter = "Files with proxy|*.csv;*.txt|*.csv|*.csv|*.txt|*.txt";
                    if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Any exception from reading or parsing the chosen file is logged and
                        // shown by the catch below.
                        this.proxyServers.ImportFromCSVFile(ofd.FileName);
                        this.FillListView();
                    }
                }
            }
            catch (Exception ex)
            {
                TaskLog.Exception(ex);
                MessageBox.Show(ex.Message, "Import proxies from CSV-file", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void copyAndAddProxyServertoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The null sender is the marker that makes the add handler pre-fill the form from the
            // selected entry.
            toolStripMenuItemAddProxyServer_Click(null, null);
        }

        private void toolStripMenuItemAddProxyServer_Click(object sender, EventArgs e)
        {
            string host = string.Empty;
            // Read before the dialog opens. Only the copy path uses it, and it stays empty when
            // nothing is selected.
            if (lvProxyServers.SelectedItems.Count > 0)
            {
                host = lvProxyServers.SelectedItems[0].Text;
            }

            using (Form f = new ShellForm(new ProxyServersEditorControl()))
            {
                f.Text = "Add proxy server";
                // Minimum and maximum height are both 203, so the dialog can be resized in width
                // only.
                f.MaximumSize = new System.Drawing.Size(32767, 203);
                f.MinimumSize = new System.Drawing.Size(310, 203);
                f.ClientSize = new System.Drawing.Size(310, 166);

                // These lookups depend on the editor's text boxes sitting under the first child of
                // the form's first child, with these exact names.
                TextBox tbHost = (TextBox)f.Controls[0].Controls[0].Controls["tbHost"];
                TextBox tbPort = (TextBox)f.Controls[0].Controls[0].Controls["tbPort"];
                TextBox tbUserName = (TextBox)f.Controls[0].Controls[0].Controls["tbUserName"];
                TextBox tbPassword = (TextBox)f.Controls[0].Controls[0].Controls["tbPassword"];

                // A null sender means the call came from "Copy and add". The form is then
                // pre-filled from the first selected entry. A plain add only gets a default port.
                if (sender == null)
                {
                    tbHost.Text = host;
                    // If no entry has this host, for example because nothing was selected, only
                    // the host box is filled.
                    var ps = this.proxyServers.FindByHost(host);
                    if (ps != null)
                    {
                        tbPort.Text = ps.Port;
                        tbUserName.Text = ps.UserName;
                        tbPassword.Text = ps.Password;
                    }
                }
                else
                {
                    // A plain add starts with port 8888 and empty host and credentials.
                    tbPort.Text = "8888";
                }

                // After a duplicate-host message the same dialog reopens with the user's input
                // kept. Cancel leaves the list unchanged.
                while (true)
                {
                    // Closing a modal form hides it but does not dispose it, so the loop can show
                    // it again. The using block disposes it at the end.
                    f.ShowDialog();

                    if (f.DialogResult != DialogResult.OK)
                        return;

                    // With no entry to skip, any existing entry with the same host is a duplicate,
                    // including the copied one. A copy therefore needs a new host before it is
                    // accepted.
                    int index = GetIndexOfProxyServer(tbHost.Text, tbPort.Text, tbUserName.Text, tbPassword.Text, null);
                    if (index == -1)
                        continue;
                    // The index is the new host's sorted position among all current hosts.
                    InsertProxyServer(index, tbHost.Text, tbPort.Text, tbUserName.Text, tbPassword.Text, null);
                    break;
                }
            }
        }

        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Callers must ensure at least one item is selected. With several selected, as the
            // Enter key allows, the first one is edited.
            string host = lvProxyServers.SelectedItems[0].Text;
            using (Form f = new ShellForm(new ProxyServersEditorControl()))
            {
                f.Text = "Edit proxy server";
                f.MaximumSize = new System.Drawing.Size(32767, 203);
                f.MinimumSize = new System.Drawing.Size(310, 203);
                f.ClientSize = new System.Drawing.Size(310, 166);

                TextBox tbHost = (TextBox)f.Controls[0].Controls[0].Controls["tbHost"];
                TextBox tbPort = (TextBox)f.Controls[0].Controls[0].Controls["tbPort"];
                TextBox tbUserName = (TextBox)f.Controls[0].Controls[0].Controls["tbUserName"];
                TextBox tbPassword = (TextBox)f.Controls[0].Controls[0].Controls["tbPassword"];
                tbHost.Text = host;

                // If no entry is found, ps stays null and the edit acts like an add: any equal
                // host is a duplicate and nothing is removed.
                ProxyServer ps = this.proxyServers.FindByHost(host);
                if (ps != null)
                {
                    tbPort.Text = ps.Port;
                    tbUserName.Text = ps.UserName;
                    tbPassword.Text = ps.Password;
                }

                while (true)
                {
                    f.ShowDialog();

                    if (f.DialogResult != DialogResult.OK)
                        return;

                    // The entry being edited is passed as the one to skip, and is then removed
                    // after its replacement is inserted.
                    int index = GetIndexOfProxyServer(tbHost.Text, tbPort.Text, tbUserName.Text, tbPassword.Text, ps);
                    if (index == -1)
                        continue;
                    // Passing ps lets InsertProxyServer copy over its IsEnabled and
                    // PercentOfDistrust and then remove it.
                    InsertProxyServer(index, tbHost.Text, tbPort.Text, tbUserName.Text, tbPassword.Text, ps);
                    break;
                }
            }
        }

        private void lvProxyServers_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // With several rows selected, a double-click does nothing, while Enter still edits the
            // first row.
            if (lvProxyServers.SelectedItems.Count == 1)
            {
                editToolStripMenuItem_Click(null, null);
            }
        }

        private void lvProxyServers_KeyDown(object sender, KeyEventArgs e)
        {
            if (lvProxyServers.SelectedItems.Count > 0)
            {
                // KeyData must equal the bare key, so Delete or Enter held with a modifier does
                // nothing.
                if (e.KeyData == Keys.Delete)
                {
                    // The remove handler asks for confirmation itself, so Delete never removes
                    // rows silently.
                    removeProxyServerToolStripMenuItem_Click(null, null);
                }
                else if (e.KeyData == Keys.Return)
                {
                    editToolStripMenuItem_Click(null, null);
                }
            }
        }

        private void FillProxiesLinesFromInternet(List<string> proxiesLines)
        {
            try
            {
                // The template's {0} placeholder receives the page number, so page 3 formats the
                // template with 3.
                string urlTemplate = Properties.Settings.Default.ProxyImportUrlTemplate;
                // The lock object is local to this call, so it serializes only the ten iterations
                // started here.
                object locker = new object();
                // The upper bound is exclusive, so pages 1 to 10 load in parallel. Lines arrive in
                // completion order, not page order.
                System.Threading.Tasks.Parallel.For(1, 11, delegate(int index, System.Threading.Tasks.ParallelLoopState state)
                {
                    //Load page
                    string page;
                    string[] proxies;
                    try
                    {
                        // LoadPage catches its own request errors and returns text in their place,
                        // so a failed page usually adds no lines instead of throwing.
                        page = LoadPage(string.Format(urlTemplate, index));
                        // The shared List is not thread-safe, so appends are serialized across the
                        // parallel page loads.
                        lock (locker)
                        {
                            //Extract proxies
                            proxies = ExtractProxiesFromPage(page);
                            proxiesLines.AddRange(proxies);
                        }
                    }
                    catch
                    {

                    }
                });
            }
            catch (Exception ex)
            {
                // Each iteration swallows its own exceptions, so this catch sees only failures
                // outside the loop bodies, such as reading the setting.
                TaskLog.Exception(ex);
            }
        }

        private string[] ExtractProxiesFromPage(string page)
        {
            List<string> proxies = new List<string>();
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"[\d]+[.][\d]+[.][\d]+[.][\d]+:[\d]+");
            foreach (System.Text.RegularExpressions.Match match in reg.Matches(page))
            {
                // Each match is added as it is, repeats included.
                proxies.Add(match.Value);
            }

            return proxies.ToArray();
        }

        private string LoadPage(string url)
        {
            // Stays empty only if decoding is skipped. Every other path sets either page text or
            // error text.
            string render = string.Empty;
            Engine.MultiThreading.Web.Model.Requester.Web.WebContext webContext = null;
            System.Net.WebRequest request;
            System.Net.WebResponse response;
            TimeSpan dtElapsed;

            try
            {
                // Both start as null inside the try, so the finally can tell which of them were
                // actually created.
                request = null;
                response = null;
                try
                {
                    // A set engine-wide abort flag is cleared before this request is built.
                    if (EngineGlobal.IsAborted == true)
                    {
                        EngineGlobal.IsAborted = false;
                    }

                    webContext = Engine.MultiThreading.Web.Model.Requester.HTTPUtils.CreateWebContext(url, Engine.MultiThreading.Web.Model.Requester.Web.WebRequestMethod.GET);

                    request = webContext.GetRequest(string.Empty, false);
                    response = webContext.GetResponse(ref request, false, out dtElapsed, null);

                    System.Net.HttpWebResponse httpWebResponse = response as System.Net.HttpWebResponse;
                    // An HTTP response supplies the charset from its headers. Any other response
                    // type leaves it empty.
                    string characterSet = httpWebResponse == null ? string.Empty : httpWebResponse.CharacterSet;

                    int bufferSize = 512;
                    byte[] readBuffer = new byte[bufferSize];
                    int readedBytes = 0;

                    int filledBytes = 0;
                    using (Stream streamResponse = new MemoryStream())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            // Reads in 512-byte chunks until Read returns 0, buffering the whole
                            // body in memory before decoding.
                            while (true)
                            {
                                // Read returns 0 only at the end of the stream, which is the
                                // loop's only exit apart from an exception.
                                readedBytes = stream.Read(readBuffer, 0, bufferSize);
                                if (readedBytes == 0)
                                {
                                    break;
                                }

                                streamResponse.Write(readBuffer, 0, readedBytes);

                                filledBytes += readedBytes;
                            }
                        }

                        // characterSet is passed by ref, so the decoding call may replace it while
                        // reading the buffered body.
                        render = Engine.MultiThreading.Web.Model.Requester.HTTPUtils.GetHtmlPageFromStream(streamResponse, 65536, ref characterSet, true).ToString();
                    }
                }
                finally
                {
                    // Cleanup errors are swallowed so they cannot replace the page text or the
                    // original exception.
                    try
                    {
                        // Both objects are closed whether reading succeeded or threw.
                        if (request != null)
                            request.Abort();
                        if (response != null)
                            response.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                TaskLog.Exception(ex);
                // The error text becomes the page, so every path returns a string. Callers
                // scanning it for addresses normally find none.
                render = "Error message:\n" + ex.Message;
            }
            // Applied to page text and error text alike, after the try has finished.
            render = EngineUtils.ReplaceEscapeSymbols(render, false);
            return render;
        }

        private void FillListView()
        {
            // The finally restores the cursor even if building a row throws.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Every row is cleared and rows are added again in collection order, which keeps
                // the view in step with the collection.
                lvProxyServers.Items.Clear();
                foreach (ProxyServer proxyServer in proxyServers.GetAllProxies())
                {
                    // Filtering looks at the host only, through ProxyServerSearcherItem.Text.
                    if (!this.listViewSearcherControl.IsMatchToFilter(new ProxyServerSearcherItem(proxyServer)))
                        continue;

                    ListViewItem lvi = new ListViewItem(proxyServer.Host);
                    lvi.SubItems.Add(proxyServer.Port);
                    lvi.SubItems.Add(proxyServer.UserName);
                    // Only the password's length is shown, as asterisks.
                    lvi.SubItems.Add(new string('*', proxyServer.Password.Length));
                    // A distrust value of zero is shown as blank.
                    lvi.SubItems.Add(proxyServer.PercentOfDistrust == 0 ? "" : proxyServer.PercentOfDistrust.ToString());
                    lvi.Checked = proxyServer.IsEnabled;
                    // Tag is set before the item is added, so a check event raised for it finds
                    // its proxy and writes back the value it already has.
                    lvi.Tag = proxyServer;
                    // Adding the item makes the row reachable by host for InsertProxyServer's
                    // selection and for removal lookups.
                    lvProxyServers.Items.Add(lvi);

                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Releases the designer's component container, which holds the context menu, and then the
        /// base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout: a top panel with the filter, the use-proxy checkbox and the two
        /// select buttons, and the list filling the rest. It also wires the list's check, key and
        /// double-click events, the menu's Opening event and every menu item's click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsProxyServersControl));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "1",
            "x"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "2",
            "y"}, -1);
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbUseProxy = new System.Windows.Forms.CheckBox();
            this.listViewSearcherControl = new ListViewSearcherControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnSelectAll = new AdvancedButton();
            this.btnDeselectAll = new AdvancedButton();
            this.lvProxyServers = new System.Windows.Forms.ListView();
            this.colhProxyServerHost = new System.Windows.Forms.ColumnHeader();
            this.colhProxyServerPort = new System.Windows.Forms.ColumnHeader();
            this.colhProxyServerUserName = new System.Windows.Forms.ColumnHeader();
            this.colhProxyServerPassword = new System.Windows.Forms.ColumnHeader();
            this.colhProxyServerPercentOfDistrust = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemAddProxyServer = new System.Windows.Forms.ToolStripMenuItem();
            this.copyAndAddProxyServertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeProxyServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImportProxiesFromCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.restoreOriginal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItemImportOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbUseProxy);
            this.panel1.Controls.Add(this.listViewSearcherControl);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(528, 28);
            this.panel1.TabIndex = 1;
            // 
            // cbUseProxy
            // 
            this.cbUseProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseProxy.AutoSize = true;
            this.cbUseProxy.Location = new System.Drawing.Point(250, 6);
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.Size = new System.Drawing.Size(113, 17);
            this.cbUseProxy.TabIndex = 1;
            this.cbUseProxy.Text = "Use Proxy Servers";
            this.cbUseProxy.UseVisualStyleBackColor = true;
            // 
            // listViewSearcherControl
            // 
            this.listViewSearcherControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewSearcherControl.BackColor = System.Drawing.Color.Transparent;
            this.listViewSearcherControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.listViewSearcherControl.Delay = 100;
            this.listViewSearcherControl.Filter = "";
            this.listViewSearcherControl.Location = new System.Drawing.Point(0, 0);
            this.listViewSearcherControl.Name = "listViewSearcherControl";
            this.listViewSearcherControl.Size = new System.Drawing.Size(231, 28);
            this.listViewSearcherControl.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.btnSelectAll);
            this.panel3.Controls.Add(this.btnDeselectAll);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(369, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(159, 28);
            this.panel3.TabIndex = 3;
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelectAll.BackgroundImage")));
            this.btnSelectAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSelectAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.btnSelectAll.FlatAppearance.BorderSize = 0;
            this.btnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectAll.ForeColor = System.Drawing.Color.Black;
            this.btnSelectAll.Location = new System.Drawing.Point(0, 2);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelectAll.TabIndex = 0;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnDeselectAll
            // 
            this.btnDeselectAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDeselectAll.BackgroundImage")));
            this.btnDeselectAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeselectAll.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(159)))), ((int)(((byte)(0)))));
            this.btnDeselectAll.FlatAppearance.BorderSize = 0;
            this.btnDeselectAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeselectAll.ForeColor = System.Drawing.Color.Black;
            this.btnDeselectAll.Location = new System.Drawing.Point(81, 2);
            this.btnDeselectAll.Name = "btnDeselectAll";
            this.btnDeselectAll.Size = new System.Drawing.Size(75, 23);
            this.btnDeselectAll.TabIndex = 1;
            this.btnDeselectAll.Text = "Deselect All";
            this.btnDeselectAll.UseVisualStyleBackColor = true;
            this.btnDeselectAll.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // lvProxyServers
            // 
            this.lvProxyServers.CheckBoxes = true;
            this.lvProxyServers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colhProxyServerHost,
            this.colhProxyServerPort,
            this.colhProxyServerUserName,
            this.colhProxyServerPassword,
            this.colhProxyServerPercentOfDistrust});
            this.lvProxyServers.ContextMenuStrip = this.contextMenuStrip1;
            this.lvProxyServers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvProxyServers.GridLines = true;
            this.lvProxyServers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewItem1.Checked = true;
            listViewItem1.StateImageIndex = 1;
            listViewItem2.StateImageIndex = 0;
            this.lvProxyServers.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.lvProxyServers.Location = new System.Drawing.Point(0, 28);
            this.lvProxyServers.Name = "lvProxyServers";
            this.lvProxyServers.Size = new System.Drawing.Size(528, 144);
            this.lvProxyServers.TabIndex = 0;
            this.lvProxyServers.UseCompatibleStateImageBehavior = false;
            this.lvProxyServers.View = System.Windows.Forms.View.Details;
            this.lvProxyServers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvProxyServers_ItemChecked);
            this.lvProxyServers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvProxyServers_KeyDown);
            this.lvProxyServers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvProxyServers_MouseDoubleClick);
            // 
            // colhProxyServerHost
            // 
            this.colhProxyServerHost.Text = "Host";
            this.colhProxyServerHost.Width = 150;
            // 
            // colhProxyServerPort
            // 
            this.colhProxyServerPort.Text = "Port";
            this.colhProxyServerPort.Width = 50;
            // 
            // colhProxyServerUserName
            // 
            this.colhProxyServerUserName.Text = "User Name";
            this.colhProxyServerUserName.Width = 100;
            // 
            // colhProxyServerPassword
            // 
            this.colhProxyServerPassword.Text = "Password";
            this.colhProxyServerPassword.Width = 100;
            // 
            // colhProxyServerPercentOfDistrust
            // 
            this.colhProxyServerPercentOfDistrust.Text = "% Distrust";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemImportOnline,
            this.toolStripMenuItemAddProxyServer,
            this.copyAndAddProxyServertoolStripMenuItem,
            this.editToolStripMenuItem,
            this.removeProxyServerToolStripMenuItem,
            this.tsmiImportProxiesFromCSV,
            this.toolStripSeparator1,
            this.restoreOriginal});
            this.contextMenuStrip1.Name = "contextMenuStripClose";
            this.contextMenuStrip1.Size = new System.Drawing.Size(288, 186);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItemAddProxyServer
            // 
            this.toolStripMenuItemAddProxyServer.Name = "toolStripMenuItemAddProxyServer";
            this.toolStripMenuItemAddProxyServer.Size = new System.Drawing.Size(287, 22);
            this.toolStripMenuItemAddProxyServer.Text = "Add proxy server";
            this.toolStripMenuItemAddProxyServer.Click += new System.EventHandler(this.toolStripMenuItemAddProxyServer_Click);
            // 
            // copyAndAddProxyServertoolStripMenuItem
            // 
            this.copyAndAddProxyServertoolStripMenuItem.Name = "copyAndAddProxyServertoolStripMenuItem";
            this.copyAndAddProxyServertoolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.copyAndAddProxyServertoolStripMenuItem.Text = "Copy and add proxy server";
            this.copyAndAddProxyServertoolStripMenuItem.Click += new System.EventHandler(this.copyAndAddProxyServertoolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.editToolStripMenuItem.Text = "Edit proxy server";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // removeProxyServerToolStripMenuItem
            // 
            this.removeProxyServerToolStripMenuItem.Name = "removeProxyServerToolStripMenuItem";
            this.removeProxyServerToolStripMenuItem.Size = new System.Drawing.Size(287, 22);
            this.removeProxyServerToolStripMenuItem.Text = "Remove proxy server(s)";
            this.removeProxyServerToolStripMenuItem.Click += new System.EventHandler(this.removeProxyServerToolStripMenuItem_Click);
            // 
            // tsmiImportProxiesFromCSV
            // 
            this.tsmiImportProxiesFromCSV.Name = "tsmiImportProxiesFromCSV";
            this.tsmiImportProxiesFromCSV.Size = new System.Drawing.Size(287, 22);
            this.tsmiImportProxiesFromCSV.Text = "Import proxies from CSV";
            this.tsmiImportProxiesFromCSV.Click += new System.EventHandler(this.tsmiImportProxiesFromCSV_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(284, 6);
            // 
            // restoreOriginal
            // 
            this.restoreOriginal.Name = "restoreOriginal";
            this.restoreOriginal.Size = new System.Drawing.Size(287, 22);
            this.restoreOriginal.Text = "Restore the original configuration";
            this.restoreOriginal.Click += new System.EventHandler(this.restoreOriginal_Click);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(121, 23);
            // 
            // toolStripMenuItemImportOnline
            // 
            this.toolStripMenuItemImportOnline.Name = "toolStripMenuItemImportOnline";
            this.toolStripMenuItemImportOnline.Size = new System.Drawing.Size(287, 22);
            this.toolStripMenuItemImportOnline.Text = "Import FREE public proxies from Internet";
            this.toolStripMenuItemImportOnline.Click += new System.EventHandler(this.toolStripMenuItemImportOnline_Click);
            // 
            // SettingsProxyServersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.lvProxyServers);
            this.Controls.Add(this.panel1);
            this.Name = "SettingsProxyServersControl";
            this.Size = new System.Drawing.Size(528, 172);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Exposes a proxy to the list filter with no group and the host as its searchable text.
        /// </summary>
        private class ProxyServerSearcherItem : IListViewSearcherItem
        {
            /// <summary>
            /// The wrapped entry is a reference type, so Text reads the host at the moment the
            /// filter asks for it.
            /// </summary>
            private ProxyServer proxyServer;
            #region IListViewSearcherItem Members

            public string Group
            {
                // Proxies have no grouping, so every item reports the same empty group.
                get { return string.Empty; }
            }

            public string Text
            {
                // The filter's only searchable text is the host. Port, user name and distrust
                // cannot be searched.
                get { return proxyServer.Host; }
            }

            #endregion

            /// <summary>
            /// Built anew for each entry on each FillListView call, and kept only for that filter
            /// check.
            /// </summary>
            public ProxyServerSearcherItem(ProxyServer proxyServer)
            {
                this.proxyServer = proxyServer;
            }
        }
    }
}

/*
 * Shows a log of found items in three views: the "Begins with", "Contains" and "Ends with" text
 * boxes, an embedded HTML page, and a plain-text log below them. An item counter selects one item.
 * Changing it, or pressing the Prev and Next buttons, scrolls the page to the element for that
 * item and scrolls the text log to its marker. When synchronizing is on, the counter value is also
 * pushed to the counter of an open CustomDataEditorForm. Navigation is gated by the shared
 * lockNavigate flag. webBrowserLogNavigate opens the gate for one load, and the Navigated handler
 * closes it again. Window opacity follows a slider bound to Settings.Default.Opacity, and the
 * window fades out when hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Properties;
using WebBrowser = System.Windows.Forms.WebBrowser;
using RichTextBox = System.Windows.Forms.RichTextBox;

namespace SmartBrowser
{
    /// <summary>
    /// Layout and control wiring live in InitializeComponent. The handlers below read the controls
    /// it creates, and also the static BrowserForm.NoTextBeforeDesiredItem and
    /// BrowserForm.ItemsHtmlArr.
    /// </summary>
    public class BrowserLogForm : Form
    {
        /// <summary>
        /// Static, so all instances share it. While it is set, every navigation is cancelled,
        /// including link clicks inside the page. Only webBrowserLogNavigate clears it.
        /// </summary>
        public static bool lockNavigate = false;

        /// <summary>
        /// Owns the two context menus and the tooltip, which are created with it, and is disposed
        /// in Dispose.
        /// </summary>
        private IContainer components;
        private TrackBar trackBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem selectAllCtrlcToolStripMenuItem;
        private ToolStripMenuItem copyCtrlCToolStripMenuItem;
        public ToolTip toolTip1;
      
        public StatusStrip statusStrip1;
        public ToolStripStatusLabel toolStripStatusLabel2;
        private SplitContainer splitContainer1;
        public SplitContainer splitContainer3;
        private GroupBox gBbeginsWith;
        private Label label1;
        public RichTextBox rTBbeginsWith;
        public RichTextBox rtbContains;
        private Splitter splitter2;
        private GroupBox gBendsWith;
        private Label label3;
        public RichTextBox rTBEndsWith;
        public Splitter splitter3;
        public GroupBox gBcontains;
        /// <summary>
        /// Receives its handlers for Navigating, Navigated, NewWindow and DocumentCompleted in
        /// InitializeComponent.
        /// </summary>
        public WebBrowserEx webBrowserLog;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        /// <summary>
        /// One-based number of the selected item. The designer range is 1..999, but both navigation
        /// buttons reset Maximum to the current item count before stepping.
        /// </summary>
        public NumericUpDown nUpDBackLightItemCount;
        private AdvancedButton btnNext;
        private AdvancedButton btnPrev;
        /// <summary>
        /// Plain-text log that is searched for "-= Item № " followed by the counter value.
        /// </summary>
        public RichTextBox richTextBox1;
        public CheckBox checkBox1;
        private CheckBox chbWordWrap;
        /// <summary>
        /// When checked, each counter change is copied to the counter of the custom data editor.
        /// </summary>
        public CheckBox cbSynchronize;

        public BrowserLogForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent, because webBrowserLog is created there.
            webBrowserLog.Init();
        }
         

        /// <summary>
        /// Shows three header boxes when BrowserForm.NoTextBeforeDesiredItem is set, and otherwise
        /// hides the "Contains" box and its splitter so two boxes share the width.
        /// </summary>
        public void InitFormLog()
        {
            // Example with a 421-pixel panel and two 4-pixel splitters: 413 / 3 gives 137 per box.
            int width = splitContainer1.Panel1.Width - splitter2.Width - splitter3.Width;
            if (BrowserForm.NoTextBeforeDesiredItem)
            {
                // Returns early when the layout already matches, so widths the user dragged are
                // kept.
                if (gBcontains.Visible)
                    return;
                width /= 3;
                gBendsWith.Width = width;
                gBcontains.Width = width;
                gBbeginsWith.Width = width;
                gBcontains.Visible = true;
                splitter3.Visible = true;
            }
            else
            {
                if (!gBcontains.Visible)
                    return;
                // With the same 413 pixels, each of the two remaining boxes gets 206.
                width /= 2;
                gBcontains.Visible = false;
                splitter3.Visible = false;

                gBendsWith.Width = width;
                gBbeginsWith.Width = width;
            }
        }

        public void webBrowserLogNavigate(string url)
        {
            // Must be cleared before Navigate. Otherwise the Navigating handler cancels this
            // navigation too.
            lockNavigate = false;
            webBrowserLog.Navigate(HTTPUtils.CreateUri(url));
        }

        /// <summary>
        /// Slider range is 30..99, so opacity runs from 0.30 to 0.99 and the window never becomes
        /// fully opaque. A value of 75 gives 0.75.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            double value = trackBar1.Value;
            value /= 100;
            Opacity = value;
        }

        private void BrowserFormLog_Load(object sender, EventArgs e)
        {
            InitFormLog();
            var browserForm = (BrowserForm) Application.OpenForms["BrowserForm"];
            // The mouse-down handler is attached only if a document already exists when the form
            // loads.
            if (webBrowserLog.Document != null) webBrowserLog.Document.MouseDown += Document_MouseDown;
        }

        /// <summary>
        /// Reuses the resize handler, so a click inside the page applies the same opacity step down
        /// and back up.
        /// </summary>
        public void Document_MouseDown(object sender, HtmlElementEventArgs e)
        {
            BrowserFormLog_Resize(null, null);
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // One menu serves all three text boxes. SourceControl tells which one opened it.
            var cms = (ContextMenuStrip) sender;
            var rTB = (RichTextBox) cms.SourceControl;
            rTB.Focus();

            // An empty box disables both items. The selection check below can then only keep Copy
            // disabled.
            if (rTB.Text == "")
            {
                contextMenuStrip1.Items[0].Enabled = false;
                contextMenuStrip1.Items[1].Enabled = false;
            }
            else
            {
                contextMenuStrip1.Items[0].Enabled = true;
                contextMenuStrip1.Items[1].Enabled = true;
            }

            // Copy needs a selection. Select All only needs text.
            if (rTB.SelectedText == "")
                contextMenuStrip1.Items[1].Enabled = false;
            else
                contextMenuStrip1.Items[1].Enabled = true;
        }

        /// <summary>
        /// Finds the target box through the menu's SourceControl, the same way the Opening handler
        /// does.
        /// </summary>
        private void selectAllCtrlcToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripDropDownItem) sender;
            var open = (ContextMenuStrip) menuItem.Owner;
            var rTB = (RichTextBox) open.SourceControl;
            rTB.SelectAll();
        }

        private void copyCtrlCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripDropDownItem)sender;
            var open = (ContextMenuStrip)menuItem.Owner;
            var rTB = (RichTextBox) open.SourceControl;

            try
            {
                // SetText throws on empty text or when another process holds the clipboard. Both
                // cases are ignored.
                Clipboard.SetText(rTB.SelectedText);
            }
            catch (Exception)
            {
            }
        }

        private void BrowserFormLog_VisibleChanged(object sender, EventArgs e)
        {
            // The slider value is read first, so the fade starts from the user's chosen opacity
            // rather than from the current Opacity.
            int value = trackBar1.Value;
        
            if (Visible)
            {
                // Showing the form restores the opacity from the slider, undoing the fade to 0.
                trackBar1_Scroll(null, null);
            }

            else
            {
              
                // Fades out in steps of 5 every 30 ms and ends at opacity 0. From 70 that is 15
                // steps, about 450 ms. DoEvents lets each step paint before the next one.
                for (double i = value; i >= 0; i = i - 5)
                {
                    double valueMin = i;
                    valueMin /= 100;
                    Opacity = valueMin;
                    Application.DoEvents();
                    Thread.Sleep(30);
                }
            }
        }

        private void webBrowserLog_NewWindow(object sender, CancelEventArgs e)
        {
            // Stops the page from opening pop-up windows.
            e.Cancel = true;
        }

        /// <summary>
        /// While the lock is set, both scripted and user navigations are refused.
        /// </summary>
        private void webBrowserLog_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (lockNavigate)
                e.Cancel = true;
        }

        private void webBrowserLog_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Once a page has arrived, further navigations are blocked until the next
            // webBrowserLogNavigate call.
            lockNavigate = true;
        }

        private void webBrowserLog_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Copy is enabled for any selection type other than "None", while the copy handler acts
        /// only on "Text" selections.
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            var doc = webBrowserLog.Document.DomDocument as MSHTML.IHTMLDocument2;
            var sel = doc.selection;

            // The MSHTML selection type is "None" when nothing is selected.
            copyToolStripMenuItem.Enabled = sel.type != "None";
        }

        /// <summary>
        /// Uses the document's own SelectAll command, so the whole page content is selected, not a
        /// single element.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var doc = (MSHTML.IHTMLDocument2) webBrowserLog.Document.DomDocument;
            doc.execCommand("SelectAll", false, null);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var doc = webBrowserLog.Document.DomDocument as MSHTML.IHTMLDocument2;
            var sel = doc.selection;

            // Only text selections are copied. Other selection types do nothing.
            if (sel != null && sel.type == "Text")
            {
                // Makes a text range from the current selection, and its plain text goes to the
                // clipboard.
                var range = (MSHTML.IHTMLTxtRange) doc.selection.createRange();
                Clipboard.SetText(range.text);
            }
        }

        private void BrowserFormLog_Resize(object sender, EventArgs e)
        {
            // The net change is zero. Stepping opacity down and back up re-applies it. This runs
            // on every resize and on every mouse-down inside the page.
            Opacity -= 0.01;
            Opacity += 0.01;
        }

        /// <summary>
        /// Steps the counter back by one and never goes below 1. With 5 items and the value 3, the
        /// counter becomes 2, and the handler scrolls to "WDE-Pro_1". At the value 1 nothing
        /// changes, but the handler still scrolls to item 1 again.
        /// </summary>
        private void btnPrev_Click(object sender, EventArgs e)
        {
            // The upper bound follows the current number of found items on every click.
            nUpDBackLightItemCount.Maximum = BrowserForm.ItemsHtmlArr.Length;
            // The button stays disabled while the step and the scrolling run, and is enabled again
            // right after the handler returns.
            btnPrev.Enabled = false;
            if (nUpDBackLightItemCount.Value > 1 && nUpDBackLightItemCount.Value <= (nUpDBackLightItemCount.Maximum + 1))
            {
                nUpDBackLightItemCount.Value--;
            }

            else if (nUpDBackLightItemCount.Value >= (nUpDBackLightItemCount.Maximum + 1 ))
            {
                nUpDBackLightItemCount.Value = nUpDBackLightItemCount.Maximum;
            }

            // Called directly so the page and log scroll even when the value did not change, such
            // as at either bound.
            nUpDBackLightItemCount_ValueChanged(null, null);
            btnPrev.Enabled = true;
        }

        /// <summary>
        /// Steps the counter forward by one, up to the item count. With 5 items and the value 5,
        /// the value stays 5 and the page scrolls to item 5 again.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            btnNext.Enabled = false;
            // Same bound as in btnPrev_Click. Next stops at the last item.
            nUpDBackLightItemCount.Maximum = BrowserForm.ItemsHtmlArr.Length;

            if (nUpDBackLightItemCount.Value < nUpDBackLightItemCount.Maximum)
            {
                nUpDBackLightItemCount.Value++;
            }
          
            nUpDBackLightItemCount_ValueChanged(null, null);

      
        }

        /// <summary>
        /// Runs from four places: the counter's ValueChanged event, the counter's Click event, and
        /// direct calls from both buttons. The two try blocks are independent, so a failure to find
        /// the HTML element does not stop the text log from scrolling.
        /// </summary>
        private void nUpDBackLightItemCount_ValueChanged(object sender, EventArgs e)
        {
          
            HtmlElement ele = null;
            try
            {
                // Element ids are zero-based, while the counter starts at 1. Item 3 maps to
                // "WDE-Pro_2". A missing element leaves ele null, and the catch swallows the
                // resulting exception.
                ele = webBrowserLog.Document.GetElementById( "WDE-Pro_" + (nUpDBackLightItemCount.Value - 1) );
                ele.ScrollIntoView(true);
            }
            catch (Exception)
            {
            }

            try
            {
                // The counter is a decimal without fraction digits, so concatenation gives a
                // marker such as "-= Item № 3".
                string selectText = "-= Item № " + nUpDBackLightItemCount.Value;
                // If the marker text is absent, IndexOf returns -1 and setting SelectionStart
                // throws. The editor sync below is then skipped as well.
                richTextBox1.SelectionStart = richTextBox1.Text.IndexOf(selectText);
                richTextBox1.ScrollToCaret();

                // Runs only after the log marker was found, because a failed search jumps straight
                // to the catch.
                if (cbSynchronize.Checked)
                {
                    // If the editor form is not open, this is null and the catch absorbs the
                    // failure.
                    var customDataEditorForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
                    RegularExpressionControl regularExpressionControl = customDataEditorForm.regularExpressionControl;
                    customDataEditorForm.regularExpressionControl.nUpDBackLightItemCount.Value =
                    nUpDBackLightItemCount.Value;
                }
            }
            catch (Exception)
            {
            }
           

            // btnNext is re-enabled here, not in btnNext_Click, so both code paths must keep
            // calling this handler.
            btnNext.Enabled = true;
               
           
        }

        /// <summary>
        /// Checked places the page and the text log side by side. Unchecked stacks them top and
        /// bottom.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                splitContainer3.Orientation = Orientation.Vertical;
            }

            else
            {
                splitContainer3.Orientation = Orientation.Horizontal;
            }
        }

        /// <summary>
        /// Applies only to the plain-text log. The three header boxes keep WordWrap off.
        /// </summary>
        private void chbWordWrap_CheckedChanged(object sender, EventArgs e)
        {
            richTextBox1.WordWrap = chbWordWrap.Checked;
        }

        private void checkBox1_VisibleChanged(object sender, EventArgs e)
        {
            // The word-wrap option is shown only while the orientation option is shown.
            chbWordWrap.Visible = checkBox1.Visible;
        }
      
      

        /// <summary>
        /// Enabling sync pulls the editor's counter into this form first, so both counters start
        /// from the same item.
        /// </summary>
        private void cbSynchronize_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSynchronize.Checked)
            {
                var customDataEditorForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
                // With the editor closed there is nothing to synchronize with.
                if (customDataEditorForm == null)
                {
                    return;
                }
                RegularExpressionControl regularExpressionControl = customDataEditorForm.regularExpressionControl;
                // Assigning Value raises ValueChanged, which writes the same value back to the
                // editor.
                nUpDBackLightItemCount.Value = customDataEditorForm.regularExpressionControl.nUpDBackLightItemCount.Value;
            }
         
        }
        #region WIndows Forms Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing is true. The base Form disposes
            // the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Layout made by the form designer. Along with the layout, it also sets behaviour: the
        /// slider's Value is bound to Settings.Default.Opacity with OnPropertyChanged, so moving it
        /// updates the stored setting. The counter's Click event is routed to the same handler as
        /// ValueChanged. The embedded browser has its own context menu and shortcuts turned off and
        /// uses contextMenuStrip2 instead. The three header boxes share contextMenuStrip1. Each
        /// header box and the log box is read-only.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof (BrowserLogForm));
            splitContainer1 = new SplitContainer();
            gBbeginsWith = new GroupBox();
            label1 = new Label();
            rTBbeginsWith = new RichTextBox();
            contextMenuStrip1 = new ContextMenuStrip(components);
            selectAllCtrlcToolStripMenuItem = new ToolStripMenuItem();
            copyCtrlCToolStripMenuItem = new ToolStripMenuItem();
            splitter3 = new Splitter();
            gBcontains = new GroupBox();
            rtbContains = new RichTextBox();
            splitter2 = new Splitter();
            gBendsWith = new GroupBox();
            label3 = new Label();
            rTBEndsWith = new RichTextBox();
            cbSynchronize = new CheckBox();
            checkBox1 = new CheckBox();
            nUpDBackLightItemCount = new NumericUpDown();
            contextMenuStrip2 = new ContextMenuStrip(components);
            selectAllToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem = new ToolStripMenuItem();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripStatusLabel2 = new ToolStripStatusLabel();
            toolTip1 = new ToolTip(components);
            trackBar1 = new TrackBar();
            splitContainer3 = new SplitContainer();
            richTextBox1 = new RichTextBox();
            chbWordWrap = new CheckBox();
            btnPrev = new AdvancedButton();
            btnNext = new AdvancedButton();
            webBrowserLog = new WebBrowserEx();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            gBbeginsWith.SuspendLayout();
            contextMenuStrip1.SuspendLayout();
            gBcontains.SuspendLayout();
            gBendsWith.SuspendLayout();
            ((ISupportInitialize) nUpDBackLightItemCount).BeginInit();
            contextMenuStrip2.SuspendLayout();
            statusStrip1.SuspendLayout();
            ((ISupportInitialize) trackBar1).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.BackColor = Color.FromArgb(225, 227, 232);
            splitContainer1.BorderStyle = BorderStyle.Fixed3D;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(gBbeginsWith);
            splitContainer1.Panel1.Controls.Add(splitter3);
            splitContainer1.Panel1.Controls.Add(gBcontains);
            splitContainer1.Panel1.Controls.Add(splitter2);
            splitContainer1.Panel1.Controls.Add(gBendsWith);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(cbSynchronize);
            splitContainer1.Panel2.Controls.Add(checkBox1);
            splitContainer1.Panel2.Controls.Add(btnPrev);
            splitContainer1.Panel2.Controls.Add(btnNext);
            splitContainer1.Panel2.Controls.Add(nUpDBackLightItemCount);
            splitContainer1.Panel2.Controls.Add(webBrowserLog);
            splitContainer1.Size = new Size(425, 259);
            splitContainer1.SplitterDistance = 67;
            splitContainer1.TabIndex = 2;
            // 
            // gBbeginsWith
            // 
            gBbeginsWith.Controls.Add(label1);
            gBbeginsWith.Controls.Add(rTBbeginsWith);
            gBbeginsWith.Dock = DockStyle.Fill;
            gBbeginsWith.Location = new Point(0, 0);
            gBbeginsWith.Name = "gBbeginsWith";
            gBbeginsWith.Padding = new Padding(6, 3, 6, 6);
            gBbeginsWith.Size = new Size(156, 63);
            gBbeginsWith.TabIndex = 12;
            gBbeginsWith.TabStop = false;
            gBbeginsWith.Text = "Begins with:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = Color.Transparent;
            label1.ForeColor = Color.Red;
            label1.Location = new Point(64, 0);
            label1.Name = "label1";
            label1.Size = new Size(11, 13);
            label1.TabIndex = 0;
            label1.Text = "*";
            // 
            // rTBbeginsWith
            // 
            rTBbeginsWith.BackColor = Color.White;
            rTBbeginsWith.BorderStyle = BorderStyle.None;
            rTBbeginsWith.ContextMenuStrip = contextMenuStrip1;
            rTBbeginsWith.Dock = DockStyle.Fill;
            rTBbeginsWith.Location = new Point(6, 16);
            rTBbeginsWith.Name = "rTBbeginsWith";
            rTBbeginsWith.ReadOnly = true;
            rTBbeginsWith.Size = new Size(144, 41);
            rTBbeginsWith.TabIndex = 0;
            rTBbeginsWith.Text = "";
            rTBbeginsWith.WordWrap = false;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            selectAllCtrlcToolStripMenuItem,
            copyCtrlCToolStripMenuItem});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(163, 48);
            contextMenuStrip1.Opening += new CancelEventHandler(contextMenuStrip1_Opening);
            // 
            // selectAllCtrlcToolStripMenuItem
            // 
            selectAllCtrlcToolStripMenuItem.Name = "selectAllCtrlcToolStripMenuItem";
            selectAllCtrlcToolStripMenuItem.Size = new Size(162, 22);
            selectAllCtrlcToolStripMenuItem.Text = "Select All (Ctrl+A)";
            selectAllCtrlcToolStripMenuItem.Click += new EventHandler(selectAllCtrlcToolStripMenuItem_Click);
            // 
            // copyCtrlCToolStripMenuItem
            // 
            copyCtrlCToolStripMenuItem.Name = "copyCtrlCToolStripMenuItem";
            copyCtrlCToolStripMenuItem.Size = new Size(162, 22);
            copyCtrlCToolStripMenuItem.Text = "Copy (Ctrl+C)";
            copyCtrlCToolStripMenuItem.Click += new EventHandler(copyCtrlCToolStripMenuItem_Click);
            // 
            // splitter3
            // 
            splitter3.BackColor = Color.FromArgb(225, 227, 232);
            splitter3.Dock = DockStyle.Right;
            splitter3.Location = new Point(156, 0);
            splitter3.Name = "splitter3";
            splitter3.Size = new Size(4, 63);
            splitter3.TabIndex = 13;
            splitter3.TabStop = false;
            // 
            // gBcontains
            // 
            gBcontains.Controls.Add(rtbContains);
            gBcontains.Dock = DockStyle.Right;
            gBcontains.Location = new Point(160, 0);
            gBcontains.Name = "gBcontains";
            gBcontains.Padding = new Padding(6, 3, 6, 6);
            gBcontains.Size = new Size(97, 63);
            gBcontains.TabIndex = 14;
            gBcontains.TabStop = false;
            gBcontains.Text = "Contains:";
            // 
            // rtbContains
            // 
            rtbContains.BackColor = Color.White;
            rtbContains.BorderStyle = BorderStyle.None;
            rtbContains.ContextMenuStrip = contextMenuStrip1;
            rtbContains.Dock = DockStyle.Fill;
            rtbContains.Location = new Point(6, 16);
            rtbContains.Name = "rtbContains";
            rtbContains.ReadOnly = true;
            rtbContains.Size = new Size(85, 41);
            rtbContains.TabIndex = 0;
            rtbContains.Text = "";
            rtbContains.WordWrap = false;
            // 
            // splitter2
            // 
            splitter2.BackColor = Color.FromArgb(225, 227, 232);
            splitter2.Dock = DockStyle.Right;
            splitter2.Location = new Point(257, 0);
            splitter2.Name = "splitter2";
            splitter2.Size = new Size(4, 63);
            splitter2.TabIndex = 15;
            splitter2.TabStop = false;
            // 
            // gBendsWith
            // 
            gBendsWith.Controls.Add(label3);
            gBendsWith.Controls.Add(rTBEndsWith);
            gBendsWith.Dock = DockStyle.Right;
            gBendsWith.Location = new Point(261, 0);
            gBendsWith.Name = "gBendsWith";
            gBendsWith.Padding = new Padding(6, 3, 6, 6);
            gBendsWith.Size = new Size(160, 63);
            gBendsWith.TabIndex = 16;
            gBendsWith.TabStop = false;
            gBendsWith.Text = "Ends with:";
            gBendsWith.UseCompatibleTextRendering = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = Color.Transparent;
            label3.ForeColor = Color.Red;
            label3.Location = new Point(56, 0);
            label3.Name = "label3";
            label3.Size = new Size(11, 13);
            label3.TabIndex = 0;
            label3.Text = "*";
            // 
            // rTBEndsWith
            // 
            rTBEndsWith.BackColor = Color.White;
            rTBEndsWith.BorderStyle = BorderStyle.None;
            rTBEndsWith.ContextMenuStrip = contextMenuStrip1;
            rTBEndsWith.Dock = DockStyle.Fill;
            rTBEndsWith.Location = new Point(6, 16);
            rTBEndsWith.Name = "rTBEndsWith";
            rTBEndsWith.ReadOnly = true;
            rTBEndsWith.Size = new Size(148, 41);
            rTBEndsWith.TabIndex = 0;
            rTBEndsWith.Text = "";
            rTBEndsWith.WordWrap = false;
            // 
            // cbSynchronize
            // 
            cbSynchronize.AutoSize = true;
            cbSynchronize.Location = new Point(111, 4);
            cbSynchronize.Name = "cbSynchronize";
            cbSynchronize.Size = new Size(84, 17);
            cbSynchronize.TabIndex = 11;
            cbSynchronize.Text = "Synchronize";
            toolTip1.SetToolTip(cbSynchronize, "  Synchronize with\r\nCustom Data Editor");
            cbSynchronize.UseVisualStyleBackColor = true;
            cbSynchronize.CheckedChanged += new EventHandler(cbSynchronize_CheckedChanged);
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(197, 4);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(61, 17);
            checkBox1.TabIndex = 10;
            checkBox1.Text = "Vertical";
            toolTip1.SetToolTip(checkBox1, "Splitter orientation");
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.Visible = false;
            checkBox1.VisibleChanged += new EventHandler(checkBox1_VisibleChanged);
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
            // 
            // nUpDBackLightItemCount
            // 
            nUpDBackLightItemCount.BackColor = Color.FromArgb(225, 227, 232);
            nUpDBackLightItemCount.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((Byte) (204)));
            nUpDBackLightItemCount.Location = new Point(20, 1);
            nUpDBackLightItemCount.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            nUpDBackLightItemCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            nUpDBackLightItemCount.Name = "nUpDBackLightItemCount";
            nUpDBackLightItemCount.Size = new Size(48, 21);
            nUpDBackLightItemCount.TabIndex = 7;
            nUpDBackLightItemCount.TextAlign = HorizontalAlignment.Center;
            nUpDBackLightItemCount.ThousandsSeparator = true;
            toolTip1.SetToolTip(nUpDBackLightItemCount, "Number of item");
            nUpDBackLightItemCount.UpDownAlign = LeftRightAlignment.Left;
            nUpDBackLightItemCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            nUpDBackLightItemCount.ValueChanged += new EventHandler(nUpDBackLightItemCount_ValueChanged);
            nUpDBackLightItemCount.Click += nUpDBackLightItemCount_ValueChanged;
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Items.AddRange(new ToolStripItem[] {
            selectAllToolStripMenuItem,
            copyToolStripMenuItem});
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new Size(162, 48);
            contextMenuStrip2.Opening += new CancelEventHandler(contextMenuStrip2_Opening);
            // 
            // selectAllToolStripMenuItem
            // 
            selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            selectAllToolStripMenuItem.Size = new Size(161, 22);
            selectAllToolStripMenuItem.Text = "Select all (Ctrl+A)";
            selectAllToolStripMenuItem.Click += new EventHandler(selectAllToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.Size = new Size(161, 22);
            copyToolStripMenuItem.Text = "Copy (Ctrl+C)";
            copyToolStripMenuItem.Click += new EventHandler(copyToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            statusStrip1.BackColor = Color.FromArgb(225, 227, 232);
            statusStrip1.Items.AddRange(new ToolStripItem[] {
            toolStripStatusLabel1,
            toolStripStatusLabel2});
            statusStrip1.Location = new Point(0, 422);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.ShowItemToolTips = true;
            statusStrip1.Size = new Size(425, 22);
            statusStrip1.TabIndex = 3;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(115, 17);
            toolStripStatusLabel1.Text = "                                    ";
            // 
            // toolStripStatusLabel2
            // 
            toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            toolStripStatusLabel2.Size = new Size(0, 17);
            // 
            // toolTip1
            // 
            toolTip1.ShowAlways = true;
            // 
            // trackBar1
            // 
            trackBar1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            trackBar1.AutoSize = false;
            trackBar1.BackColor = Color.FromArgb(225, 227, 232);
            trackBar1.DataBindings.Add(new Binding("Value", Settings.Default, "Opacity", true, DataSourceUpdateMode.OnPropertyChanged));
            trackBar1.Location = new Point(3, 424);
            trackBar1.Maximum = 99;
            trackBar1.Minimum = 30;
            trackBar1.Name = "trackBar1";
            trackBar1.Size = new Size(104, 18);
            trackBar1.TabIndex = 4;
            toolTip1.SetToolTip(trackBar1, "Opacity");
            trackBar1.Value = Settings.Default.Opacity;
            trackBar1.Scroll += new EventHandler(trackBar1_Scroll);
            // 
            // splitContainer3
            // 
            splitContainer3.BorderStyle = BorderStyle.Fixed3D;
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(0, 0);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.BackColor = Color.White;
            splitContainer3.Panel1.Controls.Add(splitContainer1);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(richTextBox1);
            splitContainer3.Size = new Size(425, 422);
            splitContainer3.SplitterDistance = 259;
            splitContainer3.TabIndex = 5;
            // 
            // richTextBox1
            // 
            richTextBox1.BackColor = Color.White;
            richTextBox1.Dock = DockStyle.Fill;
            richTextBox1.Location = new Point(0, 0);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            richTextBox1.Size = new Size(421, 155);
            richTextBox1.TabIndex = 0;
            richTextBox1.Text = "";
            // 
            // chbWordWrap
            // 
            chbWordWrap.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            chbWordWrap.AutoSize = true;
            chbWordWrap.BackColor = Color.FromArgb(225, 227, 232);
            chbWordWrap.Checked = true;
            chbWordWrap.CheckState = CheckState.Checked;
            chbWordWrap.Location = new Point(327, 425);
            chbWordWrap.Name = "chbWordWrap";
            chbWordWrap.Size = new Size(78, 17);
            chbWordWrap.TabIndex = 6;
            chbWordWrap.Text = "Word wrap";
            chbWordWrap.UseVisualStyleBackColor = false;
            chbWordWrap.Visible = false;
            chbWordWrap.CheckedChanged += new EventHandler(chbWordWrap_CheckedChanged);
            // 
            // btnPrev
            // 
            btnPrev.BackgroundImage = (Image) resources.GetObject("btnPrev.BackgroundImage");
            btnPrev.BackgroundImageLayout = ImageLayout.Stretch;
            btnPrev.FlatAppearance.BorderColor = Color.FromArgb(254, 159, 0);
            btnPrev.FlatAppearance.BorderSize = 0;
            btnPrev.FlatStyle = FlatStyle.Flat;
            btnPrev.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte) (204)));
            btnPrev.ForeColor = Color.Black;
            btnPrev.Location = new Point(3, 1);
            btnPrev.Name = "btnPrev";
            btnPrev.Size = new Size(34, 21);
            btnPrev.TabIndex = 9;
            btnPrev.Text = "<<";
            toolTip1.SetToolTip(btnPrev, "Select previous match");
            btnPrev.UseVisualStyleBackColor = true;
            btnPrev.Click += new EventHandler(btnPrev_Click);
            // 
            // btnNext
            // 
            btnNext.BackgroundImage = (Image) resources.GetObject("btnNext.BackgroundImage");
            btnNext.BackgroundImageLayout = ImageLayout.Stretch;
            btnNext.FlatAppearance.BorderColor = Color.FromArgb(254, 159, 0);
            btnNext.FlatAppearance.BorderSize = 0;
            btnNext.FlatStyle = FlatStyle.Flat;
            btnNext.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte) (204)));
            btnNext.ForeColor = Color.Black;
            btnNext.Location = new Point(67, 1);
            btnNext.Name = "btnNext";
            btnNext.Size = new Size(34, 21);
            btnNext.TabIndex = 8;
            btnNext.Text = ">>";
            toolTip1.SetToolTip(btnNext, "Select next match");
            btnNext.UseVisualStyleBackColor = true;
            btnNext.Click += new EventHandler(btnNext_Click);
            // 
            // webBrowserLog
            // 
            webBrowserLog.AllowWebBrowserDrop = false;
            webBrowserLog.Anchor = ((AnchorStyles) ((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            webBrowserLog.ContextMenuStrip = contextMenuStrip2;
            webBrowserLog.DownloadControlFlags = 0;
            webBrowserLog.IsWebBrowserContextMenuEnabled = false;
            webBrowserLog.Location = new Point(0, 23);
            webBrowserLog.MinimumSize = new Size(20, 20);
            webBrowserLog.Name = "webBrowserLog";
            webBrowserLog.Size = new Size(421, 161);
            webBrowserLog.TabIndex = 0;
            webBrowserLog.WebBrowserShortcutsEnabled = false;
            webBrowserLog.Navigating += new WebBrowserNavigatingEventHandler(webBrowserLog_Navigating);
            webBrowserLog.NewWindow += new CancelEventHandler(webBrowserLog_NewWindow);
            webBrowserLog.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowserLog_DocumentCompleted);
            webBrowserLog.Navigated += new WebBrowserNavigatedEventHandler(webBrowserLog_Navigated);
            // 
            // BrowserLogForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(425, 444);
            Controls.Add(chbWordWrap);
            Controls.Add(splitContainer3);
            Controls.Add(trackBar1);
            Controls.Add(statusStrip1);
            DoubleBuffered = true;
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            Name = "BrowserLogForm";
            Text = "Visual expression builder log";
            Load += new EventHandler(BrowserFormLog_Load);
            VisibleChanged += new EventHandler(BrowserFormLog_VisibleChanged);
            Resize += new EventHandler(BrowserFormLog_Resize);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            gBbeginsWith.ResumeLayout(false);
            gBbeginsWith.PerformLayout();
            contextMenuStrip1.ResumeLayout(false);
            gBcontains.ResumeLayout(false);
            gBendsWith.ResumeLayout(false);
            gBendsWith.PerformLayout();
            ((ISupportInitialize) nUpDBackLightItemCount).EndInit();
            contextMenuStrip2.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ((ISupportInitialize) trackBar1).EndInit();
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            splitContainer3.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}

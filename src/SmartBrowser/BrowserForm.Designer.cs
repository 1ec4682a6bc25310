using System.Drawing;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Forms;

namespace SmartBrowser
{
    /// <summary>
    /// The designer part: the form's controls and the handlers of the other parts joined to them.
    /// </summary>
    public partial class BrowserForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private ToolStrip toolStrip1;
        private ToolStripButton butBack;
        private ToolStripButton butForw;
        private ToolStripComboBox comboBox1;
        private ToolStripButton butGo;
        private ImageList imageList1;
        private ImageList imageList2;
        private StatusStrip statusStrip1;
        private Panel panel1;
        private GroupBox gBoxNavig;
        private CheckBox chbLantern;
        private CheckBox chbPreciseSelection;
        private CheckBox chbBroom;
        private CheckBox toolsCb;
        private PictureBox pictureBox1;
        private AdvancedCheckBox navigLock;
        private Button button1;
        private Button deSel;
        private CheckBox dynamicHl;
        private Button showLogs;
        private Panel controlPanel1;
        private AdvancedButton lessBut;
        private AdvancedButton greaterBut;
        private Panel controlPanel2;
        private AdvancedButton equalBut;
        private AdvancedButton applyNoOptim;
        private Panel panelAdvansed;
        private NumericUpDown nUpDBackLightItemCount;
        private Button advancedSelectionTarget;
        private CheckBox advCbCheckAllItems;
        private NumericUpDown nUpDAutoSelectedItemCount;
        private Button autoSelectedItemTarget;
        private NumericUpDown nUpDAllItemCount;
        private CheckBox chbLantern2;
        private CheckBox chbPreciseSelection2;
        private CheckBox chbBroom2;
        private Button OutputAdvancedSearch;
        private Panel panelSettings;
        private System.Windows.Forms.TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private CheckBox chBoxAdvSearch;
        private GroupBox grBoxAdvSearch;
        private CheckBox chBoxFindObjectName;
        private CheckBox chBoxFindIimage;
        private CheckBox chBoxFindPrice;
        private CheckBox chBoxFindOldPrice;
        private CheckBox chBoxFindDescriptions;
        private GroupBox groupBox1;
        private CheckBox cBoxLightBackLight;
        private Panel lightColorPanel;
        private Panel lightAltColorPanel;
        private GroupBox groupBox5;
        private Panel middleColorLight;
        private Panel subItemsLightColor;
        private CheckBox chBautoDetermineLight;
        private GroupBox groupBox3;
        private CheckBox cBoxDarkBackLight;
        private Panel darkColorPanel;
        private Panel darkAltColorPanel;
        private GroupBox groupBox6;
        private Panel middleColorDark;
        private CheckBox chBautoDetermineDark;
        private CheckBox checkBox1;
        private GroupBox groupBox4;
        private RadioButton trainingMode;
        private RadioButton normalMode;
        private NumericUpDown showTimeTrainingMode;
        private CheckBox keepBrowsingHistory;
        private GroupBox gBoxKeepHistory;
        private NumericUpDown numberOfStoredPages;
        private Button clearBrowsHistory;
        private Button button2;
        private Button btnHelp;
        private ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private ColorDialog colorDialog1;
        private SearchCustomDataCollectionControl searchCustomDataCollectionControl;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem goBackToolStripMenuItem;
        private ToolStripMenuItem goForwardToolStripMenuItem;
        private ToolStripMenuItem goOrStopOrRefreshToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem copyURLToolStripMenuItem;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem disableSelectionToolStripMenuItem;
        private ToolStripMenuItem unlockTheCurrentPageToolStripMenuItem;
        private ToolStripMenuItem SelectionOptionsToolStripMenuItem1;
        private ToolStripMenuItem backlightInformationContainerToolStripMenuItem;
        private ToolStripMenuItem preciseSelectionToolStripMenuItem;
        private ToolStripMenuItem removeAllUnnecessaryToolStripMenuItem;
        private ToolStripMenuItem stItemToSelectToolStripMenuItem;
        private ToolStripMenuItem deselectToolStripMenuItem;
        private ToolStripMenuItem chooseMoreToolStripMenuItem;
        private ToolStripMenuItem limitTheChoiceToolStripMenuItem;
        private ToolStripMenuItem optimizeaRegularExpressionAndApplyToolStripMenuItem;
        private ToolStripMenuItem applyARegularExpressionWithoutOptimizationToolStripMenuItem;
        private ToolStripMenuItem dynamicHltoolStripMenuItem;
        private ToolStripMenuItem showLogToolStripMenuItem;
        private ToolStripMenuItem ShowSettingsToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem interruptTheCurrentProcessToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;

        public BrowserForm()
        {
            InitializeComponent();
            browserFormLog = new BrowserLogForm();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                browserFormLog.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolStrip1 = new ToolStrip();
            butBack = new ToolStripButton("Back");
            butForw = new ToolStripButton("Forward");
            comboBox1 = new ToolStripComboBox("comboBox1");
            butGo = new ToolStripButton("Go");
            imageList1 = new ImageList(components);
            imageList2 = new ImageList(components);
            statusStrip1 = new StatusStrip();
            toolStripProgressBar1 = new ToolStripProgressBar("toolStripProgressBar1");
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            abortProc = new Button();
            panel1 = new Panel();
            webBrowser1 = new WebBrowserEx();
            gBoxNavig = new GroupBox();
            selectionEnabled = new CheckBox();
            chbLantern = new CheckBox();
            chbPreciseSelection = new CheckBox();
            chbBroom = new CheckBox();
            toolsCb = new CheckBox();
            pictureBox1 = new PictureBox();
            gBoxSel = new GroupBox();
            navigLock = new AdvancedCheckBox();
            button1 = new Button();
            deSel = new Button();
            dynamicHl = new CheckBox();
            showLogs = new Button();
            controlPanel1 = new Panel();
            lessBut = new AdvancedButton();
            greaterBut = new AdvancedButton();
            controlPanel2 = new Panel();
            equalBut = new AdvancedButton();
            applyNoOptim = new AdvancedButton();
            panelAdvansed = new Panel();
            nUpDBackLightItemCount = new NumericUpDown();
            advancedSelectionTarget = new Button();
            advCbCheckAllItems = new CheckBox();
            nUpDAutoSelectedItemCount = new NumericUpDown();
            autoSelectedItemTarget = new Button();
            nUpDAllItemCount = new NumericUpDown();
            chbLantern2 = new CheckBox();
            chbPreciseSelection2 = new CheckBox();
            chbBroom2 = new CheckBox();
            OutputAdvancedSearch = new Button();
            panelSettings = new Panel();
            tabControl1 = new System.Windows.Forms.TabControl();
            tabPage1 = new TabPage("Advanced search");
            tabPage2 = new TabPage("Colors");
            tabPage3 = new TabPage("General");
            chBoxAdvSearch = new CheckBox();
            grBoxAdvSearch = new GroupBox();
            chBoxFindObjectName = new CheckBox();
            chBoxFindIimage = new CheckBox();
            chBoxFindPrice = new CheckBox();
            chBoxFindOldPrice = new CheckBox();
            chBoxFindDescriptions = new CheckBox();
            groupBox1 = new GroupBox();
            cBoxLightBackLight = new CheckBox();
            lightColorPanel = new Panel();
            lightAltColorPanel = new Panel();
            groupBox5 = new GroupBox();
            middleColorLight = new Panel();
            subItemsLightColor = new Panel();
            chBautoDetermineLight = new CheckBox();
            groupBox3 = new GroupBox();
            cBoxDarkBackLight = new CheckBox();
            darkColorPanel = new Panel();
            darkAltColorPanel = new Panel();
            groupBox6 = new GroupBox();
            middleColorDark = new Panel();
            chBautoDetermineDark = new CheckBox();
            checkBox1 = new CheckBox();
            groupBox4 = new GroupBox();
            trainingMode = new RadioButton();
            normalMode = new RadioButton();
            showTimeTrainingMode = new NumericUpDown();
            keepBrowsingHistory = new CheckBox();
            gBoxKeepHistory = new GroupBox();
            numberOfStoredPages = new NumericUpDown();
            clearBrowsHistory = new Button();
            button2 = new Button();
            btnHelp = new Button();
            toolTip1 = new ToolTip(components);
            timer1 = new System.Windows.Forms.Timer(components);
            colorDialog1 = new ColorDialog();
            searchCustomDataCollectionControl = new SearchCustomDataCollectionControl();
            contextMenuStrip1 = new ContextMenuStrip(components);
            goBackToolStripMenuItem = new ToolStripMenuItem("Back");
            goForwardToolStripMenuItem = new ToolStripMenuItem("Forward");
            goOrStopOrRefreshToolStripMenuItem = new ToolStripMenuItem("Go");
            copyToolStripMenuItem = new ToolStripMenuItem("Copy");
            copyURLToolStripMenuItem = new ToolStripMenuItem("Copy URL");
            selectAllToolStripMenuItem = new ToolStripMenuItem("Select all");
            disableSelectionToolStripMenuItem = new ToolStripMenuItem("Selection mode on/off");
            unlockTheCurrentPageToolStripMenuItem = new ToolStripMenuItem("Unlock the current page");
            SelectionOptionsToolStripMenuItem1 = new ToolStripMenuItem("Selection options");
            backlightInformationContainerToolStripMenuItem = new ToolStripMenuItem("Backlight container of text");
            preciseSelectionToolStripMenuItem = new ToolStripMenuItem("Precise selection");
            removeAllUnnecessaryToolStripMenuItem = new ToolStripMenuItem("Remove all unnecessary");
            stItemToSelectToolStripMenuItem = new ToolStripMenuItem("1-st item to select");
            deselectToolStripMenuItem = new ToolStripMenuItem("Deselect");
            chooseMoreToolStripMenuItem = new ToolStripMenuItem("Choose more");
            limitTheChoiceToolStripMenuItem = new ToolStripMenuItem("Limit the choice");
            optimizeaRegularExpressionAndApplyToolStripMenuItem = new ToolStripMenuItem("Optimize a regular expression and apply");
            applyARegularExpressionWithoutOptimizationToolStripMenuItem = new ToolStripMenuItem("Apply a regular expression without optimization");
            dynamicHltoolStripMenuItem = new ToolStripMenuItem("Dynamic highlight");
            showLogToolStripMenuItem = new ToolStripMenuItem("Show log");
            ShowSettingsToolStripMenuItem = new ToolStripMenuItem("Show settings");
            helpToolStripMenuItem = new ToolStripMenuItem("Help");
            interruptTheCurrentProcessToolStripMenuItem = new ToolStripMenuItem("Interrupt the current process");
            exitToolStripMenuItem = new ToolStripMenuItem("Exit");
            SuspendLayout();
            //
            // imageList1, imageList2: the states of butGo and of the two advanced-search buttons
            // are told by these keys.
            //
            foreach (string key in new[] { "Resultset-Next.gif", "pics.png", "refresh2.gif" })
            {
                imageList1.Images.Add(key, new Bitmap(16, 16));
            }
            foreach (string key in new[] { "33.ico", "35.ico", "plusBlack.ico" })
            {
                imageList2.Images.Add(key, new Bitmap(16, 16));
            }
            //
            // toolStrip1
            //
            toolStrip1.ImageList = imageList1;
            toolStrip1.Items.AddRange(new ToolStripItem[] { butBack, butForw, comboBox1, butGo });
            toolStrip1.Name = "toolStrip1";
            butBack.Name = "butBack";
            butBack.Enabled = false;
            butBack.Click += butBack_Click;
            butForw.Name = "butForw";
            butForw.Enabled = false;
            butForw.Click += butForw_Click;
            comboBox1.Size = new Size(500, 23);
            comboBox1.MouseDown += comboBox1_MouseDown;
            comboBox1.TextChanged += comboBox1_TextChanged;
            comboBox1.KeyDown += comboBox1_KeyDown;
            comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
            comboBox1.ComboBox.SelectionChangeCommitted += comboBox1_SelectionChangeCommitted;
            butGo.Name = "butGo";
            butGo.ImageKey = "Resultset-Next.gif";
            butGo.Click += butGo_Click;
            butGo.MouseEnter += butGo_MouseEnter;
            butGo.MouseDown += butGo_MouseDown;
            butGo.MouseLeave += butGo_MouseLeave;
            butGo.Paint += butGo_Paint;
            //
            // statusStrip1, with abortProc over its right end
            //
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripProgressBar1, toolStripStatusLabel1 });
            statusStrip1.Name = "statusStrip1";
            statusStrip1.SizeChanged += statusStrip1_SizeChanged;
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.AutoSize = false;
            toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            toolStripStatusLabel1.TextChanged += toolStripStatusLabel1_TextChanged;
            abortProc.Name = "abortProc";
            abortProc.Text = "Stop";
            abortProc.Size = new Size(60, 18);
            toolTip1.SetToolTip(abortProc, "Interrupt the current process");
            abortProc.Click += abortProc_Click;
            //
            // panel1: the page
            //
            panel1.Name = "panel1";
            panel1.Dock = DockStyle.Fill;
            panel1.Controls.Add(webBrowser1);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.MinimumSize = new Size(20, 20);
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.ContextMenuStrip = contextMenuStrip1;
            webBrowser1.ProgressChanged += webBrowser1_ProgressChanged;
            webBrowser1.Navigating += webBrowser1_Navigating;
            webBrowser1.NewWindow += webBrowser1_NewWindow;
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            webBrowser1.Navigated += webBrowser1_Navigated;
            //
            // gBoxNavig
            //
            gBoxNavig.Name = "gBoxNavig";
            gBoxNavig.Text = "Navigation";
            gBoxNavig.Dock = DockStyle.Top;
            gBoxNavig.Height = 44;
            selectionEnabled.Name = "selectionEnabled";
            selectionEnabled.Text = "Selection mode";
            selectionEnabled.Checked = true;
            selectionEnabled.CheckedChanged += selectionEnabled_CheckedChanged;
            chbLantern.Name = "chbLantern";
            chbLantern.Text = "Backlight container of text";
            chbLantern.CheckedChanged += chbLantern_CheckedChanged;
            chbPreciseSelection.Name = "chbPreciseSelection";
            chbPreciseSelection.Text = "Precise selection";
            chbPreciseSelection.CheckedChanged += chbNoContainer_CheckedChanged;
            chbBroom.Name = "chbBroom";
            chbBroom.Text = "Remove all unnecessary";
            chbBroom.CheckedChanged += chbBroom_CheckedChanged;
            toolsCb.Name = "toolsCb";
            toolsCb.Text = "Settings";
            toolsCb.Appearance = Appearance.Button;
            toolsCb.CheckedChanged += toolsCb_CheckedChanged;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(16, 16);
            pictureBox1.Image = Engine.MultiThreading.WebScraper.GUI.Properties.Resources.web;
            pictureBox1.Visible = false;
            //
            // gBoxSel: the picking commands; controlPanel1 those that work on what was found
            //
            gBoxSel.Name = "gBoxSel";
            gBoxSel.Text = "Selection";
            gBoxSel.Dock = DockStyle.Right;
            gBoxSel.Width = 250;
            navigLock.Name = "navigLock";
            navigLock.Text = "Lock the page";
            navigLock.Appearance = Appearance.Button;
            navigLock.ImageAlign = ContentAlignment.MiddleLeft;
            navigLock.CheckedChanged += navigLock_CheckedChanged;
            button1.Name = "button1";
            button1.Text = "1-st item to select";
            button1.Click += button1_Click;
            button1.TextChanged += button1_TextChanged;
            button1.EnabledChanged += button1_EnabledChanged;
            deSel.Name = "deSel";
            deSel.Text = "Deselect";
            deSel.Click += deSel_Click;
            dynamicHl.Name = "dynamicHl";
            dynamicHl.Text = "Dynamic highlight";
            dynamicHl.Enabled = false;
            dynamicHl.CheckedChanged += dynamicHl_CheckedChanged;
            showLogs.Name = "showLogs";
            showLogs.Text = "Log";
            showLogs.Click += showLogs_Click;
            controlPanel1.Name = "controlPanel1";
            controlPanel1.Enabled = false;
            lessBut.Name = "lessBut";
            lessBut.Text = "Less";
            toolTip1.SetToolTip(lessBut, "Limit the choice");
            lessBut.Click += lessBut_Click;
            greaterBut.Name = "greaterBut";
            greaterBut.Text = "More";
            toolTip1.SetToolTip(greaterBut, "Choose more");
            greaterBut.Click += greaterBut_Click;
            controlPanel2.Name = "controlPanel2";
            equalBut.Name = "equalBut";
            equalBut.Text = "Optimize and apply";
            equalBut.Click += equalBut_Click;
            applyNoOptim.Name = "applyNoOptim";
            applyNoOptim.Text = "Apply without optimization";
            applyNoOptim.Click += ApplyNoOptim_Click;
            //
            // panelAdvansed: the advanced search, laid over gBoxSel from navigLock down
            //
            panelAdvansed.Name = "panelAdvansed";
            panelAdvansed.Visible = false;
            panelAdvansed.BorderStyle = BorderStyle.FixedSingle;
            nUpDBackLightItemCount.Name = "nUpDBackLightItemCount";
            nUpDBackLightItemCount.Minimum = 1;
            toolTip1.SetToolTip(nUpDBackLightItemCount, "Number of the found item");
            nUpDBackLightItemCount.KeyUp += nUpDBackLightitemCount_KeyUp;
            nUpDBackLightItemCount.ValueChanged += nUpDBackLightitemCount_ValueChanged;
            nUpDBackLightItemCount.KeyDown += nUpDBackLightitemCount_KeyDown;
            advancedSelectionTarget.Name = "advancedSelectionTarget";
            advancedSelectionTarget.Text = "Item";
            advancedSelectionTarget.ImageList = imageList2;
            advancedSelectionTarget.ImageKey = "35.ico";
            advancedSelectionTarget.ImageAlign = ContentAlignment.MiddleLeft;
            toolTip1.SetToolTip(advancedSelectionTarget, "Select this item");
            advancedSelectionTarget.Click += advancedSelectionTarget_Click;
            advCbCheckAllItems.Name = "advCbCheckAllItems";
            advCbCheckAllItems.Text = "Check all items";
            nUpDAutoSelectedItemCount.Name = "nUpDAutoSelectedItemCount";
            nUpDAutoSelectedItemCount.Minimum = 1;
            nUpDAutoSelectedItemCount.Enabled = false;
            toolTip1.SetToolTip(nUpDAutoSelectedItemCount, "Number of the named subitem");
            nUpDAutoSelectedItemCount.ValueChanged += nUpDAutoSelectedItemCount_ValueChanged;
            autoSelectedItemTarget.Name = "autoSelectedItemTarget";
            autoSelectedItemTarget.Text = "Subitem";
            autoSelectedItemTarget.ImageList = imageList2;
            autoSelectedItemTarget.ImageKey = "plusBlack.ico";
            autoSelectedItemTarget.ImageAlign = ContentAlignment.MiddleLeft;
            autoSelectedItemTarget.Enabled = false;
            nUpDAllItemCount.Name = "nUpDAllItemCount";
            nUpDAllItemCount.Minimum = 1;
            nUpDAllItemCount.Enabled = false;
            toolTip1.SetToolTip(nUpDAllItemCount, "Number of all subitems");
            nUpDAllItemCount.ValueChanged += nUpDAllItemCount_ValueChanged;
            chbLantern2.Name = "chbLantern2";
            chbLantern2.Text = "Backlight container of text";
            chbPreciseSelection2.Name = "chbPreciseSelection2";
            chbPreciseSelection2.Text = "Precise selection";
            chbBroom2.Name = "chbBroom2";
            chbBroom2.Text = "Remove all unnecessary";
            OutputAdvancedSearch.Name = "OutputAdvancedSearch";
            OutputAdvancedSearch.Text = "Leave the advanced search";
            OutputAdvancedSearch.Click += OutputAdvancedSearch_Click;
            //
            // panelSettings: slides down from above the form (timer1); its first tab is the
            // advanced search's
            //
            panelSettings.Name = "panelSettings";
            panelSettings.Visible = false;
            panelSettings.BorderStyle = BorderStyle.FixedSingle;
            panelSettings.Bounds = new Rectangle(0, 0, 520, 260);
            panelSettings.Controls.Add(tabControl1);
            tabControl1.Name = "tabControl1";
            tabControl1.Bounds = new Rectangle(3, 3, 512, 220);
            tabControl1.TabPages.AddRange(new[] { tabPage1, tabPage2, tabPage3 });
            button2.Name = "button2";
            button2.Text = "Close";
            button2.Click += button2_Click;
            btnHelp.Name = "btnHelp";
            btnHelp.Text = "Help";
            btnHelp.Click += btnHelp_Click;
            chBoxAdvSearch.Name = "chBoxAdvSearch";
            chBoxAdvSearch.Text = "Advanced search (sub-items of the found items)";
            chBoxAdvSearch.CheckedChanged += chBoxAdvSearch_CheckedChanged;
            grBoxAdvSearch.Name = "grBoxAdvSearch";
            grBoxAdvSearch.Text = "Find";
            grBoxAdvSearch.Enabled = false;
            chBoxFindObjectName.Name = "chBoxFindObjectName";
            chBoxFindObjectName.Text = "Object name";
            chBoxFindIimage.Name = "chBoxFindIimage";
            chBoxFindIimage.Text = "Image";
            chBoxFindIimage.CheckedChanged += chBoxFindIimage_CheckedChanged;
            chBoxFindPrice.Name = "chBoxFindPrice";
            chBoxFindPrice.Text = "Price";
            chBoxFindOldPrice.Name = "chBoxFindOldPrice";
            chBoxFindOldPrice.Text = "Old price";
            chBoxFindDescriptions.Name = "chBoxFindDescriptions";
            chBoxFindDescriptions.Text = "Description";
            //
            // tabPage2: the light and the dark highlight colours; panels named "d..." are dark
            //
            groupBox1.Name = "groupBox1";
            groupBox1.Text = "Light backlight";
            cBoxLightBackLight.Name = "cBoxLightBackLight";
            cBoxLightBackLight.Text = "Use";
            cBoxLightBackLight.Checked = true;
            cBoxLightBackLight.CheckedChanged += cBoxLightBackLight_CheckedChanged;
            groupBox5.Name = "groupBox5";
            groupBox5.Text = "Middle tones";
            chBautoDetermineLight.Name = "chBautoDetermineLight";
            chBautoDetermineLight.Text = "Determine automatically";
            chBautoDetermineLight.Checked = true;
            chBautoDetermineLight.CheckedChanged += chBautoDetermineLight_CheckedChanged;
            groupBox3.Name = "groupBox3";
            groupBox3.Text = "Dark backlight";
            cBoxDarkBackLight.Name = "cBoxDarkBackLight";
            cBoxDarkBackLight.Text = "Use";
            cBoxDarkBackLight.CheckedChanged += cBoxDarkBackLight_CheckedChanged;
            groupBox6.Name = "groupBox6";
            groupBox6.Text = "Middle tone";
            chBautoDetermineDark.Name = "chBautoDetermineDark";
            chBautoDetermineDark.Text = "Determine automatically";
            chBautoDetermineDark.Checked = true;
            chBautoDetermineDark.CheckedChanged += chBautoDetermineDark_CheckedChanged;
            Panel[] colorPanels = { lightColorPanel, lightAltColorPanel, middleColorLight, subItemsLightColor, darkColorPanel, darkAltColorPanel, middleColorDark };
            string[] colorPanelNames = { "lightColorPanel", "lightAltColorPanel", "middleColorLight", "subItemsLightColor", "darkColorPanel", "darkAltColorPanel", "middleColorDark" };
            for (int i = 0; i < colorPanels.Length; i++)
            {
                colorPanels[i].Name = colorPanelNames[i];
                colorPanels[i].Size = new Size(60, 16);
                colorPanels[i].BorderStyle = BorderStyle.FixedSingle;
            }
            lightColorPanel.Click += lightColorPanel_Click;
            lightAltColorPanel.Click += lightAltColorPanel_Click;
            middleColorLight.Click += middleColorLight_Click;
            darkColorPanel.Click += darkColorPanel_Click;
            darkAltColorPanel.Click += darkAltColorPanel_Click;
            middleColorDark.Click += middleColorDark_Click;
            //
            // tabPage3: hints and the address history
            //
            checkBox1.Name = "checkBox1";
            checkBox1.Text = "Show tooltips";
            checkBox1.Checked = true;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            groupBox4.Name = "groupBox4";
            groupBox4.Text = "Hints";
            trainingMode.Name = "trainingMode";
            trainingMode.Text = "Training mode";
            trainingMode.CheckedChanged += trainingMode_CheckedChanged;
            normalMode.Name = "normalMode";
            normalMode.Text = "Normal mode";
            normalMode.Checked = true;
            showTimeTrainingMode.Name = "showTimeTrainingMode";
            showTimeTrainingMode.Maximum = 60;
            showTimeTrainingMode.Value = 4;
            showTimeTrainingMode.Enabled = false;
            toolTip1.SetToolTip(showTimeTrainingMode, "Seconds a hint is shown");
            keepBrowsingHistory.Name = "keepBrowsingHistory";
            keepBrowsingHistory.Text = "Keep browsing history";
            keepBrowsingHistory.Checked = true;
            keepBrowsingHistory.CheckedChanged += keepBrowsingHistory_CheckedChanged;
            gBoxKeepHistory.Name = "gBoxKeepHistory";
            gBoxKeepHistory.Text = "History";
            numberOfStoredPages.Name = "numberOfStoredPages";
            numberOfStoredPages.Minimum = 1;
            numberOfStoredPages.Maximum = 100;
            numberOfStoredPages.Value = 30;
            toolTip1.SetToolTip(numberOfStoredPages, "Number of stored pages");
            clearBrowsHistory.Name = "clearBrowsHistory";
            clearBrowsHistory.Text = "Clear";
            clearBrowsHistory.Click += clearBrowsHistory_Click;
            //
            // toolTip1, timer1
            //
            toolTip1.Popup += toolTip1_Popup;
            timer1.Interval = 500;
            timer1.Tick += timer1_Tick;
            //
            // contextMenuStrip1
            //
            SelectionOptionsToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
                backlightInformationContainerToolStripMenuItem, preciseSelectionToolStripMenuItem, removeAllUnnecessaryToolStripMenuItem });
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                goBackToolStripMenuItem, goForwardToolStripMenuItem, goOrStopOrRefreshToolStripMenuItem, new ToolStripSeparator(),
                copyToolStripMenuItem, copyURLToolStripMenuItem, selectAllToolStripMenuItem, new ToolStripSeparator(),
                disableSelectionToolStripMenuItem, unlockTheCurrentPageToolStripMenuItem, SelectionOptionsToolStripMenuItem1, new ToolStripSeparator(),
                stItemToSelectToolStripMenuItem, deselectToolStripMenuItem, chooseMoreToolStripMenuItem, limitTheChoiceToolStripMenuItem,
                optimizeaRegularExpressionAndApplyToolStripMenuItem, applyARegularExpressionWithoutOptimizationToolStripMenuItem, dynamicHltoolStripMenuItem,
                new ToolStripSeparator(), showLogToolStripMenuItem, ShowSettingsToolStripMenuItem, helpToolStripMenuItem,
                interruptTheCurrentProcessToolStripMenuItem, exitToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Opening += contextMenuStrip1_Opening;
            contextMenuStrip1.Closed += contextMenuStrip1_Closed;
            goBackToolStripMenuItem.Click += goBackToolStripMenuItem_Click;
            goForwardToolStripMenuItem.Click += goForwardToolStripMenuItem_Click;
            goOrStopOrRefreshToolStripMenuItem.Click += goOrStopOrRefreshToolStripMenuItem_Click;
            copyToolStripMenuItem.Click += copyToolStripMenuItem_Click;
            copyURLToolStripMenuItem.Click += copyURLToolStripMenuItem_Click;
            selectAllToolStripMenuItem.Click += selectAllToolStripMenuItem_Click;
            disableSelectionToolStripMenuItem.Click += disableSelectionToolStripMenuItem_Click;
            unlockTheCurrentPageToolStripMenuItem.Click += unlockTheCurrentPageToolStripMenuItem_Click;
            backlightInformationContainerToolStripMenuItem.Click += backlightInformationContainerToolStripMenuItem_Click;
            preciseSelectionToolStripMenuItem.Click += preciseSelectionToolStripMenuItem_Click;
            removeAllUnnecessaryToolStripMenuItem.Click += removeAllUnnecessaryToolStripMenuItem_Click;
            stItemToSelectToolStripMenuItem.Click += stItemToSelectToolStripMenuItem_Click;
            deselectToolStripMenuItem.Click += deselectToolStripMenuItem_Click;
            chooseMoreToolStripMenuItem.Click += chooseMoreToolStripMenuItem_Click;
            limitTheChoiceToolStripMenuItem.Click += limitTheChoiceToolStripMenuItem_Click;
            optimizeaRegularExpressionAndApplyToolStripMenuItem.Click += optimizeaRegularExpressionAndApplyToolStripMenuItem_Click;
            applyARegularExpressionWithoutOptimizationToolStripMenuItem.Click += applyARegularExpressionWithoutOptimizationToolStripMenuItem_Click;
            showLogToolStripMenuItem.Click += showLogToolStripMenuItem_Click;
            ShowSettingsToolStripMenuItem.Click += howSettingsToolStripMenuItem_Click;
            helpToolStripMenuItem.Click += helpToolStripMenuItem_Click;
            interruptTheCurrentProcessToolStripMenuItem.Click += interruptTheCurrentProcessToolStripMenuItem_Click;
            exitToolStripMenuItem.Click += exitToolStripMenuItem_Click;
            //
            // Layout: each container gets its controls, inner containers first
            //
            AddColumn(controlPanel2, 0, 0, equalBut, applyNoOptim);
            AddColumn(controlPanel1, 0, 0, lessBut, greaterBut, controlPanel2);
            AddColumn(gBoxSel, 6, 18, navigLock, button1, deSel, dynamicHl, showLogs, controlPanel1);
            AddRow(gBoxNavig, 6, 16, selectionEnabled, chbLantern, chbPreciseSelection, chbBroom, toolsCb, pictureBox1);
            AddColumn(panelAdvansed, 3, 3, nUpDBackLightItemCount, advancedSelectionTarget, advCbCheckAllItems, nUpDAutoSelectedItemCount,
                autoSelectedItemTarget, nUpDAllItemCount, chbLantern2, chbPreciseSelection2, chbBroom2, OutputAdvancedSearch);
            AddColumn(grBoxAdvSearch, 6, 18, chBoxFindObjectName, chBoxFindIimage, chBoxFindPrice, chBoxFindOldPrice, chBoxFindDescriptions);
            AddColumn(tabPage1, 6, 6, chBoxAdvSearch, grBoxAdvSearch);
            AddColumn(groupBox5, 6, 18, middleColorLight, subItemsLightColor, chBautoDetermineLight);
            AddColumn(groupBox1, 6, 18, cBoxLightBackLight, lightColorPanel, lightAltColorPanel, groupBox5);
            AddColumn(groupBox6, 6, 18, middleColorDark, chBautoDetermineDark);
            AddColumn(groupBox3, 6, 18, cBoxDarkBackLight, darkColorPanel, darkAltColorPanel, groupBox6);
            AddRow(tabPage2, 6, 6, groupBox1, groupBox3);
            AddRow(groupBox4, 6, 18, trainingMode, normalMode, showTimeTrainingMode);
            AddRow(gBoxKeepHistory, 6, 18, numberOfStoredPages, clearBrowsHistory);
            AddColumn(tabPage3, 6, 6, checkBox1, groupBox4, keepBrowsingHistory, gBoxKeepHistory);
            AddRow(panelSettings, 6, 228, button2, btnHelp);
            //
            // BrowserForm: the overlays first, the docked parts from the fill outward
            //
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(860, 450);
            Controls.Add(abortProc);
            Controls.Add(panelSettings);
            Controls.Add(panelAdvansed);
            Controls.Add(panel1);
            Controls.Add(gBoxSel);
            Controls.Add(gBoxNavig);
            Controls.Add(toolStrip1);
            Controls.Add(statusStrip1);
            Name = "BrowserForm";
            Text = "Smart browser: ";
            StartPosition = FormStartPosition.Manual;
            Load += BrowserForm_Load;
            FormClosing += BrowserForm_FormClosing;
            VisibleChanged += BrowserForm_VisibleChanged;
            ResumeLayout(false);
            PerformLayout();
        }

        private static void AddRow(Control container, int left, int top, params Control[] controls)
        {
            Place(container, left, top, true, controls);
        }

        private static void AddColumn(Control container, int left, int top, params Control[] controls)
        {
            Place(container, left, top, false, controls);
        }

        /// <summary>
        /// Places the controls in a row or a column in the container from (left, top), buttons and
        /// check boxes as large as their text, and sizes the container (not a tab page) to them.
        /// </summary>
        private static void Place(Control container, int left, int top, bool isRow, Control[] controls)
        {
            foreach (Control control in controls)
            {
                if (control is ButtonBase)
                {
                    control.AutoSize = true;
                    control.Size = control.PreferredSize;
                }
                control.Location = new Point(left, top);
                container.Controls.Add(control);
                left = isRow ? control.Right + 6 : left;
                top = isRow ? top : control.Bottom + 3;
            }
            if (!(container is TabPage))
            {
                int right = 0, bottom = 0;
                foreach (Control child in container.Controls)
                {
                    right = System.Math.Max(right, child.Right);
                    bottom = System.Math.Max(bottom, child.Bottom);
                }
                container.Size = new Size(right + 6, bottom + 6);
            }
        }
    }
}

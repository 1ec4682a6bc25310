using Engine.MultiThreading.WebScraper.GUI.Controls.Addins;
namespace Engine.MultiThreading.WebScraper.GUI.Controls {
    partial class CurrentSessionControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurrentSessionControl));
            Engine.MultiThreading.WebScraper.Search.SearchCustomDataCollection searchCustomDataCollection1 = new Engine.MultiThreading.WebScraper.Search.SearchCustomDataCollection();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnPhoneFaxFilter = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.btnEmailFilter = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.btnUrlFilter = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.btnSaveSessionToFile = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.btnLoadSessionFromFile = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.ofdSelectKeywordsFile = new System.Windows.Forms.OpenFileDialog();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.panCustomData = new System.Windows.Forms.Panel();
            this.gbDataSearchers = new System.Windows.Forms.GroupBox();
            this.searchCustomDataCollectionControl = new Engine.MultiThreading.WebScraper.GUI.Controls.SearchCustomDataCollectionControl();
            this.panEmpty1 = new System.Windows.Forms.Panel();
            this.gbExtractionData = new System.Windows.Forms.GroupBox();
            this.chbSearchCustomData = new System.Windows.Forms.CheckBox();
            this.chbSearchProxy = new System.Windows.Forms.CheckBox();
            this.chbSearchFaxes = new System.Windows.Forms.CheckBox();
            this.chbSearchPhones = new System.Windows.Forms.CheckBox();
            this.chbSearchMetaTags = new System.Windows.Forms.CheckBox();
            this.chbSearchDomains = new System.Windows.Forms.CheckBox();
            this.chbSearchEmails = new System.Windows.Forms.CheckBox();
            this.chbSearchUrls = new System.Windows.Forms.CheckBox();
            this.panUrl = new System.Windows.Forms.Panel();
            this.gbURL = new System.Windows.Forms.GroupBox();
            this.addinsControl = new Engine.MultiThreading.WebScraper.GUI.Controls.Addins.AddinsControl();
            this.rbUseAddins = new System.Windows.Forms.RadioButton();
            this.btnUrlListOpen = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.btnUrlListBrowse = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.edtUrlList = new System.Windows.Forms.TextBox();
            this.lblUrlList = new System.Windows.Forms.Label();
            this.rbUseUrlList = new System.Windows.Forms.RadioButton();
            this.btnSearchEngines = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.chbFixedNumber = new System.Windows.Forms.CheckBox();
            this.lblFixedNumber = new System.Windows.Forms.Label();
            this.numFixedNumber = new System.Windows.Forms.NumericUpDown();
            this.rbUseSearchEngines = new System.Windows.Forms.RadioButton();
            this.rbUseStartUrl = new System.Windows.Forms.RadioButton();
            this.chbDepthNegative = new System.Windows.Forms.CheckBox();
            this.chbDepthPositive = new System.Windows.Forms.CheckBox();
            this.cmbDepth = new System.Windows.Forms.ComboBox();
            this.lblDepth = new System.Windows.Forms.Label();
            this.edtStartUrl = new System.Windows.Forms.TextBox();
            this.lblStartUrl = new System.Windows.Forms.Label();
            this.edtSearchEngineKeywords = new System.Windows.Forms.TextBox();
            this.lblSearchEngineKeywords = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbAuthentification = new System.Windows.Forms.GroupBox();
            this.btnCaptureCookie = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.chbFirstPageAuthentification = new System.Windows.Forms.CheckBox();
            this.edtUserPassword = new System.Windows.Forms.TextBox();
            this.lblUserPassword = new System.Windows.Forms.Label();
            this.edtUserName = new System.Windows.Forms.TextBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.gbGeneral = new System.Windows.Forms.GroupBox();
            this.edtSessionGroup = new System.Windows.Forms.TextBox();
            this.lblSessionGroup = new System.Windows.Forms.Label();
            this.edtSessionInfo = new System.Windows.Forms.Label();
            this.lblSessionInfo = new System.Windows.Forms.Label();
            this.edtSessionTitle = new System.Windows.Forms.TextBox();
            this.lblSessionTitle = new System.Windows.Forms.Label();
            this.gbResults = new System.Windows.Forms.GroupBox();
            this.chbResultsIncludeDomains = new System.Windows.Forms.CheckBox();
            this.chbResultsIncludeUrls = new System.Windows.Forms.CheckBox();
            this.btnOpenFolderResults = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.chbResultsIncludeTitles = new System.Windows.Forms.CheckBox();
            this.chbIsEnabledWriteToResultFile = new System.Windows.Forms.CheckBox();
            this.btnOpenFileResults = new Engine.MultiThreading.WebScraper.GUI.Controls.AdvancedButton();
            this.edtResultFileName = new System.Windows.Forms.TextBox();
            this.ofdUrlListFile = new System.Windows.Forms.OpenFileDialog();
            this.warningControl = new Engine.MultiThreading.WebScraper.GUI.Controls.WarningControl();
            this.pnlMain.SuspendLayout();
            this.panCustomData.SuspendLayout();
            this.gbDataSearchers.SuspendLayout();
            this.gbExtractionData.SuspendLayout();
            this.panUrl.SuspendLayout();
            this.gbURL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFixedNumber)).BeginInit();
            this.gbAuthentification.SuspendLayout();
            this.gbGeneral.SuspendLayout();
            this.gbResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPhoneFaxFilter
            // 
            this.btnPhoneFaxFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnPhoneFaxFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPhoneFaxFilter.BackgroundImage")));
            this.btnPhoneFaxFilter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnPhoneFaxFilter.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnPhoneFaxFilter.FlatAppearance.BorderSize = 0;
            this.btnPhoneFaxFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnPhoneFaxFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnPhoneFaxFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPhoneFaxFilter.ForeColor = System.Drawing.Color.Black;
            this.btnPhoneFaxFilter.Location = new System.Drawing.Point(75, 158);
            this.btnPhoneFaxFilter.Name = "btnPhoneFaxFilter";
            this.btnPhoneFaxFilter.Size = new System.Drawing.Size(54, 38);
            this.btnPhoneFaxFilter.TabIndex = 7;
            this.btnPhoneFaxFilter.Text = "Filter";
            this.toolTip.SetToolTip(this.btnPhoneFaxFilter, "Phone / Fax filter");
            this.btnPhoneFaxFilter.UseVisualStyleBackColor = false;
            this.btnPhoneFaxFilter.Click += new System.EventHandler(this.btnPhoneFaxFilter_Click);
            // 
            // btnEmailFilter
            // 
            this.btnEmailFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnEmailFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEmailFilter.BackgroundImage")));
            this.btnEmailFilter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEmailFilter.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnEmailFilter.FlatAppearance.BorderSize = 0;
            this.btnEmailFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnEmailFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnEmailFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEmailFilter.ForeColor = System.Drawing.Color.Black;
            this.btnEmailFilter.Location = new System.Drawing.Point(75, 127);
            this.btnEmailFilter.Name = "btnEmailFilter";
            this.btnEmailFilter.Size = new System.Drawing.Size(54, 21);
            this.btnEmailFilter.TabIndex = 4;
            this.btnEmailFilter.Text = "Filter";
            this.toolTip.SetToolTip(this.btnEmailFilter, "Email filter");
            this.btnEmailFilter.UseVisualStyleBackColor = false;
            this.btnEmailFilter.Click += new System.EventHandler(this.btnEmailFilter_Click);
            // 
            // btnUrlFilter
            // 
            this.btnUrlFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUrlFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnUrlFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUrlFilter.BackgroundImage")));
            this.btnUrlFilter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnUrlFilter.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnUrlFilter.FlatAppearance.BorderSize = 0;
            this.btnUrlFilter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnUrlFilter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnUrlFilter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUrlFilter.ForeColor = System.Drawing.Color.Black;
            this.btnUrlFilter.Location = new System.Drawing.Point(465, 17);
            this.btnUrlFilter.Name = "btnUrlFilter";
            this.btnUrlFilter.Size = new System.Drawing.Size(62, 21);
            this.btnUrlFilter.TabIndex = 4;
            this.btnUrlFilter.Text = "Filter";
            this.toolTip.SetToolTip(this.btnUrlFilter, "URL filter");
            this.btnUrlFilter.UseVisualStyleBackColor = true;
            this.btnUrlFilter.Click += new System.EventHandler(this.btnUrlFilter_Click);
            // 
            // btnSaveSessionToFile
            // 
            this.btnSaveSessionToFile.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveSessionToFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSaveSessionToFile.BackgroundImage")));
            this.btnSaveSessionToFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSaveSessionToFile.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSaveSessionToFile.FlatAppearance.BorderSize = 0;
            this.btnSaveSessionToFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSaveSessionToFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnSaveSessionToFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveSessionToFile.ForeColor = System.Drawing.Color.Black;
            this.btnSaveSessionToFile.Location = new System.Drawing.Point(624, 38);
            this.btnSaveSessionToFile.Name = "btnSaveSessionToFile";
            this.btnSaveSessionToFile.Size = new System.Drawing.Size(59, 21);
            this.btnSaveSessionToFile.TabIndex = 5;
            this.btnSaveSessionToFile.Text = "Save";
            this.toolTip.SetToolTip(this.btnSaveSessionToFile, "Save session to Xml file");
            this.btnSaveSessionToFile.UseVisualStyleBackColor = true;
            this.btnSaveSessionToFile.Click += new System.EventHandler(this.btnSaveSessionToFile_Click);
            // 
            // btnLoadSessionFromFile
            // 
            this.btnLoadSessionFromFile.BackColor = System.Drawing.Color.Transparent;
            this.btnLoadSessionFromFile.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLoadSessionFromFile.BackgroundImage")));
            this.btnLoadSessionFromFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnLoadSessionFromFile.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnLoadSessionFromFile.FlatAppearance.BorderSize = 0;
            this.btnLoadSessionFromFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnLoadSessionFromFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnLoadSessionFromFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLoadSessionFromFile.ForeColor = System.Drawing.Color.Black;
            this.btnLoadSessionFromFile.Location = new System.Drawing.Point(685, 38);
            this.btnLoadSessionFromFile.Name = "btnLoadSessionFromFile";
            this.btnLoadSessionFromFile.Size = new System.Drawing.Size(59, 21);
            this.btnLoadSessionFromFile.TabIndex = 4;
            this.btnLoadSessionFromFile.TabStop = false;
            this.btnLoadSessionFromFile.Text = "Load";
            this.toolTip.SetToolTip(this.btnLoadSessionFromFile, "Load session from Xml file");
            this.btnLoadSessionFromFile.UseVisualStyleBackColor = true;
            this.btnLoadSessionFromFile.Click += new System.EventHandler(this.button2_Click);
            // 
            // ofdSelectKeywordsFile
            // 
            this.ofdSelectKeywordsFile.Filter = "*.txt|*.txt";
            this.ofdSelectKeywordsFile.Title = "Open file with keywords list";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(225, 227, 232);
            this.pnlMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlMain.Controls.Add(this.panCustomData);
            this.pnlMain.Controls.Add(this.panUrl);
            this.pnlMain.Controls.Add(this.gbGeneral);
            this.pnlMain.Controls.Add(this.gbResults);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 16);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.pnlMain.Size = new System.Drawing.Size(760, 463);
            this.pnlMain.TabIndex = 34;
            // 
            // panCustomData
            // 
            this.panCustomData.Controls.Add(this.gbDataSearchers);
            this.panCustomData.Controls.Add(this.panEmpty1);
            this.panCustomData.Controls.Add(this.gbExtractionData);
            this.panCustomData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCustomData.Location = new System.Drawing.Point(0, 197);
            this.panCustomData.Name = "panCustomData";
            this.panCustomData.Size = new System.Drawing.Size(760, 218);
            this.panCustomData.TabIndex = 7;
            // 
            // gbDataSearchers
            // 
            this.gbDataSearchers.Controls.Add(this.searchCustomDataCollectionControl);
            this.gbDataSearchers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDataSearchers.Location = new System.Drawing.Point(147, 0);
            this.gbDataSearchers.Name = "gbDataSearchers";
            this.gbDataSearchers.Padding = new System.Windows.Forms.Padding(8, 8, 8, 2);
            this.gbDataSearchers.Size = new System.Drawing.Size(613, 218);
            this.gbDataSearchers.TabIndex = 1;
            this.gbDataSearchers.TabStop = false;
            this.gbDataSearchers.Text = "Custom data expressions:";
            // 
            // searchCustomDataCollectionControl
            // 
            this.searchCustomDataCollectionControl.BackColor = System.Drawing.Color.FromArgb(225, 227, 232);
            this.searchCustomDataCollectionControl.CustomDataCollection = searchCustomDataCollection1;
            this.searchCustomDataCollectionControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchCustomDataCollectionControl.IsReadOnly = false;
            this.searchCustomDataCollectionControl.Location = new System.Drawing.Point(8, 21);
            this.searchCustomDataCollectionControl.Margin = new System.Windows.Forms.Padding(5);
            this.searchCustomDataCollectionControl.Name = "searchCustomDataCollectionControl";
            this.searchCustomDataCollectionControl.Size = new System.Drawing.Size(597, 195);
            this.searchCustomDataCollectionControl.TabIndex = 0;
            this.searchCustomDataCollectionControl.SelectedTabIndex = -1;
            // 
            // panEmpty1
            // 
            this.panEmpty1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panEmpty1.Location = new System.Drawing.Point(141, 0);
            this.panEmpty1.Margin = new System.Windows.Forms.Padding(2);
            this.panEmpty1.Name = "panEmpty1";
            this.panEmpty1.Size = new System.Drawing.Size(6, 218);
            this.panEmpty1.TabIndex = 37;
            // 
            // gbExtractionData
            // 
            this.gbExtractionData.Controls.Add(this.btnPhoneFaxFilter);
            this.gbExtractionData.Controls.Add(this.chbSearchCustomData);
            this.gbExtractionData.Controls.Add(this.chbSearchProxy);
            this.gbExtractionData.Controls.Add(this.chbSearchFaxes);
            this.gbExtractionData.Controls.Add(this.chbSearchPhones);
            this.gbExtractionData.Controls.Add(this.chbSearchMetaTags);
            this.gbExtractionData.Controls.Add(this.btnEmailFilter);
            this.gbExtractionData.Controls.Add(this.chbSearchDomains);
            this.gbExtractionData.Controls.Add(this.chbSearchEmails);
            this.gbExtractionData.Controls.Add(this.chbSearchUrls);
            this.gbExtractionData.Dock = System.Windows.Forms.DockStyle.Left;
            this.gbExtractionData.Location = new System.Drawing.Point(0, 0);
            this.gbExtractionData.Name = "gbExtractionData";
            this.gbExtractionData.Size = new System.Drawing.Size(141, 218);
            this.gbExtractionData.TabIndex = 0;
            this.gbExtractionData.TabStop = false;
            this.gbExtractionData.Text = "Extraction data";
            // 
            // chbSearchCustomData
            // 
            this.chbSearchCustomData.AutoSize = true;
            this.chbSearchCustomData.Location = new System.Drawing.Point(13, 25);
            this.chbSearchCustomData.Name = "chbSearchCustomData";
            this.chbSearchCustomData.Size = new System.Drawing.Size(85, 17);
            this.chbSearchCustomData.TabIndex = 8;
            this.chbSearchCustomData.Text = "Custom data";
            this.chbSearchCustomData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chbSearchCustomData.UseVisualStyleBackColor = true;
            this.chbSearchCustomData.CheckedChanged += new System.EventHandler(this.chbSearchCustomData_CheckedChanged);
            // 
            // chbSearchProxy
            // 
            this.chbSearchProxy.Location = new System.Drawing.Point(85, 50);
            this.chbSearchProxy.Name = "chbSearchProxy";
            this.chbSearchProxy.Size = new System.Drawing.Size(54, 24);
            this.chbSearchProxy.TabIndex = 9;
            this.chbSearchProxy.Text = "Proxy";
            this.chbSearchProxy.UseVisualStyleBackColor = true;
            this.chbSearchProxy.CheckedChanged += new System.EventHandler(this.chbSearchProxy_CheckedChanged);
            // 
            // chbSearchFaxes
            // 
            this.chbSearchFaxes.AutoSize = true;
            this.chbSearchFaxes.Location = new System.Drawing.Point(13, 181);
            this.chbSearchFaxes.Name = "chbSearchFaxes";
            this.chbSearchFaxes.Size = new System.Drawing.Size(54, 17);
            this.chbSearchFaxes.TabIndex = 6;
            this.chbSearchFaxes.Text = "Faxes";
            this.chbSearchFaxes.UseVisualStyleBackColor = true;
            // 
            // chbSearchPhones
            // 
            this.chbSearchPhones.AutoSize = true;
            this.chbSearchPhones.Location = new System.Drawing.Point(13, 158);
            this.chbSearchPhones.Name = "chbSearchPhones";
            this.chbSearchPhones.Size = new System.Drawing.Size(62, 17);
            this.chbSearchPhones.TabIndex = 5;
            this.chbSearchPhones.Text = "Phones";
            this.chbSearchPhones.UseVisualStyleBackColor = true;
            // 
            // chbSearchMetaTags
            // 
            this.chbSearchMetaTags.AutoSize = true;
            this.chbSearchMetaTags.Location = new System.Drawing.Point(13, 100);
            this.chbSearchMetaTags.Name = "chbSearchMetaTags";
            this.chbSearchMetaTags.Size = new System.Drawing.Size(77, 17);
            this.chbSearchMetaTags.TabIndex = 2;
            this.chbSearchMetaTags.Text = "Meta Tags";
            this.chbSearchMetaTags.UseVisualStyleBackColor = true;
            // 
            // chbSearchDomains
            // 
            this.chbSearchDomains.AutoSize = true;
            this.chbSearchDomains.Location = new System.Drawing.Point(13, 77);
            this.chbSearchDomains.Name = "chbSearchDomains";
            this.chbSearchDomains.Size = new System.Drawing.Size(67, 17);
            this.chbSearchDomains.TabIndex = 1;
            this.chbSearchDomains.Text = "Domains";
            this.chbSearchDomains.UseVisualStyleBackColor = true;
            // 
            // chbSearchEmails
            // 
            this.chbSearchEmails.AutoSize = true;
            this.chbSearchEmails.Location = new System.Drawing.Point(13, 130);
            this.chbSearchEmails.Name = "chbSearchEmails";
            this.chbSearchEmails.Size = new System.Drawing.Size(56, 17);
            this.chbSearchEmails.TabIndex = 3;
            this.chbSearchEmails.Text = "Emails";
            this.chbSearchEmails.UseVisualStyleBackColor = true;
            this.chbSearchEmails.CheckedChanged += new System.EventHandler(this.chbSearchEmails_CheckedChanged);
            // 
            // chbSearchUrls
            // 
            this.chbSearchUrls.AutoSize = true;
            this.chbSearchUrls.Location = new System.Drawing.Point(13, 54);
            this.chbSearchUrls.Name = "chbSearchUrls";
            this.chbSearchUrls.Size = new System.Drawing.Size(53, 17);
            this.chbSearchUrls.TabIndex = 0;
            this.chbSearchUrls.Text = "URLs";
            this.chbSearchUrls.UseVisualStyleBackColor = true;
            // 
            // panUrl
            // 
            this.panUrl.Controls.Add(this.gbURL);
            this.panUrl.Controls.Add(this.panel1);
            this.panUrl.Controls.Add(this.gbAuthentification);
            this.panUrl.Dock = System.Windows.Forms.DockStyle.Top;
            this.panUrl.Location = new System.Drawing.Point(0, 67);
            this.panUrl.Name = "panUrl";
            this.panUrl.Size = new System.Drawing.Size(760, 130);
            this.panUrl.TabIndex = 0;
            // 
            // gbURL
            // 
            this.gbURL.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gbURL.Controls.Add(this.addinsControl);
            this.gbURL.Controls.Add(this.rbUseAddins);
            this.gbURL.Controls.Add(this.btnUrlListOpen);
            this.gbURL.Controls.Add(this.btnUrlListBrowse);
            this.gbURL.Controls.Add(this.edtUrlList);
            this.gbURL.Controls.Add(this.lblUrlList);
            this.gbURL.Controls.Add(this.rbUseUrlList);
            this.gbURL.Controls.Add(this.btnSearchEngines);
            this.gbURL.Controls.Add(this.chbFixedNumber);
            this.gbURL.Controls.Add(this.lblFixedNumber);
            this.gbURL.Controls.Add(this.numFixedNumber);
            this.gbURL.Controls.Add(this.btnUrlFilter);
            this.gbURL.Controls.Add(this.rbUseSearchEngines);
            this.gbURL.Controls.Add(this.rbUseStartUrl);
            this.gbURL.Controls.Add(this.chbDepthNegative);
            this.gbURL.Controls.Add(this.chbDepthPositive);
            this.gbURL.Controls.Add(this.cmbDepth);
            this.gbURL.Controls.Add(this.lblDepth);
            this.gbURL.Controls.Add(this.edtStartUrl);
            this.gbURL.Controls.Add(this.lblStartUrl);
            this.gbURL.Controls.Add(this.edtSearchEngineKeywords);
            this.gbURL.Controls.Add(this.lblSearchEngineKeywords);
            this.gbURL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbURL.Location = new System.Drawing.Point(0, 0);
            this.gbURL.MaximumSize = new System.Drawing.Size(960, 129);
            this.gbURL.Name = "gbURL";
            this.gbURL.Padding = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this.gbURL.Size = new System.Drawing.Size(540, 129);
            this.gbURL.TabIndex = 0;
            this.gbURL.TabStop = false;
            this.gbURL.Text = "Data source";
            // 
            // addinsControl
            // 
            this.addinsControl.ActiveAddin = null;
            this.addinsControl.Location = new System.Drawing.Point(465, 92);
            this.addinsControl.Name = "addinsControl";
            this.addinsControl.Size = new System.Drawing.Size(65, 32);
            this.addinsControl.TabIndex = 27;
            this.addinsControl.Visible = false;
            // 
            // rbUseAddins
            // 
            this.rbUseAddins.AutoSize = true;
            this.rbUseAddins.Location = new System.Drawing.Point(261, 19);
            this.rbUseAddins.Name = "rbUseAddins";
            this.rbUseAddins.Size = new System.Drawing.Size(57, 17);
            this.rbUseAddins.TabIndex = 26;
            this.rbUseAddins.Text = "Addins";
            this.rbUseAddins.UseVisualStyleBackColor = true;
            this.rbUseAddins.CheckedChanged += new System.EventHandler(this.rbUseAddins_CheckedChanged);
            // 
            // btnUrlListOpen
            // 
            this.btnUrlListOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUrlListOpen.BackColor = System.Drawing.Color.Transparent;
            this.btnUrlListOpen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUrlListOpen.BackgroundImage")));
            this.btnUrlListOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnUrlListOpen.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnUrlListOpen.FlatAppearance.BorderSize = 0;
            this.btnUrlListOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnUrlListOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnUrlListOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUrlListOpen.ForeColor = System.Drawing.Color.Black;
            this.btnUrlListOpen.Location = new System.Drawing.Point(474, 46);
            this.btnUrlListOpen.Name = "btnUrlListOpen";
            this.btnUrlListOpen.Size = new System.Drawing.Size(52, 21);
            this.btnUrlListOpen.TabIndex = 6;
            this.btnUrlListOpen.Text = "Open";
            this.btnUrlListOpen.UseVisualStyleBackColor = true;
            this.btnUrlListOpen.Click += new System.EventHandler(this.btnUrlListOpen_Click);
            // 
            // btnUrlListBrowse
            // 
            this.btnUrlListBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUrlListBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnUrlListBrowse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUrlListBrowse.BackgroundImage")));
            this.btnUrlListBrowse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnUrlListBrowse.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnUrlListBrowse.FlatAppearance.BorderSize = 0;
            this.btnUrlListBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnUrlListBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnUrlListBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUrlListBrowse.ForeColor = System.Drawing.Color.Black;
            this.btnUrlListBrowse.Location = new System.Drawing.Point(419, 46);
            this.btnUrlListBrowse.Name = "btnUrlListBrowse";
            this.btnUrlListBrowse.Size = new System.Drawing.Size(52, 21);
            this.btnUrlListBrowse.TabIndex = 5;
            this.btnUrlListBrowse.Text = "Browse";
            this.btnUrlListBrowse.UseVisualStyleBackColor = true;
            this.btnUrlListBrowse.Click += new System.EventHandler(this.btnUrlListBrowse_Click);
            // 
            // edtUrlList
            // 
            this.edtUrlList.HideSelection = false;
            this.edtUrlList.Location = new System.Drawing.Point(75, 47);
            this.edtUrlList.Name = "edtUrlList";
            this.edtUrlList.Size = new System.Drawing.Size(333, 20);
            this.edtUrlList.TabIndex = 8;
            // 
            // lblUrlList
            // 
            this.lblUrlList.AutoSize = true;
            this.lblUrlList.Location = new System.Drawing.Point(10, 50);
            this.lblUrlList.Name = "lblUrlList";
            this.lblUrlList.Size = new System.Drawing.Size(23, 13);
            this.lblUrlList.TabIndex = 7;
            this.lblUrlList.Text = "File";
            // 
            // rbUseUrlList
            // 
            this.rbUseUrlList.AutoSize = true;
            this.rbUseUrlList.Location = new System.Drawing.Point(190, 19);
            this.rbUseUrlList.Name = "rbUseUrlList";
            this.rbUseUrlList.Size = new System.Drawing.Size(57, 17);
            this.rbUseUrlList.TabIndex = 2;
            this.rbUseUrlList.Text = "Url List";
            this.rbUseUrlList.UseVisualStyleBackColor = true;
            this.rbUseUrlList.CheckedChanged += new System.EventHandler(this.rbUseUrlList_CheckedChanged);
            // 
            // btnSearchEngines
            // 
            this.btnSearchEngines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearchEngines.BackColor = System.Drawing.Color.Transparent;
            this.btnSearchEngines.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSearchEngines.BackgroundImage")));
            this.btnSearchEngines.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSearchEngines.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSearchEngines.FlatAppearance.BorderSize = 0;
            this.btnSearchEngines.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnSearchEngines.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnSearchEngines.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearchEngines.ForeColor = System.Drawing.Color.Black;
            this.btnSearchEngines.Location = new System.Drawing.Point(320, 17);
            this.btnSearchEngines.Name = "btnSearchEngines";
            this.btnSearchEngines.Size = new System.Drawing.Size(140, 21);
            this.btnSearchEngines.TabIndex = 3;
            this.btnSearchEngines.Text = "Select Search Engines";
            this.btnSearchEngines.UseVisualStyleBackColor = false;
            this.btnSearchEngines.Click += new System.EventHandler(this.btnSearchEngines_Click);
            // 
            // chbFixedNumber
            // 
            this.chbFixedNumber.AutoSize = true;
            this.chbFixedNumber.Location = new System.Drawing.Point(13, 101);
            this.chbFixedNumber.Name = "chbFixedNumber";
            this.chbFixedNumber.Size = new System.Drawing.Size(133, 17);
            this.chbFixedNumber.TabIndex = 13;
            this.chbFixedNumber.Text = "Fixed number of pages";
            this.chbFixedNumber.UseVisualStyleBackColor = true;
            this.chbFixedNumber.CheckedChanged += new System.EventHandler(this.chbFixedNumber_CheckedChanged);
            // 
            // lblFixedNumber
            // 
            this.lblFixedNumber.AutoSize = true;
            this.lblFixedNumber.Location = new System.Drawing.Point(273, 102);
            this.lblFixedNumber.Name = "lblFixedNumber";
            this.lblFixedNumber.Size = new System.Drawing.Size(140, 13);
            this.lblFixedNumber.TabIndex = 15;
            this.lblFixedNumber.Text = "Number of pages to process";
            this.lblFixedNumber.Visible = false;
            // 
            // numFixedNumber
            // 
            this.numFixedNumber.AutoSize = true;
            this.numFixedNumber.Location = new System.Drawing.Point(204, 100);
            this.numFixedNumber.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numFixedNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numFixedNumber.Name = "numFixedNumber";
            this.numFixedNumber.Size = new System.Drawing.Size(68, 20);
            this.numFixedNumber.TabIndex = 14;
            this.numFixedNumber.ThousandsSeparator = true;
            this.numFixedNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numFixedNumber.Visible = false;
            // 
            // rbUseSearchEngines
            // 
            this.rbUseSearchEngines.AutoSize = true;
            this.rbUseSearchEngines.Location = new System.Drawing.Point(77, 19);
            this.rbUseSearchEngines.Name = "rbUseSearchEngines";
            this.rbUseSearchEngines.Size = new System.Drawing.Size(100, 17);
            this.rbUseSearchEngines.TabIndex = 1;
            this.rbUseSearchEngines.Text = "Search Engines";
            this.rbUseSearchEngines.UseVisualStyleBackColor = true;
            this.rbUseSearchEngines.CheckedChanged += new System.EventHandler(this.rbUseSearchEngines_CheckedChanged);
            // 
            // rbUseStartUrl
            // 
            this.rbUseStartUrl.AutoSize = true;
            this.rbUseStartUrl.Checked = true;
            this.rbUseStartUrl.Location = new System.Drawing.Point(16, 19);
            this.rbUseStartUrl.Name = "rbUseStartUrl";
            this.rbUseStartUrl.Size = new System.Drawing.Size(43, 17);
            this.rbUseStartUrl.TabIndex = 0;
            this.rbUseStartUrl.TabStop = true;
            this.rbUseStartUrl.Text = "Site";
            this.rbUseStartUrl.UseVisualStyleBackColor = true;
            this.rbUseStartUrl.CheckedChanged += new System.EventHandler(this.rbUseStartUrl_CheckedChanged);
            // 
            // chbDepthNegative
            // 
            this.chbDepthNegative.AutoSize = true;
            this.chbDepthNegative.Location = new System.Drawing.Point(273, 73);
            this.chbDepthNegative.Name = "chbDepthNegative";
            this.chbDepthNegative.Size = new System.Drawing.Size(69, 17);
            this.chbDepthNegative.TabIndex = 12;
            this.chbDepthNegative.Text = "Negative";
            this.chbDepthNegative.UseVisualStyleBackColor = true;
            // 
            // chbDepthPositive
            // 
            this.chbDepthPositive.AutoSize = true;
            this.chbDepthPositive.Location = new System.Drawing.Point(204, 73);
            this.chbDepthPositive.Name = "chbDepthPositive";
            this.chbDepthPositive.Size = new System.Drawing.Size(63, 17);
            this.chbDepthPositive.TabIndex = 11;
            this.chbDepthPositive.Text = "Positive";
            this.chbDepthPositive.UseVisualStyleBackColor = true;
            // 
            // cmbDepth
            // 
            this.cmbDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDepth.FormattingEnabled = true;
            this.cmbDepth.Items.AddRange(new object[] {
            "One page only",
            "Offsite",
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "100"});
            this.cmbDepth.Location = new System.Drawing.Point(75, 71);
            this.cmbDepth.Name = "cmbDepth";
            this.cmbDepth.Size = new System.Drawing.Size(110, 21);
            this.cmbDepth.TabIndex = 10;
            this.cmbDepth.SelectedIndexChanged += new System.EventHandler(this.cmbDepth_SelectedIndexChanged);
            // 
            // lblDepth
            // 
            this.lblDepth.AutoSize = true;
            this.lblDepth.Location = new System.Drawing.Point(10, 74);
            this.lblDepth.Name = "lblDepth";
            this.lblDepth.Size = new System.Drawing.Size(36, 13);
            this.lblDepth.TabIndex = 9;
            this.lblDepth.Text = "Depth";
            // 
            // edtStartUrl
            // 
            this.edtStartUrl.Location = new System.Drawing.Point(75, 47);
            this.edtStartUrl.Name = "edtStartUrl";
            this.edtStartUrl.Size = new System.Drawing.Size(446, 20);
            this.edtStartUrl.TabIndex = 4;
            this.edtStartUrl.TextChanged += new System.EventHandler(this.edtStartUrl_TextChanged);
            this.edtStartUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edtStartUrl_KeyDown);
            // 
            // lblStartUrl
            // 
            this.lblStartUrl.AutoSize = true;
            this.lblStartUrl.Location = new System.Drawing.Point(10, 50);
            this.lblStartUrl.Name = "lblStartUrl";
            this.lblStartUrl.Size = new System.Drawing.Size(54, 13);
            this.lblStartUrl.TabIndex = 16;
            this.lblStartUrl.Text = "Start URL";
            // 
            // edtSearchEngineKeywords
            // 
            this.edtSearchEngineKeywords.Location = new System.Drawing.Point(75, 47);
            this.edtSearchEngineKeywords.MaxLength = 0;
            this.edtSearchEngineKeywords.Multiline = true;
            this.edtSearchEngineKeywords.Name = "edtSearchEngineKeywords";
            this.edtSearchEngineKeywords.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edtSearchEngineKeywords.Size = new System.Drawing.Size(452, 46);
            this.edtSearchEngineKeywords.TabIndex = 25;
            this.edtSearchEngineKeywords.WordWrap = false;
            this.edtSearchEngineKeywords.TextChanged += new System.EventHandler(this.edtSearchEngineKeywords_TextChanged);
            this.edtSearchEngineKeywords.Enter += new System.EventHandler(this.edtSearchEngineKeywords_Enter);
            this.edtSearchEngineKeywords.Leave += new System.EventHandler(this.edtSearchEngineKeywords_Leave);
            // 
            // lblSearchEngineKeywords
            // 
            this.lblSearchEngineKeywords.AutoSize = true;
            this.lblSearchEngineKeywords.Location = new System.Drawing.Point(12, 50);
            this.lblSearchEngineKeywords.Name = "lblSearchEngineKeywords";
            this.lblSearchEngineKeywords.Size = new System.Drawing.Size(53, 13);
            this.lblSearchEngineKeywords.TabIndex = 9;
            this.lblSearchEngineKeywords.Text = "Keywords";
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(540, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(6, 130);
            this.panel1.TabIndex = 1;
            // 
            // gbAuthentification
            // 
            this.gbAuthentification.Controls.Add(this.btnCaptureCookie);
            this.gbAuthentification.Controls.Add(this.chbFirstPageAuthentification);
            this.gbAuthentification.Controls.Add(this.edtUserPassword);
            this.gbAuthentification.Controls.Add(this.lblUserPassword);
            this.gbAuthentification.Controls.Add(this.edtUserName);
            this.gbAuthentification.Controls.Add(this.lblUserName);
            this.gbAuthentification.Dock = System.Windows.Forms.DockStyle.Right;
            this.gbAuthentification.Location = new System.Drawing.Point(546, 0);
            this.gbAuthentification.MaximumSize = new System.Drawing.Size(224, 129);
            this.gbAuthentification.Name = "gbAuthentification";
            this.gbAuthentification.Size = new System.Drawing.Size(214, 129);
            this.gbAuthentification.TabIndex = 10;
            this.gbAuthentification.TabStop = false;
            this.gbAuthentification.Text = "Authentication";
            // 
            // btnCaptureCookie
            // 
            this.btnCaptureCookie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCaptureCookie.BackColor = System.Drawing.Color.Transparent;
            this.btnCaptureCookie.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCaptureCookie.BackgroundImage")));
            this.btnCaptureCookie.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCaptureCookie.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCaptureCookie.FlatAppearance.BorderSize = 0;
            this.btnCaptureCookie.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnCaptureCookie.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnCaptureCookie.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCaptureCookie.ForeColor = System.Drawing.Color.Black;
            this.btnCaptureCookie.Location = new System.Drawing.Point(37, 47);
            this.btnCaptureCookie.Name = "btnCaptureCookie";
            this.btnCaptureCookie.Size = new System.Drawing.Size(131, 36);
            this.btnCaptureCookie.TabIndex = 6;
            this.btnCaptureCookie.Text = "Capture Cookie";
            this.btnCaptureCookie.UseVisualStyleBackColor = true;
            this.btnCaptureCookie.Click += new System.EventHandler(this.btnCaptureCookie_Click);
            // 
            // chbFirstPageAuthentification
            // 
            this.chbFirstPageAuthentification.AutoSize = true;
            this.chbFirstPageAuthentification.Location = new System.Drawing.Point(15, 19);
            this.chbFirstPageAuthentification.Name = "chbFirstPageAuthentification";
            this.chbFirstPageAuthentification.Size = new System.Drawing.Size(144, 17);
            this.chbFirstPageAuthentification.TabIndex = 0;
            this.chbFirstPageAuthentification.Text = "First Page Authentication";
            this.chbFirstPageAuthentification.UseVisualStyleBackColor = true;
            this.chbFirstPageAuthentification.Visible = false;
            this.chbFirstPageAuthentification.CheckedChanged += new System.EventHandler(this.chbFirstPageAuthentification_CheckedChanged);
            // 
            // edtUserPassword
            // 
            this.edtUserPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtUserPassword.Location = new System.Drawing.Point(73, 67);
            this.edtUserPassword.Name = "edtUserPassword";
            this.edtUserPassword.Size = new System.Drawing.Size(125, 20);
            this.edtUserPassword.TabIndex = 4;
            this.edtUserPassword.UseSystemPasswordChar = true;
            this.edtUserPassword.Visible = false;
            // 
            // lblUserPassword
            // 
            this.lblUserPassword.AutoSize = true;
            this.lblUserPassword.Location = new System.Drawing.Point(12, 70);
            this.lblUserPassword.Name = "lblUserPassword";
            this.lblUserPassword.Size = new System.Drawing.Size(53, 13);
            this.lblUserPassword.TabIndex = 3;
            this.lblUserPassword.Text = "Password";
            this.lblUserPassword.Visible = false;
            // 
            // edtUserName
            // 
            this.edtUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtUserName.Location = new System.Drawing.Point(73, 44);
            this.edtUserName.Name = "edtUserName";
            this.edtUserName.Size = new System.Drawing.Size(125, 20);
            this.edtUserName.TabIndex = 2;
            this.edtUserName.Visible = false;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(12, 50);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(29, 13);
            this.lblUserName.TabIndex = 1;
            this.lblUserName.Text = "User";
            this.lblUserName.Visible = false;
            // 
            // gbGeneral
            // 
            this.gbGeneral.Controls.Add(this.btnSaveSessionToFile);
            this.gbGeneral.Controls.Add(this.btnLoadSessionFromFile);
            this.gbGeneral.Controls.Add(this.edtSessionGroup);
            this.gbGeneral.Controls.Add(this.lblSessionGroup);
            this.gbGeneral.Controls.Add(this.edtSessionInfo);
            this.gbGeneral.Controls.Add(this.lblSessionInfo);
            this.gbGeneral.Controls.Add(this.edtSessionTitle);
            this.gbGeneral.Controls.Add(this.lblSessionTitle);
            this.gbGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbGeneral.Location = new System.Drawing.Point(0, 3);
            this.gbGeneral.Name = "gbGeneral";
            this.gbGeneral.Size = new System.Drawing.Size(760, 64);
            this.gbGeneral.TabIndex = 0;
            this.gbGeneral.TabStop = false;
            this.gbGeneral.Text = "General";
            // 
            // edtSessionGroup
            // 
            this.edtSessionGroup.Location = new System.Drawing.Point(523, 15);
            this.edtSessionGroup.Name = "edtSessionGroup";
            this.edtSessionGroup.Size = new System.Drawing.Size(221, 20);
            this.edtSessionGroup.TabIndex = 3;
            this.edtSessionGroup.TabStop = false;
            // 
            // lblSessionGroup
            // 
            this.lblSessionGroup.AutoSize = true;
            this.lblSessionGroup.Location = new System.Drawing.Point(481, 18);
            this.lblSessionGroup.Name = "lblSessionGroup";
            this.lblSessionGroup.Size = new System.Drawing.Size(36, 13);
            this.lblSessionGroup.TabIndex = 2;
            this.lblSessionGroup.Text = "Group";
            // 
            // edtSessionInfo
            // 
            this.edtSessionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtSessionInfo.Location = new System.Drawing.Point(91, 43);
            this.edtSessionInfo.Name = "edtSessionInfo";
            this.edtSessionInfo.Size = new System.Drawing.Size(380, 13);
            this.edtSessionInfo.TabIndex = 6;
            // 
            // lblSessionInfo
            // 
            this.lblSessionInfo.AutoSize = true;
            this.lblSessionInfo.Location = new System.Drawing.Point(10, 43);
            this.lblSessionInfo.Name = "lblSessionInfo";
            this.lblSessionInfo.Size = new System.Drawing.Size(46, 13);
            this.lblSessionInfo.TabIndex = 5;
            this.lblSessionInfo.Text = "Timeline";
            // 
            // edtSessionTitle
            // 
            this.edtSessionTitle.Location = new System.Drawing.Point(91, 15);
            this.edtSessionTitle.Name = "edtSessionTitle";
            this.edtSessionTitle.Size = new System.Drawing.Size(380, 20);
            this.edtSessionTitle.TabIndex = 1;
            this.edtSessionTitle.TabStop = false;
            this.edtSessionTitle.TextChanged += new System.EventHandler(this.edtSessionTitle_TextChanged);
            // 
            // lblSessionTitle
            // 
            this.lblSessionTitle.AutoSize = true;
            this.lblSessionTitle.Location = new System.Drawing.Point(9, 18);
            this.lblSessionTitle.Name = "lblSessionTitle";
            this.lblSessionTitle.Size = new System.Drawing.Size(73, 13);
            this.lblSessionTitle.TabIndex = 0;
            this.lblSessionTitle.Text = "Session name";
            this.lblSessionTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gbResults
            // 
            this.gbResults.Controls.Add(this.chbResultsIncludeDomains);
            this.gbResults.Controls.Add(this.chbResultsIncludeUrls);
            this.gbResults.Controls.Add(this.btnOpenFolderResults);
            this.gbResults.Controls.Add(this.chbResultsIncludeTitles);
            this.gbResults.Controls.Add(this.chbIsEnabledWriteToResultFile);
            this.gbResults.Controls.Add(this.btnOpenFileResults);
            this.gbResults.Controls.Add(this.edtResultFileName);
            this.gbResults.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbResults.Location = new System.Drawing.Point(0, 415);
            this.gbResults.Name = "gbResults";
            this.gbResults.Size = new System.Drawing.Size(760, 48);
            this.gbResults.TabIndex = 1;
            this.gbResults.TabStop = false;
            this.gbResults.Text = "Results";
            this.gbResults.Visible = false;
            // 
            // chbResultsIncludeDomains
            // 
            this.chbResultsIncludeDomains.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbResultsIncludeDomains.AutoSize = true;
            this.chbResultsIncludeDomains.Location = new System.Drawing.Point(507, 21);
            this.chbResultsIncludeDomains.Name = "chbResultsIncludeDomains";
            this.chbResultsIncludeDomains.Size = new System.Drawing.Size(62, 17);
            this.chbResultsIncludeDomains.TabIndex = 40;
            this.chbResultsIncludeDomains.Text = "Domain";
            this.chbResultsIncludeDomains.UseVisualStyleBackColor = true;
            // 
            // chbResultsIncludeUrls
            // 
            this.chbResultsIncludeUrls.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbResultsIncludeUrls.AutoSize = true;
            this.chbResultsIncludeUrls.Location = new System.Drawing.Point(462, 21);
            this.chbResultsIncludeUrls.Name = "chbResultsIncludeUrls";
            this.chbResultsIncludeUrls.Size = new System.Drawing.Size(39, 17);
            this.chbResultsIncludeUrls.TabIndex = 39;
            this.chbResultsIncludeUrls.Text = "Url";
            this.chbResultsIncludeUrls.UseVisualStyleBackColor = true;
            // 
            // btnOpenFolderResults
            // 
            this.btnOpenFolderResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenFolderResults.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenFolderResults.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOpenFolderResults.BackgroundImage")));
            this.btnOpenFolderResults.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOpenFolderResults.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOpenFolderResults.FlatAppearance.BorderSize = 0;
            this.btnOpenFolderResults.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnOpenFolderResults.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnOpenFolderResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFolderResults.ForeColor = System.Drawing.Color.Black;
            this.btnOpenFolderResults.Location = new System.Drawing.Point(694, 17);
            this.btnOpenFolderResults.Name = "btnOpenFolderResults";
            this.btnOpenFolderResults.Size = new System.Drawing.Size(59, 21);
            this.btnOpenFolderResults.TabIndex = 43;
            this.btnOpenFolderResults.Text = "Folder";
            this.btnOpenFolderResults.UseVisualStyleBackColor = true;
            this.btnOpenFolderResults.Click += new System.EventHandler(this.btnOpenFolderResult_Click);
            // 
            // chbResultsIncludeTitles
            // 
            this.chbResultsIncludeTitles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbResultsIncludeTitles.AutoSize = true;
            this.chbResultsIncludeTitles.Location = new System.Drawing.Point(574, 21);
            this.chbResultsIncludeTitles.Name = "chbResultsIncludeTitles";
            this.chbResultsIncludeTitles.Size = new System.Drawing.Size(46, 17);
            this.chbResultsIncludeTitles.TabIndex = 41;
            this.chbResultsIncludeTitles.Text = "Title";
            this.chbResultsIncludeTitles.UseVisualStyleBackColor = true;
            // 
            // chbIsEnabledWriteToResultFile
            // 
            this.chbIsEnabledWriteToResultFile.AutoSize = true;
            this.chbIsEnabledWriteToResultFile.Location = new System.Drawing.Point(12, 21);
            this.chbIsEnabledWriteToResultFile.Name = "chbIsEnabledWriteToResultFile";
            this.chbIsEnabledWriteToResultFile.Size = new System.Drawing.Size(51, 17);
            this.chbIsEnabledWriteToResultFile.TabIndex = 37;
            this.chbIsEnabledWriteToResultFile.Text = "Write";
            this.chbIsEnabledWriteToResultFile.UseVisualStyleBackColor = true;
            this.chbIsEnabledWriteToResultFile.CheckedChanged += new System.EventHandler(this.chbIsEnabledWriteToResultFile_CheckedChanged);
            // 
            // btnOpenFileResults
            // 
            this.btnOpenFileResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenFileResults.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenFileResults.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOpenFileResults.BackgroundImage")));
            this.btnOpenFileResults.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOpenFileResults.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOpenFileResults.FlatAppearance.BorderSize = 0;
            this.btnOpenFileResults.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.btnOpenFileResults.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btnOpenFileResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFileResults.ForeColor = System.Drawing.Color.Black;
            this.btnOpenFileResults.Location = new System.Drawing.Point(633, 17);
            this.btnOpenFileResults.Name = "btnOpenFileResults";
            this.btnOpenFileResults.Size = new System.Drawing.Size(59, 21);
            this.btnOpenFileResults.TabIndex = 42;
            this.btnOpenFileResults.Text = "File";
            this.btnOpenFileResults.UseVisualStyleBackColor = true;
            this.btnOpenFileResults.Click += new System.EventHandler(this.btnOpenResults_Click);
            // 
            // edtResultFileName
            // 
            this.edtResultFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtResultFileName.Location = new System.Drawing.Point(73, 19);
            this.edtResultFileName.Name = "edtResultFileName";
            this.edtResultFileName.Size = new System.Drawing.Size(384, 20);
            this.edtResultFileName.TabIndex = 38;
            // 
            // ofdUrlListFile
            // 
            this.ofdUrlListFile.Filter = "*.txt|*.txt";
            this.ofdUrlListFile.Title = "Open file with url list";
            // 
            // warningControl
            // 
            this.warningControl.BackColor = System.Drawing.Color.Yellow;
            this.warningControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.warningControl.Location = new System.Drawing.Point(0, 0);
            this.warningControl.Margin = new System.Windows.Forms.Padding(4);
            this.warningControl.Name = "warningControl";
            this.warningControl.Size = new System.Drawing.Size(760, 16);
            this.warningControl.TabIndex = 0;
            this.warningControl.Warning = "* Some of the parameters could not be modified for sessions which has been alread" +
    "y started. Please create new session instead.";
            // 
            // CurrentSessionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.warningControl);
            this.Name = "CurrentSessionControl";
            this.Size = new System.Drawing.Size(760, 479);
            this.Load += new System.EventHandler(this.CurrentSessionControl_Load);
            this.pnlMain.ResumeLayout(false);
            this.panCustomData.ResumeLayout(false);
            this.gbDataSearchers.ResumeLayout(false);
            this.gbExtractionData.ResumeLayout(false);
            this.gbExtractionData.PerformLayout();
            this.panUrl.ResumeLayout(false);
            this.gbURL.ResumeLayout(false);
            this.gbURL.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFixedNumber)).EndInit();
            this.gbAuthentification.ResumeLayout(false);
            this.gbAuthentification.PerformLayout();
            this.gbGeneral.ResumeLayout(false);
            this.gbGeneral.PerformLayout();
            this.gbResults.ResumeLayout(false);
            this.gbResults.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.OpenFileDialog ofdSelectKeywordsFile;
        
        private WarningControl warningControl;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.GroupBox gbExtractionData;
        private System.Windows.Forms.CheckBox chbSearchMetaTags;
        private AdvancedButton btnEmailFilter;
        private System.Windows.Forms.CheckBox chbSearchDomains;
        private System.Windows.Forms.CheckBox chbSearchEmails;
        private System.Windows.Forms.CheckBox chbSearchUrls;
        private System.Windows.Forms.GroupBox gbGeneral;
        private AdvancedButton btnLoadSessionFromFile;
        private AdvancedButton btnSaveSessionToFile;
        private System.Windows.Forms.Label lblSessionGroup;
        private System.Windows.Forms.Label edtSessionInfo;
        private System.Windows.Forms.Label lblSessionInfo;
        private System.Windows.Forms.TextBox edtSessionTitle;
        private System.Windows.Forms.Label lblSessionTitle;
        private System.Windows.Forms.GroupBox gbDataSearchers;
        private System.Windows.Forms.CheckBox chbSearchCustomData;
        public SearchCustomDataCollectionControl searchCustomDataCollectionControl;
        private System.Windows.Forms.GroupBox gbURL;
        private AdvancedButton btnUrlFilter;
        private System.Windows.Forms.RadioButton rbUseSearchEngines;
        private System.Windows.Forms.RadioButton rbUseStartUrl;
        private System.Windows.Forms.Label lblSearchEngineKeywords;
        private System.Windows.Forms.TextBox edtSearchEngineKeywords;
        private System.Windows.Forms.CheckBox chbDepthNegative;
        private System.Windows.Forms.CheckBox chbDepthPositive;
        private System.Windows.Forms.ComboBox cmbDepth;
        private System.Windows.Forms.Label lblDepth;
        private System.Windows.Forms.TextBox edtStartUrl;
        private System.Windows.Forms.Label lblStartUrl;
        private System.Windows.Forms.GroupBox gbAuthentification;
        private System.Windows.Forms.CheckBox chbFirstPageAuthentification;
        private System.Windows.Forms.TextBox edtUserPassword;
        private System.Windows.Forms.Label lblUserPassword;
        private System.Windows.Forms.TextBox edtUserName;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Panel panUrl;
        private System.Windows.Forms.Panel panCustomData;
        private System.Windows.Forms.CheckBox chbSearchProxy;
        private System.Windows.Forms.CheckBox chbSearchFaxes;
        private System.Windows.Forms.CheckBox chbSearchPhones;
        private System.Windows.Forms.NumericUpDown numFixedNumber;
        private System.Windows.Forms.Label lblFixedNumber;
        private System.Windows.Forms.GroupBox gbResults;
        private System.Windows.Forms.CheckBox chbResultsIncludeDomains;
        private System.Windows.Forms.CheckBox chbResultsIncludeUrls;
        private AdvancedButton btnOpenFolderResults;
        private System.Windows.Forms.CheckBox chbResultsIncludeTitles;
        private System.Windows.Forms.CheckBox chbIsEnabledWriteToResultFile;
        private AdvancedButton btnOpenFileResults;
        private System.Windows.Forms.TextBox edtResultFileName;
        private System.Windows.Forms.CheckBox chbFixedNumber;
        private AdvancedButton btnSearchEngines;
        private System.Windows.Forms.RadioButton rbUseUrlList;
        private System.Windows.Forms.Label lblUrlList;
        private System.Windows.Forms.TextBox edtUrlList;
        private AdvancedButton btnUrlListBrowse;
        private AdvancedButton btnUrlListOpen;
        private System.Windows.Forms.OpenFileDialog ofdUrlListFile;
        private System.Windows.Forms.Panel panEmpty1;
        private System.Windows.Forms.TextBox edtSessionGroup;
        private System.Windows.Forms.Panel panel1;
        private AdvancedButton btnPhoneFaxFilter;
        private AdvancedButton btnCaptureCookie;
        private System.Windows.Forms.RadioButton rbUseAddins;
        private AddinsControl addinsControl;
    }
}

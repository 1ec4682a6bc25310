namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    partial class DownloaderControl
    {

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloaderControl));
            this.ssMain = new System.Windows.Forms.StatusStrip();
            this.tsslProcessingTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslProcessingTimeValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslProcessedItems = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslProcessedItemsValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslTotalDownloaded = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslTotalDownloadedValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslAvgSpeed = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslAvgSpeedValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.panSpeedGraph = new System.Windows.Forms.Panel();
            this.speedGraphControl = new Engine.MultiThreading.WebScraper.GUI.Controls.SpeedGraphControl();
            this.panSavingData = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lvProcessing = new Engine.MultiThreading.WebScraper.GUI.ListViewNonFlick();
            this.colProcessingUrl = new System.Windows.Forms.ColumnHeader();
            this.colProcessingTitle = new System.Windows.Forms.ColumnHeader();
            this.colProcessingState = new System.Windows.Forms.ColumnHeader();
            this.colProcessingSize = new System.Windows.Forms.ColumnHeader();
            this.colProcessingDownloaded = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.stopURLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ssMain.SuspendLayout();
            this.panSpeedGraph.SuspendLayout();
            this.panSavingData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ssMain
            // 
            this.ssMain.BackColor = System.Drawing.Color.Transparent;
            this.ssMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslProcessingTime,
            this.tsslProcessingTimeValue,
            this.tsslProcessedItems,
            this.tsslProcessedItemsValue,
            this.tsslTotalDownloaded,
            this.tsslTotalDownloadedValue,
            this.tsslAvgSpeed,
            this.tsslAvgSpeedValue});
            this.ssMain.Location = new System.Drawing.Point(0, 397);
            this.ssMain.Name = "ssMain";
            this.ssMain.Size = new System.Drawing.Size(728, 22);
            this.ssMain.SizingGrip = false;
            this.ssMain.TabIndex = 10;
            this.ssMain.Text = "  ";
            this.ssMain.Visible = false;
            // 
            // tsslProcessingTime
            // 
            this.tsslProcessingTime.ForeColor = System.Drawing.Color.Navy;
            this.tsslProcessingTime.Name = "tsslProcessingTime";
            this.tsslProcessingTime.Size = new System.Drawing.Size(85, 17);
            this.tsslProcessingTime.Text = "Processing time:";
            // 
            // tsslProcessingTimeValue
            // 
            this.tsslProcessingTimeValue.AutoSize = false;
            this.tsslProcessingTimeValue.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslProcessingTimeValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsslProcessingTimeValue.Name = "tsslProcessingTimeValue";
            this.tsslProcessingTimeValue.Size = new System.Drawing.Size(110, 17);
            this.tsslProcessingTimeValue.Text = "-";
            this.tsslProcessingTimeValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslProcessedItems
            // 
            this.tsslProcessedItems.ForeColor = System.Drawing.Color.Navy;
            this.tsslProcessedItems.Name = "tsslProcessedItems";
            this.tsslProcessedItems.Size = new System.Drawing.Size(86, 17);
            this.tsslProcessedItems.Text = "Sites processed:";
            // 
            // tsslProcessedItemsValue
            // 
            this.tsslProcessedItemsValue.AutoSize = false;
            this.tsslProcessedItemsValue.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslProcessedItemsValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsslProcessedItemsValue.Name = "tsslProcessedItemsValue";
            this.tsslProcessedItemsValue.Size = new System.Drawing.Size(110, 17);
            this.tsslProcessedItemsValue.Text = "-";
            this.tsslProcessedItemsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslTotalDownloaded
            // 
            this.tsslTotalDownloaded.ForeColor = System.Drawing.Color.Navy;
            this.tsslTotalDownloaded.Name = "tsslTotalDownloaded";
            this.tsslTotalDownloaded.Size = new System.Drawing.Size(70, 17);
            this.tsslTotalDownloaded.Text = "Downloaded:";
            // 
            // tsslTotalDownloadedValue
            // 
            this.tsslTotalDownloadedValue.AutoSize = false;
            this.tsslTotalDownloadedValue.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslTotalDownloadedValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsslTotalDownloadedValue.Name = "tsslTotalDownloadedValue";
            this.tsslTotalDownloadedValue.Size = new System.Drawing.Size(90, 17);
            this.tsslTotalDownloadedValue.Text = "-";
            this.tsslTotalDownloadedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslAvgSpeed
            // 
            this.tsslAvgSpeed.ForeColor = System.Drawing.Color.Navy;
            this.tsslAvgSpeed.Name = "tsslAvgSpeed";
            this.tsslAvgSpeed.Size = new System.Drawing.Size(67, 17);
            this.tsslAvgSpeed.Text = "Avg. Speed:";
            // 
            // tsslAvgSpeedValue
            // 
            this.tsslAvgSpeedValue.AutoSize = false;
            this.tsslAvgSpeedValue.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslAvgSpeedValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tsslAvgSpeedValue.Name = "tsslAvgSpeedValue";
            this.tsslAvgSpeedValue.Size = new System.Drawing.Size(70, 17);
            this.tsslAvgSpeedValue.Text = "-";
            this.tsslAvgSpeedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panSpeedGraph
            // 
            this.panSpeedGraph.Controls.Add(this.speedGraphControl);
            this.panSpeedGraph.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panSpeedGraph.Location = new System.Drawing.Point(0, 335);
            this.panSpeedGraph.Name = "panSpeedGraph";
            this.panSpeedGraph.Size = new System.Drawing.Size(728, 62);
            this.panSpeedGraph.TabIndex = 14;
            this.panSpeedGraph.Visible = false;
            // 
            // speedGraphControl
            // 
            this.speedGraphControl.BackColor = System.Drawing.Color.Black;
            this.speedGraphControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.speedGraphControl.IsReadOnly = false;
            this.speedGraphControl.Location = new System.Drawing.Point(0, 0);
            this.speedGraphControl.Name = "speedGraphControl";
            this.speedGraphControl.Size = new System.Drawing.Size(728, 62);
            this.speedGraphControl.TabIndex = 14;
            // 
            // panSavingData
            // 
            this.panSavingData.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panSavingData.BackColor = System.Drawing.Color.Transparent;
            this.panSavingData.BackgroundImage = global::Engine.MultiThreading.WebScraper.GUI.Properties.Resources.Background;
            this.panSavingData.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panSavingData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panSavingData.Controls.Add(this.label1);
            this.panSavingData.Controls.Add(this.pictureBox1);
            this.panSavingData.Location = new System.Drawing.Point(292, 160);
            this.panSavingData.Name = "panSavingData";
            this.panSavingData.Size = new System.Drawing.Size(153, 40);
            this.panSavingData.TabIndex = 2;
            this.panSavingData.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(60, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Busy...";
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
            // lvProcessing
            // 
            this.lvProcessing.AutoArrange = false;
            this.lvProcessing.BackgroundText = BackgroundTextNoSession;
            this.lvProcessing.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colProcessingUrl,
            this.colProcessingTitle,
            this.colProcessingState,
            this.colProcessingSize,
            this.colProcessingDownloaded});
            this.lvProcessing.ContextMenuStrip = this.contextMenuStrip;
            this.lvProcessing.Cursor = System.Windows.Forms.Cursors.Default;
            this.lvProcessing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvProcessing.DoubleClickDoesCheck = false;
            this.lvProcessing.FullRowSelect = true;
            this.lvProcessing.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvProcessing.Location = new System.Drawing.Point(0, 0);
            this.lvProcessing.Name = "lvProcessing";
            this.lvProcessing.OwnerDraw = true;
            this.lvProcessing.ShowBackgroundText = false;
            this.lvProcessing.ShowHandCursor = true;
            this.lvProcessing.Size = new System.Drawing.Size(728, 335);
            this.lvProcessing.TabIndex = 15;
            this.lvProcessing.UseCompatibleStateImageBehavior = false;
            this.lvProcessing.View = System.Windows.Forms.View.Details;
            this.lvProcessing.VirtualMode = true;
            this.lvProcessing.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvProcessing_MouseDoubleClick);
            this.lvProcessing.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvProcessing_RetrieveVirtualItem);
            // 
            // colProcessingUrl
            // 
            this.colProcessingUrl.Text = "URL";
            this.colProcessingUrl.Width = 247;
            // 
            // colProcessingTitle
            // 
            this.colProcessingTitle.Text = "Title";
            this.colProcessingTitle.Width = 182;
            // 
            // colProcessingState
            // 
            this.colProcessingState.Text = "State";
            this.colProcessingState.Width = 86;
            // 
            // colProcessingSize
            // 
            this.colProcessingSize.Text = "Size";
            this.colProcessingSize.Width = 86;
            // 
            // colProcessingDownloaded
            // 
            this.colProcessingDownloaded.Text = "Downloaded";
            this.colProcessingDownloaded.Width = 82;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopURLToolStripMenuItem,
            this.stopSiteToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(130, 48);
            this.contextMenuStrip.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip_Closed);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // stopURLToolStripMenuItem
            // 
            this.stopURLToolStripMenuItem.Name = "stopURLToolStripMenuItem";
            this.stopURLToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.stopURLToolStripMenuItem.Text = "Stop URL";
            this.stopURLToolStripMenuItem.Click += new System.EventHandler(this.stopURLToolStripMenuItem_Click);
            // 
            // stopSiteToolStripMenuItem
            // 
            this.stopSiteToolStripMenuItem.Name = "stopSiteToolStripMenuItem";
            this.stopSiteToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.stopSiteToolStripMenuItem.Text = "Stop Site";
            this.stopSiteToolStripMenuItem.Click += new System.EventHandler(this.stopSiteToolStripMenuItem_Click);
            // 
            // DownloaderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panSavingData);
            this.Controls.Add(this.lvProcessing);
            this.Controls.Add(this.panSpeedGraph);
            this.Controls.Add(this.ssMain);
            this.Name = "DownloaderControl";
            this.Size = new System.Drawing.Size(728, 419);
            this.ssMain.ResumeLayout(false);
            this.ssMain.PerformLayout();
            this.panSpeedGraph.ResumeLayout(false);
            this.panSavingData.ResumeLayout(false);
            this.panSavingData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip ssMain;
        private System.Windows.Forms.ToolStripStatusLabel tsslProcessingTime;
        private System.Windows.Forms.ToolStripStatusLabel tsslProcessingTimeValue;
        private System.Windows.Forms.ToolStripStatusLabel tsslProcessedItems;
        private System.Windows.Forms.ToolStripStatusLabel tsslProcessedItemsValue;
        private System.Windows.Forms.ToolStripStatusLabel tsslTotalDownloaded;
        private System.Windows.Forms.ToolStripStatusLabel tsslTotalDownloadedValue;
        private System.Windows.Forms.ToolStripStatusLabel tsslAvgSpeed;
        private System.Windows.Forms.ToolStripStatusLabel tsslAvgSpeedValue;
        private System.Windows.Forms.Panel panSpeedGraph;
        private SpeedGraphControl speedGraphControl;

        public bool SavingDataPanelVisible
        {
            set { panSavingData.Visible = value; }
        }
        private System.Windows.Forms.Panel panSavingData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private ListViewNonFlick lvProcessing;
        private System.Windows.Forms.ColumnHeader colProcessingUrl;
        private System.Windows.Forms.ColumnHeader colProcessingTitle;
        private System.Windows.Forms.ColumnHeader colProcessingState;
        private System.Windows.Forms.ColumnHeader colProcessingSize;
        private System.Windows.Forms.ColumnHeader colProcessingDownloaded;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;

        public event System.ComponentModel.CancelEventHandler PopupMenuShow;
        public event System.EventHandler PopupMenuHide;
        public event System.EventHandler AddUrlToStopList;
        public event System.EventHandler AddSiteToStopList;
        private System.Windows.Forms.ToolStripMenuItem stopURLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopSiteToolStripMenuItem;
    }
}

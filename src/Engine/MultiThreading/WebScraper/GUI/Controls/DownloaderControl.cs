/*
 * Shows live progress of a scraping dispatcher. Each ShowProgress call takes a
 * WebScraperDispatcherStatusInfo, rebuilds a buffer of list rows that the virtual ListView reads
 * through RetrieveVirtualItem, writes totals into the status labels and feeds speed samples to a
 * graph. The status strip and speed graph can be swapped for external ones through the public
 * fields, and every label update looks the label up by name in whichever strip is active. Init
 * resets the display between sessions. The context menu turns the focused row into URL or host
 * events for the owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Engine.MultiThreading.Common;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.Override;


namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public partial class DownloaderControl : BaseControl
    {
        public const string BackgroundTextLoading = "Loading...";
        /// <summary>
        /// InitializeComponent sets this as the list's initial background text; Init shows the
        /// background text and the first ShowProgress hides it again.
        /// </summary>
        public const string BackgroundTextNoSession = "No session is defined or loaded.";

        /// <summary>
        /// Lo uso per bufferizzare i risultati da mostrare nella ListView virtuale
        /// </summary>
        private List<ListViewItem> lvProcessingItemCollection = new List<ListViewItem>();

        /// <summary>
        /// When assigned, this graph receives the samples instead of the embedded one, and the
        /// embedded panel is then never shown or hidden by this control.
        /// </summary>
        public SpeedGraphControl ExternalSpeedGraphControl = null;
        /// <summary>
        /// When assigned, all label updates go to this strip instead of ssMain, so it must hold
        /// labels with the same Name values as the internal ones, because SetTextForStatusStripItem
        /// looks them up by name.
        /// </summary>
        public StatusStrip ExternalStatusStrip = null;

        #region Accessors

        /// <summary>
        /// Resolves to the external graph when one is assigned, otherwise to the embedded one; all
        /// graph calls go through here.
        /// </summary>
        private SpeedGraphControl speedGraph
        {
            get { return (ExternalSpeedGraphControl == null ? speedGraphControl : ExternalSpeedGraphControl); }
        }
        private StatusStrip statusStrip
        {
            get { return (ExternalStatusStrip == null ? ssMain : ExternalStatusStrip); }
        }

        /// <summary>
        /// Write-only; it only forwards the text to the list, and whether it is drawn depends on
        /// ShowBackgroundText.
        /// </summary>
        public string BackgroundText
        {
            set { lvProcessing.BackgroundText = value; }
        }

        #endregion

        #region Constructor

        public DownloaderControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Funzioni base

        /// <summary>
        /// Resets the display for a new session: the labels go back to "-", the list is emptied,
        /// the graph is hidden and reset, and the busy panel is hidden.
        /// </summary>
        public override void Init()
        {
            base.Init();

            SetTextForStatusStripItem(this.tsslProcessedItemsValue, "-");
            SetTextForStatusStripItem(this.tsslProcessingTimeValue, "-");
            // The list size is set to zero before the buffer is cleared, so the list stops
            // requesting rows from the buffer that is being emptied.
            lvProcessing.VirtualListSize = 0;
            lvProcessingItemCollection.Clear();

            SetTextForStatusStripItem(this.tsslTotalDownloadedValue, "-");
            SetTextForStatusStripItem(this.tsslAvgSpeedValue, "-");

            HideSpeedGraph();

            SavingDataPanelVisible = false;

            lvProcessing.ShowBackgroundText = true;
        }

        /// <summary>
        /// Reads the five column widths from application settings; SaveSettings writes the same
        /// five settings, so the two methods must change together.
        /// </summary>
        public override void LoadSettings()
        {
            base.LoadSettings();
            colProcessingUrl.Width = Properties.Settings.Default.ProcessingColumnWidthUrl;
            colProcessingTitle.Width = Properties.Settings.Default.ProcessingColumnWidthTitle;
            colProcessingState.Width = Properties.Settings.Default.ProcessingColumnWidthState;
            colProcessingSize.Width = Properties.Settings.Default.ProcessingColumnWidthSize;
            colProcessingDownloaded.Width = Properties.Settings.Default.ProcessingColumnWidthDownloaded;
        }

        public override void SaveSettings()
        {
            base.SaveSettings();
            Properties.Settings.Default.ProcessingColumnWidthUrl = colProcessingUrl.Width;
            Properties.Settings.Default.ProcessingColumnWidthTitle = colProcessingTitle.Width;
            Properties.Settings.Default.ProcessingColumnWidthState = colProcessingState.Width;
            Properties.Settings.Default.ProcessingColumnWidthSize = colProcessingSize.Width;
            Properties.Settings.Default.ProcessingColumnWidthDownloaded = colProcessingDownloaded.Width;
        }

        /// <summary>
        /// Called for each progress update. The argument is cast to WebScraperDispatcherStatusInfo,
        /// and any other type lands in the outer catch and is only logged. The whole row buffer is
        /// rebuilt on every call rather than updated in place.
        /// </summary>
        public override void ShowProgress(DispatcherProgressInfo progressInfo)
        {
            base.ShowProgress(progressInfo);

            try
            {
                lvProcessing.ShowBackgroundText = false;

                WebScraperDispatcherStatusInfo progressInfoConverted = (WebScraperDispatcherStatusInfo)progressInfo;

                try
                {
                    // Finished tasks are the total minus those still pending, e.g. total 40 and
                    // current 12 show "28 / 40".
                    SetTextForStatusStripItem(this.tsslProcessedItemsValue,
                        (progressInfoConverted.TotalTasksCount - progressInfoConverted.CurrentTasksCount) +
                        " / " + progressInfoConverted.TotalTasksCount);

                    // Paused time is subtracted from the elapsed interval, and the remainder is
                    // wrapped in a DateTime so the formatter can print it as a duration.
                    SetTextForStatusStripItem(this.tsslProcessingTimeValue,
                        EngineUtils.DateTimeToProcessingFormat(
                        new DateTime(progressInfoConverted.ProcessingTimeInterval.Interval.Ticks - progressInfoConverted.PausedTime.Ticks)));

                    long totalDownloaded;
                    long sumDownloaded = 0;
                    const int columnUrlIndex = 0;
                    const int columnTitleIndex = 1;
                    const int columnProcessingStateIndex = 2;
                    const int columnUrlSizeIndex = 3;
                    const int columnDownloadedIndex = 4;

                    // This is the base total from the dispatcher; the bytes of the rows listed
                    // below are added to it after the loop.
                    totalDownloaded = progressInfoConverted.DownloadedSize;

                    lvProcessing.BeginUpdate();

                    try
                    {
                        lvProcessing.VirtualListSize = 0;
                        lvProcessingItemCollection.Clear();

                        foreach (KeyValuePair<string, WebScraperTaskStatusInfo> item in progressInfoConverted.ProcessingItems)
                        {
                            // The item starts with one subitem and five more are added, so indexes
                            // 0 to 4 match the five columns. Index 0 is the item text itself, so
                            // setting it to the Url below replaces the key, and the double-click
                            // and menu handlers read that Url.
                            ListViewItem row = new ListViewItem(item.Key);
                            row.SubItems.Add(string.Empty);
                            row.SubItems.Add(string.Empty);
                            row.SubItems.Add(string.Empty);
                            row.SubItems.Add(string.Empty);
                            row.SubItems.Add(string.Empty);

                            /// URL
                            row.SubItems[columnUrlIndex].Text = item.Value.Url;

                            /// Titolo
                            bool existProxyName = !string.IsNullOrEmpty(item.Value.ProxyName);
                            // A proxy name is shown as a prefix, e.g. "(proxy: P1) Home".
                            row.SubItems[columnTitleIndex].Text = 
                                (existProxyName == false ? item.Value.Title : string.Format("(proxy: {0}) {1}", item.Value.ProxyName, item.Value.Title));

                            /// Stato
                            int percent = 0;
                            // Only an exactly empty ErrorMessage counts as no error; any other
                            // message shows "Error" in place of the state.
                            if (item.Value.ErrorMessage != string.Empty)
                            {
                                row.SubItems[columnProcessingStateIndex].Text = "Error";
                            }
                            else
                            {
                                // With a known size the percent comes from the bytes, e.g. 250 of
                                // 1000 gives 25 and "25% " before the state description. At 0% or
                                // 100% and above only the description is shown.
                                if (item.Value.UrlSize > 0)
                                {
                                    // Allora sono in stato UrlDownloadState e quindi posso calcolare la percentuale in base al totale
                                    // da scaricare e quanto ho scaricato
                                    percent = (int)(((double)item.Value.DownloadedSize / item.Value.UrlSize) * 100);
                                    if (percent < 100 && percent > 0)
                                    {
                                        row.SubItems[columnProcessingStateIndex].Text = percent.ToString() + "% " + item.Value.StateDescription;
                                    }
                                    else
                                    {
                                        row.SubItems[columnProcessingStateIndex].Text = item.Value.StateDescription;
                                    }
                                }
                                else
                                {
                                    // Without a known size the task's own Percent is used, e.g.
                                    // "Parsing (40%)", and a zero Percent shows the description
                                    // alone.
                                    string stateText = (item.Value.Percent == 0 ?
                                        item.Value.StateDescription :
                                        String.Format("{0} ({1}%)", item.Value.StateDescription, item.Value.Percent));

                                    row.SubItems[columnProcessingStateIndex].Text = stateText;
                                }
                            }

                            /// Size
                            if (item.Value.UrlSize > 0)
                            {
                                row.SubItems[columnUrlSizeIndex].Text = TaskUtils.FormatNumber(item.Value.UrlSize);
                            }
                            else
                            {
                                row.SubItems[columnUrlSizeIndex].Text = string.Empty;
                            }

                            /// Downloaded
                            if (item.Value.DownloadedSize > 0)
                            {
                                // Only rows with bytes count toward the sum that is added to the
                                // total and that decides which time span the speed uses.
                                sumDownloaded += item.Value.DownloadedSize;                                
                                row.SubItems[columnDownloadedIndex].Text = TaskUtils.FormatNumber(item.Value.DownloadedSize);
                            }
                            else
                            {
                                row.SubItems[columnDownloadedIndex].Text = string.Empty;
                            }

                            if (item.Value.IsExecuted == false)
                            {
                                // Rows not yet executed are drawn in silver.
                                row.ForeColor = Color.Silver;
                            }

                            lvProcessingItemCollection.Add(row);
                        } // foreach
                        
                        try
                        {
                            // Errors while resizing are ignored, and the buffer keeps its rows
                            // either way.
                            GUIUtils.SetListViewVirtualSize(lvProcessing, lvProcessingItemCollection.Count);
                        }
                        catch
                        {
                        }
                    }
                    finally
                    {
                        // Ends the update even if building rows throws, so the list does not stay
                        // frozen.
                        lvProcessing.EndUpdate();
                    }

                    // Lets pending paint and input messages run before the totals and the graph
                    // are updated.
                    Application.DoEvents();

                    totalDownloaded += sumDownloaded;

                    SetTextForStatusStripItem(this.tsslTotalDownloadedValue,
                        EngineUtils.FormatNumberInBytes(totalDownloaded, EngineUtils.FormatNumberInBytesFlag.UseOneDecimal));

                    /// Calcolo della media
                    /// N.B.: Non uso Avarage perche' effettua una normalizzazione dei dati che falsa la media
                    long downloadedTicks = 0;
                    // The average is total bytes over elapsed seconds without pauses, e.g.
                    // 5,000,000 bytes over 10 s gives 500,000 per second. The clock runs to now
                    // while rows still have bytes, and to the interval's End otherwise. A negative
                    // result is clamped to zero.
                    if (progressInfoConverted.DownloadedTimeInterval != null)
                    {
                        if (sumDownloaded > 0)
                        {
                            downloadedTicks = (DateTime.Now.Ticks - progressInfoConverted.DownloadedTimeInterval.Begin.Ticks - progressInfoConverted.PausedTime.Ticks);
                        }
                        else
                        {
                            downloadedTicks = (progressInfoConverted.DownloadedTimeInterval.End.Ticks - progressInfoConverted.DownloadedTimeInterval.Begin.Ticks - progressInfoConverted.PausedTime.Ticks);
                        }

                        long avgSpeed = (long)(totalDownloaded / ((double)downloadedTicks / TimeSpan.TicksPerSecond));
                        if (avgSpeed < 0)
                            avgSpeed = 0;

                        SetTextForStatusStripItem(
                            this.tsslAvgSpeedValue,
                            EngineUtils.FormatNumberInBytes(avgSpeed,
                            EngineUtils.FormatNumberInBytesFlag.UseOneDecimal |
                            EngineUtils.FormatNumberInBytesFlag.ShowAsXBytes));
                    }

                    /// Se lo speedgraph deve essere mostrato ed e' stato effettuato il download di dati
                    if (progressInfoConverted.DownloadedTimeInterval != null)
                    {
                        // The embedded panel appears the first time there is a download interval,
                        // and only when no external graph is in use.
                        if (panSpeedGraph.Visible == false && ExternalSpeedGraphControl == null)
                        {
                            panSpeedGraph.Show();
                        }

                        /// Provo a ricevere i dati
                        if (speedGraph.IsLocked)
                            speedGraph.IsLocked = false;

                        /// Controllo se devo inizializzare la rilevazione della velocita'
                        if (progressInfoConverted.SpeedSample.IsSampled == false)
                        {
                            /// Inizializzo il sample
                            progressInfoConverted.SpeedSample.BeginSampleTime = DateTime.Now;
                            // Sampling state lives on the progress info's SpeedSample, so it
                            // carries over between calls only while the caller supplies the same
                            // sample. The first call only opens a sample; later calls close it,
                            // pass it to the graph and open the next one.
                            progressInfoConverted.SpeedSample.BeginDownloadedSize = totalDownloaded;
                            progressInfoConverted.SpeedSample.IsSampled = true;
                        }
                        else
                        {
                            // One timestamp serves as both this sample's end and the next sample's
                            // begin, so consecutive samples leave no gap.
                            DateTime endDateTime = DateTime.Now;

                            /// Avverto il grafico del cambiamento di valori
                            progressInfoConverted.SpeedSample.EndSampleTime = endDateTime;
                            progressInfoConverted.SpeedSample.EndDownloadedSize = totalDownloaded;
                            // The graph reads Begin and End here, before they are moved forward
                            // for the next sample.
                            speedGraph.ShowProgress(progressInfoConverted);

                            /// Reinizializzo il grafico
                            progressInfoConverted.SpeedSample.BeginSampleTime = endDateTime;
                            progressInfoConverted.SpeedSample.BeginDownloadedSize = totalDownloaded;
                        }
                    }
                }
                finally
                {
                }
            }
            catch (Exception exc)
            {
                // A failure anywhere leaves whatever was already updated and only logs the
                // exception.
                TaskLog.Exception(exc);
            }
        }

        /// <summary>
        /// Serves rows from the buffer built by ShowProgress. An index past the buffer gets an
        /// empty item, because the list can ask for a row the buffer no longer holds.
        /// </summary>
        private void lvProcessing_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try
            {
                if (lvProcessingItemCollection != null)
                {
                    if (e.ItemIndex < lvProcessingItemCollection.Count)
                    {
                        e.Item = lvProcessingItemCollection[e.ItemIndex];
                    }
                    else
                    {
                        e.Item = new ListViewItem();
                    }
                }
            }
            catch (Exception exc)
            {
                TaskLog.Exception(exc);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the focused row's text, which is its Url, with the shell's default handler. A
        /// missing focus or a failed start is silently ignored.
        /// </summary>
        private void lvProcessing_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                ListViewItem itemUrl = lvProcessing.FocusedItem;
                System.Diagnostics.Process.Start(itemUrl.Text);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Captions and tags are filled only when someone subscribes to PopupMenuShow. With no
        /// focused row the menu is cancelled. The Tag values set here are what the click handlers
        /// forward, and the subscriber may still cancel through the same args.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (PopupMenuShow != null)
            {
                if (lvProcessing.FocusedItem == null)
                {
                    e.Cancel = true;
                }
                else
                {
                    string url = lvProcessing.FocusedItem.Text;
                    string host = HTTPUtils.GetHost(url);
                    stopURLToolStripMenuItem.Tag = url;
                    stopURLToolStripMenuItem.Text = string.Format("Stop URL ({0})", HTTPUtils.GetShortUrl(url));
                    stopSiteToolStripMenuItem.Tag = host;
                    stopSiteToolStripMenuItem.Text = string.Format("Stop Site ({0})", host);
                    PopupMenuShow(this, e);
                }
            }
        }

        /// <summary>
        /// Subscribers receive null event args.
        /// </summary>
        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (PopupMenuHide != null)
                PopupMenuHide(this, null);
        }

        /// <summary>
        /// Forwards the URL stored in the item's Tag when the menu opened.
        /// </summary>
        private void stopURLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.AddUrlToStopList != null)
                this.AddUrlToStopList(this, new StringEventArgs((sender as ToolStripMenuItem).Tag.ToString()));
        }

        /// <summary>
        /// Forwards the host stored in the item's Tag when the menu opened.
        /// </summary>
        private void stopSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.AddSiteToStopList != null)
                this.AddSiteToStopList(this, new StringEventArgs((sender as ToolStripMenuItem).Tag.ToString()));
        }

        #endregion

        #region Funzioni supporto GUI

        /// <summary>
        /// Locks and resets whichever graph is active; ShowProgress unlocks it again once a
        /// download interval exists. Only the embedded panel is hidden.
        /// </summary>
        public void HideSpeedGraph()
        {
            if (ExternalSpeedGraphControl == null)
            {
                panSpeedGraph.Hide();
            }

            speedGraph.IsLocked = true;
            speedGraph.Init();
        }

        /// <summary>
        /// Searches only the top-level items of the active strip by the given label's Name and sets
        /// the first match, which lets an external strip stand in for ssMain.
        /// </summary>
        private void SetTextForStatusStripItem(ToolStripStatusLabel item, string text)
        {
            (this.statusStrip.Items.Find(item.Name, false)[0] as ToolStripStatusLabel).Text = text;
        }

        #endregion
    }
}

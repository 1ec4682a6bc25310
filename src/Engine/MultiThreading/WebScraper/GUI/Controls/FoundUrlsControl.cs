/*
 * Shows found URLs in the inherited list view and keeps its column widths in application settings.
 * Column 0 is taken to be the URL and column 1 the title, so both width methods need at least two
 * columns in that order. The URL column gets the name "URL", the same key GetUrlByItemIndex reads.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Engine.MultiThreading.WebScraper.GUI.Properties;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public partial class FoundUrlsControl : UrlListControl
    {
        #region Constructor...
        public FoundUrlsControl()
        {
            InitializeComponent();
            this.colUrl.Name = "URL";
            this.colTitle.Name = "Title";
        }
        #endregion

        #region public override...
        public override void LoadSettings()
        {
            // Index-based access throws if fewer than two columns exist.
            lvMainListView.Columns[0].Width = Settings.Default.FoundUrlsColumnWidthUrl;
            lvMainListView.Columns[1].Width = Settings.Default.FoundUrlsColumnWidthTitle;
        }

        public override void SaveSettings()
        {
            Settings.Default.FoundUrlsColumnWidthUrl = lvMainListView.Columns[0].Width;
            Settings.Default.FoundUrlsColumnWidthTitle = lvMainListView.Columns[1].Width;
        }
        #endregion

        #region public new...
        /// <summary>
        /// Returns an empty string when no item data is found for the index. A data dictionary
        /// without a "URL" key makes the indexer throw KeyNotFoundException.
        /// </summary>
        public string GetUrlByItemIndex(int itemIndex)
        {
            string url = String.Empty;

            Dictionary<string, string> data = GetItemByIndex(itemIndex);

            if (data != null)
            {
                url = data["URL"];
            }

            return url;
        }
        
        public ColumnHeader AddColumn(string Text)
        {
            // ListView creates and returns the new header, and it is added after the existing
            // columns.
            return lvMainListView.Columns.Add(Text);
        }
        #endregion
    }
}

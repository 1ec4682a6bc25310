using System;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.Search;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// A tab per custom-data item of the collection: its name, starts, contains and ends texts and
    /// options, each edit written to the item at once.
    /// </summary>
    public class SearchCustomDataCollectionControl : BaseControl
    {
        private TabControl tcCustomDataCollection = new TabControl();
        private SearchCustomDataCollection customDataCollection = new SearchCustomDataCollection();

        /// <summary>
        /// The expression of the sub-item being edited, which the expression editor highlights.
        /// </summary>
        public static string RegExprPatt { get; set; } = string.Empty;
        /// <summary>
        /// The page text of the item the smart browser shows.
        /// </summary>
        public static string InputStr { get; set; } = string.Empty;

        public SearchCustomDataCollectionControl()
        {
            tcCustomDataCollection.Dock = DockStyle.Fill;
            Controls.Add(tcCustomDataCollection);
        }

        public SearchCustomDataCollection CustomDataCollection
        {
            get { return customDataCollection; }
            set { customDataCollection = value; }
        }

        public int TabCount
        {
            get { return tcCustomDataCollection.TabCount; }
        }

        public int SelectedTabIndex
        {
            get { return tcCustomDataCollection.SelectedIndex; }
            set { tcCustomDataCollection.SelectedIndex = value; }
        }

        /// <summary>
        /// A tab for each item of CustomDataCollection.
        /// </summary>
        public void BuildControls()
        {
            tcCustomDataCollection.TabPages.Clear();
            foreach (SearchCustomData item in customDataCollection.SearchCustomDataList)
            {
                AddTab(item);
            }
        }

        public string GetXml()
        {
            return customDataCollection.GetXml();
        }

        public void SetXml(string xml)
        {
            customDataCollection.SetXml(xml);
            BuildControls();
        }

        /// <summary>
        /// Removes every item and its tab.
        /// </summary>
        public void ClearTabs()
        {
            customDataCollection.SearchCustomDataList.Clear();
            tcCustomDataCollection.TabPages.Clear();
        }

        /// <summary>
        /// Appends a new item with its tab and selects it.
        /// </summary>
        public void AddNextTab()
        {
            AddTab(customDataCollection.AppendCustomData());
            tcCustomDataCollection.SelectedIndex = tcCustomDataCollection.TabCount - 1;
        }

        protected override void SetIsReadOnly(bool value)
        {
            tcCustomDataCollection.Enabled = !value;
        }

        private void AddTab(SearchCustomData item)
        {
            TabPage page = new TabPage(item.DataName);
            AddTextBox(page, "Name", 0, item.DataName, text => { item.DataName = text; page.Text = text; });
            AddTextBox(page, "Starts", 1, item.DataStarts, text => item.DataStarts = text);
            AddTextBox(page, "Contains", 2, item.DataContains, text => item.DataContains = text);
            AddTextBox(page, "Ends", 3, item.DataEnds, text => item.DataEnds = text);
            AddCheckBox(page, "Match case", 0, item.IsMatchCase, value => item.IsMatchCase = value);
            AddCheckBox(page, "Match new line", 1, item.IsMatchNewLine, value => item.IsMatchNewLine = value);
            AddCheckBox(page, "Remove HTML tags", 2, item.IsRemoveHtmlTags, value => item.IsRemoveHtmlTags = value);
            AddCheckBox(page, "Get redirected URL", 3, item.IsGetRedirectedUrl, value => item.IsGetRedirectedUrl = value);
            Button btnEditCustomData = new Button { Name = "btnEditCustomData", Text = "Edit...", Left = 70, Top = 108, Tag = item };
            btnEditCustomData.Click += new EventHandler(btnEditCustomData_Click);
            page.Controls.Add(btnEditCustomData);
            tcCustomDataCollection.TabPages.Add(page);
        }

        private static void AddTextBox(TabPage page, string caption, int row, string text, Action<string> changed)
        {
            page.Controls.Add(new Label { Text = caption, Left = 4, Top = 7 + row * 26, Width = 62 });
            TextBox textBox = new TextBox { Name = "edt" + caption, Text = text, Left = 70, Top = 4 + row * 26, Width = 300 };
            textBox.TextChanged += delegate { changed(textBox.Text); };
            page.Controls.Add(textBox);
        }

        private static void AddCheckBox(TabPage page, string caption, int row, bool isChecked, Action<bool> changed)
        {
            CheckBox checkBox = new CheckBox { Name = "chb" + caption.Replace(" ", string.Empty), Text = caption, Checked = isChecked, Left = 380, Top = 4 + row * 26, Width = 150 };
            checkBox.CheckedChanged += delegate { changed(checkBox.Checked); };
            page.Controls.Add(checkBox);
        }

        /// <summary>
        /// For the custom-data editor, to edit the item of the button's tab (its Tag).
        /// </summary>
        private void btnEditCustomData_Click(object sender, EventArgs e)
        {
            int selectedIndex = tcCustomDataCollection.SelectedIndex;
            if (Forms.CustomDataEditorForm.Edit((SearchCustomData)((Control)sender).Tag))
            {
                // Mono's TabControl throws when its pages are cleared while a control on one has the focus.
                tcCustomDataCollection.Focus();
                BuildControls();
                tcCustomDataCollection.SelectedIndex = selectedIndex;
            }
        }
    }
}

/*
 * Builds a two-column editor for a UrlFilter inside pnlMain, in code. Five multi-line boxes hold
 * the filter's lists, one entry per line, and check and radio buttons hold its options.
 * LoadSettings copies the filter behind Filter into the controls. SaveSettings copies them back
 * and then hands over to the base class. Read-only mode disables the whole panel.
 */
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.Filters;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Edits a UrlFilter: its keyword, site and page-text lists, one entry a line, and its options.
    /// </summary>
    public class UrlFilterControl : BaseFilterControl
    {
        private TextBox edtMustContain;
        private CheckBox chbMustContainOnlyInDomains;
        private TextBox edtMustNotContain;
        private TextBox edtExcludeSites;
        private TextBox edtRemoveTexts;
        private TextBox edtPageMustContain;
        private RadioButton rbMatchAnyText;
        private RadioButton rbMatchAllTexts;
        private CheckBox chbSearchOnlyInMetaTags;
        private CheckBox chbTextOnPageAddInResults;

        public UrlFilterControl()
        {
            pnlMain.Location = new System.Drawing.Point(3, 4);
            pnlMain.Size = new System.Drawing.Size(560, 330);
            Size = new System.Drawing.Size(566, 373);
            // The left column is at x 0 and the right at x 280. Each list is a 20-pixel caption
            // over a 66-pixel box, so the list at top 0 ends at 86, its option sits at 90, and the
            // next list starts at 110.
            edtMustContain = AddList("edtMustContain", "Url must contain:", 0, 0);
            chbMustContainOnlyInDomains = AddOption(new CheckBox(), "chbMustContainOnlyInDomains", "Only in domains", 0, 90);
            edtMustNotContain = AddList("edtMustNotContain", "Url must not contain:", 0, 110);
            edtExcludeSites = AddList("edtExcludeSites", "Exclude these sites:", 0, 220);
            edtRemoveTexts = AddList("edtRemoveTexts", "Remove these texts from pages:", 280, 0);
            edtPageMustContain = AddList("edtPageMustContain", "Page must contain text:", 280, 110);
            // Both radio buttons have pnlMain as their parent, so checking one clears the other.
            rbMatchAnyText = AddOption(new RadioButton(), "rbMatchAnyText", "Any text", 280, 200);
            rbMatchAllTexts = AddOption(new RadioButton(), "rbMatchAllTexts", "All texts", 420, 200);
            chbSearchOnlyInMetaTags = AddOption(new CheckBox(), "chbSearchOnlyInMetaTags", "Only in meta tags", 280, 222);
            chbTextOnPageAddInResults = AddOption(new CheckBox(), "chbTextOnPageAddInResults", "Add the text to results", 280, 244);
        }

        /// <summary>
        /// Adds a caption label with a 270-wide multi-line box 20 pixels below it, which has a
        /// vertical scroll bar, and returns the box.
        /// </summary>
        private TextBox AddList(string name, string caption, int left, int top)
        {
            pnlMain.Controls.Add(new Label { Text = caption, Left = left, Top = top, Width = 270 });
            TextBox textBox = new TextBox { Name = name, Multiline = true, ScrollBars = ScrollBars.Vertical, Left = left, Top = top + 20, Width = 270, Height = 66 };
            pnlMain.Controls.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// Generic so the caller gets back the same CheckBox or RadioButton type it passed in, set
        /// 140 wide and placed on pnlMain.
        /// </summary>
        private T AddOption<T>(T option, string name, string caption, int left, int top) where T : ButtonBase
        {
            option.Name = name; option.Text = caption; option.Left = left; option.Top = top; option.Width = 140;
            pnlMain.Controls.Add(option);
            return option;
        }

        public override void LoadSettings()
        {
            try
            {
                base.LoadSettings();
                UrlFilter filter = Filter as UrlFilter;
                edtMustContain.Text = filter.GetMultiLineStringFromList(filter.MustContainsKeywords);
                chbMustContainOnlyInDomains.Checked = filter.IsMustContainsKeywordsOnlyInDomains;
                edtMustNotContain.Text = filter.GetMultiLineStringFromList(filter.MustNotContainsKeywords);
                edtExcludeSites.Text = filter.GetMultiLineStringFromList(filter.ExcludeTheseSites);
                edtRemoveTexts.Text = filter.GetMultiLineStringFromList(filter.RemoveTheseTextsFromWebPage);
                edtPageMustContain.Text = filter.GetMultiLineStringFromList(filter.PageMustContainsText);
                rbMatchAnyText.Checked = filter.IsMatchAnyText;
                rbMatchAllTexts.Checked = filter.IsMatchAllTexts;
                chbSearchOnlyInMetaTags.Checked = filter.IsSearchOnlyInMetaTags;
                chbTextOnPageAddInResults.Checked = filter.IsTextOnPageAddInResults;
            }
            finally
            {
                // Clearing isLoadSettings in finally leaves it false after this method, whether or
                // not a step above throws.
                isLoadSettings = false;
            }
        }

        public override void SaveSettings()
        {
            UrlFilter filter = Filter as UrlFilter;
            // The filter's own lists are passed in, so they are filled where they are rather than
            // replaced by new list objects.
            filter.FillListFromMultiLineStrings(filter.MustContainsKeywords, edtMustContain.Text);
            filter.IsMustContainsKeywordsOnlyInDomains = chbMustContainOnlyInDomains.Checked;
            filter.FillListFromMultiLineStrings(filter.MustNotContainsKeywords, edtMustNotContain.Text);
            filter.FillListFromMultiLineStrings(filter.ExcludeTheseSites, edtExcludeSites.Text);
            filter.FillListFromMultiLineStrings(filter.RemoveTheseTextsFromWebPage, edtRemoveTexts.Text);
            filter.FillListFromMultiLineStrings(filter.PageMustContainsText, edtPageMustContain.Text);
            filter.IsMatchAnyText = rbMatchAnyText.Checked;
            filter.IsMatchAllTexts = rbMatchAllTexts.Checked;
            filter.IsSearchOnlyInMetaTags = chbSearchOnlyInMetaTags.Checked;
            filter.IsTextOnPageAddInResults = chbTextOnPageAddInResults.Checked;
            // base.SaveSettings runs only after every field is copied into the filter, so it works
            // on the edited values.
            base.SaveSettings();
        }

        protected override void SetIsReadOnly(bool value)
        {
            // Disabling pnlMain greys out every list and option in one step.
            pnlMain.Enabled = !value;
            base.SetIsReadOnly(value);
        }
    }
}

/*
 * Lists the search engines read from a file as checkable rows labelled with name and country, and
 * writes the whole list back to that file whenever a row's check changes. LoadSettings must run
 * before any check is handled.
 */
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.Search;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// The search engines of a session's list, each checked when enabled; a change is saved to the
    /// list's file at once.
    /// </summary>
    public class SearchEnginesControl : UserControl
    {
        private CheckedListBox clbEngines = new CheckedListBox();
        private SearchEngines searchEngines = new SearchEngines();

        public SearchEnginesControl()
        {
            clbEngines.Dock = DockStyle.Fill;
            clbEngines.CheckOnClick = true;
            Controls.Add(clbEngines);
        }

        public void LoadSettings(string file)
        {
            searchEngines.FileWithEngines = file;
            searchEngines.Init();
            searchEngines.Load();
            foreach (SearchEngine engine in searchEngines.Items)
            {
                clbEngines.Items.Add(engine.Name + " (" + engine.Country + ")", engine.IsEnabled);
            }
            clbEngines.ItemCheck += clbEngines_ItemCheck;
        }

        private void clbEngines_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // e.Index matches the engine's position in Items because the rows were added in that
            // order. ItemCheck fires before the box updates, so the new state comes from NewValue.
            searchEngines.Items[e.Index].IsEnabled = (e.NewValue == CheckState.Checked);
            searchEngines.Save();
        }
    }
}

/*
 * Contract for list view entries that expose a group name and display text.
 */
namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public interface IListViewSearcherItem
    {
        #region Properties

        string Group { get; }

        string Text { get; }

        #endregion
    }
}

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Base of the pages of the settings dialog: LoadSettings fills a page, SaveSettings keeps it.
    /// </summary>
    public class SettingsControl : BaseControl
    {
    }
}

/*
 * Delegate signature for handlers that receive tab page change event arguments.
 */
namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public delegate void SelectedTabPageChangeEventHandler(object sender, TabPageChangeEventArgs e);
}

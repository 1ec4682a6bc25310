/*
 * Two commands, save and delete, as plain enum values.
 */
namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public enum ExternalCommand
    {
        Save,
        Delete
    }
}

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// The rich text box of the program's editors.
    /// </summary>
    public class RichTextBox : System.Windows.Forms.RichTextBox
    {
    }
}

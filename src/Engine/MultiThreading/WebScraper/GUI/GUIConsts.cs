using System.Drawing;

namespace Engine.MultiThreading.WebScraper.GUI
{
    public static class GUIConsts
    {
        /// <summary>
        /// The background of the program's pages, the grey-blue of its panels.
        /// </summary>
        public static Color BackgroundColor = Color.FromArgb(225, 227, 232);
    }
}

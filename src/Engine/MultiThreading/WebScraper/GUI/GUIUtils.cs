using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI
{
    public static class GUIUtils
    {
        /// <summary>
        /// Sets how many rows a virtual-mode list has.
        /// </summary>
        public static void SetListViewVirtualSize(ListView listView, int size)
        {
            listView.VirtualListSize = size;
        }
    }
}

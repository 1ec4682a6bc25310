// TEMPORARY: replaced at merge
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    public partial class SearchCustomDataCollectionControl : UserControl
    {
        public static string RegExprPatt { get; set; }
        public static string InputStr { get; set; }
        public int tcCustomDataCollectionSetSelectedIndex { get; set; }
    }
}

using System.Windows.Forms;

namespace SmartBrowser
{
    /// <summary>
    /// The editor of a found item's sub-items. The smart browser only keeps it and closes it
    /// when the item or the page changes.
    /// </summary>
    public class SubItemsEditForm : Form
    {
    }
}

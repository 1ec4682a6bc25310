using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WDEPro.Addin.Common;

namespace Engine.MultiThreading.WebScraper.GUI.Controls.Addins
{
    /// <summary>
    /// The choice of the add-in a session uses.
    /// </summary>
    public class AddinsControl : UserControl
    {
        private ComboBox cmbAddins = new ComboBox();

        public AddinsControl()
        {
            cmbAddins.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAddins.Dock = DockStyle.Top;
            Controls.Add(cmbAddins);
        }

        /// <summary>
        /// Null when none is chosen; the add-in of the given one's name is chosen.
        /// </summary>
        public CommonAddin ActiveAddin
        {
            get { return cmbAddins.SelectedItem as CommonAddin; }
            set { cmbAddins.SelectedItem = cmbAddins.Items.Cast<CommonAddin>().FirstOrDefault(a => value != null && a.Name == value.Name); }
        }

        public void Fill(IEnumerable<CommonAddin> addins)
        {
            cmbAddins.Items.Clear();
            cmbAddins.Items.AddRange(addins.ToArray());
        }
    }
}

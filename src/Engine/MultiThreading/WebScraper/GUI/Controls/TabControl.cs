using System.Drawing;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// A tab control whose tab headers have a font size of their own.
    /// </summary>
    public class TabControl : System.Windows.Forms.TabControl
    {
        private float headerFontSize = 8.25F;

        /// <summary>
        /// The headers are drawn here once it is set; the pages keep the control's font.
        /// </summary>
        public float HeaderFontSize
        {
            get { return headerFontSize; }
            set
            {
                headerFontSize = value;
                DrawMode = TabDrawMode.OwnerDrawFixed;
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            using (Font font = new Font(Font.FontFamily, headerFontSize))
            {
                TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, font, e.Bounds, ForeColor);
            }
            base.OnDrawItem(e);
        }
    }
}

/*
 * Extends the WinForms list view with double buffering, owner drawing with alternating row
 * colours, optional text painted over the control after each paint, and an option to stop
 * double-clicks from toggling checkboxes. WndProc is the hub: it lets the base class paint and
 * then draws the text, and it routes reflected notifications to OnWmReflectNotify. That handler
 * and the LVM_HITTEST case share m_inDoubleClickCheckHack. The double-click notification sets the
 * flag, and the next hit test consumes it.
 */
namespace Engine.MultiThreading.WebScraper.GUI
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

    public class ListViewNonFlick : ListView
    {
        /// <summary>
        /// Is the cursor set to hand?
        /// </summary>
        private bool showHandCursor = false;

        /// <summary>
        /// Whether or not to show the background text.
        /// </summary>
        private bool showBackgroundText = false;

        /// <summary>
        /// The text shown in the background when the collection is empty.
        /// </summary>
        private string backgroundText = string.Empty;

        /// <summary>
        /// Constructs ListViewNonFlick instance
        /// </summary>
        public ListViewNonFlick()
        {
            this.DoubleBuffered = true;
            this.GridLines = false;
            this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(ListViewNonFlick_DrawColumnHeader);
            this.DrawItem += new DrawListViewItemEventHandler(ListViewNonFlick_DrawItem);
            // OwnerDraw must be true for the DrawColumnHeader and DrawItem handlers above to be
            // raised at all.
            this.OwnerDraw = true;
            // The field initializer says true, so this constructor line is what makes double-click
            // checking off by default, as the DefaultValue(false) attribute on the property says.
            m_doubleClickDoesCheck = false;
        }

        #region Properties

        public bool ShowHandCursor
        {
            get { return this.showHandCursor; }
            set { this.showHandCursor = value; }
        }

        public bool ShowBackgroundText
        {
            get { return this.showBackgroundText; }
            set { this.showBackgroundText = value; }
        }

        public string BackgroundText
        {
            get { return this.backgroundText; }
            set { this.backgroundText = value; }
        }

        /// <summary>
        /// Assigning Cursors.Hand sets showHandCursor but leaves the visible cursor at Default. Any
        /// other cursor is applied as given and clears the flag. The ShowHandCursor setter, by
        /// contrast, changes only the flag.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                base.Cursor = value;
                this.showHandCursor = (value == Cursors.Hand);
                if (this.showHandCursor)
                {
                    base.Cursor = Cursors.Default;
                }
            }
        }

        #endregion

        #region Declarations

        private const int WM_PAINT = 0x000F;

        #endregion

        #region Events

        void ListViewNonFlick_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        void ListViewNonFlick_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawDefault = true;

            // Odd-indexed rows get a light grey back colour, even rows white; default drawing then
            // uses that colour. It is set only when it changes: Mono repaints the list on every
            // set, which would paint for ever.
            Color backColor = (e.Item.Index % 2 > 0 ? Color.FromArgb(245, 245, 245) : Color.White);
            if (e.Item.BackColor != backColor)
                e.Item.BackColor = backColor;
        }

        /// <summary>
        /// Only when CheckBoxes is on and DoubleClickDoesCheck is off does this read the NMHDR
        /// header that LParam points to. An NM_DBLCLK code arms the flag that makes the next
        /// LVM_HITTEST fail.
        /// </summary>
        private unsafe void OnWmReflectNotify(ref Message m)
        {
            if (!DoubleClickDoesCheck && CheckBoxes)
            {
                var nmhdrPtr = (NativeMethods.NMHDR*)m.LParam;

                if (nmhdrPtr->code == NativeMethods.NM_DBLCLK) m_inDoubleClickCheckHack = true;
            }
        }
        #endregion

        #region Methods

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PAINT)
            {
                // The base class paints the list first, so the background text lands on top of it.
                // Nothing extra is drawn when the text is null or empty.
                base.WndProc(ref m);

                if (this.showBackgroundText && !String.IsNullOrEmpty(this.backgroundText))
                {
                    using (Brush brush = new SolidBrush(this.ForeColor))
                    {
                        using (Graphics graphics = this.CreateGraphics())
                        {
                            // X centres the measured text width: a 400-pixel-wide control with
                            // 100-pixel text starts it at 150. Y is half the height, so the text's
                            // top edge, not its middle, sits on the centre line.
                            graphics.DrawString(this.backgroundText, this.Font, brush,
                                (this.Width - graphics.MeasureString(this.backgroundText, this.Font).Width) / 2,
                                this.Height / 2);
                        }
                    }
                }
            }
            else
            {
                switch (m.Msg)
                {
                    // Adding WM_REFLECT to WM_NOTIFY gives the reflected form of WM_NOTIFY, which
                    // the control receives for its own notifications.
                    case NativeMethods.WM_REFLECT + NativeMethods.WM_NOTIFY:
                        OnWmReflectNotify(ref m);
                        break;
                    case NativeMethods.LVM_HITTEST:
                        if (m_inDoubleClickCheckHack)  // prevent double-clicks from checking
                        {
                            m_inDoubleClickCheckHack = false;
                            // A result of -1 reports that no item was hit, and returning skips
                            // base.WndProc, so the default hit test never runs. Clearing the flag
                            // first limits this to one hit test per double-click.
                            m.Result = (IntPtr)(-1);
                            return;
                        }

                        break;
                }

                base.WndProc(ref m);
            }
        }

        #endregion
        #region DoubleClickDoesCheck

        bool m_doubleClickDoesCheck = true;

        [Category("My Controls"), Browsable(true), Description("When CheckBoxes is true, this controls whether or not double clicking will toggle the check."), DefaultValue(false)]
        public bool DoubleClickDoesCheck
        {
            get { return m_doubleClickDoesCheck; }
            set
            {
                m_doubleClickDoesCheck = value;
            }
        }

        /// <summary>
        /// Set by OnWmReflectNotify on a double-click and cleared by the next LVM_HITTEST in
        /// WndProc.
        /// </summary>
        bool m_inDoubleClickCheckHack = false;
        #endregion

    }
}

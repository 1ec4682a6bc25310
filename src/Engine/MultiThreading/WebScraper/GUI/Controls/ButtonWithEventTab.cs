using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Represents the AdvancedButton that raises a KeyDown event, when
    /// the Tab key is pressed and the button has focus.
    /// </summary>
    public partial class ButtonWithEventTab : AdvancedButton
    {
        /// <summary>
        /// Initializes a new instance of the ButtonWithEventTab class.
        /// </summary>
        public ButtonWithEventTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true makes Tab, Left and Right arrive as KeyDown instead of moving focus.
        /// keyData includes modifiers, so Shift+Tab is not matched and still moves focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Tab:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }

            return base.IsInputKey(keyData);
        }
    }
}

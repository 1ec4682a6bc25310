using System;
using System.Drawing;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
    /// <summary>
    /// Represents the control that imitates the AdvancedButton using UserControl.
    /// This control has not the border and the static text doesn't react the Enabled property.
    /// </summary>
    public partial class ButtonControl : UserControl
    {
        /// <summary>
        /// Disabled and toggle images are not set here; while an image is null, that state shows no
        /// background image.
        /// </summary>
        private Image backgroundNormal;
        /// <summary>
        /// Gets or sets the background image for normal (enabled) state.
        /// </summary>
        public Image BackgroundNormal
        {
            get { return backgroundNormal; }
            set { backgroundNormal = value; }
        }

        private Image backgroundDisabled;
        /// <summary>
        /// Gets or sets the background image for disabled state.
        /// </summary>
        public Image BackgroundDisabled
        {
            get { return backgroundDisabled; }
            set { backgroundDisabled = value; }
        }

        private Image backgroundOver;
        /// <summary>
        /// Gets or sets the background image for hover state.
        /// </summary>
        public Image BackgroundOver
        {
            get { return backgroundOver; }
            set { backgroundOver = value; }
        }

        private Image backgroundPressed;
        /// <summary>
        /// Gets or sets the background image for pressed state.
        /// </summary>
        public Image BackgroundPressed
        {
            get { return backgroundPressed; }
            set { backgroundPressed = value; }
        }

        private bool isEntered = false;
        private bool isEnabled = true;
        /// <summary>
        /// Gets or sets the value indicating whether the button can be checked
        /// or pressed and the command executions are allowed.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                isEnabled = value;
                // Repaints with the normal, pressed or disabled image. Because `new` hides the
                // base property, the control still gets mouse events while disabled; only
                // ButtonClick and the toggle are held back.
                ButtonControl_Load(null, null);
            }
        }

        private bool isCheckable = false;
        /// <summary>
        /// Gets or sets the value indicating whether the button can stay pressed 
        /// (like a toggle button).
        /// </summary>
        public bool IsCheckable
        {
            get
            {
                return isCheckable;
            }
            set
            {
                isCheckable = value;
            }
        }

        private bool isChecked = false;
        /// <summary>
        /// Gets or sets the value indicating whether the button is pressed.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // Repaints at once, even when IsCheckable is false.
                if (isChecked)
                {
                    ShowPressedButton();
                }
                else
                {
                    ShowNormalButton();
                }
            }
        }

        /// <summary>
        /// Gets or sets the button title.
        /// </summary>
        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        /// <summary>
        /// Occurs when the button is clicked and command executions are allowed.
        /// </summary>
        public event EventHandler ButtonClick;

        /// <summary>
        /// Initializes a new instance of the ButtonControl class.
        /// </summary>
        public ButtonControl()
        {
            InitializeComponent();
        }

        private void ButtonControl_Load(object sender, EventArgs e)
        {
            // A checked toggle keeps its pressed image.
            if (isCheckable && isChecked)
            {
                ShowPressedButton();
            }
            else
            {
                ShowNormalButton();
            }
        }

        private void ButtonControl_MouseDown(object sender, MouseEventArgs e)
        {
            // A plain button shows the pressed image only until MouseUp. A checkable one toggles
            // here, on press, so ButtonClick handlers already see the new IsChecked value; a
            // disabled one does not toggle.
            if (!isCheckable)
            {
                ShowPressedButton();
            }
            else if (isEnabled)
            {
                if (isChecked)
                {
                    ShowNormalButton();
                }
                else
                {
                    ShowPressedButton();
                }

                isChecked = !isChecked;
            }
        }

        private void ButtonControl_MouseUp(object sender, MouseEventArgs e)
        {
            // A checkable button keeps the image chosen at MouseDown.
            if (!isCheckable)
            {
                ShowNormalButton();
            }
        }

        private void ButtonControl_MouseEnter(object sender, EventArgs e)
        {
            // Tracked so ShowNormalButton shows the hover image while the pointer is still inside,
            // e.g. after MouseUp.
            isEntered = true;
            // A checked toggle keeps its pressed image on enter and leave.
            if (!isCheckable || (isCheckable && !isChecked))
            {
                ShowHoverButton();
            }
        }

        private void ButtonControl_MouseLeave(object sender, EventArgs e)
        {
            isEntered = false;
            if (!isCheckable || (isCheckable && !isChecked))
            {
                ShowNormalButton();
            }
        }

        private void ButtonControl_Click(object sender, EventArgs e)
        {
            // The title label raises this handler too, so sender can be the label rather than the
            // button.
            if (isEnabled && ButtonClick != null)
            {
                ButtonClick(sender, e);
            }
        }

        private void ShowNormalButton()
        {
            this.BackgroundImage = (isEnabled) ? ((isEntered) ? backgroundOver : backgroundNormal) : backgroundDisabled;
            SetlblTitleFont(isEntered);
        }

        private void ShowPressedButton()
        {
            this.BackgroundImage = isEnabled ? backgroundPressed : backgroundDisabled;
            // A pressed button uses the normal text color, never the hover color.
            SetlblTitleFont(false);
        }

        private void ShowHoverButton()
        {
            this.BackgroundImage = isEnabled ? backgroundOver : backgroundDisabled;
            SetlblTitleFont(true);
        }

        private void SetlblTitleFont(bool isHover)
        {
            // The disabled color wins over hover.
            lblTitle.ForeColor = isEnabled ? (isHover ? ColorManager.ButtonHoverFontColor : ColorManager.ButtonNormalFontColor) : ColorManager.ButtonDisabledFontColor;
        }
    }
}

/*
 * Flat WinForms check box that shows its checked state as a pressed background image. It also
 * changes images and font colors on hover, press, release and enable changes. The checked-state
 * handler is the common end point: leaving, releasing and re-enabling all call it directly with
 * null arguments to restore the normal or pressed image.
 */
using Engine.MultiThreading.WebScraper.GUI.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
	public class AdvancedCheckBox : CheckBox
	{
		public AdvancedCheckBox() 
		{
			// Creates the components container that Dispose later releases.
			InitializeComponent();
			this.BackgroundImage = Resources.ButtonNormal;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;

			this.FlatAppearance.BorderColor = ColorManager.ButtonHoverFontColor;
			this.FlatAppearance.BorderSize = 0;
			this.ForeColor = ColorManager.AdvancedButtonNormalFontColor;

			this.MouseLeave += new EventHandler(AdvancedCheckBox_MouseLeave);
			this.MouseMove += new MouseEventHandler(AdvancedCheckBox_MouseMove);
			this.MouseDown +=new MouseEventHandler(AdvancedCheckBox_MouseDown);
			this.MouseUp +=new MouseEventHandler(AdvancedCheckBox_MouseUp);
			this.CheckedChanged += new EventHandler(AdvancedCheckBox_CheckedChanged);
			this.EnabledChanged += new EventHandler(AdvancedCheckBox_EnabledChanged);
		}

		#region Custom Events

		private void AdvancedCheckBox_EnabledChanged(object sender, EventArgs e)
		{
			if (this.Enabled) {
				AdvancedCheckBox_CheckedChanged(null, null);
			} else {
				// While disabled, the image still reflects Checked, showing either
				// pressed-disabled or normal-disabled.
				if (this.Checked) {
					this.BackgroundImage = Resources.ButtonDownDisabled;
				} else {
					this.BackgroundImage = Resources.ButtonNormalDisabled;
				}
			}
		}

		private void AdvancedCheckBox_MouseMove(object sender, MouseEventArgs e)
		{
			// Hover keeps the checked look by choosing the down-hover image for a checked box.
			if (this.Checked) {
				this.BackgroundImage = Resources.ButtonDownHover;
			} else {
				this.BackgroundImage = Resources.ButtonNormalHover;
			}
			this.ForeColor = ColorManager.AdvancedButtonHoverFontColor;
		}

		private void AdvancedCheckBox_MouseLeave(object sender, EventArgs e)
		{
			this.BackgroundImage = Resources.ButtonNormal;
			this.ForeColor = ColorManager.AdvancedButtonNormalFontColor;
			// The normal image set above is replaced by the pressed one if the box is checked.
			AdvancedCheckBox_CheckedChanged(null, null);
		}

		private void AdvancedCheckBox_MouseDown(object sender, MouseEventArgs e)
		{
			this.BackgroundImage = Resources.ButtonDown;
		}

		private void AdvancedCheckBox_MouseUp(object sender, MouseEventArgs e)
		{
			// The hover image is overwritten at once by the checked-state handler.
			this.BackgroundImage = Resources.ButtonHover;
			AdvancedCheckBox_CheckedChanged(null, null);
		}

		private void AdvancedCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.Checked) {
				this.BackgroundImage = Resources.ButtonDown;
			} else {
				this.BackgroundImage = Resources.ButtonNormal;
				// Only the unchecked branch resets the font color, so a checked box keeps whatever
				// color it already had, such as the hover blue.
				this.ForeColor = ColorManager.AdvancedButtonNormalFontColor;
			}
		}

		#endregion Custom Events

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
	}
}

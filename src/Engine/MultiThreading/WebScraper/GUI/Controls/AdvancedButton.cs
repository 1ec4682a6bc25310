/*
 * Flat WinForms button that swaps background images from the resources and font colors from
 * ColorManager when the pointer or keyboard focus enters, leaves, presses or releases it. The
 * handlers call each other directly with null arguments, which none of them read. Leaving and
 * releasing both end in the enabled-state handler, which picks the normal or disabled image.
 */
using Engine.MultiThreading.WebScraper.GUI.Properties;
using System;
using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Controls
{
	public class AdvancedButton : Button
	{
		public AdvancedButton()
		{
			this.BackgroundImage = Resources.ButtonNormal;
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;

			this.FlatAppearance.BorderColor = ColorManager.ButtonHoverFontColor;
			this.FlatAppearance.BorderSize = 0;
			this.ForeColor = ColorManager.AdvancedButtonNormalFontColor;

			this.MouseLeave += new EventHandler(AdvancedButton_MouseLeave);
			this.MouseMove += new MouseEventHandler(AdvancedButton_MouseMove);
			this.MouseDown += new MouseEventHandler(AdvancedButton_MouseDown);
			this.MouseUp += new MouseEventHandler(AdvancedButton_MouseUp);
			this.EnabledChanged += new EventHandler(AdvancedButton_EnabledChanged);
			this.MouseEnter += new EventHandler(AdvancedButton_MouseEnter);
			// Gaining or losing keyboard focus reuses the mouse handlers, so tabbing to the button
			// shows the same hover look.
			this.Enter += new EventHandler(AdvancedButton_MouseEnter);
			this.Leave += new EventHandler(AdvancedButton_MouseLeave);
		}

		#region Custom Events

		private void AdvancedButton_MouseEnter(object sender, EventArgs e)
		{
			this.BackgroundImage = Resources.ButtonNormalHover;
			AdvancedButton_MouseMove(null, null);
		}

		private void AdvancedButton_MouseMove(object sender, MouseEventArgs e)
		{
			this.ForeColor = ColorManager.AdvancedButtonHoverFontColor;
		}

		private void AdvancedButton_MouseLeave(object sender, EventArgs e)
		{
			this.BackgroundImage = Resources.ButtonNormal;
			this.ForeColor = ColorManager.AdvancedButtonNormalFontColor;
			// Ends by restoring the normal or disabled image, whichever matches Enabled.
			AdvancedButton_EnabledChanged(null, null);
		}

		private void AdvancedButton_MouseDown(object sender, MouseEventArgs e)
		{
			this.BackgroundImage = Resources.ButtonDown;
		}

		private void AdvancedButton_MouseUp(object sender, MouseEventArgs e)
		{
			this.BackgroundImage = Resources.ButtonDownHover;
			// The down-hover image is replaced at once by the normal or disabled image from the
			// enabled-state handler.
			AdvancedButton_EnabledChanged(null, null);
		}

		private void AdvancedButton_EnabledChanged(object sender, EventArgs e)
		{
			if (this.Enabled) {
				this.BackgroundImage = Resources.ButtonNormal;
			} else {
				this.BackgroundImage = Resources.ButtonNormalDisabled;
			}
		}

		#endregion Custom Events
	}
}

using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
	/// <summary>
	/// A dialog that hosts one control, its only child, sized to it.
	/// </summary>
	public class ShellForm : Form
	{
		public ShellForm( Control control )
		{
			Name = "ShellForm";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = control.Size;
			control.Dock = DockStyle.Fill;
			Controls.Add( control );
		}
	}
}

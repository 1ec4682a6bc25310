using System.Windows.Forms;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
	/// <summary>
	/// The main window.
	/// </summary>
	public class CurrentSessionForm : Form
	{
		public CurrentSessionForm()
		{
			Name = "CurrentSessionForm";
			Text = "Web Scraper";
		}
	}
}

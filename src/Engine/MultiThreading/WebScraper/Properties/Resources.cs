namespace Engine.MultiThreading.WebScraper.Properties
{
	/// <summary>
	/// The scraper's message texts.
	/// </summary>
	internal static class Resources
	{
		internal const string STRING_WE_EXCEPTION_01 = "The field '{0}' is empty.";
	}
}

namespace WDEPro.Addin.Common.Model
{
	/// <summary>
	/// A link found on a search engine's result page.
	/// </summary>
	public class AddinHyperLink
	{
		public string Url;
		public string Text;
	}

	/// <summary>
	/// What an add-in read from a search engine's result page: the pages to follow.
	/// </summary>
	public class SearchEngineResult
	{
		public string[] Urls = new string[0];
	}
}

using System;

namespace WDEPro.Addin.Common.Model.Abstract
{
	public interface IKeywordGenerator
	{
		int GetNextKeywordIndex();
		int GetCurrentKeywordIndex();
		string GetKeywordByIndex( int index );
	}

	/// <summary>
	/// Gives the search-engine URLs of a session, one keyword and engine at a time, and judges the
	/// pages they lead to.
	/// </summary>
	public interface ISearchEngineUrlEmitter
	{
		IKeywordGenerator KeywordGenerator { get; set; }
		ISearchEngineUrlEmitter DefaultUrlEmitter { set; }
		event Action<SearchEngineResult> ResultParsing;
		string[] EmitSearchEngineUrls();
		bool IsValidHyperLinkFromSearchEngineResultPage( AddinHyperLink addinHyperLink, out string updatedUrl );
		SearchEngineResult Parse( Uri referrerSearchEngineUri, Uri downloadedUri, string cachedBodyFileName, string body );
		bool DoesUrlRequireAuthorization( string url );
		bool DidBodyAuthorize( string url, string body );
		bool HasBodyRedirect( string url, string body, ref string redirectedUrl );
	}
}

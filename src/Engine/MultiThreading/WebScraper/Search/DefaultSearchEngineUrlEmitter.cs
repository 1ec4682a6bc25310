/*
 * Produces the next batch of search-engine URLs by pairing the generator's current keyword with
 * the engine after CurrentSearchEngineIndex, as SearchEngines.GetNextUrl returns it. The index
 * carries over between calls, so each EmitSearchEngineUrls call continues where the last one
 * stopped, and when the engines run out for a keyword the emitter moves to the next keyword. The
 * remaining interface members give fixed answers: links accepted unchanged, no parse result, no
 * authorization and no body redirect.
 */
using System;
using WDEPro.Addin.Common.Model.Abstract;
using WDEPro.Addin.Common.Model;
using System.Web;

namespace Engine.MultiThreading.WebScraper.Search
{
    public class DefaultSearchEngineUrlEmitter : ISearchEngineUrlEmitter
    {
        public int CurrentSearchEngineIndex { get; private set; }

        public IKeywordGenerator KeywordGenerator { get; set; }

        public ISearchEngineUrlEmitter DefaultUrlEmitter
        {
            // The setter ignores the value it is given.
            set
            {
            }
        }

        public event Action<SearchEngineResult> ResultParsing;
		
		private SearchEngines searchEngines = null;

        public DefaultSearchEngineUrlEmitter(IKeywordGenerator keywordGenerator, int currentSearchEngineIndex, SearchEngines searchEngines)
        {
            this.KeywordGenerator = keywordGenerator;
            this.CurrentSearchEngineIndex = currentSearchEngineIndex;
			this.searchEngines = searchEngines;
        }

        #region ISearchEngineUrlEmitter Members

        public string[] EmitSearchEngineUrls()
        {
            string[] urls = new string[0];

            bool fetchNextPage = false;

            int keywordIndex = KeywordGenerator.GetCurrentKeywordIndex();
            // Loops until a keyword yields URLs or the keywords run out; an empty keyword ends it
            // with an empty array.
            while (true)
            {
                string keyword = KeywordGenerator.GetKeywordByIndex(keywordIndex);

                if (String.IsNullOrEmpty(keyword))
                {
                    return urls;
                }

                int tempCurrentSearchEngineIndex;
                // GetNextUrl reports the engine position it used through the out parameter, and
                // that position is stored for the next call.
                urls = searchEngines.GetNextUrl(CurrentSearchEngineIndex, HttpUtility.UrlEncode(keyword), out tempCurrentSearchEngineIndex);
                CurrentSearchEngineIndex = tempCurrentSearchEngineIndex;

                // An empty result means no engine is left for this keyword. Example: after the
                // last engine returns nothing, the keyword index moves on and the engine index is
                // set to -1, so the next lookup starts before the first engine.
                fetchNextPage = (urls.Length == 0);

                if (fetchNextPage)
                {
                    keywordIndex = KeywordGenerator.GetNextKeywordIndex(); // after each next keyword the base url starts from 0
                    CurrentSearchEngineIndex = -1; // reset base index
                }
                else
                {
                    // valid url
                    break;
                }
            }

            return urls;
        }

        public bool IsValidHyperLinkFromSearchEngineResultPage(WDEPro.Addin.Common.Model.AddinHyperLink addinHyperLink, out string updatedUrl)
        {
			// Every hyperlink from a results page is accepted, with no replacement URL.
			updatedUrl = null;

			return true;
		}

        #endregion

        #region ISearchEngineUrlEmitter Members


        public SearchEngineResult Parse(Uri referrerSearchEngineUri, Uri downloadedUri,
            string cachedBodyFileName, 
            string body)
        {
			// Produces no parse result for any page.
			return null;
        }

        #endregion

        #region ISearchEngineUrlEmitter Members


        public bool DoesUrlRequireAuthorization(string url)
        {
            return false;
        }

        #endregion

        #region ISearchEngineUrlEmitter Members


        public bool DidBodyAuthorize(string url, string body)
		{
			return true;
		}
		#endregion

		public bool HasBodyRedirect(string url, string body, ref string redirectedUrl)
		{
			return false;
		}
	}
}

/*
 * One search-engine definition in a text form, "{Country} {Name} {Url} {Enabled|Disabled}". Parse
 * reads that form and ToString writes it, and GetUrlWithKeywords fills the URL template's
 * placeholder.
 */
using System;
using System.Text.RegularExpressions;
using System.Web;

namespace Engine.MultiThreading.WebScraper.Search
{
	public class SearchEngine
	{
		public const string SearchKeywordPlaceholder = "{SEARCH_KEYWORD}";
		public string Country = String.Empty;
		public string Name = String.Empty;
		public string Url = String.Empty;
		public bool IsEnabled = true;

		public string GetUrlWithKeywords(string keywords)
		{
			// Every "+" in the keywords becomes "%20" before insertion, so "red+shoes" goes in as
			// "red%20shoes".
			return Url.Replace(SearchKeywordPlaceholder, keywords.Replace("+", "%20"));
		}

		public bool Parse(string value)
		{
			MatchCollection mc = null;
			// Each brace group is taken separately, in order; a group may hold inner brace pairs
			// such as the URL's {SEARCH_KEYWORD}.
			Regex r = new Regex(@"{((?:[^{}]|{[^{}]*})*)}");
			mc = r.Matches(value);
			// Text with fewer than four brace groups returns false and leaves the fields untouched;
			// otherwise four groups are read in the order country, name, URL, state.
			if (mc.Count > 3)
			{
				Country = mc[0].Groups[1].Value;
			}
			else
			{
				return false;
			}
			Name = mc[1].Groups[1].Value;
			Url = mc[2].Groups[1].Value;
			// Only the exact text "Enabled" enables the engine; any other value disables it.
			IsEnabled = mc[3].Groups[1].Value == "Enabled";

			return true;
		}

		public override string ToString()
		{
			// Ending with "\r\n" lets definitions be joined one per line, and Parse reads the
			// output back as long as no field holds an unpaired brace.
			return "{" + Country + "} {" + Name + "} {" + Url + "} {" + (IsEnabled ? "Enabled" : "Disabled") + "}\r\n";
		}
	}
}

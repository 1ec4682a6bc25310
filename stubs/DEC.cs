// Stand-in for the scraper's hidden string table (DEC), which the obfuscator's runtime decodes.
// It decodes nothing and holds no hidden text: every name and every lookup is an empty string.
namespace Engine.MultiThreading.WebScraper
{
	public static class DEC
	{
		public static readonly HiddenStrings Command = new HiddenStrings();

		public static readonly string HIGHLIGHT_COLOR = string.Empty;
		public static readonly string HTML_TAG_TR = string.Empty;
		public static readonly string HTML_TAG_TD = string.Empty;
		public static readonly string HTML_TAG_DIV = string.Empty;
		public static readonly string HTML_D_INLINE = string.Empty;
		public static readonly string ATTRIBUTE_NAME = string.Empty;
		public static readonly string ATTRIBUTE_HREF = string.Empty;
		public static readonly string ATTRIBUTE_SRC = string.Empty;
		public static readonly string HTML_TAG_START = string.Empty;
		public static readonly string HTML_WP_SPACE = string.Empty;
		public static readonly string WQL_FUZZY_TAG = string.Empty;

		public class HiddenStrings
		{
			public string this[string key]
			{
				get { return string.Empty; }
			}
		}
	}
}

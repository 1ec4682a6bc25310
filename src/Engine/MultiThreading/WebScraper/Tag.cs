/*
 * Derives a loose signature from a raw HTML tag and compares two tags by it. GetFuzzyTag takes the
 * first <...> run of Content and the name attribute value, cut to four characters when fuzzy, and
 * formats them through DEC.WQL_FUZZY_TAG. FuzzyCompareTags compares the default signatures
 * ignoring case, and only then checks whether the href or src values share their first four
 * characters. The resulting TagsCompareResult can be passed back to GetFuzzyTag to add those
 * attributes to the signature.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;

namespace Engine.MultiThreading.WebScraper
{
    public class Tag
    {
        /// <summary>
        /// {0} takes the attribute name. The match is the run after name= up to whitespace, '/' or
        /// '&gt;', quotes included, so for name="price" the value keeps its quotes and
        /// GetFirst4Chars yields a quote followed by "pri".
        /// </summary>
        private const string NAME_ATTRIBUTE_PATTERN = @"(?<=<[^<>]*{0}[\s]*=)[^\s>]+(?=[\s\/>])";
        static private Regex contentPattern = new Regex(@"<[^<>]+>");
        static private Regex namePattern = new Regex(String.Format(NAME_ATTRIBUTE_PATTERN, "name"));
        static private Regex hrefPattern = new Regex(String.Format(NAME_ATTRIBUTE_PATTERN, "href"));
        static private Regex srcPattern = new Regex(String.Format(NAME_ATTRIBUTE_PATTERN, "src"));

        public string Content { get; set; }
        public int StartIndex;
        public int EndIndex;

        public string GetFuzzyTag()
        {
            return GetFuzzyTag(null, true);
        }

        public string GetFuzzyTag(TagsCompareResult tagsCompareResult, bool useFuzzyPart)
        {
            // Holds the whole first <...> run of Content, attributes included.
            string tagName = contentPattern.Match(this.Content).Value;
            Match matchName = namePattern.Match(this.Content);
            StringBuilder fuzzyTag = new StringBuilder();


            string attribute = "{0}=\"{1}\"";
            if (matchName.Value != String.Empty)
                fuzzyTag.Append(String.Format(attribute, DEC.Command[DEC.ATTRIBUTE_NAME], (useFuzzyPart ? GetFirst4Chars(matchName.Value) : matchName.Value)));

            if (tagsCompareResult != null)
            {
                // href takes precedence; src is considered only when the hrefs were not judged
                // equal.
                if (tagsCompareResult.IsFuzzyEqualsHrefs)
                {
                    Match matchHref = hrefPattern.Match(this.Content);
                    string hrefStr = String.Format(attribute, DEC.Command[DEC.ATTRIBUTE_HREF], GetFirst4Chars(matchHref.Value));
                    
                    // Keeps href and name in their order within Content; a failed name match has
                    // Index 0, so href is then appended.
                    if (matchHref.Index < matchName.Index)
                        fuzzyTag.Insert(0, hrefStr);
                    else
                        fuzzyTag.Append(hrefStr);
                }
                else if (tagsCompareResult.IsFuzzyEqualsSrcs)
                {
                    Match matchSrc = srcPattern.Match(this.Content);
                    string srcStr = String.Format(attribute, DEC.Command[DEC.ATTRIBUTE_SRC], GetFirst4Chars(matchSrc.Value));

                    if (matchSrc.Index < matchName.Index)
                        fuzzyTag.Insert(0, srcStr);
                    else
                        fuzzyTag.Append(srcStr);
                }
            }

            // The HTML_WP_SPACE value is added only when no attribute was collected and the tag
            // text does not start with HTML_TAG_START.
            string nameSpace = !tagName.StartsWith(DEC.HTML_TAG_START) && fuzzyTag.Length == 0 ? DEC.HTML_WP_SPACE : "";
            return String.Format(DEC.WQL_FUZZY_TAG, tagName, fuzzyTag.ToString(), nameSpace);
        }

        /// <summary>
        /// Compara as tags e verifica se as partes de hrefs e srcs são iguais nos primeiros caracteres
        /// </summary>
        /// <param name="tag1"></param>
        /// <param name="tag2"></param>
        /// <returns></returns>
        public static TagsCompareResult FuzzyCompareTags(Tag tag1, Tag tag2)
        {
            TagsCompareResult tagsCompareResult = new TagsCompareResult();
            tagsCompareResult.IsFuzzyEqualsTags = tag1.GetFuzzyTag().Equals(tag2.GetFuzzyTag(), StringComparison.OrdinalIgnoreCase);

            if (tagsCompareResult.IsFuzzyEqualsTags)
            {
                // The attribute-name check is a plain case-insensitive search of tag1's text,
                // while the value comparison runs the case-sensitive regexes on both tags.
                tagsCompareResult.IsFuzzyEqualsHrefs = (tag1.Content.IndexOf(DEC.Command[DEC.ATTRIBUTE_HREF], StringComparison.OrdinalIgnoreCase) != -1 && CheckIfAttributeHasEqualsAndExistInTags(tag1, tag2, hrefPattern));
                tagsCompareResult.IsFuzzyEqualsSrcs = (tag1.Content.IndexOf(DEC.Command[DEC.ATTRIBUTE_SRC], StringComparison.OrdinalIgnoreCase) != -1 && CheckIfAttributeHasEqualsAndExistInTags(tag1, tag2, srcPattern));
            }

            return tagsCompareResult;
        }

        private static bool CheckIfAttributeHasEqualsAndExistInTags(Tag tag1, Tag tag2, Regex regPattern)
        {
            Match match1 = regPattern.Match(tag1.Content);
            Match match2 = regPattern.Match(tag2.Content);
            return match1.Success && match2.Success && GetFirst4Chars(match1.Value) == GetFirst4Chars(match2.Value);
        }

        private static string GetFirst4Chars(string text)
        {
            // Strings of three characters or fewer are returned whole.
            return text.Length > 3 ? text.Substring(0, 4) : text;
        }
    }

    /// <summary>
    /// Plain flags filled by FuzzyCompareTags; all default to false.
    /// </summary>
    public class TagsCompareResult
    {
        public bool IsFuzzyEqualsTags = false;
        public bool IsFuzzyEqualsHrefs = false;
        public bool IsFuzzyEqualsSrcs = false;
        
        public TagsCompareResult() { }

        public TagsCompareResult(bool isFuzzyEqualsTags, bool isFuzzyEqualsHrefs, bool isFuzzyEqualsSrcs)
        {
            this.IsFuzzyEqualsTags = isFuzzyEqualsTags;
            this.IsFuzzyEqualsHrefs = isFuzzyEqualsHrefs;
            this.IsFuzzyEqualsSrcs = isFuzzyEqualsSrcs;
        }
    }
}

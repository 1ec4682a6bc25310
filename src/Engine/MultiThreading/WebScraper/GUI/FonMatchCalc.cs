using System.Text.RegularExpressions;
using System.Threading;

namespace Engine.MultiThreading.WebScraper.GUI
{
    /// <summary>
    /// The regex worker of the expression editors: a run of FonRegEx (started on ThreadProc) finds
    /// the next match of Pattern in Input, so a runaway pattern can be timed out and aborted.
    /// </summary>
    public static class FonMatchCalc
    {
        public static Thread FonRegEx;
        public static string Input = "";
        public static string Pattern = "";
        /// <summary>
        /// The match of the last run, and whether it succeeded.
        /// </summary>
        public static Match LastMatch;
        public static bool LastMatchSucceeded = false;
        /// <summary>
        /// Matches may span lines ("." matches a line break too).
        /// </summary>
        public static bool MultiLine = false;
        /// <summary>
        /// Set by the caller that waits on FonRegEx when it gave up on it.
        /// </summary>
        public static bool regExTimeOut = false;

        /// <summary>
        /// After a successful run the next run gives the next match; otherwise it starts a new search.
        /// </summary>
        public static void ThreadProc()
        {
            LastMatch = LastMatchSucceeded ? LastMatch.NextMatch() : Regex.Match(Input, Pattern,
                MultiLine ? RegexOptions.Multiline | RegexOptions.Singleline : RegexOptions.None);
            LastMatchSucceeded = LastMatch.Success;
        }

        /// <summary>
        /// Undoes Regex.Escape for white space: "\ " becomes " ", "\t" a tab, "\n", "\r" and "\f"
        /// the characters; an escaped backslash before them stays.
        /// </summary>
        public static string UnescapeSpaceSymbols(string text)
        {
            return Regex.Replace(text, @"(?<=(?:^|[^\\])(?:\\\\)*)\\[ tnrf]", m => Regex.Unescape(m.Value));
        }

        /// <summary>
        /// Replaces each ch that no backslash escapes, e.g. "a*b\*" with ("*", "#") gives "a#b\*".
        /// </summary>
        public static string FindAndReplaceUnescapedChar(string text, string ch, string replacement)
        {
            return Regex.Replace(text, @"(?<=(?:^|[^\\])(?:\\\\)*)" + Regex.Escape(ch), replacement.Replace("$", "$$"));
        }
    }
}

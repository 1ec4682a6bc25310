/*
 * Holds the before and after patterns produced by VisualExpressionBuilder.Build and joins them
 * into one expression with a named group. The GUI properties give a looser form of each pattern
 * for display.
 */
using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Результат визуального выделения текста в подстроке
    /// </summary>
    public class VisualExpressionBuilderResult
    {
        #region CONSTS

        private const string REGEX_SPECIAL_SYMBOLS = "[^<>]*?";
        private const string REGEX_SPECIAL_TAG_SYMBOLS = "[^>]*?";

        #endregion

        /// <summary>
        /// Регулярное выражение стартового элемента
        /// </summary>
        public string RegexPatternBefore { get; private set; }

        public string RegexGUIPatternBefore
        {
            get
            {
                // Every backslash, and then every REGEX_SPECIAL_SYMBOLS run, becomes a lazy
                // '(.*?)' group.
                return RegexPatternBefore.Replace(@"\", "(.*?)").Replace(REGEX_SPECIAL_SYMBOLS, "(.*?)");
            }
        }
        /// <summary>
        /// Регулярное выражение конечного элемента
        /// </summary>
        public string RegexPatternAfter { get; private set; }

        public string RegexGUIPatternAfter
        {
            get
            {
                return RegexPatternAfter.Replace(@"\", "(.*?)").Replace(REGEX_SPECIAL_SYMBOLS, "(.*?)");
            }
        }

        /// <summary>
        /// Итоговое регулярное выражение
        /// </summary>
        public string RegexPattern { get; private set; }

        public VisualExpressionBuilderResult(string regexPatternBefore, string regexPatternAfter)
        {
            RegexPatternBefore = regexPatternBefore;
            RegexPatternAfter = regexPatternAfter;

            // The value is the shortest text between the before and after patterns: 'A' and 'B'
            // give 'A(?<value>.*?)B'.
            RegexPattern = String.Format(@"{0}(?<value>.*?){1}", regexPatternBefore, regexPatternAfter);
        }
    }
}

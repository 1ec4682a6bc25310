/*
 * Splits a keyword text into one keyword per line and hands the keywords out through a cursor. At
 * construction Init builds two arrays: outputLines from the raw text, and newOutputLines after
 * WorkOnKeywords rewrites the lines when any formatting flag is set; commas become spaces in both.
 * GetNextKeywordIndex moves the cursor forward and GetKeywordByIndex reads newOutputLines at the
 * cursor. An empty string marks the end of the list, and DefaultSearchEngineUrlEmitter stops on
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WDEPro.Addin.Common.Model.Abstract;
using System.Data.SqlClient;
using Engine.MultiThreading.Common;

namespace Keywords
{
    internal class KeywordGenerator : IKeywordGenerator
    {
        private string keywords;
        /// <summary>
        /// The cursor may start at -1; a lookup treats -1 as 0.
        /// </summary>
        private int currentKeywordIndex;
        private bool convertToQuotedStrings;
        private bool convertSpacesToPlus;
        private bool useAmpersand;
        private bool useAmpersandAndQuoteKeywords;

        private string[] outputLines = new string[0];
        private string[] newOutputLines = new string[0];

        public KeywordGenerator(string keywords, int currentKeywordPosition, bool convertToQuotedStrings, bool convertSpacesToPlus, bool useAmpersand, bool useAmpersandAndQuoteKeywords)
        {
            this.keywords = keywords;
            this.currentKeywordIndex = currentKeywordPosition;

            this.convertToQuotedStrings = convertToQuotedStrings;
            this.convertSpacesToPlus = convertSpacesToPlus;
            this.useAmpersand = useAmpersand;
            this.useAmpersandAndQuoteKeywords = useAmpersandAndQuoteKeywords;

            Init();
        }

        #region IKeywordGenerator Members

        /// <summary>
        /// Moves the cursor forward before returning it, so from -1 the first call gives 0.
        /// </summary>
        public int GetNextKeywordIndex()
        {
            currentKeywordIndex++;
            return GetCurrentKeywordIndex();
        }

        public int GetCurrentKeywordIndex()
        {
            return currentKeywordIndex;
        }

        public string GetKeywordByIndex(int index)
        {
            // Looks up newOutputLines at the stored cursor; an empty list or a cursor at or past
            // the end gives an empty string, and a cursor of -1 is moved to 0 first, so a fresh
            // generator started at -1 yields the first keyword.
            string keyword = String.Empty;
				
			if (newOutputLines.Length == 0) return keyword;
            if (currentKeywordIndex >= newOutputLines.Length) return keyword;

            if (currentKeywordIndex == -1) currentKeywordIndex = 0;

            keyword = newOutputLines[currentKeywordIndex];

            return keyword;
        }

        #endregion

        private void Init()
        {
            // Empty lines are dropped, so "a,b" + NewLine + NewLine + "c" gives the two entries "a
            // b" and "c".
            outputLines = keywords.Replace(',', ' ').Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            newOutputLines = WorkOnKeywords(keywords, convertToQuotedStrings, convertSpacesToPlus, useAmpersand, useAmpersandAndQuoteKeywords)
                .Replace(',', ' ').Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        //////// keyword manipulation functions ////////////////////
        private string WorkOnKeywords(string keywords, bool convertToQuotedStrings, bool convertSpacesToPlus, bool useAmpersand, bool useAmpersandAndQuoteKeywords)
        {
            // With no flag set the text is returned unchanged.
            string result = keywords;   // default action

            if (convertToQuotedStrings || convertSpacesToPlus || useAmpersand || useAmpersandAndQuoteKeywords)
            {
                string[] delimiters = { "%22" };

                string[] outputLines = keywords.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                List<string> resultList = new List<string>();

                foreach (string line in outputLines)
                {
                    string newLine = line;
                    // A line that starts with a double quote and a word character counts as quoted
                    // and is left out of the result.
                    bool isQuotedLine = Regex.IsMatch(line, @"^""\w+");

                    if (isQuotedLine == false)
                    {
                        foreach (string delimiter in delimiters)
                        {
                            // TrimEnd with an empty array trims trailing white space, then "%26"
                            // and the delimiter are appended, e.g. "red shoes" becomes "red
                            // shoes%26%22".
                            newLine = newLine.TrimEnd(new char[0]) + "%26" + delimiter;
                        }

                        resultList.Add(newLine);
                    }
                }

                result = String.Join(Environment.NewLine, resultList.ToArray());
            }

            return result;
        }


	}
}

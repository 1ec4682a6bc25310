/*
 * Keeps an ordered list of search engines that is loaded from and saved to a UTF-8 text file with
 * one engine per line, and hands out keyword URLs from the enabled engines one at a time.
 * FileWithEngines must be set before Init, Load or Save, and Init only checks that the file
 * exists. GetNextUrl walks the list from an index the caller holds, so successive calls step
 * through the enabled engines in file order.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Engine.MultiThreading.WebScraper.Search;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class SearchEngines
    {
        #region Members

        /// <summary>
        /// File with all details about search engines
        /// </summary>
        public const string FileNameWithEngines = "SearchEngines.txt";

        /// <summary>
        /// Collection of search engines
        /// </summary>
        private List<SearchEngine> items = new List<SearchEngine>();

        /// <summary>
        /// Collection of search engines
        /// </summary>
        public List<SearchEngine> Items
        {
            get
            {
                return items;
            }
        }
        
        /// <summary>
        /// Path and name of file
        /// </summary>
        public string FileWithEngines = string.Empty;
        #endregion

        /// <summary>
        /// Static ctr
        /// </summary>
        static SearchEngines()
        {
            LicenseManager.Validate(typeof(SearchEngines));
        }

        /// <summary>
        /// Ctr
        /// </summary>
        public SearchEngines()
        {
        }

        /// <summary>
        /// Initialize buffers
        /// </summary>
        public void Init()
        {
            // File exits
            if (!File.Exists(FileWithEngines))
            {
                // Throws when the file is missing; nothing is read here.
                throw new Exception("The file dos not exist:" + Environment.NewLine + FileWithEngines);
            }
        }

        /// <summary>
        /// Load search engines from file
        /// </summary>
        public void Load()
        {
            // The list is cleared first, so a read error part way through leaves only the engines
            // parsed so far; lines that SearchEngine.Parse rejects are skipped without notice.
            items.Clear();

            // Open
            using (StreamReader sr = new StreamReader(FileWithEngines, Encoding.UTF8))
            {
                // Read
                string rowText;
                while ((rowText = sr.ReadLine()) != null)
                {
                    SearchEngine engine = new SearchEngine();
                    // Parse 
                    if (engine.Parse(rowText))
                    {
                        // Add
                        items.Add(engine);
                    }
                }
            }
        }

        /// <summary>
        /// Save search engines from file
        /// </summary>
        public void Save()
        {
            if (File.Exists(FileWithEngines))
            {
                // The file is deleted and rewritten whole from ToString.
                File.Delete(FileWithEngines);
            }

            using (StreamWriter sw = new StreamWriter(FileWithEngines, false, Encoding.UTF8))
            {
                sw.Write(this.ToString());
            }
        }

        /// <summary>
        /// Get url with keywords and url index that is enabled
        /// </summary>
        /// <param name="previousUrlIndex">Previous available url index</param>
        /// <param name="keyword">Keyword</param>
        /// <param name="urlIndex">Url index</param>
        /// <returns>Enabled url</returns>
        public string[] GetNextUrl(int previousUrlIndex, string keyword, out int urlIndex)
        {
            List<string> urls = new List<string>();

            urlIndex = previousUrlIndex;
            // Passing -1 starts from the first engine, and once previousUrlIndex is the last index
            // the result is empty; with an empty list, -1 is already the last index.
            if (previousUrlIndex == items.Count - 1)
                return urls.ToArray();

            int i = previousUrlIndex + 1;

            // With three engines and the second disabled: from -1, the first engine's URL is
            // returned with index 0; from 0, the disabled engine is skipped and the third is
            // returned with index 2; from 2, the result is empty. At most one URL is returned.
            while (i < items.Count)
            {
                SearchEngine engine = items[i];
                if (engine.IsEnabled == false)
                {
                    i = i + 1;
                    continue;
                }

                urls.Add(engine.GetUrlWithKeywords(keyword));
                urlIndex = i;
                break;
            }

            // If no enabled engine follows, urlIndex jumps to the last index so that the next call
            // returns empty at once.
            if (urls.Count == 0)
            {
                urlIndex = items.Count - 1;
            }

            return urls.ToArray();
        }

        /// <summary>
        /// Get text of engines
        /// </summary>
        /// <returns>File text</returns>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (SearchEngine engine in items)
            {
                // AppendLine ends each engine with Environment.NewLine, which Load splits again
                // with ReadLine.
                text.AppendLine(engine.ToString());
            }
            return text.ToString();
        }
    }
}

/*
 * Reads a large text file in pages of up to 1000 non-blank lines, starting at a byte offset the
 * caller keeps, so lines can be handed out one by one without loading the whole file. ReadLineAt
 * serves lines from the current page; when it reaches the last one, it loads the next page from
 * the caller's offset, and it returns an empty string at the end of the file.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LineReader
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    internal class LineFileCache
    {
        private List<string> lines = new List<string>();

        /// <summary>
        /// Path and name of file
        /// </summary>
        public string FilePath = string.Empty;

        /// <summary>
        /// Load text file lines by page
        /// </summary>
        private int pageSize = 1000;

        private object lockObject = new object();

        /// <summary>
        /// Static ctr
        /// </summary>
        static LineFileCache()
        {
            LicenseManager.Validate(typeof(LineFileCache));
        }

        /// <summary>
        /// Ctr
        /// </summary>
        public LineFileCache()
        {
        }

        /// <summary>
        /// Initialize buffers
        /// </summary>
        public void ValidateFileExists()
        {
            // File exits
            if (!File.Exists(FilePath))
            {
                throw new Exception("The file dos not exist:" + Environment.NewLine + FilePath);
            }
        }

        /// <summary>
        /// Replaces the page with lines read from the given byte offset, and advances the offset
        /// past every line read, blank ones included, so it ends just after the last line taken.
        /// From offset 0 it also counts a UTF-8 byte-order mark, which the reader skips.
        /// </summary>
        public void LoadLinesFrom(ref long cursorStreamPossition)
        {
            lines.Clear();

            using (StreamReader sr = new StreamReader(FilePath, Encoding.UTF8))
            using (FileStream endings = File.OpenRead(FilePath))
            {
                sr.BaseStream.Seek(cursorStreamPossition, System.IO.SeekOrigin.Begin);
                if (cursorStreamPossition == 0 && endings.ReadByte() == 0xEF && endings.ReadByte() == 0xBB && endings.ReadByte() == 0xBF)
                    cursorStreamPossition = 3;

                // Read
                string rowText;
                while ((rowText = sr.ReadLine()) != null)
                {
                    // Each line counts its UTF-8 bytes plus its ending as the file has it: 2 for
                    // CR LF, 1 for LF or CR, none for a last line without one.
                    cursorStreamPossition = cursorStreamPossition + Encoding.UTF8.GetByteCount(rowText);
                    endings.Seek(cursorStreamPossition, SeekOrigin.Begin);
                    int ending = endings.ReadByte();
                    cursorStreamPossition = cursorStreamPossition + (ending == '\r' && endings.ReadByte() == '\n' ? 2 : ending < 0 ? 0 : 1);

                    if (rowText.Trim() == string.Empty)
                        continue;

                    // Add
                    lines.Add(rowText);

                    // Break
                    if (lines.Count >= pageSize)
                        break;
                }
            }
        }

        /// <summary>
        /// The lock makes the last-line check, the page reload and the read one step for concurrent
        /// callers.
        /// </summary>
        public string ReadLineAt(int currentIndex, out int nextIndex, ref long cursorStreamPossition, ref long directCursorWriterPossition)
        {
            lock (lockObject)
            {
                string value = string.Empty;
                nextIndex = currentIndex;

                // Load one more page
                if (currentIndex == this.lines.Count - 1)
                {
                    // On the last line of the page, or on the first call with index -1 and an
                    // empty page, the old offset is kept in cursorStreamPossition as the start of
                    // the new page, and directCursorWriterPossition moves to the page's end.
                    cursorStreamPossition = directCursorWriterPossition;
                    LoadLinesFrom(ref directCursorWriterPossition);
                    if (lines.Count > 0)
                    {
                        // Setting -1 makes the line returned below the first line of the new page.
                        currentIndex = -1;
                    }
                    else
                    {
                        // With no more lines, an empty string is returned and nextIndex stays at
                        // the given index.
                        return value;
                    }                    
                }
                nextIndex = currentIndex + 1;

                value = lines[nextIndex];
                return value;
            }
        }
    }
}

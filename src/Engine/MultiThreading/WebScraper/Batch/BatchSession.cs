/*
 * Describes one saved batch session by its group, its file path, and a display name taken from the
 * file name without its extension.
 */
using System;
using System.IO;


namespace Engine.MultiThreading.WebScraper.Batch
{
    [System.ComponentModel.LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class BatchSession
    {
        private string fileName = string.Empty;
        private string group = string.Empty;
        private string name = string.Empty;

        /// <summary>
        /// StartedOn is a plain public field that stays empty until a caller sets it.
        /// </summary>
        public string StartedOn = string.Empty;

        public string FileName { get { return fileName; } }
        public string Group { get { return group; } }
        public string Name { get { return name; } }

        static BatchSession()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(BatchSession));
        }

        public BatchSession(string group, string fileName)
        {
            this.group = group;
            this.fileName = fileName;
            // FileInfo throws on a null or empty path, but the file does not have to exist. For
            // example, "C:\Jobs\Daily.xml" gives the name "Daily", and "Daily" with no extension
            // stays "Daily".
            FileInfo batchFile = new FileInfo(fileName);            
            this.name = string.IsNullOrEmpty(batchFile.Extension) ? batchFile.Name : batchFile.Name.Replace(batchFile.Extension, "");
        }
    }
}

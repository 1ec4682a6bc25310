/*
 * Exports stored result tables whose files were created within a date range into files in a
 * results folder. For each qualifying data file in the storage folder, it opens a
 * ResultsStorableDataTable keyed by that file's name and exports it under a name that starts with
 * the file's creation stamp. It then deletes any output that came out empty.
 */
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class DataRecoverer
    {
        public string ExtendedStorageFolder { get; private set; }
        public string ResultsFolder { get; private set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        static DataRecoverer()
        {
            LicenseManager.Validate(typeof(DataRecoverer));
        }

        public DataRecoverer(string extendedStorageFolder, string resultsFolder, DateTime fromDate, DateTime toDate)
        {
            FromDate = fromDate;
            ToDate = toDate;
            // A trailing directory separator is added when missing, so "store" and "store\" both
            // become "store\" (with "/" on Linux).
            ExtendedStorageFolder = extendedStorageFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? extendedStorageFolder : extendedStorageFolder + Path.DirectorySeparatorChar;
            ResultsFolder = resultsFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? resultsFolder : resultsFolder + Path.DirectorySeparatorChar;           
        }

        public void ExtractData()
        {
            if (WebScraperEngine.IsDisposing)
                return;

            DirectoryInfo di = new DirectoryInfo(ExtendedStorageFolder);
            foreach (var file in di.GetFiles())
            {
                string fileName = file.FullName;
                string dateTime = TaskUtils.DateTimeToNormalizeString(file.CreationTime);

                // The range is half-open: a file created exactly at FromDate is included and one
                // created exactly at ToDate is not, so back-to-back ranges never export a file
                // twice.
                if (file.CreationTime >= FromDate && file.CreationTime < ToDate)
                {
                    // Only names containing ".dat" qualify, minus those ending in "_cache.dat" or
                    // in "s_4x4.dat", the text sizeof(int) produces; the folders above do not count.
                    if (file.Name.Contains(".dat") && !fileName.EndsWith("_cache.dat") && !fileName.EndsWith("s_" + sizeof(int) + "x" + sizeof(int) + ".dat"))
                    {
                        string uid = file.Name;
                        using (ResultsStorableDataTable rsdt_Tree_Complete = new ResultsStorableDataTable())
                        {
                            rsdt_Tree_Complete.ForcedStorageFolder = ExtendedStorageFolder;
                            rsdt_Tree_Complete.ListUniqueID = uid;
                            // Init runs after the folder and unique id are set, and the streams
                            // open before Export; the using block disposes the table after each
                            // file.
                            rsdt_Tree_Complete.Init();
                            rsdt_Tree_Complete.OpenStreams();

                            string fileName_Complete_Tree = Path.Combine(ResultsFolder, string.Format("{0} {1}", dateTime, uid));
                            string fileName_Urls = Path.Combine(ResultsFolder, string.Format("{0} {1} Urls.txt", dateTime, uid));

                            rsdt_Tree_Complete.Export(fileName_Complete_Tree, false);

                            // Either output file is removed if it exists but has zero length, so
                            // an empty export leaves no file behind.
                            string[] empty_file_s = new string[] { fileName_Complete_Tree, fileName_Urls };
                            foreach (var empty_file in empty_file_s)
                            {
                                FileInfo fi_empty = new FileInfo(empty_file);

                                if (fi_empty.Exists && fi_empty.Length == 0)
                                {
                                    File.Delete(fi_empty.FullName);
                                }
                            }                            
                        }
                    }
                }
            }

        }
    }
}

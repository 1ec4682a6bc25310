/*
 * Keeps one process-wide list of batch sessions, built from the files inside each group subfolder
 * of the engine's batch folder. It drives the running of sessions through events and does not run
 * them itself. Start or Next picks a session, stamps its start time, creates its results folder
 * and then raises OnNextSessionMustStarted for a listener to do the work. AppendToResultFile
 * writes into the folder that Next prepared. All state is static, so every caller shares the same
 * list, running flag and current session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.ComponentModel;
using Engine.MultiThreading.WebScraper.Batch;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public static class BatchSessions
    {
        static int _batchIterator = 0;
        
        static List<BatchSession> _innerList = new List<BatchSession>();
        public static List<BatchSession> Items { get { return _innerList; } }

        static bool _isRunning = false;
        public static bool IsRunning { get { return _isRunning; } }
        
        static string filter = string.Empty;
        /// <summary>
        /// Stored trimmed and upper-cased, so " shop " becomes "SHOP"; Load passes it on when
        /// deciding which files to list.
        /// </summary>
        public static string Filter { get { return filter; } set { filter = value.Trim().ToUpper(); } }

        static BatchSession _currentSession = null;
        public static BatchSession CurrentSession { get { return _currentSession; } }

        static string _currentSessionResultsFolderName = string.Empty;
        public static string CurrentSessionResultsFolderName { get { return _currentSessionResultsFolderName; } }

        public static event EventHandler OnSessionAdded;
        public static event EventHandler OnStopped;
        public static event EventHandler OnNextSessionMustStarted;

        /// <summary>
        /// The license check runs once, on first use of the type, so a refused license surfaces as
        /// a type-initialization exception from whatever member was touched first.
        /// </summary>
        static BatchSessions()
        {
            LicenseManager.Validate(typeof(BatchSessions));
        }

        public static void Load()
        {
            // Without the persistent setting table nothing is reloaded, and the current list is
            // kept as it was.
            if (SessionSettingTable.PersistentTable == null) return;
            
            _innerList.Clear();
                        
            string[] groupFolders = Directory.GetDirectories(WebScraperEngine.BatchFolder);
            foreach (var group in groupFolders)
            {
                string[] baseFiles = Directory.GetFiles(group);
                string groupName = new DirectoryInfo(group).Name;
                foreach (var base_wse in baseFiles)
                {
                    // Every file directly inside a group folder becomes a session when the group
                    // or file name matches Filter; nested subfolders are not scanned because only
                    // GetFiles is used.
                    if (EngineUtils.IsGroupOrNameMatchToValue(groupName, new FileInfo(base_wse).Name, Filter))
                    {
                        BatchSession new_bch = new BatchSession(groupName, base_wse);
                        _innerList.Add(new_bch);
                    }
                }
            }
        }

        public static void DeleteSession(BatchSession batchSession)
        {
            // The file is deleted before the session leaves the list, so if the deletion throws,
            // the entry stays listed.
            File.Delete(batchSession.FileName);
            _innerList.Remove(batchSession);
        }

        public static void AddBatchSession(string group, string fileName)
        {
            BatchSession new_bch = new BatchSession(group, fileName);
            _innerList.Add(new_bch);
            if (OnSessionAdded != null)
            {
                OnSessionAdded(new_bch, null);
            }            
        }

        public static void Start()
        {
            _batchIterator = 0;
            // Next only selects a session while this flag is set; Stop clears it.
            _isRunning = true;
            Next();
        }

        public static void Stop()
        {
            _isRunning = false;
            _currentSession = null;
            _currentSessionResultsFolderName = string.Empty;
            if (OnStopped != null)
            {
                OnStopped(null, null);
            }
        }

        public static void Next()
        {
            if (WebScraperEngine.IsDisposing) return;

            if (_isRunning && _batchIterator < _innerList.Count)
            {
                // Takes the entries in list order, one a call, without removing them.
                _currentSession = _innerList[_batchIterator];
                _currentSession.StartedOn = TaskUtils.DateTimeToNormalizeString(DateTime.Now);
                
                // Results go to the group's batch folder, then the results folder name, then the
                // safe session name; CreateDirectory does nothing for folders that already exist.
                string resultsFolder = Path.Combine(WebScraperEngine.GetBatchFolderIncludeSessionGroup(_currentSession.Group), WSEResources.ResultsFolderName);
                Directory.CreateDirectory(resultsFolder);
                _currentSessionResultsFolderName = Path.Combine(resultsFolder, EngineUtils.GetSafeFileName(_currentSession.Name));
                Directory.CreateDirectory(_currentSessionResultsFolderName);

                _batchIterator++;
            }
            else
            {
                _currentSession = null;
            }
            // Raised in both branches: a null sender tells listeners that no session is left or
            // the batch is not running.
            if (OnNextSessionMustStarted != null)
            {
                OnNextSessionMustStarted(_currentSession, null);
            }         
        }

        /// <summary>
        /// Raises the same event for any given session without changing IsRunning, CurrentSession
        /// or the results folder, which keep the values left by the last Next or Stop.
        /// </summary>
        public static void StartSession(BatchSession session)
        {
            if (OnNextSessionMustStarted != null)
            {
                OnNextSessionMustStarted(session, null);
            }
        }

        public static void AppendToResultFile(string resultName, string stringLines)
        {
            if (WebScraperEngine.IsDisposing) return;

            try
            {
                // The name joins the session's start stamp and the result name, so each run gets
                // its own files and repeated calls with one name append to one file; with no
                // current session the exception is logged, not thrown.
                string resFile = Path.Combine(_currentSessionResultsFolderName, EngineUtils.GetSafeFileName(_currentSession.StartedOn + "_" + resultName) + ".txt");
                using (FileStream fs = new FileStream(resFile, FileMode.Append, FileAccess.Write, FileShare.Delete))
                {
                    // convert string to byte[], 
                    // beacause the the method "write" cannot be used for string 
                    // in the .NET Compact Framework 1.0.
                    byte[] uni = System.Text.Encoding.Unicode.GetBytes(stringLines);
                    // The bytes appended are UTF-8 without a byte-order mark; while the stream is
                    // open, other handles may only delete the file.
                    byte[] ascii = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.UTF8, uni);

                    fs.Write(ascii, 0, ascii.Length);
                }
            }
            catch (Exception ex)
            {
                TaskLog.Exception(ex);
            }
        }
    }
}

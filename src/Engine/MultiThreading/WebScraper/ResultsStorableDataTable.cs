/*
 * Stores scraped result rows in a disk-backed StorableDataTable and, when IsEnabledHashList is on,
 * keeps a StorableHashList beside it that maps item hashes to row ids for duplicate checks and
 * removal. Every table starts with the item index and parent item index as its first two columns,
 * and SetRowValues fills any later columns in order from a list of values. IsEnabledHashList must
 * be set before Init, because Init prepares the hash list only when the flag is on. Rows are
 * written to the end of the file by AddItem or SaveDataRow and read back a range at a time through
 * Load, Rows and GetItemByKey. Only the Filter setter and IsAlreadyLoadedRows take the lock.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using Engine.MultiThreading.Storage;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.WebScraper
{

    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class ResultsStorableDataTable : IDisposable
    {
        #region Members

        /// <summary>
        /// Simple rows storage
        /// </summary>
        private StorableDataTable dataTable = null;

        /// <summary>
        /// Global flag to enable/disable hash list
        /// </summary>
        public bool IsEnabledHashList = false;
        /// <summary>
        /// This list is used to store local hashes 
        /// </summary>        
        private StorableHashList hashList = new StorableHashList();

        /// <summary>
        /// Lock
        /// </summary>
        private object lockObject = new Object();

        /// <summary>
        /// Unique name for list
        /// </summary>
        public string ListUniqueID
        {
            get
            {
                return dataTable.UniqueID;
            }
            set
            {
                dataTable.UniqueID = value;
            }
        }

        /// <summary>
        /// Total items in list
        /// </summary>
        public int ItemsCount
        {
            get
            {
                // After Dispose, this returns 0 instead of throwing, unlike the other members,
                // which all use dataTable directly.
                if (dataTable == null)
                    return 0;

                return dataTable.TotalItemsCount;
            }
        }

        /// <summary>
        /// Row collection
        /// </summary>
        public DataRowCollection Rows
        {
            get
            {
                return dataTable.Rows;
            }
        }

        /// <summary>
        /// Column collection
        /// </summary>
        public DataColumnCollection Columns
        {
            get
            {
                return dataTable.Columns;
            }
        }

        /// <summary>
        /// Filter rows by condition
        /// </summary>
        public string Filter
        {
            set
            {
                // Shares lockObject with IsAlreadyLoadedRows, so a filter change and a
                // loaded-range check never interleave; Load itself takes no lock.
                lock (lockObject)
                    dataTable.Filter = value;
            }
        }

        /// <summary>
        /// Table
        /// </summary>
        public DataTable Table
        {
            get
            {
                return dataTable.Table;
            }
        }

        /// <summary>
        /// Root storage folder
        /// </summary>
        public string ForcedStorageFolder
        {
            set
            {
                dataTable.ForcedStorageFolder = value;
            }
        }

        #endregion

        /// <summary>
        /// Static ctr
        /// </summary>
        static ResultsStorableDataTable()
        {
            // Runs once, before the first instance or static member is used; if licence validation
            // throws here, the type cannot be used at all.
            LicenseManager.Validate(typeof(ResultsStorableDataTable));
        }

        /// <summary>
        /// Ctr
        /// </summary>
        public ResultsStorableDataTable()
        {
            // The two fixed columns added next sit at positions 0 and 1, which SetRowValues relies
            // on when it fills those two and shifts every caller value up by two.
            dataTable = new StorableDataTable();

            // Column "Item Index"
            this.AddColumn(Consts.ColumnNameItemIndex, Consts.ColumnNameItemIndex);

            // Column "Parent item index"
            this.AddColumn(Consts.ColumnNameParentItemIndex, Consts.ColumnNameParentItemIndex);
        }

        /// <summary>
        /// Initialize the table structure
        /// </summary>
        public void Init()
        {
            dataTable.UniqueID = this.ListUniqueID;

            dataTable.Init();

            // Init hash list in case it is enabled
            if (this.IsEnabledHashList)
            {
                // The hash list takes the same id as the table, so both stores are set up under
                // one name.
                hashList.UniqueID = this.ListUniqueID;
                hashList.Init();
            }
        }

        /// <summary>
        /// Add column
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <param name="columnCaption">Column caption</param>
        /// <returns>Added column</returns>
        public DataColumn AddColumn(string columnName, string columnCaption)
        {
            DataColumn res = dataTable.AddColumn(columnName, columnCaption);

            // Parent index columns, under either name, are typed as int so that SetRowValues
            // parses their values; every other column keeps the type StorableDataTable.AddColumn
            // gave it.
            if (columnName == Consts.ColumnNameParentItemIndex || columnName == Consts.ColumnNameParentItemIndexShort)
            {
                res.DataType = typeof(int);
            }

            return res;
        }

        /// <summary>
        /// Add to the end of the list new item
        /// </summary>
        /// <param name="key">Item key</param>
        /// <param name="parentItemIndex">Parent item index</param>
        /// <param name="values">Values</param>
        /// <returns>Table item index of new item</returns>
        public int AddItem(string key, string parentItemIndex, List<string> values)
        {
            int result = 0;

            try
            {
                DataRow itemRow = dataTable.NewRow();

                // An empty parent index is stored as Consts.ParentItemIndexAsRootProcess;
                // SaveDataRow does not make this substitution.
                if (parentItemIndex == string.Empty)
                    parentItemIndex = Consts.ParentItemIndexAsRootProcess;

                SetRowValues(itemRow, key, parentItemIndex, values);

                // The table index returned by the append becomes the method's result.
                result = dataTable.AppendRowToEndOfFile(itemRow);

                // The row only carries values for the write, so its pending edit is cancelled and
                // the reference dropped after AppendRowToEndOfFile returns.
                itemRow.CancelEdit();
                itemRow = null;
            }
            catch (Exception exc)
            {
                // Any failure, including a value list longer than the column list, is logged and
                // the method returns 0.
                TaskLog.Exception(exc);
            }

            return result;
        }

        /// <summary>
        /// Remove item by hash value        
        /// </summary>
        /// <param name="hashValue">Hash value</param>
        public void RemoveItem(string hashValue)
        {
            // Nothing is removed when the lookup gives an empty string; any other value is parsed
            // as the row index, and a parse or removal failure is only logged.
            string id = hashList.GetValueByHash(hashValue);
            if (id != string.Empty)
            {                
                try
                {
                    dataTable.RemoveRow(int.Parse(id));
                }
                catch (Exception exc)
                {
                    TaskLog.Exception(exc);
                }
            }
        }

        /// <summary>
        /// Add new hash value to the hash list (Unique values only)
        /// </summary>
        /// <param name="hashValue">Hash value</param>
        /// <param name="id">Added item ID</param>
        /// <returns>TRUE if hash is not exists (added new) otherwise FALSE</returns>
        public bool AddHashValueToHashList(string hashValue, out int id)
        {
            // Throws instead of adding, since Init prepares the hash list only when this flag is
            // on; the out id comes from StorableHashList.AddHash.
            if (IsEnabledHashList == false)
                throw new Exception("HashList is not enabled!!! Hashes are not created!");

            return hashList.AddHash(hashValue, out id);
        }

        /// <summary>
        /// Update hash
        /// </summary>
        public void UpdateHashValue(string hash, string value)
        {
            hashList.UpdateHashValue(hash, value);
        }

        /// <summary>
        /// Check if Hash value already exists in the hash list
        /// </summary>
        /// <param name="hashValue">Hash value</param>
        /// <returns>TRUE if exists otherwise FALSE</returns>
        public bool ContainsHash(string hashValue)
        {
            string id = string.Empty;
            // The id found for the hash is discarded; only whether the hash is present is
            // reported.
            return hashList.ContainsHash(hashValue, out id);
        }

        /// <summary>
        /// Open files streams
        /// </summary>
        public void OpenStreams()
        {
            dataTable.OpenStreamsIfNeed();
        }

        /// <summary>
        /// Check if selected rows already loaded in memory
        /// </summary>
        /// <param name="startRowIndex">Start row index</param>
        /// <param name="endRowIndex">End row index</param>
        /// <returns>TRUE if all items are already loaded into the table cache otherwise FALSE</returns>
        public bool IsAlreadyLoadedRows(int startRowIndex, int endRowIndex)
        {
            // True only when both bounds equal the range last loaded into the table, so a caller
            // can skip reloading the same page; an overlapping range or a sub-range still counts
            // as not loaded.
            lock (lockObject)
                return startRowIndex == dataTable.LoadedStartRowIndex && endRowIndex == dataTable.LoadedEndRowIndex;
        }

        /// <summary>
        /// Load rows from file
        /// </summary>
        /// <param name="startRowIndex">Start row index</param>
        /// <param name="endRowIndex">End row index</param>
        /// <param name="trimLength">Data trim length</param>
        /// <param name="shouldReplaceNonPrintableCharacters">Replace non-printable characters</param>
        public void Load(int startRowIndex, int endRowIndex, int trimLength, bool shouldReplaceNonPrintableCharacters)
        {
            dataTable.Load(startRowIndex,
                               endRowIndex,
                               trimLength,
                               shouldReplaceNonPrintableCharacters);
        }

        /// <summary>
        ///  Save data row
        /// </summary>
        /// <param name="key">Item key</param>
        /// <param name="parentItemIndex">Parent item index</param>
        /// <param name="values">Values</param>
        public void SaveDataRow(string key, string parentItemIndex, List<string> values)
        {
            // Does the same write as AddItem, but stores the parent index as given even when
            // empty, returns no row index, and lets any exception from SetRowValues or the append
            // reach the caller.
            DataRow itemRow = dataTable.NewRow();

            SetRowValues(itemRow, key, parentItemIndex, values);

            dataTable.AppendRowToEndOfFile(itemRow);

            itemRow.CancelEdit();
            itemRow = null;
        }

        /// <summary>
        /// Close files streams
        /// </summary>
        public void CloseStreams()
        {
            // Dispose closes the hash list as well.
            hashList.Close();
            dataTable.CloseStreams();
        }

        /// <summary>
        /// Get item by index
        /// </summary>
        /// <param name="itemIndex">Item index</param>
        /// <returns>Item values</returns>
        public Dictionary<string, string> GetItemByIndex(int itemIndex)
        {
            return dataTable.GetItemFromFileByIndex(itemIndex);
        }

        /// <summary>
        /// Get item by key
        /// </summary>
        /// <param name="itemKey">Item key</param>
        /// <returns>Item values</returns>
        public Dictionary<string, string> GetItemByKey(string itemKey)
        {
            Dictionary<string, string> result = null;

            // Returns null at once for an empty table, and also when no row matches.
            int overallCount = dataTable.TotalItemsCount;
            if (overallCount == 0)
            {
                return result;
            }

            // Is not throttled
            int maximumItemsOnPageForThisProcess = 4096;

            int startRowIndex = 0;
            // Pages are walked with a step of 4096. For 10000 items, the loads are 0–4096, then
            // 4097–8193, then 8194–12290, which passes the count, so the end is clamped to 9999
            // and the loop stops after that page.
            int endRowIndex = startRowIndex + maximumItemsOnPageForThisProcess;

            bool finished = false;
            while (!finished)
            {
                if (endRowIndex > overallCount)
                {
                    finished = true;
                    endRowIndex = overallCount - 1;
                }

                // The check covers an exact fit: with 4096 items, the second pass clamps the end
                // to 4095, which is below the start of 4097, so nothing more is loaded and the
                // loop ends. Each page goes into the same dataTable that Rows, Table and
                // IsAlreadyLoadedRows read from.
                if (endRowIndex >= startRowIndex)
                {

                    // Load items from disk to result cache
                    dataTable.Load(startRowIndex, endRowIndex, 65536, false);

                    // Do the loop
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        // The match is on the item index column's text, and the first matching row
                        // wins; reading ColumnNameItem requires that column to exist, as
                        // CreateDefaultObject adds it.
                        if (dataRow[Consts.ColumnNameItemIndex].ToString()==itemKey)
                        {
                            result = new Dictionary<string, string>();
                            result.Add(Consts.ColumnNameItemIndex, dataRow[Consts.ColumnNameItemIndex].ToString());
                            result.Add(Consts.ColumnNameParentItemIndex, dataRow[Consts.ColumnNameParentItemIndex].ToString());
                            result.Add(Consts.ColumnNameItem, dataRow[Consts.ColumnNameItem].ToString());

                            // Setting finished as well as breaking ends the outer while loop after
                            // this page.
                            finished = true;
                            break;
                        }
                    }

                    startRowIndex = endRowIndex + 1;
                    endRowIndex = startRowIndex + maximumItemsOnPageForThisProcess;
                }
            }

            return result;
        }

        /// <summary>Exports the results.</summary>
        /// <param name="fileName">String, contains file name</param>
        /// <param name="isExportWithParent">Shows whether to export with parents or not</param>
        public void Export(string fileName, bool isExportWithParent)
        {
            // The stored setting is an int cast to the encoding enum; only the UTF8 value turns on
            // UTF-8 output, and every other value passes false.
            Consts.ResultCSVEncoding csvEncoding = (Consts.ResultCSVEncoding)Properties.Settings.Default.ResultCSVEncoding;
            dataTable.ExportToFile(fileName, csvEncoding == Consts.ResultCSVEncoding.UTF8, isExportWithParent);
        }

        /// <summary>
        /// Create default object for this class
        /// </summary>
        /// <returns>Default results storage</returns>
        public static ResultsStorableDataTable CreateDefaultObject()
        {
            ResultsStorableDataTable results = new ResultsStorableDataTable();

            // The item column lands at position 2, the first slot SetRowValues fills from the
            // caller's values, and the hash list is switched on here so that a later Init prepares
            // it.
            results.AddColumn(Consts.ColumnNameItem, Consts.ColumnNameItem);

            results.IsEnabledHashList = true;

            return results;
        }

        private void SetRowValues(DataRow row, string itemIndex, string parentItemIndex, List<string> values)
        {
            // Assign as non-string
            row[dataTable.Columns[0].ColumnName] = itemIndex;
            // Column 1 is the int-typed parent index column, so the text given here must convert
            // to an int when the DataRow stores it.
            row[dataTable.Columns[1].ColumnName] = parentItemIndex;

            for (int i = 0; i < values.Count; i++)
            {
                // values[i] belongs to column i + 2. Int columns get the parsed number, so "7" is
                // stored as 7, and all other columns get the text unchanged.
                if (dataTable.Columns[i + 2].DataType != typeof(int))
                {
                    row[i + 2] = values[i];
                }
                else
                {
                    try
                    {
                        row[i + 2] = int.Parse(values[i]);
                    }
                    catch (Exception exc)
                    {
                        // When a value does not parse, the int column is left empty and the
                        // parse error is logged.
                        row[i + 2] = DBNull.Value;
                        TaskLog.Exception(exc);
                    }
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Afterwards dataTable is null: ItemsCount returns 0, every other table member throws,
            // and a second Dispose does nothing.
            if (dataTable != null)
            {
                hashList.Close();
                dataTable.Dispose();

                dataTable = null;
            }
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace Engine.MultiThreading.Storage
{
    /// <summary>
    /// A DataTable whose rows are appended to "&lt;UniqueID&gt;.dat" in the storage folder; only the
    /// window of rows that Load reads is held in Rows. Each row is stored as a live flag and its
    /// column name/value pairs, so a file opened again brings its columns back. A removed row keeps
    /// its index (the one AppendRowToEndOfFile returned) and is skipped; Load, TotalItemsCount and
    /// GetItemFromFileByIndex count the rows not removed.
    /// </summary>
    public class StorableDataTable : IDisposable
    {
        private DataTable table = new DataTable();
        private string filter = string.Empty;
        private string storageFolder = Path.GetTempPath();
        private FileStream stream = null;
        private BinaryReader reader = null;
        private BinaryWriter writer = null;
        private List<long> rowOffsets = new List<long>();
        private List<long> liveOffsets = new List<long>();
        private object lockObject = new object();

        public string UniqueID { get; set; }

        public int LoadedStartRowIndex { get; private set; } = -1;

        public int LoadedEndRowIndex { get; private set; } = -1;

        public int TotalItemsCount
        {
            get { return liveOffsets.Count; }
        }

        public DataRowCollection Rows
        {
            get { return table.Rows; }
        }

        public DataColumnCollection Columns
        {
            get { return table.Columns; }
        }

        public DataTable Table
        {
            get { return table; }
        }

        /// <summary>
        /// A DataTable.Select expression that Load applies to the rows it reads; setting it makes
        /// the loaded window out of date.
        /// </summary>
        public string Filter
        {
            set
            {
                filter = value;
                LoadedStartRowIndex = LoadedEndRowIndex = -1;
            }
        }

        public string ForcedStorageFolder
        {
            set { storageFolder = value; }
        }

        private string FileName
        {
            get { return Path.Combine(storageFolder, UniqueID.EndsWith(".dat") ? UniqueID : UniqueID + ".dat"); }
        }

        /// <summary>
        /// Gives the table a unique id when it has none and opens its file.
        /// </summary>
        public void Init()
        {
            if (string.IsNullOrEmpty(UniqueID))
                UniqueID = TaskUtils.GenerateUniqueName();

            Directory.CreateDirectory(storageFolder);
            OpenStreamsIfNeed();
        }

        public DataColumn AddColumn(string columnName, string columnCaption)
        {
            DataColumn column = table.Columns.Add(columnName, typeof(string));
            column.Caption = columnCaption;
            return column;
        }

        public DataRow NewRow()
        {
            return table.NewRow();
        }

        /// <summary>
        /// Opens the file when it is closed and reads the offsets of its rows and the columns the
        /// table lacks.
        /// </summary>
        public void OpenStreamsIfNeed()
        {
            lock (lockObject)
            {
                if (stream != null)
                    return;

                stream = new FileStream(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                reader = new BinaryReader(stream, Encoding.UTF8);
                writer = new BinaryWriter(stream, Encoding.UTF8);
                rowOffsets.Clear();
                liveOffsets.Clear();
                while (stream.Position < stream.Length)
                {
                    long offset = stream.Position;
                    bool live;
                    foreach (string name in ReadRow(offset, out live).Keys)
                    {
                        if (!table.Columns.Contains(name))
                            AddColumn(name, name);
                    }
                    rowOffsets.Add(live ? offset : -1);
                    if (live)
                        liveOffsets.Add(offset);
                }
            }
        }

        public void CloseStreams()
        {
            lock (lockObject)
            {
                if (stream != null)
                    stream.Close();
                stream = null;
            }
        }

        /// <summary>
        /// Writes the row at the end of the file.
        /// </summary>
        /// <returns>The row's index, which RemoveRow takes</returns>
        public int AppendRowToEndOfFile(DataRow row)
        {
            OpenStreamsIfNeed();
            lock (lockObject)
            {
                long offset = stream.Seek(0, SeekOrigin.End);
                writer.Write(true);
                writer.Write(table.Columns.Count);
                foreach (DataColumn column in table.Columns)
                {
                    writer.Write(column.ColumnName);
                    writer.Write(row[column].ToString());
                }
                writer.Flush();
                rowOffsets.Add(offset);
                liveOffsets.Add(offset);
                return rowOffsets.Count - 1;
            }
        }

        /// <summary>
        /// Marks the row with this index (from AppendRowToEndOfFile) as removed in the file.
        /// </summary>
        public void RemoveRow(int rowIndex)
        {
            OpenStreamsIfNeed();
            lock (lockObject)
            {
                long offset = rowOffsets[rowIndex];
                if (offset < 0)
                    return;

                stream.Seek(offset, SeekOrigin.Begin);
                writer.Write(false);
                writer.Flush();
                rowOffsets[rowIndex] = -1;
                liveOffsets.Remove(offset);
                LoadedStartRowIndex = LoadedEndRowIndex = -1;
            }
        }

        /// <summary>
        /// Replaces Rows with the rows from startRowIndex to endRowIndex that Filter keeps. Text
        /// longer than trimLength (when above 0) is cut, and control characters become spaces when
        /// replaceNonPrintable is set.
        /// </summary>
        public void Load(int startRowIndex, int endRowIndex, int trimLength, bool replaceNonPrintable)
        {
            OpenStreamsIfNeed();
            lock (lockObject)
            {
                table.Rows.Clear();
                for (int i = startRowIndex; i <= endRowIndex && i < liveOffsets.Count; i++)
                {
                    bool live;
                    DataRow row = table.NewRow();
                    foreach (KeyValuePair<string, string> pair in ReadRow(liveOffsets[i], out live))
                    {
                        DataColumn column = table.Columns[pair.Key];
                        string value = pair.Value;
                        if (column.DataType != typeof(string))
                        {
                            row[column] = value.Length == 0 ? (object)DBNull.Value : value;
                            continue;
                        }
                        if (trimLength > 0 && value.Length > trimLength)
                            value = value.Substring(0, trimLength);
                        if (replaceNonPrintable)
                        {
                            char[] chars = value.ToCharArray();
                            for (int c = 0; c < chars.Length; c++)
                            {
                                if (char.IsControl(chars[c]))
                                    chars[c] = ' ';
                            }
                            value = new string(chars);
                        }
                        row[column] = value;
                    }
                    table.Rows.Add(row);
                }

                if (!string.IsNullOrEmpty(filter))
                {
                    List<DataRow> kept = new List<DataRow>(table.Select(filter));
                    for (int i = table.Rows.Count - 1; i >= 0; i--)
                    {
                        if (!kept.Contains(table.Rows[i]))
                            table.Rows.RemoveAt(i);
                    }
                }

                LoadedStartRowIndex = startRowIndex;
                LoadedEndRowIndex = endRowIndex;
            }
        }

        /// <summary>
        /// The stored values of the row at this position, by column name; null when there is none.
        /// </summary>
        public Dictionary<string, string> GetItemFromFileByIndex(int index)
        {
            OpenStreamsIfNeed();
            lock (lockObject)
            {
                if (index < 0 || index >= liveOffsets.Count)
                    return null;

                bool live;
                return ReadRow(liveOffsets[index], out live);
            }
        }

        /// <summary>
        /// Writes the rows to a CSV file (UTF-8 or UTF-16), headed by the column captions; the
        /// parent item index column is left out unless withParent is set. No rows give an empty
        /// file.
        /// </summary>
        public void ExportToFile(string fileName, bool utf8, bool withParent)
        {
            OpenStreamsIfNeed();
            lock (lockObject)
            {
                using (FileStream output = new FileStream(fileName, FileMode.Create))
                {
                    if (liveOffsets.Count == 0)
                        return;

                    List<DataColumn> columns = new List<DataColumn>();
                    foreach (DataColumn column in table.Columns)
                    {
                        if (withParent || column.ColumnName != ServiceDataColumns.ParentItemIndexColumnName)
                            columns.Add(column);
                    }

                    using (StreamWriter csv = new StreamWriter(output, utf8 ? Encoding.UTF8 : Encoding.Unicode))
                    {
                        csv.WriteLine(string.Join(",", columns.ConvertAll(column => CsvField(column.Caption))));
                        foreach (long offset in liveOffsets)
                        {
                            bool live;
                            Dictionary<string, string> values = ReadRow(offset, out live);
                            csv.WriteLine(string.Join(",", columns.ConvertAll(column => CsvField(values.ContainsKey(column.ColumnName) ? values[column.ColumnName] : string.Empty))));
                        }
                    }
                }
            }
        }

        private static string CsvField(string value)
        {
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        private Dictionary<string, string> ReadRow(long offset, out bool live)
        {
            stream.Seek(offset, SeekOrigin.Begin);
            live = reader.ReadBoolean();
            int count = reader.ReadInt32();
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < count; i++)
            {
                string name = reader.ReadString();
                values[name] = reader.ReadString();
            }
            return values;
        }

        public void Dispose()
        {
            CloseStreams();
            table.Dispose();
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Text;
using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.Storage
{
    /// <summary>
    /// Unique hashes, each with an id (the order it was added in) and a value, kept in
    /// "&lt;UniqueID&gt;_hashes_4x4.dat" in the temporary folder, a name DataRecoverer passes over. Every
    /// add or update appends a (hash, value) record; Init reads them back, the last value winning.
    /// </summary>
    public class StorableHashList
    {
        private List<HashAndValue> items = new List<HashAndValue>();
        private Dictionary<string, int> ids = new Dictionary<string, int>();
        private BinaryWriter writer = null;
        private object lockObject = new object();

        public string UniqueID { get; set; }

        public void Init()
        {
            string fileName = Path.Combine(Path.GetTempPath(), UniqueID + "_hashes_4x4.dat");
            lock (lockObject)
            {
                items.Clear();
                ids.Clear();
                if (File.Exists(fileName))
                {
                    using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName), Encoding.UTF8))
                    {
                        while (reader.BaseStream.Position < reader.BaseStream.Length)
                            Set(reader.ReadString(), reader.ReadString());
                    }
                }
                writer = new BinaryWriter(new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.Read), Encoding.UTF8);
            }
        }

        /// <summary>
        /// Adds the hash unless it is there.
        /// </summary>
        /// <param name="id">The hash's id, also when it was there</param>
        /// <returns>TRUE if the hash was added</returns>
        public bool AddHash(string hash, out int id)
        {
            lock (lockObject)
            {
                if (ids.TryGetValue(hash, out id))
                    return false;

                id = Write(hash, string.Empty);
                return true;
            }
        }

        /// <summary>
        /// Sets the value of a hash that is in the list.
        /// </summary>
        public void UpdateHashValue(string hash, string value)
        {
            lock (lockObject)
            {
                if (ids.ContainsKey(hash))
                    Write(hash, value);
            }
        }

        /// <returns>The hash's value; an empty string when it is not there</returns>
        public string GetValueByHash(string hash)
        {
            string value;
            ContainsHash(hash, out value);
            return value;
        }

        public bool ContainsHash(string hash, out string value)
        {
            lock (lockObject)
            {
                int id;
                bool found = ids.TryGetValue(hash, out id);
                value = found ? items[id].Value : string.Empty;
                return found;
            }
        }

        public void Close()
        {
            lock (lockObject)
            {
                if (writer != null)
                    writer.Close();
                writer = null;
            }
        }

        private int Write(string hash, string value)
        {
            writer.Write(hash);
            writer.Write(value);
            writer.Flush();
            return Set(hash, value);
        }

        private int Set(string hash, string value)
        {
            int id;
            if (ids.TryGetValue(hash, out id))
            {
                items[id].Value = value;
                return id;
            }
            ids[hash] = items.Count;
            items.Add(new HashAndValue(hash, value));
            return items.Count - 1;
        }
    }
}

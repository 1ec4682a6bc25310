/*
 * Defines the task model that processors run: an abstract Task with names, shared Data and dispose
 * hooks, plus progress-info types, a string-keyed settings bag, a weak holder for the current
 * task, an abort exception, and XML save and load for any serializable type. Progress objects made
 * by Task.PrepareProgressInfo can be gathered in DispatcherProgressInfo.TaskProgressInfoList, and
 * ProgressInfoEventArgs carries that object to event handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;

namespace Engine.MultiThreading
{
    public class ActiveTask
    {
        /// <summary>
        /// Weak, so holding the current task here does not keep it from being garbage collected.
        /// </summary>
        WeakReference m_task;
        /// <summary>
        /// Returns null both when nothing was set and once the target has been collected; in the
        /// latter case the dead reference is dropped, so later reads skip the IsAlive check.
        /// Setting null still stores a WeakReference whose Target is null.
        /// </summary>
        public Task Task { get { if (m_task!=null){if (!m_task.IsAlive) { m_task = null; return null; } return (Task)m_task.Target;}else return null ; } set { m_task = new WeakReference(value); } }
        public ActiveTask(){m_task=null;}

    }
    public class TaskSettings
    {
        Dictionary<string, object> m_settings = new Dictionary<string, object>();
        public bool Contains(string name)
        {
            return m_settings.ContainsKey(name);
        }
        /// <summary>
        /// The setter overwrites an existing key by removing it and then adding it. The getter
        /// throws KeyNotFoundException for a missing name, so check Contains first.
        /// </summary>
        public object this[string name]
        {
            set
            {
                if (m_settings.ContainsKey(name))
                {
                    m_settings.Remove(name);
                }
                m_settings.Add(name, value);

            }
            get
            {
                return m_settings[name];
            }
		}

    }
    /// <summary>
    /// One unit of work that TaskProcessors execute in turn; Data carries what the stages share.
    /// </summary>
    public abstract class Task : IDisposable
    {
        protected object data;
        private string uniqueName;
        private string parentUniqueName;

        public Task(string uniqueName, string parentUniqueName)
        {
            this.uniqueName = uniqueName;
            this.parentUniqueName = parentUniqueName;
        }

        public string UniqueName { get { return uniqueName; } }
        public string ParentUniqueName { get { return parentUniqueName; } }
        public object Data { get { return data; } }

        /// <summary>
        /// The default returns an empty TaskProgressInfo; subclasses override it to report their
        /// own progress.
        /// </summary>
        public virtual TaskProgressInfo PrepareProgressInfo()
        {
            return new TaskProgressInfo();
        }

        public virtual void Close()
        {
        }

        protected virtual void Disposing()
        {
        }

        /// <summary>
        /// Only runs the Disposing hook; Close is a separate override point that Dispose does not
        /// call.
        /// </summary>
        public void Dispose()
        {
            Disposing();
        }
    }
    public class TaskProgressInfo
    {
        /// <summary>
        /// Set by the processor while the task is in its execution list.
        /// </summary>
        public bool IsExecuted;
        public virtual void Init()
        {
        }
        
    }
    public class DispatcherProgressInfo:ICloneable
    {
        private List<TaskProgressInfo> _taskProgressInfoList;
        public List<TaskProgressInfo> TaskProgressInfoList
        {
            get { return _taskProgressInfoList; }
        }

        public virtual void Init()
        {
        }
        
        /// <summary>
        /// Shallow copy: the clone shares the same TaskProgressInfoList instance, so adding or
        /// removing entries through one shows through the other.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        public DispatcherProgressInfo()
        {
            _taskProgressInfoList = new List<TaskProgressInfo>();
        }
    }
    public class ProgressInfoEventArgs : EventArgs
    {
        private DispatcherProgressInfo _info;
        public DispatcherProgressInfo Info { get { return _info; } }

        public ProgressInfoEventArgs(DispatcherProgressInfo info)
        {
            _info = info;
        }
    }
    public static class TaskExceptions
    {
        public class AbortProcessing : Exception
        {
            public AbortProcessing() { }
            public AbortProcessing(string message)
                : base(message) { }

        }


    }

    public class TaskSerializator<T>
    {
        public void Save(T profile, string fileName)
        {
            // FileMode.Create truncates an existing file before writing.
            using (FileStream file = new FileStream(fileName, FileMode.Create))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(file, profile);
            }
        }
        //load data from xml
        public T LoadXml(string xml)
        {
            T item = default(T);
            // UTF-8 keeps every character; the reader takes text with no byte order mark as UTF-8.
            byte[] info = Encoding.UTF8.GetBytes(xml);
            using (MemoryStream ms = new MemoryStream(info))
            {

                XmlSerializer serializer = new XmlSerializer(typeof(T));
                item = (T)serializer.Deserialize(ms) ;
            }

            return item;
        }
		public T Load(string fileName)
        {
            T item = default(T);
            // A missing file yields default(T), which is null for reference types, instead of an
            // exception.
            if (File.Exists(fileName))
            {
                using (FileStream file = new FileStream(fileName, FileMode.Open))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    item = (T)serializer.Deserialize(file);
                }

            }
            return item;

        }
    }


}

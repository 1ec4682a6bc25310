/*
 * Holds process-wide timing values in milliseconds, state name strings, a save/load interface and
 * an executor mode choice.
 */
namespace Engine.MultiThreading
{
    public static class TaskShared
    {
        /// <summary>
        /// Read on every Lock wait in TaskList and TaskQueue, so a change applies to later waits.
        /// </summary>
        public static int LockWaitTime = 300;
        public static int WaitTimeDefault = 200;
        public static int ProgressInfoPeriod = 500;

		public static class GenericState
        {
            public static string None = "None";
            public static string Pending = "Pending";
            public static string Run = "Run";
            public static string Done = "Done";
            public static string Abort = "Abort";
            
        }
        
        public interface IPersistable
        {
            void Save();
            void Load();
        }
        public enum TaskExecutorMode
        {
            ThreadPool,
            Custom
        }
    }
    
}

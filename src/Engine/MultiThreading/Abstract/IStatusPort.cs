using Engine.MultiThreading.Common;

namespace Engine.MultiThreading.Abstract
{
    /// <summary>
    /// Интерфейс порта состояний задачи.
    /// </summary>
    public interface IStatusPort
    {
        /// <summary>
        /// Возвращает порог перехвата по отношению к состояниям декомпозиции.
        /// </summary>
        int TaskSavedStatesInPercents { get;}        
        /// <summary>
        /// Возвращает порог загрузки по отношению к состояниям декомпозиции.
        /// </summary>
        int TaskLoadedStatesInPercents { get;} 
        /// <summary>
        /// Маршрутизатор задачи, реализующий порт состояний.
        /// </summary>
        ITaskRouter TaskRouter { get;set;}
        /// <summary>
        /// Диспетчер состояний задачи.
        /// </summary>
        IDispatcherStatusReceiver DispatcherStatusReceiver { get; set;}
    }
}

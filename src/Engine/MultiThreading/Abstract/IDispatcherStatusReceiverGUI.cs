using System.ComponentModel;
using Engine.MultiThreading.Common;


namespace Engine.MultiThreading.Abstract
{
    /// <summary>
    /// Интерфейс диспетчера состояния задачи ориентированный на визуальную манифестацию.
    /// </summary>
    public interface IDispatcherStatusReceiverGUI : ISynchronizeInvoke 
    {
        /// <summary>
        /// Обект-владелец свойства.
        /// </summary>
        object OwnerEngine { set; }
        /// <summary>
        /// Устанавливает/сбрасывает состояния "выполняется старт".
        /// </summary>
        bool IsStarting { get; set; }
        /// <summary>
        /// Возвращает состояния "старт завершен".
        /// </summary>
        bool IsStarted { get; }
        /// <summary>
        /// Устанавливает/сбрасывает состояния "прерывается".
        /// </summary>
        bool IsAborting { get; set; }
        /// <summary>
        /// Возвращает  состояния "задача выполнена".
        /// </summary>
        bool IsDone { get;}      

        /// <summary>
        /// Вызывается перед началом выполнения задачи.
        /// </summary>
        void OnBeforeStart(ProgressInfoEventArgs e);
        /// <summary>
        /// Вызывается после завершения выполнения задачи.
        /// </summary>
        void OnAfterFinish(ProgressInfoEventArgs e);
        /// <summary>
        /// Вызывается после принудительного прерывания выполнения задачи.
        /// </summary>
        void OnAfterAbort(ProgressInfoEventArgs e);
        /// <summary>
        /// Отображает информацию о прогрессе.
        /// </summary>
        void ShowProgressInfo(DispatcherProgressInfo info);   
    }
}

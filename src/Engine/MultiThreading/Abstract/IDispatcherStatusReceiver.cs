using System;
using Engine.MultiThreading.Common;


namespace Engine.MultiThreading.Abstract
{
    /// <summary>
    /// Интерфейс диспетчера состояний задачи.
    /// </summary>
    public interface IDispatcherStatusReceiver
    {        
        /// <summary>
        /// Вызывается перед началом выполнения задачи.
        /// </summary>
        void OnBeforeStart(object sender, EventArgs e);
        /// <summary>
        /// Вызывается после завершения выполнения задачи.
        /// </summary>
        void OnAfterFinish(object sender, EventArgs e);
        /// <summary>
        /// Вызывается после принудительного прерывания выполнения задачи.
        /// </summary>
        void OnAfterAbort(object sender, EventArgs e);
        /// <summary>
        /// Вызывается для получения информации о прогрессе.
        /// </summary>
        void OnGetStatusInfo(DispatcherProgressInfo statusInfo);
    }
}

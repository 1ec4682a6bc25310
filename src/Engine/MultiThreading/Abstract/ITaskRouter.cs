using Engine.MultiThreading.Common;


namespace Engine.MultiThreading.Abstract
{
    /// <summary>
    /// Интерфейс маршрутизатора задачи.
    /// </summary>
    public interface ITaskRouter
    {
        /// <summary>
        /// Осуществляет марщрутизацию задачи.
        /// </summary>
        void TaskRoute(Task task);
    }
}

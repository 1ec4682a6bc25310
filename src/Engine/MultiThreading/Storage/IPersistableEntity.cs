/*
 * Declares an entity that can be told it has been persisted.
 */
namespace Engine.MultiThreading.Storage
{
    public interface IPersistableEntity
    {
        void MarkAsPersisted();
    }
}

// Namespaces that DataRecoverer.cs imports; it uses nothing of them.
namespace Engine.MultiThreading.WebScraper.Data.Engine
{
}

namespace Engine.MultiThreading.Config
{
}

namespace Engine.MultiThreading.Data.Engine.StorableDataCollection
{
}

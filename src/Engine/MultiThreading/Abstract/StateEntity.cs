namespace Engine.MultiThreading.Abstract
{
	/// <summary>
	/// Base of every persistent state object (StateEntityTemplate).
	/// </summary>
	public abstract class StateEntity
	{
	}
}

namespace Engine.MultiThreading.Web.Rules
{
	/// <summary>
	/// A further check on each value a ParsedText finds, such as a filter of the session.
	/// </summary>
	public abstract class ParsedTextAdditionalRule
	{
		public abstract bool IsValid( string value );
	}
}

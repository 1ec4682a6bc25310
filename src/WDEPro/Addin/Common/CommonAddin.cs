using WDEPro.Addin.Common.Model.Abstract;

namespace WDEPro.Addin.Common
{
	/// <summary>
	/// A plug-in placed in the program's add-ins folder: it gives the search-engine URLs a session
	/// that uses add-ins follows.
	/// </summary>
	public abstract class CommonAddin
	{
		public abstract string Name { get; }

		public abstract ISearchEngineUrlEmitter SearchEngineUrlEmitter { get; }

		public override string ToString()
		{
			return Name;
		}
	}
}

using System.Xml;

namespace Engine.MultiThreading.Common.TaskShared
{
	/// <summary>
	/// An object kept as its own XML text.
	/// </summary>
	public interface ISerializable
	{
		string GetXml();
		void SetXml( string xml );
	}

	/// <summary>
	/// An object kept as an element inside its owner's XML document.
	/// </summary>
	public interface ISerializableChild
	{
		XmlElement GetXml( XmlDocument xmlDocument, XmlElement parentNode );
		void SetXml( XmlNode node );
	}
}

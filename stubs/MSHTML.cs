// Stand-in for MSHTML, Internet Explorer's COM interfaces to a page's document (Windows only; Mono
// has no page engine). It declares the interfaces and the members the program calls; nothing here
// implements them, and under Mono WebBrowser.Document.DomDocument gives no such document.
using System.Collections;

namespace MSHTML
{
	/// <summary>
	/// Unlike MSHTML's interop interfaces, which carry the COM import attributes and declare every
	/// member in vtable order, these declare only a subset and have no such attributes. So no page
	/// engine's document object implements them, and only .NET classes can, such as the tests' own
	/// Element.
	/// </summary>
	public interface IHTMLDocument2
	{
		IHTMLElement body { get; }
		IHTMLElementCollection all { get; }
		IHTMLElementCollection images { get; }
		IHTMLSelectionObject selection { get; }
		bool execCommand( string cmdID, bool showUI, object value );
	}

	public interface IHTMLDocument3
	{
		IHTMLElement getElementById( string v );
	}

	public interface IHTMLElement
	{
		object all { get; }
		object children { get; }
		string tagName { get; }
		string id { get; set; }
		string className { get; set; }
		string innerText { get; set; }
		string innerHTML { get; set; }
		string outerHTML { get; set; }
		string outerText { get; set; }
		IHTMLElement parentElement { get; }
		int sourceIndex { get; }
		int offsetLeft { get; }
		int offsetTop { get; }
		IHTMLElement offsetParent { get; }
		IHTMLStyle style { get; }
		object getAttribute( string strAttributeName, int lFlags );
		void setAttribute( string strAttributeName, object AttributeValue, int lFlags );
		bool removeAttribute( string strAttributeName, int lFlags );
		void scrollIntoView( object varargStart );
	}

	public interface IHTMLElement2
	{
		IHTMLCurrentStyle currentStyle { get; }
		IHTMLElementCollection getElementsByTagName( string v );
	}

	public interface IHTMLElementCollection : IEnumerable
	{
		int length { get; }
		object item( object name, object index );
	}

	public interface IHTMLImgElement
	{
		string src { get; set; }
		string alt { get; set; }
		int width { get; set; }
		int height { get; set; }
	}

	public interface IHTMLSelectionObject
	{
		string type { get; }
		object createRange();
		void empty();
	}

	public interface IHTMLTxtRange
	{
		string text { get; set; }
		string htmlText { get; }
		IHTMLElement parentElement();
		void collapse( bool Start );
		bool expand( string Unit );
		int move( string Unit, int Count );
		void moveToPoint( int x, int y );
		bool execCommand( string cmdID, bool showUI, object value );
	}

	public interface IHTMLCurrentStyle
	{
		object fontWeight { get; }
		object fontSize { get; }
		object color { get; }
		object height { get; }
		object width { get; }
		string visibility { get; }
		string display { get; }
		string textDecoration { get; }
		string fontStyle { get; }
		string fontFamily { get; }
		string fontVariant { get; }
		string textTransform { get; }
	}

	public interface IHTMLStyle
	{
		string cssText { get; set; }
		string visibility { get; set; }
		string display { get; set; }
		object backgroundColor { get; set; }
		object fontSize { get; set; }
		object color { get; set; }
		string fontWeight { get; set; }
		string textDecoration { get; set; }
		string fontStyle { get; set; }
		string fontFamily { get; set; }
		string fontVariant { get; set; }
		string textTransform { get; set; }
		string border { get; set; }
		string borderStyle { get; set; }
		string borderColor { get; set; }
		object margin { get; set; }
		object padding { get; set; }
		string overflow { get; set; }
		void setAttribute( string strAttributeName, object AttributeValue, int lFlags );
	}
}

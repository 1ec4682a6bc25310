/*
 * Base for the scraper filters. Subclasses override Init to build upper-case copies of their lists
 * into UpperLists, and override GetXml and SetXml for their own XML layout, while the base SetXml
 * ends every load by calling Init. The protected helpers turn lists into trimmed, upper-cased or
 * regex-ready forms and into or out of XML child elements. The public pair converts a list to and
 * from one-item-per-line text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml;
using Engine.MultiThreading.Common.TaskShared;
using Regex = Engine.MultiThreading.Web.Expressions.RegularExpression;

namespace Engine.MultiThreading.WebScraper.Filters {
  [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
  public class Filter : ISerializableChild {

    #region Internals

    private Dictionary<object, object> safeOBjectsForRegex = new Dictionary<object, object>();
    public Dictionary<object, object> SafeObjectsForRegex { get { return safeOBjectsForRegex; } }

    /// <summary>
    /// The key is typed as object so a list itself can serve as the key. List&lt;string&gt;
    /// compares by reference, so only the same instance finds its entry.
    /// </summary>
    private Dictionary<object, object> upperLists = new Dictionary<object, object>();
    public Dictionary<object, object> UpperLists { get { return upperLists; } }

    #endregion

    public string Description;

    static Filter()  {
      LicenseManager.Validate(typeof(Filter));
    }

    public virtual void Init() { }

    /// <summary>
    /// The base writes nothing and returns null; subclasses that save settings override it.
    /// </summary>
    public virtual XmlElement GetXml(XmlDocument xmlDocument, XmlElement parentNode) {
      return null;
    }

    public virtual void SetXml(XmlNode node) {
      Init();
    }

    /// <summary>
    /// With isOrRule, all non-blank trimmed items are escaped and joined by "|" into a single
    /// entry, so ["a", " ", "b"] gives one alternation of the two escaped items; otherwise each
    /// item becomes its own entry. A list with only blank items gives an empty result either way.
    /// Items that IsRegexFilterLine flags keep their case even when isDoUpper is set.
    /// </summary>
    protected List<string> BuildSafeListForRegex(List<string> list, bool isDoUpper, bool isOrRule) {
      List<string> ret = new List<string>();

      if (isOrRule) {
        StringBuilder sbPart = new StringBuilder();

        foreach (string filter in list) {
          string myFilter = filter.Trim();
          if (myFilter == "") continue;
          if (sbPart.Length > 0) {
            sbPart.Append("|");
          }
          sbPart.Append(Regex.SafeTextForRegExp((isDoUpper && Regex.IsRegexFilterLine(myFilter) == false) ? myFilter.ToUpper() : myFilter));
        }
        if (sbPart.Length > 0) {
          ret.Add(sbPart.ToString());
        }
      } else {
        foreach (string filter in list) {
          string myFilter = filter.Trim();
          if (myFilter == "") continue;
          ret.Add(Regex.SafeTextForRegExp((isDoUpper && Regex.IsRegexFilterLine(myFilter) == false) ? myFilter.ToUpper() : myFilter));
        }
      }

      return ret;
    }

    /// <summary>
    /// For example, [" abc ", "  ", "Def"] becomes ["ABC", "DEF"]. ToUpper uses the current
    /// culture.
    /// </summary>
    protected List<string> BuildUpperList(List<string> list) {
      List<string> ret = new List<string>();

      foreach (string filter in list) {
        string myFilter = filter.Trim();
        if (myFilter == "") continue;
        ret.Add(myFilter.ToUpper());
      }

      return ret;
    }

    /// <summary>
    /// Items are written verbatim, blanks included. The list element is returned so that callers
    /// can add attributes such as the list's switch.
    /// </summary>
    protected XmlElement AddListToXmlDocument(List<string> list, string listName, string listItemName, XmlDocument xmlDocument, XmlElement parentNode) {
      XmlElement listNode = xmlDocument.CreateElement(listName);
      parentNode.AppendChild(listNode);

      foreach (string filter in list) {
        XmlElement filterNode = xmlDocument.CreateElement(listItemName);
        listNode.AppendChild(filterNode);
        filterNode.InnerText = filter;
      }

      return listNode;
    }

    /// <summary>
    /// Replaces the list's contents in place rather than assigning a new list, which keeps the
    /// instance used as an UpperLists key. Every child must be an element, since the loop casts
    /// each one.
    /// </summary>
    protected void ParseListFromXmlDocument(List<string> list, XmlNode node) {
      list.Clear();
      foreach (XmlElement element in node.ChildNodes) {
        list.Add(element.InnerText);
      }
    }

		/// <summary>
		/// Each trimmed, non-blank item is followed by Environment.NewLine, so ["a", " ", "b "]
		/// gives "a", newline, "b", newline. An empty list gives "".
		/// </summary>
		public string GetMultiLineStringFromList(List<string> list) {
			StringBuilder sb = new StringBuilder();
			foreach (string item in list) {
				string myItem = item.Trim();
				if (myItem == "") continue;
				sb.AppendLine(myItem);
			}
			return sb.ToString();
		}

		public void FillListFromMultiLineStrings(List<string> list, string multiLineString) {
			list.Clear();
			// Splits only on Environment.NewLine, so on Windows a text using bare "\n" stays one
			// item. Fed the output of the method above, it returns ["a", "b"].
			string[] values = multiLineString.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string value in values) {
				string myValue = value.Trim();
				if (myValue == "") continue;
				list.Add(myValue);
			}
		}

	}

}

/*
 * Keeps a list of SearchCustomData entries and converts it to and from XML. GetXml writes a
 * CustomData element with one Item element per entry, holding that entry's own XML, and SetXml
 * clears the list and rebuilds it from each child of the first node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Engine.MultiThreading.WebScraper.Search
{
	public class SearchCustomDataCollection
	{
		public List<SearchCustomData> SearchCustomDataList = new List<SearchCustomData>();

		public SearchCustomData AppendCustomData()
		{
			
			// New entries are created with the "SearchEngine" argument and appended to the list.
			SearchCustomData scd = new SearchCustomData("SearchEngine");
			SearchCustomDataList.Add(scd);
			return scd;
		}

		public string GetXml()
		{
			string result = String.Empty;

			using (StringWriter sw = new StringWriter())
			{
				using (XmlTextWriter xtw = new XmlTextWriter(sw))
				{
					xtw.Formatting = Formatting.None;

					xtw.WriteStartElement("CustomData");

					foreach (SearchCustomData p in SearchCustomDataList)
					{
						xtw.WriteStartElement("Item");
						
						// WriteRaw inserts the entry's XML without escaping, so it must already be
						// well-formed.
						xtw.WriteRaw(p.GetXml());

						xtw.WriteEndElement();
					}


					xtw.WriteEndElement();
				}

				result = sw.ToString();
			}

			return result;
		}

		public void SetXml(string xml)
		{
			// Clearing first means null or empty input leaves an empty list.
			SearchCustomDataList.Clear();

			if (xml == null || xml == String.Empty)
			{
				return;
			}

			XmlDocument xd = new XmlDocument();
			// With no resolver, external resources such as DTDs are not fetched while loading.
			xd.XmlResolver = null;
			xd.LoadXml(xml);
			// The root is expected to be the first node; GetXml's output meets this because it
			// writes no XML declaration.
			XmlNode root = xd.FirstChild;

			foreach(XmlNode node in root.ChildNodes)
			{
				SearchCustomData item = new SearchCustomData();
				SearchCustomDataList.Add(item);

				// Each Item element's inner XML goes to the new entry's SetXml.
				item.SetXml(node.InnerXml);
			}
		}
	}
}

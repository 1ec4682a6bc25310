/*
 * Describes one text-extraction rule: start, contains and end markers plus matching options, from
 * which it builds regular-expression text through RegularExpression helpers. DataBlockAsRegExp
 * passes the start and end markers to GenerateBlockRegexText, and ContainsAsRegExp builds the
 * pattern for the middle part. GetXml writes all settings as attributes of one SearchCustomData
 * element, and SetXml reads them back from such an element.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using Engine.MultiThreading.Web.Expressions;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class SearchCustomData
    {
        /// <summary>
        /// Flag: data was changed
        /// </summary>
        public bool IsChanged = false;

        /// <summary>
        /// Data name
        /// </summary>
        public string DataName = string.Empty;
        /// <summary>
        /// Is matc ase
        /// </summary>
        public bool IsMatchCase = false;
        /// <summary>
        /// Is match new line
        /// </summary>
        public bool IsMatchNewLine = false;
        /// <summary>
        /// Is remove html tags
        /// </summary>
        public bool IsRemoveHtmlTags = true;
        /// <summary>
        /// Is get rdirected url
        /// </summary>
        public bool IsGetRedirectedUrl = false;
        /// <summary>
        /// Data start
        /// </summary>
        public string DataStarts = string.Empty;
        /// <summary>
        /// Data value
        /// </summary>
        public string DataContains = string.Empty;
        /// <summary>
        /// Data end
        /// </summary>
        public string DataEnds = string.Empty;

        /// <summary>
        /// Get reg exp pattern for block (start, contains, end)
        /// </summary>
        public string DataBlockAsRegExp
        {
            get
            {
                // Only the start and end markers and the two options are passed, so DataContains
                // plays no part in this pattern.
                return RegularExpression.GenerateBlockRegexText(DataStarts, DataEnds, this.IsMatchCase, this.IsMatchNewLine);
            }
        }

        /// <summary>
        /// Get pattern for contains piece
        /// </summary>
        public string ContainsAsRegExp
        {
            get
            {
                string containsText = this.DataContains;
                if (!string.IsNullOrEmpty(containsText))
                {
                    // A non-empty contains text is wrapped in (?s) at both ends unless a marker is
                    // already there, before SafeTextForRegExp runs; for example, abc becomes
                    // (?s)abc(?s).
                    if (!containsText.StartsWith("(?s)"))
                        containsText = "(?s)" + containsText;

                    if (!containsText.EndsWith("(?s)"))
                        containsText = containsText + "(?s)";
                }

                containsText = RegularExpression.SafeTextForRegExp(containsText);
                // If the processed text is empty, the lazy any-text group (.*?) is used instead.
                containsText = containsText == string.Empty ? "(.*?)" : containsText;
                // The text is put in a group followed by (?i) when IsMatchCase is set and (?s)
                // when IsMatchNewLine is set, so with both set the result has the shape
                // (text)(?i)(?s).
                return string.Format(@"({0}){1}{2}", containsText, this.IsMatchCase ? "(?i)" : "", this.IsMatchNewLine ? "(?s)" : "");
            }
        }

        /// <summary>
        /// Static ctr
        /// </summary>
        static SearchCustomData()
        {
            LicenseManager.Validate(typeof(SearchCustomData));
        }

        /// <summary>
        /// Ctr without parameters
        /// </summary>
        public SearchCustomData()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Create new custom data object
        /// </summary>
        /// <param name="dataName">Data name</param>
        public SearchCustomData(string dataName)
        {
            DataName = dataName;
        }

        /// <summary>
        /// Get XML (string)
        /// </summary>
        /// <returns>XML</returns>
        public string GetXml()
        {
            StringWriter resultObj = new StringWriter();

            // Disposing the writer also closes the StringWriter, but StringWriter.ToString still
            // returns the written text afterwards.
            using (XmlTextWriter xtw = new XmlTextWriter(resultObj))
            {
                xtw.Formatting = Formatting.None;
                // No XML declaration is written, so this element is the first node when SetXml
                // loads the text.
                xtw.WriteStartElement("SearchCustomData");

                xtw.WriteAttributeString("DataName", DataName);
                xtw.WriteAttributeString("IsMatchCase", IsMatchCase.ToString());
                // The attribute is named IsMatchNewLines while the field is IsMatchNewLine; SetXml
                // reads the same attribute name.
                xtw.WriteAttributeString("IsMatchNewLines", IsMatchNewLine.ToString());
                xtw.WriteAttributeString("DataStarts", DataStarts);
                xtw.WriteAttributeString("DataContains", DataContains);
                xtw.WriteAttributeString("DataEnds", DataEnds);
                xtw.WriteAttributeString("IsRemoveHtmlTags", IsRemoveHtmlTags.ToString());
                xtw.WriteAttributeString("IsGetRedirectedUrl", IsGetRedirectedUrl.ToString());

                xtw.WriteEndElement();
            }

            return resultObj.ToString();
        }

        /// <summary>
        /// Reset from XML data
        /// </summary>
        /// <param name="xml">XML</param>
        public void SetXml(string xml)
        {
            // Null or empty XML leaves every setting as it was.
            if (xml == null || xml == string.Empty)
                return;

            XmlDocument newXmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch any external DTD or entity the text refers
            // to.
            newXmlDoc.XmlResolver = null;
            newXmlDoc.LoadXml(xml);

            // FirstChild must be the SearchCustomData element; text that starts with a declaration
            // or comment makes the attribute reads below fail.
            XmlNode rootNode = newXmlDoc.FirstChild;

            // These six attributes are required: a missing one yields a null attribute and a
            // NullReferenceException, and the two flags must read True or False.
            DataName = rootNode.Attributes["DataName"].Value;
            IsMatchCase = bool.Parse(rootNode.Attributes["IsMatchCase"].Value);
            IsMatchNewLine = bool.Parse(rootNode.Attributes["IsMatchNewLines"].Value);
            DataStarts = rootNode.Attributes["DataStarts"].Value;
            DataContains = rootNode.Attributes["DataContains"].Value;
            DataEnds = rootNode.Attributes["DataEnds"].Value;
            // The last two attributes are optional and default to the same values as the field
            // initialisers.
            IsRemoveHtmlTags = rootNode.Attributes["IsRemoveHtmlTags"] != null ? bool.Parse(rootNode.Attributes["IsRemoveHtmlTags"].Value) : true;
            IsGetRedirectedUrl = rootNode.Attributes["IsGetRedirectedUrl"] != null ? bool.Parse(rootNode.Attributes["IsGetRedirectedUrl"].Value) : false;                
        }
    }
}

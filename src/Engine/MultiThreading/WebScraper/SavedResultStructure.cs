/*
 * Holds the options for saving results and a list of field titles, and turns them into an XML
 * fragment and back. The options are line-break and quote handling, appending, Excel export, split
 * size, single-line merge and the last file name. GetXml writes a Config element whose attributes
 * carry the options, followed by a JsonParcerFieldTitles element with one child per title. SetXml
 * reads the same names back and uses defaults for missing attributes. The fragment has no single
 * root, so SetXml places it inside a temporary element before walking it.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml;
using Engine.MultiThreading.Common.TaskShared;

namespace Engine.MultiThreading.WebScraper
{
    [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class SavedResultStructure : ISerializable
    {
        #region Members

        /// <summary>
        /// List of field titles
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> fieldTitles;

        /// <summary>
        /// Get or set field titles
        /// </summary>
        public List<string> FieldTitles
        {
            get { return fieldTitles; }
            private set { fieldTitles = value; }
        }

        /// <summary>
        /// Flag
        /// </summary>
        public bool SaveRemoveLineBreaks;

        /// <summary>
        /// Flag
        /// </summary>
        public bool SaveDoubleQuotes;

        /// <summary>
        /// Flag
        /// </summary>
        public bool SaveAppendToFile;

        /// <summary>
        /// Flag
        /// </summary>
        public bool UseSingleLineMerge;        
        
        /// <summary>
        /// Path and name of saved file
        /// </summary>
        public string LastSavedFileName;

        /// <summary>
        /// Flag
        /// </summary>
        public bool ExportToExcelFile;

        /// <summary>
        /// Auto split size
        /// </summary>
        public int SplitSize;
        #endregion

        /// <summary>
        /// Static ctr
        /// </summary>
        static SavedResultStructure()
        {
            LicenseManager.Validate(typeof(SavedResultStructure));
        }

        /// <summary>
        /// Ctr
        /// </summary>
        public SavedResultStructure()
        {
            // SplitSize starts at 10000, the same value SetXml uses when the attribute is missing.
            FieldTitles = new List<string>();
            LastSavedFileName = string.Empty;
            SplitSize = 10000;
        }


        /// <summary>
        /// Clear buffer
        /// </summary>
        public void Clear()
        {
            // Only the titles are emptied; the flags, SplitSize and LastSavedFileName keep their
            // values, so SetXml leaves them unchanged when the XML is empty or has no Config
            // element.
            FieldTitles.Clear();
        }

        /// <summary>
        /// Get xml string
        /// </summary>
        /// <returns>XML</returns>
        public string GetXml()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement rootElement = xmlDoc.CreateElement("rootElement");
            XmlElement configElement = null, fieldElement = null;

            configElement = xmlDoc.CreateElement("Config");
            // bool.ToString writes True or False, which bool.Parse in SetLogicalValue reads back.
            configElement.SetAttribute("SaveRemoveLineBreaks", SaveRemoveLineBreaks.ToString());
            configElement.SetAttribute("SaveDoubleQuotes", SaveDoubleQuotes.ToString());
            configElement.SetAttribute("SaveAppendToFile", SaveAppendToFile.ToString());
            // LastSavedFileName must not be null here, or ToString throws; the constructor and
            // SetXml always leave it non-null.
            configElement.SetAttribute("LastSavedFileName", LastSavedFileName.ToString());
            configElement.SetAttribute("ExportToExcelFile", ExportToExcelFile.ToString());
            configElement.SetAttribute("SplitSize", SplitSize.ToString());
            configElement.SetAttribute("UseSingleLineMerge", UseSingleLineMerge.ToString());
            
            // Field Titles 
            XmlElement fieldTitlesElement = xmlDoc.CreateElement("JsonParcerFieldTitles");

            foreach (string fieldTitle in FieldTitles)
            {
                fieldElement = xmlDoc.CreateElement("JsonParcerFieldTitle");
                fieldElement.InnerText = fieldTitle;
                fieldTitlesElement.AppendChild(fieldElement);
            }

            // Root - end
            rootElement.AppendChild(configElement);
            rootElement.AppendChild(fieldTitlesElement);
            // InnerXml leaves out the rootElement tag itself, so the result is two sibling
            // elements rather than a document, for example <Config
            // .../><JsonParcerFieldTitles>...</JsonParcerFieldTitles>.
            return rootElement.InnerXml;
        }

        /// <summary>
        /// Initialize buffer form xml string
        /// </summary>
        /// <param name="xml">Xml string</param>
        public void SetXml(string xml)
        {
            Clear();

            if (!string.IsNullOrEmpty(xml))
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement rootElement = xmlDoc.CreateElement("rootElement");

                // Assigning InnerXml parses the fragment as children of the temporary root;
                // malformed XML throws here.
                rootElement.InnerXml = xml;

                // The foreach casts every child to XmlElement, so a text or comment node between
                // the elements would throw InvalidCastException.
                foreach (XmlElement xmlElement in rootElement.ChildNodes)
                {
                    // Missing attributes fall back to defaults: SplitSize to 10000,
                    // UseSingleLineMerge to true, and the others to false or an empty string.
                    // Present attributes must parse, because bool.Parse and int.Parse throw on any
                    // other text.
                    if (xmlElement.Name == "Config")
                    {
                        // SaveRemoveLineBreaks
                        SaveRemoveLineBreaks = SetLogicalValue(xmlElement.Attributes["SaveRemoveLineBreaks"], false);

                        // SaveDoubleQuotes
                        SaveDoubleQuotes = SetLogicalValue(xmlElement.Attributes["SaveDoubleQuotes"], false);

                        // SaveAppendToFile
                        SaveAppendToFile = SetLogicalValue(xmlElement.Attributes["SaveAppendToFile"], false);

                        // LastSavedFileName
                        LastSavedFileName = SetStringValue(xmlElement.Attributes["LastSavedFileName"], string.Empty);

                        // ExportToExcelFile
                        ExportToExcelFile = SetLogicalValue(xmlElement.Attributes["ExportToExcelFile"], false);

                        // SplitSize
                        SplitSize = SetIntValue(xmlElement.Attributes["SplitSize"], 10000);
                        
                        // UseSingleLineMerge
                        UseSingleLineMerge = SetLogicalValue(xmlElement.Attributes["UseSingleLineMerge"], true);
                    }
                    if (xmlElement.Name == "JsonParcerFieldTitles")
                    {
                        // Field Titles
                        foreach (XmlElement xmlFieldTitleElement in xmlElement.ChildNodes)
                        {
                            // Titles are appended in document order, so the list keeps the order
                            // in which GetXml wrote them.
                            FieldTitles.Add(xmlFieldTitleElement.InnerText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the attribute text when the attribute exists, otherwise the given default.
        /// </summary>
        private string SetStringValue(XmlAttribute xmlAttribute, string defaultValue)
        {
            string value = defaultValue;

            if (xmlAttribute != null)
            {
                value = xmlAttribute.Value;
            }
            
            return value;
        }

        private bool SetLogicalValue(XmlAttribute xmlAttribute, bool defaultValue)
        {
            bool value = defaultValue;

            if (xmlAttribute != null)
            {
                // Only True or False, in any letter case, are accepted; any other text throws
                // FormatException instead of falling back to the default.
                value = bool.Parse(xmlAttribute.Value);
            }

            return value;
        }

        private int SetIntValue(XmlAttribute xmlAttribute, int defaultValue)
        {
            int value = defaultValue;

            if (xmlAttribute != null)
            {
                // Non-numeric text, or a number outside the int range, throws rather than
                // returning the default.
                value = int.Parse(xmlAttribute.Value);
            }

            return value;
        }
    }
}

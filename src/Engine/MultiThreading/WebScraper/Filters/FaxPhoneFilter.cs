/*
 * Holds phone and fax rules, each a list of required words plus an optional digit-count setting,
 * and saves them as a FaxPhoneFilter element. Unlike the e-mail filter, all flags and counts sit
 * on the filter element itself. SetXml reads them through EngineUtils helpers given fallback
 * values, so XML missing these attributes still loads. The lists are created once in the
 * constructor and afterwards only cleared and refilled, which keeps the list objects used as
 * UpperLists keys the same.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using EngineUtils = Engine.MultiThreading.Common.EngineUtils;

namespace Engine.MultiThreading.WebScraper.Filters {
  [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
  public class FaxPhoneFilter : Filter {

		public bool IsRemoveDuplicates { get; set; }

    public List<string> PhoneMustContain { get; private set; }
    public bool IsPhoneDigitsNumber { get; set; }
    public int PhoneDigitsNumber { get; set; }

    public List<string> FaxMustContain { get; private set; }
    public bool IsFaxDigitsNumber { get; set; }
    public int FaxDigitsNumber { get; set; }

    /// <summary>
    /// The lists are assigned only here (their setters are private), so they are never null for
    /// this type.
    /// </summary>
    public FaxPhoneFilter() {
      Description = "";
      PhoneMustContain = new List<string>();
      FaxMustContain = new List<string>();
    }

    /// <summary>
    /// Clears first so that repeated calls, including the one from base.SetXml, do not hit
    /// duplicate keys.
    /// </summary>
    public override void Init() {
      SafeObjectsForRegex.Clear();
      UpperLists.Clear();
      UpperLists.Add(PhoneMustContain, BuildUpperList(PhoneMustContain));
      UpperLists.Add(FaxMustContain, BuildUpperList(FaxMustContain));
    }

    public override XmlElement GetXml(XmlDocument xmlDocument, XmlElement parentNode) {
      XmlElement filterNode;

      filterNode = xmlDocument.CreateElement("FaxPhoneFilter");
      parentNode.AppendChild(filterNode);
      filterNode.SetAttribute("IsRemoveDuplicates", IsRemoveDuplicates.ToString());
      AddListToXmlDocument(PhoneMustContain, "PhoneMustContain", "Word", xmlDocument, filterNode);
      filterNode.SetAttribute("IsPhoneDigitsNumber", IsPhoneDigitsNumber.ToString());
      filterNode.SetAttribute("PhoneDigitsNumber", PhoneDigitsNumber.ToString());

      AddListToXmlDocument(FaxMustContain, "FaxMustContain", "Word", xmlDocument, filterNode);
      filterNode.SetAttribute("IsFaxDigitsNumber", IsFaxDigitsNumber.ToString());
      filterNode.SetAttribute("FaxDigitsNumber", FaxDigitsNumber.ToString());

      return filterNode;
    }

    /// <summary>
    /// Lists are read from child elements; a missing PhoneMustContain or FaxMustContain element
    /// leaves the current list as it is.
    /// </summary>
    public override void SetXml(XmlNode node) {
      foreach (XmlNode childNode in node.ChildNodes) {
        switch (childNode.Name) {
          case "PhoneMustContain":
            ParseListFromXmlDocument(PhoneMustContain, childNode);
            break;
          case "FaxMustContain":
            ParseListFromXmlDocument(FaxMustContain, childNode);
            break;
        }
      }

      IsRemoveDuplicates = EngineUtils.XML.GetAttributeValueAsBool(node, "IsRemoveDuplicates", false);

      IsPhoneDigitsNumber = EngineUtils.XML.GetAttributeValueAsBool(node, "IsPhoneDigitsNumber", false);
      // 6 is passed as the fallback when the attribute is absent, whereas a new instance starts at
      // 0.
      PhoneDigitsNumber = EngineUtils.XML.GetAttributeValueAsInt(node, "PhoneDigitsNumber", 6);

      IsFaxDigitsNumber = EngineUtils.XML.GetAttributeValueAsBool(node, "IsFaxDigitsNumber", false);
      FaxDigitsNumber = EngineUtils.XML.GetAttributeValueAsInt(node, "FaxDigitsNumber", 6);

      // This comes last so that Init rebuilds the upper-case copies from the lists loaded above.
      base.SetXml(node);
    }

    static FaxPhoneFilter()  {
      LicenseManager.Validate(typeof(FaxPhoneFilter));
    }

	}

}

/*
 * Holds the e-mail filter options, with each word or domain list paired with a bool that switches
 * it on, and moves them to and from XML. GetXml writes the scalar flags as attributes of an
 * EmailFilter element and each list as a child element whose own attribute carries that list's
 * switch. SetXml reads the same layout back. After loading, SetXml hands off to the base, which
 * calls Init, so the upper-case copies in UpperLists are always rebuilt from the freshly parsed
 * lists. Lists edited after loading keep stale upper-case copies until Init runs again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using EngineUtils = Engine.MultiThreading.Common.EngineUtils;
using Regex = Engine.MultiThreading.Web.Expressions.RegularExpression;

namespace Engine.MultiThreading.WebScraper.Filters {
  /// <summary>
  /// The license is checked against ScraperLicenseProvider by the static constructor below, before
  /// the first use of the type.
  /// </summary>
  [LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
  public class EmailFilter : Filter {

    public bool RemoveDuplicates { get; set; }
    public bool IsNoDuplicateDomains { get; set; }
    public bool IsExceptMailServices { get; set; }
    public List<string> ExceptMailServices { get; set; }
    public bool IsPreferences { get; set; }
    public List<string> Preferences { get; set; }

    public bool IsNoDuplicateUrlDomains { get; set; }
    public bool IsCollectDomainsWithoutEmails { get; set; }
    public bool IsEachEmailMustMatchUrlDomain { get; set; }

    public bool IsRemoveAddressInTheseDomains { get; set; }
    public List<string> RemoveAddressInTheseDomains { get; set; }
    public bool IsRemoveAddressIfItContainsWords { get; set; }
    public List<string> RemoveAddressIfItContainsWords { get; set; }
    public bool IsIncludeAddressIfItContainsWords { get; set; }
    public List<string> IncludeAddressIfItContainsWords { get; set; }
    public bool IsIncludeAddressIfPageTitleContainsWords { get; set; }
    public List<string> IncludeAddressIfPageTitleContainsWords { get; set; }

    public EmailFilter() {
      Description = "";
      ExceptMailServices = new List<string>();
      Preferences = new List<string>();
      RemoveAddressInTheseDomains = new List<string>();
      RemoveAddressIfItContainsWords = new List<string>();
      IncludeAddressIfItContainsWords = new List<string>();
      IncludeAddressIfPageTitleContainsWords = new List<string>();
    }

    /// <summary>
    /// Rebuilds the upper-case lookup, keyed by each list object itself, so matching code can fetch
    /// the trimmed, upper-cased copy of a given list. Clearing first lets Init run repeatedly,
    /// since Dictionary.Add throws on a key that is already present.
    /// </summary>
    public override void Init() {
      SafeObjectsForRegex.Clear();
      UpperLists.Clear();
      UpperLists.Add(ExceptMailServices, BuildUpperList(ExceptMailServices));
      UpperLists.Add(Preferences, BuildUpperList(Preferences));
      UpperLists.Add(RemoveAddressInTheseDomains, BuildUpperList(RemoveAddressInTheseDomains));
      UpperLists.Add(RemoveAddressIfItContainsWords, BuildUpperList(RemoveAddressIfItContainsWords));
      UpperLists.Add(IncludeAddressIfItContainsWords, BuildUpperList(IncludeAddressIfItContainsWords));
      UpperLists.Add(IncludeAddressIfPageTitleContainsWords, BuildUpperList(IncludeAddressIfPageTitleContainsWords));
    }

    /// <summary>
    /// LicenseManager.Validate throws a LicenseException when no valid license is granted. Thrown
    /// from a static constructor, it surfaces as a TypeInitializationException, and the type stays
    /// unusable from then on.
    /// </summary>
    static EmailFilter()  {
      LicenseManager.Validate(typeof(EmailFilter));
    }

    public override XmlElement GetXml(XmlDocument xmlDocument, XmlElement parentNode) {
      XmlElement filterNode;
      filterNode = xmlDocument.CreateElement("EmailFilter");
      parentNode.AppendChild(filterNode);

      // bool.ToString writes "True" or "False", and bool.Parse in SetXml reads that back without
      // regard to case.
      filterNode.SetAttribute("IsRemoveDuplicates", RemoveDuplicates.ToString());
      filterNode.SetAttribute("IsNoDuplicateDomains", IsNoDuplicateDomains.ToString());
      // The list switch goes on the list element, not on the filter element, so SetXml looks for
      // it on the matching child node.
      XmlElement exceptMailServicesListNode = AddListToXmlDocument(ExceptMailServices, "ExceptMailServices", "MailServices", xmlDocument, filterNode);
      exceptMailServicesListNode.SetAttribute("IsExceptMailServices", IsExceptMailServices.ToString());
      XmlElement preferencesListNode = AddListToXmlDocument(Preferences, "Preferences", "Preference", xmlDocument, filterNode);
      preferencesListNode.SetAttribute("IsPreferences", IsPreferences.ToString());
      filterNode.SetAttribute("IsNoDuplicateUrlDomains", IsNoDuplicateUrlDomains.ToString());
      filterNode.SetAttribute("IsCollectDomainsWithoutEmails", IsCollectDomainsWithoutEmails.ToString());
      filterNode.SetAttribute("IsEachEmailMustMatchUrlDomain", IsEachEmailMustMatchUrlDomain.ToString());

      XmlElement removeAddressInTheseDomainsListNode = AddListToXmlDocument(RemoveAddressInTheseDomains, "RemoveAddressInTheseDomains", "Domain", xmlDocument, filterNode);
      removeAddressInTheseDomainsListNode.SetAttribute("IsRemoveAddressInTheseDomains", IsRemoveAddressInTheseDomains.ToString());
      XmlElement removeAddressIfItContainsWordsListNode = AddListToXmlDocument(RemoveAddressIfItContainsWords, "RemoveAddressIfItContainsWords", "Word", xmlDocument, filterNode);
      removeAddressIfItContainsWordsListNode.SetAttribute("IsRemoveAddressIfItContainsWords", IsRemoveAddressIfItContainsWords.ToString());
      // Three lists all use "Word" items; they stay apart because each has its own container
      // element name.
      XmlElement includeAddressIfItContainsWordsListNode = AddListToXmlDocument(IncludeAddressIfItContainsWords, "IncludeAddressIfItContainsWords", "Word", xmlDocument, filterNode);
      includeAddressIfItContainsWordsListNode.SetAttribute("IsIncludeAddressIfItContainsWords", IsIncludeAddressIfItContainsWords.ToString());
      XmlElement includeAddressIfPageTitleContainsWordsListNode = AddListToXmlDocument(IncludeAddressIfPageTitleContainsWords, "IncludeAddressIfPageTitleContainsWords", "Word", xmlDocument, filterNode);
      includeAddressIfPageTitleContainsWordsListNode.SetAttribute("IsIncludeAddressIfPageTitleContainsWords", IsIncludeAddressIfPageTitleContainsWords.ToString());

      return filterNode;
    }

    public override void SetXml(XmlNode node) {
      // Only IsRemoveDuplicates and IsCollectDomainsWithoutEmails fall back to false when absent.
      // The other three scalar attributes must be present, since reading .Value of a missing
      // attribute throws.
      RemoveDuplicates = node.Attributes["IsRemoveDuplicates"] != null ? bool.Parse(node.Attributes["IsRemoveDuplicates"].Value) : false;
      IsNoDuplicateDomains = bool.Parse(node.Attributes["IsNoDuplicateDomains"].Value);
      IsNoDuplicateUrlDomains = bool.Parse(node.Attributes["IsNoDuplicateUrlDomains"].Value);
      IsCollectDomainsWithoutEmails = node.Attributes["IsCollectDomainsWithoutEmails"] != null ? bool.Parse(node.Attributes["IsCollectDomainsWithoutEmails"].Value) : false;
      IsEachEmailMustMatchUrlDomain = bool.Parse(node.Attributes["IsEachEmailMustMatchUrlDomain"].Value);

      // Child elements are matched by name. Unknown names are ignored, and a missing list element
      // leaves that list and its switch as they were before the call.
      foreach (XmlNode childNode in node.ChildNodes) {
        switch (childNode.Name) {
          case "ExceptMailServices":
            ParseListFromXmlDocument(ExceptMailServices, childNode);
            // Each list element must carry its switch attribute, or the lookup throws after the
            // list has already been replaced.
            IsExceptMailServices = bool.Parse(childNode.Attributes["IsExceptMailServices"].Value);
            break;
          case "Preferences":
            ParseListFromXmlDocument(Preferences, childNode);
            IsPreferences = bool.Parse(childNode.Attributes["IsPreferences"].Value);
            break;
          case "RemoveAddressInTheseDomains":
            ParseListFromXmlDocument(RemoveAddressInTheseDomains, childNode);
            IsRemoveAddressInTheseDomains = bool.Parse(childNode.Attributes["IsRemoveAddressInTheseDomains"].Value);
            break;
          case "RemoveAddressIfItContainsWords":
            ParseListFromXmlDocument(RemoveAddressIfItContainsWords, childNode);
            IsRemoveAddressIfItContainsWords = bool.Parse(childNode.Attributes["IsRemoveAddressIfItContainsWords"].Value);
            break;
          case "IncludeAddressIfItContainsWords":
            ParseListFromXmlDocument(IncludeAddressIfItContainsWords, childNode);
            IsIncludeAddressIfItContainsWords = bool.Parse(childNode.Attributes["IsIncludeAddressIfItContainsWords"].Value);
            break;
          case "IncludeAddressIfPageTitleContainsWords":
            ParseListFromXmlDocument(IncludeAddressIfPageTitleContainsWords, childNode);
            IsIncludeAddressIfPageTitleContainsWords = bool.Parse(childNode.Attributes["IsIncludeAddressIfPageTitleContainsWords"].Value);
            break;
        }
      }

      // This must come last: the base calls Init, which builds the upper-case copies from the
      // lists just parsed.
      base.SetXml(node);
    }

  }

}

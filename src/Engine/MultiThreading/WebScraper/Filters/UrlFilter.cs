/*
 * Holds URL filter criteria as lists and flags, writes them to an XML subtree and reads them back,
 * and prepares regex-ready forms of the lists. The lists are exposed as live instances that
 * callers fill directly. Init then reloads the valid domains from application settings and
 * registers each keyword, site, domain and page-text list with its prepared form in
 * SafeObjectsForRegex. GetXml writes each list as a named container element with flag attributes,
 * and SetXml reads the same names back before passing the node to the base Filter. Calling Init
 * after SetXml replaces the loaded valid domains with the settings value.
 */
using System.Collections.Generic;
using System.Xml;

using Engine.MultiThreading.Web;
using Engine.MultiThreading.WebScraper.Properties;
using Engine.MultiThreading.WebScraper.Filters;
using System;

namespace Engine.MultiThreading.WebScraper.Filters
{
    [System.ComponentModel.LicenseProvider(typeof(LicenseKeys.ScraperLicenseProvider))]
    public class UrlFilter : Filter
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isTextOnPageAddInResults;

        private bool isMustContainsKeywordsOnlyInDomains = false;
        private List<string> mustContainsKeywords = new List<string>();
        private List<string> mustNotContainsKeywords = new List<string>();
        private List<string> excludeTheseSites = new List<string>();
        private List<string> removeTheseTextsFromWebPage = new List<string>();
        private bool isMustHaveValidRootDomain = false;
        private List<string> validDomains = new List<string>();
        private List<string> pageMustContainsText = new List<string>();
        /// <summary>
        /// Any-text matching is on by default and all-texts matching is off, so at least one match
        /// mode holds from the start, as SetXml also enforces after loading.
        /// </summary>
        private bool isMatchAnyText = true;
        private bool isMatchAllTexts = false;
        private bool isSearchOnlyInMetaTags = false;

        /// <summary>
        /// LicenseManager.Validate throws a LicenseException when the provider grants no license.
        /// Thrown from a static constructor, it surfaces as a TypeInitializationException, and the
        /// type cannot be used for the rest of the app domain.
        /// </summary>
        static UrlFilter()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(UrlFilter));
        }

        public bool IsMustContainsKeywordsOnlyInDomains
        {
            get { return isMustContainsKeywordsOnlyInDomains; }
            set { isMustContainsKeywordsOnlyInDomains = value; }
        }

        /// <summary>
        /// The list properties have no setters and return the live instances, so callers edit them
        /// in place; these same instances become the keys in SafeObjectsForRegex during Init.
        /// </summary>
        public List<string> MustContainsKeywords { get { return mustContainsKeywords; } }

        public List<string> MustNotContainsKeywords { get { return mustNotContainsKeywords; } }

        public List<string> ExcludeTheseSites { get { return excludeTheseSites; } }

        public List<string> RemoveTheseTextsFromWebPage { get { return removeTheseTextsFromWebPage; } }

        public bool IsMustHaveValidRootDomain
        {
            get { return Settings.Default.UseValidDomainsList; }
            set { isMustHaveValidRootDomain = value; }
        }

        public List<string> ValidDomains { get { return validDomains; } }

        public List<string> PageMustContainsText { get { return pageMustContainsText; } }

        public bool IsMatchAnyText
        {
            get { return isMatchAnyText; }
            set { isMatchAnyText = value; }
        }

        public bool IsMatchAllTexts
        {
            get { return isMatchAllTexts; }
            set { isMatchAllTexts = value; }
        }

        public bool IsSearchOnlyInMetaTags
        {
            get { return isSearchOnlyInMetaTags; }
            set { isSearchOnlyInMetaTags = value; }
        }

        public bool IsTextOnPageAddInResults
        {
            get { return isTextOnPageAddInResults; }
            set { isTextOnPageAddInResults = value; }
        }

        /// <summary>
        /// Description is inherited from Filter.
        /// </summary>
        public UrlFilter()
        {
            this.Description = "Filter criteria by url";
        }

        public override void Init()
        {
            this.ValidDomains.Clear();
            // The comma-separated setting is split with empty entries dropped, so "com,,net"
            // yields ["com", "net"]; a null or empty setting falls back to
            // HTTP.DefaultValidDomains. Any domains added earlier, including ones loaded by
            // SetXml, are cleared first.
            this.ValidDomains.AddRange((string.IsNullOrEmpty(Settings.Default.ValidDomains) ? HTTP.DefaultValidDomains : Settings.Default.ValidDomains.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)));
            // Cleared so each call rebuilds the entries from the current lists rather than adding
            // to earlier ones.
            this.SafeObjectsForRegex.Clear();
            this.SafeObjectsForRegex.Add(this.MustContainsKeywords, this.BuildSafeListForRegex(this.MustContainsKeywords, true, true));
            this.SafeObjectsForRegex.Add(this.MustNotContainsKeywords, this.BuildSafeListForRegex(this.MustNotContainsKeywords, true, true));
            this.SafeObjectsForRegex.Add(this.ExcludeTheseSites, this.BuildSafeListForRegex(this.ExcludeTheseSites, true, true));
            this.SafeObjectsForRegex.Add(this.ValidDomains, this.BuildSafeListForRegex(this.ValidDomains, true, true));
            // Unlike the other lists, page text is built with false and with IsMatchAnyText as its
            // flags, so the match mode in effect is the one set when Init runs.
            this.SafeObjectsForRegex.Add(this.PageMustContainsText, this.BuildSafeListForRegex(this.PageMustContainsText, false, this.IsMatchAnyText));
        }

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <param name="xmlDocument">The XML document.</param>
        /// <param name="parentNode">The parent node.</param>
        /// <returns>Returns the XML element</returns>
        public override XmlElement GetXml(XmlDocument xmlDocument, XmlElement parentNode)
        {
            // The UrlFilter element is appended to the caller's parent before its children are
            // added, and it is returned for the caller's use.
            XmlElement urlFilterNode = xmlDocument.CreateElement("UrlFilter");
            parentNode.AppendChild(urlFilterNode);

            // Each list becomes a container element holding one item element per entry. Flags go
            // on the container as attributes, using bool.ToString() ("True"/"False"), which
            // Convert.ToBoolean in SetXml parses back.
            XmlElement mustContainNode = this.AddListToXmlDocument(this.MustContainsKeywords, "MustContain", "Incl", xmlDocument, urlFilterNode);
            mustContainNode.SetAttribute("IsMustContainsKeywordsOnlyInDomains", this.isMustContainsKeywordsOnlyInDomains.ToString());
            this.AddListToXmlDocument(this.MustNotContainsKeywords, "MustNotContain", "Incl", xmlDocument, urlFilterNode);
            this.AddListToXmlDocument(this.ExcludeTheseSites, "ExcludeTheseSites", "Site", xmlDocument, urlFilterNode);
            this.AddListToXmlDocument(this.RemoveTheseTextsFromWebPage, "RemoveTheseTextsFromWebPage", "Text", xmlDocument, urlFilterNode);
            XmlElement validDomainNode = this.AddListToXmlDocument(this.ValidDomains, "ValidDomains", "Domain", xmlDocument, urlFilterNode);
            validDomainNode.SetAttribute("IsMustHaveValidRootDomain", this.IsMustHaveValidRootDomain.ToString());

            XmlElement pageTextNode = this.AddListToXmlDocument(this.PageMustContainsText, "PageMustContainsText", "Text", xmlDocument, urlFilterNode);
            pageTextNode.SetAttribute("IsMatchAnyText", this.IsMatchAnyText.ToString());
            pageTextNode.SetAttribute("IsMatchAllTexts", this.IsMatchAllTexts.ToString());
            pageTextNode.SetAttribute("IsSearchOnlyInMetaTags", this.IsSearchOnlyInMetaTags.ToString());
            pageTextNode.SetAttribute("IsTextOnPageAddInResults", this.IsTextOnPageAddInResults.ToString());
            return urlFilterNode;
        }

        public override void SetXml(XmlNode node)
        {
            // Children are matched by element name. Unknown names are ignored, and a missing
            // element leaves the matching list and flags as they are.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "MustContain":
                        this.ParseListFromXmlDocument(this.MustContainsKeywords, childNode);
                        // This attribute is optional; when it is absent, the current value is
                        // kept.
                        if (childNode.Attributes["IsMustContainsKeywordsOnlyInDomains"] != null) this.IsMustContainsKeywordsOnlyInDomains = Convert.ToBoolean(childNode.Attributes["IsMustContainsKeywordsOnlyInDomains"].Value);
                        break;

                    case "MustNotContain":
                        this.ParseListFromXmlDocument(this.MustNotContainsKeywords, childNode);
                        break;

                    case "ExcludeTheseSites":
                        this.ParseListFromXmlDocument(this.ExcludeTheseSites, childNode);
                        break;

                    case "RemoveTheseTextsFromWebPage":
                        this.ParseListFromXmlDocument(this.RemoveTheseTextsFromWebPage, childNode);
                        break;

                    case "ValidDomains":
                        this.ParseListFromXmlDocument(this.ValidDomains, childNode);
                        // This attribute is read without a presence check, so a ValidDomains
                        // element must carry it.
                        this.IsMustHaveValidRootDomain = Convert.ToBoolean(childNode.Attributes["IsMustHaveValidRootDomain"].Value);
                        break;

                    case "PageMustContainsText":
                        this.ParseListFromXmlDocument(this.PageMustContainsText, childNode);
                        // The three match attributes are required on PageMustContainsText; only
                        // IsTextOnPageAddInResults may be absent, and then it becomes false.
                        this.IsMatchAnyText = Convert.ToBoolean(childNode.Attributes["IsMatchAnyText"].Value);
                        this.IsMatchAllTexts = Convert.ToBoolean(childNode.Attributes["IsMatchAllTexts"].Value);
                        this.IsSearchOnlyInMetaTags = Convert.ToBoolean(childNode.Attributes["IsSearchOnlyInMetaTags"].Value);
                        this.IsTextOnPageAddInResults = childNode.Attributes["IsTextOnPageAddInResults"] != null ? Convert.ToBoolean(childNode.Attributes["IsTextOnPageAddInResults"].Value) : false; 
                        break;
                }
            }

            // Both match modes being false leaves no mode chosen, so any-text matching is switched
            // on; for example, IsMatchAnyText="False" with IsMatchAllTexts="False" loads as
            // any-text.
            if (!this.IsMatchAnyText && !this.IsMatchAllTexts)
            {
                // Someone had a bug in a saved file, so forcing it here
                this.IsMatchAnyText = true;
            }

            // The base Filter gets the same node after this class's own children are read.
            base.SetXml(node);
        }
    }
}

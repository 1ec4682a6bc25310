using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Properties;
using MSHTML;

namespace SmartBrowser
{
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Markers that stand in a pattern under construction for ".*?" (comm1, comm2), "(" (comm3),
        /// "|" (comm4) and ")" (comm5). They pass Regex.Escape unchanged and pages have them no
        /// more: DocumentPrepare replaces every comment.
        /// </summary>
        const string comm1 = "<!--1-->";
        const string comm2 = "<!--2-->";
        const string comm3 = "<!--3-->";
        const string comm4 = "<!--4-->";
        const string comm5 = "<!--5-->";

        /// <summary>
        /// A currency, as prices show it.
        /// </summary>
        private string money = @"(\$|[\s^]pln|[\s^]zł|[\s^]usd|[\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\.\s]?|uah)";
        /// <summary>
        /// The words before a price that make it the sale price, and the words before or after a
        /// price that make it the old one.
        /// </summary>
        private string sale = @"(sale|now)( price)?\s*:?\s*";
        private string priceExpr = @"\s*\(?(was|old price|regular price|list price|msrp)\s*:?\)?\s*";

        private BrowserLogForm browserFormLog;
        private SubItemsEditForm SubItemsEditForm;
        private IHTMLDocument2 documentWB1;
        private IHTMLTxtRange rangeWB1;
        private HtmlElement fictItm;
        private HtmlElement itemToAppend;
        private Cursor cur;

        /// <summary>
        /// The editor's page (its HTML) and the address and start expression the picking began with.
        /// </summary>
        private string wdeHtml = "";
        private string WdeStartUrl = "";
        private string WdeStartRegExp = "";
        private string notePadHtml = "";
        private string NavigateUrl = "";
        private string webBrowser1StatusText = "";
        private string threadStr = "";

        /// <summary>
        /// The expression being built: start (totalStrMem), end, the best set found so far and the
        /// unoptimised and remembered results.
        /// </summary>
        private string totalStrMem;
        private string endStr = "";
        private string regExpr1 = "";
        private string begStrBest;
        private string containsStrBest;
        private string endStrBest;
        private string beginWithNoOptim = "";
        private string containsNoOptim = "";
        private string endsWithNoOptim = "";
        private string MemBeginWith = "";
        private string memEndsWith = "";
        private bool multiLineBest;
        private int countBest;
        private int okTxt;

        /// <summary>
        /// The log's item frames and the tags around the picked items.
        /// </summary>
        private string itemToAppendId = "";
        private string mainItemToAppendInnerHtml = "";
        private string itmLogOuterHTML = "";
        private string openingTags = "";
        private string closingTags = "";
        private string[] openingTagsArr;
        private string[] closingTagsArr;

        /// <summary>
        /// The two picked items and what was found like them.
        /// </summary>
        private string[] textArr = new string[0];
        private string[] origTags1;
        private string[] origTags2;
        private string[] tagArr1;
        private string[] tagArr2;
        private int[] backLightEl = new int[0];
        private string[] backLightElType = new string[0];
        private int[] backLightSourceIndex = new int[0];
        private int backLightitemCount;
        private int itemCount;
        private IHTMLElement parentElement2;
        private IHTMLElement parentElement11;
        private IHTMLElement parentElement22;
        private IHTMLElement tempElem1;
        private IHTMLElement tempElem2;
        private int parent2Index = -1;
        private int parent22Index = -1;
        private int parentLevel;
        private List<int> commonParentIndex;
        private bool brTxt1;
        private bool brTxt2;
        private bool itemsSelected;

        /// <summary>
        /// The advanced search: the found items shown one at a time, and their sub-items.
        /// </summary>
        private IHTMLElement[] advSearchItms = new IHTMLElement[0];
        private IHTMLElement[] itemsToAdd = new IHTMLElement[0];
        private List<int> subItemsInt = new List<int>();
        private List<int> subItemsIntAll = new List<int>();
        private decimal nUpDBackLightitemCountOldValue = 1;
        private bool lockSelectItems;
        private bool imageSearch;

        private bool documentComplete;
        private bool flRefresh;
        private bool flExitButGo_MouseEnter;
        private DateTime butGoPressDateTime = DateTime.MaxValue;
        private bool lockLantern;
        private int noLantern;
        private bool isEnabledControlPanel1;
        private bool trigger;
        private int timer1Switch;
        private int timer1Ticks;

        /// <summary>
        /// The editor's page: setting it prepares the page for picking.
        /// </summary>
        public string WdeHtml
        {
            get { return wdeHtml; }
            set
            {
                wdeHtml = value;
                wdeHtml_TextChanged();
            }
        }

        /// <summary>
        /// Runs FonMatchCalc.FonRegEx, keeping the form responsive. It gives up on it after 10 s
        /// (regExTimeOut) or when the editor closes.
        /// </summary>
        private void FonRegExStart()
        {
            FonMatchCalc.FonRegEx.IsBackground = true;
            FonMatchCalc.regExTimeOut = false;
            FonMatchCalc.FonRegEx.Start();
            for (int i = 1; !FonMatchCalc.FonRegEx.Join(200); i++)
            {
                Application.DoEvents();
                if (CustomDataEditorForm.ExitProc || i == 50)
                {
                    FonMatchCalc.regExTimeOut = i == 50;
                    FonMatchCalc.FonRegEx.Abort();
                    break;
                }
            }
        }

        /// <summary>
        /// The rendered text of a fragment without its comments and scripts: through the page's
        /// scratch element fictItm, which DynMatchColl goes on using, or from the markup while the
        /// browser has no page.
        /// </summary>
        private string RemoveTags2(string inputStr)
        {
            return webBrowser1.Document == null ? GetBrowserText(inputStr, false) : RemoveTags(RemoveScrAndComm(inputStr));
        }

        /// <summary>
        /// The text a browser shows for the HTML: comments, scripts and styles go, a line or block
        /// break becomes a space, character references are decoded and white space is collapsed.
        /// Extended also gives an image's alternative text.
        /// </summary>
        internal string GetBrowserText(string html, bool extended)
        {
            string text = Regex.Replace(RemoveScrAndComm(html), "<style.*?</style>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (extended)
            {
                text = Regex.Replace(text, @"<img\b[^>]*?\balt\s*=\s*[""']?([^""'>]*)[^>]*>", " $1 ", RegexOptions.IgnoreCase);
            }
            text = Regex.Replace(text, @"<(br|/?(p|div|li|td|th|tr|h\d|table|ul|ol))\b[^>]*>", " ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return Regex.Replace(WebUtility.HtmlDecode(text), @"\s+", " ").Trim();
        }

        /// <summary>
        /// Takes the tags around the picked items, from the element (null: their common parent) up
        /// to the body, for the log: the arrays outermost first, openingTags and closingTags joined
        /// so that they wrap an item as the page does.
        /// </summary>
        private void GetCurrentStyle(IHTMLElement item)
        {
            if (item == null)
            {
                item = (IHTMLElement)documentWB1.all.item(commonParentIndex[0], commonParentIndex[0]);
            }
            List<string> opening = new List<string>();
            List<string> closing = new List<string>();
            for (; item != null && item.tagName != "BODY"; item = item.parentElement)
            {
                opening.Insert(0, Regex.Match(item.outerHTML, "^<[^>]*>").Value);
                closing.Add("</" + item.tagName + ">");
            }
            openingTagsArr = opening.ToArray();
            closingTagsArr = closing.ToArray();
            openingTags = string.Concat(openingTagsArr);
            closingTags = string.Concat(closingTagsArr);
        }

        /// <summary>
        /// A Color.Name as a page's style takes it: an ARGB number such as "ff80ff80" becomes
        /// "#80ff80", a colour name stays.
        /// </summary>
        private string NormColorName(string name)
        {
            return Regex.IsMatch(name, "^[0-9a-fA-F]{8}$") ? "#" + name.Substring(2) : name;
        }

        /// <summary>
        /// Loads the address ("about:" pages as they are), with the UsAgent user agent when one is
        /// set; documentComplete waits for the new page.
        /// </summary>
        private void NavigatePlus(string url)
        {
            documentComplete = false;
            Uri uri = url.StartsWith("about:") ? new Uri(url) : HTTPUtils.CreateUri(url);
            webBrowser1.Navigate(uri, null, null, UsAgent == "" ? null : "User-Agent: " + UsAgent + "\r\n");
        }

        /// <summary>
        /// The clipboard's text when it is one web address, otherwise "".
        /// </summary>
        private string GetUrlFromClipboard()
        {
            string text = Clipboard.GetText().Trim();
            return Regex.IsMatch(text, @"^(https?://|www\.)\S+$", RegexOptions.IgnoreCase) ? text : "";
        }

        /// <summary>
        /// Flips the blink state of the highlight.
        /// </summary>
        private void Trigger()
        {
            trigger = !trigger;
        }

        /// <summary>
        /// An image's address made absolute against the page's (CustomDataEditorForm.AbsUri).
        /// </summary>
        private string AbsUrlSet(string src)
        {
            Uri baseUri, uri;
            return Uri.TryCreate(CustomDataEditorForm.AbsUri, UriKind.Absolute, out baseUri) && Uri.TryCreate(baseUri, src, out uri) ? uri.AbsoluteUri : src;
        }

        /// <summary>
        /// Takes one element of a found item as a price candidate, when the item's text shows its
        /// price and no candidate inside it holds that price already. An element that holds the
        /// price alone goes to prices, one with more text to pricesInText; a price named so
        /// ("Price: $12") is the item's price at once. Candidates are marked WDE-Pro_Price.
        /// </summary>
        private void VerPrice(IHTMLElement element, ref IHTMLElement[] prices, ref IHTMLElement[] pricesInText, string rowText)
        {
            string text = element.innerText;
            if (string.IsNullOrEmpty(text) || element.outerHTML.Contains("WDE-Pro_Price"))
            {
                return;
            }
            string price = money + @"\s*\d[\d\., ']*|\d[\d\., ']*\s*" + money;
            Match match = Regex.Match(text, price, RegexOptions.IgnoreCase);
            if (!match.Success || !rowText.Contains(Regex.Replace(match.Value.Trim(), @"\s+", " ")))
            {
                return;
            }
            element.setAttribute("WDE-Pro_Price", "1", 0);
            if (match.Value.Trim() == text.Trim())
            {
                Array.Resize(ref prices, prices.Length + 1);
                prices[prices.Length - 1] = element;
            }
            else if (Regex.IsMatch(text, @"^\s*([\w ]* )?price\s*:?\s*(" + price + @")\s*$", RegexOptions.IgnoreCase))
            {
                SubItems[2] = new IHTMLElement[] { element };
                SubItemsNames[2] = "Price";
            }
            else
            {
                Array.Resize(ref pricesInText, pricesInText.Length + 1);
                pricesInText[pricesInText.Length - 1] = element;
            }
        }

        /// <summary>
        /// Highlights the named sub-item the spinner points at, in place of the one before.
        /// </summary>
        private void nUpDAutoSelectedItemCount_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (IHTMLElement row in advSearchItms)
                {
                    DeSelectItem(row, "3");
                }
                int index = (int)nUpDAutoSelectedItemCount.Value - 1;
                foreach (IHTMLElement element in SubItems[index])
                {
                    SelectItem(element, 3, false);
                }
                gBoxSel.Text = gBoxSel.Text.Substring(0, gBoxSel.Text.IndexOf(":") + 1) + " selected " + (index + 1)
                    + " named subitem (" + SubItemsNames[index] + ") of " + nUpDAutoSelectedItemCount.Maximum;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Highlights the element of the item the spinner of all sub-items points at, in place of
        /// the one before.
        /// </summary>
        private void nUpDAllItemCount_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (IHTMLElement row in advSearchItms)
                {
                    DeSelectItem(row, "3");
                }
                int index = (int)nUpDAllItemCount.Value - 1;
                IHTMLElementCollection all = ((IHTMLDocument2)webBrowser1.Document.DomDocument).all;
                SelectItem((IHTMLElement)all.item(subItemsIntAll[index], subItemsIntAll[index]), 3, false);
                gBoxSel.Text = gBoxSel.Text.Substring(0, gBoxSel.Text.IndexOf(":") + 1) + " selected " + (index + 1)
                    + " unnamed subitem (" + (index + 1) + ") of all " + nUpDAllItemCount.Maximum;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The window's placement and the choices of the settings panel.
        /// </summary>
        private void LoadSettings()
        {
            Settings settings = Settings.Default;
            Location = settings.BrowserFormLocanion;
            Size = settings.BrowserFormSize;
            WindowState = settings.BrowserFormWinState;
            comboBox1.Text = settings.comboBox1Text;
            keepBrowsingHistory.Checked = settings.KeepBrowsingHistory;
            numberOfStoredPages.Value = settings.NumberOfStoredPages;
            showTimeTrainingMode.Value = settings.TrainingModeShowTime;
            checkBox1.Checked = settings.toolTipsShow;
            chbLantern.Checked = settings.chbLanternChecked;
            lightColorPanel.BackColor = settings.lightColorPanelBackColor;
            lightAltColorPanel.BackColor = settings.lightAltColorPanelBackColor;
            darkColorPanel.BackColor = settings.darkColorPanelBackColor;
            darkAltColorPanel.BackColor = settings.darkAltColorPanelBackColor;
            middleColorLight.BackColor = settings.MiddleColor;
            middleColorDark.BackColor = settings.MiddleColorDark;
            subItemsLightColor.BackColor = settings.subItemsLightColor;
            cBoxLightBackLight.Checked = settings.LightBackcolor;
            chBautoDetermineLight.Checked = settings.ChBautoDetermineLight;
            chBautoDetermineDark.Checked = settings.ChBautoDetermineDark;
            chBoxFindIimage.Checked = settings.FindImages;
            chBoxFindObjectName.Checked = settings.FindName;
            chBoxFindPrice.Checked = settings.FindPrice;
            chBoxFindOldPrice.Checked = settings.FindOldPrice;
            chBoxFindDescriptions.Checked = settings.FindDescriptions;
        }

        private void SaveSettings()
        {
            Settings settings = Settings.Default;
            settings.BrowserFormWinState = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
            if (WindowState == FormWindowState.Normal)
            {
                settings.BrowserFormLocanion = Location;
                settings.BrowserFormSize = Size;
            }
            settings.comboBox1Text = comboBox1.Text;
            settings.KeepBrowsingHistory = keepBrowsingHistory.Checked;
            settings.NumberOfStoredPages = numberOfStoredPages.Value;
            settings.TrainingModeShowTime = showTimeTrainingMode.Value;
            settings.toolTipsShow = checkBox1.Checked;
            settings.chbLanternChecked = chbLantern.Checked;
            settings.lightColorPanelBackColor = lightColorPanel.BackColor;
            settings.lightAltColorPanelBackColor = lightAltColorPanel.BackColor;
            settings.darkColorPanelBackColor = darkColorPanel.BackColor;
            settings.darkAltColorPanelBackColor = darkAltColorPanel.BackColor;
            settings.MiddleColor = middleColorLight.BackColor;
            settings.MiddleColorDark = middleColorDark.BackColor;
            settings.subItemsLightColor = subItemsLightColor.BackColor;
            settings.LightBackcolor = cBoxLightBackLight.Checked;
            settings.FindImages = chBoxFindIimage.Checked;
            settings.FindName = chBoxFindObjectName.Checked;
            settings.FindPrice = chBoxFindPrice.Checked;
            settings.FindOldPrice = chBoxFindOldPrice.Checked;
            settings.FindDescriptions = chBoxFindDescriptions.Checked;
        }
    }
}

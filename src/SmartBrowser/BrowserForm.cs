/*
 * Keeps an HTML log of found items in a second browser window attached to the form, and adds
 * helpers for scrolling and deselecting items. ClearLog resets the log page. When the
 * advanced-search check box is ticked, it also picks and tags the element that later items go
 * into, and saves any surrounding table markup. ApendItemLog then adds one numbered FIELDSET per
 * item, either by rewriting the body markup or by appending a DOM node to that chosen element, so
 * in advanced mode ClearLog must run first. The two methods share itemToAppend,
 * mainItemToAppendInnerHtml, openingTags and closingTags.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using MSHTML;



namespace SmartBrowser
{
	public partial class BrowserForm : System.Windows.Forms.Form 
	{
        /// <summary>
        /// Returns without clearing even the text box when the log browser has no document or body
        /// yet.
        /// </summary>
        private void ClearLog()
        { 

            HtmlDocument doc = this.browserFormLog.webBrowserLog.Document;
            if(doc == null || doc.Body == null) return;
            this.browserFormLog.richTextBox1.Clear();
            if(this.chBoxAdvSearch == null || !this.chBoxAdvSearch.Checked)
            {
                this.browserFormLog.webBrowserLog.Document.Body.InnerHtml = "<BR>";
            }
            else
            {
                string strOpen;
                if(this.openingTagsArr == null || this.openingTagsArr.Length == 0)
                {
                    strOpen = "<DIV>";
                }
                else
                {
                    strOpen = this.openingTagsArr[0];
                }
                this.browserFormLog.webBrowserLog.Document.Body.InnerHtml = "<BR>";
                // Appending strOpen after the body reset makes the browser parse it into real
                // elements, which the scan over Body.All below then finds.
                doc.Body.InnerHtml += strOpen;
                HtmlElementCollection argCol = doc.Body.All; 
                if(argCol.Count > 0)
                {
                    // Scanning from the end picks the last, deepest element the opening markup
                    // produced, and skips STYLE, LINK and elements with an empty tag name; for
                    // example "<TABLE><TR><TD>" ends on the TD.
                    for(int j = argCol.Count - 1; j >= 0; j--)
                    {
                        HtmlElement argEl = argCol[j];
                        if(argEl.TagName == "STYLE" || argEl.TagName == "LINK" || argEl.TagName == "")
                        {
                            continue;
                        }
                        this.itemToAppend = argEl;
                        break;
                    }
                }
                else
                {
                    this.itemToAppend = doc.Body;
                }
                string elArgTagNm = this.itemToAppend.TagName;
                this.mainItemToAppendInnerHtml = "";
                switch(elArgTagNm)
                {
                    case "TABLE":
                    case "TBODY":
                    case "THEAD":
                    case "TFOOT":
                    case "TH":
                    case "TR":
                    case "TD":
                        // Items cannot be placed directly inside table parts, so a marker is
                        // written here. Because it is set as InnerText, the browser stores it
                        // escaped, and ApendItemLog searches for the escaped form "&lt;!--Insert
                        // here--&gt;".
                        this.itemToAppend.InnerText = "<!--Insert here-->";
                        HtmlElement par = this.itemToAppend;
                        // Climbs past every table-part ancestor to the first element outside the
                        // table, e.g. TD → TR → TABLE → BODY; that outer element becomes the
                        // insertion point.
                        do
                        {
                            par = par.Parent;
                        }while(par.TagName == "TABLE" || par.TagName == "TBODY" || 
                               par.TagName == "THEAD" || par.TagName == "TFOOT" ||
                               par.TagName == "TH" || par.TagName == "TR" || par.TagName == "TD");

                        this.itemToAppend = par;
                        // The outer element's markup, which now holds the escaped marker, is kept
                        // as a template and the element is emptied, so each later item gets its
                        // own copy of the table structure.
                        this.mainItemToAppendInnerHtml = par.InnerHtml;
                        par.InnerHtml = "";
                        break;
                    default:
                        break;
                }
                // Gives the insertion point an id if it has none, then records it in
                // itemToAppendId.
                if(String.IsNullOrEmpty(this.itemToAppend.Id))
                {
                    this.itemToAppend.Id = "WDE-Pro_ItemToAppend";
                }
                this.itemToAppendId = this.itemToAppend.Id;
            }
        }

        /// <summary>
        /// Adds the item with zero-based index number to the log; number 0 gives id WDE-Pro_0 and
        /// the caption Item № 1. An empty item, a missing document and any exception inside are
        /// silently ignored.
        /// </summary>
        private void ApendItemLog(string item, int number)
        {
            if(this.browserFormLog.webBrowserLog.Document == null || this.browserFormLog.webBrowserLog.Document.Body == null || item == "")
            {
                return;
            }
            try
            {
                if(this.chBoxAdvSearch == null || !this.chBoxAdvSearch.Checked)
                {
                    HtmlElement bodyArg = this.browserFormLog.webBrowserLog.Document.Body;
                    // Reassigning the whole body markup makes the browser reparse every earlier
                    // entry along with the new FIELDSET, whose inner DIV holds the item followed
                    // by closingTags.
                    bodyArg.InnerHtml = bodyArg.InnerHtml + "<P>" + 
                        "<FIELDSET id=WDE-Pro_" + number.ToString() + " style='border-radius:1em;" + 
                            "'><LEGEND style=\r\n                "+
                            "'display: inline-block;\r\n                "+
                            "color: Blue;\r\n                "+
                            "align='left'"+
                            "style='border: 0;\r\n                "+ 
                            "font-weight: normal ;\r\n                "+
                            "font-family: Verdna, Arial, Helvetica, sans-serif; " + ";\r\n                "+ 
                            "font-size: 14px;'>Item № " + (number + 1).ToString() + "</LEGEND><BR>" + 
                            "<DIV id=WDE-Pro-1_" + (number + 1).ToString() + " style='algin: center'>" +
                            item + 
                            this.closingTags + 
                            "</DIV>" +
                            "</FIELDSET>";
                            // The new FIELDSET is found through the MSHTML interface and scrolled
                            // so its bottom edge lines up with the bottom of the view.
                            var doc3 = this.browserFormLog.webBrowserLog.Document.DomDocument as IHTMLDocument3 ;
                            var el = doc3.getElementById("WDE-Pro_" + number.ToString());
                            el.scrollIntoView(false);
                }
                else
                {
                    HtmlElement elBase = null;
                    // An existing FIELDSET with this id means the item belongs to an entry already
                    // shown, so it is appended there and no new entry is made.
                    elBase = this.browserFormLog.webBrowserLog.Document.GetElementById("WDE-Pro_" + number.ToString());
                    string color = "Blue";
                    if(elBase == null)
                    {

                        if(this.mainItemToAppendInnerHtml != "")
                        {
                            // When ClearLog saved table markup, the escaped marker is replaced by
                            // the item, which places the item inside a fresh copy of that table.
                            item = this.mainItemToAppendInnerHtml.Replace("&lt;!--Insert here--&gt;", item);
                        }
                        elBase = this.browserFormLog.webBrowserLog.Document.CreateElement("FIELDSET");
                        elBase.Id = "WDE-Pro_" + number.ToString();


                        // Null opening or closing tags become empty strings before they wrap the
                        // item.
                        if(String.IsNullOrEmpty(this.openingTags))
                        {
                            this.openingTags = "";
                        }
                        if(String.IsNullOrEmpty(this.closingTags))
                        {
                            this.closingTags = "";
                        }


                        elBase.InnerHtml = "<LEGEND style=\r\n'display: inline-block;\r\ncolor: " + color + "'\r\nalign='left'style='border: 0;\r\nBACKGROUND-COLOR: WhiteSmoke;\r\nfont-weight: normal ;\r\nfont-family: Verdna, Arial, Helvetica, sans-serif;\r\nfont-size: 14px;'>Item № " + (number + 1).ToString() + "</LEGEND><BR>" + this.openingTags +  item + this.closingTags;
                        // Needs itemToAppend from ClearLog; if it is unset, this call throws and
                        // the outer catch drops the item.
                        this.itemToAppend.AppendChild(elBase);
                    }
                    else
                    {
                        try
                        {
                            // A failure to extend an existing entry is ignored, and the styling
                            // and counter update below still run.
                            elBase.InnerHtml = elBase.InnerHtml + item;
                        }
                        catch(Exception) {}
                    }
                    var doc4 = this.browserFormLog.webBrowserLog.Document.DomDocument as IHTMLDocument3;
                    var iEl = doc4.getElementById("WDE-Pro_" + number.ToString());

                    if(this.chBoxAdvSearch != null && this.chBoxAdvSearch.Checked)
                    {
                        IHTMLElement2 el2 = (IHTMLElement2)iEl;
                        IHTMLCurrentStyle compCSS = el2.currentStyle;


                        // Replaces the FIELDSET's inline style so each entry shows as a rounded,
                        // bordered list item sized to its content.
                        iEl.style.cssText = "\r\n" + 
                            "display: list-item;\r\n" + 
                            "border: solid 1px #CCC;\r\n" + 
                            "border-radius:1em;\r\n" +
                            "padding: 3px;\r\n" +
                            "margin: 3px;\r\n" +
                            "overflow: hidden;\r\n"+
                            "height: auto;\r\n"+
                            "width: auto;\r\n"
                           ;
                    }
                    // The counter receives the one-based count, e.g. 5 after the item with number
                    // 4.
                    this.browserFormLog.nUpDBackLightItemCount.Value = number + 1;
                    this.browserFormLog.Refresh();
                }
            }
            catch(Exception){}
        }

        /// <summary>
        /// Passes each stored advanced-search item with the argument "0" to DeSelectItem; a null or
        /// empty array does nothing.
        /// </summary>
        private void DeSelectAdvSearchItms()
        {
            if(this.advSearchItms == null || this.advSearchItms.Length == 0)
            {
                return;
            }
            for(int i = 0; i < this.advSearchItms.Length; i++)
            {
                this.DeSelectItem(this.advSearchItms[i], "0");
            }
        }
        /// <summary>
        /// A true flag lines the target up with the top of the view, false with the bottom.
        /// </summary>
        private void ScrollIntoViewPlus(IHTMLElement itm, bool flag)
        {
            bool theFlag = false;
            switch(itm.tagName)
            {
                // For DIV and FORM, the first descendant with text or an image is scrolled to,
                // searching from the start for top alignment and from the end for bottom
                // alignment, so the visible content edge lands on the chosen side.
                case "DIV":
                case "FORM":
                    IHTMLElementCollection coll = (IHTMLElementCollection)itm.all;
                    if(coll.length > 0)
                    {
                        if(flag)
                        {
                            for(int i = 0; i < coll.length; i++)
                            {
                                IHTMLElement el = (IHTMLElement)coll.item(i, i);
                                if(String.IsNullOrEmpty(el.innerText) == false || el.tagName == "IMG")
                                {
                                    theFlag = true;
                                    el.scrollIntoView(flag);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for(int i = coll.length - 1; i >= 0; i--)
                            {
                                IHTMLElement el = (IHTMLElement)coll.item(i, i);
                                if(String.IsNullOrEmpty(el.innerText) == false || el.tagName == "IMG")
                                {
                                    theFlag = true;
                                    el.scrollIntoView(flag);
                                    break;
                                }
                            }

                        }
                    }
                    // With no such descendant, the parent is scrolled instead, and any error, such
                    // as a missing parent, is swallowed.
                    if(theFlag == false)
                    {
                        try
                        {
                            itm.parentElement.scrollIntoView(flag);
                        }
                        catch(Exception){}
                    }
                    break;
                default:
                    itm.scrollIntoView(flag);
                    break;
            }
        }
        /// <summary>
        /// Passes null for the extra argument and a local backLight flag that starts false, and
        /// discards whatever value the full overload writes back.
        /// </summary>
        private string[] DynMatchColl(string inpStr, string beg, string contains, string end)
        {
            bool backLight = false;
            return this.DynMatchColl(inpStr, beg, contains, end, null, ref backLight);
        }
	}
}

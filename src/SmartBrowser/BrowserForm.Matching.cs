/*
 * Finds repeated items in a page's HTML with a regex built from begin, contains and end strings,
 * running each match step on a worker thread through FonMatchCalc. When highlighting is asked for,
 * it tags the matches in the HTML with a Wde-Pro-Index attribute alternating "1" and "2", reloads
 * the body, and walks the DOM to select and log elements whose whitespace-free text rebuilds each
 * item. WriteMessage closes one item at a time by advancing the shared count and expected text,
 * and GetNextIndex lets the walk skip whole subtrees. A highlight run can be recorded as the best
 * begin/contains/end set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;

namespace SmartBrowser
{
    public partial class BrowserForm : Form
    {

        /// <summary>
        /// Returns the raw match strings. It returns null on a regex timeout, on a mismatch against
        /// comrArr, on a failed highlight step or on any exception. backLight goes in as the
        /// request to highlight and comes out true only if the highlight fully succeeded. When
        /// comrArr is null, textArr is rebuilt from the tag-stripped text of each match. When
        /// comrArr is given, each stripped match must equal the comrArr entry at the same position.
        /// </summary>
        private string[] DynMatchColl(string inpStr, string beg, string contains,
                                      string end, string[] comrArr, ref bool backLight)
        {
            try
            {
                // brTxt1 and brTxt2 start false on every call; later they are set only by the
                // parent-index checks near the end.
                brTxt1 = false;
                brTxt2 = false;
                string[] items = new string[] {};
                string[] itemsIndex = new string[] {};
                
                // textArr is cleared only in collecting mode; in comparison mode it keeps the
                // texts from an earlier call.
                if(comrArr == null)
                {
                    Array.Resize(ref this.textArr, 0);
                }
                string patt;
                // beg and end are pasted in as regex text, not as literals. For example, beg "<b>"
                // and end "</b>" give "(?<=<b>).+?(?=</b>)", which matches at least one character
                // strictly between them. With contains, the ".*?" on each side allows empty text
                // around it.
                if(string.IsNullOrEmpty(contains))
                {
                    patt = "(?<="+beg+").+?(?="+end+")";
                }
                else
                {
                    patt = "(?<="+beg+").*?"+contains+".*?(?="+end+")";
                }
                
                patt = FonMatchCalc.UnescapeSpaceSymbols(patt);
                
                FonMatchCalc.Input = inpStr;
                FonMatchCalc.Pattern = patt;
                
                // The success flag is cleared before each worker start, so a result left over from
                // an earlier run cannot count as a match. The first pass runs with MultiLine off.
                FonMatchCalc.LastMatchSucceeded = false;
                FonMatchCalc.MultiLine = false;
                FonMatchCalc.FonRegEx = new System.Threading.Thread(FonMatchCalc.ThreadProc);
                FonRegExStart();
                // The second pass, with MultiLine on, runs only when the first pass found nothing.
                // The flag stays as set, and SetBestStrings later copies it as the mode of the
                // best run.
                if(!FonMatchCalc.LastMatchSucceeded & !FonMatchCalc.MultiLine)
                {
                    FonMatchCalc.LastMatchSucceeded = false;
                    FonMatchCalc.MultiLine = true;
                    FonMatchCalc.FonRegEx = new System.Threading.Thread(FonMatchCalc.ThreadProc);
                    FonRegExStart();
                }
                // A timeout in either opening pass ends the call with null and resets the progress
                // bar; errors from the bar itself are ignored.
                if(FonMatchCalc.regExTimeOut)
                {
                    backLight = false;
                    try
                    {
                        toolStripProgressBar1.Value = 0;
                    }
                    catch (Exception)
                    {
                    }
                    return null;
                }
                
                // Each pass handles the current match in FonMatchCalc.LastMatch, then starts a new
                // worker thread to fetch the next one. The loop ends when a fetch reports no
                // success.
                while(FonMatchCalc.LastMatchSucceeded)
                {
                    // DoEvents lets the form repaint and handle the abort control between matches.
                    Application.DoEvents();
                    // items keeps each match exactly as found, while matchText, with tags removed,
                    // is what gets compared and stored in textArr.
                    string matchText = RemoveTags2(FonMatchCalc.LastMatch.Value);
                    // On abort, the items gathered so far are returned rather than null.
                    if(!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                    {
                        FonMatchCalc.Input = "";
                        FonMatchCalc.Pattern = "";
                        return items;
                    }
                    if(FonMatchCalc.regExTimeOut)
                    {
                        FonMatchCalc.Input = "";
                        FonMatchCalc.Pattern = "";
                        backLight = false;
                        return null;
                    }
                    // The bar counts 0 to 20 and wraps, since (20 + 1) % 21 is 0.
                    toolStripProgressBar1.Style = ProgressBarStyle.Blocks;
                    toolStripProgressBar1.Maximum = 20;
                    toolStripProgressBar1.Value = (toolStripProgressBar1.Value + 1)
                        % (toolStripProgressBar1.Maximum + 1);
                    ArrAddItem(ref items, FonMatchCalc.LastMatch.Value);
                    if(backLight)
                    {
                        Array.Resize(ref itemsIndex, itemsIndex.Length
                                     + 1);
                        // txt is the whole input before the match; the searches below run right to
                        // left in it, so they find the occurrence closest to the match.
                        string txt = inpStr.Substring(0, FonMatchCalc.LastMatch.Index);
    
                        string pattern = beg;
                        // When beg is not itself a tag, it is widened to the last "<...beg" run
                        // before the match and escaped. The stored prefix then starts at a "<".
                        if(!pattern.TrimStart().StartsWith("<"))
                        {
                            pattern = Regex.Escape(Regex.Match(txt, "<.*?"+beg, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.RightToLeft).Value);
                        }
                        // The first try is case-insensitive only. If it finds nothing, the retry
                        // adds (?s) so that "." also crosses line breaks inside the prefix.
                        itemsIndex[itemsIndex.Length - 1] = Regex.Match(txt, "(?i)" +
                                                                        pattern, RegexOptions.RightToLeft).Value;
                        // items and itemsIndex grow together while highlighting, so items.Length -
                        // 1 is also the last slot of itemsIndex.
                        if(string.IsNullOrEmpty(itemsIndex[items.Length - 1]))
                        {
                            itemsIndex[itemsIndex.Length - 1] = Regex.Match(txt, "(?s)(?i)" +
                                                                            pattern, RegexOptions.RightToLeft).Value;
                        }
                    }

                    // In comparison mode the whole result becomes null as soon as there are more
                    // matches than comrArr entries, or any text differs at its position.
                    if(comrArr != null)
                    {
                        if(items.Length > comrArr.Length || items.Length == 0)
                        {
                            items = null;
                            break;
                        }
                        string t = comrArr[items.Length - 1];
                        if(t != matchText)
                        {
                            items = null;
                            break;
                        }
                    }
                    else
                    {
                        ArrAddItem(ref textArr, matchText);
                    }
                    
                    FonMatchCalc.FonRegEx = new System.Threading.Thread(FonMatchCalc.ThreadProc);
                    FonRegExStart();
                    
                    // A timeout while fetching a later match throws away every result and clears
                    // backLight.
                    if(FonMatchCalc.regExTimeOut)
                    {
                        backLight = false;
                        items = null;
                        break; //timeout
                    }
                }
                FonMatchCalc.Input = "";
                FonMatchCalc.Pattern = "";
                if(backLight)
                {
                    // Highlighting needs at least two item texts; with exactly one, the call
                    // returns null.
                    if(textArr.Length == 1)
                    {
                        backLight = false;
                        return null;
                    }
                    // ItemsHtmlArr stays empty unless the highlight path reaches its end, where it
                    // is set to items.
                    ItemsHtmlArr = new string[] {};
                    toolStripProgressBar1.Style = ProgressBarStyle.Blocks;
                    if(items == null || items.Length == 0)
                    {
                        backLight = false;
                        return items;
                    }
                    gBoxSel.Text = "Selection: found 0 displayed item(s)";
                    // These three arrays are parallel, one slot per highlighted element. They hold
                    // its position in bodyColl, its "1"/"2" colour index and its sourceIndex, and
                    // they are rebuilt on every highlight run.
                    Array.Resize(ref this.backLightEl, 0);
                    Array.Resize(ref this.backLightElType, 0);
                    Array.Resize(ref this.backLightSourceIndex, 0);
                    int itemCount = 0;
                    SetWithBegEnd();
                    MSHTML.IHTMLDocument2 doc = (MSHTML.IHTMLDocument2)webBrowser1.Document.DomDocument;
                    MSHTML.IHTMLElementCollection alls = doc.all;
                    MSHTML.IHTMLElement bodyElement = (MSHTML.IHTMLElement)doc.body;
                    MSHTML.IHTMLElementCollection bodyColl = (MSHTML.IHTMLElementCollection)bodyElement.all;
                    StatusStrip ss = browserFormLog.statusStrip1;
                    ToolStripStatusLabel tsslbl = (ToolStripStatusLabel)ss.Items["toolStripStatusLabel2"];
                    browserFormLog.toolStripStatusLabel2.Text = "Found 0 displayed item(s)";
                    string tbrxt = textArr[itemCount];
                    tbrxt = Regex.Replace(tbrxt, @"\s", "");
                    ClearLog();
                    // Markers are written into tmpInp only. inpStr stays unmarked, so the fallback
                    // search below still sees the original text.
                    string tmpInp = inpStr;
                    string tmp = "";
                    for(int i = 0; i < items.Length; i++)
                    {
                        // disInd is 1 for items 0, 2, 4… and 2 for items 1, 3…, so neighbouring
                        // items carry different marker values.
                        int disInd = (i % 2) + 1;
                        // For a text item, the stored opening-tag prefix is joined to it, then cut
                        // to start at the first opening (not "</") tag. For example, "<td
                        // class=x>" plus "42" gives "<td class=x>42".
                        if(!items[i].TrimStart().StartsWith("<"))
                        {
                            tmp = itemsIndex[i] + items[i];
                            tmp = Regex.Match(tmp, @"(?i)<(?!/).*?" + Regex.Escape(items[i]), RegexOptions.Multiline | RegexOptions.Singleline).Value;
                        }
                        else
                        {
                            tmp = items[i];
                        }
                        // The search for the fragment is exact and case-sensitive, and it runs on
                        // the partly marked copy.
                        int ind = tmpInp.IndexOf(tmp);
                        if(ind == -1)
                        {
                            // As a fallback for text items, the closest "<...item" run in the
                            // unmarked input replaces items[i]. The returned item can therefore
                            // carry tag text in front of the match.
                            if(!items[i].TrimStart().StartsWith("<"))
                            {
                                string itemPatt = Regex.Escape(items[i]);
                                itemPatt = FonMatchCalc.UnescapeSpaceSymbols(itemPatt);
                                string pattern = Regex.Match(inpStr, "<.*?" + itemPatt, RegexOptions.RightToLeft | RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Value;
                                items[i] = pattern;
                                ind = tmpInp.IndexOf(items[i]);
                            }
                            // A fragment that is still missing, or that sits at position 0, ends
                            // the call with null and clears backLight.
                            if(!(ind > 0))
                            {
                                backLight = false;
                                return null;
                            }
                            tmp = items[i];
                        }
                        // length is the size of the unmarked fragment, so Remove below cuts
                        // exactly that text before the marked version goes in.
                        int length = tmp.Length;
                        string tmp2 = tmp;
                        // With no ">" in the fragment, its opening tag is cut off inside it. The
                        // marker then goes after "<", one word character and a space. For example,
                        // "<a href=" becomes "<a  Wde-Pro-Index=\"1\" href=". Longer tag names do
                        // not match this, and the fragment is then left unmarked.
                        if(tmp.IndexOf(">") < 0)
                        {
                            Match mt = Regex.Match(tmp, "<" + @"\w ");
                            if(mt.Success)
                            {
                                tmp2 = tmp.
                                    Insert(tmp.IndexOf(mt.Value) + mt.Value.Length,
                                           " Wde-Pro-Index=\"" + disInd.
                                           ToString() + "\" ");
                                // Any failure to splice the marked fragment into tmpInp is
                                // ignored, and that item stays unmarked.
                                try
                                {
                                    tmpInp = tmpInp.Remove(ind, length);
                                    tmpInp = tmpInp.Insert(ind, tmp2);
                                }
                                catch (Exception)
                                {
                                }
                                Application.DoEvents();
                            }
                        }
                        else
                        {
                            // Each opening tag in the fragment is marked, except tags starting
                            // with "<!" and <br tags. For example, "<td class=x>" becomes "<td
                            // class=x Wde-Pro-Index=\"2\" >".
                            MatchCollection mC = Regex.Matches(tmp, fullOpeningTag);
                            foreach(Match m in mC)
                            {
                                string t = m.Value;
                                if(t.StartsWith("<!") || t.ToLower().StartsWith("<br"))
                                {
                                    continue;
                                }
                                Match mt = Regex.Match(t, "/?>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                                t = t.Insert(t.LastIndexOf(mt.Value), " Wde-Pro-Index=\"" + disInd.
                                             ToString() + "\" ");
                                // The tag is replaced at the first place its text occurs in tmp2.
                                // Once "<td>" is marked it no longer contains "<td>", so a second
                                // identical "<td>" gets the next replacement.
                                int mLength = tmp2.IndexOf(m.Value);
                                tmp2 = tmp2.Remove(mLength, m.Value.Length);
                                tmp2 = tmp2.Insert(mLength, t);
                            }
                            try
                            {
                                tmpInp = tmpInp.Remove(ind, length);
                                tmpInp = tmpInp.Insert(ind, tmp2);
                            }
                            catch (Exception)
                            {
                            }
                            Application.DoEvents();
                        }
                    }
                        // The page body is replaced with the marked HTML. The walk below reads the
                        // Wde-Pro-Index attributes from this rebuilt body.
                        webBrowser1.Document.Body.InnerHtml = tmpInp;
                        Application.DoEvents();
                        AddBodyEventHandler();
                        parentElement = (MSHTML.IHTMLElement)alls.item(parentIndex, parentIndex);
                        parentElement2 = (MSHTML.IHTMLElement)alls.item(parent2Index, parent2Index);
                        int itemParentNumber = 0;
                        int itemParent2Number = 0;
                        // When parentIndex is 0, both parent checks count as passed, and the log
                        // numbers are fixed at 0 and 1. Otherwise -1 means "not found yet", and
                        // WriteMessage fills the numbers in.
                        if(parentIndex == 0)
                        {
                            itemParentNumber = 0;
                            itemParent2Number = 1;
                            brTxt1 = true;
                            brTxt2 = true;
                        }
                        else
                        {
                            itemParentNumber = -1;
                            itemParent2Number = -1;
                        }

                        // nextItem is true while an item has been started but not yet closed by
                        // WriteMessage.
                        bool nextItem = false;

                        // curDiInd is the marker value expected for the next item; it starts at
                        // "1" to match item 0.
                        string curDiInd = "1";
                        itmLogOuterHTML = "";
                        // itmText holds the expected whitespace-free text of the current item;
                        // WriteMessage moves it on to the next entry of textArr.
                        string itmText = Regex.Replace(textArr[0], @"\s", "");
                        MSHTML.IHTMLElement itm = null;
                        // Walks every element in the body in source order. i is advanced past
                        // whole subtrees (GetNextIndex, i += descendants.length), so each marked item is
                        // visited once.
                        for(int i = 0; i < bodyColl.length; i++)
                        {
                            if(!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                            {
                                try
                                {
                                    toolStripProgressBar1.Value = 0;
                                }
                                catch (Exception)
                                {
                                }
                                return items;
                            }
                            MSHTML.IHTMLElement el = (MSHTML.IHTMLElement)bodyColl.item(i, i);
                            // An element whose outerHTML has no marker has none anywhere in its
                            // subtree. Its descendants follow it in bodyColl, so adding their
                            // count and then i++ skips the whole subtree.
                            if(el.outerHTML.IndexOf(" Wde-Pro-Index=\"") < 0)
                            {
                                MSHTML.IHTMLElementCollection descendants = (MSHTML.IHTMLElementCollection)el.all;
                                i += descendants.length;
                            }
                            else
                            {
                                string n = el.getAttribute("Wde-Pro-Index", 0).ToString();
                                // Between items, an element whose marker differs from the expected
                                // value is passed over, which keeps the walk in step with the 1/2
                                // alternation.
                                if(string.IsNullOrEmpty(n))
                                {
                                    continue;
                                }
                                else if(!nextItem && curDiInd != n)
                                {
                                    continue;
                                }
                                // First the walk tries to match the whole item in one element.
                                if(!nextItem && itmText != "")
                                {
                                    MSHTML.IHTMLElement iE = el;
                                    MSHTML.IHTMLElement el2 = null;
                                    // The climb skips ancestors with empty or shorter text. On an
                                    // equal ancestor it remembers it and keeps climbing, so the
                                    // outermost equal ancestor in a run wins. At the first longer
                                    // or different ancestor it stops, and the marked element
                                    // itself is chosen instead if its own text equals the item.
                                    do
                                    {
                                        iE = iE.parentElement;
                                        string iETx = iE.innerText;
                                        if(string.IsNullOrEmpty(iETx))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            iETx = Regex.Replace(iE.innerText, @"\s", "");
                                            if(iETx.Length < itmText.Length)
                                            {
                                                continue;
                                            }
                                            else if(iETx == itmText)
                                            {
                                                el2 = iE;
                                            }
                                            else
                                            {
                                                if(!string.IsNullOrEmpty(el.innerText))
                                                {
                                                    iETx = Regex.Replace(el.innerText, @"\s", "");
                                                    if(itmText == iETx)
                                                    {
                                                        el2 = el;
                                                    }
                                                }
                                                break;
                                            }
                                        }
                                    }while(iE.sourceIndex > bodySourceIndex);
                                    if(el2 != null)
                                    {
                                        el = el2;
                                        Array.Resize(ref this.backLightEl, this.backLightEl.Length + 1);
                                        Array.Resize(ref this.backLightElType, this.backLightElType.Length + 1);
                                        Array.Resize(ref this.backLightSourceIndex, this.backLightSourceIndex.Length + 1);
                                        // A bodyColl position is sourceIndex - bodySourceIndex -
                                        // 1; GetNextIndex uses the same formula.
                                        this.backLightEl[this.backLightEl.Length - 1] = el.sourceIndex - bodySourceIndex - 1;
                                        this.backLightElType[this.backLightEl.Length - 1] = curDiInd;
                                        this.backLightSourceIndex[this.backLightSourceIndex.Length - 1] = el.sourceIndex;
                                        itmLogOuterHTML = el.outerHTML.Trim();
                                        SelectItem(el, Convert.ToInt32(curDiInd), false, true);
                                        // The item is complete in one element, so WriteMessage
                                        // logs it at once and advances itemCount and itmText.
                                        WriteMessage(ref itmLogOuterHTML, ref itemCount, ref itemParentNumber, ref itemParent2Number, ref itmText, el, items, ref nextItem);
                                        int index = Convert.ToInt32(curDiInd);
                                        // Toggles the expected marker, "1" to "2" and "2" to "1".
                                        curDiInd = ((index % 2) + 1).ToString();
                                        GetNextIndex(ref i, el);
                                        continue;
                                    }
                                }
                                // A marker change while an item is open means a new item has
                                // started. The open item is flushed with the last element added
                                // (itm), and the walk follows the new marker.
                                if(curDiInd != n)
                                {
                                    WriteMessage(ref itmLogOuterHTML, ref itemCount, ref itemParentNumber, ref itemParent2Number, ref itmText, itm, items, ref nextItem);
                                    curDiInd = n;
                                }
                                nextItem = true;
                                // Only elements with an empty WDE-Pro attribute are added to the
                                // current item; the others keep their state and are not recorded
                                // in itm.
                                string itmWD = el.getAttribute("WDE-Pro", 0).ToString();
                                if(string.IsNullOrEmpty(itmWD))
                                {
                                    // fictItm works as a scratch element. The HTML gathered so far
                                    // plus this element is turned into text, which is then
                                    // compared with the expected text.
                                    fictItm.InnerHtml = itmLogOuterHTML + el.outerHTML.Trim();
                                    string fictTxt = fictItm.InnerText;
                                    if(!string.IsNullOrEmpty(fictTxt))
                                    {
                                        fictTxt = Regex.Replace(fictTxt, @"\s", "");
                                    }
                                    else
                                    {
                                        fictTxt = "";
                                    }
                                    // When the gathered text overshoots, itmText may be widened to
                                    // take it in. For example, itmText "Price10" and fictTxt
                                    // "Price10USD": the leading excess "Pri" is not a prefix of
                                    // the raw item, so the other branch appends "USD". itmText
                                    // becomes "Price10USD" and the element fits below.
                                    if(fictTxt.Length > itmText.Length)
                                    {
                                        string difTxt = fictTxt.Substring(0, fictTxt.Length - itmText.Length);
                                        if(items[itemCount].StartsWith(difTxt))
                                        {
                                            string difTxt2 = difTxt + itmText;
                                            if(difTxt2 == fictTxt)
                                            {
                                                itmText = difTxt2;
                                            }
                                        }
                                        else
                                        {
                                            difTxt = fictTxt.Remove(0, itmText.Length);
                                            if(fictTxt.EndsWith(difTxt))
                                            {
                                                if(itmText + difTxt == fictTxt)
                                                {
                                                    itmText += difTxt;
                                                }
                                            }
                                        }
                                    }
                                    // The element's text fits inside the item, so the whole
                                    // element is recorded and its subtree is skipped.
                                    if(fictTxt.Length <= itmText.Length)
                                    {
                                        Array.Resize(ref this.backLightEl, this.backLightEl.Length + 1);
                                        Array.Resize(ref this.backLightElType, this.backLightElType.Length + 1);
                                        Array.Resize(ref this.backLightSourceIndex, this.backLightSourceIndex.Length + 1);
                                        this.backLightEl[this.backLightEl.Length - 1] = i;
                                        this.backLightElType[this.backLightEl.Length - 1] = curDiInd;
                                        this.backLightSourceIndex[this.backLightSourceIndex.Length - 1] = el.sourceIndex;
                                        itmLogOuterHTML += el.outerHTML.Trim();
                                        SelectItem(el, Convert.ToInt32(curDiInd), false, true);
                                        GetNextIndex(ref i, el);
                                    }
                                    else
                                    {
                                        // The element's text reaches past the item, so its
                                        // descendants are tried one by one in source order
                                        // instead. The progress bar is rescaled to their count.
                                        MSHTML.IHTMLElementCollection descendants = (MSHTML.IHTMLElementCollection)el.all;
                                        toolStripProgressBar1.Maximum = descendants.length;
                                        for(int n2 = i + 1; n2 <= i + descendants.length; n2++)
                                        {
                                            if(!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                                            {
                                                try
                                                {
                                                    toolStripProgressBar1.Value = 0;
                                                }
                                                catch (Exception)
                                                {
                                                }
                                                return items;
                                            }
                                            toolStripProgressBar1.Value = (toolStripProgressBar1.Value + 1)
                                                % (toolStripProgressBar1.Maximum + 1);
                                            Application.DoEvents();
                                            MSHTML.IHTMLElement el4 = (MSHTML.IHTMLElement)bodyColl.item(n2, n2);
                                            fictItm.InnerHtml = itmLogOuterHTML + (el4.outerHTML.Trim());
                                            fictTxt = fictItm.InnerText;
                                            // Descendants with a non-empty WDE-Pro attribute are
                                            // left out.
                                            itmWD = el4.getAttribute("WDE-Pro", 0).ToString();
                                            if(!string.IsNullOrEmpty(itmWD))
                                            {
                                                continue;
                                            }
                                            if(string.IsNullOrEmpty(fictTxt))
                                            {
                                                fictTxt = "";
                                            }
                                            else
                                            {
                                                fictTxt = Regex.Replace(fictTxt, @"\s", "");
                                            }
                                            if(fictTxt.Length > itmText.Length)
                                            {
                                                if(itmText.StartsWith(fictTxt))
                                                {
                                                    backLight = false;
                                                    return null;
                                                }
                                            }
                                            // A descendant that still leaves the item short is
                                            // recorded, and the loop goes on.
                                            if(fictTxt.Length < itmText.Length)
                                            {
                                                Array.Resize(ref this.backLightEl, this.backLightEl.Length + 1);
                                                Array.Resize(ref this.backLightElType, this.backLightElType.Length + 1);
                                                Array.Resize(ref this.backLightSourceIndex, this.backLightSourceIndex.Length + 1);
                                                this.backLightEl[this.backLightEl.Length - 1] = n2;
                                                this.backLightElType[this.backLightEl.Length - 1] = curDiInd;
                                                this.backLightSourceIndex[this.backLightSourceIndex.Length - 1] = el4.sourceIndex;
                                                itmLogOuterHTML += el4.outerHTML.Trim();
                                                SelectItem(el4, Convert.ToInt32(curDiInd), false, true);
                                                GetNextIndex(ref i, el4);
                                            }
                                            else if(fictTxt.Length == itmText.Length)
                                            {
                                                // A descendant that completes the text exactly
                                                // closes the item and skips the rest of the outer
                                                // element's subtree.
                                                Array.Resize(ref this.backLightEl, this.backLightEl.Length + 1);
                                                Array.Resize(ref this.backLightElType, this.backLightElType.Length + 1);
                                                Array.Resize(ref this.backLightSourceIndex, this.backLightSourceIndex.Length + 1);
                                                this.backLightEl[this.backLightEl.Length - 1] = n2;
                                                this.backLightElType[this.backLightEl.Length - 1] = curDiInd;
                                                this.backLightSourceIndex[this.backLightSourceIndex.Length - 1] = el4.sourceIndex;
                                                itmLogOuterHTML += el4.outerHTML.Trim();
                                                SelectItem(el4, Convert.ToInt32(curDiInd), false, true);
                                                WriteMessage(ref itmLogOuterHTML, ref itemCount, ref itemParentNumber, ref itemParent2Number, ref itmText, el4, items, ref nextItem);
                                                GetNextIndex(ref i, el);
                                                break;
                                            }
                                            else
                                            {
                                                // An overshooting descendant is undone by cutting
                                                // its HTML off the end of fictItm. The item gathered
                                                // so far is then flushed with itm, and the outer
                                                // subtree is skipped. Errors here are ignored, and
                                                // the loop moves to the next descendant.
                                                try
                                                {
                                                    fictItm.InnerHtml = fictItm.InnerHtml.Substring(0, fictItm.InnerHtml.Length - el4.outerHTML.Trim().Length);
                                                    fictTxt = fictItm.InnerText;
                                                    fictTxt = Regex.Replace(fictTxt, @"\s", "");
                                                    WriteMessage(ref itmLogOuterHTML, ref itemCount, ref itemParentNumber, ref itemParent2Number, ref itmText, itm, items, ref nextItem);
                                                    GetNextIndex(ref i, el);
                                                    break;
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }
                                    }
                                    // itm keeps the last outer element added, so a later flush has
                                    // an element to scroll to and to test against the parent
                                    // indexes.
                                    itm = el;
                                }
                            }
                        }
                        //сброс последнего итерированного элемента;
                        //устанавливает стыковку предыдущих элементов   
                        WriteMessage(ref itmLogOuterHTML, ref itemCount, ref itemParentNumber, ref itemParent2Number, ref itmText, itm, items, ref nextItem);
                        // The log entry with the parent's item number is checked against
                        // browserTxt1. Its text is read after dropping a leading run of 7
                        // characters plus the 1-based number. For example, number 4 gives "5" and
                        // removes 8 characters. Whitespace is stripped before the comparison.
                        if(itemParentNumber > -1)
                        {
                            if(!brTxt1)
                            {
                                HtmlElement logEntry = browserFormLog.webBrowserLog.Document
                                    .GetElementById("WDE-Pro_" + itemParentNumber);
                                string t = logEntry.InnerText;
                                string number = (itemParentNumber + 1).ToString();
                                int ll = 7 + number.Length;
                                t = t.Remove(0, ll);
                                t = Regex.Replace(t, @"\s", "");
                                if(t == browserTxt1)
                                {
                                    brTxt1 = true;
                                }
                            }
                        }
                        if(itemParent2Number > -1)
                        {
                            if(!brTxt2)
                            {
                                HtmlElement logEntry = browserFormLog.webBrowserLog.Document
                                    .GetElementById("WDE-Pro_" + itemParent2Number);
                                string t = logEntry.InnerText;
                                string number = (itemParent2Number + 1).ToString();
                                int ll = 7 + number.Length;
                                t = t.Remove(0, ll);
                                t = Regex.Replace(t, @"\s", "");
                                if(t == browserTxt2)
                                {
                                    brTxt2 = true;
                                }
                            }
                        }
                        // The dynamic highlight control is enabled only when at least one element
                        // was recorded.
                        dynamicHl.Enabled = this.backLightEl.Length > 0;
                        backLightitemCount = itemCount;
                        // Highlighting fails when there is only one text, or when the logged item
                        // count differs from the number of texts.
                        if(this.textArr.Length == 1 || this.textArr.Length != itemCount)
                        {
                            backLight = false;
                        }
                        // Scores the run: 0 when neither parent text matched, 1 when one did, 2
                        // when both did, and 3 when both did and backLight still holds.
                        short txtCond = 0;
                        if(brTxt1 == false & brTxt2 == false)
                        {
                            txtCond = 0;
                        }
                        else if(brTxt1 & brTxt2 & backLight)
                        {
                            txtCond = 3;
                        }
                        else if(brTxt1 & brTxt2)
                        {
                            txtCond = 2;
                        }
                        else
                        {
                            txtCond = 1;
                        }
                        if(txtCond > 0)
                        {
                            // A scored run replaces the stored best only if its score is at least
                            // okTxt and it found strictly more items. For example, with okTxt 2
                            // and countBest 5, a run scoring 2 with 7 items replaces it; a run
                            // scoring 3 with 5 items does not.
                            if(txtCond >= okTxt)
                            {
                                if(countBest < backLightitemCount)
                                {
                                    okTxt = txtCond;
                                    countBest = backLightitemCount;
                                    SetBestStrings(beg, contains, end);
                                }
                            }
                        }
                        // backLight comes out true only when highlighting succeeded and both
                        // parent texts matched.
                        if(!backLight | !brTxt1 | !brTxt2)
                            backLight = false;
                    //InnerHtml отбираем в items
                    ItemsHtmlArr = items;
                }
                toolStripProgressBar1.Style = ProgressBarStyle.Blocks;
                toolStripProgressBar1.Value = 0;
                return items;
            }
            catch (Exception)
            {
                // Any exception, including one from the DOM or the log page, ends the call with
                // null and clears backLight.
                backLight = false;
                return null;
            }
        }

        /// <summary>
        /// Sets i to the bodyColl position of the element's last descendant, so the caller's i++
        /// lands just past the element's subtree. When the element has no descendants, i is left as
        /// is, and i++ goes to the next element in source order.
        /// </summary>
        private void GetNextIndex(ref int i, MSHTML.IHTMLElement item)
        {
            MSHTML.IHTMLElementCollection descendants = (MSHTML.IHTMLElementCollection)item.all;
            if(descendants.length == 0)
            {
                return;
            }
            else
            {
                item = (MSHTML.IHTMLElement)descendants.item(descendants.length - 1, descendants.length - 1);
                i = item.sourceIndex - bodySourceIndex - 1;
            }    
        }

        /// <summary>
        /// Closes the current item. It logs the item, fills parentNumber and parent2Number the
        /// first time an item reaches the parent positions, clears the gathered HTML, increments
        /// count and loads the next expected text. It does nothing when there is no element or no
        /// gathered HTML, so repeated flushes are harmless.
        /// </summary>
        private void WriteMessage(ref string itmLogOuterHTML, ref int count,
                                        ref int parentNumber, ref int parent2Number,
                                        ref string itmText, MSHTML.IHTMLElement itm,
                                        string[] arr, ref bool nextItem)
        {
            if(itm == null || itmLogOuterHTML == "")
            {
                return;
            }
            nextItem = false;
            // With advanced search checked, the gathered HTML is logged; otherwise the item's text
            // is logged, or the raw match when that text is blank.
            if(chBoxAdvSearch != null && chBoxAdvSearch.Checked)
            {
                ApendItemLog(itmLogOuterHTML, count);
            }
            else
            {
                if(!string.IsNullOrEmpty(textArr[count].Trim()))
                {
                    ApendItemLog(textArr[count], count);
                }
                else
                {
                    ApendItemLog(arr[count], count);
                }
            }
            // parentNumber becomes count for the first item at or after parentIndex in source
            // order, or for the first item that ends at or after parentIndex because its last
            // descendant reaches that index.
            if(parentNumber == -1)
            {
                if(itm.sourceIndex < parentIndex)
                {
                    MSHTML.IHTMLElementCollection descendants = (MSHTML.IHTMLElementCollection)itm.all;
                    if(descendants.length > 0)
                    {
                        MSHTML.IHTMLElement itm2 = 
                            (MSHTML.IHTMLElement)descendants.item(descendants.length - 1, descendants.length - 1);
                        if(itm2.sourceIndex >= parentIndex)
                        {
                            parentNumber = count;
                        }
                    }
                }
                else
                {
                    parentNumber = count;
                }
            }
            if(parent2Number == -1)
            {
                if(itm.sourceIndex < parent2Index)
                {
                    MSHTML.IHTMLElementCollection descendants = (MSHTML.IHTMLElementCollection)itm.all;
                    if(descendants.length > 0)
                    {
                        MSHTML.IHTMLElement itm2 = 
                            (MSHTML.IHTMLElement)descendants.item(descendants.length - 1, descendants.length - 1);
                        if(itm2.sourceIndex >= parent2Index)
                        {
                            parent2Number = count;
                        }
                    }
                }
                else
                {
                    parent2Number = count;
                }
            }
            StatusStrip ss = browserFormLog.statusStrip1;
            ToolStripStatusLabel tsslbl = (ToolStripStatusLabel)ss.Items["toolStripStatusLabel2"];
            itmLogOuterHTML = "";
            // Past the last text, itmText keeps its old value while count goes on rising.
            count++;
            if(count < this.textArr.Length)
            {
                itmText = this.textArr[count];
                itmText = Regex.Replace(itmText, @"\s", "");
            }
            gBoxSel.Text = "Selection: found " + count + " displayed item(s)";
            toolStripStatusLabel1.Text = "Selected " + count + " item(s)";
            tsslbl.Text = "Found " + count + " displayed item(s)";
            // Each closed item is scrolled into view, and the progress bar steps once.
            ScrollIntoViewPlus(itm, false);
            toolStripProgressBar1.Value = (toolStripProgressBar1.Value + 1) % (toolStripProgressBar1.Maximum + 1);
            Application.DoEvents();
        }
        
        /// <summary>
        /// Replaces the shared fictItm with a new element before converting, so later scratch uses
        /// of fictItm work on that element. It returns an empty string when no element could be
        /// made or the element has no text.
        /// </summary>
        private string RemoveTags(string inputStr)
        {
            string result = String.Empty;
            fictItm = NewHtmlElement();
            if(fictItm == null)
            {
                return String.Empty;
            }
            fictItm.InnerHtml = inputStr;
            result = fictItm.InnerText;
            if(result == null)
            {
                return String.Empty;
            }
            return result;
        }   
        
        /// <summary>
        /// Stores the strings of the best run and the MultiLine mode of the last search. TrimStart
        /// and TrimEnd remove every leading "(" and every trailing ")", not just one.
        /// </summary>
        private void SetBestStrings(string beg, string contains, string end)
        {
            countBest = backLightitemCount;
            beg = beg.TrimStart('(');
            beg = beg.TrimEnd(')');
            begStrBest = beg;
            contains = contains.TrimStart('(');
            contains = contains.TrimEnd(')');
            containsStrBest = contains;
            end = end.TrimStart('(');
            end = end.TrimEnd(')');
            // After the trim, end also loses its last character. For example, "(</b>x)" becomes
            // "</b>x" and then "</b>". If an unescaped "|" remains, one more character is cut from
            // each end.
            if(!string.IsNullOrEmpty(end))
            {
                end = end.Substring(0, end.Length - 1);
                if(Regex.Match(end, "(?<!\\\\)\\|").Success)
                {
                    end = end.Remove(0, 1);
                    end = end.Remove(end.Length - 1, 1);
                }
            }
            endStrBest = end;
            multiLineBest = FonMatchCalc.MultiLine;
        }

        /// <summary>
        /// Pulls a number out of text such as a price. It returns -1 when nothing can be parsed.
        /// Runs start with a digit and hold no minus sign, so a parsed result is never negative and
        /// -1 stays distinct.
        /// </summary>
        private decimal StringToDecimalConvert(string data)
        {
            decimal result = new decimal(0);
            // A run is a digit followed by any digits, dots, commas, quotes or apostrophes. For
            // example, "$1,234.50" gives the run "1,234.50".
            MatchCollection mc = Regex.Matches(data, @"\d[\d\.,\""\']*");
            if (mc.Count == 1)
            {
                data = mc[0].Value;
            }
            else
            {
                // With zero or several runs, the run closest to the first match of the money
                // pattern is chosen, measured as the gap between them. With no runs, tmp stays
                // empty, and the conversion below fails and returns -1.
                int min = data.Length;
                string money2 = Regex.Match(data, money).Value;
                string tmp = ""; 
                for (int i = 0; i < mc.Count; i++)
                {
                    string value = mc[i].Value;
                    int ind = data.IndexOf(value);
                    int ind2 = data.IndexOf(money2);
                    int m = 0;
                    if (ind > ind2)
                    {
                        m = ind - ind2 - money2.Length;
                    }
                    else
                    {
                        m = ind2 - ind - value.Length;
                    }
                    if (m < min)                    
                    {
                        min = m;
                        tmp = value;
                    }
                }
                data = tmp;
            }
            // When both a comma and a dot are present, commas are taken as thousand separators and
            // dropped, so "1,234.50" becomes "1234.50". A lone comma is read as a decimal point,
            // so "12,5" becomes 12.5. Apostrophes and quotes are removed, so "1'000" becomes 1000.
            if (data.IndexOf(",") >= 0 && data.IndexOf(".") > 0)
            {
                data = data.Replace(",", "");
            }
            data = data.Replace(",", ".");
            data = data.Replace("'", "");
            data = data.Replace("\"", "");
            // Turns the decimal point into the current culture's separator, which Convert.ToDecimal
            // reads.
            data = data.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            // Input that still fails to convert, such as "1.2.3", returns -1.
            try
            {
                result = Convert.ToDecimal(data);
            }
            catch (Exception)
            {
                return new decimal(-1);
            }
            return result;
        }

        /// <summary>
        /// Turns on the navigation lock once the user has selected text in the page. It does
        /// nothing when the lock is already on or selection is disabled.
        /// </summary>
        private void navigLockExec()
        {
            if(navigLock.Checked || !selectionEnabled.Checked)
            {
                return;
            }
            MSHTML.IHTMLDocument2 doc = (MSHTML.IHTMLDocument2)(webBrowser1.Document.DomDocument);         
            MSHTML.IHTMLSelectionObject iSel = doc.selection;
            MSHTML.IHTMLTxtRange iSelRange = null;
            // When no text range can be created from the current selection, the method returns
            // before AddBodyEventHandler is called.
            try
            {
                iSelRange = (MSHTML.IHTMLTxtRange) iSel.createRange();
            }
            catch (Exception)
            {
                return;
            }
            if(!string.IsNullOrEmpty(iSelRange.text))
            {
                navigLock.Checked = true;
            }
            // The body event handlers are re-attached whether or not any text was selected.
            AddBodyEventHandler();
        }
    }
}

/*
 * Maps elements picked in the rendered page back onto the page's source markup. GetOrigTags walks
 * every element under the DOM body in source order while a regex steps through the prepared body
 * text one opening tag at a time. A tag is paired with an element only when tag name, id and class
 * agree, which VerIdAndClassName checks using GetTagName, GetItemId and GetClassName. From that
 * alignment it cuts out the selected source and the tag runs before, inside and after it. Tags
 * that cannot be aligned are remembered in IgnorTags or in the paired InvalidInCurrentContextTags
 * arrays, which later calls read, so a result depends on earlier calls. The remaining members are
 * small string, array and element helpers.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Security.Policy;
using System.Security.Permissions;
using IHTMLElement = MSHTML.IHTMLElement;
using IHTMLElementCollection = MSHTML.IHTMLElementCollection;
using IHTMLDocument2 = MSHTML.IHTMLDocument2;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using System.Text.RegularExpressions;

#endregion

namespace SmartBrowser
{
    /// <summary>
    /// Form browser.
    /// </summary>
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Placeholder empty HTML comment that ParentTag puts in place of the element's own inner
        /// HTML, so the parent markup before it can be cut off.
        /// </summary>
        const string comment = "<!---->";
        /// <summary>
        /// Matches one opening tag: a '&lt;' not followed by '/', then the shortest run without
        /// another '&lt;' up to '&gt;'. It is the default pattern of MatchCollToStrArr and is used
        /// to find the last opening tag at the item's end.
        /// </summary>
        const string fullOpeningTag = "<[^/][^<]*?>";
        /// <summary>
        /// Same pattern with inline ignore-case and single-line flags; GetOrigTags steps through
        /// the prepared body with it.
        /// </summary>
        const string openingTagNoScr = "(?i)(?s)<[^/][^<]*?>";

        /// <summary>
        /// Cached prepared body markup; GetOrigTags fills it through DocumentPrepare when it is
        /// empty and returns null if it stays empty.
        /// </summary>
        private string bodyPrep = null;
        /// <summary>
        /// Whitespace-free text of the item found by a call with type 1; browserTxt2 holds the same
        /// for type 2.
        /// </summary>
        private string browserTxt1 = null;
        private string browserTxt2 = null;
        /// <summary>
        /// Swapped together with parent11Index whenever GetOrigTags swaps its two elements, so each
        /// index stays paired with its element.
        /// </summary>
        private int parentIndex = -1;
        private int parent11Index = -1;
        public WebBrowserEx webBrowser1;
        public ToolStripProgressBar toolStripProgressBar1;
        public CheckBox selectionEnabled;
        public Button abortProc;
        public ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Tag names that matched no aligned element in their context. Entry k pairs with
        /// invalidInCurrentContextTagsPos[k], so both arrays must grow together, as GetOrigTags
        /// does.
        /// </summary>
        public string[] InvalidInCurrentContextTags;
        /// <summary>
        /// Tag names GetOrigTags steps over in the source; a name is appended when the document has
        /// no element with that tag.
        /// </summary>
        public string[] IgnorTags;
        /// <summary>
        /// Subtracted from the scope end to size the progress bar.
        /// </summary>
        private int bodySourceIndex = 0;
        private IHTMLElement parentElement;
        private int[] invalidInCurrentContextTagsPos;

        /// <summary>
        /// return orig tags.
        /// </summary>
        /// <param name="itm"></param>
        /// <param name="itm2"></param>
        /// <param name="type"></param>
        /// <param name="itm11"></param>
        /// <param name="itm22"></param>
        /// <returns></returns>
        public string[] GetOrigTags(IHTMLElement itm, IHTMLElement itm2, int type, IHTMLElement itm11, IHTMLElement itm22, string inputStr)
        {
            // Fills a seven-slot result: 0 the first run of tags after the item's source, 1 the
            // closing tags that end the item, 2 the item's first opening tag, 3 the item's source
            // text, 4 the source from an outer same-text ancestor up to the item plus slot 2, 5
            // the start of the first tag past the scope, 6 the tags just before the item. Returns
            // null on abort, when nothing aligns, or after recording a troublesome tag; type 5
            // returns with slot 2 only.
            IHTMLDocument2 tmp = webBrowser1.Document.DomDocument as IHTMLDocument2;
            IHTMLElement htmlBody = tmp.body;
            // All elements under the body, in source order; the loop index addresses them, and the
            // sourceIndex values come from the same document.
            IHTMLElementCollection itmcol = (IHTMLElementCollection)htmlBody.all;
            if (itmcol.length == 0)
            {
                return null;
            }
            // DocumentPrepare is expected to set bodyPrep; the second check stops the call when it
            // did not.
            if (string.IsNullOrEmpty(bodyPrep))
            {
                DocumentPrepare();
                if (string.IsNullOrEmpty(bodyPrep))
                {
                    return null;
                }
            }
            string body = bodyPrep;

            body = body.Trim();
            // m is the cursor into the source: each NextTagName call moves it on and reports the
            // full tag text in OrigPageText.
            Match m = Regex.Match(body, openingTagNoScr, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            string openTagName;
            string matchValue = "";
            string matchVal2 = "";
            string OrigPageText;
            int i;
            int itemDescriptionStart = -1;
            int endPos;
            int itemStart = -1;
            int itemEnd = -1;
            int scopeEnd = -1;
            IHTMLElement up;
            IHTMLElement cur = itm;
            IHTMLElement cur1 = itm;
            IHTMLElement tmpOut;
            IHTMLElementCollection itColl;
            int itmLength;
            if (itm2 != null)
            {
                // Orders the pair by source position so itm is the first selected element and itm2
                // the last; the scope then runs from itm to the end of itm2.
                if (itm.sourceIndex > itm2.sourceIndex)
                {
                    this.Swap(ref itm, ref itm2);
                    this.Swap(ref parentIndex, ref parent11Index);
                }
                // The last element of itm2's subtree, or itm2 itself when it has none, marks the
                // scope end. For example, itm2 at source index 40 with descendants 41..43 gives a
                // length of 3, item(2) and scopeEnd 43.
                itColl = (IHTMLElementCollection)itm2.all;
                itmLength = itColl.length - 1;
                if (itmLength > -1)
                {
                    tmpOut = (IHTMLElement)itColl.item(itmLength, itmLength);
                }
                else
                {
                    tmpOut = itm2;
                }
                scopeEnd = tmpOut.sourceIndex;
                cur = itm;
                cur1 = itm;
            }
            else
            {
                itColl = (IHTMLElementCollection)itm.all;
                itmLength = itColl.length - 1;
                if (itmLength > -1)
                {
                    tmpOut = (IHTMLElement)itColl.item(itmLength, itmLength);
                }
                else
                {
                    tmpOut = itm;
                }
            }

            // scopeEnd is set again here so the single-element branch gets it as well.
            scopeEnd = tmpOut.sourceIndex;
            toolStripProgressBar1.Maximum = scopeEnd - bodySourceIndex;
            toolStripStatusLabel1.Text = "Analysis of selected items...";
            int parentItemsSortStart = -1;
            string itemText = cur1.innerText;
            string parentItemText = itemText;
            // Climbs from itm while the parent's whitespace-free text equals the child's, so cur
            // ends as the outermost ancestor whose text is still that of itm. For example, a span
            // alone inside a link with the same text gives cur = the link. Reaching the root
            // returns null.
            do
            {
                cur = cur1;
                cur1 = cur1.parentElement;
                if (cur1 == null)
                {
                    return null;
                }
                itemText = cur.innerText;
                if (!string.IsNullOrEmpty(itemText))
                {
                    itemText = Regex.Replace(itemText, @"\s", "");
                }
                parentItemText = cur1.innerText;
                if (!string.IsNullOrEmpty(parentItemText))
                {
                    parentItemText = Regex.Replace(parentItemText, @"\s", "");
                }
            }
            while (itemText == parentItemText);
            // The source index is kept only when an ancestor shares the text; slot 4 then starts
            // at that ancestor's tag.
            if (cur != itm)
            {
                parentItemsSortStart = cur.sourceIndex;
            }
            endPos = 0;
            // Primes the cursor with the first tag; a body with no tag yields no candidate, and
            // the call returns null.
            string tagCandidate = NextTagName(ref m, out OrigPageText);
            if (string.IsNullOrEmpty(tagCandidate))
            {
                return null;
            }
            int tagCandidatePosition = -1;
            // Result slots, indexed as described above; slots that are never filled stay null.
            string[] matchColVs = new string[7];
            i = 0;
            int itmi = i;
            int itemIndex;
            // Each pass looks at one DOM element. The source cursor only moves when a tag is
            // consumed, so a tag stays pending until an element with the same name, id and class
            // comes along.
            while (itmi < itmcol.length)
            {
                // Progress wraps to zero past Maximum instead of overflowing, so the bar cycles on
                // long pages.
                toolStripProgressBar1.Value = (toolStripProgressBar1.Value + 1) % (toolStripProgressBar1.Maximum + 1);
                // A disabled abort button or the editor's exit flag ends the scan with null; the
                // bar reset swallows any exception.
                if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                {
                    try
                    {
                        toolStripProgressBar1.Value = 0;
                    }
                    catch (Exception err)
                    {
                    }
                    return null;
                }
                i = itmi;
                // Offset of the current tag text at or after endPos. It is compared with the
                // recorded offsets of invalid tags below.
                tagCandidatePosition = body.IndexOf(OrigPageText, endPos);
                // Steps over ignored tag names; running out of tags ends the call with null.
                while (Array.IndexOf(IgnorTags, tagCandidate) >= 0)
                {
                    endPos = body.IndexOf(OrigPageText, endPos);
                    tagCandidate = NextTagName(ref m, out OrigPageText);
                    endPos = body.IndexOf(OrigPageText, endPos);
                    if (string.IsNullOrEmpty(tagCandidate))
                    {
                        return null;
                    }
                }
                // A tag at an offset recorded as invalid in context is skipped once. The two
                // arrays are indexed in step.
                for (int i3 = 0; i3 < InvalidInCurrentContextTags.Length; i3++)
                {
                    if (tagCandidatePosition == invalidInCurrentContextTagsPos[i3])
                    {
                        tagCandidate = NextTagName(ref m, out OrigPageText);
                        endPos = body.IndexOf(OrigPageText, endPos);
                        if (tagCandidate == "")
                        {
                            return null;
                        }
                        break;
                    }
                }
                // Element i is read by its position in body.all; its tag name, id and class decide
                // whether it pairs with the pending tag.
                IHTMLElement item = (IHTMLElement)itmcol.item(i, i);
                matchValue = item.tagName.ToLower();

                string itemOuterHTML = item.outerHTML;
                string curOuterHTML1 = item.innerHTML;
                string curInnerTxt = item.innerText;
                itemIndex = item.sourceIndex;

                // A non-matching element leaves the tag pending; only a match consumes or records
                // anything.
                if (!VerIdAndClassName(item, OrigPageText, tagCandidate))
                {
                }
                else
                {
                    // The first matched element at or inside the same-text ancestor records, as a
                    // string offset, where slot 4 will start.
                    if (parentItemsSortStart != -1)
                    {
                        if (itemIndex >= parentItemsSortStart)
                        {
                            if (matchColVs[4] == null)
                            {
                                endPos = body.IndexOf(OrigPageText, endPos);
                                matchColVs[4] = endPos.ToString();
                            }
                        }
                    }
                    // Elements before the selection only move the cursor past their tag.
                    if (itemIndex < itm.sourceIndex)
                    {
                        endPos = body.IndexOf(OrigPageText, endPos) + OrigPageText.Length;
                        tagCandidate = NextTagName(ref m, out OrigPageText);
                    }
                    else
                    {
                        // Type 5 only needs the opening tag of the first matched element at or
                        // after itm.
                        if (type == 5)
                        {
                            selectionEnabled.Enabled = true;
                            try
                            {
                                toolStripProgressBar1.Value = 0;
                            }
                            catch (Exception err)
                            {
                            }
                            matchColVs[2] = OrigPageText;
                            return matchColVs;
                        }
                        // For a range, the description part starts at itm2's tag. For a single
                        // element with non-empty text, tags are pulled until one matches itm
                        // itself.
                        if (itm2 != null)
                        {
                            if (itemIndex == itm2.sourceIndex)
                            {
                                itemDescriptionStart = body.IndexOf(OrigPageText, endPos);
                            }
                        }
                        else
                        {
                            if (itemIndex == itm.sourceIndex)
                            {
                                if (!string.IsNullOrEmpty(itm.innerText))
                                {
                                    while (!VerIdAndClassName(itm, OrigPageText, tagCandidate))
                                    {
                                        tagCandidate = NextTagName(ref m, out OrigPageText);
                                        endPos = body.IndexOf(OrigPageText, endPos) + OrigPageText.Length;
                                        if (endPos == -1 || string.IsNullOrEmpty(tagCandidate))
                                        {
                                            try
                                            {
                                                toolStripProgressBar1.Value = 0;
                                            }
                                            catch (Exception err)
                                            {
                                            }
                                            return null;
                                        }
                                        // Keeps the form responsive while tags are pulled one by
                                        // one.
                                        Application.DoEvents();
                                    }
                                }
                            }
                        }
                        // The first matched element at or after itm starts the item: its tag text
                        // goes to slot 2 and its offset to itemStart.
                        if (matchColVs[2] == null)
                        {
                            matchColVs[2] = OrigPageText;
                            itemStart = body.IndexOf(OrigPageText, endPos);
                            endPos = itemStart;
                        }
                        // Moves endPos past the tag just matched.
                        int itemEndSrch = body.IndexOf(OrigPageText, endPos);
                        if (itemEndSrch > 0)
                        {
                            endPos = body.IndexOf(OrigPageText, endPos) + OrigPageText.Length;
                        }
                        // The first matched element beyond scopeEnd ends the item, and its tag's
                        // leading name-and-attribute fragment goes to slot 5. Because endPos has
                        // already moved past this tag, slot 3 includes it.
                        if (itemIndex > scopeEnd)
                        {
                            m = Regex.Match(OrigPageText, @"<[!a-z0-9 >=]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                            matchColVs[5] = m.Value;
                            break;
                        }
                        tagCandidate = NextTagName(ref m, out OrigPageText);
                    }
                }
                itmi++;
            }
            // Running through every element without passing the scope means some tag never lined
            // up. If the page has no element with that tag name, the name is added to IgnorTags.
            // Otherwise its offset and name are recorded as invalid in context, unless that offset
            // is already recorded. Either way the call returns null, and the next call skips the
            // recorded tag.
            if (itmi >= itmcol.length)
            {
                if (tagCandidate != "")
                {
                    HtmlElement itmEl = null;
                    try
                    {
                        // Any failure of the lookup leaves itmEl null, which is read as no such
                        // element.
                        itmEl = webBrowser1.Document.GetElementsByTagName(tagCandidate)[0];
                    }
                    catch (Exception err)
                    {
                    }
                    if (itmEl == null)
                    {
                        Array.Resize<string>(ref IgnorTags, IgnorTags.Length + 1);
                        IgnorTags[IgnorTags.Length - 1] = tagCandidate;
                    }
                    else
                    {
                        if (invalidInCurrentContextTagsPos.Length == 0)
                        {
                            Array.Resize<int>(ref invalidInCurrentContextTagsPos, invalidInCurrentContextTagsPos.Length + 1);
                            invalidInCurrentContextTagsPos[invalidInCurrentContextTagsPos.Length - 1] = tagCandidatePosition;

                            Array.Resize<string>(ref InvalidInCurrentContextTags, InvalidInCurrentContextTags.Length + 1);
                            InvalidInCurrentContextTags[InvalidInCurrentContextTags.Length - 1] = tagCandidate;
                        }
                        else
                        {
                            bool foundInvalidTagPos = true;
                            for (int i3 = 0; i3 < invalidInCurrentContextTagsPos.Length; i3++)
                            {
                                if (invalidInCurrentContextTagsPos[i3] == tagCandidatePosition)
                                {
                                    foundInvalidTagPos = false;
                                    break;
                                }
                            }
                            if (foundInvalidTagPos)
                            {
                                Array.Resize<int>(ref invalidInCurrentContextTagsPos, invalidInCurrentContextTagsPos.Length + 1);
                                invalidInCurrentContextTagsPos[invalidInCurrentContextTagsPos.Length - 1] = tagCandidatePosition;
                                Array.Resize<string>(ref InvalidInCurrentContextTags, InvalidInCurrentContextTags.Length + 1);
                                InvalidInCurrentContextTags[InvalidInCurrentContextTags.Length - 1] = tagCandidate;
                            }
                        }
                    }
                }
                return null;
            }
            // Slot 3 is the source from the item's first tag to just past the first tag beyond the
            // scope.
            int iCurItemLen = (endPos - itemStart);
            matchColVs[3] = body.Substring(itemStart, iCurItemLen);

            string curItmText;
            // Text to compare against: the element's own whitespace-free text for a single
            // element, or the browser text of the cut source for a range.
            if (itm2 == null)
            {
                curItmText = itm.innerText ?? "";
                if (!string.IsNullOrEmpty(curItmText))
                {
                    curItmText = Regex.Replace(curItmText, @"\s", "");
                }
            }
            else
            {
                curItmText = GetBrowserText(matchColVs[3], false);
            }
            // Types 1 and 2 keep the text in browserTxt1 and browserTxt2.
            if (type == 1)
            {
                browserTxt1 = Regex.Replace(curItmText, @"\s", "");
            }
            else if (type == 2)
            {
                browserTxt2 = Regex.Replace(curItmText, @"\s", "");
            }
            // Slot 6 takes the run of tags right before the item, but only if that run reaches the
            // item start exactly; otherwise it is empty.
            string tmpstr = body.Substring(0, itemStart);
            m = Regex.Match(tmpstr, @"(<.*?>\s*)+?$", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
            if (m.Success && tmpstr.EndsWith(m.Value))
            {
                matchColVs[6] = m.Value;
            }
            else
            {
                matchColVs[6] = "";
            }
            // srcStr is the source after slot 3; slot 0 takes the first run of tags found in it.
            tmpstr = body.Remove(0, itemStart);
            string srcStr = tmpstr.Remove(0, matchColVs[3].Length);
            matchColVs[0] = GetTagsPreText(srcStr);
            string parentAfter = "";
            // For a range, parentAfter is the source from itm2's tag to endPos; its browser text
            // replaces curItmText below.
            if (itemDescriptionStart > 0)
            {
                parentAfter = body.Substring(itemDescriptionStart, endPos - itemDescriptionStart);
            }
            IHTMLElement item1;
            if (itm2 == null)
            {
                item1 = itm;
            }
            else
            {
                item1 = itm2;
                curItmText = GetBrowserText(parentAfter, false);
            }
            // If the cut text is longer than the element's own text, or the extended browser text
            // is longer, a trailing part that follows a '>' and holds text before a later '<' is
            // dropped from slot 3.
            if (!string.IsNullOrEmpty(curItmText))
            {
                string curItemTextExtended = GetBrowserText(matchColVs[3], true);
                if (string.IsNullOrEmpty(item1.innerText) || curItmText.Length > item1.innerText.Length || curItemTextExtended.Length > curItmText.Length)
                {
                    m = Regex.Match(matchColVs[3], @"(?<=>\s*)(.+?<)+s*.*?$", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
                    string tPat = m.Value;
                    m = Regex.Match(tPat, @"\S+\s*<", RegexOptions.Multiline | RegexOptions.Singleline);
                    if (m.Success)
                    {
                        matchColVs[3] = matchColVs[3].Substring(0, matchColVs[3].Length - tPat.Length);
                    }
                }
            }
            // Takes the trailing run of tags of slot 3 and narrows it to one closing tag: first a
            // search from the right, then the first closing tag within that match.
            m = Regex.Match(matchColVs[3], @"(<.*?>\s*)+$", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
            string curOuterHTML = m.Value;
            m = Regex.Match(curOuterHTML, @"</.*?>\s*", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
            curOuterHTML = m.Value;
            m = Regex.Match(curOuterHTML, @"</.*?>\s*", RegexOptions.Multiline | RegexOptions.Singleline);
            curOuterHTML = m.Value;
            // When a closing tag is found, slot 3 is cut to end just after it and slot 0 is taken
            // again from the source after the shorter slot 3. Slot 1 then gets the closing tags
            // after the last opening tag of the new trailing run; otherwise slot 1 falls back to
            // slot 5.
            if (m.Success)
            {
                srcStr = tmpstr.Remove(0, matchColVs[3].Length);
                matchColVs[0] = GetTagsPreText(srcStr);
                i = matchColVs[3].LastIndexOf(curOuterHTML);
                matchColVs[3] = matchColVs[3].Substring(0, i + m.Value.Length);
                m = Regex.Match(matchColVs[3], @"(<.*?>\s*)+$", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
                curOuterHTML = m.Value;
                m = Regex.Match(curOuterHTML, fullOpeningTag, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
                if (m.Success)
                {
                    curOuterHTML = curOuterHTML.Remove(0, curOuterHTML.IndexOf(m.Value) + m.Value.Length);
                }
                m = Regex.Match(curOuterHTML, @"(</.*)+$", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
                matchColVs[1] = m.Value;
            }
            else
            {
                matchColVs[1] = matchColVs[5];
            }
            // Where slot 1 holds Removed markers, the longer side is kept: the part before the
            // first marker or the part after the last. For example, "</a>Removed</b>" (15 chars)
            // gives iLft 4 and iRgt 15-(3-2+10)=4; on a tie the right side "</b>" is kept.
            MatchCollection mc4 = Regex.Matches(matchColVs[1], @"(>|-)Removed(</|--)", RegexOptions.Multiline | RegexOptions.Singleline);
            if (mc4.Count > 0)
            {
                int iLft, iRgt;
                if (mc4.Count == 1)
                {
                    iLft = mc4[0].Index + 1;
                    iRgt = matchColVs[1].Length - (mc4[0].Index - 2 + mc4[0].Length);
                }
                else
                {
                    iLft = mc4[0].Index + 1;
                    iRgt = matchColVs[1].Length - (mc4[mc4.Count - 1].Index - 2 + mc4[mc4.Count - 1].Length);
                }
                if (iLft > iRgt)
                {
                    matchColVs[1] = matchColVs[1].Substring(0, iLft);
                }
                else
                {
                    matchColVs[1] = matchColVs[1].Remove(0, matchColVs[1].Length - iRgt);
                }
            }
            // Slot 4 becomes the source from the ancestor's offset up to the item start, followed
            // by slot 2. If the cut fails, the null concatenates as empty, leaving slot 2 alone.
            if (matchColVs[4] != null)
            {
                i = Convert.ToInt32(matchColVs[4]);
                try
                {
                    matchColVs[4] = body.Substring(i, itemStart - i);
                }
                catch (Exception err)
                {
                    matchColVs[4] = null;
                }
                matchColVs[4] = matchColVs[4] + matchColVs[2];
            }
            try
            {
                toolStripProgressBar1.Value = 0;
            }
            catch (Exception err)
            {
            }
            return matchColVs;
        }

        private string GetClassName(string fullTag)
        {
            // Reads the class attribute, quoted with double or single quotes or unquoted up to a
            // space or '>', then strips the name, quotes, '>' and whitespace. For example, a div
            // with class "row x" gives row x; an absent or empty class gives null.
            string out1 = Regex.Match(fullTag, "(\\s+class\\s*=\\s*\"[^\"]+?\")|(\\s+class\\s*=\\s*'[^']+?')|(\\s+class\\s*=\\s*[^ >]+?[ >])", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Value;
            out1 = Regex.Replace(out1, "\\s+class\\s*=", "", RegexOptions.IgnoreCase);
            string out1Str = out1;
            out1 = out1Str.Trim(new char[] { '>' });
            out1 = out1.Trim();
            string out1Str1 = out1;
            out1 = out1Str1.Trim(new char[] { '\"' });
            out1 = out1.Trim("\'".ToCharArray());
            if (out1 == "")
            {
                out1 = null;
            }
            return out1;
        }

        private string GetItemId(string fullTag)
        {
            // Same extraction as GetClassName, applied to the id attribute; null when there is
            // none.
            string out2 = Regex.Match(fullTag, "(\\s+id\\s*=\\s*\"[^\"]+?\")|(\\s+id\\s*=\\s*'[^']+?')|(\\s+id\\s*=\\s*[^ >]+?[ >])", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline).Value;
            out2 = Regex.Replace(out2, @"\s+id\s*=\s*", "", RegexOptions.IgnoreCase);
            string out2Str = out2;
            out2 = out2Str.Trim(new char[] { '>' });
            out2 = out2.Trim();
            string out2Str2 = out2;
            out2 = out2Str2.Trim(new char[] { '\"' });
            out2 = out2.Trim("\'".ToCharArray());
            if (out2 == "")
            {
                out2 = null;
            }
            return out2;
        }

        private bool VerIdAndClassName(IHTMLElement item, string fullTag, string tn)
        {
            // The tag name falls back to the one parsed from fullTag.
            if (string.IsNullOrEmpty(tn))
            {
                tn = GetTagName(fullTag);
            }
            // The element matches only when its lower-case tag name, id and class all equal those
            // in the tag text. A missing attribute is null on the text side, so it matches only an
            // element whose value is also null.
            if (tn != item.tagName.ToLower())
            {
                return false;
            }
            string itemId = GetItemId(fullTag);
            string itemClass = GetClassName(fullTag);
            if (itemId == item.id && itemClass == item.className)
            {
                return true;
            }
            return false;
        }

        private void ArrAddItem(ref string[] arr, string arrItem)
        {
            // Appends by copying into an array one longer, so each add costs the full length.
            Array.Resize<string>(ref arr, arr.Length + 1);
            arr[arr.Length - 1] = arrItem;
        }

        private string[] MatchCollToStrArr(string s1)
        {
            // Defaults to every opening tag in s1.
            string patt = fullOpeningTag;
            return MatchCollToStrArr(s1, patt);
        }

        private string[] MatchCollToStrArr(string s1, string patt)
        {
            MatchCollection mc1 = Regex.Matches(s1, patt, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            return MatchCollToStrArr(mc1);
        }

        private string[] MatchCollToStrArr(MatchCollection mc1)
        {
            // Array.Resize on a null array creates a new one of the given size; the loop fills it
            // back to front, but the entries stay in match order.
            string[] strArr1 = null;
            int mc1Cont = mc1.Count;
            Array.Resize<string>(ref strArr1, mc1Cont);

            for (int i = mc1Cont - 1; i >= 0; i--)
            {
                strArr1[i] = mc1[i].Value;
            }
            return strArr1;
        }

        private void Swap(ref IHTMLElement el1, ref IHTMLElement el2)
        {
            // Swaps two element references; elTmp ends holding el2's old value.
            IHTMLElement elTmp = el1;
            elTmp = el2;
            el2 = el1;
            el1 = elTmp;
        }

        private void Swap(ref string[] arr1, ref string[] arr2)
        {
            string[] buf = arr1;
            arr1 = arr2;
            arr2 = buf;
        }

        private void Swap(ref int[] arr1, ref int[] arr2)
        {
            int[] buf = arr1;
            arr1 = arr2;
            arr2 = buf;
        }

        private void Swap(ref int arr1, ref int arr2)
        {
            int buf = arr1;
            arr1 = arr2;
            arr2 = buf;
        }

        /// <summary>
        /// Static so the static GenericBegStr can call it.
        /// </summary>
        private static void Swap(ref string arr1, ref string arr2)
        {
            string buf = arr1;
            arr1 = arr2;
            arr2 = buf;
        }

        private HtmlElement NewHtmlElement()
        {
            // Gets or creates an element with a fixed tag name and id.
            return NewHtmlElement("WDE", "WDE-Pro-Test");
        }

        private HtmlElement NewHtmlElement(string tagName, string tagId)
        {
            HtmlDocument hDoc;
            try
            {
                // A document that cannot be read gives null.
                hDoc = webBrowser1.Document;
            }
            catch (Exception err)
            {
                return null;
            }
            HtmlElement el = null;
            // An element with that id is reused; otherwise a new one is created with the tag name
            // and id, and CreateElement does not insert it into the page.
            el = hDoc.GetElementById(tagId);
            if (el == null)
            {
                el = hDoc.CreateElement(tagName);
                el.Id = tagId;
            }
            return el;
        }

        private string[] InvertArr(string[] arr)
        {
            string buff;
            // Reverses the array in place and returns the same array; for an odd length the middle
            // entry stays put.
            for (int i = 0; i < arr.Length / 2; i++)
            {
                buff = arr[i];
                arr[i] = arr[arr.Length - 1 - i];
                arr[arr.Length - 1 - i] = buff;
            }
            return arr;
        }

        private int[] InvertArr(int[] arr)
        {
            int buff;
            for (int i = 0; i < arr.Length / 2; i++)
            {
                buff = arr[i];
                arr[i] = arr[arr.Length - 1 - i];
                arr[arr.Length - 1 - i] = buff;
            }
            return arr;
        }

        private string ParentTag(IHTMLElement itm)
        {
            // Removes comments from the parent's and the element's inner HTML and puts the
            // placeholder in place of the element's content. It keeps the parent markup before the
            // first placeholder, escaped for use as a regex.
            string parenTag = itm.parentElement.innerHTML;
            parenTag = RemoveComment(parenTag);
            string cont = itm.innerHTML;
            cont = RemoveComment(cont);
            parenTag = parenTag.Replace(cont, comment);
            parenTag = parenTag.Substring(0, parenTag.IndexOf(comment));
            parenTag = Regex.Escape(parenTag);
            return parenTag;
        }

        public string GetTagName(string fullTag)
        {
            // The name after '<' up to the first non-word character, lower-cased. For example,
            // "<DIV class=a>" gives "div" and "<!DOCTYPE html>" gives "!doctype"; no match gives
            // "".
            if (fullTag == "")
            {
                return "";
            }
            string tagName = Regex.Match(fullTag, @"(?<=\s*<)[?!a-z0-9]+(?=\W)", RegexOptions.IgnoreCase).Value.ToLower();
            return tagName;
        }

        /// <summary>
        /// genericBegStr
        /// </summary>
        /// <param name="Str1"></param>
        /// <param name="Str2"></param>
        /// <returns></returns>
        public static string GenericBegStr(string Str1, string Str2)
        {
            // Common start of two strings: the shorter one is put first, and characters are
            // compared until they differ. For example, "abcx" and "abdyz" give "ab".
            int prefixLength = 0;
            if (Str1.Length > Str2.Length)
            {
                Swap(ref Str1, ref Str2);
            }
            for (int i = 0; i < Str1.Length; i++)
            {
                if (Str1.Substring(i, 1) != Str2.Substring(i, 1))
                {

                    break;
                }
                prefixLength++;
            }
            return Str1.Substring(0, prefixLength);
        }

        private string GetTagsPreText(string inpStr)
        {
            string tagsPreText;
            // The first run of opening or closing tags with their surrounding whitespace found
            // anywhere in inpStr, not necessarily at its start; empty when there is none.
            Match itemPreText = Regex.Match(inpStr, @"(\s*?(<[^/][^<]*?>|</.+?>)\s*?)+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
            tagsPreText = itemPreText.Value;
            return tagsPreText;
        }
    }
}

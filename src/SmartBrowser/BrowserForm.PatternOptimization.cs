/*
 * Reduces a begin pattern and an end pattern until each is as short as it can be while it still
 * finds the selected items in a cleaned copy of the loaded page. DocumentPrepare must run first:
 * it strips comments and script bodies from the page HTML into bodyPrep, puts that back into the
 * browser, and records the DOM document and the full-text range. The parameterless optimization
 * overloads then read bodyPrep. They shrink totalStrMem and endStr, each candidate being tested
 * through DynMatchColl against ContainsStr and textArr. SetWithBegEnd shows the resulting patterns
 * in the log form, and the remaining helpers flash balloon hints, pick name and price elements by
 * font weight, and look up highlight colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MSHTML;
using RichTextBox = System.Windows.Forms.RichTextBox;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;

namespace SmartBrowser
{
    public partial class BrowserForm : Form
    {
        
        /// <summary>
        /// Shows prompt as a balloon over controll and keeps it up for showTimeTrainingMode.Value
        /// seconds, pumping messages so the form stays responsive. When webB is set, the mouse is
        /// moved to the centre of webBrowser1 while the balloon opens and is then put back. The
        /// tooltip's previous text, back colour, icon, title and balloon mode are restored
        /// afterwards, in both the normal path and the catch path.
        /// </summary>
        private void ToolTipShow(Control controll, string title, string prompt, bool webB)
        {
            // A balloon already in balloon mode means another call is still running its wait loop;
            // returning here keeps the two from overlapping.
            if (toolTip1.IsBalloon)
            {
                return;
            }
            this.Focus();
            cur = this.Cursor;
            // The control's normal tooltip text and colour are captured before balloon mode
            // changes them, so the ordinary tooltip can be rebuilt at the end.
            string currentTip = toolTip1.GetToolTip(controll);
            Color bColor = toolTip1.BackColor;
            try
            {
                toolTip1.ToolTipIcon = ToolTipIcon.Info;
                toolTip1.IsBalloon = true;
                toolTip1.ToolTipTitle = title;
                int y = Cursor.Position.Y;
                Point cursorPosition = Cursor.Position;
                if (webB)
                { 
                    Cursor.Position = webBrowser1.PointToScreen(new Point(webBrowser1.Width / 2,webBrowser1.Height / 2));
                }
                Application.DoEvents();
                toolTip1.Show(prompt, controll);
                Application.DoEvents();
                
                // The cursor goes back to where the user left it as soon as the balloon has been
                // shown.
                Cursor.Position = cursorPosition;
                toolTip1.OwnerDraw = true;
                DateTime dT = DateTime.Now;
                // Each pass waits one second in 50 ms sleeps with DoEvents, then swaps the colour.
                // With a value of 3 the balloon stays about three seconds, with Khaki,
                // LemonChiffon and Khaki applied at the end of each second.
                for (int i = 0; i < showTimeTrainingMode.Value; i++)
                {
                    dT = DateTime.Now;
                    while (dT.AddSeconds(1) > DateTime.Now)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    // The shared exit flag ends the wait early, and the restore steps below still
                    // run.
                    if (CustomDataEditorForm.ExitProc)
                    {
                        break;
                    }
                    if (i % 2 == 0)
                    {
                        toolTip1.BackColor = Color.Khaki;
                    }
                    else
                    {
                        toolTip1.BackColor = Color.LemonChiffon;
                    }
                }
                toolTip1.BackColor = bColor;
                toolTip1.ToolTipIcon = ToolTipIcon.None;
                toolTip1.ToolTipTitle = "";
                toolTip1.IsBalloon = false;
                toolTip1.SetToolTip(controll, currentTip);
                toolTip1.OwnerDraw = false;
                toolTip1.Hide(controll);
            }
            catch (Exception ex)
            {
                // Any failure while showing the balloon gets the same restore sequence as the
                // normal path, so the tooltip is never left in balloon mode, which would make
                // every later call return at once.
                toolTip1.BackColor = bColor;
                toolTip1.ToolTipIcon = ToolTipIcon.None;
                toolTip1.ToolTipTitle = "";
                toolTip1.IsBalloon = false;
                toolTip1.SetToolTip(controll, currentTip);
                toolTip1.OwnerDraw = false;
                toolTip1.Hide(controll);
                return;
            }
        }
        
        /// <summary>
        /// Builds bodyPrep, a cleaned copy of the page body, and loads it back into webBrowser1. It
        /// strips everything before the body tag, comment contents and script contents. With the
        /// broom option it also removes style blocks and makes hidden elements visible. It then
        /// refreshes documentWB1 and rangeWB1, works out WdeStartRegExp, and hooks the body events
        /// before marking the form ready.
        /// </summary>
        private void DocumentPrepare()
        {
            // Nothing is prepared for Google pages, before the document has finished loading, for
            // res: pages, when there is no body, or when selection is turned off.
            if (Regex.Match(comboBox1.Text, @"^http(s)?://(www.)?google.com").Success || !documentComplete)
            {
                return;
            }
            if (comboBox1.Text.StartsWith(@"res:") || webBrowser1.Document.Body == null || !selectionEnabled.Checked)
            {
                return;
            }
            // The source is wdeHtml, not the live DOM. An empty wdeHtml clears bodyPrep, so the
            // optimizers later work on an empty document.
            if (!string.IsNullOrEmpty(wdeHtml))
            {
                notePadHtml = wdeHtml;
            }
            else
            {
                bodyPrep = "";
                return;
            }
            toolStripProgressBar1.Style = ProgressBarStyle.Marquee;
            toolStripStatusLabel1.Text = "Preparation of components...";
            bodyPrep = notePadHtml;
            gBoxSel.Enabled = false;
            // These selection tools are usable only while navigation is locked.
            chbBroom.Enabled = navigLock.Checked;
            button1.Enabled = navigLock.Checked;
            deSel.Enabled = navigLock.Checked;
            chbLantern.Enabled = navigLock.Checked;
            chbPreciseSelection.Enabled = navigLock.Checked;
            // Markup before the first "<body" (any case) is dropped. If no body tag is found, the
            // whole string is kept.
            int bodyStart = bodyPrep.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
            if (bodyStart >= 0)
            {
                bodyPrep = bodyPrep.Remove(0, bodyStart);
            }
            // The lazy pattern ends each comment at its first "-->", so a nested comment leaves
            // text behind. For example, "<!-- a <!-- b --> c -->" becomes "<!--Removed--> c -->".
            bodyPrep = Regex.Replace(bodyPrep, @"<!--.*?-->", @"<!--Removed-->", RegexOptions.Multiline | RegexOptions.Singleline);
            int begComm = bodyPrep.IndexOf(@"<!--Removed-->");
            int endComm = bodyPrep.IndexOf(@"-->", begComm + (@"<!--Removed-->").Length);
            string removedStr;
            // This loop folds such leftovers into the marker. From a marker it takes the text up
            // to the next "-->". If that text opens no new "<!--", it is replaced by a single
            // marker, so the example above ends as one "<!--Removed-->". The search then resumes
            // after that "-->".
            while (begComm >= 0 && endComm > 0)
            {
                removedStr = bodyPrep.Substring(begComm, endComm - begComm + (@"-->").Length);
                if (string.IsNullOrEmpty(removedStr))
                {
                    break;
                }
                if (removedStr.IndexOf(@"<!--", (@"<!--Removed-->").Length) < 0)
                {
                    bodyPrep = bodyPrep.Replace(removedStr, @"<!--Removed-->");
                }
                if (endComm > bodyPrep.Length)
                {
                    break;
                }
                begComm = bodyPrep.IndexOf(@"<!--Removed-->", endComm + (@"-->").Length);
                endComm = bodyPrep.IndexOf(@"-->", begComm + (@"<!--Removed-->").Length);
            }
            // Closing halves of conditional comments survive the step above and are removed
            // separately.
            bodyPrep = bodyPrep.Replace("<![endif]-->", "");
            // Each script block keeps its opening and closing tags, but its body becomes
            // "Removed", so the tag structure stays in place for pattern matching.
            string[] sc = MatchCollToStrArr(bodyPrep, "<script.*?>.*?</script>");
            if (sc != null)
            {
                string begSc, endSc;
                foreach (string s in sc)
                {
                    // When the closing tag is not found with the expected spelling, IndexOf
                    // returns -1 and Remove throws. That block is then left unchanged and the loop
                    // goes on.
                    try
                    {
                        begSc = s.Substring(0, s.IndexOf(@">") + 1);
                        endSc = s.Remove(0, s.IndexOf("</script>", StringComparison.OrdinalIgnoreCase));
                        bodyPrep = bodyPrep.Replace(s, begSc + @"Removed" + endSc);
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }

            // The broom option also empties style blocks and forces display:none and
            // visibility:hidden to visible, so hidden content can be selected.
            if (chbBroom.Checked)
            {
                bodyPrep = Regex.Replace(bodyPrep, "<style.*?</style>", "<style>Removed</style>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                bodyPrep = Regex.Replace(bodyPrep, "DISPLAY: ?none", "DISPLAY: block", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                bodyPrep = Regex.Replace(bodyPrep, "visibility: *?hidden", "visibility: visible", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                webBrowser1.Document.Body.InnerHtml = bodyPrep;
                // Image sources are rewritten through AbsUrlSet so that images keep loading after
                // the body HTML has been replaced.
                foreach (IHTMLImgElement img in documentWB1.images)
                {
                    string tmpSrc = img.src;
                    img.src = AbsUrlSet(img.src);
                }
            }
            else
            {
                browserFormLogClear();
                webBrowser1.Document.Body.InnerHtml = bodyPrep;
            }

            // Setting InnerHtml changes the DOM, so the document reference is fetched again before
            // the selection commands run.
            documentWB1 = (IHTMLDocument2)webBrowser1.Document.DomDocument;
            
            // Selecting everything and taking the selection's range yields a text range over the
            // whole new body in rangeWB1. The visible selection is then cleared. If creating the
            // range fails, rangeWB1 keeps its old value.
            documentWB1.execCommand("SelectAll", false, null);
            try
            {
                rangeWB1 = (IHTMLTxtRange)documentWB1.selection.createRange();
                documentWB1.selection.empty();
            }
            catch (Exception ex)
            {
            }
            // The first prepared page becomes the start URL. The start regex is taken over only
            // while the current URL equals that start URL, ignoring trailing slashes.
            if (WdeStartUrl == "")
            {
                WdeStartUrl = WdeCurrentUrl;
            }
            if (WdeStartUrl.TrimEnd('/') == WdeCurrentUrl.TrimEnd('/'))
            {
                // This branch expects CustomDataEditorForm to be open and to contain a
                // RegularExpressionControl. An empty DataStarts there means there is no start
                // regex.
                CustomDataEditorForm tDEform = ((CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"]);
                RegularExpressionControl regCntrl = ((RegularExpressionControl)tDEform.Controls["RegularExpressionControl"]);
                if (regCntrl.DataStarts == "")
                {
                    WdeStartRegExp = "";
                }
                else
                {
                    WdeStartRegExp = regCntrl.RegExp;
                }
            }
            else
            {
                WdeStartRegExp = "";
            }
            AddBodyEventHandler();
            SourceIndexSynchronization();
            // If the second broom checkbox differs, it is synchronised. Otherwise, with the
            // advanced panel showing, the advanced selection target is applied again to the new
            // DOM.
            if (chbBroom2.Checked != chbBroom.Checked)
            {
                chbBroom2.Checked = chbBroom.Checked;
            }
			else if (panelAdvansed.Visible)
            {
                advancedSelectionTarget_Click(1, null);
            }
            lockLantern = false;
            gBoxSel.Enabled = true;
            // Dynamic highlighting is offered only when there is a start regex or a set of backlit
            // elements to work with.
            dynamicHl.Enabled = WdeStartRegExp != "" || (backLightEl != null && backLightEl.Length > 0);
            toolStripProgressBar1.Style = ProgressBarStyle.Blocks;
            toolStripProgressBar1.Value = 0;
            toolStripStatusLabel1.Text = "Ready";
        }

        /// <summary>
        /// Splits an alternation such as "(abc|def)" into ["abc", "def"] by dropping the first and
        /// last character and splitting on every '|'. The check reads endStr rather than s, so the
        /// split only happens when endStr starts with "(". Otherwise a single-element array holding
        /// s is returned.
        /// </summary>
        private string[] RegExprAlternativeToArr(string s)
        {
            string[] arr = new string[] { s };
            if (endStr.IndexOf("(") == 0)
            {
                s = s.Remove(0, 1);
                s = s.Substring(0, s.Length - 1);
                arr = Regex.Split(s, @"\|");
            }
            return arr;
        }

        /// <summary>
        /// Reverses RegExprAlternativeToArr. ["ab","cd"] becomes "(ab|cd)", and a single element is
        /// returned bare with no parentheses. Exactly two equal elements collapse to one, so
        /// ["ab","ab"] gives "ab".
        /// </summary>
        private string ArrToRegExprAlternative(string[] arr)
        {
            string sumArr = arr[0];
            for (int i = 0; i < arr.Length - 1; i++)
                if (arr.Length == 2 && arr[0] == arr[1])
            {
                Array.Resize(ref arr,1);
            }
            // Note that sumArr already holds arr[0], so only the later elements are appended after
            // a '|'.
            if (arr.Length > 1)
            {
                for (int i = 1; i < arr.Length; i++)
                {
                    sumArr += @"|" + arr[i];
                }
                sumArr = "(" + sumArr + ")";
            }
            return sumArr;
        }

        private void RegExprOptimLeft()
        {
            RegExprOptimLeft(bodyPrep);
        }

        /// <summary>
        /// Shortens the begin pattern totalStrMem from its left end by binary search. It drops the
        /// first half of the pattern, then halves either the dropped piece or the remainder,
        /// depending on whether DynMatchColl still returns exactly textArr.Length matches in
        /// docStr. The pattern is kept escaped with ".*?" wildcards. For cutting, each wildcard is
        /// swapped for the comment marker and the text is unescaped, so one wildcard counts as a
        /// single unit. controlPanel1 is disabled while this runs.
        /// </summary>
        private void RegExprOptimLeft(string docStr)
        {
            controlPanel1.Enabled=false;
            string globalLeft = "";
            string globalRite= "";
            string docStrMain;
            string grbStringTotalMain = totalStrMem;
            docStrMain = docStr;
            string grbStringTotal = grbStringTotalMain;
            string[] regMatches = null;
            bool match = true;
            bool reverse = false;
            // globalLeft is the prefix still on trial for removal, and globalRite is the part of
            // it most recently put back. reverse becomes true after the first failed test and then
            // stays true.
            do//Попадаем в цикл
            {
                // A disabled abort button or the shared exit flag stops the search, keeping
                // whatever totalStrMem was last saved.
                if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                {
                    break;
                }
                int indexCut;
                // The last shortening lost matches, so the right half of the dropped prefix is put
                // back in front of the pattern. Example: pattern "abcdefgh" failed as "efgh", so
                // "cd" is restored and "cdefgh" is tested, leaving "ab" on trial.
                if (!match)//Не сматчилось
                {
                    indexCut = globalLeft.Length/2;
                    System.Text.RegularExpressions.Match m = Regex.Match(globalLeft, comment, RegexOptions.Multiline | RegexOptions.Singleline);
                    for (; m.Success; m = m.NextMatch())
                    {
                        int pos = m.Captures[0].Index;
                        // A halfway point that lands inside a wildcard marker is moved to the
                        // marker's start, so a wildcard is never split.
                        if (indexCut > pos && indexCut < pos + comment.Length)
                        {
                            indexCut = pos;
                            break;
                        }
                    }

                    grbStringTotal = grbStringTotal.Replace(".*?", comment);
                    grbStringTotal = Regex.Unescape(grbStringTotal);
                    grbStringTotal = globalLeft.Remove(0, indexCut) + grbStringTotal;
                    globalRite = globalLeft.Remove(0, indexCut);
                    globalLeft = globalLeft.Substring(0, indexCut);
                }
                grbStringTotalMain = grbStringTotal;

                // Before any failure, each pass cuts the current pattern in half and tests only
                // the right half.
                if (!reverse)
                {
                    grbStringTotalMain = grbStringTotalMain.Replace(".*?", comment);
                    grbStringTotalMain = Regex.Unescape(grbStringTotalMain);
                    
                    // Here a midpoint inside a marker moves to the marker's end, so the whole
                    // wildcard goes into the dropped part.
                    indexCut = grbStringTotalMain.Length/2;
                    Match m = Regex.Match(grbStringTotalMain, comment, RegexOptions.Multiline | RegexOptions.Singleline);
                    for (; m.Success; m = m.NextMatch())
                    {
                        int pos = m.Captures[0].Index;
                        if (indexCut > pos && indexCut < pos + comment.Length)
                        {
                            indexCut = pos + comment.Length;
                            break;
                        }
                    }

                    // A pattern of length 0 or 1 cannot be halved, so it is saved as the result
                    // and the search stops.
                    if (indexCut > 0)
                    {
                        globalLeft = grbStringTotalMain.Substring(0, indexCut);
                    }
                    else
                    {
                        totalStrMem = grbStringTotalMain;
                        totalStrMem = FonMatchCalc.UnescapeSpaceSymbols(totalStrMem);
                        break;
                    }
                    // When the character before the cut is a backslash, the cut moves back by one,
                    // so that character stays in the kept remainder.
                    if (globalLeft.Length > 1)
                    {
                        if (globalLeft.Substring(globalLeft.Length - 2, 1) == @"\")
                        {
                            globalLeft = globalLeft.Substring(0, globalLeft.Length - 1);
                        }
                    }
                    grbStringTotalMain = grbStringTotalMain.Remove(0, globalLeft.Length);
                }

                // The candidate is escaped again and the markers become ".*?" before it is tested.
                grbStringTotalMain = Regex.Escape(grbStringTotalMain);
                grbStringTotalMain = grbStringTotalMain.Replace(comment, ".*?");
                grbStringTotal = grbStringTotalMain;
                bool outOfTurn = false;
                
                regMatches = DynMatchColl(docStrMain, grbStringTotalMain,ContainsStr,endStr,textArr, ref outOfTurn);

                // For the begin side, success means the count of matches equals the number of
                // selected texts in textArr, no more and no fewer.
                match = regMatches != null && regMatches.Length == textArr.Length;

                if (!match)
                {
                    reverse = true;
                }
                else
                {
                    
                    // After a successful test in reverse mode, the current pattern is saved to
                    // totalStrMem. The piece just restored is removed again, and half of it is
                    // tried next. This narrows the boundary until a one-character piece remains.
                    if (reverse)//При реверсе пытаемся перевести за границу голову строки
                    {
                        totalStrMem = grbStringTotal;
                        
                        grbStringTotal = grbStringTotal.Replace(".*?", comment);
                        grbStringTotal = Regex.Unescape(grbStringTotal);
                        grbStringTotal = grbStringTotal.Remove(0, globalRite.Length);
                        globalLeft = globalRite;
                        indexCut = globalLeft.Length/2;
                        
                        // A restored piece of one character cannot be split further, so the search
                        // ends with the last saved pattern.
                        if (indexCut == 0)
                        {
                            break;
                        }

                        int indexComment = globalLeft.IndexOf(comment);
                        if (indexComment >= 0)
                        {
                            if (((indexCut > indexComment) & (indexCut < indexComment + comment.Length)))
                            {
                                indexCut = indexComment + comment.Length;
                            }
                            else if (indexCut >= comment.Length)
                            {
                                int indexCommentEnd = grbStringTotalMain.IndexOf(comment, indexCut - comment.Length);
                                if (indexCommentEnd >= 0)
                                {
                                    if (((indexCut > indexCommentEnd) & (indexCut < indexCommentEnd + comment.Length)))
                                    {
                                        indexCut = indexCommentEnd + comment.Length;
                                    }
                                }
                            }
                        }
                        // The right part of the split is put back in front of the pattern and the
                        // left part stays on trial.
                        globalRite = globalLeft.Remove(0, indexCut);
                        globalLeft = globalLeft.Substring(0, indexCut);
                        grbStringTotal = globalRite + grbStringTotal;
                    }
                }
            }
            while (globalLeft != "")//Конец цикла
            ;
            totalStrMem = FonMatchCalc.UnescapeSpaceSymbols(totalStrMem);
            controlPanel1.Enabled=true;
        }
        
        private void RegExprOptimRight()
        {
            RegExprOptimRight(bodyPrep);
        }
        
        /// <summary>
        /// Shortens the begin pattern from its right end, using the same binary search as
        /// RegExprOptimLeft on the tail. A candidate counts as passing when DynMatchColl returns at
        /// least one match, not exactly textArr.Length. totalStrMem is assigned only at the three
        /// break points, so a search that ends because globalLeft ran out, or because of an abort,
        /// leaves it unchanged apart from the final space unescaping.
        /// </summary>
        private void RegExprOptimRight(string docStr)
        {
            controlPanel1.Enabled=false;
            string globalLeft = "";
            string globalRite = "";
            string docStrMain;
            string grbStringTotalMain = totalStrMem;
            docStrMain = docStr;
            string grbStringTotal = grbStringTotalMain;
            string[] regMatches = null;
            bool match = true;
            bool reverse = false;
            do//Попадаем в цикл
            {
                if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                {
                    break;
                }
                // After a failure, the first half of the dropped tail, globalLeft, is appended
                // back to the pattern. A midpoint inside a marker moves to the marker's end.
                if (!match)//Не сматчилось
                {
                    grbStringTotal = grbStringTotal.Replace(".*?", comment);
                    grbStringTotal = Regex.Unescape(grbStringTotal);
                    int indexCut = globalLeft.Length / 2;
                    // A tail of one character is appended whole, and the result becomes the saved
                    // pattern.
                    if (indexCut == 0)
                    {
                        grbStringTotal += globalLeft.Substring(0, 1);
                        globalLeft = "";
                        grbStringTotal = Regex.Escape(grbStringTotal);
                        grbStringTotal = grbStringTotal.Replace(comment, ".*?");
                        totalStrMem = grbStringTotal; 
                        break;
                    }
                    System.Text.RegularExpressions.Match m = Regex.Match(globalLeft, comment, RegexOptions.Multiline | RegexOptions.Singleline);
                    for (; m.Success; m = m.NextMatch())
                    {
                        int pos = m.Captures[0].Index;
                        if ((indexCut > pos) && (indexCut < pos + comment.Length))
                        {
                            indexCut = pos + comment.Length;
                            break;
                        }
                    }
                    globalRite = globalLeft.Substring(0, indexCut); 
                    grbStringTotal += globalRite;
                    globalLeft = globalLeft.Remove(0, indexCut);
                }
                grbStringTotalMain = grbStringTotal;

                // Before any failure, the pattern keeps its left half, and the right half goes
                // into globalLeft as the tail on trial. A midpoint inside a marker moves to the
                // marker's start.
                if (!reverse)
                {
                    grbStringTotalMain = grbStringTotalMain.Replace(".*?", comment);
                    grbStringTotalMain = Regex.Unescape(grbStringTotalMain);
                    int indexCut = grbStringTotalMain.Length/2;
                    // A pattern shorter than two characters is saved as it is.
                    if (indexCut == 0)
                    {
                        totalStrMem = grbStringTotalMain;
                        break;
                    }
                    System.Text.RegularExpressions.Match m = Regex.Match(grbStringTotalMain, comment, RegexOptions.Multiline | RegexOptions.Singleline);

                    for (; m.Success; m = m.NextMatch())
                    {
                        int pos = m.Captures[0].Index;
                        if ((indexCut > pos) && (indexCut < (pos + comment.Length)))
                        {
                            indexCut = pos;
                            break;
                        }
                    }
                    globalLeft = grbStringTotalMain.Remove(0, indexCut);
                    grbStringTotalMain = grbStringTotalMain.Substring(0, grbStringTotalMain.Length - globalLeft.Length);
               }
               else if (reverse & match)//При реверсе пытаемся перевести за границу хвоста строки 
               {
                    grbStringTotal = grbStringTotal.Replace(".*?", comment);
                    grbStringTotal = Regex.Unescape(grbStringTotal);
                    int indexCut = globalLeft.Length / 2;
                    if (indexCut == 0)
                    {
                        grbStringTotalMain = grbStringTotal + globalLeft;
                        grbStringTotalMain = Regex.Escape(grbStringTotalMain);
                        grbStringTotalMain = grbStringTotalMain.Replace(comment, ".*?");
                        totalStrMem = grbStringTotalMain;
                        break;
                    }
                    System.Text.RegularExpressions.Match m = Regex.Match(globalLeft, comment, RegexOptions.Multiline | RegexOptions.Singleline);
                    for (; m.Success; m = m.NextMatch())
                    {
                        int pos = m.Captures[0].Index;
                        if ((indexCut > pos) && (indexCut < pos + comment.Length))
                        {
                            indexCut = pos;
                            break;
                        }
                    }
                    globalRite = globalLeft.Substring(0, indexCut);
                    grbStringTotalMain = grbStringTotal + globalRite;
                    globalLeft = globalLeft.Remove(0, indexCut);
                }
                grbStringTotalMain = Regex.Escape(grbStringTotalMain);
                grbStringTotalMain = grbStringTotalMain.Replace(comment, ".*?");
                grbStringTotal = grbStringTotalMain;
                // A candidate ending in a wildcard is not tested, because a trailing lazy ".*?"
                // adds nothing to a match. match keeps its previous value, so the next pass takes
                // the same branch.
                if (grbStringTotalMain.EndsWith(".*?"))
                {
                }
                else
                {
                    bool outOfTurn = false;
                    if (grbStringTotalMain != "")
                    {
                        regMatches = DynMatchColl(docStrMain, grbStringTotalMain, ContainsStr, endStr, textArr, ref outOfTurn);
                    }
                    else
                    {
                        // An empty candidate is tested as ".+?", meaning any non-empty text before
                        // the end pattern.
                        regMatches = DynMatchColl(docStrMain, ".+?", ContainsStr, endStr, textArr, ref outOfTurn);
                    }

                    match = regMatches != null && regMatches.Length > 0;
                    if (!match)
                    {
                        reverse = true;
                    }
                    else
                    {
                        // When a reverse-mode test passes, the piece just appended is removed and
                        // becomes globalLeft, so the next pass tries only half of it.
                        if (reverse)//При реверсе возвращаем последний фрагмент 
                        {
                            grbStringTotal = grbStringTotal.Replace(".*?", comment);
                            grbStringTotal = Regex.Unescape(grbStringTotal);
                            grbStringTotal = grbStringTotal.Substring(0, grbStringTotal.Length - globalRite.Length);
                            globalLeft = globalRite;
                        }
                    }
                }
            }
            while (globalLeft != "")//Конец цикла
           ;
            totalStrMem = FonMatchCalc.UnescapeSpaceSymbols(totalStrMem);
            controlPanel1.Enabled=true;
        }

        private void RegExprOptimEndStr(bool verAlternative)
        {
            RegExprOptimEndStr(verAlternative, bodyPrep);
        }

        /// <summary>
        /// Shortens each alternative of endStr from its right end. A shorter end pattern is kept
        /// only while totalStrMem together with the alternation still yields exactly textArr.Length
        /// matches. With verAlternative set, it may also reduce the alternation to one branch.
        /// Example: "&lt;/td&gt;" is tried as "&lt;/"; if that passes, it is tried as "&lt;"; a
        /// one-character part cannot be halved further, so "&lt;" is kept.
        /// </summary>
        private void RegExprOptimEndStr(bool verAlternative, string docStr) 
        {
            string grbStringTotal = endStr;
            string docStrMain = docStr;
            string rite = "";
            string[] outOfTurn = null;
            // The alternatives are handled one at a time. The others stay in the array unchanged,
            // so each test uses the full alternation with only branch j changed.
            string[] strToArr = RegExprAlternativeToArr(grbStringTotal);
            int cut;
            for (int j = 0; j < strToArr.Length; j++)
            {
                bool match = true;
                bool reverse = false;
                string part;
                do
                {
                    part = strToArr[j];
                    part = Regex.Unescape(part);
                    if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                    {
                        break;
                    }
                    // After a failure, the first half of the removed tail rite is appended back.
                    // When rite has one character or none, all of it is appended and rite is
                    // emptied, which ends the loop.
                    if (!match)//Не сматчилось
                    {
                        cut = rite.Length/2;
                        if (cut > 0)
                        {
                            part += rite.Substring(0, cut);
                        }
                        else
                        {
                            part += rite;
                            rite = "";
                        }
                        if (part.Length > 1)
                        {
                            // A trailing backslash is not kept on its own. It is moved back into
                            // rite so that it is restored together with the character it escapes.
                            if (part.EndsWith(@"\"))
                            {
                                part = part.Substring(0, part.Length - 1);
                                cut -= 1;
                            }
                        }
                        rite = rite.Remove(0, cut);
                        strToArr[j] = part;
                    }
                    // Before any failure, each pass keeps the left half of the part and moves the
                    // right half into rite.
                    if (!reverse)
                    {
                        cut = part.Length/2;
                        if (cut > 0)
                        {
                            rite = part.Remove(0, cut);
                        }
                        else
                        {
                            strToArr[j] = part;
                            break;
                        }
                        // A rite ending in a backslash gives up that backslash to the kept head,
                        // so the head is one character longer than a plain halving.
                        if (rite.Length > 1)
                        {
                            if (rite.EndsWith(@"\"))
                            {
                                rite = rite.Substring(0, rite.Length - 1);
                            }
                        }
                        string before = part.Substring(0, rite.Length);
                        string after = part.Substring(0, part.Length - rite.Length);
                        strToArr[j] = part.Substring(0, part.Length - rite.Length);
                    }
                    // The candidate branch is escaped, the alternation rebuilt and spaces
                    // unescaped before the test, matching the form in which endStr is stored.
                    strToArr[j] = Regex.Escape(strToArr[j]);
                    grbStringTotal = ArrToRegExprAlternative(strToArr);
                    grbStringTotal = FonMatchCalc.UnescapeSpaceSymbols(grbStringTotal);
                    bool existAln = false;
                    outOfTurn = DynMatchColl(docStrMain, totalStrMem, ContainsStr, grbStringTotal, textArr, ref existAln);
                    match = (outOfTurn != null)&&(outOfTurn.Length == textArr.Length);
                    if (!match)
                    {
                        reverse = true;
                    } 
                    else
                    {
                        // Once the search has backed off, the first pass that succeeds ends the
                        // search for this alternative. The part held at that moment is kept.
                        if (reverse)
                        { 
                            break;
                        }
                    }
                } 
                while(rite != "");
                // The trial part is written back escaped, as the alternatives came in.
                strToArr[j] = Regex.Escape(part);
            }
            // With at least two alternatives, each of the first two is tested alone. If both pass,
            // the shorter escaped one wins, and the first wins on equal length. If only one
            // passes, it is kept. In both cases the array is cut to one element, dropping any
            // further alternatives. If neither passes, the full alternation stays.
            if (verAlternative)
            {
                if (strToArr.Length > 1)
                {
                    bool strToArrAln = false;
                    bool sumOfRes = false;
                    for (int j = 0; j < 2; j++)
                    {
                        grbStringTotal = strToArr[j];
                        bool existAln = false;
                        outOfTurn = DynMatchColl(docStrMain, totalStrMem, ContainsStr, grbStringTotal, textArr, ref existAln);
                        if (outOfTurn != null && outOfTurn.Length == textArr.Length)
                        {
                            if (j == 0)
                            {
                                strToArrAln = true;
                            }
                            else
                            {
                                sumOfRes = true;
                            }
                        }
                    }
                    if (strToArrAln && sumOfRes)
                    {
                        if (strToArr[0].Length > strToArr[1].Length)
                        {
                            strToArr[0] = strToArr[1];
                        }
                        Array.Resize(ref strToArr, 1);
                    }
                    else if (strToArrAln || sumOfRes)
                    {
                        if (!strToArrAln)
                        {
                            strToArr[0] = strToArr[1];
                        }
                        Array.Resize(ref strToArr, 1);
                    }
                }
            }
            // A single remaining alternative is written without parentheses. Several alternatives
            // become "(a|b)".
            endStr = ArrToRegExprAlternative(strToArr);
            endStr = FonMatchCalc.UnescapeSpaceSymbols(endStr);
        }

        private void SetWithBegEnd()
        {
            SetWithBegEnd(false);
        }

        /// <summary>
        /// Writes the begin, end and contains patterns into the log form's rich text boxes in a
        /// readable form and colours them; with clear set it empties them instead. Nothing happens
        /// while totalStrMem is null.
        /// </summary>
        private void SetWithBegEnd(bool clear)
        {
            if (totalStrMem == null)
            {
                return;
            }
            RichTextBox rTBbegin = browserFormLog.rTBbeginsWith;
            // SelectAll throws once the log form has been disposed. In that case a new log form is
            // created, and its closing handler is removed before it is added, so it is never
            // attached twice.
            try
            {
                rTBbegin.SelectAll();
            }
            catch (Exception ex)
            {
                browserFormLog = new BrowserLogForm();
                browserFormLog.FormClosing -= form_FormClosing;
                browserFormLog.FormClosing += form_FormClosing;
                rTBbegin = browserFormLog.rTBbeginsWith;
            }

            if (clear)
            {
                rTBbegin.Text = "";
                StatusStrip statStrip = browserFormLog.statusStrip1;
                ToolStripStatusLabel toolStripStLabel = browserFormLog.toolStripStatusLabel2;
                toolStripStLabel.Text = "";
            }
            else if (totalStrMem == "")
            {
                // An empty begin pattern is shown as "*", meaning any text.
                rTBbegin.Text = "*";
            }
            else
            {
                // Wildcards are shown as "*". Escaped ".*?" is swapped for the comment marker so
                // that unescaping cannot touch it, and the marker then becomes "*". For example,
                // "<td>.*?</td>" is shown as "<td>*</td>".
                rTBbegin.Text = FonMatchCalc.UnescapeSpaceSymbols(totalStrMem);
                rTBbegin.Text = Regex.Replace(rTBbegin.Text, @"\.\*\?", comment);
                rTBbegin.Text = Regex.Unescape(rTBbegin.Text);
                rTBbegin.Text = Regex.Replace(rTBbegin.Text, comment, "*");
            }
            rTBbegin.SelectAll();
            rTBbegin.SelectionColor = ColorManager.InvertColor(ColorManager.LightNormalColor);
            rTBbegin.SelectionBackColor = ColorManager.LightNormalColor;
            rTBbegin.DeselectAll();

            RichTextBox rTBend = browserFormLog.rTBEndsWith;
            // The end pattern is shown without the alternation's outer parentheses, so "(a|b)"
            // appears as "a|b". TrimStart and TrimEnd remove every leading '(' and every trailing
            // ')'.
            string endStrTrim = endStr.TrimStart(new char[] { '(' }).TrimEnd(new char[] { ')' });
            endStrTrim = FonMatchCalc.UnescapeSpaceSymbols(endStrTrim);
            if (clear)
            {
                rTBend.Text = "";
            }
            else
            {
                rTBend.Text = FonMatchCalc.UnescapeSpaceSymbols(endStr.TrimStart(new char[] { '(' }).TrimEnd(new char[] { ')' }));
                rTBend.SelectAll();
                rTBend.SelectionColor = ColorManager.InvertColor(ColorManager.LightAlternativeColor);
                rTBend.SelectionBackColor = ColorManager.LightAlternativeColor;
            }
            rTBend.DeselectAll();
            // The contains pattern is shown only when its group box is visible and ContainsStr is
            // not empty.
            if (browserFormLog.gBcontains.Visible)
            {
                if (ContainsStr != "")
                {
                    if (clear)
                    {
                        browserFormLog.rtbContains.Text = "";
                    }
                    else
                    {
                        browserFormLog.rtbContains.Text = FonMatchCalc.UnescapeSpaceSymbols(ContainsStr);
                        browserFormLog.rtbContains.Text = Regex.Replace(browserFormLog.rtbContains.Text, @"\.\*\?", comment);
                        browserFormLog.rtbContains.Text = Regex.Unescape(browserFormLog.rtbContains.Text);
                        browserFormLog.rtbContains.Text = Regex.Replace(browserFormLog.rtbContains.Text, comment, "*");
                        browserFormLog.rtbContains.SelectAll();
                        browserFormLog.rtbContains.SelectionColor = ColorManager.InvertColor(ColorManager.MiddleLightColor);
                        browserFormLog.rtbContains.SelectionBackColor = ColorManager.MiddleLightColor;
                        browserFormLog.rtbContains.DeselectAll();
                    }
                }
                
            }
            // Pumps messages so the log form repaints right away, even when the caller goes on
            // with long work.
            Application.DoEvents();
        }

        /// <summary>
        /// Updates one of two candidates by comparing an element's computed font weight with
        /// maxfontWeight, which the caller carries between calls. With subItemsNumber 0 it picks
        /// the heaviest element that looks like a name and records it in SubItems[0]. With any
        /// other value it picks a price element for SubItems[2] and marks it with a WDE-Pro_Price
        /// attribute.
        /// </summary>
        private void StyleCompare(ref int maxfontWeight, IHTMLElement item, int subItemsNumber)
        {
            if (item.innerText == null)
            {
                return;
            }
            // An element whose whole text is a "quick look" or "quick view" label is never taken
            // as a candidate.
            var matchExept = Regex.Match(item.innerText, "quick\\s*(look|view)", RegexOptions.IgnoreCase);
            if (matchExept.Value == item.innerText)
                return;
            IHTMLElement2 iHTMLElement2 = (IHTMLElement2)item;
            IHTMLCurrentStyle iHTMLCurrentStyle = iHTMLElement2.currentStyle;
            int fWeight = Convert.ToInt32(iHTMLCurrentStyle.fontWeight.ToString());
            switch (subItemsNumber)
            {
                // A name candidate must be strictly heavier than the best so far, so ties keep the
                // earlier element. After whitespace and non-word characters are removed, some text
                // must remain.
                case 0:
                    string name = Regex.Replace(item.innerText, @"[\s\W]", "");
                    if ((maxfontWeight < fWeight) & (!string.IsNullOrEmpty(name)))
                    {
                        // Text in which a currency sign or code sits next to digits, on either
                        // side and optionally after "price", "ab" or "was", is taken to be a price
                        // and is not used as a name.
                        Match match = Regex.Match(item.innerText,
                            @"([\s^]price\s*:?\s*|[\s^]ab\s*:?\s*[\s^]|was\s*:?\s*)?(\$|[\s^]pln|[\s^]zł|[\s^]usd|[\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\.\s]?|uah){1} ?[\d\., ']+|[\d\., ']+ ?([\s^]price\s*:?\s*|[\s^]ab\s*:?\s*[\s^]|was\s*:?\s*)?(\$|[\s^]pln|[\s^]zł|[\s^]usd|[\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\.\s]?|uah){1}"
                            , RegexOptions.IgnoreCase);
                        if (!match.Success)
                        {
                            // Text that is exactly one asterisk, quote, apostrophe, space, digit
                            // or underscore is also rejected. Any other non-blank text passes.
                            match = Regex.Match(item.innerText, @"[\*\""\' 0-9_]", RegexOptions.IgnoreCase);
                            string trimmed = item.innerText.Trim();
                            if (!string.IsNullOrEmpty(trimmed) && (!match.Success || item.innerText != match.Value))
                            {
                                maxfontWeight = fWeight;
                                SubItems[0] = new[] { item };
                                SubItemsNames[0] = "Object name";
                            }
                        }
                    }
                    break;
                default:
                    // Elements already carrying the price attribute are skipped. outerHTML starts
                    // with the tag's '<', so the attribute can never be found at index 0.
                    if (item.outerHTML.IndexOf("WDE-Pro_Price") > 0)
                    {
                        return;
                    }
                    // Here a tie in font weight replaces the earlier element, so the last of
                    // equally heavy price candidates wins. Example: weights 700 and then 700 keep
                    // the second element.
                    if (maxfontWeight <= fWeight)
                    {
                        maxfontWeight = fWeight;
                        SubItems[2] = new[] { item };
                        SubItemsNames[2] = "Price";
                        item.setAttribute("WDE-Pro_Price", "1", 0);
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps type "0", "1" and "2" to the middle, main and alternative highlight colours. Each
        /// comes from either the light or the dark panel, depending on cBoxLightBackLight.
        /// </summary>
        private Color GetColorName(string type, bool color)
        {
            switch (type)
            {
                case @"0":
                    if (cBoxLightBackLight.Checked)
                    {
                        return middleColorLight.BackColor;
                    }
                    return middleColorDark.BackColor;
                case @"1":
                    if (cBoxLightBackLight.Checked)
                    {
                        return lightColorPanel.BackColor;
                    }
                    return darkColorPanel.BackColor;
                case @"2":
                    if (cBoxLightBackLight.Checked)
                    {
                        return lightAltColorPanel.BackColor;
                    }
                    return darkAltColorPanel.BackColor;
                // Any other type returns violet.
                default:
                    return Color.Violet;
            }
        }

        /// <summary>
        /// Gives the same mapping as the colour overload but returns the colour's name passed
        /// through NormColorName. Type "3" shares the middle colour with "0", and an unknown type
        /// gives an empty string.
        /// </summary>
        private string GetColorName(string type)
        {
            switch (type)
            {
                case "0":
                case "3":
                    if (cBoxLightBackLight.Checked)
                    {
                        return NormColorName(middleColorLight.BackColor.Name);
                    }
                    return NormColorName(middleColorDark.BackColor.Name);
                case "1":
                    if (cBoxLightBackLight.Checked)
                    {
                        return NormColorName(lightColorPanel.BackColor.Name);
                    }
                    return NormColorName(darkColorPanel.BackColor.Name);
                case "2":
                    if (cBoxLightBackLight.Checked)
                    {
                        return NormColorName(lightAltColorPanel.BackColor.Name);
                    }
                    return NormColorName(darkAltColorPanel.BackColor.Name);
                default:
                    return "";
            }
        }
    }
}

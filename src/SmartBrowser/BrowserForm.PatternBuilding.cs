/*
 * Builds a scraping pattern from two selections the user made on the loaded page. The markup
 * around each selection is reduced to tag arrays, the parts of the second selection's tags that
 * differ are replaced by comm markers and then by lazy wildcards, and the result is tried against
 * bodyPrep through DynMatchColl. RegStrBuild drives this on the UI thread, sharing its state
 * through form fields such as origTags1, origTags2, totalStrMem, endStr and ContainsStr. Once a
 * pattern is chosen, long parameter values are turned into wildcards wherever the match count
 * against textArr stays the same. SetBeginAndEndsWith then turns the regex pieces back into plain
 * begin, contains and end strings with '*' for the gaps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using MSHTML;
using System.Text.RegularExpressions;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;


namespace SmartBrowser
{
    public partial class BrowserForm : System.Windows.Forms.Form
    {


        /// <summary>
        /// Runs the whole pattern search for the current pair of selections and leaves its result
        /// in totalStrMem, endStr, ContainsStr and the begin and end fields. The selection group
        /// box is disabled for the duration and enabled again on every exit path, including the
        /// aborts that check abortProc and CustomDataEditorForm.ExitProc between steps.
        /// </summary>
        private void RegStrBuild()
        {
            gBoxSel.Enabled = false;

            IHTMLDocument2 doc = this.webBrowser1.Document.DomDocument as IHTMLDocument2;
            IHTMLElement body = doc.body;
            bool onlyTextRestriction = false;

            string[] matchCollParM = null;
            string[] matchCollParM1;
            string[] matchCollParM2 = new string[0];

            string tagss1 = "";
            string tagss2 = "";
            string by;

            // Results from an earlier run are cleared so none of them carry into this one; a
            // countBest of zero is what the later 'select best' step reads as having no recorded
            // candidate.
            endStrBest = "";
            endStrBest = "";
            countBest = 0;
            okTxt = 0;
            multiLineBest = false;
            BeginWith = "";
            EndsWith = "";
            ContainsStr = "";
            endsWithNoOptim = "";
            beginWithNoOptim = "";


            regExpr1 = "";

            int l1count;
            int l2count;

            #region СВЯЗКА Вставка <!--Removed-->

            // GetOrigTags for the first selection is repeated until a pass leaves the lengths of
            // both IgnorTags and InvalidInCurrentContextTags unchanged. A change in IgnorTags
            // length forces another pass; failing that, a change in InvalidInCurrentContextTags
            // length does. l1count and l2count hold the lengths seen before the current pass.
            l1count = IgnorTags.Length;
            l2count = InvalidInCurrentContextTags.Length;
            while (true)
            {
                if (parent11Index == -1)
                {
                    // Создаем оригинальные массивы тэгов
                    origTags1 = GetOrigTags(parentElement, null, 1);
                }
                else
                {
                    origTags1 = GetOrigTags(parentElement, parentElement11, 1);
                }
                this.selectionEnabled.Enabled = false;

                // Checked after every GetOrigTags call, so a user abort or a shutdown flagged
                // through ExitProc takes effect before the next pass, with the status line set to
                // Done.
                if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                {
                    gBoxSel.Enabled = true;
                    this.toolStripStatusLabel1.Text = "Done";
                    return;
                }

                if (l1count != IgnorTags.Length)
                {
                    l1count = IgnorTags.Length;
                }
                else
                {
                    if (l2count == this.InvalidInCurrentContextTags.Length)
                    {
                        break;
                    }
                    l2count = this.InvalidInCurrentContextTags.Length;
                }
            }
            #endregion

            // The same settling loop runs for the second selection, with one extra exit: once both
            // origTags1 and origTags2 are non-null the loop ends at once. If the lengths settle
            // while a tag set is still null, the check below reports lost data.
            while (true)
            {
                this.toolStripStatusLabel1.Text = "Preparing of the document...";

                if (parent22Index == -1)
                {
                    // Создаем оригинальные массивы тэгов
                    origTags2 = GetOrigTags(parentElement2, null, 2);
                }
                else
                {
                    origTags2 = GetOrigTags(parentElement2, parentElement22, 2);
                }
                this.selectionEnabled.Enabled = false;

                if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                {
                    gBoxSel.Enabled = true;
                    this.toolStripStatusLabel1.Text = "Done";
                    return;
                }

                if (origTags1 != null && origTags2 != null)
                {
                    break;
                }

                if (l1count != IgnorTags.Length)
                {
                    l1count = IgnorTags.Length;
                }
                else
                {
                    if (l2count == this.InvalidInCurrentContextTags.Length)
                    {
                        break;
                    }
                    l2count = this.InvalidInCurrentContextTags.Length;
                }
            }


            // A tag set that is still null after settling means the selections cannot be
            // processed; the user is told to refresh, and all highlights are cleared.
            if (origTags1 == null || origTags2 == null)
            {
                this.gBoxSel.Enabled = true;
                this.toolStripStatusLabel1.Text = "Done";
                msgLostData();
                DeSelectAll();
                return;
            }

            int promptCount = 0;
            // commonParentIndex[0] is passed below as both arguments of documentWB1.all.item to
            // fetch the shared ancestor element.
            commonParentIndex = GetcommonParentIndex(parentElement, parentElement2);

            // Lets pending window messages, such as status-bar repaints, be handled before the
            // long search starts.
            Application.DoEvents();

            if (this.browserFormLog.webBrowserLog.Document == null)
            {
                browserFormLogClear();
            }

            IHTMLElement2 el = (IHTMLElement2)documentWB1.all.item(commonParentIndex[0], commonParentIndex[0]);
            IHTMLCurrentStyle iHTMLStyle = el.currentStyle;


            // Поиск общих родительских тэгов
            openingTagsArr = null;
            closingTagsArr = null;
            this.GetCurrentStyle();
            //
            // Создание регулярного выражения
            //
            for (int i = 0; i < 4; i++)
            {
                // Each pass i draws its tag strings from a different source: pass 0 uses
                // origTags[4], pass 1 uses GetTagsPreText of origTags[3], pass 2 uses origTags[2]
                // and pass 3 uses origTags[6]; passes 0 and 3 are skipped when either source is
                // empty. The loop stops at the first pass where DynMatchColl leaves
                // onlyTextRestriction true, or on abort.
                selectionEnabled.Enabled = false;
                writePromptPhase(ref promptCount, "Creating a regular expression");
                DeSelectAll();

                // Both end strings start from the trimmed origTags[1] of their selection and are
                // computed afresh on every pass.
                string endStr2 = origTags2[1].Trim();
                string endStr1 = origTags1[1].Trim();

                switch (i)
                {
                    case 0:
                        tagss1 = origTags1[4];
                        tagss2 = origTags2[4];
                        if (String.IsNullOrEmpty(tagss1) || String.IsNullOrEmpty(tagss2))
                        {
                            continue;
                        }
                        break;
                    case 1:
                        tagss1 = GetTagsPreText(origTags1[3]);
                        tagss2 = GetTagsPreText(origTags2[3]);
                        break;
                    case 2:
                        tagss1 = origTags1[2];
                        tagss2 = origTags2[2];
                        break;
                    default:
                        if (String.IsNullOrEmpty(origTags1[6]) || String.IsNullOrEmpty(origTags2[6]))
                        {
                            continue;
                        }
                        tagss1 = origTags1[6];
                        tagss2 = origTags2[6];
                        break;
                }
                // tag22 stays empty unless the two tag counts differ.
                string tag22 = "";
                // If either tag string is empty, the rest of this pass is skipped and the loop
                // goes on to the next source.
                if (String.IsNullOrEmpty(tagss1) || String.IsNullOrEmpty(tagss2))
                {
                }
                else
                {
                    // The tokenizer returns every opening tag (a '<' not followed by '/', up to
                    // the next '>') and every closing tag with a word-character name, in document
                    // order; text between tags is not returned.
                    tagArr1 = MatchCollToStrArr(tagss1, @"<[^/][^<]*?>|</[\w]+>");
                    tagArr2 = MatchCollToStrArr(tagss2, @"<[^/][^<]*?>|</[\w]+>");

                    // When the tag counts differ, the shorter selection is moved into tagArr1 and
                    // tagss1, so tagArr2 is the one trimmed to mcountMin tags. tag22 keeps the
                    // common start of the two strings from GenericBegStr, which pass 1 may later
                    // put in front of the pattern.
                    if (tagArr1.Length != tagArr2.Length)
                    {
                        int mcountMin = Math.Min(tagArr1.Length, tagArr2.Length);
                        if (tagArr1.Length > tagArr2.Length)
                        {
                            Swap(ref tagArr1, ref tagArr2);
                            Swap(ref tagss1, ref tagss2);
                        }
                        mcountMin = Math.Min(tagArr1.Length, tagArr2.Length);

                        tag22 = GenericBegStr(tagss1, tagss2);

                        // If both lists end with the same tag name, they are aligned at their
                        // ends: reversing, truncating to mcountMin and reversing back drops the
                        // leading surplus tags of tagArr2. Example: 7 tags against 5 keeps tags 3
                        // to 7 of tagArr2.
                        if (GetTagName(tagArr1[tagArr1.Length - 1]) ==
                            GetTagName(tagArr2[tagArr2.Length - 1]))
                        {
                            tagArr1 = InvertArr(tagArr1);
                            tagArr2 = InvertArr(tagArr2);

                            System.Array.Resize(ref tagArr2, mcountMin);

                            tagArr1 = InvertArr(tagArr1);
                            tagArr2 = InvertArr(tagArr2);


                            // lenMem walks backwards through tagss2, searching each kept tag
                            // before the position of the tag after it. It ends at the start of the
                            // first kept tag, and everything before that point is cut.
                            int lenMem = tagss2.Length;
                            for (int j = 0; j < mcountMin; j++)
                            {
                                string my = tagArr2[tagArr2.Length - 1 - j];
                                lenMem = tagss2.LastIndexOf(my, lenMem);
                            }

                            tagss2 = tagss2.Remove(0, lenMem);
                        }
                        else
                        {
                            // When the last tags differ, the surplus trailing tags are cut
                            // instead. lenMem ends at the position of tagArr2[mcountMin], the
                            // first surplus tag, each found before the one after it.
                            int lenMem = tagss2.Length;
                            for (int j = tagArr2.Length - 1; j >= mcountMin; j--)
                            {
                                string my = tagArr2[j];
                                lenMem = tagss2.LastIndexOf(my, lenMem);
                            }

                            // Everything from the first surplus tag onward is cut from tagss2, and
                            // tagArr2 is truncated to match, so both lists have equal length for
                            // the pairwise walk.
                            tagss2 = tagss2.Substring(0, lenMem);
                            System.Array.Resize(ref tagArr2, mcountMin);
                        }
                    }
                    string tag1 = "";
                    string tag2 = "";

                    // Tags are compared in pairs from the last to the first. lastInd follows the
                    // matching position in tagss2 backwards, so each LastIndexOf finds the
                    // occurrence that belongs to tag j rather than a later identical one. Equal
                    // tags (ignoring case) stay as they are; a differing tag is generalised in
                    // tagArr1[j] and written back over tagArr2[j] in tagss2.
                    int lastInd = tagss2.Length;
                    for (int j = tagArr1.Length - 1; j >= 0; j--)
                    {
                        tag1 = tagArr1[j];
                        tag2 = tagArr2[j];

                        if (tag1.ToLower() == tag2.ToLower())
                        {
                            // A lastInd of 0 would leave nothing before it to search, so the
                            // backward search restarts from the end.
                            if (lastInd == 0)
                            {
                                lastInd = tagss2.Length;
                            }

                            lastInd = tagss2.LastIndexOf(tagArr2[j], lastInd);
                        }
                        else
                        {
                            // tagPattern2 splits a tag into tokens: the tag name after '<' with an
                            // optional '/', an alt or title attribute with its double-quoted value
                            // kept whole, single-quoted strings, otherwise runs of attribute
                            // names, values and punctuation, and a bare '=' before a space or '>'.
                            // The check below takes token 0 as the tag name.
                            string tagPattern2 = @"((?<=<)/?[\w]+?(?=[ >]))|((alt|title)=("".*?""))|('.*?')|((((?<=<)[\w]+?)?[-\w;&\?""]+\s*[\-;:#%=""\'/]*?[=;:/\.]?)+?|=(?=[ >]))";

                            matchCollParM1 = MatchCollToStrArr(tag1, tagPattern2);
                            matchCollParM2 = MatchCollToStrArr(tag2, tagPattern2);

                            // For different tag names, when no tag from the end has matched yet
                            // (lastInd still at the end), the first pass asks whether to abort.
                            // Otherwise tagss2 is cut to start at the last matched tag and the
                            // walk stops, keeping only the common tail; if the cut would leave
                            // nothing, the uncut string is kept. A No answer, or any later pass,
                            // lets the tag be generalised like any other mismatch.
                            if (matchCollParM1[0].ToLower() != matchCollParM2[0].ToLower())
                            {
                                if (lastInd == tagss2.Length)
                                {
                                    if (i == 0)
                                    {
                                        if (MessageBox.Show("Not a correct selection, abort processing?",
                                            this.Text,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            this.gBoxSel.Enabled = true;
                                            this.toolStripStatusLabel1.Text = "Done";
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    string memTags = tagss2;
                                    tagss2 = tagss2.Remove(0, lastInd);
                                    if (tagss2 == "")
                                    {
                                        tagss2 = memTags;
                                    }
                                    break;
                                }
                            }

                            bool tagBool = false;
                            bool[] tagsPreComp = null;
                            bool[] tagsPreCompRev = null;

                            string m1Str;
                            string m2Str;
                            // min is the shared token count. Each branch below rewrites tagArr1[j]
                            // with comm1 or comm2 markers where its tokens differ from those of
                            // tagArr2[j], then puts the rewritten tag in place of tagArr2[j] in
                            // tagss2.
                            int min = Math.Min(matchCollParM1.Length, matchCollParM2.Length);


                            // With a single token on either side, the tag is rewritten only when
                            // the counts differ: the name followed by comm1 when both names agree,
                            // otherwise comm1 alone inside the brackets. Two single-token tags are
                            // left untouched.
                            if (min == 1)
                            {
                                if (matchCollParM1.Length != matchCollParM2.Length)
                                {
                                    if (matchCollParM1[0].ToLower() == matchCollParM2[0].ToLower())
                                    {
                                        tagArr1[j] = "<" + matchCollParM1[0] + comm1 + ">";
                                    }
                                    else
                                    {
                                        tagArr1[j] = "<" + comm1 + ">";
                                    }

                                    lastInd = tagss2.LastIndexOf(tagArr2[j], lastInd);
                                    tagss2 = tagss2.Remove(lastInd, tagArr2[j].Length);
                                    tagss2 = tagss2.Insert(lastInd, tagArr1[j]);
                                }
                            }
                            else
                            {
                                // tagsPreComp[k] records whether token k agrees when counted from
                                // the start, and tagsPreCompRev[min-1-k] whether the k-th token
                                // from the end agrees. tagBool is set by any disagreement counted
                                // from the start.
                                System.Array.Resize(ref tagsPreCompRev, min);
                                System.Array.Resize(ref tagsPreComp, min);
                                matchCollParM1 = MatchCollToStrArr(tag1, tagPattern2);
                                matchCollParM2 = MatchCollToStrArr(tag2, tagPattern2);

                                int i1;
                                for (i1 = 0; i1 < min; i1++)
                                {
                                    m1Str = matchCollParM1[matchCollParM1.Length - i1 - 1].ToLower();
                                    m2Str = matchCollParM2[matchCollParM2.Length - i1 - 1].ToLower();
                                    if (m1Str == m2Str)
                                    {
                                        tagsPreCompRev[min - i1 - 1] = true;
                                    }

                                    m1Str = matchCollParM1[i1].ToLower();
                                    m2Str = matchCollParM2[i1].ToLower();
                                    if (m1Str == m2Str)
                                    {
                                        tagsPreComp[i1] = true;
                                    }
                                    else
                                    {
                                        tagBool = true;
                                    }
                                }
                                if (tagBool)
                                {
                                    // Every token that differs from its counterpart is replaced in
                                    // tagArr1[j] by comm1; a differing tag name (token 0) is
                                    // replaced by a regex at the start of the tag. For a later
                                    // token, when the counts differ and no token from here on
                                    // agrees, marking stops, and i1 keeps this position for the
                                    // end-based pass below.
                                    for (i1 = 0; i1 < min; i1++)
                                    {
                                        m1Str = matchCollParM1[i1].ToLower();
                                        m2Str = matchCollParM2[i1].ToLower();

                                        if (m1Str == m2Str)
                                        {
                                            continue;
                                        }

                                        else
                                        {
                                            if (i1 == 0)
                                            {
                                                tagArr1[j] = Regex.Replace(tagArr1[j], "^<[A-Z]+", "<" + comm1, RegexOptions.IgnoreCase);
                                            }
                                            else
                                            {

                                                tagBool = false;
                                                for (int i2 = i1; i2 < min; i2++)
                                                {
                                                    if (tagsPreComp[i2])
                                                    {
                                                       tagBool = true;
                                                       break;
                                                    }
                                                }

                                                if (matchCollParM1.Length != matchCollParM2.Length && !tagBool)
                                                {
                                                    break;
                                                }

                                                // index1 is where the search starts inside the
                                                // partly rewritten tag: 0 if no comm1 has been
                                                // inserted yet, otherwise just past the last comm1.
                                                // tokenAfterMarker is the first token after the
                                                // nearest earlier mismatched token.
                                                int index1 = tagArr1[j].LastIndexOf(comm1);
                                                int tokenAfterMarker = 0;

                                                if (index1 == -1)
                                                {
                                                    index1 = 0;
                                                }
                                                else
                                                {
                                                    index1 = index1 + comm1.Length;
                                                    for (int i2 = i1 - 1; i2 >= 0; i2--)
                                                    {
                                                        if (tagsPreComp[i2] == false)
                                                        {
                                                            index1 = tagArr1[j].LastIndexOf(comm1) + comm1.Length;
                                                            tokenAfterMarker = i2 + 1;
                                                            break;
                                                        }
                                                    }
                                                }

                                                // This steps forward over the tokens between tokenAfterMarker
                                                // and i1 so that IndexOf finds the i1-th token
                                                // rather than an earlier identical substring.
                                                if (tokenAfterMarker < i1)
                                                {
                                                    for (int i2 = tokenAfterMarker; i2 < i1; i2++)
                                                    {
                                                        index1 = tagArr1[j].IndexOf(matchCollParM1[i2], index1);
                                                        index1 += matchCollParM1[i2].Length;
                                                        index1 = tagArr1[j].IndexOf(matchCollParM1[i2 + 1], index1);
                                                    }
                                                }
                                                else
                                                {
                                                    index1 = tagArr1[j].IndexOf(matchCollParM1[i1], index1);
                                                }

                                                tagArr1[j] = tagArr1[j].Remove(index1, matchCollParM1[i1].Length);
                                                tagArr1[j] = tagArr1[j].Insert(index1, comm1);

                                            }
                                        }
                                    }
                                }

                                // When the token counts differ, tokens are compared from the end
                                // over the part the forward pass did not reach. i1 equals min
                                // unless marking broke out early, so this loop runs only in that
                                // case. countEnd counts the trailing tokens that have agreed since
                                // the last mismatch, and each disagreeing token of tagArr1[j] is
                                // located and replaced by comm2.
                                if (matchCollParM1.Length != matchCollParM2.Length)
                                {
                                    int countEnd = 0;
                                    int indexx = -1;
                                    int diff = Math.Abs(matchCollParM1.Length - matchCollParM2.Length);

                                    int kk;
                                    int ii;

                                    for (ii = 0; ii < min - i1; ii++)
                                    {
                                        m1Str = matchCollParM1[matchCollParM1.Length - ii - 1];
                                        m2Str = matchCollParM2[matchCollParM2.Length - ii - 1];

                                        if (m1Str.ToLower() == m2Str.ToLower())
                                        {
                                            countEnd++;
                                        }
                                        else
                                        {
                                            // Each new comm2 is placed left of the previous one,
                                            // so IndexOf finds the latest one and the search for
                                            // the mismatched token continues leftwards from there.
                                            // With no comm2 yet, the search starts at the tag's
                                            // end and steps over the countEnd agreeing tokens
                                            // before reaching the mismatched one.
                                            indexx = tagArr1[j].IndexOf(comm2);
                                            string mys;

                                            if (indexx == -1)
                                            {

                                                mys = tagArr1[j];
                                                indexx = mys.Length;
                                                for (kk = 0; kk <= countEnd; kk++)
                                                {
                                                    m1Str = matchCollParM1[matchCollParM1.Length - kk - 1];
                                                    indexx = mys.LastIndexOf(m1Str, indexx);
                                                }
                                            }
                                            else
                                            {
                                                mys = tagArr1[j];
                                                for (kk = countEnd; kk >= 0; kk--)
                                                {
                                                    m1Str = matchCollParM1[matchCollParM1.Length - 1 - ii + kk];
                                                    indexx = mys.LastIndexOf(m1Str, indexx);
                                                }
                                            }
                                            countEnd = 0;

                                            tagArr1[j] = tagArr1[j].Remove(indexx, matchCollParM1[matchCollParM1.Length - ii - 1].Length);
                                            tagArr1[j] = tagArr1[j].Insert(indexx, comm2);
                                        }
                                    }

                                    // When tagArr1[j] has more tokens, its diff surplus tokens are
                                    // replaced by comm2, taken from the end just before where the
                                    // comparison stopped. Example: with 6 tokens against 4, min 4
                                    // and i1 2, ii ends at 2, so tokens 3 and 2 of tagArr1[j]
                                    // become comm2.
                                    if (matchCollParM1.Length > matchCollParM2.Length)
                                    {
                                        if (indexx == -1)
                                        {
                                            indexx = tagArr1[j].Length;
                                        }

                                        for (kk = ii; kk < ii + diff; kk++)
                                        {
                                            string mys = tagArr1[j];
                                            m1Str = matchCollParM1[matchCollParM1.Length - 1 - kk];
                                            indexx = mys.LastIndexOf(m1Str, indexx);

                                            tagArr1[j] = tagArr1[j].Remove(indexx, matchCollParM1[matchCollParM1.Length - kk - 1].Length);
                                            tagArr1[j] = tagArr1[j].Insert(indexx, comm2);
                                        }
                                    }
                                }


                                // The rewritten tag replaces tagArr2[j] at its position in tagss2,
                                // so the template keeps the second selection's surrounding text
                                // around the generalised tag.
                                lastInd = tagss2.LastIndexOf(tagArr2[j], lastInd);
                                tagss2 = tagss2.Remove(lastInd, tagArr2[j].Length);
                                tagss2 = tagss2.Insert(lastInd, tagArr1[j]);
                            }
                        }
                    }

                    // The template is escaped as a regex literal. The comm3, comm4 and comm5
                    // markers are turned into '(', '|' and ')' only after escaping, so they act as
                    // a group with alternatives, and comm2 markers merge into comm1.
                    tagss2 = Regex.Escape(tagss2);
                    tagss2 = FonMatchCalc.UnescapeSpaceSymbols(tagss2);

                    tagss2 = tagss2.Replace(comm3, "(");
                    tagss2 = tagss2.Replace(comm4, "|");
                    tagss2 = tagss2.Replace(comm5, ")");
                    tagss2 = tagss2.Replace(comm2, comm1);

                    // Runs of the literal <!--1--> marker are collapsed into one comm1: two
                    // markers around one or two characters, repeated markers, and markers
                    // separated only by whitespace. This keeps adjacent gaps from becoming chains
                    // of wildcards; every comm1 then becomes the lazy wildcard '.*?'.
                    tagss2 = Regex.Replace(tagss2, @"(<!--1-->.{1,2}<!--1-->)+", comm1);
                    tagss2 = Regex.Replace(tagss2, @"(<!--1-->){2,}", comm1);
                    tagss2 = Regex.Replace(tagss2, @"<!--1-->\s+<!--1-->", comm1);
                    tagss2 = Regex.Replace(tagss2, @"" + comm1, @".*?");


                    // The placeholder text 'Removed' between tags and the <!--Removed--> comment
                    // become wildcards too, so any text or comment at those places matches.
                    tagss2 = tagss2.Replace(">Removed</", ">.*?</");
                    tagss2 = tagss2.Replace("<!--Removed-->", "<!--.*?-->");

                    endStr1 = Regex.Escape(endStr1);
                    endStr1 = FonMatchCalc.UnescapeSpaceSymbols(endStr1);

                    endStr2 = Regex.Escape(endStr2);
                    endStr2 = FonMatchCalc.UnescapeSpaceSymbols(endStr2);

                    // The escaped end strings of both selections are merged by CommonEndStr.
                    // NoTextBeforeDesiredItem is reset here and set again only by the image
                    // branch.
                    endStr = CommonEndStr(endStr1, endStr2);
                    NoTextBeforeDesiredItem = false;

                    // Long templates are shortened: with more than five wildcards, only the text
                    // up to the fifth '.*?' is kept, without trailing wildcards. Shorter templates
                    // on pass 1 get the common start tag22 in front when it is longer than two
                    // characters.
                    int wildcardCount = Regex.Matches(tagss2, @"\.\*\?").Count;
                    string tagss3 = tagss2;



                    tagss2 = tagss3;
                    if (wildcardCount > 5)
                    {
                        tagss2 = Regex.Match(tagss2, @"(?s)(.*?\.\*\?){5}").Value;
                        tagss2 = Regex.Replace(tagss2, @"(\.\*\?)+$", "");
                    }
                    else
                    {
                        if (i == 1 && tag22.Length > 2)
                        {
                            tagss2 = tag22 + ".*?" + tagss2;
                        }
                    }






                    // For image searches, ContainsStr becomes the first <img ... src=...> fragment
                    // of the template, and the template is cut to what precedes it.
                    // NoTextBeforeDesiredItem is set when that remainder has no text once tags and
                    // whitespace are removed.
                    if (imageSearch)
                    {
                        ContainsStr = Regex.Match(tagss2, @"<img .*?src=.*?>", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase).Value;
                        if (ContainsStr != "")
                        {
                            tagss2 = tagss2.Substring(0, tagss2.IndexOf(ContainsStr));
                            string plainText = RemoveTags2(tagss2);
                            plainText = Regex.Replace(plainText, @"\s", "");
                            if (String.IsNullOrEmpty(plainText))
                            {
                                NoTextBeforeDesiredItem = true;
                            }
                        }
                    }
                    else
                    {
                        // Text searches use no contains part and keep at most three wildcards, cut
                        // the same way, with the same tag22 rule for short templates on pass 1.
                        ContainsStr = "";


                        wildcardCount = Regex.Matches(tagss2, @"\.\*\?").Count;

                        if (wildcardCount > 3)
                        {
                            tagss2 = Regex.Match(tagss2, @"(.*?\.\*\?){3}").Value;
                            tagss2 = Regex.Replace(tagss2, @"(\.\*\?)+$", "");
                        }
                        else
                        {
                            if (i == 1 && tag22.Length > 2)
                            {
                                tagss2 = tag22 + ".*?" + tagss2;
                            }
                        }
                    }


                    browserFormLog.InitFormLog();
                    // Trailing ".*?" wildcards are removed; an escaped '.' or '?' before them stays.
                    tagss2 = Regex.Replace(tagss2, @"(\.\*\?)+$", "");

                    // DynMatchColl is called with onlyTextRestriction preset to true and reports
                    // back through it; the loop treats true as acceptance of the pattern.
                    totalStrMem = tagss2;
                    onlyTextRestriction = true;
                    matchCollParM = DynMatchColl(bodyPrep, tagss2, ContainsStr, endStr, null, ref onlyTextRestriction);
                    // A regex timeout on passes 0 to 2 skips to the next tag source; on the last
                    // pass the result is used as it stands.
                    if (FonMatchCalc.regExTimeOut && i < 3)
                    {
                        continue;
                    }
                    string ll = endStr;
                    // With several matches but no acceptance, the end string is rebuilt. by is the
                    // literal head of the pattern before its first wildcard, or the whole pattern
                    // when it has none or starts with one.
                    if (matchCollParM != null && matchCollParM.Length > 1 && !onlyTextRestriction)
                    {
                        int mcountMin = totalStrMem.IndexOf(".*?");

                        if (mcountMin > 0)
                        {
                            by = totalStrMem.Substring(0, mcountMin);
                        }
                        else
                        {
                            by = totalStrMem;
                        }

                        bool out1 = false;
                        bool out2 = false;
                        // For each selection whose brTxt flag is false, the end string becomes
                        // that head when the selection's origTags[0] contains it (ignoring case),
                        // otherwise the escaped origTags[1] followed by origTags[5]. out1 and out2
                        // record which sides used the head.
                        if (!brTxt1)
                        {
                            if (origTags1[0].IndexOf(by, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                endStr1 = by;
                                out1 = true;
                            }
                            else
                            {
                                endStr1 = Regex.Escape(origTags1[1] + origTags1[5]);
                            }
                        }


                        if (!brTxt2)
                        {
                            if (origTags2[0].IndexOf(by, StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                endStr2 = by;
                                out2 = true;
                            }
                            else
                            {
                                endStr2 = Regex.Escape(origTags2[1] + origTags2[5]);
                            }
                        }





                        endStr = CommonEndStr(endStr1, endStr2);

                        writePromptPhase(ref promptCount, "Creating a regular expression");


                        tagss2 = Regex.Replace(tagss2, @"(\.\*\?)+$", "");
                        onlyTextRestriction = true;
                        matchCollParM = DynMatchColl(bodyPrep, totalStrMem, ContainsStr, endStr, null, ref onlyTextRestriction);
                        // If still not accepted, each side that did not use the head takes the
                        // last run of simple tags in its origTags[0] instead, and the search runs
                        // a third time. That run is found right to left, and each tag in it may
                        // hold only letters, '/', '=' and spaces, with whitespace around it.
                        if (!onlyTextRestriction)
                        {
                            Match mtch;
                            if (!out1)
                            {
                                mtch = Regex.Match(origTags1[0], @"(\s*<[/a-z= ]+>\s*)+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
                                endStr1 = mtch.Value;
                            }
                            else
                            {
                                endStr1 = by;
                            }


                            if (!out2)
                            {
                                mtch = Regex.Match(origTags2[0], @"(\s*<[/a-z= ]+>\s*)+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.RightToLeft);
                                endStr2 = mtch.Value;
                            }
                            else
                            {
                                endStr2 = by;
                            }

                            endStr = CommonEndStr(endStr1, endStr2);
                            writePromptPhase(ref promptCount, "Creating a regular expression");
                            onlyTextRestriction = true;
                            matchCollParM = DynMatchColl(bodyPrep, totalStrMem, ContainsStr, endStr, null, ref onlyTextRestriction);
                        }



                        // If none of the rebuilt end strings led to acceptance, endStr returns to
                        // its value before the rebuild, held in ll.
                        if (!onlyTextRestriction)
                        {
                            endStr = ll;
                        }
                    }

                    // Passes 0 to 2 move on when nothing or only one item matched.
                    if (i < 3 && (matchCollParM == null || matchCollParM.Length == 1))
                    {
                        continue;
                    }

                    // On abort, the progress bar is reset, ignoring any exception from that, and
                    // the loop ends.
                    if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                    {
                        try
                        {
                            this.toolStripProgressBar1.Value = 0;
                        }
                        catch (Exception)
                        {

                        }
                        break;
                    }

                    // Acceptance ends the loop; otherwise, unless aborted, the next pass is tried.
                    if (!onlyTextRestriction)
                    {
                        if (!abortProc.Enabled || CustomDataEditorForm.ExitProc)
                        {
                            try
                            {
                                this.toolStripProgressBar1.Value = 0;
                            }
                            catch (Exception)
                            {

                            }
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }


            // Without a timeout, a single match or a single highlighted item hands over to
            // greaterBut_Click. If more than one item is highlighted afterwards, the result counts
            // as accepted; highlights are cleared either way.
            if (!FonMatchCalc.regExTimeOut)
            {
                if ((matchCollParM != null && matchCollParM.Length == 1) || backLightitemCount == 1)
                {
                    greaterBut_Click(null, null);
                    if (backLightitemCount > 1)
                    {
                        onlyTextRestriction = true;
                    }
                    DeSelectAll();
                }
            }



            // select best
            if (!onlyTextRestriction && countBest > 0)
            {
                if (totalStrMem != begStrBest || endStr != endStrBest)
                {
                    DeSelectAll();

                    totalStrMem = begStrBest;
                    endStr = endStrBest;
                    writePromptPhase(ref promptCount, "Creating a regular expression");
                    onlyTextRestriction = true;
                    DynMatchColl(bodyPrep, begStrBest, containsStrBest, endStrBest, null, ref onlyTextRestriction);
                }
            }





            // Token removal runs when a pattern was accepted or a best candidate exists. Each
            // value of 16 or more word characters or hyphens after an '=' is replaced by '.*?'.
            // The replacement is kept only if the search then returns exactly as many matches as
            // textArr has entries.
            if (onlyTextRestriction || (!onlyTextRestriction && countBest > 0))
            {
                SetWithBegEnd();


                // удалем токены
                MatchCollection tokenMatches = Regex.Matches(totalStrMem, @"(?<==)[\w-]{16,}");
                string[] tokens = MatchCollToStrArr(tokenMatches);

                string begTrial = totalStrMem;
                string endTrial = endStr;
                bool tokenTextRestriction;
                foreach (string tokenMain in tokens)
                {
                    begTrial = begTrial.Replace(tokenMain, ".*?");

                    this.toolStripStatusLabel1.Text = "Find and remove security features";
                    tokenTextRestriction = false;
                    matchCollParM = DynMatchColl(bodyPrep, begTrial, containsStrBest, endTrial, textArr, ref tokenTextRestriction);



                    // On a timeout with more than three wildcards, a fold is tried instead,
                    // starting from the last adopted pattern with its wildcards turned back into
                    // comm1. Of the span from a marker up to the token and the span from the token
                    // to the next marker, the shorter one is replaced by a single marker; if only
                    // one span exists, that one is replaced. The fold is used if the match count
                    // again equals textArr.Length.
                    if (FonMatchCalc.regExTimeOut)
                    {
                        int countWrTok = Regex.Matches(begTrial, @"\.\*\?").Count;
                        if (countWrTok > 3)
                        {
                            string begFolded = totalStrMem;
                            begFolded = begFolded.Replace(".*?", comm1);
                            begFolded = FonMatchCalc.UnescapeSpaceSymbols(begFolded);

                            string spanBefore = Regex.Match(begFolded, @"<!--1-->.*?" + tokenMain).Value;
                            string spanAfter = Regex.Match(begFolded, tokenMain + @".*?<!--1-->").Value;

                            if (spanBefore != "" && spanAfter != "")
                            {
                                if (spanBefore.Length > spanAfter.Length)
                                {
                                    begFolded = begFolded.Replace(spanAfter, comm1);
                                }
                                else
                                {
                                    begFolded = begFolded.Replace(spanBefore, comm1);
                                }
                            }
                            else
                            {
                                if (spanBefore == "")
                                {
                                    begFolded = begFolded.Replace(spanAfter, comm1);
                                }
                                else
                                {
                                    begFolded = begFolded.Replace(spanBefore, comm1);
                                }
                            }

                            begFolded = begFolded.Replace(comm1, ".*?");


                            tokenTextRestriction = false;
                            matchCollParM = DynMatchColl(bodyPrep, begFolded, containsStrBest, endTrial, textArr, ref tokenTextRestriction);
                            

                            if (matchCollParM != null && matchCollParM.Length == textArr.Length)
                            {
                                begTrial = begFolded;
                            }
                        }
                    }


                    // Adoption is per token: on equal counts totalStrMem takes the trial,
                    // otherwise the trial falls back to the last adopted pattern.
                    if (matchCollParM != null && matchCollParM.Length == textArr.Length)
                    {
                        totalStrMem = begTrial;
                    }
                    else
                    {
                        begTrial = totalStrMem;
                    }
                }


                // The same token removal is applied to the end string, checked against the updated
                // start pattern begTrial. tokens is reused for match results, which does not affect
                // the foreach already iterating its original array.
                tokenMatches = Regex.Matches(endTrial, @"(?<==)[\w-]{16,}");
                tokens = MatchCollToStrArr(tokenMatches);

                foreach (string tokenMain in tokens)
                {
                    endTrial = endTrial.Replace(tokenMain, ".*?");

                    this.toolStripStatusLabel1.Text = "Find and remove security features";
                    tokenTextRestriction = false;
                    tokens = DynMatchColl(bodyPrep, begTrial, containsStrBest, endTrial, textArr, ref tokenTextRestriction);

                    // An end-string replacement is kept only under the same count rule; otherwise
                    // endTrial returns to the last kept endStr.
                    if (tokens != null && tokens.Length == textArr.Length)
                    {
                        endStr = endTrial;
                    }
                    else
                    {
                        endTrial = endStr;
                    }
                }
            }



            // The final pattern and end string are converted back into plain strings in the
            // non-optimised fields, then applied through SetWithBegEnd.
            SetBeginAndEndsWith(totalStrMem, false);
            SetWithBegEnd();



            this.gBoxSel.Enabled = true;
            this.toolStripStatusLabel1.Text = "Done";

            this.parentLevel = 0;
            this.timer1Ticks = 4;
            this.trigger = false;

            // Training hints after a failure (no acceptance, no results, or at most one highlight)
            // suggest picking other text, and point to 'Remove all unnecessary' and 'Precise
            // selection' when those boxes are unchecked. After an acceptance with exactly two
            // highlights, greaterBut is pointed out for selecting more items.
            if (!onlyTextRestriction || (matchCollParM == null || this.backLightitemCount <= 1))
            {
                if (trainingMode.Checked && trainingMode.Enabled)
                {
                    ShowWebBrowserToolTip();

                    if (!chbBroom.Checked)
                    {
                        ToolTipShow(chbBroom, "Training mode", "If the selection fails,\r\nrepeat the search using\r\nthe mode\r\n'Remove all unnecessary'");
                    }

                    if (!chbPreciseSelection.Checked)
                    {
                        ToolTipShow(chbPreciseSelection,
                            "Training mode", "If the selection fails,\r\nrepeat the search using\r\nthe mode 'Precise selection'");
                    }
                }
            }
            else
            {
                if (trainingMode.Checked && trainingMode.Enabled && onlyTextRestriction && backLightitemCount == 2)
                {
                    ToolTipShow(greaterBut, "Training mode",
                        "If you want to allocate\r\nmore items use this\r\nbutton or identify\r\nother pieces of text");
                }
            }

            dynamicHl.Checked = true;
        }

        /// <summary>
        /// Merges two end strings into one regex fragment. Equal strings, or one being a prefix of
        /// the other, give the shorter one; otherwise the result is an alternation with the longer
        /// string first, so it is tried first wherever both could match. Example: "abc" and "ab"
        /// give "ab"; "abc" and "de" give "(abc|de)"; equal lengths put endStr2 first, so "ab" and
        /// "cd" give "(cd|ab)".
        /// </summary>
        private string CommonEndStr(string endStr1, string endStr2)
        {
            if (endStr1 == endStr2)
            {
                return endStr1;
            }
            else
            {
                if (endStr1.StartsWith(endStr2))
                {
                    return endStr2;
                }
                else
                {
                    if (endStr2.StartsWith(endStr1))
                    {
                        return endStr1;
                    }
                    else
                    {
                        if (endStr1.Length > endStr2.Length)
                        {
                            return "(" + endStr1 + "|" + endStr2 + ")";
                        }
                        else
                        {
                            return "(" + endStr2 + "|" + endStr1 + ")";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shown by RegStrBuild when the tag data for either selection could not be obtained.
        /// </summary>
        private void msgLostData()
        {
            MessageBox.Show("Lost data, refresh the current page\r\nor restart Customv DataEditor ",
                this.Text,
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Turns regex pieces back into plain strings with '*' for gaps: the end string from
        /// endStr, the contains string from ContainsStr and the begin string from totalStr. When
        /// optim is true the results go to EndsWith, memEndsWith, ContainsStr, BeginWith and
        /// MemBeginWith; otherwise they go to endsWithNoOptim, containsNoOptim and
        /// beginWithNoOptim.
        /// </summary>
        private void SetBeginAndEndsWith(string totalStr, bool optim)
        {
            string endStr1 = endStr;

            // Any '|' is taken as an alternation from CommonEndStr, whose outer parentheses are
            // dropped. Without a '|', a leading '(' and the last character are dropped.
            // Regex.Unescape then restores literal characters, and '*' is trimmed from both ends.
            if (!Regex.Match(endStr, @"\|", RegexOptions.Multiline | RegexOptions.Singleline).Success)
            {
                if (endStr1.StartsWith("("))
                {
                    endStr1 = endStr1.Remove(0, 1);
                    endStr1 = endStr1.Remove(endStr1.Length - 1, 1);
                }
            }
            else
            {
                endStr1 = endStr1.Remove(0, 1);
                endStr1 = endStr1.Substring(0, endStr1.Length - 1);
            }
            endStr1 = Regex.Unescape(endStr1);
            endStr1 = endStr1.Trim('*');
            if (optim)
            {
                EndsWith = endStr1;
                memEndsWith = endStr1;
            }
            else
            {
                endsWithNoOptim = endStr1;
            }

            string containsStr;

            containsStr = ContainsStr;
            // Gaps are swapped for the comment marker before unescaping, so only real '.*?'
            // wildcards become '*', while escaped literal characters are just unescaped. Example:
            // '.*?<b>.*?</b>' becomes '*<b>*</b>', then '<b>*</b>' after trimming.
            if (!String.IsNullOrEmpty(ContainsStr))
            {
                containsStr = Regex.Replace(containsStr, @"\.\*\?", comment);
                containsStr = Regex.Unescape(containsStr);
                containsStr = Regex.Replace(containsStr, comment, "*");
                containsStr = containsStr.Trim('*');

                if (optim)
                {
                    ContainsStr = containsStr;
                }
                else
                {
                    containsNoOptim = containsStr;
                }
            }

            // An empty begin pattern sets FonMatchCalc.MultiLine to false and BeginWith to '*',
            // whatever optim is.
            if (totalStr != "")
            {
                totalStr = Regex.Replace(totalStr, @"\.\*\?", comment);
                totalStr = Regex.Unescape(totalStr);
                totalStr = Regex.Replace(totalStr, comment, "*");
                totalStr = totalStr.Trim('*');

                if (optim)
                {
                    BeginWith = totalStr;
                }
                else
                {
                    beginWithNoOptim = totalStr;
                }
            }
            else
            {
                FonMatchCalc.MultiLine = false;
                BeginWith = "*";
            }



            // With optim false, beginWithNoOptim is assigned again here, which leaves it empty
            // when totalStr was empty.
            if (optim)
            {
                MemBeginWith = BeginWith;
            }
            else
            {
                beginWithNoOptim = totalStr;
            }
        }         

        /// <summary>
        /// Shows the training hint on button1 through the four-argument ToolTipShow, with button1
        /// disabled during the call and enabled again afterwards.
        /// </summary>
        private void ShowWebBrowserToolTip()
        {
            this.button1.Enabled = false;

            ToolTipShow(button1,
                "Training mode", "If the selection fails, try to\r\nidentify other pieces of text",
                true);

            this.button1.Enabled = true;
        }

        /// <summary>
        /// Scrolls the element into view with ScrollIntoViewPlus, then adds up offsetLeft and
        /// offsetTop along the offsetParent chain. The result is the element's position in pixels
        /// summed across all its offset parents, with no correction for scrolling.
        /// </summary>
        private System.Drawing.Point getPos(IHTMLElement el)
        {
            int top = 0;
            int left = 0;

            this.ScrollIntoViewPlus(el, true);
            while (el != null)
            {
                left += el.offsetLeft;
                top += el.offsetTop;
                el = el.offsetParent;
            }

            
            return new Point(left, top);
        }

        /// <summary>
        /// Calls the four-argument overload with false as the last argument.
        /// </summary>
        private void ToolTipShow(Control controll, string title, string prompt)
        {
            ToolTipShow(controll, title, prompt, false);
        }
    }
}

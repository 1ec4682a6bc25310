/*
 * Tracks the pointer over the embedded browser's page to highlight elements, turns double clicks
 * into selection actions, recolors marked elements, and controls navigation and per-page state.
 * Page elements carry a "WDE-Pro" attribute whose string value decides color, highlighting and
 * which action a click takes. Document_MouseMove maps the pointer to an element through the shared
 * text range rangeWB1 and keeps the hovered element in tempElem1, which Body_MouseLeave and
 * Body_DoubleClick also use. In advanced mode the hovered element is matched against stored
 * source-index lists to set the numeric counters instead of highlighting. Waiting for the browser
 * is done by pumping messages with Application.DoEvents and sleeping 200 ms per round.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MSHTML;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using Engine.MultiThreading;
using Engine.MultiThreading.Web.Model.Requester;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Properties;


namespace SmartBrowser
{
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Gets the source indices of the common parents of two IHTML Elements, nearest parent first
        /// </summary>
        List<int> GetcommonParentIndex(IHTMLElement el1, IHTMLElement el2)
        {
            // The result goes into the commonParentIndex field as well as being returned, so
            // Document_MouseMove's null check only computes it once.
            commonParentIndex = new List<int>();
            int[] parents1 = null;
            Array.Resize(ref parents1, 0);
            // Both arrays start as the same empty array, but Array.Resize allocates a new array,
            // so growing one never changes the other.
            int[] parents2 = parents1;
            // The element itself is not recorded, only its ancestors, nearest first; a BODY parent
            // is recorded and then ends the walk. An element that is itself BODY yields an empty
            // list.
            while ((el1 != null) && (el1.tagName != "BODY"))
            {
                el1 = el1.parentElement;
                if (el1 == null)
                {
                    break;
                }
                Array.Resize(ref parents1, parents1.Length + 1);
                parents1[parents1.Length - 1] = el1.sourceIndex;
            }
            while ((el2 != null) && (el2.tagName != "BODY"))
            {
                el2 = el2.parentElement;
                if (el2 == null)
                {
                    break;
                }
                Array.Resize(ref parents2, parents2.Length + 1);
                parents2[parents2.Length - 1] = el2.sourceIndex;
            }
            parents1 = InvertArr(parents1);
            parents2 = InvertArr(parents2);
            // The loop below indexes parents2 with parents1's positions, so parents1 must not be
            // the longer array.
            if (parents1.Length > parents2.Length)
            {
                Swap(ref parents1, ref parents2);
            }
            // The arrays are cut at the first position where they differ; with no difference the
            // whole shorter array stays. For example, [10,20,30] against [10,20,45,50] differs at
            // i = 2 and leaves [10,20].
            for (int i = 0; i < parents1.Length; i++)
            {
                if (parents1[i] != parents2[i])
                {
                    Array.Resize(ref parents1, i);
                    break;
                }
            }
            // The kept entries are copied back to front, so [10,20] becomes the list [20,10].
            // Document_MouseMove compares its sourceIndex values against entry 0.
            for (int i = parents1.Length - 1; i >= 0; i--)
            {
                commonParentIndex.Add(parents1[i]);
            }
            return commonParentIndex;
        }

        /// <summary>
        /// Pushes the four light panel colors into ColorManager, then has the editor's
        /// regular-expression control repaint. It expects an open form named CustomDataEditorForm
        /// holding a control named RegularExpressionControl.
        /// </summary>
        private void SetBacklightColors()
        {
            ColorManager.LightNormalColor = lightColorPanel.BackColor;
            ColorManager.LightAlternativeColor = lightAltColorPanel.BackColor;
            ColorManager.MiddleLightColor = middleColorLight.BackColor;
            ColorManager.subItemsLightColor = subItemsLightColor.BackColor;

            SetWithBegEnd();

            var CustomDataEditorForm =
                (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
            var rec =
                (RegularExpressionControl)CustomDataEditorForm.Controls["RegularExpressionControl"];
            rec.SetColors();
        }

        /// <summary>
        /// Changes colors of the panel and resets colors of all items on the web page
        /// </summary>
        private void PanelColorChange(Panel panel)
        {
            // A null panel skips the dialog, and the method only repaints the page's marked
            // elements.
            if (panel != null)
            {
                colorDialog1.AnyColor = false;
                colorDialog1.Color = panel.BackColor;
                colorDialog1.ShowDialog();
                // A cancelled dialog leaves Color at the value seeded above, so a cancel also
                // returns early, just as picking the same color does.
                string currentColor = panel.BackColor.Name;

                if (currentColor == colorDialog1.Color.Name)
                {
                    return;
                }
                panel.BackColor = colorDialog1.Color;
                // Panels whose name starts with "d" form the dark group and any other name falls
                // into the light group. Only the light group is pushed to ColorManager through
                // SetBacklightColors.
                if (panel.Name.StartsWith("d"))
                {
                    if (chBautoDetermineDark.Checked)
                    {
                        middleColorDark.BackColor = ColorManager.MiddleToneColor(darkColorPanel.BackColor, darkAltColorPanel.BackColor);
                    }
                }
                else
                {
                    if (chBautoDetermineLight.Checked)
                    {
                        middleColorLight.BackColor = ColorManager.MiddleToneColor(lightColorPanel.BackColor, lightAltColorPanel.BackColor);
                        // Sub-item color is the middle light tone passed to TingeColor with 30, so
                        // it follows each change of the two light panels.
                        subItemsLightColor.BackColor = ColorManager.TingeColor(middleColorLight.BackColor, 30);
                    }
                    if (panel.Name.StartsWith("light") || panel.Name == "middleColorLight")
                    {
                        SetBacklightColors();
                    }
                }
            }
            // Repaints every element in the body that has a non-empty WDE-Pro value, using the
            // value to pick its color.
            var document = webBrowser1.Document.DomDocument as IHTMLDocument2;

            var body = document.body;

            var all = (IHTMLElementCollection)body.all;

            foreach (IHTMLElement itm in all)
            {
                string i = itm.getAttribute("WDE-Pro", 0).ToString();
                if (String.IsNullOrEmpty(i))
                {
                    continue;
                }
                // During an image search, IMG elements are recolored through ReSetColorItem and
                // SelectItem with the numeric mark, instead of getting a plain background.
                if (imageSearch && itm.tagName == "IMG")
                {
                    ReSetColorItem(itm, i);
                    SelectItem(itm, Convert.ToInt32(i), false);
                    continue;
                }
                itm.style.backgroundColor = GetColorName(i);
            }
        }
        /// <summary>
        /// Inserts a new line after each 36 chars
        /// </summary>
        private string InsertRN(string inpStr)
        {
            // Strings of up to 36 characters come back unchanged. Longer than 400 are cut to 400
            // characters plus "...", 403 in all.
            int breakAt = 36;
            if (inpStr.Length < breakAt + 1)
            {
                return inpStr;
            }
            if (inpStr.Length > 400)
            {
                inpStr = inpStr.Substring(0, 400) + "...";
            }
            // Each insert lengthens the string by one while breakAt moves by 36, so the first line
            // has 36 characters and later ones 35. An 80-character input gets breaks at 36 and 72,
            // giving lines of 36, 35 and 9.
            do
            {
                inpStr = inpStr.Insert(breakAt, "\n");
                breakAt += 36;
            } while (breakAt < inpStr.Length);
            return inpStr;
        }
        /// <summary>
        /// Writes the prompt with the next phase number in the lower status bar.
        /// </summary>
        /// <param name="phase">phase counter, incremented before it is shown</param>
        /// <param name="prompt">prompt</param>
        private void writePromptPhase(ref int phase, string prompt)
        {
            phase++;
            // With phase 2 and prompt "Scanning", the counter becomes 3 and the label reads
            // "Scanning, phase 3...".
            toolStripStatusLabel1.Text = prompt + ", phase " + phase + "...";
        }
        /// <summary>
        /// Setting up BeginWith
        /// </summary>
        /// <param name="s1">BeginWith</param>
        /// <param name="s2">EndsWith</param>
        /// <returns>Trimming the BeginWith to the point s2</returns>
        private string GetBegStr(string s1, string s2)
        {
            // Comments are stripped from both strings before searching, and s2 must still occur in
            // s1, because IndexOf returns -1 otherwise and Substring rejects a negative length. An
            // empty s2 is found at 0 and gives an empty result.
            s1 = RemoveComment(s1);
            s2 = RemoveComment(s2);
            s1 = s1.Substring(0, s1.IndexOf(s2));
            // Cuts s1 before s2 and escapes the rest for a regex; s1 "a.b(END" with s2 "END" gives
            // "a.b(", returned as "a\.b\(".
            return Regex.Escape(s1);
        }
        string GetAttributeWDE(IHTMLElement itm)
        {
            // Returns the element's own WDE-Pro mark, or the first non-empty mark among its
            // descendants. An exception while reading the element's own value returns an empty
            // string.
            string i;
            try
            {
                i = itm.getAttribute("WDE-Pro", 0).ToString();
            }
            catch (Exception)
            {
                return "";
            }
            if (i == "")
            {
                // If no descendant has a mark, the loop ends with the last descendant's empty
                // value, so the result is still "". Exceptions inside this loop are not caught
                // here.
                foreach (IHTMLElement itm2 in (IHTMLElementCollection)itm.all)
                {
                    i = itm2.getAttribute("WDE-Pro", 0).ToString();
                    if (i != "")
                    {
                        break;
                    }
                }
            }
            return i;
        }

        public void browserFormLogClear()
        {
            if (webBrowser1.Document == null) // For those cases when SmartBrowser has not been loaded
            {
                return;
            }
            // With the broom option on, the log browser is left as it is and only shown again.
            if (!chbBroom.Checked)
            {
                if (chBoxAdvSearch != null && chBoxAdvSearch.Checked)
                {
                    // && binds tighter than ||, so this is true when the log browser has no
                    // document at all, or when both have documents and the log shows an address
                    // other than WdeCurrentUrl.
                    if (webBrowser1.Document != null
                        && browserFormLog.webBrowserLog.Document != null
                        && browserFormLog.webBrowserLog.Document.Url.AbsoluteUri != WdeCurrentUrl
                        || browserFormLog.webBrowserLog.Document == null)
                    {
                        // The log browser stays hidden while it reloads and is cleared; it is
                        // shown again at the end of the method.
                        browserFormLog.webBrowserLog.Visible = false;
                        browserFormLog.webBrowserLogNavigate(WdeCurrentUrl);
                        waitAndClear();
                    }
                }
                else
                {
                    browserFormLog.webBrowserLog.Visible = false;
                    browserFormLog.webBrowserLogNavigate("about:blank");
                    waitAndClear();
                }
            }
            browserFormLog.webBrowserLog.Visible = true;
        }

        /// <summary>
        /// Waiting for the end of the navigate and clear log
        /// </summary>
        private void waitAndClear()
        {
            // Pumps messages until BrowserLogForm.lockNavigate is true and the log browser has a
            // document with a body. The loop has no time limit.
            do
            {
                Application.DoEvents();
                Thread.Sleep(200);
            } while (!BrowserLogForm.lockNavigate || browserFormLog.webBrowserLog.Document == null || browserFormLog.webBrowserLog.Document.Body == null);
            browserFormLog.webBrowserLog.Document.Body.InnerHtml = "";
        }
        /// <summary>
        /// Check IHTMLElement visibility
        /// </summary>
        /// <returns>Visibility result</returns>
        bool IHTMLElementVisibility(IHTMLElement temp, int sourceIndex)
        {
            // Walks from temp upward through its ancestors and returns false at the first one
            // whose computed height or width converts to 0, or that is hidden or display none.
            do
            {
                var temp2 = (IHTMLElement2)temp;
                var temp3 = temp2.currentStyle;
                string temp4 = temp3.height.ToString();
                if (StringToDecimalConvert(temp4) == 0)
                {
                    return false;
                }
                string temp5 = temp3.width.ToString();
                if (StringToDecimalConvert(temp5) == 0)
                {
                    return false;
                }
                if (temp3.visibility == "hidden" || temp3.display == "none")
                {
                    return false;
                }
                // sourceIndex follows document order, so each parent has a smaller index. Only
                // ancestors above the sourceIndex argument are checked: for a chain 120, 95, 40
                // and a bound of 50, the walk checks 120 and 95 and stops at 40.
                temp = temp.parentElement;
            } while (temp.sourceIndex > sourceIndex);
            return true;
        }
        private void BrowserForm_Load(object sender, EventArgs e)
        {
            // Loading settings
            LoadSettings();
            // Controls movement
            statusStrip1_SizeChanged(null, null);
            // Top = -Height moves the settings panel fully above the form, so it can be Visible
            // without being seen.
            panelSettings.Top = -panelSettings.Height;
            panelSettings.Visible = true;
            // Without the advanced visual editor the first tab is removed. Otherwise the
            // advanced-search handler runs once so the form matches the loaded checkbox state.
            if (!EngineGlobal.Behaviour.UsesAdvancedVisualCustomDataEditor)
            {
                tabControl1.TabPages.Remove(tabControl1.TabPages[0]);
            }
            else
            {
                chBoxAdvSearch_CheckedChanged(null, null);
            }
            // Every tab page is selected once before tab 0 is selected again, so each page has
            // been shown once during load.
            foreach (TabPage tp in tabControl1.TabPages)
            {
                tabControl1.SelectTab(tp);
            }
            browserFormLog.splitContainer3.Panel2Collapsed = true;

            tabControl1.SelectTab(0);


            // Places panelAdvansed over navigLock's position inside gBoxSel, offset 3 pixels up
            // and to the left.
            panelAdvansed.Left = gBoxSel.Left + navigLock.Left - 3;
            panelAdvansed.Top = gBoxSel.Top + navigLock.Top - 3;
            chbLantern2.Checked = chbLantern.Checked;
            chbPreciseSelection.Checked = Settings.Default.chbNoContainerChecked;
            // SetBacklightColors also repaints the editor's regular-expression control, so
            // CustomDataEditorForm must already be open when this form loads.
            SetBacklightColors();
            Text += CurrentSessionForm.CurrentDataName;
            // Keeps the two mode radio states opposite from the start, then runs checkBox1's
            // handler so the dependent controls follow.
            normalMode.Checked = !trainingMode.Checked;
            checkBox1_CheckedChanged(null, null);
            webBrowser1.StatusTextChanged +=
                   new System.EventHandler(OnStatusTextChanged);
            // With no document yet, the form waits here with DoEvents, at most 5 s, until the first
            // navigation creates one; a browser without Internet Explorer's engine gives none. The
            // MouseMove hookup below needs that document.
            if (webBrowser1.Document == null)
            {
                webBrowser1.Navigate(HTTPUtils.CreateUri(WdeCurrentUrl));
                int tries = 25;
                do
                {
                    Application.DoEvents();
                    Thread.Sleep(200);
                }
                while (webBrowser1.Document == null && --tries > 0);
            }

            // Document_MouseMove is attached only when a document exists by now; without one,
            // hover highlighting gets no events from this setup.
            if (webBrowser1.Document != null) webBrowser1.Document.MouseMove += new HtmlElementEventHandler(Document_MouseMove);
            browserFormLog.FormClosing += new FormClosingEventHandler(form_FormClosing);
            // groupBox1 and groupBox3 share one handler, and a click on a group box toggles the
            // checkbox it belongs to.
            groupBox1.Click += new System.EventHandler(this.groupBox1_Click);
            groupBox3.Click += new System.EventHandler(this.groupBox1_Click);
            groupBox5.Click += new System.EventHandler(this.groupBox5_Click);
            groupBox6.Click += new System.EventHandler(this.groupBox6_Click);
            // When the control panel starts disabled, its four buttons get the disabled button
            // image.
            if (!controlPanel1.Enabled)
            {
                lessBut.BackgroundImage = Resources.ButtonNormalDisabled;
                greaterBut.BackgroundImage = Resources.ButtonNormalDisabled;
                equalBut.BackgroundImage = Resources.ButtonNormalDisabled;
                applyNoOptim.BackgroundImage = Resources.ButtonNormalDisabled;
            }

            if (numberOfStoredPages.Enabled)
            {
                // The address drop-down shows no more entries at once than the number of stored
                // pages.
                comboBox1.MaxDropDownItems = (int)numberOfStoredPages.Value;
            }
        }

        private void groupBox5_Click(object sender, EventArgs e)
        {
            chBautoDetermineLight.Checked = !chBautoDetermineLight.Checked;
        }
        private void groupBox6_Click(object sender, EventArgs e)
        {
            chBautoDetermineDark.Checked = !chBautoDetermineDark.Checked;
        }

        private void groupBox1_Click(object sender, EventArgs e)
        {
            // Shared by groupBox1 and groupBox3, so a click on either toggles the dark backlight
            // option.
            cBoxDarkBackLight.Checked = ! cBoxDarkBackLight.Checked;
        }
        private void form_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // The log form is disposed when its owner closes. A user close only hides it, so it can
            // be shown again; other closes, such as an application exit, go ahead.
            if (e.CloseReason == CloseReason.FormOwnerClosing)
            {
                browserFormLog.Dispose();
            }
            else if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                browserFormLog.Hide();
            }
        }
        private void OnStatusTextChanged(object source, System.EventArgs e)
        {
            // While the locked page is idle for selection, the status bar keeps its own messages
            if (!button1.Enabled && selectionEnabled.Checked && navigLock.Checked && !webBrowser1.IsBusy)
            {
                return;
            }
            toolStripStatusLabel1.Text = webBrowser1.StatusText;
        }
        private void Body_MouseLeave(object source, HtmlElementEventArgs e)
        {
            // In advanced mode, with no sub-item tab selected and the context menu closed, leaving
            // the page reruns the auto-selected count handler with its current value.
            if (panelAdvansed.Visible)
            {
                if (searchCustomDataCollectionControl.SelectedTabIndex == -1 && !contextMenuStrip1.Visible)
                {
                    nUpDAutoSelectedItemCount_ValueChanged(null, null);
                }
            }
            try
            {
                // Only an element whose mark is "0", the value Document_MouseMove passes to
                // SelectItem and DeSelectItem for the hover highlight, is cleared; other marks are
                // kept. Any exception here is ignored.
                if (tempElem1 == null || contextMenuStrip1.Visible)
                {
                    return;
                }
                string i = tempElem1.getAttribute("WDE-Pro", 0).ToString();
                if (i == "0")
                {
                    DeSelectItem(tempElem1, "0");
                }
                return;
            }
            catch (Exception)
            {
            }
        }
        private void Document_MouseMove(object source, HtmlElementEventArgs e)
        {
            // Hover tracking stops for a balloon tooltip, a right-button drag, an open context
            // menu, a disabled selection group, a lantern locked by a double click, check-all mode
            // or precise selection.
            if (toolTip1.IsBalloon || e.MouseButtonsPressed == MouseButtons.Right || contextMenuStrip1.Visible || !gBoxSel.Enabled || lockLantern || advCbCheckAllItems.Checked || chbPreciseSelection2.Checked)
            {
                return;
            }
            // In normal mode without the lantern, dragging with the left button runs the page-lock
            // routine.
            if (!panelAdvansed.Visible && e.MouseButtonsPressed == MouseButtons.Left && !chbLantern.Checked)
            {
                navigLockExec();
            }
            if (!panelAdvansed.Visible && (!chbLantern.Checked || !button1.Enabled))
            {
                return;
            }
            // The DOM document is stored in documentWB1 on the first move and reused on later
            // moves.
            if (documentWB1 == null)
            {
                documentWB1 = webBrowser1.Document.DomDocument as IHTMLDocument2;
            }
            // Total body text length; further down, an element holding more than half of it is
            // ignored. With 1000 characters, a 600-character element is skipped and a
            // 500-character one is kept.
            int txtLength = documentWB1.body.innerText.Length;
            // Every move that reaches the normal branch resets noLantern to 0, so it only grows
            // across moves rejected by the half-text check. With no hovered element, the hint
            // appears on the 22nd such move in a row, when the counter already holds 21.
            if (!panelAdvansed.Visible && trainingMode.Checked && trainingMode.Enabled)
            {
                if (noLantern > 20 && tempElem1 == null)
                {
                    noLantern = 0;
                    if (!chbBroom.Checked)
                    {
                        ToolTipShow(chbBroom, "Helpful hint", "If this page is blocking a mode\r\n'Backlight container of text':\r\nTo resolve this problem, use mode\r\n'Remove all unnecessary'");
                    }
                }
                noLantern++;
            }
            try
            {
                // The shared text range is reused. If moving it fails, a new range is made by
                // selecting the whole document, taking the selection's range and emptying the
                // selection again, so the user sees no selection.
                rangeWB1.moveToPoint(e.ClientMousePosition.X, e.ClientMousePosition.Y);
            }
            catch (Exception)
            {
                try
                {
                    documentWB1.execCommand("SelectAll", false, null);
                    rangeWB1 = documentWB1.selection.createRange() as IHTMLTxtRange;
                    documentWB1.selection.empty();
                    rangeWB1.moveToPoint(e.ClientMousePosition.X, e.ClientMousePosition.Y);
                }
                catch (Exception)
                {
                    //Pass
                }
            }
            IHTMLElement currentElem = rangeWB1.parentElement();
            IHTMLSelectionObject selectionObject = documentWB1.selection;
            // The half-text check uses inline style only, not currentStyle, and is skipped for
            // elements whose inline style hides them.
            if (currentElem.style.visibility != "hidden" && currentElem.style.display != "none")
            {
                if (currentElem == null || currentElem.innerText != null && currentElem.innerText.Length > txtLength / 2)
                { // elements holding more than half of the page text are ignored
                    return;
                }
            }
            if (panelAdvansed.Visible)
            {

                // In advanced mode nothing happens unless the second lantern box is checked.
                if (!chbLantern2.Checked)
                {
                    return;
                }
                string itemAttribute = currentElem.getAttribute("WDE-Pro", 0).ToString();
                int currentSourceIndex = currentElem.sourceIndex;
                // Backlight counting mode: the hovered element's position among the stored
                // containers sets nUpDBackLightItemCount. Elements marked "3" are ignored.
                if (nUpDBackLightItemCount.Enabled)
                {
                    webBrowser1.Focus();
                    int backLightItemcount = 0;
                    if (itemAttribute == "3")
                    {
                        return;
                    }
                    // The running comparison starts at "1", and the count rises each time the
                    // container type changes. Types 1,1,2,2,1 give counts 0,0,1,1,2, and the
                    // counter is set to count + 1.
                    itemAttribute = "1";
                    // Setting according to all subItems
                    for (int i = 0; i < backLightSourceIndex.Length; i++)
                    {
                        if (backLightElType[i] != itemAttribute)
                        {
                            backLightItemcount++;
                            itemAttribute = backLightElType[i];
                        }
                        // 1) the pointer is directly on the subitem container
                        if (backLightSourceIndex[i] == currentSourceIndex)
                        {
                            if (backLightItemcount > -1 && (int)nUpDBackLightItemCount.Maximum > backLightItemcount)
                            {
                                nUpDBackLightItemCount.Value = backLightItemcount + 1;
                            }
                            break;
                        }
                        // 2) the pointer is inside the subitem container
                        if (currentSourceIndex > backLightSourceIndex[i] && i < backLightSourceIndex.Length - 1 && currentSourceIndex < backLightSourceIndex[i + 1])
                        {
                            // Climbs the hovered element's ancestors until it reaches container i,
                            // which sets the counter, or an ancestor at or before the deepest
                            // shared parent of parentElement and parentElement2. After either
                            // outcome the outer loop stops.
                            while (true)
                            {
                                if (commonParentIndex == null)
                                {
                                    commonParentIndex = GetcommonParentIndex(parentElement, parentElement2);
                                }
                                currentElem = currentElem.parentElement;
                                int sourceIndex = currentElem.sourceIndex;
                                if (backLightSourceIndex[i] == sourceIndex)
                                {
                                    if ((int)nUpDBackLightItemCount.Maximum > backLightItemcount)
                                    {
                                        nUpDBackLightItemCount.Value = backLightItemcount + 1;
                                    }
                                    return;
                                }
                                // If commonparent in the hierarchy is higher than this item, then to the next time
                                if (commonParentIndex[0] >= sourceIndex)
                                {
                                    break;
                                }
                            }
                            break;
                        }
                        // 3) the pointer is past the last container
                        if (currentSourceIndex > backLightSourceIndex[i] && i == backLightSourceIndex.Length - 1)
                        {
                            // Check if its parent is higher on the hierarchy
                            currentElem = currentElem.parentElement;
                            if (currentElem == null)
                            {
                                break;
                            }

                            while (true)
                            {
                                if (commonParentIndex == null)
                                {
                                    commonParentIndex = GetcommonParentIndex(parentElement, parentElement2);
                                }
                                int sourceIndex = currentElem.sourceIndex;
                                if (backLightSourceIndex[backLightSourceIndex.Length - 1] == sourceIndex)
                                {
                                    nUpDBackLightItemCount.Value--;
                                    return;
                                }
                                if (commonParentIndex[0] >= sourceIndex)
                                {
                                    break;
                                }
                                currentElem = currentElem.parentElement;
                                if (currentElem == null)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When the pointer has moved to another element during a left-button drag, the
                    // old hover mark is cleared and the element is taken from the current
                    // selection. Without a button, an existing text selection ends the move.
                    if (tempElem1 != null && currentElem != tempElem1)
                    {
                        if (e.MouseButtonsPressed == MouseButtons.Left)
                        {
                            DeSelectItem(tempElem1, "0");
                            if (selectionObject != null)
                            {
                                rangeWB1 = (selectionObject.createRange() as IHTMLTxtRange);
                                currentElem = rangeWB1.parentElement();
                                tempElem1 = currentElem;
                            }
                        }
                        else
                        {
                            if (selectionObject != null)
                            {
                                rangeWB1 = (selectionObject.createRange() as IHTMLTxtRange);
                                if (rangeWB1.htmlText != null)
                                {
                                    return;
                                }
                            }
                        }
                    }
                    // itemAttribute still holds the hovered element's own mark, read when the
                    // advanced branch began; a "4" mark stops here.
                    if (itemAttribute == "4")
                    {
                        return;
                    }
                    IHTMLElement itemtoSelct = null;
                    // List selectors considering all the items and considering only the selected
                    List<int> commonParentIndex = subItemsInt;
                    int i = 0;
                    if (!nUpDAutoSelectedItemCount.Enabled)
                    {
                        // Only the second pass, over all items, runs.
                        commonParentIndex = subItemsIntAll;
                        i = 1;
                    }
                    for (; i < 2; i++)
                    {
                        for (int j = 0; j < commonParentIndex.Count; j++)
                        {
                            // The hovered element matches entry j either directly or through a
                            // descendant with that source index whose innerHTML equals that of the
                            // element under the pointer.
                            if (commonParentIndex[j] == currentElem.sourceIndex)
                            {
                                itemtoSelct = currentElem;
                            }
                            else
                            {
                                itemAttribute = currentElem.getAttribute("WDE-Pro", 0).ToString();
                                // A hovered element marked "3" clears mark "3" from the element at
                                // the current auto-selected position in subItemsIntAll, unless
                                // that is the hovered element itself.
                                if (itemAttribute == "3")
                                {// Need to remove
                                    int sourceIndex = subItemsIntAll[(int)nUpDAutoSelectedItemCount.Value - 1];
                                    if (currentElem.sourceIndex != sourceIndex)
                                    {
                                        var doc = webBrowser1.Document.DomDocument as IHTMLDocument2;
                                        var body = doc.body;
                                        var all = doc.all;
                                        var itm = (IHTMLElement)all.item(sourceIndex, sourceIndex);
                                        DeSelectItem(itm, "3");
                                    }
                                }

                                var all2 = (IHTMLElementCollection)currentElem.all;
                                // Search in all nested IHTML Elements.
                                foreach (IHTMLElement itm in all2)
                                {
                                    if (commonParentIndex[j] == itm.sourceIndex)
                                    {
                                        HtmlElement el = webBrowser1.Document.GetElementFromPoint(e.ClientMousePosition);
                                        if (el.InnerHtml == itm.innerHTML)
                                        {
                                            itemtoSelct = itm;
                                            break;
                                        }
                                    }
                                }
                            }
                            // A match at j sets the counter of its pass to j + 1; for j = 2 the
                            // value becomes 3. When the counter already holds that value, setting
                            // it again raises no ValueChanged, so the handler is called directly.
                            if (itemtoSelct != null)
                            {
                                if (i == 0)
                                {
                                    if (nUpDAutoSelectedItemCount.Value == j + 1)
                                    {
                                        nUpDAutoSelectedItemCount_ValueChanged(source, e);
                                    }
                                    else
                                    {
                                        nUpDAutoSelectedItemCount.Value = j + 1;
                                    }
                                    return;
                                }
                                // In pass 1 lockSelectItems is cleared before the all-items
                                // counter is updated.
                                lockSelectItems = false;
                                if (nUpDAllItemCount.Value == j + 1)
                                {
                                    nUpDAllItemCount_ValueChanged(null, null);
                                }
                                else
                                {
                                    nUpDAllItemCount.Value = j + 1;
                                }
                                return;
                            }
                        }
                        commonParentIndex = subItemsIntAll;
                    }
                    return;
                }
            }
            else
            {
                // Normal mode moves the hover highlight, marked "0", to the element under the
                // pointer and remembers it in tempElem1.
                noLantern = 0;
                selectionObject = documentWB1.selection;
                if (tempElem1 != null && currentElem != tempElem1)
                {
                    // During a left-button drag, the highlight follows the element holding the
                    // current text selection instead of the pointer's text range.
                    if (e.MouseButtonsPressed == MouseButtons.Left)
                    {
                        DeSelectItem(tempElem1, "0");
                        if (selectionObject != null)
                        {
                            rangeWB1 = (selectionObject.createRange() as IHTMLTxtRange);
                            currentElem = rangeWB1.parentElement();

                            SelectItem(currentElem, 0, false);
                            tempElem1 = currentElem;
                            return;
                        }
                    }
                }
                // With text selected and no button pressed, the current highlight stays. Selection
                // type "None" means nothing is selected, and & evaluates both sides.
                if (selectionObject.type != "None"
                    & e.MouseButtonsPressed == MouseButtons.None)
                {
                    return;
                }
                if (!contextMenuStrip1.Visible)
                {
                    DeSelectItem(tempElem1, "0");
                    SelectItem(currentElem, 0, false);
                    tempElem1 = currentElem;
                }
            }
        }

        private void Body_DoubleClick(object sender, HtmlElementEventArgs e)
        {
            // A double click in advanced mode empties the word selection it creates and runs the
            // matching target button. In auto-selected mode it first sets lockLantern, which makes
            // Document_MouseMove return early.
            if (panelAdvansed.Visible)
            {
                documentWB1.selection.empty();
                if (nUpDBackLightItemCount.Enabled)
                {
                    advancedSelectionTarget.PerformClick();
                }
                else
                {
                    // activation of the 2nd mode
                    lockLantern = true;
                    autoSelectedItemTarget.PerformClick();
                }
            }
            else
            {
                if (chbLantern.Checked)
                {
                    // With the lantern on, a double click locks the page before acting on the
                    // element under the pointer.
                    navigLock.Checked = true;
                    try
                    {
                        rangeWB1.moveToPoint(e.ClientMousePosition.X, e.ClientMousePosition.Y);
                    }
                    catch (Exception)
                    {
                        rangeWB1 = null;
                    }
                    IHTMLElement currentElem = null;
                    if (rangeWB1 != null)
                    {
                        currentElem = rangeWB1.parentElement();
                    }
                    // A failed range move or a hit on BODY only shows a training hint, and only
                    // while the broom option is off.
                    if ((rangeWB1 == null) || (currentElem.tagName == "BODY"))
                    {
                        if (trainingMode.Checked && trainingMode.Enabled)
                        {
                            if (!chbBroom.Checked)
                            {
                                ToolTipShow(chbBroom, "This page is blocking backlight container of text", "   Do not use this option or use the mode\r\n'Remove all unnecessary'");
                            }
                        }
                    }
                    else
                    {
                        string itemAttribute = currentElem.getAttribute("WDE-Pro", 0).ToString();
                        if (itemAttribute != "") // element is marked
                        {
                            // The step shown on button1 decides the action. On step 1 only an
                            // element with the hover mark "0" is selected, and other marks are
                            // ignored. On step 2 a "0" element is selected and a selected one is
                            // deselected.
                            if (button1.Text.StartsWith("1")) // prime context
                            {
                                if (itemAttribute == "0")
                                {
                                    DeSelectItem(tempElem1, "0");
                                    // if is not selected
                                    button1_Click(null, null);
                                }
                            }
                            else if (button1.Text.StartsWith("2")) // supporting context
                            {
                                if (itemAttribute == "0")
                                {
                                    DeSelectItem(tempElem1, "0");
                                    // if is not selected
                                    button1_Click(null, null);
                                }
                                else
                                {// if is selected
                                    deSel.PerformClick();
                                }
                            }
                            else
                            {
                                // On other steps the mapping is reversed: a hover-marked element
                                // runs deSel, and a selected one runs button1's handler if button1
                                // is enabled.
                                if (itemAttribute == "0")
                                {
                                    deSel.PerformClick();
                                }
                                else // if is selected
                                {
                                    if (button1.Enabled)
                                    {
                                        DeSelectItem(tempElem1, "0");
                                        button1_Click(null, null);
                                    }
                                }
                            }
                        }
                        else //if is not selected
                        {
                            deSel.PerformClick();
                        }
                    }
                }
                else
                {
                    // Without the lantern, a double click on a step shown as "F..." builds a fresh
                    // range at the pointer and checks the element and its descendants for marks 1,
                    // 2, 11 or 22. The handler is called directly for a match on the element
                    // itself and through PerformClick for a descendant. Any exception falls back
                    // to button1's handler.
                    if (button1.Text.StartsWith("F"))
                    {
                        try
                        {
                            documentWB1.execCommand("SelectAll", false, null);
                            rangeWB1 = documentWB1.selection.createRange() as IHTMLTxtRange;
                            documentWB1.selection.empty();
                            rangeWB1.moveToPoint(e.ClientMousePosition.X, e.ClientMousePosition.Y);
                            IHTMLElement currentElem = rangeWB1.parentElement();
                            string itemAttribute = currentElem.getAttribute("WDE-Pro", 0).ToString();
                            if (itemAttribute == "1" || itemAttribute == "2" || itemAttribute == "11" || itemAttribute == "22")
                            {
                                button1_Click(null, null);
                            }
                            else
                            {
                                foreach (IHTMLElement itm2 in (IHTMLElementCollection)currentElem.all)
                                {
                                    itemAttribute = itm2.getAttribute("WDE-Pro", 0).ToString();
                                    if (itemAttribute == "1" || itemAttribute == "2" || itemAttribute == "11" || itemAttribute == "22")
                                    {
                                        button1.PerformClick();
                                        return;
                                    }
                                }
                                deSel.PerformClick();
                            }
                        }
                        catch (Exception)
                        {
                            button1_Click(null, null);
                        }
                    }
                    else if (button1.Text.StartsWith("A"))
                    {
                        button1_Click(null, null);
                    }
                }
            }
        }

        private void butGo_Click(object sender, EventArgs e)
        {
            // The sender picks the action: comboBox1 navigates to its text, chbBroom loads
            // about:blank, and a boxed 0 tries an address from the clipboard. Anything else
            // toggles between stop and go or refresh depending on butGo's image.
            webBrowser1.Focus();
            abortProc.Enabled = true;
            if (sender == comboBox1)
            {
                if (sender != null)
                {
                    chbBroom.Checked = false; // setting the lantern to its original position
                    navigLock.Checked = false; // unlock the page
                    flRefresh = false; // removing the flag refreshing in favor of transition
                    NavigatePlus(comboBox1.Text);
                }
                return;
            }
            if (sender == chbBroom){
                NavigatePlus( "about:blank"); 
                return;
            }
            string temp = GetUrlFromClipboard();
            // The clipboard path needs more than 500 ms since butGoPressDateTime. After the button
            // path sets it to DateTime.MaxValue, DateTime.Now minus that is negative, so it stays
            // blocked until butGoPressDateTime is assigned again.
            if (temp != "" && sender.Equals(0))
            {
                TimeSpan diffResult = DateTime.Now - butGoPressDateTime;
                if (diffResult.TotalMilliseconds > 500)
                {
                    comboBox1.Text = temp;
                    navigLock.Checked = false; // unlock the page
                    NavigateUrl = temp;                       
                    NavigatePlus(temp);
                    WdeToSmartBrowserUrl(temp);
                    chbBroom.Checked = false; // setting the lantern to its original position
                    flRefresh = false; // removing the flag refreshing in favor of transition
                }
            }
            else
            {
                // The "pics.png" image is set by webBrowser1_Navigating when the address changes,
                // so this click acts as stop. documentComplete is set when the stopped page
                // already has body text.
                if (butGo.ImageKey == "pics.png")
                {
                    butGo.ImageKey = "refresh2.gif";
                    webBrowser1.Stop();
                    if (webBrowser1.Document.Body != null && !String.IsNullOrEmpty(webBrowser1.Document.Body.InnerText))
                    {
                        documentComplete = true;
                    }
                }
                else
                {
                    navigLock.Checked = false; // unlock the page
                    NavigateUrl = comboBox1.Text;
                    // With the refresh image, flRefresh makes webBrowser1_Navigating keep the
                    // sub-item editor and begin and end patterns.
                    if (butGo.ImageKey == "refresh2.gif")
                    {
                        flRefresh = true;
                        chbBroom.Checked = false; // setting the lantern to its original position

                    }
                    NavigatePlus(comboBox1.Text);
                    try
                    {
                        // Waits, pumping messages, until the document completes or the editor asks
                        // to exit. On a refresh the image is still "refresh2.gif" after the first
                        // DoEvents unless something changed it, so the wait ends almost at once.
                        while (!documentComplete)
                        {
                            if (CustomDataEditorForm.ExitProc) return;
                            Application.DoEvents();
                            if (butGo.ImageKey == "refresh2.gif")
                            {
                                break;
                            }
                            Thread.Sleep(200);
                        }
                    }
                    catch (Exception)
                    {
                        // for the incompleteness of the cycle
                    }
                }
                butGoPressDateTime = DateTime.MaxValue;
            }
        }
        
        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Every finished navigation resets the selection steps to the first item.
            button1.Text = "1-st item to select";
            
            if (selectionEnabled.Checked)
            {
                // With selection enabled, the page is locked after each navigation, so
                // webBrowser1_Navigating cancels later navigations until it is unlocked.
                navigLock.Checked = true;
            }
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            butBack.Enabled = webBrowser1.CanGoBack;
            butForw.Enabled = webBrowser1.CanGoForward;
            // The lock and script checks apply only when neither the target nor the address box is
            // about:blank and the box is not empty.
            if (e.Url.AbsoluteUri.ToLower() != "about:blank" &
                comboBox1.Text.ToLower() != "about:blank" &
                comboBox1.Text != "")
            {
                if (navigLock.Checked)
                {
                    e.Cancel = true;
                    toolStripStatusLabel1.Text = "The current page is locked";
                    // trigger and timer1Ticks are set only while timer1Ticks is 0, so a cancel
                    // with a non-zero timer1Ticks leaves both as they are.
                    timer1Switch = 3;
                    if(timer1Ticks == 0)
                    {
                        trigger = true;
                        timer1Ticks = 4;
                    }
                    timer1.Enabled = true;
                    return;
                }
                // Script URLs are cancelled in any letter case because the address is lowercased
                // first.
                if (e.Url.AbsoluteUri.ToLower().StartsWith("javascript:") || e.Url.AbsoluteUri.ToLower().StartsWith("vbscript:"))
                {
                    e.Cancel = true;
                    timer1Switch = 3;
                    toolStripStatusLabel1.Text = "All active content is disabled";
                    if (timer1Ticks == 0)
                    {
                        trigger = true;
                        timer1Ticks = 4;
                    }
                    timer1.Enabled = true;
                    return;
                }
            }

            // Setting panels and buttons to their original mode
            if (chbBroom.Checked && e.Url.AbsoluteUri == "about:blank") { return; };
            comboBox1.Text = e.Url.AbsoluteUri;
            // A navigation that is not a refresh drops the sub-item editor, clears the begin and
            // end patterns and disables the control panel.
            if (!flRefresh)
            {
                if (SubItemsEditForm != null)
                {
                    SubItemsEditForm.Dispose();
                    SubItemsEditForm = null;
                }
                BeginWith = "";
                EndsWith = "";
                MemBeginWith = "";
                memEndsWith = "";
                controlPanel1.Enabled = false;
            }
            // Update only when the address changes
            if (CustomDataEditorForm.AbsUri.TrimEnd('/') != e.Url.AbsoluteUri.TrimEnd('/'))
            {
                // Skip internal pages
                if (!e.Url.AbsoluteUri.StartsWith("about:") && !e.Url.AbsoluteUri.StartsWith("res:"))
                {
                    NavigateUrl = e.Url.AbsoluteUri;
                    notePadHtml = "";
                    bodyPrep = "";
                    navigLock.Enabled = false;
                    WdeToSmartBrowserUrl(NavigateUrl);
                    
                    // The per-page tag and backlight arrays are emptied and tempElem1 is cleared,
                    // so no element from the old page remains hovered. butGo's image goes back to
                    // "pics.png", so its next click acts as stop.
                    Array.Resize(ref InvalidInCurrentContextTags, 0);
                    Array.Resize(ref invalidInCurrentContextTagsPos, 0);
                    Array.Resize(ref backLightEl, 0);
                    Array.Resize(ref backLightElType, 0);

                    dynamicHl.Enabled = false;
                    bodySourceIndex = -1;
                    dynamicHl.Checked = false;
                    butGo.ImageKey = "pics.png";
                    tempElem1 = null;
                    noLantern = 0;
                    gBoxSel.Text = "Selection";
                }
            }
        }
    }
}

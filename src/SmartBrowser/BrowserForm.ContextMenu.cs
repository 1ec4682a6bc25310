/*
 * Handlers for the browser form's context menu and its advanced-search counters. Most menu items
 * either flip a check box or forward to an existing button through PerformClick, so their real
 * behaviour sits in that control's handler. The item-selection handler reads the user's text
 * selection from the MSHTML document and turns it into one element or a range of sourceIndex
 * values. It matches those values against subItemsIntAll to set nUpDAllItemCount, then highlights
 * the matching elements. The backlight counter handlers page through groups of highlighted
 * elements: FindItems cuts backLightEl into runs of equal type taken from backLightElType, and the
 * ValueChanged handler swaps the previous run's highlight for the new one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using MSHTML;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI;
using System.Net.NetworkInformation;


namespace SmartBrowser
{
    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Public group box whose caption nUpDBackLightitemCount_ValueChanged rewrites, keeping the
        /// text up to and including its first colon.
        /// </summary>
        public GroupBox gBoxSel;

        #region Events

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IHTMLDocument2 document2 = (webBrowser1.Document.DomDocument as IHTMLDocument2);
            IHTMLSelectionObject selectionObject = document2.selection;

            // Copies only when the MSHTML selection type is "Text"; any other selection type
            // leaves the clipboard unchanged.
            if (selectionObject.type == "Text")
            {
                IHTMLTxtRange textRange = (IHTMLTxtRange)document2.selection.createRange();
                Clipboard.SetText(textRange.text);
            }
        }

        private void copyURLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText rejects null or empty text, so the copy is skipped when no status
            // text is held.
            if (!string.IsNullOrEmpty(webBrowser1StatusText))
            {
                Clipboard.SetText(webBrowser1StatusText);
            }
        }

        private void disableSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // These menu items only invert a check box, so the menu entry and the check box always
            // act as one setting.
            selectionEnabled.Checked = !selectionEnabled.Checked;
        }

        private void unlockTheCurrentPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            navigLock.Checked = !navigLock.Checked;
        }

        private void backlightInformationContainerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chbLantern.Checked = !chbLantern.Checked;
        }

        private void preciseSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chbPreciseSelection.Checked = !chbPreciseSelection.Checked;
        }

        private void removeAllUnnecessaryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chbBroom.Checked = !chbBroom.Checked;
        }

        /// <summary>
        /// Highlights the selected item or sub-items when the advanced panel is shown; otherwise it
        /// defers to button1.
        /// </summary>
        private void stItemToSelectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (panelAdvansed.Visible)
            {
                // Both stay -1 unless a selection is resolved, and the highlight step below treats
                // values that are not positive as nothing to highlight.
                int start = -1; int end = -1;
                IHTMLDocument2 document2 = (webBrowser1.Document.DomDocument as IHTMLDocument2);


                // The caption is compared literally, so renaming this menu item changes which
                // branch runs.
                if (chbLantern2.Checked && stItemToSelectToolStripMenuItem.Text != "Select this subitem(s)")
                {
                    Body_DoubleClick(null, null);
                }
                else
                {
                    if (webBrowser1.Document == null) return;
                    IHTMLElement currentElement = null;
                    IHTMLSelectionObject selectionObject = document2.selection;
                    IHTMLTxtRange textRange = null;
                    if (selectionObject == null) return;
                    try
                    {
                        // createRange can throw for some selections; the message is shown,
                        // textRange stays null and the handler returns on the next check.
                        textRange = selectionObject.createRange() as IHTMLTxtRange;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, this.Text);
                    }
                    if (textRange == null) return;
                    IHTMLElement parentElement = textRange.parentElement();
                    // sourceIndex is the element's position in document.all, which the highlight
                    // loop later uses to fetch items.
                    start = parentElement.sourceIndex;

                    #region Поиск дочерион элементов выделенного, при двойноом щелчке

                    // currentElement is only given a value when the lantern is off and precise
                    // selection is on; in every other case the single-element branch runs.
                    if (!chbLantern.Checked)
                    {
                        if (textRange.text != null && chbPreciseSelection2.Checked)
                        {
                            // Collapses to the selection's start and widens to a whole word, so
                            // parentElement becomes the element holding the first selected word.
                            textRange.collapse(true);
                            textRange.expand("word");
                            parentElement = textRange.parentElement();

                            // A fresh range is needed because the first one was collapsed; this
                            // one is collapsed to the selection's end instead.
                            textRange = selectionObject.createRange() as IHTMLTxtRange;

                            textRange.collapse(false);

                            int length = 0;
                            // Steps back one character at a time and widens to a word until the
                            // range holds text; move returns 0 at the document start, which ends
                            // the loop.
                            do
                            {
                                length = textRange.move("character", -1);
                                if (length == 0)
                                    break;
                                textRange.expand("word");
                            } while (textRange.text == null);
                            IHTMLElement lastElement = textRange.parentElement();

                            // currentElement is still null here, so it takes the last word's
                            // element; a null lastElement leaves it null and the single-element
                            // branch runs.
                            if (lastElement == currentElement)
                            {
                                currentElement = null;
                            }
                            else
                            {
                                currentElement = lastElement;
                            }
                        }
                        else
                        {
                            currentElement = null;
                        }
                    }
                    #endregion

                    #region Если нет дочерних элементов
                    // Single element: its position in subItemsIntAll drives the counter, and the
                    // counter's normal colour and tooltip are restored.
                    if (currentElement == null)
                    {
                        nUpDAllItemCount.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
                        toolTip1.SetToolTip(nUpDAllItemCount, "Number of all subitems");

                        // The parent is read again because the precise-selection steps may have
                        // moved the range.
                        parentElement = textRange.parentElement();
                        int index1 = subItemsIntAll.IndexOf(parentElement.sourceIndex);

                        if (index1 >= 0)
                        {
                            // The counter is 1-based, so list index 0 shows as 1.
                            nUpDAllItemCount.Value = index1 + 1;
                        }
                        else
                        {
                            // When the element is not a known sub-item, training mode gets a
                            // tooltip and other modes get an error box; with precise selection on,
                            // nothing is shown.
                            if (trainingMode.Checked && trainingMode.Enabled && !chbPreciseSelection2.Checked)
                            {
                                ToolTipShow(chbPreciseSelection2, "Training mode", "Has selected all subitems,\r\nrepeat the search using\r\nthe mode 'Precise selection'\r\nor identify\r\nother pieces of text");
                            }
                            else if (!chbPreciseSelection2.Checked)
                            {
                                MessageBox.Show("Has selected all subitems,\r\nrepeat the search using\r\nthe mode 'Precise selection'\r\nor identify\r\nother pieces of text", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                    }
                    #endregion

                    #region Если есть диапазон дочерних элементов
                    else
                    {
                        // Range case: start is the first word's element and end the last word's,
                        // swapped when needed, so indexes 42 and 17 become 17..42.
                        start = parentElement.sourceIndex;
                        end = currentElement.sourceIndex;

                        if (start > end)
                        {
                            Swap(ref parentElement, ref currentElement);
                            int rez = start; start = end; end = rez;
                        }


                        // The counter shows the position of the range's last element; if end is
                        // not in subItemsIntAll the counter keeps its old value.
                        int index = subItemsIntAll.IndexOf(end);

                        if (index >= 0)
                        {
                            nUpDAllItemCount.Value = index + 1;
                        }


                        nUpDAllItemCount.ForeColor = Color.Blue;
                        // IndexOf returns -1 when start is not in subItemsIntAll, and that -1 is
                        // what the tooltip then shows.
                        toolTip1.SetToolTip(nUpDAllItemCount, "Last number of all subitems\r\n(Firsr number is " + subItemsIntAll.IndexOf(start) + ")");
                    }
                    #endregion
                }

                #region Выделение элементов под курсором, если в режиме расширенного поиска
                {
                    // Clears the browser selection and removes the highlight from the previous
                    // advSearchItms before anything new is highlighted.
                    documentWB1.selection.empty();

                    for (int i = 0; i < advSearchItms.Length; i++)
                    {
                        DeSelectItem(advSearchItms[i]);
                    }

                    IHTMLElementCollection items = document2.all;
                    // end is set only in the range branch, so this loop runs only for a range;
                    // sourceIndex 0 never qualifies because both tests are strict.
                    if (start > 0 && end > 0)
                    {
                        itemsToAdd = new IHTMLElement[0];
                        // Inclusive walk over document.all, e.g. 17..42 visits 26 elements.
                        for (int i = start; i < end + 1; i++)
                        {
                            IHTMLElement item = (IHTMLElement)items.item(i, i);
                            string value1 = item.getAttribute("WDE-Pro", 0).ToString();
                            // Only elements whose "WDE-Pro" attribute reads as empty are added;
                            // itemsToAdd grows by one per match through Array.Resize.
                            if (string.IsNullOrEmpty(value1))
                            {
                                Array.Resize(ref itemsToAdd, itemsToAdd.Length + 1);
                                itemsToAdd[itemsToAdd.Length - 1] = item;
                                SelectItem(item, 3, false);
                            }
                        }
                    }
                    else
                        if (start > 0)
                        {
                            IHTMLElement parentElement1 = (IHTMLElement)items.item(start, start);

                            string value1 = parentElement1.getAttribute("WDE-Pro", 0).ToString();
                            if (string.IsNullOrEmpty(value1))
                            {
                                // The BODY element is refused, so nothing is highlighted and
                                // itemsToAdd keeps its previous contents.
                                if (parentElement1.tagName == "BODY")
                                {
                                    return;
                                }

                                itemsToAdd = new IHTMLElement[] { parentElement1 };
                                SelectItem(parentElement1, 3, false);
                            }
                        }
                }
                #endregion
            }
            else
            {
                button1.PerformClick();
            }
        }

        /// <summary>
        /// Routes to the advanced panel's deselect button when it is shown, and to the normal one
        /// otherwise.
        /// </summary>
        private void deselectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (panelAdvansed.Visible)
            {
                autoSelectedItemTarget.PerformClick();
            }
            else
            {
                deSel.PerformClick();
            }
        }

        private void chooseMoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            greaterBut.PerformClick();
        }

        private void limitTheChoiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lessBut.PerformClick();
        }

        private void optimizeaRegularExpressionAndApplyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            equalBut.PerformClick();
        }

        private void applyARegularExpressionWithoutOptimizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            applyNoOptim.PerformClick();
        }

        private void showLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hides the log directly, but showing it goes through the showLogs button so that
            // button's setup runs.
            if (browserFormLog.Visible)
            {
                browserFormLog.Hide();
            }
            else
            {
                showLogs.PerformClick();
            }
        }

        private void howSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolsCb.Checked = !toolsCb.Checked;
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnHelp.PerformClick();
        }

        private void interruptTheCurrentProcessToolStripMenuItem_Click(object sender, EventArgs e)
        {
            abortProc.PerformClick();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Repaints the form once the menu closes.
            this.Refresh();
        }

        private void BrowserForm_VisibleChanged(object sender, EventArgs e)
        {
            // Each time the form is hidden, selection is switched back on, so the form always
            // reappears with selection enabled.
            if (!this.Visible)
            {
                selectionEnabled.Checked = true;
            }
        }

        private void button1_TextChanged(object sender, EventArgs e)
        {
            // Re-runs the menu's Opening handler whenever button1's caption changes, so that
            // handler must accept a null sender and null arguments.
            contextMenuStrip1_Opening(null, null);
        }

        /// <summary>
        /// Leaves advanced search: it aborts the running process, puts the normal controls back and
        /// discards the sub-item state.
        /// </summary>
        private void OutputAdvancedSearch_Click(object sender, EventArgs e)
        {
            abortProc.PerformClick();
            advCbCheckAllItems.Checked = false;
            autoSelectedItemTarget.Enabled = false;
            // Lets queued window messages run before the controls are changed.
            Application.DoEvents();
            advancedSelectionTarget.ImageKey = "35.ico";
            nUpDBackLightItemCount.Enabled = true;
            toolTip1.SetToolTip(advancedSelectionTarget, "Select this item");
            panelAdvansed.Visible = false;
            button1.Text = "1-st item to select";

            browserFormLog.splitContainer3.Panel2Collapsed = true;
            browserFormLog.checkBox1.Visible = false;

            SelectionOptionsToolStripMenuItem1.Enabled = true;

            isEnabledControlPanel1 = true;

            deSel.Enabled = true;
            controlPanel1.Enabled = true;
            lessBut.Enabled = true;
            greaterBut.Enabled = true;
            controlPanel1.Enabled = true;
            button1.Enabled = true;

            gBoxNavig.Enabled = true;

            selectionEnabled.Enabled = true;

            nUpDAutoSelectedItemCount.Enabled = false;
            nUpDAllItemCount.Enabled = false;

            // The edit form is disposed and its reference nulled so a later use has to create a
            // new one.
            if (SubItemsEditForm != null)
            {
                SubItemsEditForm.Dispose();
                SubItemsEditForm = null;
            }

            this.Refresh();

            DeSelectAll();

            ItemsIsSubItemsBuild = new int[0];
            RegularExpressionControl.SubItemsRegExpr.Clear();

            ItemsIsSubItemsBuild = new int[0];
        }

        /// <summary>
        /// Clamps the counter into Minimum..Maximum after each key release.
        /// </summary>
        private void nUpDBackLightitemCount_KeyUp(object sender, KeyEventArgs e)
        {
            NumericUpDown nUpD = (NumericUpDown)sender;

            if (nUpD.Value > nUpD.Maximum)
            {
                nUpD.Value = nUpD.Maximum;
            }
            else if (nUpD.Value < nUpD.Minimum)
            {
                nUpD.Value = nUpD.Minimum;
            }
        }

        /// <summary>
        /// Moves the highlight to the group the counter names; any exception is swallowed, so a
        /// failure partway can leave highlights from both groups.
        /// </summary>
        private void nUpDBackLightitemCount_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                #region

                IHTMLDocument2 document2 = (webBrowser1.Document.DomDocument as IHTMLDocument2);

                IHTMLElement body = (IHTMLElement)document2.body;

                IHTMLElementCollection divElements = (IHTMLElementCollection)body.all;

                // Keeps the caption's text up to the first colon; e.g. "Items: ..." with value 3
                // of 10 becomes "Items: selected 3 item of 10". With no colon the prefix is empty.
                gBoxSel.Text = gBoxSel.Text.Substring(0, gBoxSel.Text.IndexOf(":") + 1) + " selected " + nUpDBackLightItemCount.Value + " item of " + nUpDBackLightItemCount.Maximum;


                // Same value as before: re-highlights that group and scrolls its first element
                // into view.
                if (nUpDBackLightItemCount.Value == nUpDBackLightitemCountOldValue)
                {
                    advSearchItms = FindItems((int)nUpDBackLightitemCountOldValue - 1);
                    for (int i = 0; i < advSearchItms.Length; i++)
                    {
                        if (i == 0)
                        {
                            ScrollIntoViewPlus(advSearchItms[i], true);
                        }
                        SelectItem(advSearchItms[i], 3, false);
                    }
                }
                else
                {
                    // Removes the highlight from the old group, then highlights the new one; the
                    // counter is 1-based and FindItems takes a 0-based group number.
                    advSearchItms = FindItems((int)nUpDBackLightitemCountOldValue - 1);
                    for (int i = 0; i < advSearchItms.Length; i++)
                    {
                        DeSelectItem(advSearchItms[i]);
                    }

                    advSearchItms = FindItems((int)nUpDBackLightItemCount.Value - 1);
                    for (int i = 0; i < advSearchItms.Length; i++)
                    {
                        SelectItem(advSearchItms[i], 3, false);
                        if (i == 0)
                        {
                            // Scrolls only when the counter itself has focus, so changes made from
                            // code do not move the page.
                            if (nUpDBackLightItemCount.Focused)
                            {
                                ScrollIntoViewPlus(advSearchItms[i], true);
                            }
                        }
                    }
                }
                // Stores the value so the next change knows which group to unhighlight.
                nUpDBackLightitemCountOldValue = nUpDBackLightItemCount.Value;
                #endregion
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the elements of the number-th run of equal backLightElType values, reading
        /// backLightEl in parallel; a number past the last run, or below zero, yields an empty
        /// array.
        /// </summary>
        private IHTMLElement[] FindItems(int number)
        {
            IHTMLElement[] rez = null;
            // Resizing a null array creates an empty one, so the result is never null.
            Array.Resize(ref rez, 0);

            IHTMLDocument2 document2 = (webBrowser1.Document.DomDocument as IHTMLDocument2);

            IHTMLElement body = (IHTMLElement)document2.body;

            IHTMLElementCollection divElements = (IHTMLElementCollection)body.all;

            IHTMLElement element;

            // mult counts the group boundaries crossed so far; priorType starts at 1, so the
            // first entry's type is not compared against anything before it.
            int mult = 0;
            int priorType = 1;
            for (int i = 0; i < backLightEl.Length; i++)
            {
                // In the wanted run: each element is collected, and the method returns at the last
                // element whose following type is the same. E.g. types [1,1,2,2,2,1] with number 1
                // return the elements at positions 2, 3 and 4.
                if (mult == number)
                {
                    Array.Resize(ref rez, rez.Length + 1);
                    // The stored value is used as both name and index into body.all.
                    element = (IHTMLElement)divElements.item(backLightEl[i], backLightEl[i]);
                    priorType = Convert.ToInt32(backLightElType[i]);
                    rez[rez.Length - 1] = element;
                    if (!(backLightEl.Length > i + 1 && priorType == Convert.ToInt32(backLightElType[i + 1])))
                    {
                        return rez;
                    }

                }
                else if (backLightElType.Length > i + 1 && priorType != Convert.ToInt32(backLightElType[i + 1]))
                {
                    mult++;//подсчет количества раз в которых нужно брать элементы
                    priorType = Convert.ToInt32(backLightElType[i + 1]);
                }
            }
            return rez;
        }

        private void nUpDBackLightitemCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the counter acts as a click on the advanced selection button.
            if (e.KeyData == Keys.Return)
            {
                advancedSelectionTarget_Click(null, null);
            }
        }

        #endregion
    }
}

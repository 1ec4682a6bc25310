/*
 * Handles the browser control's events and the toolbar buttons of the browser form. Page loads
 * update the history buttons, the address box and the site host. Pop-ups are cancelled and, unless
 * navigation is locked, opened in the same browser, and a lock check box can stop navigation. The
 * main flow is a selection wizard on button1: the user marks two sample items in the page, then
 * 'Find all like' builds a regular expression that finds similar items, after which greaterBut
 * widens it, lessBut narrows it and equalBut optimises and pastes it. These handlers share the
 * form's fields, chiefly totalStrMem as the begin pattern, endStr, textArr (whose length serves as
 * the current item count) and the sample elements, and they treat a disabled abortProc or a set
 * CustomDataEditorForm.ExitProc as the signal to stop.
 */
namespace SmartBrowser
{
    using Engine.MultiThreading;
    using Engine.MultiThreading.WebScraper;
    using Engine.MultiThreading.WebScraper.GUI;
    using Engine.MultiThreading.WebScraper.GUI.Forms;
    using Engine.MultiThreading.WebScraper.GUI.Properties;
    using MSHTML;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    public partial class BrowserForm : Form
    {
        /// <summary>
        /// Runs after each page load. The back and forward buttons follow the browser's history and
        /// the go button shows the refresh image again. With selection mode off, only the address
        /// box is updated. A pending refresh request is consumed once and reprocesses the HTML.
        /// Otherwise, unless broom mode is on, a real page's address becomes the current address
        /// and site host and enters the address history.
        /// </summary>
        private void webBrowser1_DocumentCompleted(Object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.documentComplete = true;
            ToolStripButton butBack = this.butBack;
            WebBrowser browser = this.webBrowser1;
            butBack.Enabled = browser.CanGoBack;
            ToolStripButton butForw = this.butForw;
            browser = this.webBrowser1;
            butForw.Enabled = browser.CanGoForward;
            ToolStripButton butGo = this.butGo;
            butGo.ImageKey = "refresh2.gif";
            if (selectionEnabled.Checked == false)
            {
                ToolStripComboBox comboBox1 = this.comboBox1;
                browser = this.webBrowser1;
                comboBox1.Text = browser.Document.Url.AbsoluteUri;
            }
            else if (this.flRefresh)
            {
                // The flag is cleared first so the next completed document takes the normal path.
                // Setting navigLock raises its CheckedChanged handler, which stops the browser and
                // shows the locked status unless the address matches the Google pattern.
                this.flRefresh = false;
                navigLock.Checked = true;
                wdeHtml_TextChanged();
            }
            else
            {
                // In broom mode no address, host or pattern state is updated for the loaded page.
                if (chbBroom.Checked) return;
                // Addresses starting with about: or res: are internal browser pages; they end the
                // handler without touching the stored address.
                if (!webBrowser1.Document.Url.AbsoluteUri.StartsWith("about:") && !webBrowser1.Document.Url.AbsoluteUri.StartsWith("res:"))
                {
                    CustomDataEditorForm.AbsUri = webBrowser1.Document.Url.AbsoluteUri;
                    comboBox1.Text = CustomDataEditorForm.AbsUri;
                    siteHost = e.Url.Host + "/";
                    SetWithBegEnd(true);
                }
                else
                {
                    return;
                }
                // Only addresses starting with http are remembered. A new one goes to the top of
                // the drop-down list, and a repeat leaves the list unchanged.
                if (comboBox1.Text.StartsWith("http"))
                {
                    if (!comboBox1.Items.Contains(comboBox1.Text))
                    {
                        comboBox1.Items.Insert(0, comboBox1.Text);
                    }
                }
                // Get HTML
                if (selectionEnabled.Checked == true)
                {
                    // An empty wdeHtml means there is no HTML to reprocess yet, so the handler
                    // stops here.
                    if (wdeHtml == "") return;
                    wdeHtml_TextChanged();
                }
            }
        }

        /// <summary>
        /// Clears the cached HTML and unlocks navigation before stepping back one history entry, so
        /// the stale HTML is not reused when the next page completes. Any exception from the
        /// history call, for instance when no document is loaded, is caught and dropped, and the
        /// click then has no effect.
        /// </summary>
        private void butBack_Click(Object sender, EventArgs e)
        {
            notePadHtml = "";
            navigLock.Checked = false;
            this.Focus();

            try
            {
                wdeHtml = "";
                webBrowser1.Document.Window.History.Back(1);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Clears the cached HTML and unlocks navigation, then moves one history entry forward.
        /// </summary>
        private void butForw_Click(Object sender, EventArgs e)
        {
            wdeHtml = "";
            navigLock.Checked = false;
            this.Focus();
            webBrowser1.Document.Window.History.Forward(1);
        }

        /// <summary>
        /// Drives the selection wizard, using the button's own text as its state. '1-st item to
        /// select' records the first sample element, '2-nd item to select' records the second,
        /// 'Find all like' builds the pattern through RegStrBuild, and 'Advanced search' opens the
        /// advanced panel. Each successful step writes the next state into button1.Text, so a step
        /// that returns early leaves the wizard where it was. Nothing happens while the tooltip is
        /// owner-drawn.
        /// </summary>
        private void button1_Click(Object sender, EventArgs e)
        {
            if (toolTip1.OwnerDraw)
            {
            }
            else
            {
                this.Focus();
                CustomDataEditorForm.ExitProc = false;
                dynamicHl.Checked = false;
                // Without a loaded document there is no DOM selection to read.
                if (webBrowser1.Document == null) return;
                IHTMLDocument2 docum = webBrowser1.Document.DomDocument as IHTMLDocument2;
                IHTMLElement htmlElTemp = null;
                bool differentElController;
                // The selection comes from the MSHTML DOM. For a text selection, its range gives
                // the selected text and the element that contains it.
                IHTMLSelectionObject selObj = docum.selection;
                IHTMLTxtRange txtRange = null;
                if (selObj == null) return;
                try
                {
                    // If the range cannot be created, the error is shown and txtRange stays null.
                    // The next check then returns early, except in the 'Find all like' step, the
                    // only state whose text starts with F.
                    txtRange = selObj.createRange() as IHTMLTxtRange;
                }
                catch (Exception paramExceptionErr)
                {
                    MessageBox.Show(paramExceptionErr.Message, this.Text);
                }
                if (button1.Text.StartsWith("F") == false && txtRange == null) return;
                // Without the lantern option, the selection is checked for spanning two elements;
                // tempElem2 first holds the range's container.
                if (chbLantern.Checked == false && button1.Text.StartsWith("F") == false)
                {
                    tempElem2 = txtRange.parentElement();
                    // The split check runs when the selected text is longer than its container's
                    // text (a null container text also counts, given non-null selected text) or
                    // when precise selection is on. Because && binds tighter than ||, precise
                    // selection alone is enough. Otherwise tempElem2 is cleared and the selection
                    // counts as lying in one element.
                    if (txtRange.text != null && (tempElem2.innerText == null || txtRange.text.Length > tempElem2.innerText.Length) || chbPreciseSelection.Checked)
                    {
                        // Collapsing to the start and expanding to a word finds the element where
                        // the selection begins.
                        txtRange.collapse(true);
                        txtRange.expand("word");
                        tempElem2 = txtRange.parentElement();
                        // A fresh range collapsed to the end then steps back one character at a
                        // time, expanding to a word each time, until it holds text or can no
                        // longer move; move returns 0 when no step was possible.
                        txtRange = selObj.createRange() as IHTMLTxtRange;
                        txtRange.collapse(false);
                        do
                        {
                            differentElController = txtRange.move("character", -1) == 0;
                            if (differentElController)
                            {
                                break;
                            }
                            txtRange.expand("word");
                        } while (txtRange.text == null);
                        // htmlElTemp becomes the element holding the end of the selection. If it
                        // equals the start element, tempElem2 is cleared, so from here on a
                        // non-null tempElem2 means start and end lie in different elements.
                        htmlElTemp = (IHTMLElement)txtRange.parentElement();
                        if (htmlElTemp == tempElem2)
                        {
                            tempElem2 = null;
                        }
                    }
                    else
                    {
                        tempElem2 = null;
                    }
                }
                string txtR;
                switch (button1.Text)
                {
                    // The first step starts from scratch: all first and second item state is
                    // reset, with -1 as the index meaning no secondary element.
                    case "1-st item to select":
                        {
                            itemsSelected = false;
                            parentElement = null;
                            parentElement2 = null;
                            parent11Index = -1;
                            parentElement11 = null;
                            parent22Index = -1;
                            parentElement22 = null;
                            // True only when the lantern option is on and an element is currently
                            // highlighted under the mouse (tempElem1); in every other case the
                            // text selection is used.
                            if (!(chbLantern.Checked ? tempElem1 == null : true))
                            {
                                // the container highlighted under the mouse is taken
                                DeSelectAll();
                                tempElem2 = null;
                                parentElement = (IHTMLElement)tempElem1;
                                // A highlighted container without text is refused unless advanced
                                // search is on or broom mode is checked. In training mode, hints
                                // point to those options.
                                if (parentElement.innerText == null && (chBoxAdvSearch == null || chBoxAdvSearch.Checked == false))
                                {
                                    if ((trainingMode.Checked) && trainingMode.Enabled)
                                        ToolTipShow(chbLantern,
                                            "Helpful hint",
                                            "If this page is blocking a mode\r\n'Backlight container of text',:\r\ndo not use this option");
                                    if (!chbBroom.Checked)
                                    {
                                        if ((trainingMode.Checked) && trainingMode.Enabled)
                                            ToolTipShow(chbBroom,
                                                "Helpful hint",
                                                "If this page is blocking a mode\r\n'Backlight container of text':\r\nTo resolve this problem, use mode\r\n'Remove all unnecessary'");
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // Handling a text selection
                                if (!(chBoxAdvSearch != null && chBoxAdvSearch.Checked == true))
                                {
                                    // Outside advanced search, a range with non-null text is
                                    // required.
                                    if (txtRange == null || txtRange.text == null || (txtRange.text == null && string.IsNullOrEmpty(txtRange.parentElement().innerText)))
                                    {
                                        MessageBox.Show("First necessary to select some text.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        return;
                                    }
                                }
                                DeSelectAll();
                                if (tempElem2 == null)
                                {
                                    // simple selection
                                    parentElement = txtRange.parentElement();
                                }
                                else
                                {
                                    // selection from the end of the element(e. g. "H1" )
                                    parentElement = htmlElTemp;
                                }
                            }
                            // When the selection spans two elements, the start element is
                            // highlighted as part of item 1 and remembered as parentElement11
                            // together with its index.
                            if (tempElem2 != null)
                            {
                                //if you need to select an item that ends (e. g. "H1")
                                SelectItem(tempElem2, 1, true);
                                parent11Index = GetIndex(tempElem2);
                                parentElement11 = tempElem2;
                            }
                            else
                            {
                                parent11Index = -1;
                                parentElement11 = null;
                            }
                            if (parentElement == null)
                            {
                                // no valid item
                                return;
                            }
                            // If the selection is text and the range's container has HTML not
                            // found inside the chosen element's HTML, the container replaces the
                            // chosen element. The first item is then the element that actually
                            // holds the selection.
                            htmlElTemp = txtRange.parentElement();
                            if ((selObj.type == "Text") &&
                                (string.IsNullOrEmpty(htmlElTemp.innerHTML) == false) &&
                                parentElement.innerHTML.IndexOf(htmlElTemp.innerHTML) < 0)
                            {
                                parentElement = htmlElTemp;
                            }
                            SelectItem(parentElement, 1, true);
                            // Without precise selection, an element holding more than half the
                            // page body's text is refused. E.g. with 1000 characters of body text,
                            // a 600-character element fails (1000 / 2 = 500 < 600). Integer
                            // division rounds an odd total down.
                            if (!chbPreciseSelection.Checked)
                            {
                                txtR = docum.body.innerText;
                                if (!string.IsNullOrEmpty(parentElement.innerText) && txtR.Length / 2 < parentElement.innerText.Length)
                                {
                                    if ((trainingMode.Checked) && trainingMode.Enabled)
                                        ToolTipShow(chbPreciseSelection,
                                            "Training mode",
                                            "If too much is highlighted piece of text,\r\nuse the mode 'Precise selection'");
                                    // DoEvents and the one-second pause let the highlight and the
                                    // hint be seen before deSel resets the wizard to step one.
                                    Application.DoEvents();
                                    Thread.Sleep(1000);
                                    deSel.PerformClick();
                                    return;
                                }
                            }
                            // Once accepted, the element's index is stored. The control panel and
                            // dynamic highlighting are disabled while the second item is chosen,
                            // and the button moves to step two.
                            parentIndex = GetIndex(parentElement);
                            controlPanel1.Enabled = false;
                            button1.Text = "2-nd item to select";
                            dynamicHl.Enabled = false;
                            // A secondary element that equals the first item or is its direct
                            // child adds nothing and is dropped. Otherwise the pair is ordered by
                            // document position: e.g. a first item at sourceIndex 40 and a
                            // secondary at 35 are swapped, so parentElement holds 35. The right
                            // side of the non-short-circuit | checks for null itself.
                            if (parentElement11 == parentElement | (parentElement11 != null && parentElement11.parentElement == parentElement))
                            {
                                tempElem2 = null;
                                parentElement11 = null;
                                parent11Index = -1;
                            }
                            else
                            {
                                if ((parent11Index != -1))
                                {
                                    if (parentElement.sourceIndex > parentElement11.sourceIndex)
                                    {
                                        Swap(ref parentElement, ref parentElement11);
                                        Swap(ref parentIndex, ref parent11Index);
                                    }
                                }
                            }
                            break;
                        }

                    // Mirrors step one for the second sample, storing it in parentElement2 and its
                    // optional start element in parentElement22.
                    case "2-nd item to select":
                        {
                            if (!(chbLantern.Checked ? tempElem1 == null : true))
                            {
                                parentElement2 = (IHTMLElement)tempElem1;
                            }
                            else // Handling a text selection
                            {
                                // An empty range leaves parentElement2 unchanged and falls through
                                // to the check below, which refuses it.
                                if (txtRange == null || txtRange.text == null)
                                {
                                }
                                else if (tempElem2 == null)
                                {
                                    parentElement2 = txtRange.parentElement();
                                    parentElement22 = null;
                                    parent22Index = -1;
                                }
                                else
                                {
                                    parentElement2 = htmlElTemp;
                                    parentElement22 = tempElem2;
                                    // As in step one, a start element equal to the end element or
                                    // its direct child is dropped.
                                    if (parentElement2 == parentElement22 | parentElement22.parentElement == parentElement2)
                                    {
                                        parentElement22 = null;
                                        tempElem2 = null;
                                        parent22Index = -1;
                                    }
                                }
                                // The second sample must differ from the first and carry text;
                                // outside advanced search, its container must also have text.
                                if (parentElement2 == parentElement || txtRange == null || txtRange.text == null || ((!(chBoxAdvSearch != null && chBoxAdvSearch.Checked == true))
                                                &&
                                                (string.IsNullOrEmpty(txtRange.parentElement().innerText))))
                                {
                                    MessageBox.Show("You must first select a different part of the text.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }
                            }
                            // The start element of a spanning selection is highlighted as part of
                            // item 2.
                            if (tempElem2 != null)
                            {
                                SelectItem(tempElem2, 2, true);
                                parent22Index = GetIndex(tempElem2);
                            }
                            else
                            {
                                parent22Index = -1;
                                parentElement22 = null;
                            }
                            // Same replacement rule as in step one: a text selection whose
                            // container's HTML is not inside the chosen element takes the
                            // container instead.
                            htmlElTemp = txtRange.parentElement();
                            if ((selObj.type == "Text") &&
                                (string.IsNullOrEmpty(htmlElTemp.innerHTML) == false) &&
                                parentElement2.innerHTML.IndexOf(htmlElTemp.innerHTML) < 0)
                            {
                                parentElement2 = htmlElTemp;
                            }
                            SelectItem(parentElement2, 2, true);
                            // button1.Text is read again after SelectItem. If it has gone back to
                            // the first step in the meantime, the highlights are cleared and this
                            // step ends without moving on.
                            if (button1.Text.StartsWith("1"))
                            {
                                DeSelectAll();
                                break;
                            }
                            // Both samples are now known: itemsSelected is set and the button
                            // offers 'Find all like'.
                            parent2Index = GetIndex(parentElement2);
                            button1.Text = "Find all like";
                            itemsSelected = true;
                            // Swap first and second elements sites. The first of low site
                            if (parent22Index != -1)
                            {
                                // E.g. a second item at sourceIndex 90 and its start element at 88
                                // are swapped, so parentElement2 holds 88.
                                if (parentElement2.sourceIndex > parentElement22.sourceIndex)
                                {
                                    Swap(ref parentElement2, ref parentElement22);
                                    Swap(ref parent2Index, ref parent22Index);
                                }
                            }

                            break;
                        }
                    // MemBeginWith and memEndsWith are cleared before RegStrBuild, so a later
                    // equalBut click cannot take its shortcut path until both are set again.
                    case "Find all like":
                        {
                            try
                            {
                                button1.Enabled = false;
                                gBoxNavig.Enabled = false;
                                selectionEnabled.Enabled = false;
                                MemBeginWith = "";
                                memEndsWith = "";
                                RegStrBuild();
                                controlPanel1.Enabled = true;
                                lessBut.Enabled = true;
                                greaterBut.Enabled = true;
                                // With advanced search on and more than one best candidate
                                // (countBest > 1), the wizard moves to the advanced step and
                                // disables controlPanel2. Otherwise it starts over at step one,
                                // while the less and more buttons stay enabled for refining the
                                // result.
                                if ((chBoxAdvSearch != null) && (chBoxAdvSearch.Checked == true) && countBest > 1)
                                {
                                    button1.Text = "Advanced search";
                                    controlPanel2.Enabled = false;
                                }
                                else
                                {
                                    button1.Text = "1-st item to select";
                                }
                                button1.Enabled = true;
                                gBoxNavig.Enabled = true;
                            }
                            finally
                            {
                            }

                            break;
                        }
                    // Locks most controls, opens the log form's second pane and the advanced
                    // panel, and repaints at once so the new layout is visible before the work
                    // below.
                    case "Advanced search":
                        {
                            button1.Enabled = false;
                            gBoxNavig.Enabled = false;
                            selectionEnabled.Enabled = false;
                            controlPanel1.Enabled = false;
                            SelectionOptionsToolStripMenuItem1.Enabled = false;
                            deSel.Enabled = false;
                            browserFormLog.splitContainer3.Panel2Collapsed = false;
                            browserFormLog.checkBox1.Visible = true;
                            panelAdvansed.Visible = true;
                            this.Refresh();
                            DeSelectAll();
                            gBoxSel.Text = "Advanced search:";
                            // The item counter starts at 1 with the found item count as its upper
                            // bound. The ValueChanged handler is called directly because assigning
                            // an unchanged value does not raise the event.
                            nUpDBackLightitemCountOldValue = new decimal(1);
                            nUpDBackLightItemCount.Value = nUpDBackLightitemCountOldValue;
                            nUpDBackLightItemCount.Maximum = (decimal)backLightitemCount;
                            nUpDBackLightitemCount_ValueChanged(null, null);
                            advancedSelectionTarget.Enabled = true;
                            nUpDBackLightItemCount.Focus();
                            break;
                        }
                }

                // The page selection is emptied so the next step starts from a fresh selection;
                // errors from this call are ignored.
                try
                {
                    selObj.empty();
                }
                catch (Exception ex)
                {
                }
            }
        }


        /// <summary>
        /// Pop-up windows are always cancelled. Unless navigation is locked, this browser instead
        /// goes to the address in its status text, which while a link is hovered typically holds
        /// that link.
        /// </summary>
        private void webBrowser1_NewWindow(Object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            if (!navigLock.Checked)
            {
                NavigatePlus(webBrowser1.StatusText);
            }
        }

        private void webBrowser1_ProgressChanged(Object sender, WebBrowserProgressChangedEventArgs e)
        {
            // Convert.ToInt32 throws when the progress values are outside the int range. Value is
            // kept within the bar's range, since the browser reports -1 when the download ends.
            toolStripProgressBar1.Maximum = Convert.ToInt32(e.MaximumProgress);
            toolStripProgressBar1.Value = Math.Max(0, Math.Min(Convert.ToInt32(e.CurrentProgress), toolStripProgressBar1.Maximum));
            // When current progress equals the maximum, the load is finished and the refresh image
            // returns; any other state shows pics.png.
            if (e.MaximumProgress == e.CurrentProgress)
            {
                butGo.ImageKey = "refresh2.gif";
            }
            else
            {
                butGo.ImageKey = "pics.png";
            }
        }

        /// <summary>
        /// Keeps the lock icon and status text in step with the lock check box; for an address
        /// matching the Google pattern nothing is done. Locking stops any load in progress and sets
        /// documentComplete, so the page counts as finished. Unlocking only changes the images and
        /// the text.
        /// </summary>
        private void navigLock_CheckedChanged(Object sender, EventArgs e)
        {
            if (Regex.Match(comboBox1.Text, "^http(s)?://(www.)?google.com").Success)
            {
            }
            else if (navigLock.Checked)
            {
                webBrowser1.Stop();
                toolStripStatusLabel1.Image = Resources.misc1;
                webBrowser1.Stop();
                navigLock.Enabled = true;
                navigLock.Image = Resources.add_key;
                toolStripStatusLabel1.Text = "The current page is locked";
                documentComplete = true;
            }
            else
            {
                toolStripStatusLabel1.Image = Resources.web;
                navigLock.Image = Resources.locking;
                navigLock.Refresh();
                toolStripStatusLabel1.Text = "The current page is unlocked";
            }
        }

        /// <summary>
        /// Resets the wizard to step one and clears the highlights. Re-enabling abortProc matters:
        /// the long-running handlers below stop at their next check while abortProc is disabled, so
        /// this click lets them run again.
        /// </summary>
        private void deSel_Click(Object sender, EventArgs e)
        {
            dynamicHl.Checked = false;
            DeSelectAll();
            button1.Text = "1-st item to select";
            button1.Enabled = true;
            abortProc.Enabled = true;
        }

        /// <summary>
        /// Finalises the current pattern. When a begin and an end string are already memorised
        /// (both must be non-empty), they are applied and pasted to the regular expression control
        /// at once, and this form and the log form are hidden. Otherwise the pattern is optimised
        /// in four passes: left, end string, right, then end string again. The first pass needs a
        /// non-empty totalStrMem, and the later ones run only while abortProc is enabled, so an
        /// abort skips the rest.
        /// </summary>
        public void equalBut_Click(Object sender, EventArgs e)
        {
            // Optimization a regular expression
            if ((MemBeginWith != "" & memEndsWith != ""))
            {
                BeginWith = MemBeginWith;
                EndsWith = memEndsWith;
                SetWithBegEnd();
                gBoxSel.Enabled = true;
                RegularExpressionControlDataPaste(MemBeginWith, containsNoOptim, memEndsWith);
                this.Hide();
                browserFormLog.Hide();
                return;
            }
            gBoxNavig.Enabled = false;
            selectionEnabled.Enabled = false;
            dynamicHl.Checked = false;
            // iPhaseNo is passed by reference, so writePromptPhase can update it from one phase to
            // the next.
            int iPhaseNo = 0;
            writePromptPhase(ref iPhaseNo, "Optimization a regular expression");
            // Interface
            gBoxSel.Enabled = false;
            selectionEnabled.Enabled = false;
            controlPanel1.Enabled = false;
            if (totalStrMem != "")
            {
                RegExprOptimLeft(WdeHtml);
            }

            DeSelectAll();
            // Interface
            writePromptPhase(ref iPhaseNo, "Optimization a regular expression");

            string totalStrTemp = totalStrMem;
            string bodyPrepTemp = bodyPrep;
            string totalStrTemp2 = totalStrTemp;
            if (abortProc.Enabled == true) RegExprOptimEndStr(false, WdeHtml);

            // Interface
            writePromptPhase(ref iPhaseNo, "Optimization a regular expression");
            if (abortProc.Enabled == true) RegExprOptimRight(WdeHtml);
            // totalStrTemp captures the pattern after the right-hand pass but before the final end
            // string pass; it is what SetBeginAndEndsWith receives below.
            totalStrTemp = totalStrMem;

            // Interface
            writePromptPhase(ref iPhaseNo, "Optimization a regular expression");
            if ((abortProc.Enabled == true)) RegExprOptimEndStr(true, WdeHtml);
            greaterBut.Enabled = false;
            // If no abort happened, the result is stored and pasted and both forms are hidden; the
            // interface is restored in either case.
            if ((abortProc.Enabled == true))
            {
                SetBeginAndEndsWith(totalStrTemp, true);
                gBoxSel.Enabled = true;
                RegularExpressionControlDataPaste(MemBeginWith, containsNoOptim, memEndsWith);
                this.Hide();
                browserFormLog.Hide();
            }
            gBoxNavig.Enabled = true;
            // Dynamic highlighting is switched back on after being turned off at the start.
            timer1Ticks = 4;
            trigger = false;
            dynamicHl.Checked = true;
            SetWithBegEnd();
            toolStripStatusLabel1.Text = "Done";
            gBoxSel.Enabled = true;
            // If resetting the progress bar throws, the handler returns before the group box
            // caption shows the found count.
            try
            {
                toolStripProgressBar1.Value = 0;
            }
            catch (Exception ex)
            {
                return;
            }
            totalStrTemp = totalStrMem;
            gBoxSel.Text = "Selection: found " + backLightitemCount + " displayed item(s)";
        }

        /// <summary>
        /// Widens the pattern so it matches more items than are shown now. It first shortens the
        /// begin pattern from its right end. If that does not raise the match count, it shortens
        /// the pattern from its left end for up to two passes, and finally may fall back to the
        /// best stored pattern. A null sender marks a call from code: the first fallback check, the
        /// training tooltip and the restore of highlighting at the end are then skipped.
        /// </summary>
        private void greaterBut_Click(Object sender, EventArgs e)
        {
            gBoxSel.Enabled = false;
            gBoxNavig.Enabled = false;
            selectionEnabled.Enabled = false;
            dynamicHl.Checked = false;
            int iPhaseNo = 0;
            // Interface
            writePromptPhase(ref iPhaseNo, "Creating a new regular expression");
            // lines is a copy of textArr cut or padded to the number of displayed items, e.g. 5
            // shown items give a five-element array. Its length is the count a new pattern must
            // exceed.
            string[] lines = textArr;
            Array.Resize(ref lines, backLightitemCount);
            DeSelectAll();
            string optBegInit;
            // begOld keeps the pattern from before this click so it can be restored after a failed
            // left-hand pass.
            string begOld = totalStrMem;
            controlPanel1.Enabled = false;
            RegExprOptimRight();
            // Interface
            writePromptPhase(ref iPhaseNo, "Creating a new regular expression");
            optBegInit = totalStrMem;
            string body = bodyPrep;
            string beg = optBegInit;
            string[] matchColl = null;

            IHTMLDocument2 document = webBrowser1.Document.DomDocument as IHTMLDocument2;
            IHTMLElement htmlDocumentElement = document.body;
            bool b2 = false;

            // Search more near variant
            beg = optBegInit;
            // Each pass removes one unit from the right of the begin pattern. The wildcard .*? is
            // swapped for the comment placeholder and the text is unescaped; then either the last
            // character or a trailing placeholder is dropped. Ignoring escaping, abc.*?de becomes
            // abc.*?d, then abc (the trailing wildcard trimmed), then ab.
            do
            {
                if ((!abortProc.Enabled || CustomDataEditorForm.ExitProc))
                {
                    break;
                }
                if (CustomDataEditorForm.ExitProc) return;
                beg = optBegInit;
                beg = beg.Replace(".*?", comment);
                beg = Regex.Unescape(beg);
                int i = beg.LastIndexOf(comment, beg.Length);
                // With no wildcard left, the pattern loses one character. Once a single character
                // remains, it is escaped, kept in optBegInit and wrapped as a lookbehind begin
                // followed by a lazy match up to endStr, which ends the loop.
                if (i == -1)
                {
                    if ((beg.Length > 1))
                    {
                        beg = beg.Substring(0, beg.Length - 1);
                    }
                    else
                    {
                        beg = Regex.Escape(beg);
                        // Cut the LL down to the end line
                        beg = beg.TrimEnd(comment.ToCharArray());
                        // Retrieving REpr '.*?'
                        beg = beg.Replace(comment, ".*?");
                        optBegInit = beg;
                        // Pattern Formation
                        beg = "(?<=" + beg + ").+?(?=" + endStr + ")";
                        break;
                    }
                }
                else if (beg.EndsWith(comment))
                {
                    beg = beg.Substring(0, beg.Length - comment.Length);
                }
                else
                {
                    beg = beg.Substring(0, beg.Length - 1);
                }
                // TrimEnd treats the placeholder as a set of characters, so any trailing run of
                // them is cut, not only one whole placeholder; then .*? is put back.
                beg = Regex.Escape(beg);
                // Cut the LL down to the end line
                beg = beg.TrimEnd(comment.ToCharArray());
                // Retrieving REpr '.*?'
                beg = beg.Replace(comment, ".*?");
                optBegInit = beg;
                // Shortening continues while DynMatchColl, given the current item texts, returns a
                // non-empty array.
                matchColl = DynMatchColl(body, beg, ContainsStr, endStr, textArr, ref b2);
            } while (matchColl != null && matchColl.Length != 0);
            // A final run with b2 set and no item array counts all matches. The shortened pattern
            // is kept only if it finds more than the items shown before.
            b2 = true;
            int itemCount1 = lines.Length;
            matchColl = DynMatchColl(body, beg, ContainsStr, endStr, null, ref b2);
            if ((matchColl != null && itemCount1 < matchColl.Length))
            {
                totalStrMem = optBegInit;
            }
            else
            {
                // returning to the previous (correct) optimization
                beg = totalStrMem;
            }

            // If found less than the required number of items
            if (b2 == false || itemCount1 >= matchColl.Length)
            {
                if ((abortProc.Enabled == true))
                {
                    RegExprOptimEndStr(false);
                }

                // Left-hand widening gets at most two passes: the first starts from the current
                // pattern, and after a failure begOld is restored for the second.
                int loopCounter2 = 0;
                while (loopCounter2 < 2)
                {
                    // Interface
                    writePromptPhase(ref iPhaseNo, "Creating a new regular expression");

                    RegExprOptimLeft();

                    // Interface
                    writePromptPhase(ref iPhaseNo, "Creating a new regular expression");

                    beg = totalStrMem;
                    b2 = false;
                    string optBegEnd;
                    optBegEnd = beg;
                    // Mirrors the right-hand loop: each pass removes the first character or a
                    // leading placeholder. E.g. ab.*?cd becomes b.*?cd.
                    do
                    {
                        if ((!abortProc.Enabled || CustomDataEditorForm.ExitProc))
                        {
                            break;
                        }
                        beg = optBegEnd;
                        beg = beg.Replace(".*?", comment);

                        beg = Regex.Unescape(beg);
                        int i = beg.IndexOf(comment);
                        if (i == -1)
                        {
                            if ((beg.Length > 1))
                            {
                                beg = beg.Remove(0, 1);
                            }
                            else
                            {
                                beg = Regex.Escape(beg);
                                // Cut the LL down to the end line
                                beg = beg.TrimEnd(comment.ToCharArray());
                                // Retrieving REpr '.*?'
                                beg = beg.Replace(comment, ".*?");
                                optBegEnd = beg;
                                break;
                            }
                        }
                        else if (beg.StartsWith(comment))
                        {
                            beg = beg.Remove(0, comment.Length);
                        }
                        else
                        {
                            beg = beg.Remove(0, 1);
                        }
                        beg = Regex.Escape((beg));
                        // Cut the LL down to the end line
                        beg = beg.TrimEnd(comment.ToCharArray());
                        // Retrieving REpr '.*?'
                        beg = beg.Replace(comment, ".*?");
                        optBegEnd = beg;
                        matchColl = DynMatchColl(body, beg, ContainsStr, endStr, lines, ref b2);
                    } while (matchColl != null && matchColl.Length != 0);
                    b2 = true;
                    itemCount1 = lines.Length;
                    matchColl = DynMatchColl(body, beg, ContainsStr, endStr, null, ref b2);
                    // if found more than the required number of items
                    if ((b2 == true && matchColl != null && itemCount1 < matchColl.Length))
                    {
                        totalStrMem = optBegEnd;
                        totalStrMem = FonMatchCalc.UnescapeSpaceSymbols(totalStrMem);
                        break;
                    }

                    DeSelectAll();
                    if (loopCounter2 == 0)
                    {
                        // returning to the previous (correct) optimization
                        totalStrMem = begOld;
                    }
                    else
                    {
                        // On the second failure the more button is disabled and the current
                        // pattern is run again to rehighlight its matches.
                        beg = totalStrMem;
                        greaterBut.Enabled = false;
                        matchColl = null;
                        b2 = true;
                        DynMatchColl(body, beg, ContainsStr, endStr, null, ref b2);
                        if ((trainingMode.Checked) && trainingMode.Enabled)
                            ToolTipShow(button1,
                                "Training mode",
                                "If items found less than required,\r\n   try to select one of the found,\r\n        the other of not found", true);
                    }
                    loopCounter2 = loopCounter2 + 1;
                }
            }

            gBoxSel.Enabled = true;
            //there can be a situation when possible values obtained by not the same pattern that we use for searching
            //in this case may be there is a value using the searching pattern that we have closer than possible values
            if ((sender != null))
            {
                // For a real click, when widening failed and the more button is now disabled, the
                // best pattern recorded earlier (begin, end and multiline flag) replaces the
                // current one and is run.
                if ((b2 == false && countBest > 0 && greaterBut.Enabled == false))
                {
                    gBoxSel.Enabled = false;
                    selectionEnabled.Enabled = false;
                    totalStrMem = begStrBest;
                    endStr = endStrBest;
                    FonMatchCalc.MultiLine = multiLineBest;
                    b2 = true;
                    matchColl = DynMatchColl(bodyPrep, begStrBest, containsStrBest, endStrBest, null, ref b2);
                }
            }
            // If widening failed and a best pattern exists that differs from the current begin or
            // end string, it is run again to highlight its matches; totalStrMem and endStr are
            // left as they are here.
            if (b2 == false && countBest > 0)
            {
                if (totalStrMem != begStrBest || endStr != endStrBest)
                {
                    DeSelectAll();
                    // Interface
                    writePromptPhase(ref iPhaseNo, "Creating a new regular expression");
                    b2 = true;
                    DynMatchColl(bodyPrep, begStrBest, containsStrBest, endStrBest, null, ref b2);
                }

            }
            if ((trainingMode.Checked) && trainingMode.Enabled)
            {
                if ((sender != null && b2 == false && greaterBut.Enabled == false))
                {
                    ShowWebBrowserToolTip();
                }
            }
            // The begin and end strings are derived from whatever totalStrMem holds now.
            SetBeginAndEndsWith(totalStrMem, false);

            // Interface
            gBoxNavig.Enabled = true;
            try
            {
                toolStripProgressBar1.Value = 0;
            }
            catch (Exception ex)
            {
            }

            // Restoring a trigger
            if (sender != null)
            {
                // Only a real click restores dynamic highlighting, the status text and the control
                // panel; a null sender leaves them as they are.
                trigger = false;
                dynamicHl.Checked = true;
                gBoxSel.Enabled = true;
                SetWithBegEnd();
                toolStripStatusLabel1.Text = "Done";
                controlPanel1.Enabled = true;
                timer1Ticks = 4;
            }
        }

        /// <summary>
        /// Narrows the pattern so fewer items match. It first tries the tags around the two samples
        /// as a new end string. If that fails, it climbs the shared ancestors of the two samples,
        /// one level per pass, and prepends each ancestor's tag text to the begin pattern until
        /// fewer items match. parentLevel, commonParentIndex, origTags1 and origTags2 are fields,
        /// so a later click continues from the level reached. Any result that does not reduce the
        /// count is rolled back to regExpr1.
        /// </summary>
        private void lessBut_Click(Object sender, EventArgs e)
        {
            int iPhaseNo = 0;
            writePromptPhase(ref iPhaseNo, "Creating a new regular expression");
            gBoxSel.Enabled = false;
            gBoxNavig.Enabled = false;
            selectionEnabled.Enabled = false;
            dynamicHl.Checked = false;
            DeSelectAll();
            bool b = false;
            string regExpr2;
            string[] matchLess = null;
            // regExpr1 keeps the starting pattern and itemCount the current number of items; both
            // are used to judge and to roll back the result.
            regExpr1 = totalStrMem;
            itemCount = textArr.Length;
            if (origTags1 == null || origTags2 == null)
            {
                // GetOrigTags is repeated until neither IgnorTags nor InvalidInCurrentContextTags
                // grew during a pass; e.g. lengths of 3 and 2 that stay 3 and 2 end the loop. An
                // abort or ExitProc leaves the handler at once.
                int ignorTagsCount = IgnorTags.Length;
                int invalidTagsCount = InvalidInCurrentContextTags.Length;
                while (true)
                {
                    if ((parent11Index != -1))
                    {
                        origTags1 = GetOrigTags(parentElement, parentElement11, 1);
                    }
                    else
                    {
                        origTags1 = GetOrigTags(parentElement, null, 1);
                    }
                    selectionEnabled.Enabled = false;
                    if (!(abortProc.Enabled == true && !CustomDataEditorForm.ExitProc))
                    {
                        gBoxSel.Enabled = true;
                        toolStripStatusLabel1.Text = "Done";
                        return;
                    }
                    // repeat while the tag lists keep growing
                    if (ignorTagsCount != IgnorTags.Length)
                    {
                        ignorTagsCount = IgnorTags.Length;
                    }
                    else
                    {
                        if (invalidTagsCount == InvalidInCurrentContextTags.Length)
                            break;
                        invalidTagsCount = InvalidInCurrentContextTags.Length;
                    }
                }
                // The second item's tags follow the same rule, but the loop also ends as soon as
                // both tag sets exist. If they never do, msgLostData is shown and the handler
                // stops.
                bool tagsFound = false;
                while (true)
                {
                    if ((parent22Index != -1))
                    {
                        origTags2 = GetOrigTags(parentElement2, parentElement22, 2);
                    }
                    else
                    {
                        origTags2 = GetOrigTags(parentElement2, null, 2);
                    }
                    selectionEnabled.Enabled = false;
                    if (!(abortProc.Enabled == true && !CustomDataEditorForm.ExitProc))
                    {
                        gBoxSel.Enabled = true;
                        toolStripStatusLabel1.Text = "Done";
                        return;
                    }
                    if (origTags1 != null && origTags2 != null)
                    {
                        tagsFound = true;
                        break;
                    }
                    if (ignorTagsCount != IgnorTags.Length)
                    {
                        ignorTagsCount = IgnorTags.Length;
                    }
                    else
                    {
                        if (invalidTagsCount == InvalidInCurrentContextTags.Length)
                            break;
                        invalidTagsCount = InvalidInCurrentContextTags.Length;
                    }
                }
                if (!tagsFound)
                {
                    gBoxSel.Enabled = true;
                    toolStripStatusLabel1.Text = "Done";
                    msgLostData();
                    DeSelectAll();
                    return;
                }
            }

            // The end candidate for each item is tag entry 1, with entry 5 appended when it
            // differs. Two different candidates are joined as alternatives, e.g. A and B give A|B.
            string tempA = origTags1[1];
            string tempB = origTags2[1];
            if (tempA != origTags1[5])
            {
                tempA = origTags1[1] + origTags1[5];
            }

            if (tempB != origTags2[5])
            {
                tempB = origTags2[1] + origTags2[5];
            }

            // Combination of variants
            string tempC;
            if (tempA != tempB)
            {
                tempC = tempA + "|" + tempB;
            }
            else
            {
                tempC = tempA;
            }

            // The candidate is tried only when it differs from the current end string: first as
            // written, then in multiline mode if nothing matches, and multiline mode stays on
            // afterwards. It is accepted only if textArr has become shorter than itemCount.
            if (tempC != endStr)
            {
                b = true;
                matchLess = DynMatchColl(bodyPrep, totalStrMem, ContainsStr, tempC, null, ref b);
                if ((matchLess != null && matchLess.Length == 0))
                {
                    FonMatchCalc.MultiLine = true;
                    b = true;
                    matchLess = DynMatchColl(bodyPrep, totalStrMem, ContainsStr, tempC, null, ref b);
                }
                // if found more than the required number of items
                if ((b == true && itemCount > textArr.Length))
                {
                    endStr = tempC;
                    goto lbWithFoundMatch;
                }
            }

            tempC = totalStrMem;
            // tagsCount lists the ancestor tag texts already tried; it starts with one null entry.
            string[] tagsCount = null;
            Array.Resize(ref tagsCount, 1);
            regExpr2 = "(?<=" + totalStrMem + ").+?(?=" + endStr + ")";
            // On the first narrowing (parentLevel 0), the pattern is optimised on both sides and
            // the shared ancestors are computed once. A begin pattern with more than two
            // wildcards, or with more than one when endStr already holds alternatives, is taken as
            // final. E.g. a.*?b.*?c.*?d has three wildcards and skips the ancestor climb.
            if (parentLevel == 0)
            {
                RegExprOptimLeft();
                // Interface
                writePromptPhase(ref iPhaseNo, "Creating a new regular expression");

                RegExprOptimRight();

                // Interface
                writePromptPhase(ref iPhaseNo, "Creating a new regular expression");

                regExpr1 = totalStrMem;
                int attemptsToOptEnd = Regex.Matches(totalStrMem, "\\.\\*\\?").Count;
                if (attemptsToOptEnd > 2 | (attemptsToOptEnd > 1 & endStr.IndexOf("|") > 0))
                {
                    tempC = totalStrMem;
                    goto lbWithFoundMatch;
                }
                commonParentIndex = GetcommonParentIndex(parentElement, parentElement2);
            }
            while (true)
            {
                // Interface
                writePromptPhase(ref iPhaseNo, "Creating a new regular expression");

                System.Windows.Forms.Application.DoEvents();
                if ((!abortProc.Enabled || CustomDataEditorForm.ExitProc))
                {
                    goto lbWithFoundMatch;
                }
                // Each pass goes one ancestor higher. Reaching the last-but-one entry of
                // commonParentIndex disables the less button and ends the search; with five
                // entries, levels 1 to 3 are tried.
                parentLevel = parentLevel + 1;
                if (parentLevel >= commonParentIndex.Count - 1)
                {
                    lessBut.Enabled = false;
                    goto lbWithFoundMatch;
                }
                int itemParentIndex = commonParentIndex[parentLevel];
                // The ancestor is looked up in the document's all collection by its stored index;
                // a missing element ends the search just as the top level does.
                IHTMLElement curOverIndex = (IHTMLElement)documentWB1.all.item(itemParentIndex, itemParentIndex);
                if (curOverIndex == null)
                {
                    lessBut.Enabled = false;
                    goto lbWithFoundMatch;
                }

                string[] strings = GetOrigTags(curOverIndex, null, 5);
                if (strings == null)
                {
                    break;
                }
                // The progress bar's maximum is the ancestor's source index, and its value cycles
                // through 0 up to that maximum; e.g. with a maximum of 3 it runs 1, 2, 3, 0.
                toolStripProgressBar1.Maximum = curOverIndex.sourceIndex;
                toolStripProgressBar1.Value = (toolStripProgressBar1.Value + 1) % (toolStripProgressBar1.Maximum + 1);
                // An ancestor whose tag text was already tried is skipped, so identical wrappers
                // at several levels cost only one test.
                string tempD = strings[2];
                string tempE = "";
                int useTagsCountElemsCounter = 0;

                for (; useTagsCountElemsCounter < tagsCount.Length; useTagsCountElemsCounter++)
                {
                    tempE = tagsCount[useTagsCountElemsCounter];
                    if (tempE == tempD)
                    {
                        break;
                    }
                }
                if (tempE == tempD)
                {
                    continue;
                }
                System.Array.Resize<string>(ref tagsCount, tagsCount.Length + 1);
                tagsCount[tagsCount.Length - 1] = tempD;
                // The new tag text is escaped and prefixed to the pattern saved in regExpr1 with a
                // .*? gap. Any run of repeated .*? is then collapsed to one, e.g. x.*?.*?y becomes
                // x.*?y.
                tempD = System.Text.RegularExpressions.Regex.Escape(tempD);
                tempD = FonMatchCalc.UnescapeSpaceSymbols(tempD);
                regExpr2 = tempD + ".*?" + regExpr1;
                totalStrMem = regExpr2;
                SetWithBegEnd();
                regExpr2 = System.Text.RegularExpressions.Regex.Replace(regExpr2, "(\\.\\*\\?){2,}", ".*?");
                DeSelectAll();
                b = true;
                matchLess = DynMatchColl(bodyPrep, regExpr2, ContainsStr, endStr, null, ref b);
                if ((matchLess != null && matchLess.Length == 0))
                {
                    FonMatchCalc.MultiLine = true;
                    b = true;
                    matchLess = DynMatchColl(bodyPrep, regExpr2, ContainsStr, endStr, null, ref b);
                }
                // if found more than the required number of items
                if ((b == true && itemCount > textArr.Length))
                {
                    break;
                }
            }

            writePromptPhase(ref iPhaseNo, "Creating a new regular expression");
        lbWithFoundMatch:
            ;
            // After a jump or break the outcome is judged. No matches, or a false brTxt1 or
            // brTxt2, restores regExpr1 and disables the less button, and so does a result with
            // more matches than before.
            if ((matchLess == null || matchLess.Length == 0 || !brTxt1 || !brTxt2))
            {
                lessBut.Enabled = false;
                regExpr2 = regExpr1;
                totalStrMem = regExpr1;
                regExpr2 = System.Text.RegularExpressions.Regex.Replace(regExpr2, "(\\.\\*\\?){2,}", ".*?");
                b = true;
                matchLess = DynMatchColl(bodyPrep, regExpr2, ContainsStr, endStr, null, ref b);
            }
            else
            {
                if ((itemCount < matchLess.Length))
                {
                    totalStrMem = regExpr1;
                    string begTemp = totalStrMem;
                    lessBut.Enabled = false;

                    begTemp = System.Text.RegularExpressions.Regex.Replace(begTemp, "(\\.\\*\\?){2,}", ".*?");
                    matchLess = DynMatchColl(bodyPrep, begTemp, ContainsStr, endStr, null, ref b);
                }
            }
            // The begin and end strings are then derived from totalStrMem, and the interface is
            // restored with dynamic highlighting back on.
            SetBeginAndEndsWith(totalStrMem, false);
            try
            {
                toolStripProgressBar1.Value = 0;
            }
            catch (Exception ex)
            {
            }

            gBoxSel.Enabled = true;
            gBoxNavig.Enabled = true;
            // Interface
            toolStripStatusLabel1.Text = "Done";
            timer1Ticks = 4;
            trigger = false;
            dynamicHl.Checked = true;
            SetWithBegEnd();
            // In training mode a hint appears when the item count did not drop and the less button
            // is now disabled.
            if ((trainingMode.Checked) && trainingMode.Enabled)
            {
                if ((itemCount >= textArr.Length && !lessBut.Enabled))
                {
                    ShowWebBrowserToolTip();
                }
            }
        }

        /// <summary>
        /// Each colour panel's click handler passes that same panel to PanelColorChange.
        /// </summary>
        private void lightColorPanel_Click(Object sender, EventArgs e)
        {
            PanelColorChange(lightColorPanel);
        }

        private void lightAltColorPanel_Click(Object sender, EventArgs e)
        {
            PanelColorChange(lightAltColorPanel);
        }

        private void darkColorPanel_Click(Object sender, EventArgs e)
        {
            PanelColorChange(darkColorPanel);
        }

        private void darkAltColorPanel_Click(Object sender, EventArgs e)
        {
            PanelColorChange(darkAltColorPanel);
        }

        /// <summary>
        /// Saves the settings first, then starts timer1 with a 10 ms interval; timer1Switch is set
        /// to 1 for a checked box and to 2 for an unchecked one.
        /// </summary>
        private void toolsCb_CheckedChanged(Object sender, EventArgs e)
        {
            SaveSettings();
            timer1.Interval = 10;
            if ((toolsCb.Checked))
            {
                timer1Switch = 1;
                timer1.Enabled = true;
            }
            else
            {
                timer1Switch = 2;
                timer1.Enabled = true;
            }
        }

        /// <summary>
        /// Unchecking toolsCb raises its CheckedChanged handler, which saves the settings and
        /// starts the timer with switch value 2; if the box is already unchecked, the event is not
        /// raised and nothing happens.
        /// </summary>
        private void button2_Click(Object sender, EventArgs e)
        {
            toolsCb.Checked = false;
        }
    }
}

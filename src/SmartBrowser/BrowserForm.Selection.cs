/*
 * Rebuilds and drives an embedded browser control and marks DOM elements as selected for a
 * regular-expression editor on another open form. NewWebbrowser1 disposes and recreates
 * webBrowser1, wires its events, navigates, then pumps messages until documentComplete before
 * attaching body mouse handlers. Selection works through custom attributes. SetSelect writes the
 * selection type into "WDE-Pro" and saves the element's inline style in "oldCssText", and
 * ReSetColorItem later reads both to restore it. The polling loops check
 * CustomDataEditorForm.ExitProc so they stop waiting once the application is shutting down.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using Engine.MultiThreading.Web.Model.Requester;
using System.Collections.Generic;

using MSHTML;
using Engine.MultiThreading.WebScraper.GUI.Forms;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Properties;

using Runtime = System.Runtime;

namespace SmartBrowser
{
    public partial class BrowserForm : Form
    {
        #region vars

        #endregion

        /// <summary>
        /// Replaces the browser control with a fresh WebBrowserEx and loads strNav into it. If
        /// ExitProc is already set, it saves settings and disposes the whole form instead of
        /// building a new browser.
        /// </summary>
        private void NewWebbrowser1(string strNav)
        {
            if (CustomDataEditorForm.ExitProc) 
            {
                Settings.Default.Save();
                this.Dispose(); 
                return; 
            }
            // The old control's size is read before it is disposed, so the new control starts with
            // the same dimensions.
            int oldWdt = webBrowser1.Width;
            int oldHgt = webBrowser1.Height;

            try
            {
                // Any failure while disposing the old control is swallowed, so a broken control is
                // still replaced.
                webBrowser1.Dispose();
            }
            catch (Exception ex)
            {
            }
            // Pending window messages are pumped on both sides of a forced collection before the
            // new control is created.
            Application.DoEvents();
            GC.Collect();
            Application.DoEvents();
            webBrowser1 = new WebBrowserEx();
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(oldWdt, oldHgt);
            this.webBrowser1.TabIndex = 0;
            // The selectionEnabled checkbox chooses between Init and InitDefault on the new control.
            if (selectionEnabled.Checked)
            {
                this.webBrowser1.Init();
            }
            else
            {
                this.webBrowser1.InitDefault();
            }

            // Handlers are attached to the new instance because the subscriptions belonged to the
            // disposed control.
            this.webBrowser1.ProgressChanged += new WebBrowserProgressChangedEventHandler(webBrowser1_ProgressChanged);
            this.webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
            this.webBrowser1.NewWindow += new CancelEventHandler(webBrowser1_NewWindow);
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
            this.webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
            this.webBrowser1.StatusTextChanged += new EventHandler(OnStatusTextChanged);

            this.panel1.Controls.Add(this.webBrowser1);
            this.Refresh();

            comboBox1.Text = strNav;
            // An empty strNav means no explicit address, so NavigatePlus reloads WdeCurrentUrl
            // instead.
            if (strNav != "")
            {
                webBrowser1.Navigate(HTTPUtils.CreateUri(strNav));
            }
            else
            {
                NavigatePlus(WdeCurrentUrl);
            }
            // Blocks here, pumping messages every 200 ms until documentComplete is true. If
            // ExitProc is set it returns early, and the body handlers are then never attached.
            do
            {
                Application.DoEvents();
                if (CustomDataEditorForm.ExitProc) return;
                System.Threading.Thread.Sleep(200);
            } while (!documentComplete);
            // Body handlers can only be attached after loading, because AddBodyEventHandler needs
            // Document.Body.
            AddBodyEventHandler();
        }

        private void WdeToSmartBrowserUrl(string url)
        {
            // Requires CustomDataEditorForm to be open. Otherwise mForm is null and the control
            // lookup throws.
            CustomDataEditorForm mForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
            RegularExpressionControl editor = (RegularExpressionControl)mForm.Controls["RegularExpressionControl"];

            wdeHtml = ""; //drop cache (if pressed "back" or "forward" on the browser )
            editor.GoToSmartBrowserUrl = url;
            RegularExpressionControl.BackLightIndex = 1;
            // Resets the editor's highlight state: the index goes back to 1, the sub-item patterns
            // are emptied and the item count display is cleared.
            RegularExpressionControl.SubItemsRegExpr = new List<string[]>();
            editor.nUpDBackLightItemCount.Text = "";
        }

        //---------
        private void RegularExpressionControlDataPaste(string begsW, string contains, string endsW)
        {
            // Copies the start, contains and end patterns picked in the browser into the editor on
            // the open CustomDataEditorForm, then brings that form forward.
            CustomDataEditorForm mForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
            RegularExpressionControl editor = (RegularExpressionControl)mForm.Controls["RegularExpressionControl"];
            // Each editor property is assigned only when the new value differs from the current
            // one.
            if (editor.DataStarts != begsW)
            {
                editor.DataStarts = begsW;
            }
            if (editor.DataEnds != endsW)
            {
                // An empty end pattern is stored as "*". For example, endsW "" with DataEnds "x"
                // sets DataEnds to "*".
                if (endsW == "")
                {
                    editor.DataEnds = "*";
                }
                else
                {
                    editor.DataEnds = endsW;
                }
            }
            // The contains pattern is kept only when NoTextBeforeDesiredItem is true. Otherwise
            // the editor's contains field is cleared.
            if (!NoTextBeforeDesiredItem)
            {
                editor.DataContains = "";
            }
            else
            {
                if (editor.DataContains != contains)
                {
                    editor.DataContains = contains;
                }
            }

            // Multiline matching follows FonMatchCalc.MultiLine, while case-sensitive matching is
            // always switched off here.
            editor.IsMatchNewLine = FonMatchCalc.MultiLine;
            editor.IsMatchCase = false;
            mForm.Activate();
        }

        //-------
        #region  HTML

        string RemoveScript(string s1)
        {
            // The lazy .*? together with Singleline removes each script block up to its nearest
            // closing tag, even across line breaks. IgnoreCase also catches <SCRIPT>, and
            // Multiline has no effect because the pattern has no anchors.
            return s1 = Regex.Replace(s1, "<script.*?</script>", "", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
        }

        string RemoveScrAndComm(string s1)
        {
            // Comments are stripped before scripts. For example, "<!-- <script> -->" disappears
            // with its comment and cannot start a script match that would swallow the following
            // markup.
            return s1 = RemoveScript(RemoveComment(s1));
        }

        void StartThr()
        {
            // Keeps only leading whitespace plus the text up to the first '>' with no '<' before
            // it. For example, ' class="a">text<b>' becomes ' class="a">'. With no match, Value is
            // "" and threadStr becomes empty.
            threadStr = Regex.Match(threadStr, @"^\s*[^<]*?>").Value;
        }

        string RemoveComment(string s1)
        {
            // Removes each <!-- ... --> block separately, including blocks that span several
            // lines.
            return s1 = Regex.Replace(s1, "<!--.*?-->", "", RegexOptions.Multiline | RegexOptions.Singleline);
        }
        #region Browser events
        #endregion

        /// <summary>
        /// Waits until both Document and Body exist, showing "pics.png" on butGo while polling
        /// every 200 ms. After 101 polls, about 20 seconds, the browser is rebuilt from
        /// comboBox1.Text and the counter restarts. Any exception during a poll also forces a
        /// rebuild.
        /// </summary>
        void Wb1ReadyStateComplete()
        {
            Application.DoEvents();
            int count = 0;
            while (webBrowser1.Document == null || webBrowser1.Document.Body == null)
            {
                try
                {
                    butGo.ImageKey = "pics.png";
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(200);
                    count++;
                    if (count > 100)
                    {
                        this.NewWebbrowser1(comboBox1.Text);
                        count = 0;
                    }
                    if (CustomDataEditorForm.ExitProc) return;
                }
                catch (Exception ex)
                {
                    this.NewWebbrowser1(comboBox1.Text);
                }
                // The refresh icon is restored at the end of every polling pass, not only once the
                // wait has finished.
                butGo.ImageKey = "refresh2.gif";
            }
        }

        void Wb1BodyComplete()
        {
            // For non-http addresses, such as local files, a body is enough. For http and https
            // pages, the body must also have non-empty InnerHtml.
            if (!webBrowser1.Url.AbsoluteUri.StartsWith("http"))
            {
                while (webBrowser1.Document.Body == null)
                {
                    if (CustomDataEditorForm.ExitProc) return;
                    System.Threading.Thread.Sleep(200);
                    Application.DoEvents();
                }
            }
            else
            {
                while (webBrowser1.Document.Body == null || String.IsNullOrEmpty(webBrowser1.Document.Body.InnerHtml))
                {
                    if (CustomDataEditorForm.ExitProc) return;
                    System.Threading.Thread.Sleep(200);
                    Application.DoEvents();
                }
            }
        }

        #endregion //HTML


        #region BodyEvents

        void AddBodyEventHandler()
        {
            // Removing first keeps repeated calls from subscribing twice. Removal with a new
            // delegate works because delegates compare equal by target and method.
            DelBodyEventHandler();
            webBrowser1.Document.MouseMove += new HtmlElementEventHandler(Document_MouseMove);
            webBrowser1.Document.Body.Click += new HtmlElementEventHandler(Body_Click);
            webBrowser1.Document.Body.DoubleClick += new HtmlElementEventHandler(Body_DoubleClick);
            webBrowser1.Document.Body.MouseLeave += new HtmlElementEventHandler(Body_MouseLeave);
            // The refresh icon is shown only when the browser is no longer busy.
            if (!webBrowser1.IsBusy)
            {
                butGo.ImageKey = "refresh2.gif";
            }
        }
        void DelBodyEventHandler()
        {
            webBrowser1.Document.MouseMove -= new HtmlElementEventHandler(Document_MouseMove);
            webBrowser1.Document.Body.Click -= new HtmlElementEventHandler(Body_Click);
            webBrowser1.Document.Body.DoubleClick -= new HtmlElementEventHandler(Body_DoubleClick);
            webBrowser1.Document.Body.MouseLeave -= new HtmlElementEventHandler(Body_MouseLeave);
        }


        void Body_Click(object sender, HtmlElementEventArgs e)
        {
        }

        #endregion // BodyEvents


        #region methods & functions
        /// <summary>
        /// An empty type means the restore applies to an element of any selection type.
        /// </summary>
        private void ReSetColorItem(IHTMLElement itm)
        {
            ReSetColorItem(itm, "");
        }

        private void ReSetColorItem(IHTMLElement itm, string type)
        {
            string wde_pro = "";
            // Elements whose WDE-Pro value cannot be read and turned into text are left unchanged.
            try
            {
                wde_pro = itm.getAttribute("WDE-Pro", 0).ToString();
            }
            catch (Exception ex)
            {
                return;
            }
            // A non-empty type restores only elements marked with that same type. For example,
            // type "1" skips an element marked "2".
            if (type != "" && type != wde_pro)
            {
                return;
            }
            itm.removeAttribute("WDE-Pro", 0);
            string oldCssText = itm.getAttribute("oldCssText", 0).ToString();
            if (!String.IsNullOrEmpty(oldCssText))
            {
                // "null" is the marker SetSelect stores when the element had no inline style. In
                // that case the style attribute is removed instead of being restored.
                if (oldCssText != "null")
                {
                    itm.style.cssText = oldCssText;
                }
                else
                {
                    itm.removeAttribute("style", 0);
                    itm.style.cssText = null;
                }
                itm.removeAttribute("oldCssText", 0);
            }
        }

        /// <summary>
        /// Restores the element and every descendant in its all collection, whatever their
        /// selection type.
        /// </summary>
        private void DeSelectItem(IHTMLElement itm)
        {
            ReSetColorItem(itm);
            foreach (IHTMLElement elem2 in (IHTMLElementCollection)itm.all)
            {
                ReSetColorItem(elem2);
            }
        }

        private void DeSelectItem(IHTMLElement itm, string type)
        {
            if (itm == null) return;
            ReSetColorItem(itm, type);
            foreach (IHTMLElement elem2 in (IHTMLElementCollection)itm.all)
            {
                ReSetColorItem(elem2, type);
            }
        }

        /// <summary>
        /// Returns true whenever ver is false. For type 2, an element already marked with anything
        /// other than "22" or "0" counts as overlap. For example, selecting type 2 over an element
        /// marked "1" shows the error unless chbLantern is checked, resets button1, clears every
        /// selection and returns false.
        /// </summary>
        bool VerSelect(IHTMLElement itm, int typeSel, bool ver)
        {
            if (!ver) return true;
            if (typeSel == 2)
            {
                string wde_pro = itm.getAttribute("WDE-Pro", 0).ToString();
                if (!String.IsNullOrEmpty(wde_pro))
                {
                    if (wde_pro != "22" && wde_pro != "0")
                    {
                        if (!chbLantern.Checked)
                        {
                            MessageBox.Show("Selected overlapping elements.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        button1.Text = "1-st item to select";
                        this.DeSelectAll();
                        return false;
                    }
                }
            }
            return true;

        }

        /// <summary>
        /// Elements already marked with a type other than "0" are skipped, so an element is only
        /// coloured once. A "0" mark also closes the context menu before the element is re-marked.
        /// </summary>
        private void SetSelect(IHTMLElement itm, int typeSel, string color)
        {
            string wde_pro = "";
            try
            {
                wde_pro = itm.getAttribute("WDE-Pro", 0).ToString();
            }
            catch (Exception ex)
            {
                return;
            }
            if (!String.IsNullOrEmpty(wde_pro))
            {
                if (wde_pro == "0") //for button menu only!
                {
                    contextMenuStrip1.Visible = false;
                    contextMenuStrip1.Close();
                }
                else
                {
                    return;
                }
            }
            string curCssText = itm.style.cssText;
            string oldCssText = itm.getAttribute("oldCssText", 0).ToString();
            // When an element marked "0" is re-marked, its saved oldCssText is kept, so the
            // original style survives. An empty current style is saved as the "null" marker.
            if (wde_pro != "0" && !String.IsNullOrEmpty(curCssText))
            {
                itm.setAttribute("oldCssText", curCssText, 0);
            }
            else if (String.IsNullOrEmpty(curCssText))
            {
                itm.setAttribute("oldCssText", "null", 0);
            }
            itm.setAttribute("WDE-Pro", typeSel.ToString(), 0);
            // In image-search mode an IMG gets a dotted 3px border instead of a background. The
            // border colour is the inverse of the type's colour, and margin and padding are
            // zeroed.
            if (imageSearch && itm.tagName == "IMG")
            {
                itm.style.setAttribute("user-select", "all", 0);
                itm.style.border = "3px";
                itm.style.borderStyle= "dotted";
                itm.style.margin = "0px";
                itm.style.padding = "0px";
                itm.style.overflow = "hidden";
                var color2 = GetColorName(typeSel.ToString(), true);
                itm.style.borderColor= NormColorName(ColorManager.InvertColor(color2).Name);
            }
            else
            {
                // Any existing background colour is saved in oldBackground before it is
                // overwritten.
                if (wde_pro != "0" && !String.IsNullOrEmpty((string)itm.style.backgroundColor))
                {
                    var strColor = itm.style.backgroundColor.ToString();
                    itm.setAttribute("oldBackground", strColor, 0);
                }
                itm.style.backgroundColor = color;
            }
        }

        public void SelectItem(IHTMLElement itm, int typeSel, bool ver)
        {
            SelectItem(itm, typeSel, ver, false);
        }

        private void SelectItem(IHTMLElement itm, int typeSel, bool ver, bool backColor)
        {
            if (itm == null || itm.style.visibility == "hidden") return;
            // The colour is looked up before typeSel may change to 11 or 22, so the anchor keeps
            // the colour of type 1 or 2.
            string color = GetColorName(typeSel.ToString());
            if (!VerSelect(itm, typeSel, ver)) return;
            int index2 = -1;
            int index;
            int i;
            IHTMLElement itm2;
            string wde_pro;

            // Range fill: with an anchor tempElem2 and nothing selected yet, this marks itm and
            // every element in document order from the stored start index up to, but not
            // including, itm's index. For example, a start of 40 and itm at 45 marks elements 40
            // to 44. Elements already of this type are skipped, and a start at or beyond the end
            // marks nothing.
            if (typeSel != 3 && !itemsSelected && tempElem2 != null && itm != tempElem2)
            {
                SetSelect(itm, typeSel, color);
                if (typeSel == 1)
                {
                    parentIndex = GetIndex(itm);
                    index = parentIndex;
                    index2 = parent11Index;
                }
                else
                {
                    parent2Index = GetIndex(itm);
                    index = parent2Index;
                    index2 = parent22Index;
                }
                for (i = index2; i < index; i++)
                {
                    itm2 = (IHTMLElement)documentWB1.all.item(i, i);
                    wde_pro = itm2.getAttribute("WDE-Pro", 0).ToString();
                    if (wde_pro == typeSel.ToString()) continue;
                    SetSelect(itm2, typeSel, color);
                }
            }
            else if (tempElem2 != null && itm == tempElem2)
            {
                if (typeSel == 1)
                {
                    typeSel = 11;
                }
                else
                {
                    typeSel = 22;
                }
            }
            SetSelect(itm, typeSel, color);
            // The first descendant that fails VerSelect stops the marking, so the rest stay
            // unmarked.
            foreach (IHTMLElement elem2 in (IHTMLElementCollection)itm.all)
            {
                if (!VerSelect(elem2, typeSel, ver)) return;
                SetSelect(elem2, typeSel, color);
            }
        }

        /// <summary>
        /// With total set, the body HTML is replaced by bodyPrep and the handlers are reattached.
        /// Otherwise the body is made visible and every element is restored without a type filter.
        /// </summary>
        private void DeSelectAll(bool total)
        {
            // The group caption is reset only while the advanced panel is hidden.
            if (!panelAdvansed.Visible)
            {
                gBoxSel.Text = "Selection";
            }

            if (webBrowser1.Document == null) return;
            if (total)
            {

                webBrowser1.Document.Body.InnerHtml = bodyPrep;
                Application.DoEvents();
                this.AddBodyEventHandler();
            }
            else
            {
                IHTMLDocument2 htmlDoc = webBrowser1.Document.DomDocument as IHTMLDocument2;
                IHTMLElement el = htmlDoc.body;
                el.style.visibility = "visible";
                ReSetColorItem(el);
                foreach (IHTMLElement elem2 in (IHTMLElementCollection)el.all)
                {
                    ReSetColorItem(elem2);
                }
            }
        }

        private void DeSelectAll()
        {
            DeSelectAll(false);
        }

        private void GetCurrentStyle()
        {
            GetCurrentStyle(null);
        }

        private string NextTagName(ref Match m0, out string fullTag)
        {
            // Advances the caller's match in place. When there is no further match, Value is ""
            // and both the name and fullTag come back empty.
            m0 = m0.NextMatch();
            fullTag = m0.Value;
            if (fullTag == "")
            {
                return "";
            }
            string name = GetTagName(fullTag);
            return name;
        }

        #region GetTagName, GetIndex

        int GetIndex(IHTMLElement itm)
        {

            // sourceIndex is the element's position in the document's all collection, the same
            // numbering SelectItem walks with documentWB1.all.
            int wbIndex = itm.sourceIndex;
            return wbIndex;
        }

        #endregion // GetTagName GetIndex

        #region GetOrigTags

        public string[] GetOrigTags(IHTMLElement itm, IHTMLElement itm2, int type)
        {
            // The short overload passes null for both optional arguments and an empty string for
            // the last.
            return GetOrigTags(itm, itm2, type, null, null, "");
        }
        #endregion GetOrigTags

        #endregion
    }
}

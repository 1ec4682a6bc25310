/*
 * Handles the browser form's control events: dynamic highlighting of matches, a shared timer,
 * backlight colour options, navigation, selection mode, aborting work and keeping the context menu
 * in step with the controls. Matches are kept as element indexes in backLightEl with a type per
 * entry in backLightElType. The timer reads those arrays to draw or clear highlights. The same
 * timer also slides the settings panel and flashes the lock button, and timer1Switch chooses which
 * job each tick does. SourceIndexSynchronization shifts every stored index when the body's
 * sourceIndex changes, so indexes taken before a page was prepared again still point at the same
 * elements.
 */
namespace SmartBrowser {
	using Engine.MultiThreading.Common;
	using Engine.MultiThreading.Web;
	using Engine.MultiThreading.Web.Model.Requester;
	using Engine.MultiThreading.WebScraper;
	using Engine.MultiThreading.WebScraper.GUI;
	using Engine.MultiThreading.WebScraper.GUI.Controls;
	using Engine.MultiThreading.WebScraper.GUI.Forms;

	using System;
	using System.Linq;
	using System.ComponentModel;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;

	public partial class BrowserForm : Form {
		/// <summary>
		/// Turning dynamic highlighting on builds a pattern from the editor's start, contains and
		/// end fields and runs the match twice. Preparation runs only when a start pattern exists
		/// and no best begin or end strings are set yet. The timer is switched on in every checked
		/// case.
		/// </summary>
		private void dynamicHl_CheckedChanged(object sender, EventArgs e) {
			if (dynamicHl.Checked) {
				if (WdeStartRegExp != string.Empty && begStrBest == null && endStrBest == null) {
					var customDataEditorForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
					var editor = (RegularExpressionControl)customDataEditorForm.Controls["RegularExpressionControl"];
					string reStr = editor.DataStarts;
					gBoxSel.Enabled = false;
					selectionEnabled.Enabled = false;
					toolStripStatusLabel1.Text = "Preparing of the document...";
					// The wildcard is swapped for the comm1 marker before Regex.Escape, which
					// would otherwise turn it into a literal star. After escaping, the marker
					// becomes the lazy ".*?".
					reStr = FonMatchCalc.FindAndReplaceUnescapedChar(reStr, "*", comm1);
					reStr = Regex.Escape(reStr);
					reStr = FonMatchCalc.UnescapeSpaceSymbols(reStr);
					reStr = reStr.Replace(comm1, ".*?");

					// Unlike the start and end parts, the contains part is not passed through
					// Regex.Escape, so any regex characters in it keep their meaning. A non-empty
					// contains part sets NoTextBeforeDesiredItem and resets the log form.
					string containsStr = editor.DataContains;
					containsStr = FonMatchCalc.FindAndReplaceUnescapedChar(containsStr, "*", comm1);
					containsStr = FonMatchCalc.UnescapeSpaceSymbols(containsStr);
					containsStr = containsStr.Replace(comm1, ".*?");
					if (containsStr != string.Empty) {
						NoTextBeforeDesiredItem = true;
						browserFormLog.InitFormLog();
					}

					string reEnde = editor.DataEnds;
					reEnde = FonMatchCalc.FindAndReplaceUnescapedChar(reEnde, "*", comm1);
					// A bar in the end part is hidden behind comm2 during escaping. It is then
					// restored and the end part is wrapped in parentheses, so the alternation
					// covers only the end. For example, "a|b" becomes "(a|b)".
					reEnde = FonMatchCalc.FindAndReplaceUnescapedChar(reEnde, "|", comm2);
					reEnde = Regex.Escape(reEnde);
					reEnde = FonMatchCalc.UnescapeSpaceSymbols(reEnde);
					reEnde = reEnde.Replace(comm1, ".*?");
					if (reEnde.IndexOf(comm2) >= 0) {
						reEnde = reEnde.Replace(comm2, @"|");
						reEnde = @"(" + reEnde + @")";
					}
					// With an empty start pattern but a remembered one, on the same page (the URLs
					// are compared without trailing slashes), the three strings from the previous
					// run are restored.
					bool flDynMatchColl = string.IsNullOrEmpty(reStr) && !string.IsNullOrEmpty(totalStrMem);
					//restoring old strings
					if (flDynMatchColl & WdeStartUrl.TrimEnd('/') == WdeCurrentUrl.TrimEnd('/')) {
						reEnde = endStr;
						containsStr = ContainsStr;
						reStr = totalStrMem;
					}

					bool isAdvancedSearch = false;
					MSHTML.IHTMLDocument2 doc;
					MSHTML.IHTMLElement body;
					MSHTML.IHTMLElementCollection all;


					// The first pass runs without textArr. If textArr then holds two non-empty
					// strings, their copies with all whitespace removed go to browserTxt1 and
					// browserTxt2, the strings are remembered, and a second pass runs with
					// textArr.
					string[] res = DynMatchColl(bodyPrep, reStr, containsStr, reEnde, null, ref isAdvancedSearch);
					if ((textArr != null) && (textArr.Length > 1) && (!string.IsNullOrEmpty(textArr[0])) && (!string.IsNullOrEmpty(textArr[1]))) {
						isAdvancedSearch = true;
						browserTxt1 = Regex.Replace(textArr[0], @"\s", "");
						browserTxt2 = Regex.Replace(textArr[1], @"\s", "");

						doc = webBrowser1.Document.DomDocument as MSHTML.IHTMLDocument2;
						body = doc.body;
						if (body == null) {
							return;
						}

						totalStrMem = reStr;
						ContainsStr = containsStr;
						endStr = reEnde;

						SetBeginAndEndsWith(reStr, false);

						SetWithBegEnd();

						brTxt1 = true;
						brTxt2 = true;
						res = DynMatchColl(bodyPrep, reStr, ContainsStr, reEnde, textArr, ref isAdvancedSearch);
						// Four ticks of highlighting follow, then the timer unchecks dynamicHl
						// (see timer1_Tick).
						timer1Ticks = 4;
						trigger = false;

						all = (MSHTML.IHTMLElementCollection)body.all;
						// In advanced search, the first two entries of backLightEl become the two
						// reference elements, and their sourceIndex values are kept in parentIndex
						// and parent2Index.
						if (isAdvancedSearch && (all.length > 1)) {
							parentElement = (MSHTML.IHTMLElement)all.item(backLightEl[0], backLightEl[0]);
							parentIndex = parentElement.sourceIndex;
							parentElement2 = (MSHTML.IHTMLElement)all.item(backLightEl[1], backLightEl[1]);
							parent2Index = parentElement2.sourceIndex;

							controlPanel1.Enabled = true;
						}
					}
					gBoxSel.Enabled = true;
					toolStripStatusLabel1.Text = "Done";
				}

				timer1.Enabled = true;
			}
			else {
				// Unchecking sets trigger and runs one tick by hand before stopping the timer. The
				// panel is re-enabled only if there are matches.
				trigger = true;
				timer1_Tick(null, null);
				timer1.Enabled = false;
				if (backLightEl.Length > 0) {
					controlPanel1.Enabled = true;
				}
			}

			if ((chBoxAdvSearch != null) && chBoxAdvSearch.Checked && (countBest > 1))
				button1.Text = "Advanced search";
		}

		/// <summary>
		/// Dispatches on timer1Switch: 0 draws or clears highlights, 1 and 2 slide the settings
		/// panel in or out, and 3 flashes the lock button. Exceptions are swallowed, so a tick on a
		/// page that is not ready does nothing.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e) {
			if (CustomDataEditorForm.ExitProc) {
				return;
			}
			try {
				switch (timer1Switch) {
					case 0:
						MSHTML.IHTMLDocument2 doc = webBrowser1.Document.DomDocument as MSHTML.IHTMLDocument2;
						MSHTML.IHTMLElement body = doc.body;
						if (body == null) {
							return;
						}
						MSHTML.IHTMLElementCollection all = (MSHTML.IHTMLElementCollection)body.all;
						// Without a collection or a match list, dynamic highlighting is switched
						// off completely.
						if (all == null || backLightEl == null) {
							{ dynamicHl.Checked = false; timer1.Enabled = false; }
							return;
						}
						// A positive timer1Ticks counts down once per highlight pass, and a
						// negative value leaves highlighting running with no limit. Starting from
						// 4, the passes leave 3, 2, 1 and 0. The fifth tick sees 0, sets -1 and
						// unchecks dynamicHl, whose handler stops the timer.
						if (timer1Ticks == 0) {
							timer1Ticks--; dynamicHl.Checked = false;
							return;
						}
						if (timer1Ticks > 0) timer1Ticks--;

						Trigger();
						// Each match is drawn with its own type as the style. If an element can no
						// longer be found, the rest of the pass is skipped.
						for (int i = 0; i < backLightEl.Length; i++) {
							var el = Convert.ToInt32(backLightElType[i]);
							MSHTML.IHTMLElement elem = (MSHTML.IHTMLElement)all.item(backLightEl[i], backLightEl[i]);
							if (elem == null) {
								return;
							}

							if (trigger) {
								DeSelectItem(elem);
							}
							else {
								SelectItem(elem, el, false);
							}
						}
						break;
					case 1:
						// The panel moves down 10 px per tick. Starting at -35 it goes -25, -15,
						// -5, 5, and is then clamped to 0. The timer stops only when dynamic
						// highlighting does not also need it.
						panelSettings.Top += 10;
						if (panelSettings.Top > 0) {
							timer1Switch = 0;
							if (!dynamicHl.Checked) {
								timer1.Enabled = false;
							}
							panelSettings.Top = 0;
						}
						break;
					case 2:
						// The panel moves up until it is fully above the view, then is clamped to
						// minus its height.
						panelSettings.Top -= 10;
						if (panelSettings.Top < -panelSettings.Height) {
							if (!dynamicHl.Checked) {
								timer1.Enabled = false;
							}
							timer1Switch = 0; panelSettings.Top = -panelSettings.Height;
						}
						break;
					case 3:
						// The flash ends when the count reaches 0 from a positive start, or when
						// it reaches -5 from 0 or below. Starting at 0, it runs -1 to -5, then
						// resets to -1. On every tick, selectionEnabled.Enabled is flipped, and
						// the lock image and status colour follow trigger as left by Trigger().
						timer1Ticks--;
						if (timer1Ticks == 0) {
							timer1Switch = 0;
							if (!dynamicHl.Checked) {
								timer1.Enabled = false;
							}
							trigger = false;
						}
						else if (timer1Ticks <= -5 ) {
							timer1Switch = 0;	timer1Ticks = -1;
							trigger = false;
							if (!dynamicHl.Checked) {
								timer1.Enabled = false;
							}
						}
						Trigger();
						if (!trigger) {
							navigLock.Image = Engine.MultiThreading.WebScraper.GUI.Properties.Resources.add_keyBackLight;
							navigLock.BackgroundImage = Engine.MultiThreading.WebScraper.GUI.Properties.Resources.ButtonDownHover;
							toolStripStatusLabel1.ForeColor = Color.Red;
							selectionEnabled.Enabled = !selectionEnabled.Enabled;
						}
						else {
							navigLock.Image = Engine.MultiThreading.WebScraper.GUI.Properties.Resources.add_key;
							navigLock.BackgroundImage = Engine.MultiThreading.WebScraper.GUI.Properties.Resources.ButtonDown;
							toolStripStatusLabel1.ForeColor = Color.Black;
							selectionEnabled.Enabled = !selectionEnabled.Enabled;
							navigLock.Refresh();
						}
						break;
				}
			}
			catch (Exception) {
			}
		}

		private void cBoxLightBackLight_CheckedChanged(object sender, EventArgs e) {
			// The light and dark boxes always hold opposite values. Setting a CheckBox to its
			// current value raises no event, so the two handlers stop after one round. Only the
			// light handler recolours, and it runs when either box is toggled.
			cBoxDarkBackLight.Checked = !cBoxLightBackLight.Checked;

			try {
				PanelColorChange(null);
			}
			catch (Exception) {
			}
		}

		private void cBoxDarkBackLight_CheckedChanged(object sender, EventArgs e) {
			cBoxLightBackLight.Checked = !cBoxDarkBackLight.Checked;
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e) {
			// This box turns tooltips on or off for both this form and the log form, and enables
			// or disables groupBox4.
			if (checkBox1.Checked) {
				groupBox4.Enabled = true;
				toolTip1.Active = true;

				browserFormLog.toolTip1.Active = true;
			}
			else {
				groupBox4.Enabled = false;
				toolTip1.Active = false;
				browserFormLog.toolTip1.Active = false;
			}
		}

		/// <summary>
		/// Any running work is aborted first. Closing by the user only hides this form and the log,
		/// saves settings and brings the editor back. Closes for other reasons go ahead.
		/// </summary>
		private void BrowserForm_FormClosing(object sender, FormClosingEventArgs e) {
			abortProc_Click(null, null);
			advCbCheckAllItems.Checked = false;

			if (e.CloseReason == CloseReason.UserClosing) {
				e.Cancel = true;
				Hide(); browserFormLog.Hide();

				SaveSettings();

				var customDataEditorForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
				if (customDataEditorForm != null) {
					customDataEditorForm.Activate();
				}
			}
		}

		private void butGo_MouseEnter(object sender, EventArgs e) {
			flExitButGo_MouseEnter = false;
		}

		/// <summary>
		/// Press and hold: waits 600 ms while still pumping messages. It navigates only if the
		/// pointer has not left the button in that time, because MouseLeave sets
		/// flExitButGo_MouseEnter and MouseEnter clears it.
		/// </summary>
		private void butGo_MouseDown(object sender, MouseEventArgs e) {
			butGoPressDateTime = DateTime.Now;
			var dtNow = DateTime.Now;
			var dtAfter = dtNow.AddMilliseconds(600);
			while (dtAfter > DateTime.Now) {
				Application.DoEvents();
			}
			if (!flExitButGo_MouseEnter) {
				butGo_Click(0, null);
			}
		}

		/// <summary>
		/// In training mode, a right click on an empty or fully selected address box checks the
		/// clipboard. If it holds a URL not yet in the history, a tooltip suggests holding the Go
		/// button to open it.
		/// </summary>
		private void comboBox1_MouseDown(object sender, MouseEventArgs e) {
			if (trainingMode.Checked && trainingMode.Enabled) {
				if (e.Button == MouseButtons.Right) {
					if (comboBox1.Text == string.Empty || comboBox1.Text == comboBox1.SelectedText) {
						var clipStr = GetUrlFromClipboard();
						if (clipStr != string.Empty && !comboBox1.Items.Contains(clipStr)) {
							clipStr = InsertRN(clipStr);
							ToolTipShow(butGo.Owner, "The clipboard contains new URL", "To follow new Url to\r\n" + Environment.NewLine + clipStr + "\r\n" + Environment.NewLine + "hold this button for a moment");
						}
					}
				}
			}
		}

		private void comboBox1_TextChanged(object sender, EventArgs e) {
			var textComboBox = comboBox1.Text;
			// Any edit of the address puts the Go icon back. butGo_Paint turns this key into the
			// "Go" menu caption.
			butGo.ImageKey = "Resultset-Next.gif";
		}

		private void comboBox1_KeyDown(object sender, KeyEventArgs e) {
			// Enter navigates to the typed address.
			if (e.KeyValue == 13) {
				butGo_Click(comboBox1, null);
				return;
			}

			// Ctrl+V shows the same clipboard hint as a right click. The coordinates passed do not
			// matter, because the handler reads only the button.
			if (e.Control && e.KeyValue == 86)                     //    https://ru.wikipedia.org/wiki/Список_виртуальных_клавиш_Windows
				comboBox1_MouseDown(null, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 1));

			if (e.Control && e.KeyValue == 17) {          //    https://ru.wikipedia.org/wiki/Список_виртуальных_клавиш_Windows     
				comboBox1.SelectAll();
			}
		}

		private void butGo_MouseLeave(object sender, EventArgs e) {
			flExitButGo_MouseEnter = true;
		}

		/// <summary>
		/// If showing the current log form throws, a new one is made and its handlers are wired
		/// again. Removing the closing handler before adding it keeps it from being attached twice.
		/// </summary>
		public void showLogs_Click(object sender, EventArgs e) {
			try {
				browserFormLog.Owner = this;
				browserFormLog.Show(); browserFormLog.Activate();
			}
			catch (Exception) {
				browserFormLog = new BrowserLogForm();
				browserFormLog.FormClosing -= form_FormClosing;
				browserFormLog.FormClosing += form_FormClosing;
				browserFormLog.webBrowserLog.Document.MouseDown += browserFormLog.Document_MouseDown;
				browserFormLog.Owner = this;
				browserFormLog.Show(); browserFormLog.Activate();
			}
			browserFormLog.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// A manual colour pick is ignored while automatic colour is on. The backlight colours are
		/// applied again only when the pick actually changed the colour.
		/// </summary>
		private void middleColorLight_Click(object sender, EventArgs e) {
			if (chBautoDetermineLight.Checked) {
				return;
			}

			var currBackColor = middleColorLight.BackColor;
			PanelColorChange(middleColorLight);
			if (currBackColor != middleColorLight.BackColor) {
				ColorManager.MiddleLightColor = middleColorLight.BackColor;
				SetBacklightColors();
			}
		}

		private void middleColorDark_Click(object sender, EventArgs e) {
			if (chBautoDetermineDark.Checked) { return; }
			PanelColorChange(middleColorDark);
		}

		/// <summary>
		/// The setting is saved on every change, but colours are worked out only when automatic
		/// mode is turned on. The middle colour is the middle tone of the two light panels, and the
		/// subitem colour is a tinge of 30 from it. Both are pushed to ColorManager only if one of
		/// them changed.
		/// </summary>
		private void chBautoDetermineLight_CheckedChanged(object sender, EventArgs e) {
			Engine.MultiThreading.WebScraper.GUI.Properties.Settings.Default.ChBautoDetermineLight = chBautoDetermineLight.Checked;

			if (!chBautoDetermineLight.Checked) {
				return;
			}

			Color prevMiddleColorLight = middleColorLight.BackColor;
			Color prevSubItemsLightColor = subItemsLightColor.BackColor;

			middleColorLight.BackColor = ColorManager.MiddleToneColor(lightColorPanel.BackColor, lightAltColorPanel.BackColor);
			subItemsLightColor.BackColor = ColorManager.TingeColor(middleColorLight.BackColor, 30);

			if (prevMiddleColorLight != middleColorLight.BackColor || prevSubItemsLightColor != subItemsLightColor.BackColor) {
				ColorManager.MiddleLightColor = middleColorLight.BackColor;
				ColorManager.subItemsLightColor = subItemsLightColor.BackColor;
				SetBacklightColors();
			}
		}

		private void chBautoDetermineDark_CheckedChanged(object sender, EventArgs e) {
			Engine.MultiThreading.WebScraper.GUI.Properties.Settings.Default.ChBautoDetermineDark = chBautoDetermineDark.Checked;

			if (!chBautoDetermineDark.Checked) {
				return;
			}

			// The dark middle colour is the middle tone of the two dark panels. Nothing else is
			// updated here.
			middleColorDark.BackColor = ColorManager.MiddleToneColor(darkColorPanel.BackColor, darkAltColorPanel.BackColor);
		}

		private void chbLantern_CheckedChanged(object sender, EventArgs e) {
			// The backlight box is mirrored to chbLantern2. Turning it off removes the highlight
			// left on tempElem1. Turning it on excludes precise selection, locks navigation and
			// forgets the tracked elements.
			chbLantern2.Checked = chbLantern.Checked;
			if (!chbLantern.Checked) {
				DeSelectItem(tempElem1, "0");
				chbLantern.BackColor = gBoxNavig.BackColor;
			}
			else {
				lockLantern = false;
				chbLantern.BackColor = Color.LightGray;
				chbPreciseSelection.Checked = false;
				navigLock.Checked = true;
				{
					tempElem2 = null; tempElem1 = null;
				}
				noLantern = 0;
			}
		}

		/// <summary>
		/// Opens the help page in the system's default browser.
		/// </summary>
		private void btnHelp_Click(object sender, EventArgs e) { 
			EngineUtils.OpenUrlInDefaultBrowser("http://www.helpdesk.example/help.htm", false);
		}

		private void selectionEnabled_CheckedChanged(object sender, EventArgs e) {
			// Turning selection on sets up the browser for selection, replaces the browser's own
			// context menu, locks navigation and prepares the current document again. Turning it
			// off restores default browsing, then reloads the address in the box.
			if (selectionEnabled.Checked) {
				abortProc.Enabled = true;
				webBrowser1.Init();

				gBoxSel.Enabled = true;

				webBrowser1.IsWebBrowserContextMenuEnabled = false;
				navigLock.Enabled = true;
				navigLock.Checked = true;
				wdeHtml_TextChanged();
			}
			else {
				webBrowser1.InitDefault();
				webBrowser1.IsWebBrowserContextMenuEnabled = true;
				Wb1ReadyStateComplete();
				navigLock.Checked = false;
				gBoxSel.Enabled = false;
				gBoxNavig.Enabled = true;
				webBrowser1.Navigate(HTTPUtils.CreateUri(comboBox1.Text));
			}

			// Whenever the page ends up locked, any background regex work is aborted; a failure to
			// abort is ignored.
			if (navigLock.Checked) {
				try {
					FonMatchCalc.FonRegEx.Abort();
				}
				catch (Exception) {
				}
			}
		}

		private void chbNoContainer_CheckedChanged(object sender, EventArgs e) {
			// Precise selection is mirrored to the second box and saved. It excludes both
			// backlight boxes, and turning it off forgets the two stored elements.
			chbPreciseSelection2.Checked = chbPreciseSelection.Checked;
			Engine.MultiThreading.WebScraper.GUI.Properties.Settings.Default.chbNoContainerChecked = chbPreciseSelection.Checked;

			if (chbPreciseSelection.Checked) {
				chbLantern.Checked = false;
				chbLantern2.Checked = false;
				navigLock.Checked = true;
			}
			else {
				parentElement11 = null;
				parentElement22 = null;
			}
		}

		private void toolStripStatusLabel1_TextChanged(object sender, EventArgs e) {
			// The status text "Done" acts as the signal that work has finished. It re-enables
			// abort and selection and empties the progress bar.
			if (toolStripStatusLabel1.Text == "Done") {
				abortProc.Enabled = true; selectionEnabled.Enabled = true;
				try {
					toolStripProgressBar1.Style = ProgressBarStyle.Blocks;
					toolStripProgressBar1.Value = 0;
				}
				catch (Exception) {
				}
			}
		}

		private void abortProc_Click(object sender, EventArgs e) {
			// While the selection group is enabled, a loading page is stopped through the Go
			// button, since the "pics.png" key is the Stop state in butGo_Paint. While the group
			// is disabled, as during dynamicHl's preparation, a locked page has its background
			// regex aborted and an unlocked page has its navigation stopped.
			advCbCheckAllItems.Checked = false;
			if (gBoxSel.Enabled) {
				if (butGo.ImageKey == "pics.png") {
					butGo.PerformClick();
				}
				try {
					toolStripProgressBar1.Value = 0;
				}
				catch (Exception) {
				}
			}
			else {
				if (navigLock.Checked) {
					try {
						FonMatchCalc.FonRegEx.Abort();
					}
					catch (Exception) {
					}
					abortProc.Enabled = false;
				}
				else webBrowser1.Stop();

				selectionEnabled.Enabled = true;
				try {
					toolStripProgressBar1.Value = 0;
				}
				catch (Exception) {
				}
			}
		}

		private void wdeHtml_TextChanged() {
			// Nothing happens unless selection mode is on. With HTML present, the page is prepared
			// only once the document is complete, and a Stop icon turns into Refresh. With no
			// HTML, the address in the box is loaded.
			if (!selectionEnabled.Checked) 				//Only CheckedChanged
				return;

			if (wdeHtml != "") {
				if (!documentComplete) {
					return;
				}
				navigLock.Enabled = true;
				try {
					webBrowser1.Stop();
					DocumentPrepare();
					if (butGo.ImageKey == "pics.png") {
						butGo.ImageKey = "refresh2.gif";
						webBrowser1.Stop();
					}
				}
				catch (Exception) { }
			}
			else {
				WdeToSmartBrowserUrl(comboBox1.Text);
			}
		}

		private void toolTip1_Popup(object sender, PopupEventArgs e) {
			// Owner-drawn tooltips are cancelled here, so the default popup is not shown.
			if (toolTip1.OwnerDraw) {
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Применить выделенное без оптимизации!!!
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ApplyNoOptim_Click(object sender, EventArgs e) {
			// After SetWithBegEnd, the stored unoptimized begin, contains and end parts become
			// current and are pasted into the editor. Then this form and the log are hidden.
			SetWithBegEnd();
			EndsWith = endsWithNoOptim;
			ContainsStr = containsNoOptim;
			BeginWith = beginWithNoOptim;
			RegularExpressionControlDataPaste(beginWithNoOptim, containsNoOptim, endsWithNoOptim);
			gBoxSel.Enabled = true;
			selectionEnabled.Enabled = true;
			Visible = false;
			browserFormLog.Visible = false;
		}

		private void trainingMode_CheckedChanged(object sender, EventArgs e) {
			showTimeTrainingMode.Enabled = trainingMode.Checked;
		}

		private void statusStrip1_SizeChanged(object sender, EventArgs e) {
			{
				// The status label leaves 139 px free. The abort button is placed over the status
				// strip, just after the progress bar and the label.
				toolStripStatusLabel1.Width = statusStrip1.Width - 139;

				abortProc.BringToFront();
				abortProc.Top = statusStrip1.Top + 3;
				abortProc.Left = toolStripProgressBar1.Width + toolStripStatusLabel1.Width + 2;
			}
		}
		
		private void butGo_Paint(object sender, PaintEventArgs e) {
			// The icon key sets both the extra picture and the menu caption. The Next icon gives
			// "Go", "pics.png" gives "Stop", and any other key gives "Refresh". The picture is
			// hidden only for the Refresh and Next icons.
			switch (butGo.ImageKey) {
				case "refresh2.gif":
				case "Resultset-Next.gif":
					pictureBox1.Visible = false;
					break;
				default:
					pictureBox1.Visible = true;
					break;
			}
			if (butGo.ImageKey == "Resultset-Next.gif") {
				goOrStopOrRefreshToolStripMenuItem.Text = "Go";
			}
			else if (butGo.ImageKey == "pics.png") {
				goOrStopOrRefreshToolStripMenuItem.Text = "Stop";
			}
			else {
				goOrStopOrRefreshToolStripMenuItem.Text = "Refresh";
			}
		}

		private void chbBroom_CheckedChanged(object sender, EventArgs e) {
			isEnabledControlPanel1 = controlPanel1.Enabled;
			MSHTML.IHTMLDocument2 doc = webBrowser1.Document.DomDocument as MSHTML.IHTMLDocument2;
			MSHTML.IHTMLElement body = doc.body;
			// A value of -1 means no body index has been recorded yet, so the first call records
			// one.
			if (bodySourceIndex == -1) {
				bodySourceIndex = body.sourceIndex;
			}
			// Unchecking reloads the page, unless flRefresh is set because an address change is
			// already loading a page.
			if (!chbBroom.Checked) {
				if (flRefresh) {
					return;
				}
				controlPanel1.Enabled = false;
				butGo_Click(butGo, null);
			}
			else {
				// Checking clears the selection, unlocks the page and reloads it, with chbBroom as
				// the sender. It then polls up to 100 times at 200 ms each, about 20 s, for
				// loading to finish. After that it locks and prepares the page, restores the
				// address text and the control panel state, and shows the Refresh icon.
				isEnabledControlPanel1 = controlPanel1.Enabled;
				controlPanel1.Enabled = false;
				deSel_Click(null, null);

				var tmp = comboBox1.Text;

				navigLock.Checked = false;

				flRefresh = true;
				butGo_Click(chbBroom, e);

				int tries = 100;
				do {
					Thread.Sleep(200);
					Application.DoEvents();
				} while (webBrowser1.ReadyState != WebBrowserReadyState.Complete && --tries > 0);

				navigLock.Checked = true;
				DocumentPrepare();
				comboBox1.Text = tmp;
				butGo.ImageKey = "refresh2.gif";
				controlPanel1.Enabled = isEnabledControlPanel1;
			}
		}

		/// <summary>
		/// The stored indexes are shifted by the change in the body's sourceIndex. For example, if
		/// the body was at 10 and is now at 7, the difference is 3, and a stored 25 becomes 22. A
		/// recorded body index of 0 counts as unknown, so nothing is shifted in that case. The new
		/// body index is always recorded at the end.
		/// </summary>
		private void SourceIndexSynchronization() {
			MSHTML.IHTMLDocument2 doc = webBrowser1.Document.DomDocument as MSHTML.IHTMLDocument2;
			MSHTML.IHTMLElement body = doc.body;
			var dSrcIndex = bodySourceIndex - body.sourceIndex;
			if (bodySourceIndex != 0 && dSrcIndex != 0) {
				if (subItemsIntAll != null) {
					for (int i = 0; i < subItemsIntAll.Count; i++) {
						subItemsIntAll[i] -= dSrcIndex;
					}
				}

				if (subItemsInt != null) {
					for (int i = 0; i < subItemsInt.Count; i++) {
						subItemsInt[i] -= dSrcIndex;
					}
				}

				if (backLightEl != null) {
					for (int i = 0; i < backLightEl.Length; i++) {
						backLightSourceIndex[i] -= dSrcIndex;
					}
				}
				if (SubItemsSourceIndex != null) {
					for (int i = 0; i < SubItemsSourceIndex.Count; i++) {
						int[] intArr = SubItemsSourceIndex[i];
						for (int j = 0; j < intArr.Length; j++) {
							intArr[j] -= dSrcIndex;
						}
					}
				}

				if (commonParentIndex != null) {
					for (int i = 0; i < commonParentIndex.Count; i++) {
						commonParentIndex[i] -= dSrcIndex;
					}
				}
			}
			bodySourceIndex = body.sourceIndex;
		}

		private void keepBrowsingHistory_CheckedChanged(object sender, EventArgs e) {
			gBoxKeepHistory.Enabled = keepBrowsingHistory.Checked;
		}

		private void clearBrowsHistory_Click(object sender, EventArgs e) {
			// Empties only the address box list.
			comboBox1.Items.Clear();
		}

		private void chBoxAdvSearch_CheckedChanged(object sender, EventArgs e) {
			// Aborts any work, clears all highlights and resets the button caption. The box is
			// kept as the inverse of the editor's IsRemoveHtmlTags. A call from code, with a null
			// sender, reads that flag into the box. A user click writes the box back to the flag.
			abortProc_Click(null, null);
			grBoxAdvSearch.Enabled = chBoxAdvSearch.Checked;

			var customDataEditorForm = (CustomDataEditorForm)Application.OpenForms["CustomDataEditorForm"];
			var editor = (RegularExpressionControl)customDataEditorForm.Controls["RegularExpressionControl"];
			DeSelectAll(); button1.Text = "1-st item to select";
			imageSearch = chBoxAdvSearch.Checked;
			if (sender == null)
				chBoxAdvSearch.Checked = !editor.IsRemoveHtmlTags;
			else
				editor.IsRemoveHtmlTags = !chBoxAdvSearch.Checked;

			if (chBoxAdvSearch.Checked) {
				imageSearch = chBoxAdvSearch.Checked;
			}

			// Leaving advanced search clears NoTextBeforeDesiredItem and resets the log form.
			if (!imageSearch) {
				NoTextBeforeDesiredItem = false;
				browserFormLog.InitFormLog();
			}
		}

		private void chBoxFindIimage_CheckedChanged(object sender, EventArgs e) {
			// If the advanced panel is in item mode, its button is clicked first. Then the
			// advanced search box is synced from the editor.
			if (panelAdvansed.Visible && advancedSelectionTarget.ImageKey == "35.ico") {
				//hide button
				advancedSelectionTarget.PerformClick();
			}
			chBoxAdvSearch_CheckedChanged(null, null);
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
			// Loads the chosen address, except when broom mode is on and the page is blank.
			if (!chbBroom.Checked || webBrowser1.Document.Url.AbsoluteUri != "about:blank") {
				butGo_Click(comboBox1, e);
			}
		}

		private void comboBox1_SelectionChangeCommitted(object sender, EventArgs e) {
			// flRefresh makes the broom handler return early when it is unchecked, so it does not
			// start a reload of its own.
			flRefresh = true;
			chbBroom.Checked = false;
		}

		/// <summary>
		/// Copies the enabled and checked states of the form's controls onto the menu items. It
		/// also caches the status text for the copy URL command and picks captions by mode. It is
		/// also called with null arguments when button1 changes. Errors are swallowed, so a page
		/// with no document leaves the remaining items as they were.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e) {
			try {
				goBackToolStripMenuItem.Enabled = butBack.Enabled;
				goForwardToolStripMenuItem.Enabled = butForw.Enabled;
				goOrStopOrRefreshToolStripMenuItem.Enabled = butGo.Enabled;
				MSHTML.IHTMLDocument2 doc = webBrowser1.Document.DomDocument as MSHTML.IHTMLDocument2;
				MSHTML.IHTMLSelectionObject selection = doc.selection;
				copyToolStripMenuItem.Enabled = (selection.type != "None");
				copyURLToolStripMenuItem.Enabled = webBrowser1.StatusText.StartsWith("http://");
				webBrowser1StatusText = webBrowser1.StatusText;
				disableSelectionToolStripMenuItem.Enabled = selectionEnabled.Enabled;
				unlockTheCurrentPageToolStripMenuItem.Enabled = navigLock.Enabled;
				if (navigLock.Checked) {
					unlockTheCurrentPageToolStripMenuItem.Text = "Unlock the current page";
				}
				else {
					unlockTheCurrentPageToolStripMenuItem.Text = "Lock the current page";
				}
				backlightInformationContainerToolStripMenuItem.Enabled = chbLantern.Enabled;
				backlightInformationContainerToolStripMenuItem.Checked = chbLantern.Checked;
				preciseSelectionToolStripMenuItem.Enabled = chbPreciseSelection.Enabled;
				preciseSelectionToolStripMenuItem.Checked = chbPreciseSelection.Checked;
				removeAllUnnecessaryToolStripMenuItem.Enabled = chbBroom.Enabled;
				removeAllUnnecessaryToolStripMenuItem.Checked = chbBroom.Checked;

				if (panelAdvansed.Visible) {
					// In advanced mode, the select item follows nUpDAutoSelectedItemCount when the
					// second backlight is on, and otherwise follows whether any text is selected.
					// The "35.ico" icon then overrides this with "Select this item" and always
					// enables it. The deselect caption is taken from the target button's tooltip.
					if (chbLantern2.Checked) {
						stItemToSelectToolStripMenuItem.Enabled = nUpDAutoSelectedItemCount.Enabled;
					}
					else {
						stItemToSelectToolStripMenuItem.Enabled = selection.type != "None";
					}
					deselectToolStripMenuItem.Enabled = autoSelectedItemTarget.Enabled;

					if (advancedSelectionTarget.ImageKey == "35.ico")
					{
						stItemToSelectToolStripMenuItem.Text = "Select this item";
						stItemToSelectToolStripMenuItem.Enabled = true;
					}
					else {
						stItemToSelectToolStripMenuItem.Text = "Select this subitem(s)";
					}

					string quantity = toolTip1.GetToolTip(autoSelectedItemTarget);
					deselectToolStripMenuItem.Text = quantity;
					deselectToolStripMenuItem.Enabled = autoSelectedItemTarget.Enabled;
				}
				else {
					stItemToSelectToolStripMenuItem.Enabled = button1.Enabled;
					stItemToSelectToolStripMenuItem.Text = button1.Text;
					deselectToolStripMenuItem.Text = "Deselect";
					deselectToolStripMenuItem.Enabled = deSel.Enabled;
				}
				chooseMoreToolStripMenuItem.Enabled = greaterBut.Enabled;
				limitTheChoiceToolStripMenuItem.Enabled = lessBut.Enabled;
				optimizeaRegularExpressionAndApplyToolStripMenuItem.Enabled = equalBut.Enabled;
				applyARegularExpressionWithoutOptimizationToolStripMenuItem.Enabled = applyNoOptim.Enabled;
				dynamicHltoolStripMenuItem.Enabled = dynamicHl.Enabled & !panelAdvansed.Visible;
				dynamicHltoolStripMenuItem.Checked = dynamicHl.Checked;
				if (browserFormLog.Visible) {
					showLogToolStripMenuItem.Text = "Hide log";
				}
				else {
					showLogToolStripMenuItem.Text = "Show log";
				}
				if (toolsCb.Checked) {
					ShowSettingsToolStripMenuItem.Text = "Hide settings";
				}
				else {
					ShowSettingsToolStripMenuItem.Text = "Show settings";
				}
			}
			catch (Exception) {
			}
		}

		private void button1_EnabledChanged(object sender, EventArgs e) {
			// Besides refreshing the menu, enabling button1 puts the control panel back to the
			// state saved in isEnabledControlPanel1.
			contextMenuStrip1_Opening(null, null);
			if (button1.Enabled) {
				controlPanel1.Enabled = isEnabledControlPanel1;
			}
		}

		private void selectAllToolStripMenuItem_Click(object sender, EventArgs e) {
			MSHTML.IHTMLDocument2 doc = (MSHTML.IHTMLDocument2)webBrowser1.Document.DomDocument;
			// Runs the document's SelectAll command, which selects the whole page.
			doc.execCommand("SelectAll", false, null);
		}

		private void goBackToolStripMenuItem_Click(object sender, EventArgs e) {
			butBack.PerformClick();
		}

		private void goForwardToolStripMenuItem_Click(object sender, EventArgs e) {
			butForw.PerformClick();
		}

		private void goOrStopOrRefreshToolStripMenuItem_Click(object sender, EventArgs e) {
			butGo.PerformClick();
		}
	}
}

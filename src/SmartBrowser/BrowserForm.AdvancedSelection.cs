using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using MSHTML;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Engine.MultiThreading.WebScraper.GUI;
using Engine.MultiThreading.WebScraper.GUI.Controls;
using Engine.MultiThreading.WebScraper;

namespace SmartBrowser
{
	public partial class BrowserForm : Form
	{
		/// <summary>
		/// Advanced element selection
		/// </summary>
		private void advancedSelectionTarget_Click(object sender, EventArgs e)
		{
			// Blocks other selection handlers until this one finishes. It is cleared on the early
			// return of a re-run and at the end unless "check all items" is on; in that case
			// whatever runs next has to release it.
			lockLantern = true;
			advancedSelectionTarget.Enabled = false;

			try
			{
				IHTMLDocument2 htmlBodyDoc = webBrowser1.Document.DomDocument as IHTMLDocument2;
				IHTMLElement BodyElement = htmlBodyDoc.body;

				// The button toggles between two modes by its ImageKey. With "33.ico" and a direct
				// click (sender null or the button), it returns to choosing a row. With "35.ico"
				// and sender equal to 1, it reapplies the mode. Every other combination, including
				// a boxed int other than 1, falls to the else branch and runs the full
				// isolate-and-detect pass.
				if (advancedSelectionTarget.ImageKey == "33.ico" && (sender == null || sender == advancedSelectionTarget) || advancedSelectionTarget.ImageKey == "35.ico" && (sender != null && sender.Equals(1)))
				{
					nUpDBackLightItemCount.Enabled = true;
					nUpDAutoSelectedItemCount.Enabled = false;
					autoSelectedItemTarget.Enabled = false;
					nUpDAllItemCount.Enabled = false;

					// Clears all highlights before the row spinner is reactivated, so the next
					// row's highlight is not mixed with subitem marks from the last pass.
					DeSelectAll(true);//DeSelect all elements.
					nUpDBackLightitemCount_ValueChanged(null, null);

					nUpDBackLightItemCount.Focus();

					advancedSelectionTarget.ImageKey = "35.ico";
					toolTip1.SetToolTip((Control)advancedSelectionTarget, "Select this item");

					// The subitem edit form is kept when every item is being checked, because that
					// run still needs it.
					if (!advCbCheckAllItems.Checked && SubItemsEditForm != null)
					{
						SubItemsEditForm.Dispose();
						SubItemsEditForm = null;
					}
					// Undoes the hidden body set by the isolate branch. Child elements marked
					// "WDE-Pro" = 4 keep their own hidden visibility here.
					BodyElement.style.visibility = "visible";
				}
				else
				{
					if (advCbCheckAllItems.Checked)
					{
						advCbCheckAllItems.Enabled = false;
					}
					nUpDBackLightItemCount.Enabled = false;
					advancedSelectionTarget.Focus();

					// The collection is taken before FindItems runs and before anything is hidden.
					// The loop below goes over this same set of elements.
					IHTMLElementCollection IHTMLEleCol0 = (IHTMLElementCollection)BodyElement.all;
					//Find all the rows
					advSearchItms = FindItems((int)nUpDBackLightItemCount.Value - 1);

					// Hiding the body alone does not hide children that set their own visibility,
					// so each element is also hidden one by one below.
					BodyElement.style.visibility = "hidden";

					int t;
					IHTMLElement IH_Ele;
					//Find all hidden rows
					foreach (IHTMLElement IHEle0 in IHTMLEleCol0)
					{
						IH_Ele = IHEle0;
						// Any element with a non-empty "WDE-Pro" value is skipped. That includes
						// elements already hidden by an earlier pass, so their saved oldCssText is
						// never overwritten with the hidden state.
						string value0 = IH_Ele.getAttribute("WDE-Pro", 0).ToString();
						// STYLE and LINK elements are left alone, since they render nothing and
						// are not part of the item.
						if (!string.IsNullOrEmpty(value0) || IH_Ele.tagName == "STYLE" || IH_Ele.tagName == "LINK")
						{
							continue;
						}

						string styleCssText = IH_Ele.style.cssText;
						if (!string.IsNullOrEmpty(styleCssText))
						{
							// Saves the inline style so it can be restored later. The literal
							// "null" marks an element that had no inline style, which keeps it
							// apart from an attribute that was never set.
							IH_Ele.setAttribute("oldCssText", styleCssText, 0);
						}
						else
						{
							IH_Ele.setAttribute("oldCssText", "null", 0);
						}
						// Marks the element as hidden by this pass ("4"). The same attribute with
						// "3" is used for subitem highlights, which the description search tests
						// for.
						IH_Ele.setAttribute("WDE-Pro", "4", 0);

						//Hide all elements
						IH_Ele.style.visibility = "hidden";
					}

					// t is the index into the log copy's element collection. It starts at 3, and
					// that offset has to stay in step with the order of elements in the log
					// document.
					t = 3;	
					for (int y = 0; y < advSearchItms.Length; y++)
					{
						// Each row's highlight is removed first, so that highlight styling is not
						// what the font copy or the later style comparisons see.
						DeSelectItem(advSearchItms[y]);

						IHTMLElementCollection IHTMLEleCol1 = (IHTMLElementCollection)advSearchItms[y].all;

						// Only when a single row is isolated does it copy font styles from the
						// edited log copy. It pairs elements by position, so the log copy must
						// have the same element order, shifted by t.
						if (chbBroom2.Checked)
						{
							////Mark as bold that was modifed in the log memory with broom in Model window
							if (advSearchItms.Length == 1)
							{
								IHTMLDocument3 webBrowserLogHtmTDoc = browserFormLog.webBrowserLog.Document.DomDocument as IHTMLDocument3;
								IHTMLElement webBrowserLogHtmTObjEle = webBrowserLogHtmTDoc.getElementById("WDE-Pro_" + (nUpDBackLightItemCount.Value - 1).ToString());

								IHTMLElementCollection WebBrowserLogCol = (IHTMLElementCollection)webBrowserLogHtmTObjEle.all;
								for (int x = 0; x < IHTMLEleCol1.length; x++)
								{
									IHTMLElement Ele = (IHTMLElement)IHTMLEleCol1.item(x, x);
									IHTMLElement2 WebBrowserLogEle = (IHTMLElement2)WebBrowserLogCol.item(t, t);
									IHTMLElement Ele2 = WebBrowserLogEle as IHTMLElement;
									IHTMLCurrentStyle currentStyle = WebBrowserLogEle.currentStyle;
									
									Ele.style.fontWeight = (currentStyle.fontWeight).ToString();
									Ele.style.fontSize = currentStyle.fontSize;
									Ele.style.textDecoration = currentStyle.textDecoration;
									Ele.style.fontStyle = currentStyle.fontStyle;
									Ele.style.fontFamily = currentStyle.fontFamily;
									Ele.style.fontVariant = currentStyle.fontVariant;
									Ele.style.textTransform = currentStyle.textTransform;
									Ele.style.color = currentStyle.color;
									t++;
								}
							}
						}
					}
					
					//Make visible everything that we need to make visible
					IHTMLElement ParentElement1 = advSearchItms[0];
					for (int y = 0; y < advSearchItms.Length; y++)
					{
						// A FORM row also needs its parent made visible. This only tests the first
						// row, and the test is repeated for every row.
						if (ParentElement1.tagName == "FORM")
						{
							ParentElement1.parentElement.style.visibility = "visible";
						}

						advSearchItms[y].style.visibility = "visible";
					}
					try
					{
						// Walks up to HEAD and makes every ancestor visible, since a hidden
						// ancestor would hide the row. When parentElement returns null, the
						// currentStyle access throws before the null check runs, and the empty
						// catch ends the walk.
						do
						{
							ParentElement1 = ParentElement1.parentElement;
							IHTMLElement2 ParentElement2 = (IHTMLElement2)ParentElement1;
							IHTMLCurrentStyle currentStyle = ParentElement2.currentStyle;

							if (ParentElement1 == null)
							{
								break;
							}
							ParentElement1.style.visibility = "visible";
						} while (ParentElement1.tagName != "HEAD");
					}
					catch (Exception)
					{
						//Continue ... 
					}
					#region sender.Equals(1) 
					// This is a re-run for another row: the visibility is reapplied, and the saved
					// subitems are rebuilt without running detection again.
					if (sender != null && sender.Equals(1))
					{
						ScrollIntoViewPlus(advSearchItms[0], true);
						
						if (nUpDAutoSelectedItemCount.Enabled)
						{
							IHTMLElementCollection IHTMLEleCol2 = htmlBodyDoc.all;
							// These are the comparisons we need to perform in order to do the reconciliation.
							for (int x = 0; x < SubItemsSourceIndex.Count; x++)
							{
								int[] Arrs = SubItemsSourceIndex[x];
								IHTMLElement[] IHEleArr = new IHTMLElement[0];
								int y;
								for (y = 0; y < Arrs.Length; y++)
								{
									IHTMLElement Ele = (IHTMLElement)IHTMLEleCol2.item(Arrs[y], Arrs[y]);
									Array.Resize<IHTMLElement>(ref IHEleArr, IHEleArr.Length + 1);
									IHEleArr[IHEleArr.Length - 1] = Ele;
								}
								SubItems.RemoveAt(x);
								SubItems.Insert(x, IHEleArr);
							}
							nUpDAutoSelectedItemCount_ValueChanged(null, null);
						}
						else
						{
							nUpDAllItemCount_ValueChanged(null, null);
						}
						advancedSelectionTarget.Enabled = true;
						autoSelectedItemTarget.Enabled = true;
						lockLantern = false;
						return;
					}
					#endregion

					// Slots are fixed by index: 0 name, 1 image, 2 price, 3 old price, 4
					// description. Empty slots are removed only at the end, so every index below
					// relies on this five-item layout.
					SubItems = new List<IHTMLElement[]> { null, null, null, null, null };
					SubItemsNames = new List<string> { "", "", "", "", "" };
					subItemsInt = new List<int>();
					subItemsIntAll = new List<int>();

					#region Find ITEMS

					//============= BEGIN GROUPING ===================
					#region OBJECT NAME
					//This string needed for comparison
					string StrNameSource = "";
					
					// Make the next code to perform the necessary comparisons. The comparison loop is arranged so that you 
					// begin comparing from the last element where the mouse clicked (e.g. parentElement) then you go the 
					// farthest element that has names from the original set, and from there you go to the deepest element 
					// that starts in a closing HTML tag, e.g. </xxxxx. These comparisons I planned to do only over valid 
					// elements (e.g. element.innerText != “”), that is to avoid running all over the place unnecesarily.
					//=> <xxxx>xxxx  List
					//<=> </xxxxx>     Set
					if (commonParentIndex == null)
					{
						// Cached across calls. Its first entry is the lowest sourceIndex the
						// old-price context walk may climb to.
						commonParentIndex = GetcommonParentIndex(parentElement, parentElement2);
					}

					for (int x = 0; x < advSearchItms.Length; x++)
					{
						//Find the name variant for comparison
						IHTMLElementCollection IHEleCol3Name = (IHTMLElementCollection)advSearchItms[x].all;
						// Collects the sourceIndex of every descendant of every row, last to
						// first. The list is reversed later, so nUpDAllItemCount counts in
						// document order.
						for (int y = IHEleCol3Name.length - 1; y >= 0; y--)
						{
							IHTMLElement Ele = (IHTMLElement)IHEleCol3Name.item(y, y);
							subItemsIntAll.Add(Ele.sourceIndex);
						}

						// Rows with no visible text are skipped, so a name is never looked for in
						// them.
						if (string.IsNullOrEmpty(advSearchItms[x].innerText))
						{
							continue;
						}
						else if (string.IsNullOrEmpty(advSearchItms[x].innerText.Trim()))
						{
							continue;
						}

						//Find the image
						for (int x2 = 0; x2 < advSearchItms.Length; x2++)
						{
							IHTMLElement2 advSearchItem2_0 = (IHTMLElement2)advSearchItms[x2];
							IHTMLElementCollection ImgCollection = advSearchItem2_0.getElementsByTagName("IMG");
							foreach (IHTMLImgElement Img in ImgCollection)
							{
								int StrImgWidthHeight = Img.width * Img.height;
								if (StrImgWidthHeight >= 2000)
								{
									// Once a name is set, no later image may replace it.
									if (SubItemsNames[0] != "")
									{
										//Do not overwrite object name found by alt
										break;
									}

									string StrImgAlt = Img.alt;
									if (!string.IsNullOrEmpty(StrImgAlt))
									{
										StrImgAlt = StrImgAlt.Trim();
									}
									else
									{
										continue;
									}

									// Strips whitespace and every non-word character, so "Red
									// Shoe, 42" becomes "RedShoe42" and compares equal to text
									// laid out in other ways.
									string StrImgAlt2 = Regex.Replace(StrImgAlt, @"[\s\W]", "");
									if (string.IsNullOrEmpty(StrImgAlt2))
									{
										continue;
									}

									IHTMLElement2 Img2 = (IHTMLElement2)Img;
									IHTMLElement IHEle = (IHTMLElement)Img2;
									int sourceIndex = IHEle.sourceIndex;
									if (!IHTMLElementVisibility(IHEle, advSearchItms[0].sourceIndex))
									{
										continue;
									}

									// The image is saved as soon as its alt passes the checks,
									// even if no matching name is found for it.
									SubItems[1] = new IHTMLElement[] { (IHTMLElement)Img };
									
									IHTMLElementCollection IHEleCol3 = (IHTMLElementCollection)advSearchItms[x].all;
									IHTMLElement[] NameIHEleArr = new IHTMLElement[0];

									//In this loop from this to the top (from an outside to interior) compare with a metadata 
									//of the image. Priority <nobr>|<div>
									for (int y = IHEleCol3.length - 1; y >= 0; y--)
									{
										IHTMLElement Ele = (IHTMLElement)IHEleCol3.item(y, y);
										if (string.IsNullOrEmpty(Ele.innerText))
										{
											continue;
										}

										string StrTitle = "";
										try
										{
											StrTitle = (Ele.getAttribute("title", 0)).ToString();
										}
										catch (Exception)
										{
											//Continue ...
										}

										string StrName2 = Ele.innerText;
										//Testing comparison
										if (string.IsNullOrEmpty(StrName2))
										{
											continue;
										}

										StrName2 = StrName2.Trim();
										if (string.IsNullOrEmpty(StrName2))
										{
											continue;
										}

										if (!string.IsNullOrEmpty(StrTitle) && StrImgAlt == StrTitle)
										{
											SubItems[0] = new IHTMLElement[] { Ele };

											SubItemsNames[0] = "Object name";
											SubItemsNames[1] = "Object image";
											break;
										}

										StrName2 = Regex.Replace(StrName2, @"[\s\W]", "");
										if (string.IsNullOrEmpty(StrName2))
										{
											continue;
										}

										if (StrName2 == StrImgAlt2)
										{
											SubItems[0] = new IHTMLElement[] { Ele };

											SubItemsNames[0] = "Object name";
											SubItemsNames[1] = "Object image";
											break;
										}

										//Learn - It's the name
										if ((StrName2 + StrNameSource) == StrImgAlt2)
										{
											Array.Resize<IHTMLElement>(ref NameIHEleArr, NameIHEleArr.Length + 1);
											NameIHEleArr[NameIHEleArr.Length - 1] = Ele;

											SubItems[0] = NameIHEleArr;

											SubItemsNames[0] = "Object name";
											SubItemsNames[1] = "Object image";
											break;
										}
										else if (StrImgAlt2.ToLower().EndsWith(StrName2.ToLower()))
										{
											// A suffix match that is no longer than the one before
											// resets what has been gathered, so the pieces must
											// keep growing in length.
											if (StrName2.Length > StrNameSource.Length)
											{
												StrNameSource = StrName2;
												Array.Resize<IHTMLElement>(ref NameIHEleArr, NameIHEleArr.Length + 1);
												NameIHEleArr[NameIHEleArr.Length - 1] = Ele;
											}
											else
											{
												StrNameSource = "";
												Array.Resize<IHTMLElement>(ref NameIHEleArr, 0);
											}
										}
										else if (StrNameSource != "" && StrNameSource.Length > 10)
										{
											//You can't find the rest -exit.
											SubItems[0] = NameIHEleArr;

											SubItemsNames[0] = "Object name";
											SubItemsNames[1] = "Object image";
											break;
										}
									}
									//Finished learning
								}
							}
						}
					}

					#region Recity
					// If the image was found but nothing matched its alt, slot names are set
					// anyway. A name slot labelled "Object name" with a null element is then
					// dropped at the end.
					if (SubItems[1] != null && !SubItemsNames.Contains("Object name"))
					{
						SubItemsNames[0] = "Object name";
					}
					if (SubItems[1] != null && !SubItemsNames.Contains("Object image"))
					{
						SubItemsNames[1] = "Object image";
					}
					#endregion

					//Look for a larger image, in this particular case the image is not selected since it completely fails the filter.
					int NewImgWidthHeight = 0;
					// The fallback runs only when the alt match found no name. It picks the
					// largest image by area and drops it if that area is under 2000.
					if (SubItems[0] == null)
					{
						IHTMLElement IHE = null;
						for (int x = 0; x < advSearchItms.Length; x++)
						{
							IHTMLElement2 advSearchItem2_0 = (IHTMLElement2)advSearchItms[x];
							IHTMLElementCollection ImgCollection = advSearchItem2_0.getElementsByTagName("IMG");
							foreach (IHTMLImgElement Img in ImgCollection)
							{
								int NewImgWidthHeight2 = Img.width * Img.height;
								if (NewImgWidthHeight2 > NewImgWidthHeight)
								{
									NewImgWidthHeight = NewImgWidthHeight2;

									IHE = (IHTMLElement)Img;

									SubItems[1] = new IHTMLElement[] { IHE };
									SubItemsNames[1] = "Object image";
								}
							}
						}
						//Shoving the first element of its own
						if (NewImgWidthHeight < 2000)
						{
							SubItems[1] = null;
							SubItemsNames[1] = "";
						}
						//An alternative condition, priority <H1> 
						for (int x = 0; x < advSearchItms.Length; x++)
						{
							IHTMLElementCollection IHEleCol2 = (IHTMLElementCollection)advSearchItms[x].all;

							//If we have other options for a <H1>
							if (SubItems[0] != null)
							{
								break;
							}

							if (IHEleCol2.length == 0)
							{
								IH_Ele = advSearchItms[x];

								//The record inside tag of <H1>
								int MinVarHead = 7;
								// A row with no children is searched for H1 to H6. H1 stops the
								// search right away, and otherwise the highest heading level wins.
								for (int y = 1; y < 7; y++)
								{
									IHTMLElement2 IH_Ele2 = (IHTMLElement2)IH_Ele;
									IHTMLElementCollection IHEleColHead1 = IH_Ele2.getElementsByTagName("H" + y.ToString());
									IHTMLElement Ele = (IHTMLElement)IHEleColHead1.item(0, 0);
									if (Ele != null)
									{
										if (MinVarHead > y)
										{
											MinVarHead = y;
											SubItems[0] = new IHTMLElement[] { Ele };
											SubItemsNames[0] = "Object name";
										}
										if (y == 1)
										{
											break;
										}
									}
								}
							}
							else
							{
								//Place the first of his kind
								for (int y = 0; y < IHEleCol2.length; y++)
								{
									IH_Ele = (IHTMLElement)IHEleCol2.item(y, y);

									//Though exit - the record inside of tag <H1> the lowest
									int MinVarHead = 1;
									for (; MinVarHead < 7; MinVarHead++)
									{
										IHTMLElement2 IH_Ele2 = (IHTMLElement2)IH_Ele;
										IHTMLElementCollection IHEleColHead1 = IH_Ele2.getElementsByTagName("H" + MinVarHead.ToString());
										IHTMLElement Ele = (IHTMLElement)IHEleColHead1.item(0, 0);
										if (Ele != null)
										{
											SubItems[0] = new IHTMLElement[] { Ele };
											SubItemsNames[0] = "Object name";
											break;
										}
									}
								}
							}

						}

						//If we can not find all tags <H1>
						if (SubItems[0] == null)
						{
							int StyleValue1 = 0;
							for (int x = 0; x < advSearchItms.Length; x++)
							{
								IHTMLElementCollection IHEleCol3 = (IHTMLElementCollection)advSearchItms[x].all;

								//If there is no nested element
								if (IHEleCol3.length == 0)
								{
									IH_Ele = advSearchItms[x];

									//The record inside tag of <H1>
									for (int y = 1; y < 7; y++)
									{
										IHTMLElement2 IH_Ele2 = (IHTMLElement2)IH_Ele;
										IHTMLElementCollection IHEleColHead1 = IH_Ele2.getElementsByTagName("H" + y.ToString());
										IHTMLElement Ele = (IHTMLElement)IHEleColHead1.item(0, 0);
										if (Ele != null)
										{
											SubItems[0] = new IHTMLElement[] { Ele };
											SubItemsNames[0] = "Object name";
											break;
										}
									}
									if (string.IsNullOrEmpty(IH_Ele.innerText) || IH_Ele.innerText.Length > 100)
									{
										continue;
									}
									//Comparison of formatting styles
									StyleCompare(ref StyleValue1, IH_Ele, 0);
									continue;
								}

								//Otherwise we look in other places
								for (int y = 0; y < IHEleCol3.length; y++)
								{
									IH_Ele = (IHTMLElement)IHEleCol3.item(y, y);

									//The record inside tag of <H1>
									for (int y2 = 1; y2 < 7; y2++)
									{
										IHTMLElement2 IH_Ele2 = (IHTMLElement2)IH_Ele;
										IHTMLElementCollection IHEleColHead1 = IH_Ele2.getElementsByTagName("H" + y2.ToString());
										IHTMLElement Ele = (IHTMLElement)IHEleColHead1.item(0, 0);
										if (Ele != null)
										{
											SubItems[0] = new IHTMLElement[] { Ele };
											SubItemsNames[0] = "Object name";
											break;
										}
									}
									if (string.IsNullOrEmpty(IH_Ele.innerText) || IH_Ele.innerText.Length > 100)
									{
										continue;
									}
									//Comparison of formatting styles
									StyleCompare(ref StyleValue1, IH_Ele, 0);
								}

							}

						}
					}

					#endregion
					#region FIND AND COMPARE PRICE TAG

					//Just in case, in other circumstances ...
					IHTMLElement[] arrIHElePrice = new IHTMLElement[0];
					IHTMLElement[] arrIHElePrice2 = new IHTMLElement[0];

					// rowText is the text of the current row. It is used for the page-level match
					// count and for the sale and old-price patterns.
					string rowText = GetBrowserText(ItemsHtmlArr[(int)nUpDBackLightItemCount.Value - 1], false);
					for (int x = 0; x < advSearchItms.Length; x++)
					{
						//Look for them in one of our models
						///For some reason, there are elements that do not have InnerText to txt='\s*[\w$?:<>&;-]+\s*(\$|pln|zł|usd|euro|€|£|гр[н]\.)?\s*[\d\., ']+\s*(руб\.|USD|EUR)?$'
						///defined string below, which is added to the additional property " InnerText"; 
						///`null` is an element that is not in our model, but we are able to get a standard property InnerHTML. In case 
						///is stopped, remove the property from the source code HTML . If InnerHTML does not have one of the regimental 
						///labels , so again is stopped. This implementation time guarantees a 100% isolation item ad. dramatically improves 
						///sampling speed. In case ?title="voice" in this function does not take into account InnerText, and look in InnerHTML
						///hardware whose title is not absolute value for our model - an attribute lies in own style.CssText.
						IHTMLElementCollection IHEleCol3 = (IHTMLElementCollection)advSearchItms[x].all;

						//If there is no nested element
						if (IHEleCol3.length == 0)
						{
							//If we've already found a complete label
							if (SubItems[2] != null)
							{
								// VerPrice is expected to fill SubItems[2] once it has a complete
								// price label. That ends the search across all rows.
								break;
							}
							//We are looking for them
							///For some reason, there are elements that do not have InnerText to txt='\s*[\w$?:<>&;-]+\s*(\$|pln|zł|usd|euro|€|£|гр[н]\.)?\s*[\d\., ']+\s*(руб\.|USD|EUR)?$'
							///defined string below, which is added to the additional property " InnerText"; 
							///`null` is an element that is not in our model, but we are able to get a standard property InnerHTML. In case 
							///is stopped, remove the property from the source code HTML . If InnerHTML does not have one of the regimental 
							///labels , so again is stopped. This implementation time guarantees a 100% isolation item ad. dramatically improves 
							///sampling speed. In case ?title="voice" in this function does not take into account InnerText, and look in InnerHTML
							///hardware whose title is not absolute value for our model - an attribute lies in own style.CssText.
							VerPrice(advSearchItms[x], ref arrIHElePrice, ref arrIHElePrice2, rowText);
							continue;
						}

						for (int y = IHEleCol3.length - 1; y >= 0; y--)
						{
							//If we've already found a complete label
							if (SubItems[2] != null)
							{
								break;
							}
							//We are looking for them
							///For some reason, there are elements that do not have InnerText to txt='\s*[\w$?:<>&;-]+\s*(\$|pln|zł|usd|euro|€|£|гр[н]\.)?\s*[\d\., ']+\s*(руб\.|USD|EUR)?$'
							///defined string below, which is added to the additional property " InnerText"; 
							///`null` is an element that is not in our model, but we are able to get a standard property InnerHTML. In case 
							///is stopped, remove the property from the source code HTML . If InnerHTML does not have one of the regimental 
							///labels , so again is stopped. This implementation time guarantees a 100% isolation item ad. dramatically improves 
							///sampling speed. In case ?title="voice" in this function does not take into account InnerText, and look in InnerHTML
							///hardware whose title is not absolute value for our model - an attribute lies in own style.CssText.
							IH_Ele = (IHTMLElement)IHEleCol3.item(y, y);
							VerPrice(IH_Ele, ref arrIHElePrice, ref arrIHElePrice2, rowText);
						}

						#region Removing Count
						// Removes the temporary "WDE-Pro_Price" marks VerPrice sets, so they do
						// not show up in later outerHTML tests or runs.
						foreach (IHTMLElement Ele in IHEleCol3)
						{
							Ele.removeAttribute("WDE-Pro_Price", 0);
						}
						#endregion

					}
					//Comparison of logical-grammatical
					if (arrIHElePrice2.Length > 0 && SubItems[2] == null && arrIHElePrice.Length == 0)
					{
						MatchCollection MatchColl = System.Text.RegularExpressions.Regex.Matches(rowText, "(([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1}\\s*[\\d\\., ']+)|([\\d\\., ']+\\s*([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1})", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
						// In order for this search to be valid, its result must exceed 1 result. This is to prevent 
						// a large number of other subitems from being selected by mistake because only one price 
						// is on the page.
						if (MatchColl.Count > 1)
						{
							IHTMLElement2 PriceEle2 = (IHTMLElement2)arrIHElePrice2[0];
							IHTMLCurrentStyle currentStyle = PriceEle2.currentStyle;

							//Turn on comparator
							int StyleValue1 = System.Convert.ToInt32((currentStyle.fontWeight).ToString());//Get the price of the properties
							for (int y = 0; y < advSearchItms.Length; y++)
							{
								IHTMLElementCollection IHEleCol3 = (IHTMLElementCollection)advSearchItms[y].all;
								//Remove item for comparison
								if (advSearchItms[y] == arrIHElePrice2[0])
								{
									continue;
								}

								//If there is no nested element
								if (IHEleCol3.length == 0)
								{
									if (string.IsNullOrEmpty(advSearchItms[y].innerText))
									{
										continue;
									}

									//Comparison of logical-grammatical
									Match MatchCo = System.Text.RegularExpressions.Regex.Match(advSearchItms[y].innerText, "(([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1}\\s*[\\d\\.,']+)", RegexOptions.IgnoreCase);
									//In the Latin label, the number has the rest-the penny
									if (!MatchCo.Success)
									{
										MatchCo = System.Text.RegularExpressions.Regex.Match(advSearchItms[y].innerText, "([\\d\\.,']+\\s*([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1})", RegexOptions.IgnoreCase);
									}
									if (!MatchCo.Success)
									{
										continue;
									}
									//Comparison of formatting styles
									StyleCompare(ref StyleValue1, advSearchItms[y], 1);
								}

								for (int x = IHEleCol3.length - 1; x >= 0; x--)
								{
									IHTMLElement Ele = (IHTMLElement)IHEleCol3.item(x, x);
									if (string.IsNullOrEmpty(Ele.innerText))
									{
										continue;
									}

									//Remove element that is used for comparison
									if (Ele == arrIHElePrice2[0])
									{
										continue;
									}
									//Comparison of logical-grammatical
									Match MatchCo = System.Text.RegularExpressions.Regex.Match(Ele.innerText, "(([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1}\\s*[\\d\\.,']+)", RegexOptions.IgnoreCase);
									//In the Latin label, the number has the rest-penny
									if (!MatchCo.Success)
									{
										MatchCo = System.Text.RegularExpressions.Regex.Match(Ele.innerText, "([\\d\\.,']+\\s*([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1})", RegexOptions.IgnoreCase);
									}
									if (MatchCo.Success)
									{
										//Comparison of formatting styles
										StyleCompare(ref StyleValue1, Ele, 1);
									}
								}

								#region Removing Count
								foreach (IHTMLElement Ele in IHEleCol3)
								{
									Ele.removeAttribute("WDE-Pro_Price", 0);
								}
								#endregion

								// arrIHElePrice takes SubItems[2] after each row. If StyleCompare
								// set nothing, it keeps its empty array.
								arrIHElePrice = SubItems[2] ?? arrIHElePrice;
							}
						}

					}
					//Select
					if (arrIHElePrice.Length == 1)
					{
						SubItems[2] = arrIHElePrice;
						SubItemsNames[2] = "Price";
					}
					else if (arrIHElePrice.Length > 1 && SubItems[3] == null)
					{
						IHTMLElement[] PriceNewArr = null;
						for (int x = 0; x < arrIHElePrice.Length; x++)
						{
							IHTMLElement Ele = arrIHElePrice[x];

							//The looking for a price tag
							///For some reason, there are elements that do not have InnerText to txt='\s*[\w$?:<>&;-]+\s*(\$|pln|zł|usd|euro|€|£|гр[н]\.)?\s*[\d\.,]+\s*(руб\.|USD|EUR)?$'
							///defined string below, which is added to the additional property " InnerText"; 
							///`null` is an element that is not in our model, but we are able to get a standard property InnerHTML. In case 
							///is stopped, remove the property from the source code HTML . If InnerHTML does not have one of the regimental 
							///labels , so again is stopped.
							///This implementation time guarantees a 100% isolation item ad. dramatically improves sampling speed.
							Match MatchPrice = System.Text.RegularExpressions.Regex.Match(Ele.innerText, "([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1} ?[\\d\\., ']+|[\\d\\., ']+ ?([\\s^]price\\s*:?\\s*|[\\s^]ab\\s*:?\\s*[\\s^]|was\\s*:?\\s*)?(\\$|[\\s^]pln|[\\s^]zł|[\\s^]usd|[\\s^]euro?|¥|¢|€|Ђ|ђ|£|гр[н][\\.\\s]?|uah){1}", RegexOptions.IgnoreCase);
							string MatchPriceValue = MatchPrice.Value.Trim();
							// The matched price is escaped so its dots and currency signs match as
							// literal text in the context patterns. The escaped spaces are turned
							// back, so spacing can still match.
							MatchPriceValue = Regex.Escape(MatchPriceValue);
							MatchPriceValue = FonMatchCalc.UnescapeSpaceSymbols(MatchPriceValue);

							Match MatchOldPrice2;
							string MatchOldPrice2Value;

							//Price tag
							Match MatchOldPrice1 = Regex.Match(Ele.innerText.Trim(), @"[\w\s:-]+" + MatchPriceValue + @"|" + MatchPriceValue + @"[\w\s:-]+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
							IH_Ele = Ele;
							// Climbs the parents until some word text sits next to the price, but
							// stops at commonParentIndex[0], so it never leaves the shared
							// container.
							while (!MatchOldPrice1.Success && IH_Ele.sourceIndex > commonParentIndex[0])
							{
								IH_Ele = IH_Ele.parentElement;
								MatchOldPrice1 = Regex.Match(IH_Ele.innerText, @"\w\W{,3}\s*[\w\s:-]+" + MatchPriceValue + @"|" + MatchPriceValue + @"\w\W{,3}\s*[\w\s:-]+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
							}

							//Words on sale if any
							MatchOldPrice2 = Regex.Match(rowText, sale + MatchPriceValue + @"|" + MatchPriceValue + @"\s*sale( ?-? ?(off)|(out))?", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
							MatchOldPrice2Value = MatchOldPrice2.Value.Trim();

							IHTMLElement[] NewArr = new IHTMLElement[] { Ele };
							if (MatchOldPrice2.Success)
							{
								if (SubItems[2] != null)
								{
									SubItems[3] = SubItems[2];
									SubItemsNames[3] = "Old price";
								}
								SubItems[2] = NewArr;
								SubItemsNames[2] = "Price";
							}
							else
							{
								MatchOldPrice2 = Regex.Match(rowText, priceExpr + MatchPriceValue + @"|" + MatchPriceValue + priceExpr, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
								MatchOldPrice2Value = MatchOldPrice2.Value.Trim();
								if (MatchOldPrice2.Success)
								{
									SubItems[3] = NewArr;
									SubItemsNames[3] = "Old price";
								}
							}
							// Stops once both slots are filled. Later candidates are not looked
							// at.
							if (SubItems[2] != null && SubItems[3] != null)
							{
								break;
							}
						}
					}

					//Comparison of formatting styles
					if (arrIHElePrice.Length > 1 && SubItems[2] == null)
					{
						// When no candidate was placed, StyleCompare decides among all of them,
						// starting from -1 for no reference.
						int StyleValue1 = -1;
						foreach (IHTMLElement Ele in arrIHElePrice)
						{
							StyleCompare(ref StyleValue1, Ele, 3);
						}
					}

					//Compare Price(next) and Old price(previous), if not satisfies the condition then remove Old price.
					if (SubItems[2] != null && SubItems[3] != null)
					{
						decimal priceValue = 0;
						decimal oldPriceValue = 0;

						IHTMLElement[] IHEleArr2 = SubItems[2];
						string Str2 = IHEleArr2[0].innerText;
						priceValue = StringToDecimalConvert(Str2);

						IHTMLElement[] IHEleArr3 = SubItems[3];
						string Str3 = IHEleArr3[0].innerText;
						oldPriceValue = StringToDecimalConvert(Str3);

						// An old price must be higher than the price. An equal or lower one, for
						// example 10 against 12, is dropped.
						if (oldPriceValue <= priceValue)
						{
							SubItems[3] = null;
						}
					}
					#endregion
					#region Looking For Description
					if (chBoxFindDescriptions.Checked)
					{
						//Mark as elements of object
						foreach (IHTMLElement[] IHEleArr in SubItems)
						{
							if (IHEleArr == null)
							{
								continue;
							}
							foreach (IHTMLElement Ele in IHEleArr)
							{
								if (Ele != null)
								{
									SelectItem(Ele, 3, false);// 3 is a custom color of the test - 3
								}
							}
						}
						string DescriptionText = "";
						IHTMLElement[] DescriptionIHEleArr = new IHTMLElement[0];
						//Looking for them
						for (int x = 0; x < advSearchItms.Length; x++)
						{
							IHTMLElementCollection IHEleCol3 = (IHTMLElementCollection)advSearchItms[x].all;
							for (int y = 0; y < IHEleCol3.length; y++)
							{
								IHTMLElement Ele = (IHTMLElement)IHEleCol3.item(y, y);
								string Str0 = Ele.innerText;
								if (string.IsNullOrEmpty(Str0))
								{
									continue;
								}

								Str0 = Str0.Trim();
								if (string.IsNullOrEmpty(Str0))
								{
									continue;
								}

								Str0 = Regex.Replace(Str0, @"[\s\W]", "");
								if (string.IsNullOrEmpty(Str0))
								{
									continue;
								}

								//Skip an element that is already marked
								if (Ele.outerHTML.IndexOf("WDE-Pro=\"3\"") >= 0)
								{
									continue;
								}
								//We add the first element of their kind
								if (DescriptionIHEleArr.Length > 0 && DescriptionIHEleArr[DescriptionIHEleArr.Length - 1].parentElement == Ele)
								{
									continue;
								}
								//Test for the impact on longest line
								if (Str0.Length >= DescriptionText.Length)
								{
									if (!IHTMLElementVisibility(Ele, advSearchItms[0].sourceIndex))
									{
										continue;
									}
									//Comparison
									DescriptionText = Str0;
									Array.Resize<IHTMLElement>(ref DescriptionIHEleArr, 1);
									DescriptionIHEleArr[0] = Ele;
								}
							}
						}
						//Remove selection
						foreach (IHTMLElement Ele in advSearchItms)
						{
							DeSelectItem(Ele);
						}
						// It counts as a description only when it is over 50 characters once
						// spaces and punctuation are stripped.
						if (DescriptionText.Length > 50)
						{
							SubItems[4] = DescriptionIHEleArr;
							SubItemsNames[4] = "Descriptions";
						}
					}
					#endregion

					#region Final testing
					// Checkbox filters run last, so an unchecked kind can still guide the others:
					// an unchecked price still makes an old price possible.
					if (!chBoxFindOldPrice.Checked)
					{
						SubItems[3] = null;
					}
					if (!chBoxFindPrice.Checked)
					{
						SubItems[2] = null;
					}
					if (!chBoxFindIimage.Checked)
					{
						SubItems[1] = null;
					}
					if (!chBoxFindObjectName.Checked)
					{
						SubItems[0] = null;
					}
					#endregion

					#endregion

					//Inverse SubItems
					SubItemsSourceIndex = new List<int[]>();
					// Goes from the end, so RemoveRange does not shift slots that have not been
					// visited yet. Insert(0) keeps SubItemsSourceIndex in the same order as
					// SubItems.
					for (int x = SubItems.Count - 1; x >= 0; x--)
					{
						IHTMLElement[] ArrFullNameTest = SubItems[x];
						//Remove element
						if (ArrFullNameTest == null)
						{
							SubItems.RemoveRange(x, 1);
							SubItemsNames.RemoveRange(x, 1);
							continue;
						}
						IHTMLElement Ele = ArrFullNameTest[0];
						//For backlighting
						subItemsInt.Add(Ele.sourceIndex);
						//For synchronization
						int[] IntArr = new int[0];
						foreach (IHTMLElement SubEle in ArrFullNameTest)
						{
							Array.Resize<int>(ref IntArr, IntArr.Length + 1);
							IntArr[IntArr.Length - 1] = SubEle.sourceIndex;
						}
						SubItemsSourceIndex.Insert(0, IntArr);
					}

					//By default, we select the first element
					nUpDAutoSelectedItemCount.Maximum = SubItems.Count;
					if (SubItems.Count > 0)
					{
						nUpDAutoSelectedItemCount.Value = 1;
						// Passes the sender through, so the handler can tell this call from a
						// spinner change.
						nUpDAutoSelectedItemCount_ValueChanged(sender, null);
					}
					nUpDAutoSelectedItemCount.Enabled = true;

					nUpDAllItemCount.Maximum = subItemsIntAll.Count;
					nUpDAllItemCount.Enabled = true;

					// Both lists were filled in reverse order, and these calls put them back into
					// document and slot order.
					subItemsIntAll.Reverse();
					subItemsInt.Reverse();

					// Keeps the group box caption up to its first colon. If there is no colon,
					// IndexOf returns -1 and the caption becomes empty.
					gBoxSel.Text = gBoxSel.Text.Substring(0, gBoxSel.Text.IndexOf(":") + 1);
					if (SubItems.Count > 0)
					{
						gBoxSel.Text += " selected " + nUpDAutoSelectedItemCount.Value.ToString()
							+ " named subitem (" + SubItemsNames[0]
							+ ") of " + nUpDAutoSelectedItemCount.Maximum.ToString();

						// Slot 0 is the first slot kept, not always the name, since empty slots
						// were removed.
						foreach (IHTMLElement Elem in SubItems[0])
						{
							SelectItem(Elem, 3, false);// 3 is a custom color of the test - 3
						}
					}
					else
					{
						gBoxSel.Text += " selected " + (nUpDAllItemCount.Value).ToString()
							+ " unnamed subitem (" + nUpDAllItemCount.Value.ToString()
							+ ") of all " + nUpDAllItemCount.Maximum.ToString();
						//Independent fix to mismatch color
						nUpDAutoSelectedItemCount.Text = "";
						nUpDAllItemCount.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
						toolTip1.SetToolTip((Control)nUpDAllItemCount, "Number of all subitems");

						autoSelectedItemTarget.ImageKey = "plusBlack.ico";
						toolTip1.SetToolTip((Control)autoSelectedItemTarget, "Add this item to named items");
					}

					advancedSelectionTarget.ImageKey = "33.ico";
					toolTip1.SetToolTip((Control)advancedSelectionTarget, "Select a different item");
					autoSelectedItemTarget.Enabled = true;
				}
			}
			catch (Exception)
			{
				//Continue ...
			}

			// This runs even after an error, so the custom-data control always gets the current
			// row's HTML.
			SearchCustomDataCollectionControl.InputStr = ItemsHtmlArr[(int)nUpDBackLightItemCount.Value - 1];

			if (!advCbCheckAllItems.Checked)
			{
				advancedSelectionTarget.Enabled = true;
				lockLantern = false;
			}
		}
	}
}

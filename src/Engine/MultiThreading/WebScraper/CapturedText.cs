/*
 * Turns a user's text selection in an MSHTML page into a capture record, then finds and marks
 * other elements that look like it. A CapturedText resolves the deepest element holding the
 * selected text, the nearest ancestor text used as context, and that element's inner HTML.
 * GetCommonParent picks a shared ancestor of one or two captures.
 * GetAllSimilarTextInsideOfCommonParent derives an optional regex from the first capture's HTML
 * and hands it to CheckChildren, which walks the ancestor's subtree, rewrites or colours each
 * matching element and collects it. When only one capture was supplied, the first accepted match
 * becomes the second capture through the ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using MSHTML;

namespace Engine.MultiThreading.WebScraper
{
    public class CapturedText
    {
        /// <summary>
        /// Read once when the type is first used, so a later change to the HIGHLIGHT_COLOR entry is
        /// not seen; the value goes as-is to execCommand and to style.backgroundColor.
        /// </summary>
        private static string highlightColor = DEC.Command[DEC.HIGHLIGHT_COLOR];

        /// <summary>
        /// Set only by the range constructor; the other constructor leaves it null, so Mark works
        /// only on captures built from a range.
        /// </summary>
        public IHTMLTxtRange Range { get; private set; }
        public string Text { get; private set; }
        /// <summary>
        /// Letters and digits (see NormalizeText) of the nearest ancestor whose text differs from
        /// Text; empty when no such ancestor exists.
        /// </summary>
        public string TextContext { get; private set; }
        public string Html { get; private set; }
        /// <summary>
        /// Inner HTML of the resolved ParentElement, not of the element passed in;
        /// GetAllSimilarTextInsideOfCommonParent builds its match pattern from it.
        /// </summary>
        public string ParentInnerHtml { get; private set; }
        public IHTMLElement ParentElement { get; private set; }

        public CapturedText(IHTMLTxtRange range)
        {
            this.Range = range;
            Initialize(range.text, range.htmlText, range.parentElement());
        }

        /// <summary>
        /// Used to turn a matched element into a second capture; parentElement may be an ancestor,
        /// since Initialize narrows it to the element holding the text.
        /// </summary>
        public CapturedText(string text, string htmlText, IHTMLElement parentElement)
        {
            Initialize(text, htmlText, parentElement);
        }

        private void Initialize(string text, string htmlText, IHTMLElement parentElement)
        {
            // Trimmed once here; GetContainerElement, SetTextContext and the matching code all
            // compare against this trimmed value. An element with no text gives an empty one.
            this.Text = (text ?? String.Empty).Trim();
            this.Html = htmlText;

            // Pega o elemento pai que contém o mesmo texto que foi selecionado para ele
            this.ParentElement = this.GetContainerElement(parentElement);

            // Must run after ParentElement is resolved, because the ancestor walk starts from it.
            this.SetTextContext();

            this.ParentInnerHtml = this.ParentElement.innerHTML;
        }

        /// <summary>
        /// Pega o elemento que envolve completamente o elemento que estava contendo o texto selecionado. Tipo:
        /// 
        /// Quando o texto encontrado original estava retornado:
        /// <span>teste 1</span>
        /// 
        /// e tentando pegar uma referencia de elemento adicionando o estilo padrão:
        /// <span style='...'>teste</span>
        /// Não foi possivel pois o elemento acabou envolvendo o texto de forma mais profunda do que o elemento original tinha no documento.
        /// Assim, todo o mecanismo de Pattern Matching em cima do elemento retornado aqui tem relação apenas com esse elemento mais profundo, 
        /// mas o código deve retornar o elemento realmente desejado/original.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private IHTMLElement GetContainerElement(IHTMLElement element)
        {
            bool hasChilds;
            // Each pass takes the first child whose innerText contains Text (ordinal,
            // case-sensitive) and resolves it recursively, then moves element there. The do-while
            // then rescans the new element's children and ends on a pass that moves nothing.
            // Example: for <div><p><span>teste 1</span></p></div> with Text "teste" the result is
            // the span. Children with null innerText are skipped.
            if (element.children != null)
            {
                do
                {
                    hasChilds = false;
                    foreach (IHTMLElement child in (IHTMLElementCollection)element.children)
                    {
                        if (child.innerText == null || !child.innerText.Contains(this.Text))
                            continue;

                        IHTMLElement currentParentElement = GetContainerElement(child);

                        if (child.innerText != null)
                        {
                            // Achamos um elemento diferente como pai do texto atual?
                            if (element != currentParentElement)
                            {
                                // Achou elemento pai mais especifico?
                                hasChilds = true;
                                // The break restarts the scan on the new element's children
                                // instead of continuing over the old collection.
                                element = currentParentElement; // avançamos para o parent mais especifico possivel...
                                break;
                            }
                            // Nao achou elemento pai mais especifico, mas o texto dentro de "e" é exatamente o texto apostado em "selectedText1.Text"
                            else if (child.innerText == element.innerText)
                            {
                                element = child;
                                hasChilds = true;
                                break;
                            }
                        }
                    }
                }
                while (hasChilds);
            }

            return element;
        }

        private void SetTextContext()
        {
            // Monta o TextContext recursivamente pegando os innerTexts dos parent elements do elemento que 
            // contém o texto coletado. Assim como é possivel ter dois elementos em níveis diferentes com a
            // mesma formatação (class, style e id), também é possivel estarem no mesmo nivel mas bem distantes.
            // O parent element que sera utilizado para montar o TextContext deve ser o elemento que não possui
            // innerText igual ao Text que sera coletado, no caso...
            this.TextContext = String.Empty;
            // Starts one level above ParentElement and skips ancestors whose innerText is empty
            // or, once trimmed, equals Text, since they add no context. Example: for Text "Price"
            // in <li><b>Price</b></li> inside a <ul> reading "Price Qty", the li is skipped and
            // TextContext becomes "PriceQty".
            IHTMLElement pe = this.ParentElement.parentElement;
            while (pe != null)
            {
                if (!String.IsNullOrEmpty(pe.innerText) && pe.innerText.Trim() != this.Text)
                    break;

                pe = pe.parentElement;
            }

            // When the walk reaches the top without finding other text, TextContext stays empty.
            if (pe != null && !String.IsNullOrEmpty(pe.innerText))
                this.TextContext = NormalizeText(pe.innerText);
        }

        public void Mark()
        {
            // Needs Range; captures built from the string constructor have none.
            this.Range.execCommand("BackColor", true, highlightColor);
        }

        public void UnMark()
        {
        }

        /// <summary>
        /// Returns the nearest shared ancestor of both captures, and through commonParentDeep its
        /// index plus one in text1's ancestor chain, where index 0 is text1's own element. Example:
        /// span(0) in td(1) in tr(2) in table(3); if text2 sits in another td of that tr and the tr
        /// has a null className, the tr is skipped and the table is returned with depth 4. With no
        /// shared ancestor it returns null and depth stays 6.
        /// </summary>
        public static IHTMLElement GetCommonParent(CapturedText selectedText1, CapturedText selectedText2, out int commonParentDeep)
        {
            // Default
            commonParentDeep = 6; // stop in 6 parents above (elementParent.parentElement * 6)

            IHTMLElement commonParent = null;
            List<IHTMLElement> commonParent1ParentElementsContext = new List<IHTMLElement>();

            // Fill with all parents from the first captured text elementParent
            IHTMLElement elementParentContext = selectedText1.ParentElement;
            while (elementParentContext != null)
            {
                // Index 0 is the capture's own element, so a list position equals the number of
                // levels above it.
                commonParent1ParentElementsContext.Add(elementParentContext);
                elementParentContext = elementParentContext.parentElement;
            }

            // Fill with all parents from the second captured text elementParent if it exist
            Dictionary<IHTMLElement, object> commonParent2ParentElementsContext = new Dictionary<IHTMLElement, object>();
            if (selectedText2 != null)
            {
                elementParentContext = selectedText2.ParentElement;
                while (elementParentContext != null)
                {
                    // Only membership matters here, so every value is null.
                    commonParent2ParentElementsContext.Add(elementParentContext, null);
                    elementParentContext = elementParentContext.parentElement;
                }
            }

            // A second capture always contributes at least its own element, so this is false only
            // when selectedText2 is null.
            bool hasTwoSelectedTexts = commonParent2ParentElementsContext.Count > 0;

            // For each parent from the first captured text elementParent...
            if (hasTwoSelectedTexts)
            {
                for (int i = 0; i < commonParent1ParentElementsContext.Count; i++)
                {
                    IHTMLElement context = commonParent1ParentElementsContext[i];

                    // Is this common parent?
                    if (commonParent2ParentElementsContext.ContainsKey(context))
                    {
                        // Exceptions
                        if ((context.tagName == DEC.Command[DEC.HTML_TAG_TR]
                            || context.tagName == DEC.Command[DEC.HTML_TAG_TD])
                            && context.className == null)
                            continue;

                        commonParentDeep = (i + 1);
                        commonParent = context;
                        break;
                    }
                }
            }
            else
            {
                // With one capture, takes the element at index commonParentDeep (six levels up),
                // or the topmost ancestor when the chain is shorter; for example, a chain of 4
                // gives index 3.
                commonParent = commonParent1ParentElementsContext.Count > commonParentDeep ? commonParent1ParentElementsContext[commonParentDeep] : commonParent1ParentElementsContext[commonParent1ParentElementsContext.Count - 1];
            }

            return commonParent;
        }

        /// <summary>
        /// Returns the elements under commonParent that resemble text1's container, each one
        /// rewritten or coloured; returns an empty list when commonParent is null. CheckChildren
        /// may fill selectedText2.
        /// </summary>
        public static List<IHTMLElement> GetAllSimilarTextInsideOfCommonParent(IHTMLElement commonParent, CapturedText selectedText1, ref CapturedText selectedText2)
        {
            List<IHTMLElement> result = new List<IHTMLElement>();

            if (commonParent == null)
                return result;

            IHTMLElementCollection children = (IHTMLElementCollection)commonParent.children;

            // Patterns
            Regex pharasedPattern = new Regex("<%PHARASED[0-9]+%>");

            string selectedText1Html = selectedText1.ParentInnerHtml;

            // Visible text of the container, with tags and &nbsp; entities removed.
            string selectedText1HtmlWithoutCaptureText = Regex.Replace(selectedText1Html, @"<[^>]+>|&nbsp;", "");

            // Gets all words between tags occurrences
            if (!selectedText1HtmlWithoutCaptureText.Contains(selectedText1.Text))
            {
                // Each match is a run of text that follows a tag and ends before the next tag or
                // the end of the string. For the first non-blank run found inside Text, the HTML
                // before match.Index, stripped of tags, becomes the visible text that precedes the
                // captured segment.
                MatchCollection mTagsContent = Regex.Matches(selectedText1Html, @"(?<=<[^<>]+>)([^<]*?)(?=<[^<>]+>|\z)");
                foreach (Match tagContentMatch in mTagsContent)
                {
                    if (NormalizeText(tagContentMatch.Value) == String.Empty)
                        continue;

                    int valuePosition = selectedText1.Text.IndexOf(tagContentMatch.Value);
                    if (valuePosition != -1)
                    {
                        selectedText1HtmlWithoutCaptureText = Regex.Replace(selectedText1Html.Substring(0, tagContentMatch.Index), @"<[^>]+>|&nbsp;", "");

                        break;
                    }
                }
            }

            // The visible text is removed from the HTML, and what remains, mostly markup and
            // tokens, becomes the pattern, matched as written, with each token turned into (.*).
            // Empty visible text gives no pattern, and CheckChildren then compares tag paths
            // instead.
            string selectedText1Pattern = !(String.IsNullOrEmpty(selectedText1HtmlWithoutCaptureText)) ? pharasedPattern.Replace(Regex.Escape(selectedText1Html.Replace(selectedText1HtmlWithoutCaptureText, "")), @"(.*)") : String.Empty;

            Regex pattern = !String.IsNullOrEmpty(selectedText1Pattern) ? new Regex(selectedText1Pattern) : null;

            CheckChildren(commonParent, result, children, selectedText1, ref selectedText2, pattern);

            return result;
        }

        private static void CheckChildren(IHTMLElement parent, List<IHTMLElement> result, IHTMLElementCollection children, CapturedText selectedText1, ref CapturedText selectedText2, Regex pattern)
        {
            // Local to each call, so after one failed innerHTML write only the remaining siblings
            // at this level fall back to colouring; nested calls try rewriting again.
            bool applyDefaultStyle = false;
            // True when the two containers have different classes; candidates then need not match
            // text1's class. Computed once per call, so a selectedText2 set during this loop
            // affects only deeper calls.
            bool isAnotherParentElement = selectedText2 != null ? selectedText1.ParentElement.className != selectedText2.ParentElement.className : false;
            // Records whether the pattern matches text1's own HTML at position 0; a failed Match
            // also reports Index 0. A candidate is kept only if its match falls at the start
            // exactly when this is true.
            bool useOtherParent = pattern != null ? pattern.Match(selectedText1.ParentInnerHtml).Index == 0 : true; // variable to get the correct text from "selectedText1HtmlWithoutCaptureText" variable

            foreach (IHTMLElement child in children)
            {
                // Checks if the child element has more children.
                IHTMLElementCollection nestedChildren = (IHTMLElementCollection)child.children;
                bool hasChilds = nestedChildren != null ? nestedChildren.length > 0 : false;

                // A candidate has the same tag as text1's container and the same class unless the
                // captures' classes differ, and it is not either capture's own container.
                bool hasSelectedText = child.tagName == selectedText1.ParentElement.tagName &&
                                       (isAnotherParentElement || (!isAnotherParentElement && child.className == selectedText1.ParentElement.className)) &&
                                       child != selectedText1.ParentElement &&
                                       (selectedText2 == null || (selectedText2 != null && child != selectedText2.ParentElement)); // exceção necessaria para quando ha dois textos que precisam ser updatados e ambos estão como pais no mesmo nivel

                if (hasSelectedText)
                {
                    if (child.innerHTML == null)
                        continue;

                    bool isValidParentElement = false;
                    string textContainerElementClonedOuterHtml = String.Empty;
                    string textContainerElementClonedOuterText = String.Empty;

                    // Special Implementation for "pharased" text patterns. I need this because sometimes the
                    // word has different styles, tags or even is not into the same parent element
                    if (pattern != null)
                    {
                        Match match = pattern.Match(child.innerHTML);
                        // Skips elements with no match, and those whose match position (at the
                        // start or later) differs from text1's, as recorded in useOtherParent.
                        if (!match.Success || (match.Success && ((match.Index == 0 && !useOtherParent) || (match.Index > 0 && useOtherParent))))
                            continue;
                        
                        // Outer HTML and text are saved before innerHTML is rewritten, so a second
                        // capture built below reflects the original content.
                        textContainerElementClonedOuterHtml = child.outerHTML;
                        textContainerElementClonedOuterText = child.outerText;

                        // The matched prefix is kept and the rest, with every match removed, is
                        // wrapped; an empty match wraps the whole inner HTML.
                        child.innerHTML = match.Value != String.Empty ? match.Value + WrapWithResultTag(pattern.Replace(child.innerHTML, "")) : WrapWithResultTag(child.innerHTML);
                        result.Add(child);

                        isValidParentElement = true;
                    }
                    // Verify if the element is in the different place of document
                    else
                    {
                        // Each context is the tag path from the common parent down to the
                        // element's parent; a candidate is kept only when its path equals either
                        // capture's path.
                        string selectedText1Context = GetParentContext(parent, selectedText1.ParentElement);
                        string selectedText2Context = selectedText2 != null ? GetParentContext(parent, selectedText2.ParentElement) : null;
                        string commonParentContext = GetParentContext(parent, child);

                        if (selectedText1Context == commonParentContext || (selectedText2Context != null && selectedText2Context == commonParentContext))
                        {
                            // Special exception for some cases where the text is repeated in another tags who has the same pattern
                            // The word "Lubbock" is at td, but it has others td with the same word in the context... ie:
                            //
                            // <tr>
                            //   <td class="x">
                            //      <p>Lubbock</p>
                            //      <p>
                            //          <font>Lubbock</font> 
                            //      </p>
                            //   </td>
                            //</tr>

                            bool hasDifferentTextAfterClassName = (
                                selectedText1.ParentElement.parentElement.innerText.StartsWith(selectedText1.ParentElement.innerText))
                                 ? false : true;
                            // The text of the container's parent outside the container's own text,
                            // trimmed. It is compared only when the parent's text does not begin
                            // with the container's text.
                            string selectedText1Context2 = hasDifferentTextAfterClassName ?
                             selectedText1.ParentElement.parentElement.innerText.Replace(selectedText1.ParentElement.innerText, "").Trim() : String.Empty;
                            string commonParentContext2 = hasDifferentTextAfterClassName ? (String.IsNullOrEmpty(child.innerText) ?
                                child.parentElement.innerText ?? String.Empty : child.parentElement.innerText.Replace(child.innerText, "")).Trim() : String.Empty;

                            // Skips a candidate when its surrounding text and text1's differ
                            // overall, differ in their first three characters and both end with
                            // '>'. A surrounding text shorter than three characters keeps the
                            // candidate.
                            if (selectedText1Context2.Length > 2 && commonParentContext2.Length > 2 && selectedText1Context2.Substring(0, 3) != commonParentContext2.Substring(0, 3)
                                && (selectedText1Context2.EndsWith(">") && commonParentContext2.EndsWith(">"))
                                && (selectedText1Context2 != commonParentContext2))
                            {
                                continue;
                            }

                            textContainerElementClonedOuterHtml = child.outerHTML;
                            textContainerElementClonedOuterText = child.outerText;

                            if (!applyDefaultStyle)
                            {
                                // When the write throws, this element and every later sibling in
                                // this call are coloured with the highlight colour instead of
                                // rewritten.
                                try { child.innerHTML = WrapWithResultTag(child.innerHTML); } // maybe cannot set innerHTML
                                catch { applyDefaultStyle = true; child.style.backgroundColor = highlightColor; }
                            }
                            else
                                child.style.backgroundColor = highlightColor;

                            result.Add(child);

                            isValidParentElement = true;
                        }
                    }

                    // Only the first accepted element becomes the second capture, built from the
                    // saved outer text and HTML, with its container resolved from that element.
                    // Because selectedText2 is passed by ref, the caller sees it, and later
                    // candidates exclude its container.
                    if (selectedText2 == null && isValidParentElement)
                        selectedText2 = new CapturedText(textContainerElementClonedOuterText, textContainerElementClonedOuterHtml, child);
                }

                // Verifica se precisa aprofundar avaliação dos textos em outros elementos
                if (hasChilds && !IsLightTag(child.innerHTML))
                    CheckChildren(parent, result, nestedChildren, selectedText1, ref selectedText2, pattern);
            }
        }

        /// <summary>
        /// Pega as tags pai de um elemento em relação ao elemento desejado...
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private static string GetParentContext(IHTMLElement parent, IHTMLElement element)
        {
            // Recupera todas as tags pais do elemento selecionado incluso o proprio elemento
            StringBuilder sb = new StringBuilder();
            List<IHTMLElement> parentList = new List<IHTMLElement>();
            // Collects ancestors from the element's parent up to and including parent. If the
            // chain ends at null first, the element is not under parent and an empty string is
            // returned.
            IHTMLElement pe = element.parentElement;
            while (true)
            {
                parentList.Add(pe);
                if (pe == parent || pe == null)
                    break;

                pe = pe.parentElement;
            }
            if (pe == null) // Incluso de acordo com o MSDN: "If no parent element exists, parentElement returns NULL."
                return sb.ToString();

            // Builds the path outermost first as <TAG + first three class characters>, leaving out
            // DIVs whose cssText equals the HTML_D_INLINE entry. Example: with parent TR and an
            // element inside a TD of class "price", the path is "<TR><TDpri>".
            for (int i = (parentList.Count - 1); i >= 0; i--)
            {
                if (parentList[i].tagName == DEC.Command[DEC.HTML_TAG_DIV] && parentList[i].style != null && 
                    parentList[i].style.cssText != null && parentList[i].style.cssText == DEC.Command[DEC.HTML_D_INLINE]) { }
                else
                    sb.AppendFormat("<{0}{1}>", parentList[i].tagName, parentList[i].className != null && parentList[i].className.Length > 3 ? parentList[i].className.Substring(0, 3) : parentList[i].className);
            }

            return sb.ToString();
        }

        private static string WrapWithResultTag(string htmlText)
        {
            // Candidates are marked by wrapping their inner HTML in this xsl:attribute element
            // named data-selection.
            return String.Format("<xsl:attribute name='data-selection'>{0}</xsl:attribute>", htmlText);
        }

        public static bool IsLightTag(string htmlText)
        {
            // CheckChildren does not descend into an element whose inner HTML contains the
            // HTML_D_INLINE entry; null or empty HTML gives false.
            return !String.IsNullOrEmpty(htmlText) && htmlText.Contains(DEC.Command[DEC.HTML_D_INLINE]);
        }

        public static string NormalizeText(string text)
        {
            // Keeps only ASCII letters and digits, so "US$ 1.200,00" becomes "US120000"; used for
            // TextContext and to skip blank text runs.
            return Regex.Replace(Regex.Replace(text, @"[\s\u00A0]+", ""), "[^A-Za-z0-9]+", "").Trim();
        }

    }
}

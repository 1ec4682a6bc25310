/*
 * Lets the user highlight up to two example values in an embedded browser and turns them into two
 * tag patterns, one for the markup before the value and one for the markup after it. Init checks
 * Url and Browser and navigates. OnDocumentCompleted marks the page as freshly loaded, so the next
 * Build reparses RawPageText and the body HTML into tag collections. CaptureFirstSelection and
 * CaptureSecondSelection wrap the current MSHTML selection in a CapturedText and mark it. Build
 * finds each capture's blocks and neighbouring tags, folds both captures' tag lists into their
 * common fuzzy-equal suffix, and renders them through Tag.GetFuzzyTag into a
 * VisualExpressionBuilderResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MSHTML;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Построитель регулярных выражений по выделенному тексту в DOM-элементе
    /// </summary>
    public class VisualExpressionBuilder
    {
        /// <summary>
        /// Коллекция тегов и текстовых блоков
        /// </summary>
        TagCollection tagCollectionHTML = new TagCollection();
        /// <summary>
        /// Filled from RawPageText; Build searches this collection for blocks and tags.
        /// </summary>
        TagCollection tagCollectionText = new TagCollection();

        /// <summary>
        /// ссылка на страницу
        /// </summary>
        public String Url { get; set; }

        /// <summary>
        /// Set when a page finishes loading and cleared by the next Build, so the collections are
        /// reparsed once per load rather than on every Build.
        /// </summary>
        bool _isRenderedVisually = false;
        /// <summary>
        /// Backing field for Browser. The setter moves the DocumentCompleted subscription from the
        /// old control to the new one, so only one control drives this builder.
        /// </summary>
        WebBrowser _webBrowser = null;
         
        /// <summary>
        /// Веб браузер
        /// </summary>
        public WebBrowser Browser
        {
            get
            {
                return _webBrowser;
            }

            set
            {
                if (_webBrowser != null)
                {
                    // Unsubscribing with a new delegate for the same method works, because
                    // delegates compare equal by target and method.
                    _webBrowser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(OnDocumentCompleted);
                }

                _webBrowser = value;

                if (_webBrowser != null)
                {
                    _webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnDocumentCompleted);
                }
            }
        }

        /// <summary>
        /// Тело страницы в формате RAW
        /// </summary>
        public String RawPageText { get; set; }

        /// <summary>
        /// Захваченный пользователем текст для первого выделения
        /// </summary>
        private CapturedText CapturedFirstSelectedText { get; set; }

        /// <summary>
        /// Захваченный пользователем текст для второго выделения
        /// </summary>
        private CapturedText CapturedSecondSelectedText = null;

        /// <summary>
        /// Вытащено ли условие выделения первой области? 
        /// </summary>
        public bool IsCapturedFirstSelectedText
        {
            get
            {
                return CapturedFirstSelectedText != null;
            }
        }

        /// <summary>
        /// Вытащено ли условие выделения второй области? 
        /// </summary>
        public bool IsCapturedSecondSelectedText
        {
            get
            {
                return CapturedSecondSelectedText != null;
            }
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        public void Init()
        {
            // RaiseExceptionFieldOfObjectIsEmpty always throws, so a missing Url or Browser stops
            // Init here.
            if (String.IsNullOrEmpty(Url))
                this.RaiseExceptionFieldOfObjectIsEmpty(FILED_URL);

            if (Browser == null)
                this.RaiseExceptionFieldOfObjectIsEmpty(FILED_BROWSER);

            // Drops and unmarks earlier captures without navigating, because navigation happens
            // below.
            ClearBrowser(false);

            if (Browser.Document != null)
                Browser.Document.Write(Engine.MultiThreading.Web.Model.Requester.HTTPUtils.DEFAULT_HTML_WRITE);

            // Navigation must be enabled here because OnDocumentCompleted turns it off after each
            // load.
            Browser.AllowNavigation = true;
            Browser.Navigate(Engine.MultiThreading.Web.Model.Requester.HTTPUtils.CreateUri(Url), null, null, null);
        }

        /// <summary>
        /// Построить результат по визуальному выделению
        /// </summary>
        /// <returns>Результат визуального выделения</returns>
        public VisualExpressionBuilderResult Build()
        {
            // RawPageText must be set before the first Build after a load, since it is parsed
            // here.
            if (_isRenderedVisually)
            {
                _isRenderedVisually = false;
                tagCollectionText.Fill(this.RawPageText);
                tagCollectionHTML.Fill(_webBrowser.Document.Body.InnerHtml);
            }

            // Возвращаем, между какими тегами лежит блок
            int deepBefore;
            // GetCommonParent fills deepBefore, which is later passed to GetTagsRangeForTextBlocks
            // and clamped there to 3..6.
            IHTMLElement element = CapturedText.GetCommonParent(CapturedFirstSelectedText, CapturedSecondSelectedText, out deepBefore);

            // если не указан второй сценарий, ищем все совпадения в рамках общего родительского элемента
            bool isEmptySecondObject = (CapturedSecondSelectedText == null);
            // The second capture is passed by ref, so this call can supply one. If there was none
            // before and matches were found, the common parent and deepBefore are recomputed with
            // it.
            var list = CapturedText.GetAllSimilarTextInsideOfCommonParent(element, this.CapturedFirstSelectedText, ref this.CapturedSecondSelectedText);
            if (isEmptySecondObject && list.Count > 0)
            {
                element = CapturedText.GetCommonParent(CapturedFirstSelectedText, CapturedSecondSelectedText, out deepBefore);
            }
          
            var capturedTexts = new List<CapturedText>();
            capturedTexts.Add(CapturedFirstSelectedText);
            if (CapturedSecondSelectedText != null) capturedTexts.Add(CapturedSecondSelectedText);
            // resultTags and tagsCompareResults track the tags before the value; resultTags2 and
            // tagsCompareResults2 track the tags after it. Each compare list stays aligned index
            // by index with its tag list.
            var resultTags = new List<Tag>();
            var tagsCompareResults = new List<TagsCompareResult>();
            var resultTags2 = new List<Tag>();
            var tagsCompareResults2 = new List<TagsCompareResult>();

            bool continueBuild = false;
            // Runs once with all captures. If the two captures share no before or after tags, the
            // second is dropped and the loop runs once more with the first alone; this cannot
            // repeat, because a retry needs more than one capture.
            do
            {
                continueBuild = false;
                foreach (CapturedText capturedText in capturedTexts)
                {
                    var resultTexts = new List<Tag>();
                    // Receives the after tags at depth 1: the tag right after the blocks, plus the
                    // next one only when that tag also fuzzy-matches a tag inside the blocks.
                    var resultTextsAfter = new List<Tag>();

                    List<TextBlock> blocks = new List<TextBlock>();
                    List<Tag> resultTagsAfter = new List<Tag>();

                    //
                    // Получаем список всех блоков без тегов, совпадающих с заданной подстрокой
                    //
                    blocks = tagCollectionText.GetTextBlocksByText(capturedText.Text, capturedText.TextContext);

                    //
                    // Получаем тэги, в которых содержатся найденные ранее блоки
                    //
                    tagCollectionText.GetTagsRangeForTextBlocks(blocks, deepBefore, resultTexts, 1, resultTextsAfter);

                    //
                    // Последовательно проходим по всем блокам и сворачиваем
                    //
                    if (!resultTags.Any())
                    {
                        // The first capture seeds the lists. A later capture keeps only the
                        // fuzzy-equal suffix it shares with what is already there.
                        resultTags = resultTexts;
                    }
                    else
                    {
                        resultTags = CompareTwoResultTags(resultTexts, resultTags, ref tagsCompareResults);
                    }
                    if (!resultTags2.Any())
                    {
                        resultTags2 = resultTextsAfter;
                    }
                    else
                    {
                        resultTags2 = CompareTwoResultTags(resultTextsAfter, resultTags2, ref tagsCompareResults2);
                    }



                    //
                    // Приводим коллекцию совпвадения к одному тегу
                    //
                    if (capturedTexts.Count == 1)
                    {
                        // With a single capture there is nothing to fold, so each list is compared
                        // with itself. This fills the compare results in step with the tags, which
                        // BuildRegexPatternFromTags reads for every tag.
                        resultTexts = resultTags;
                        resultTags = CompareTwoResultTags(resultTexts, resultTags, ref tagsCompareResults);

                        resultTextsAfter = resultTags2;
                        resultTags2 = CompareTwoResultTags(resultTextsAfter, resultTags2, ref tagsCompareResults2);
                    }
                }

                // An empty side means the two captures have no common suffix there. All four lists
                // are reset before the retry so that nothing from the two-capture pass carries
                // over.
                if ((resultTags.Count == 0 || resultTags2.Count == 0) && capturedTexts.Count > 1)
                {
                    capturedTexts.RemoveAt(1); // удаляем второй вариант сценария
                    resultTags.Clear();
                    tagsCompareResults.Clear();
                    resultTags2.Clear();
                    tagsCompareResults2.Clear();
                    continueBuild = true;
                }
            } while (continueBuild);

            
            

            // An empty tag list yields an empty pattern.
            var beforePattern = BuildRegexPatternFromTags(resultTags, tagsCompareResults);

            var afterPattern = BuildRegexPatternFromTags(resultTags2, tagsCompareResults2);

            return new VisualExpressionBuilderResult(beforePattern, afterPattern);
        }

        /// <summary>
        /// Захватить выделенный диапазон текста для первого поля
        /// </summary>
        public bool CaptureFirstSelection()
        {
            return CaptureSelection(true);
        }

        /// <summary>
        /// Захватить выделенный диапазон текста для второго поля
        /// </summary>
        public bool CaptureSecondSelection()
        {
            return CaptureSelection(false);
        }

        /// <summary>
        /// Очистить захват текста
        /// </summary>
        public void ClearCaptureText()
        {
            ClearBrowser(true);
        }

        /// <summary>
        /// Обработчик события по окончании загрузки страницы
        /// </summary>
        private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Turning navigation off after load keeps clicks in the page from leaving it while the
            // user selects text. Init and ClearBrowser turn it back on.
            Browser.AllowNavigation = false;
            this._isRenderedVisually = true;
            try
            {
                // Any exception from calling onto the browser's thread is swallowed, so the flag
                // set above stays set.
                GUIInvoker.Invoke(Browser, new EventHandler(OnDocumentCompletedAfterInvoke), null);
            }
            catch
            {
            }
        }

        private void OnDocumentCompletedAfterInvoke(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Сравнить два списка тегов, с сортировкой
        /// </summary>
        /// <param name="resultTags">Первый список</param>
        /// <param name="totalTags">Второй список</param>
        /// <param name="tagsCompareResults">Ссылка на результат сравнения</param>
        /// <returns>Список элементов, если что-то путное найдено, в противном случае пустой список</returns>
        private List<Tag> CompareTwoResultTags(List<Tag> resultTags, List<Tag> totalTags, ref List<TagsCompareResult> tagsCompareResults)
        {
            // Сравниваем между собой и сворачиваем в выражение
            tagsCompareResults.Clear();
            var tagResult = new List<Tag>();
            // Compares from the ends of both lists, aligned on their last elements, for as many
            // steps as the shorter list has.
            int count = (totalTags.Count < resultTags.Count) ? totalTags.Count : resultTags.Count;
            for (int i = 0; i < count; i++)
            {

                // Первый тег
                var firstTag = resultTags[resultTags.Count - 1 - i];

                var tagsCompareResult = Tag.FuzzyCompareTags(firstTag, totalTags[totalTags.Count - 1 - i]);

                // Stops at the first pair that is not fuzzy-equal, so the result is the longest
                // matching suffix, taken from totalTags. Example: [a, b, c] against [x, b', c']
                // with b~b' and c~c' returns [b', c'] with two compare results.
                if (tagsCompareResult.IsFuzzyEqualsTags)
                {
                    tagResult.Insert(0, totalTags[totalTags.Count - 1 - i]);
                    tagsCompareResults.Insert(0, tagsCompareResult);
                }
                else
                {
                    break;
                }
            }

            return tagResult;
        }

        /// <summary>
        /// Получить регулярное выражение
        /// </summary>
        private string BuildRegexPatternFromTags(List<Tag> tags, List<TagsCompareResult> tagsCompareResults)
        {
            var result = new StringBuilder();
            for (int i = 0; i < tags.Count; i++)
            {
                var tag = tags[i];

                // Tags are joined with MTConst.BACK_SLASH, with none before the first tag.
                if (result.Length > 0) result.Append(MTConst.BACK_SLASH);

                // tagsCompareResults must be at least as long as tags. Build ensures this, because
                // both lists always come from the same CompareTwoResultTags call.
                var tagsCompareResult = tagsCompareResults[i];

                // The flag tells GetFuzzyTag whether this tag is one of several.
                result.Append(tag.GetFuzzyTag(tagsCompareResult, tags.Count > 1));
            }

            return result.ToString();
        }

        /// <summary>
        /// Очистить браузер
        /// </summary>
        /// <param name="ifNeedReloadAfterClear">Нужна ли перезагрузка страницы после очистки</param>
        private void ClearBrowser(bool ifNeedReloadAfterClear)
        {
            // UnMark is called on each capture before it is dropped.
            if (CapturedFirstSelectedText != null)
            {
                CapturedFirstSelectedText.UnMark();
            }
            CapturedFirstSelectedText = null;
            
            if (CapturedSecondSelectedText != null)
            {
                CapturedSecondSelectedText.UnMark();
            }
            CapturedSecondSelectedText = null;

            // Reloading enables navigation so the load can complete. Init passes false because it
            // navigates itself.
            if (ifNeedReloadAfterClear)
            {
                Browser.AllowNavigation = true;
                Browser.Navigate(Engine.MultiThreading.Web.Model.Requester.HTTPUtils.CreateUri(Url));
            }
        }

        /// <summary>
        /// Захватить текст
        /// </summary>
        private bool CaptureSelection(bool isFirstSelection)
        {
            if (_webBrowser != null)
            {
                // Reads the page's current MSHTML selection, so the capture reflects whatever is
                // highlighted at the moment of the call.
                var document = _webBrowser.Document.DomDocument as IHTMLDocument2;
                var select = document.selection;

                if (select != null)
                {
                    var textRange = select.createRange() as IHTMLTxtRange;

                    // A range that is not a text range, or that holds no text, clears the matching
                    // capture and reports failure.
                    if (textRange == null || string.IsNullOrEmpty(textRange.text))
                    {
                        if (isFirstSelection) 
                            CapturedFirstSelectedText = null;
                        else
                            CapturedSecondSelectedText = null;
                        return false;
                    }

                    // The new capture replaces the slot and is marked on the page at once.
                    if (isFirstSelection)
                    {
                        CapturedFirstSelectedText = new CapturedText(textRange);
                        CapturedFirstSelectedText.Mark();
                    }
                    else
                    {
                        CapturedSecondSelectedText = new CapturedText(textRange);                       
                        CapturedSecondSelectedText.Mark();
                    }

                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        private void RaiseExceptionFieldOfObjectIsEmpty(String fieldName)
        {
            // Always throws, with the message built from the resource format string and the field
            // name.
            throw new Exception(String.Format(Properties.Resources.STRING_WE_EXCEPTION_01, fieldName));
        }

        #region CONSTS

        /// <summary>
        /// Field names inserted into the empty-field exception message.
        /// </summary>
        private const String FILED_URL = @"URL";
        private const String FILED_BROWSER = @"Browser";

        #endregion
       
    }
}

/*
 * Splits an HTML string into an ordered list of tags and the text blocks between them, then maps a
 * user-selected string back to those blocks and the tags around them. Fill must run first. It
 * builds the tag list, the block list and FullText, which joins all kept blocks with no
 * separators. GetTextBlocksByText searches FullText and uses each block's IndexInFullText to turn
 * a hit into a run of blocks. GetTagsRangeForTextBlocks uses the blocks' raw StartIndex and
 * EndIndex to find the tags on each side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Коллекция тегов
    /// </summary>
    public class TagCollection
    {
        /// <summary>
        /// Список открывающих и закрывающих тегов
        /// </summary>
        private List<Tag> tags = new List<Tag>();

        /// <summary>
        /// Blocks kept by Fill, in page order. Each one is a non-empty normalized gap between two
        /// adjacent tags.
        /// </summary>
        private List<TextBlock> textBlocks = new List<TextBlock>();

        /// <summary>
        /// Получить список открывающих и закрывающих тегов в порядке следования на странице
        /// </summary>
        public List<Tag> SortedTags
        {
            // Returns the live list. Fill replaces it with a new instance, so a reference taken
            // before a later Fill still holds the old tags.
            get { return tags; }
        }

        /// <summary>
        /// Список текстовых блоков
        /// </summary>
        public List<TextBlock> SortedTextBlock
        {
            get { return textBlocks; }
        }

        /// <summary>
        /// Весь текст бех тегов
        /// </summary>
        public String FullText { get; private set; }

        /// <summary>
        /// Заполнить коллекцию тегов
        /// </summary>
        
        /// <param name="documentText">Текст документа</param>
        public void Fill(String documentText)
        {
            // Matches either an opening tag, whose first character after '<' is not '/' and which
            // may contain double-quoted runs, or a closing tag starting with '</'. Text before the
            // first tag and after the last one never becomes a block, because blocks are only
            // taken between neighbouring matches.
            MatchCollection matches = Regex.Matches(documentText, @"(<[^/][^><]*(""[^""]*"")*[^><]*>)|(<[/][^><]*>)");

            // Both lists are recreated on every call and sized by the match count, so a second
            // Fill discards earlier results.
            tags = new List<Tag>(matches.Count);
            textBlocks = new List<TextBlock>(matches.Count);

            foreach (Match match in matches)
            {
                if (match.Success)
                {
                    // EndIndex is inclusive: a match '<b>' at index 10 gets StartIndex 10 and
                    // EndIndex 12.
                    tags.Add(new Tag() { Content = match.Value, StartIndex = match.Index, EndIndex = match.Index + match.Length - 1 });
                }
            }

            // Sorting by StartIndex makes neighbouring entries neighbours on the page. The loop
            // below and GetTagsRangeForTextBlocks rely on this order.
            tags.Sort(new TagStartIndexComparer());

            var sb = new StringBuilder(documentText.Length);
            var index = 0;

            // Starts at 1 to pair each tag with its predecessor. With fewer than two tags no block
            // is produced and FullText is empty.
            for (var i = 1; i < tags.Count; i++)
            {
                Tag firstTag = tags[i - 1];
                Tag secondTag = tags[i];

                // The gap lies strictly between the tags. After '<b>' at 0..2 and '</b>' at 5..8
                // it runs from 3 to 4, so its length is 2.
                int startIndex = firstTag.EndIndex + 1;
                int endlIndex = secondTag.StartIndex - 1;

                int length = endlIndex - startIndex + 1;

                if (length == 0) continue; // друг за другом теги (без текста между ними)

                string text = CapturedText.NormalizeText(documentText.Substring(startIndex, length));
                // Gaps that are empty after normalization are dropped, so every kept block has
                // non-empty Text.
                if (text.Length == 0) continue;

                // IndexOf gives the offset of '</' inside each tag's content, or -1. The gap is
                // skipped only when that offset is 1 or 2 in both tags.
                int firstTagOpenCloseType = firstTag.Content.IndexOf("</", StringComparison.OrdinalIgnoreCase);
                int secondTagOpenCloseType = secondTag.Content.IndexOf("</", StringComparison.OrdinalIgnoreCase);

                // между ними разрыв
                if ((firstTagOpenCloseType == 1 || firstTagOpenCloseType == 2) && (secondTagOpenCloseType == 1 || secondTagOpenCloseType == 2))
                {
                    continue;
                }

                sb.Append(text);
                // StartIndex and EndIndex refer to the raw, unnormalized gap in the document.
                // IndexInFullText is the offset in FullText: the previous block's offset plus its
                // normalized length, e.g. 0 + 2 = 2 after a two-character first block. Here index
                // always equals textBlocks.Count.
                textBlocks.Add(new TextBlock { Text = text, StartIndex = startIndex, EndIndex = endlIndex, IndexInFullText = index > 0 ? textBlocks[index - 1].IndexInFullText + textBlocks[index - 1].Text.Length : 0 });
                index++;
            }
            this.FullText = sb.ToString();
        }

        /// <summary>
        /// Класс, реализующий сравнение двух тегов по величине для сортировки
        /// </summary>
        private class TagStartIndexComparer : IComparer<Tag>
        {
            /// <summary>
            /// Сравнивает теги между собой
            /// </summary>
            /// <param name="current">Тег, с которым сравнивают</param>
            /// <param name="forcompare">Тег, в котором содержится текущее значение</param>
            /// <returns>1 = больше, -1 = меньше, 0 = равны</returns>
            public int Compare(Tag current, Tag forcompare)
            {
                // Orders by StartIndex ascending; equal starts compare as 0.
                return current.StartIndex > forcompare.StartIndex ? 1 : (current.StartIndex < forcompare.StartIndex ? -1 : 0);
            }
        }

        /// <summary>
        /// Получить список подходящих под маску блоков без тегов
        /// </summary>
        /// <param name="text">Часть текста, который вытаскиваем</param>
        /// <param name="textContext">Текст, который, по ожиданиям, должен присутствовать в захвате</param>
        /// <returns>Список подходящих под маску блоков без тегов</returns>
        public List<TextBlock> GetTextBlocksByText(string text, string textContext)
        {
            // The query is normalized the same way as the blocks so that it can be found in
            // FullText.
            var normalizedText = CapturedText.NormalizeText(text);
            var result = new List<TextBlock>();

            bool bFind = false;
            int startIndex = 0;
            int iLeft =-1;
            int iRight =-1;

            // Each pass finds the next occurrence and accepts it only when up to 10 characters
            // before or after it agree with textContext; otherwise the search resumes past it. If
            // FullText is empty or the text never occurs, iLeft stays or becomes -1 and the result
            // is empty.
            while (!bFind && startIndex < FullText.Length)
            {
                iLeft = FullText.IndexOf(normalizedText, startIndex);
                iRight = iLeft + normalizedText.Length;

                if (iLeft != -1)
                {
                    const int SEARCH_LENGTH = 10;
                    int iLength = SEARCH_LENGTH;

                    int i = SEARCH_LENGTH;
                    // The left window shrinks near the start. iLeft = 4 gives iLeftStart = -6 and
                    // iLength = 10 - 6 = 4, so the sample is FullText[0..4) followed by the text.
                    int iLeftStart = iLeft - i;
                    if (iLeftStart < 0)
                    {
                        iLength += iLeftStart;
                    }

                    int iRightLastIndex = iRight + i;
                    // The right window is cut to what remains. With FullText.Length 50 and iRight
                    // 45, iRightLastIndex is 55 and i becomes 5.
                    if (iRightLastIndex > FullText.Length)
                    {
                        i -= iRightLastIndex - FullText.Length;
                    }

                    // нашли блок, который включает в себя найденный текст
                    // находим левый и правый образцы, сравниваем их с запрашиваемым содержимым
                    List<string> compareTextList = new List<string>();

                    string compareTextLeft = FullText.Substring(iLeft - iLength, iLength);
                    if (compareTextLeft != String.Empty)
                        compareTextList.Add(compareTextLeft + normalizedText);

                    string compareTextRight = FullText.Substring(iRight, i);
                    if (compareTextRight != String.Empty)
                        compareTextList.Add(normalizedText + compareTextRight);

                    foreach (var compareText in compareTextList)
                    {
                        // Containment is checked in whichever direction fits: the shorter string
                        // must occur inside the longer one.
                        if (textContext.Length < compareText.Length)
                            bFind = compareText.IndexOf(textContext) != -1;
                        else
                            bFind = textContext.IndexOf(compareText) != -1;

                        if (bFind)
                            break;
                    }

                    if (!bFind)
                    {
                        // Skips past this occurrence and one further character. If this moves
                        // startIndex beyond FullText, the loop ends without a match; an occurrence
                        // that failed the context check gives no blocks, as iLeft is -1.
                        startIndex = iRight + 1;
                        if (compareTextList.Count > 0)
                            iLeft = -1;
                    }
                }
                else
                    break;
            }

            int iLeftIndex = -1;
            int iRightIndex = -1;
            for (int i = 0; i < textBlocks.Count; i++)
            {
                TextBlock block = textBlocks[i];

                int iBegin = block.IndexInFullText;
                int iEnd = iBegin + block.Text.Length;

                // A block covers the half-open range [IndexInFullText, IndexInFullText +
                // Text.Length). iLeft is the hit's first character and iRight is one past its
                // last, so the end test uses (iBegin, iEnd].
                if (iLeft >= iBegin && iLeft < iEnd)
                {
                    iLeftIndex = i;
                }

                if (iRight > iBegin && iRight <= iEnd)
                {
                    iRightIndex = i;
                }
            }

            // Returns every block from the one holding the start to the one holding the end,
            // inclusive. If no block holds the end, the range is empty.
            if (iLeftIndex != -1)
            {
                for (int i = iLeftIndex; i <= iRightIndex; i++)
                {
                    result.Add(textBlocks[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Получить диапазон тегов для блоков текста
        /// </summary>
        /// <param name="blocks">Блоки текста без тегов</param>
        /// <param name="deepBefore">Сколько тегов назад</param>
        /// <param name="resultTagsBefore">Список тегов до блоков</param>
        /// <param name="deepAfter">Сколько тегов вперед</param>
        /// <param name="resultTagsAfter">Список тегов после блоков</param>
        public void GetTagsRangeForTextBlocks(List<TextBlock> blocks, Int32 deepBefore, List<Tag> resultTagsBefore, Int32 deepAfter, List<Tag> resultTagsAfter)
        {
            List<Tag> resultTags = new List<Tag>();

            // The look-back depth is clamped to 3..6; deepAfter is used as given.
            if (deepBefore < 3)
                deepBefore = 3;
            else if (deepBefore > 6)
                deepBefore = 6;

            // With no blocks, neither output list is touched.
            if (blocks.Count > 0)
            {
                TextBlock firstBlock = blocks[0];
                TextBlock lastBlock = blocks[blocks.Count - 1];

                var indexBegin = -1;
                var indexEnd = -1;

                // Определим, между какими тегами лежат блоки
                for (var i = 0; i < tags.Count; i++)
                {
                    // Blocks come from gaps between tags, so indexBegin ends up as the tag just
                    // before the first block and indexEnd as the first tag after the last block.
                    // Tags lying between the blocks end after the first block starts, so they
                    // never update indexBegin.
                    if (tags[i].EndIndex < firstBlock.StartIndex)
                    {
                        indexBegin = i;
                    }

                    // Индекс открывающегося тега больше чем у конца последнего блока - закончили (между какими тегами лежит последний блок в коллекции)
                    if (tags[i].EndIndex > lastBlock.EndIndex)
                    {
                        indexEnd = i;
                        break; // Дальше не проверяем
                    }
                }

                // Сформируем результат как список тегов
                for (var i = indexBegin; i <= indexEnd; i++)
                {
                    resultTags.Add(tags[i]);
                }

                // Each output starts with the tag touching the blocks: the one before for the
                // first list and the one after for the second.
                resultTagsBefore.Add(resultTags[0]);
                resultTagsAfter.Add(resultTags[resultTags.Count - 1]);

                //
                // Добавляем теги до
                //
                for (var i = 1; i < deepBefore; i++)
                {
                    if (indexBegin - i >= 0)
                    {
                        resultTagsBefore.Insert(0, tags[indexBegin - i]);
                    }
                }

                //
                // Добавляем теги после
                //
                for (var i = 1; i < deepAfter; i++)
                {
                    if (indexEnd + i < tags.Count)
                    {
                        resultTagsAfter.Add(tags[indexEnd + i]);
                    }
                }

                // If the after list is a single tag that fuzzy-matches some tag between the
                // blocks, it does not mark the end uniquely. In that case the next tag after
                // indexEnd is appended, when one exists.
                if (indexBegin > -1 && indexEnd > -1 && resultTagsAfter.Count == 1)
                {
                    Tag b = resultTagsAfter[0];
                    for (int i = indexBegin + 1; i < indexEnd; i++)
                    {
                        if (Tag.FuzzyCompareTags(tags[i], b).IsFuzzyEqualsTags)
                        {
                            if (indexEnd + 1 < tags.Count) resultTagsAfter.Add(tags[indexEnd+1]);
                            break;
                        }
                    }
                }
            }
        }
    }
}

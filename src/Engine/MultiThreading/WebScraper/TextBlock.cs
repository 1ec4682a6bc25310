using System;

namespace Engine.MultiThreading.WebScraper
{
    /// <summary>
    /// Текстовый блок
    /// </summary>
    public class TextBlock
    {
        /// <summary>
        /// Текст
        /// </summary>
        public String Text { get; set; }

        /// <summary>
        /// Индекс начала блока в тексте тега
        /// </summary>
        public Int32 StartIndex;

        /// <summary>
        /// Индекс конца блока в тексте тега
        /// </summary>
        public Int32 EndIndex;

        /// <summary>
        /// Индекс начала блока в текст, из которого тег был удален
        /// </summary>
        public Int32 IndexInFullText;
    }
}

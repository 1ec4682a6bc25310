namespace Engine.MultiThreading.WebScraper
{
    public class WebScraperEngine
    {
        public static bool IsDisposing;
    }
}

/*
 * Delegate that returns an array of storable list view controls when invoked.
 */
using Engine.MultiThreading.WebScraper.GUI.Controls;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
    public delegate StorableListViewControl[] AskForAllResultsViewsHandler();
}

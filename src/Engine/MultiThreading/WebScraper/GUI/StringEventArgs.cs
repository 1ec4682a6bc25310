/*
 * Event arguments that carry one string, set by the constructor and read-only from outside.
 */
using System;

namespace Engine.MultiThreading.WebScraper.GUI
{
    public class StringEventArgs : EventArgs
    {
        public string Value { get; private set; }

        public StringEventArgs(string value)
        {
            Value = value;
        }
    }
}

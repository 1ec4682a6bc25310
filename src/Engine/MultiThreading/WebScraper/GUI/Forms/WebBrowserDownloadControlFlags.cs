/*
 * Bit flags that callers combine with bitwise OR; each member is a single bit, and the uint base
 * type lets 0x80000000 fit.
 */
using System;

namespace Engine.MultiThreading.WebScraper.GUI.Forms
{
    [Flags]
    public enum WebBrowserDownloadControlFlags : uint
    {
        /// <summary>
        /// Bits 0x1 to 0x8 and 0x100000 to 0x8000000 have no named member.
        /// </summary>
        DLIMAGES = 0x00000010,
        VIDEOS = 0x00000020,
        BGSOUNDS = 0x00000040,
        NO_SCRIPTS = 0x00000080,
        NO_JAVA = 0x00000100,
        NO_RUNACTIVEXCTLS = 0x00000200,
        NO_DLACTIVEXCTLS = 0x00000400,
        DOWNLOADONLY = 0x00000800,
        NO_FRAMEDOWNLOAD = 0x00001000,
        RESYNCHRONIZE = 0x00002000,
        PRAGMA_NO_CACHE = 0x00004000,
        NO_BEHAVIORS = 0x00008000,
        NO_METACHARSET = 0x00010000,
        URL_ENCODING_DISABLE_UTF8 = 0x00020000,
        URL_ENCODING_ENABLE_UTF8 = 0x00040000,
        NOFRAMES = 0x00080000,
        FORCEOFFLINE = 0x10000000,
        NO_CLIENTPULL = 0x20000000,
        SILENT = 0x40000000,
        OFFLINEIFNOTCONNECTED = 0x80000000,
        /// <summary>
        /// OFFLINE shares 0x80000000 with OFFLINEIFNOTCONNECTED, so testing either flag matches
        /// both.
        /// </summary>
        OFFLINE = 0x80000000
    }
}

/*
 * Holds the Win32 message codes and the NMHDR notification header layout that the list view uses
 * when it filters double-clicks.
 */
namespace Engine.MultiThreading.WebScraper
{
    using System;

    public class NativeMethods
    {
        public const int WM_USER = 0x400;
        public const int WM_REFLECT = 0x2000;
        public const int WM_NOTIFY = 0x4E;
        public const int LVM_HITTEST = 4114;
        public const int NM_DBLCLK = -3;

        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public UIntPtr idFrom;
            public int code;
        }
    }
}
